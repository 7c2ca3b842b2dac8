using System;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using PM = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogic;
using Sys = Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic;
using Pub = Brisalin.IBOSS.PRD.Service.PublicModuleService.PublicModuleLogic;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    // 成品、半成品检验、窑车、温度报表与报表设置的查询
    public static partial class ReportModuleLogic
    {
        // 半成品检验（有效的）连缺陷、检验人、责任工序与责任人
        private const string FinSemiFrom = " from TP_PM_SemiCheck s join TP_MST_Goods g on g.GoodsID = s.GoodsID " +
            "left join TP_PM_SemiCheckDefect x on x.SemiCheckID = s.SemiCheckID left join TP_MST_SemiCheckDefect d on d.SemiCheckDefectID = x.SemiCheckDefectID " +
            "left join TP_MST_Procedure p on p.ProcedureID = x.DefectProcedureID left join TP_MST_User u on u.UserID = x.DefectUserID " +
            "left join TP_MST_User c on c.UserID = s.CreateUserID where s.ValueFlag = 1";

        // 检验件数、合格件数、缺陷数
        private const string FinSemiNums = "count(distinct s.SemiCheckID) CheckNum, count(distinct if(s.SemiCheckValue = 1, s.SemiCheckID, null)) PassNum, " +
            "count(x.SCDefectID) DefectNum";

        // 成品连商品、等级、商标、订单、交接人，及成为成品的生产数据的作业人
        private const string FinDoneFrom = " from TP_PM_FinishedProduct f join TP_MST_Goods g on g.GoodsID = f.GoodsID " +
            "left join TP_MST_GoodsLevel lv on lv.GoodsLevelID = f.GoodsLevelID left join TP_MST_Logo l on l.LogoID = f.LogoID " +
            "left join TP_PM_Order o on o.OrderID = f.OrderID left join TP_MST_User h on h.UserID = f.HandoverUserID " +
            "left join TP_PM_ProductionData pd on pd.ProductionDataID = f.ProductionDataID left join TP_MST_User u on u.UserID = pd.UserID where 1 = 1";

        private const string FinDoneCols = "f.FinishedProductID, f.BarCode, f.GoodsID, g.GoodsCode, g.GoodsName, f.GoodsLevelID, lv.GoodsLevelName, f.LogoID, " +
            "l.LogoCode, l.LogoName, f.OrderID, o.OrderNo, f.HandoverFlag, f.HandoverUserID, h.UserName HandoverUserName, f.HandoverTime, pd.UserID, " +
            "u.UserCode, u.UserName, f.CreateTime";

        // 窑车连窑炉、车上的在产品（及其装车的生产数据）
        private const string FinCarFrom = " from TP_MST_KilnCar c join TP_MST_Kiln k on k.KilnID = c.KilnID left join TP_PM_InProduction i on i.KilnCarID = c.KilnCarID " +
            "left join TP_PM_ProductionData pd on pd.ProductionDataID = i.ProductionDataID left join TP_MST_Goods g on g.GoodsID = i.GoodsID " +
            "left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID where 1 = 1";

        /// <summary>
        /// 报表组的查询：sql（以条件结尾）接上值非空的成对条件（条件含 ?，值在其后），再接 tail（分组、排序）
        /// </summary>
        private static ServiceResultEntity FinQuery(string sql, string tail, params object[] pairs)
        {
            return new ServiceResultEntity { Data = PM.QueryRows(sql, tail, pairs) };
        }

        /// <summary>
        /// 半成品检验报表：cols 为分组列，按 keys 分组；defects 时只数缺陷（DefectNum），否则为 FinSemiNums；pairs 为条件
        /// </summary>
        private static ServiceResultEntity FinSemi(string cols, string keys, bool defects, params object[] pairs)
        {
            return FinQuery("select " + cols + ", " + (defects ? "count(*) DefectNum" : FinSemiNums) + FinSemiFrom + (defects ? " and x.SCDefectID is not null" : ""),
                "group by " + keys + " order by " + keys, pairs);
        }

        // SemiCheckEntity 的条件：条码、检验时间段、缺陷、责任工序与责任人
        private static object[] FinSemiWhere(SUserInfo u, SemiCheckEntity e)
        {
            return new object[] { "s.AccountID = ?", u.AccountID, "s.BarCode = ?", e.BarCode, "s.CreateTime >= ?", e.StartTime, "s.CreateTime <= ?", e.EndTime,
                "x.SemiCheckDefectID = ?", e.SemiCheckDefectID, "x.DefectProcedureID = ?", e.DefectProcedureID, "x.DefectUserID = ?", e.DefectUserID };
        }

        // RPT080103_SE 的条件：检验日期段、商品编码
        private static object[] FinSemiWhere(SUserInfo u, RPT080103_SE e)
        {
            return new object[] { "s.AccountID = ?", u.AccountID, "date(s.CreateTime) >= ?", e.BeginDate, "date(s.CreateTime) <= ?", e.EndDate, "g.GoodsCode = ?", e.GoodsCode };
        }

        /// <summary>
        /// 成品报表：handover 时只取已交接的并按交接日期筛选，否则按成为成品的日期。
        /// keys 为 null 时为明细，为空串时为一行合计，否则按 keys 分组（cols 为分组列）；合计列 FinishedNum 件数、HandoverNum 已交接数
        /// </summary>
        private static ServiceResultEntity FinDone(SUserInfo u, SearchFinishedProductEntity e, bool handover, string cols, string keys)
        {
            string day = handover ? "date(f.HandoverTime)" : "date(f.CreateTime)";
            string nums = "count(*) FinishedNum, ifnull(sum(f.HandoverFlag), 0) HandoverNum";
            string sql = keys == null ? FinDoneCols : keys == "" ? nums : cols + ", " + nums;
            string tail = keys == null ? "order by f.CreateTime, f.BarCode" : keys == "" ? "" : "group by " + keys + " order by " + keys;
            return FinQuery("select " + sql + FinDoneFrom, tail, "f.AccountID = ?", u.AccountID, "f.BarCode = ?", e.BarCode, "g.GoodsCode = ?", e.GoodsCode,
                "f.OrderID = ?", e.OrderID, "f.HandoverFlag = ?", handover ? 1 : e.HandoverFlag, day + " >= ?", e.BeginDate?.Date, day + " <= ?", e.EndDate?.Date);
        }

        /// <summary>
        /// DoRequest 的成品条件，取自 cre.Properties：BeginDate、EndDate（日期）、GoodsCode、BarCode、OrderID、HandoverFlag（没有或空的不作条件）
        /// </summary>
        private static SearchFinishedProductEntity FinEntity(ClientRequestEntity cre)
        {
            Func<string, object> p = k => cre.Properties.ContainsKey(k) && cre.Properties[k] + "" != "" ? cre.Properties[k] : null;
            Func<string, DateTime?> day = k => p(k) == null ? (DateTime?)null : Convert.ToDateTime(p(k));
            Func<string, int?> num = k => p(k) == null ? (int?)null : Convert.ToInt32(p(k));
            return new SearchFinishedProductEntity { BeginDate = day("BeginDate"), EndDate = day("EndDate"), GoodsCode = p("GoodsCode") as string,
                BarCode = p("BarCode") as string, OrderID = num("OrderID"), HandoverFlag = num("HandoverFlag") };
        }

        // 交接日报：按交接日期、商品
        private static ServiceResultEntity FinHandoverByDay(SUserInfo u, SearchFinishedProductEntity e)
        {
            return FinDone(u, e, true, "date(f.HandoverTime) HandoverDate, g.GoodsID, g.GoodsCode, g.GoodsName", "HandoverDate, g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 产品追踪：条码留下的每一行，各表按发生先后。表0 注浆，表1 生产数据（含已撤销的），表2 检验不良，表3 半成品检验，表4 报废，表5 成品与交接
        /// </summary>
        public static DataSet GetSearchGoodsFollowingDetailModule(SearchGoodsFollowingEntity searchGoodsFollowingEntity, SUserInfo sUserInfo)
        {
            object[] values = new object[12];
            for (int i = 0; i < 12; i += 2)
            {
                values[i] = sUserInfo.AccountID;
                values[i + 1] = searchGoodsFollowingEntity.BarCode;
            }
            return DbHelper.GetDataSet("select d.*, h.GroutingDate, l.GroutingLineCode, l.GroutingLineName from TP_PM_GroutingDailyDetail d " +
                "join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID " +
                "where h.AccountID = ? and d.BarCode = ? order by d.GroutingDailyDetailID;" +
                "select pd.*, p.ProcedureCode, p.ProcedureName, u.UserCode, u.UserName, c.KilnCarCode from TP_PM_ProductionData pd " +
                "join TP_MST_Procedure p on p.ProcedureID = pd.ProcedureID left join TP_MST_User u on u.UserID = pd.UserID " +
                "left join TP_MST_KilnCar c on c.KilnCarID = pd.KilnCarID where pd.AccountID = ? and pd.BarCode = ? order by pd.CreateTime, pd.ProductionDataID;" +
                "select x.*, d.DefectCode, d.DefectName from TP_PM_ProductionDefect x join TP_PM_ProductionData pd on pd.ProductionDataID = x.ProductionDataID " +
                "left join TP_MST_Defect d on d.DefectID = x.DefectID where pd.AccountID = ? and x.BarCode = ? order by x.CreateTime, x.ProductionDefectID;" +
                "select * from TP_PM_SemiCheck where AccountID = ? and BarCode = ? order by CreateTime, SemiCheckID;" +
                "select * from TP_PM_ScrapProduct where AccountID = ? and BarCode = ? order by ScrapDate, SPId;" +
                "select * from TP_PM_FinishedProduct where AccountID = ? and BarCode = ?", values);
        }

        /// <summary>
        /// 报表工序的来源工序；RptProcedureID 为 null 时取账套中所有报表工序的
        /// </summary>
        public static ServiceResultEntity GetRptSourceProcedureModule(SUserInfo sUserInfo, int? RptProcedureID)
        {
            return Pub.GetRptSourceProcedureModule(sUserInfo.AccountID, RptProcedureID);
        }

        /// <summary>
        /// 账套中有效的报表工序
        /// </summary>
        public static ServiceResultEntity GetRptProcedureModule(SUserInfo sUserInfo)
        {
            return Pub.GetRptProcedureModule(sUserInfo.AccountID);
        }

        /// <summary>
        /// 账套内有效性为 pValue 的窑炉
        /// </summary>
        public static ServiceResultEntity GetKilnData(SUserInfo sUserInfo, byte pValue)
        {
            return new ServiceResultEntity { Data = Sys.GetKilnData(sUserInfo, pValue) };
        }

        /// <summary>
        /// 账套内全部窑车
        /// </summary>
        public static ServiceResultEntity GetAllKilnCarInfo(SUserInfo sUserInfo)
        {
            return new ServiceResultEntity { Data = Sys.GetAllKilnCarInfo(sUserInfo) };
        }

        /// <summary>
        /// 产线的有效工序（按显示顺序）；RptProductionLineID 为 null 时全部产线的
        /// </summary>
        public static ServiceResultEntity GetRptProductionLineProcedures(SUserInfo sUserInfo, int? RptProductionLineID)
        {
            return new ServiceResultEntity { Data = Sys.GetProdureList(new SearchProductionLineEntity { ProductionLineID = RptProductionLineID, ValueFlag = 1 }, sUserInfo) };
        }

        /// <summary>
        /// 某字典类型中有效性为 Pvalue 的字典数据
        /// </summary>
        public static ServiceResultEntity GetRptDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo)
        {
            return new ServiceResultEntity { Data = Sys.GetDictionaryData(Pvalue, dictionaryType, sUserInfo) };
        }

        /// <summary>
        /// 窑车状态：每辆车（窑炉编码、窑车编码为空的不作条件）车上的在产品数 GoodsNum、最后装车时间 LoadTime，
        /// KilnCarStatus 1 有产品、0 空车
        /// </summary>
        public static ServiceResultEntity GetKilnCarStatusByCode(string kilnCode, string kilnCarCode, SUserInfo sUserInfo)
        {
            return FinQuery("select c.KilnCarID, c.KilnCarCode, c.KilnCarName, k.KilnID, k.KilnCode, k.KilnName, count(i.BarCode) GoodsNum, " +
                "max(pd.CreateTime) LoadTime, if(count(i.BarCode) > 0, 1, 0) KilnCarStatus" + FinCarFrom, "group by c.KilnCarID order by k.KilnCode, c.KilnCarCode",
                "c.AccountID = ?", sUserInfo.AccountID, "k.KilnCode = ?", kilnCode, "c.KilnCarCode = ?", kilnCarCode);
        }

        /// <summary>
        /// 窑车上的产品：条码、商品、所在工序与装车时间
        /// </summary>
        public static ServiceResultEntity GetKilnCarStatusDetailByCode(string kilnCarCode, SUserInfo sUserInfo)
        {
            return FinQuery("select c.KilnCarCode, k.KilnCode, i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureCode, p.ProcedureName, " +
                "pd.CreateTime LoadTime" + FinCarFrom + " and i.BarCode is not null", "order by i.BarCode", "c.AccountID = ?", sUserInfo.AccountID, "c.KilnCarCode = ?", kilnCarCode);
        }

        /// <summary>
        /// 半成品检验汇总（按商品）：检验件数、合格件数、缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080103SData(SUserInfo sUserInfo, RPT080103_SE se)
        {
            return FinSemi("g.GoodsID, g.GoodsCode, g.GoodsName", "g.GoodsCode, g.GoodsID", false, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 半成品检验汇总（按检验人）：检验件数、合格件数、缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080104SData(SUserInfo sUserInfo, RPT080103_SE se)
        {
            return FinSemi("s.CreateUserID, c.UserCode, c.UserName", "c.UserCode, s.CreateUserID", false, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 生产数据查询（生产管理的同名查询）
        /// </summary>
        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            return PM.GetProductionData(searchEntity, sUserInfo);
        }

        /// <summary>
        /// 温度报表：每支温度计每天的记录数、最低、最高与平均温度（窑炉、温度计、记录时间段为条件）
        /// </summary>
        public static ServiceResultEntity GetRPT080106IData(SUserInfo sUserInfo, CelsiusRecordEntity se)
        {
            return FinQuery("select date(r.RecordTime) RecordDate, k.KilnID, k.KilnCode, k.KilnName, m.ThermometerID, m.ThermometerCode, m.ThermometerName, " +
                "count(*) RecordNum, min(r.Celsius) MinCelsius, max(r.Celsius) MaxCelsius, avg(r.Celsius) AvgCelsius from TP_PM_CelsiusRecord r " +
                "join TP_MST_Thermometer m on m.ThermometerID = r.ThermometerID left join TP_MST_Kiln k on k.KilnID = m.KilnID where 1 = 1",
                "group by RecordDate, m.ThermometerID order by RecordDate, k.KilnCode, m.ThermometerCode", "r.AccountID = ?", sUserInfo.AccountID,
                "m.KilnID = ?", se.KilnID, "r.ThermometerID = ?", se.ThermometerID, "r.RecordTime >= ?", se.RecordTimeStart, "r.RecordTime <= ?", se.RecordTimeEnd);
        }

        /// <summary>
        /// 半成品检验日报：每天的检验件数、合格件数、缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT030110Data(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            return FinSemi("date(s.CreateTime) CheckDate", "CheckDate", false, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 半成品检验缺陷统计：每种缺陷的缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080107IData(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            return FinSemi("x.SemiCheckDefectID, d.DefectCode, d.DefectName", "d.DefectCode, x.SemiCheckDefectID", true, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 半成品检验责任统计：每个责任工序、责任人的缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080108IData(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            return FinSemi("x.DefectProcedureID, p.ProcedureName, x.DefectUserID, u.UserCode, u.UserName", "x.DefectProcedureID, x.DefectUserID", true, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 成品交接日报：每天的交接件数（条码、商品编码、订单、交接日期段为条件）
        /// </summary>
        public static ServiceResultEntity GetRPT0030112SData(SUserInfo sUserInfo, SearchFinishedProductEntity se)
        {
            return FinDone(sUserInfo, se, true, "date(f.HandoverTime) HandoverDate", "HandoverDate");
        }

        /// <summary>
        /// 成品交接明细：交接的每件成品
        /// </summary>
        public static ServiceResultEntity GetRPT0030112DetailSData(SUserInfo sUserInfo, SearchFinishedProductEntity se)
        {
            return FinDone(sUserInfo, se, true, null, null);
        }

        /// <summary>
        /// 成品交接合计（一行）；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT0030112SumData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), true, null, "");
        }

        /// <summary>
        /// 成品交接数：按交接日期、商品；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT0030112NData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinHandoverByDay(sUserInfo, FinEntity(cre));
        }

        /// <summary>
        /// 成品交接数：按商品；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT0030112GNData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), true, "g.GoodsID, g.GoodsCode, g.GoodsName", "g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 扫描器：某天（商品编码为空时全部商品）按商品的交接数；没有交接时 Status 为 NoResult
        /// </summary>
        public static ServiceResultEntity GetRPT0030112NPDAData(DateTime date, string p1, SUserInfo sUserInfo)
        {
            ServiceResultEntity result = FinHandoverByDay(sUserInfo, new SearchFinishedProductEntity { BeginDate = date, EndDate = date, GoodsCode = p1 });
            if (result.Data.Tables[0].Rows.Count == 0)
                result.Status = Constant.ServiceResultStatus.NoResult;
            return result;
        }

        /// <summary>
        /// 成品日报：每天成为成品的件数与其中已交接数；条件见 FinEntity（日期为成为成品的日期）
        /// </summary>
        public static ServiceResultEntity GetRPT030113Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "date(f.CreateTime) FinishedDate", "FinishedDate");
        }

        /// <summary>
        /// 成品按商品的件数与已交接数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030114Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "g.GoodsID, g.GoodsCode, g.GoodsName", "g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 成品按日期、商品的件数与已交接数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030115Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "date(f.CreateTime) FinishedDate, g.GoodsID, g.GoodsCode, g.GoodsName", "FinishedDate, g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 成品明细；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030115DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, null, null);
        }

        /// <summary>
        /// 成品合计（一行）；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030115SData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, null, "");
        }

        /// <summary>
        /// 成品按作业人（成为成品的那道工序的）与商品的件数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030116GoodsData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "pd.UserID, u.UserCode, u.UserName, g.GoodsID, g.GoodsCode, g.GoodsName", "u.UserCode, pd.UserID, g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 成品按作业人的件数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030116UserData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "pd.UserID, u.UserCode, u.UserName", "u.UserCode, pd.UserID");
        }

        /// <summary>
        /// 成品明细（含作业人）；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030116DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, null, null);
        }

        /// <summary>
        /// 成品按商品等级的件数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030118Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "f.GoodsLevelID, lv.GoodsLevelName", "f.GoodsLevelID");
        }

        /// <summary>
        /// 成品按商标的件数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030119Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, FinEntity(cre), false, "f.LogoID, l.LogoCode, l.LogoName", "l.LogoCode, f.LogoID");
        }

        /// <summary>
        /// 成品查询合计：按商品的件数与已交接数
        /// </summary>
        public static ServiceResultEntity GetF_RPT_030117SearchTotalData(SearchFinishedProductEntity orderEntity, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, orderEntity, false, "g.GoodsID, g.GoodsCode, g.GoodsName", "g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 成品查询明细
        /// </summary>
        public static ServiceResultEntity GetF_RPT_030117SearchDetailSData(SearchFinishedProductEntity _orderEntity, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, _orderEntity, false, null, null);
        }
    }
}
