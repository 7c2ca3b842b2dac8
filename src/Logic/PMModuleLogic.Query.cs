using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogic
    {
        /// <summary>
        /// 条件与值成对：值为 null 或空串的不用，其余各以 " and 条件" 接起，值加入 args
        /// </summary>
        internal static string QueryWhere(List<object> args, params object[] pairs)
        {
            string where = "";
            for (int i = 0; i < pairs.Length; i += 2)
                if (pairs[i + 1] + "" != "")
                {
                    where += " and " + pairs[i];
                    args.Add(pairs[i + 1]);
                }
            return where;
        }

        /// <summary>
        /// sql（以 where 结尾的条件）接上 QueryWhere 的条件和 tail 后查询
        /// </summary>
        internal static DataSet QueryRows(string sql, string tail, params object[] pairs)
        {
            List<object> args = new List<object>();
            string where = QueryWhere(args, pairs);
            return DbHelper.GetDataSet(sql + where + " " + tail, args.ToArray());
        }

        private const string QueryProductionSql = "select pd.ProductionDataID, pd.BarCode, pd.GoodsID, g.GoodsCode, g.GoodsName, pd.ProcedureID, " +
            "p.ProcedureCode, p.ProcedureName, pd.UserID, u.UserCode, u.UserName, pd.GoodsLevelID, pd.KilnCarID, pd.LogoID, pd.ProductionType, " +
            "pd.ValueFlag, pd.Remarks, pd.CreateTime from TP_PM_ProductionData pd join TP_MST_Goods g on g.GoodsID = pd.GoodsID " +
            "join TP_MST_Procedure p on p.ProcedureID = pd.ProcedureID left join TP_MST_User u on u.UserID = pd.UserID ";

        /// <summary>
        /// 有效的生产数据（join 为附加的连接），按条件、账套和操作人（null 不限）
        /// </summary>
        private static DataTable QueryProduction(string join, SearchProductionDataEntity e, object accountID, object userID)
        {
            return QueryRows(QueryProductionSql + join + "where pd.ValueFlag = 1", "order by pd.CreateTime, pd.ProductionDataID",
                "pd.AccountID = ?", accountID, "pd.UserID = ?", userID ?? e.UserID, "pd.BarCode = ?", e.BarCode, "pd.ProcedureID = ?", e.ProcedureID,
                "g.GoodsCode = ?", e.GoodsCode, "date(pd.CreateTime) >= ?", e.BeginDate, "date(pd.CreateTime) <= ?", e.EndDate).Tables[0];
        }

        /// <summary>
        /// 在产品（还在生产中的条码）的生产数据
        /// </summary>
        public static DataTable SearchProductionData(SearchProductionDataEntity searchEntity)
        {
            return QueryProduction("join TP_PM_InProduction i on i.AccountID = pd.AccountID and i.BarCode = pd.BarCode ", searchEntity, null, null);
        }

        /// <summary>
        /// 账套中按条件的（刷坯）生产数据
        /// </summary>
        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            return QueryProduction("", searchEntity, sUserInfo.AccountID, null);
        }

        /// <summary>
        /// 移动端：当前用户自己录入的（刷坯）生产数据
        /// </summary>
        public static DataTable GetProductionDataPDA(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            return QueryProduction("", searchEntity, sUserInfo.AccountID, sUserInfo.UserID);
        }

        /// <summary>
        /// 在产品：商品、当前完成的工序、窑车与商标
        /// </summary>
        public static DataSet GetInProductionData(SearchInProductionEntity searchInProductionEntity, SUserInfo sUserInfo)
        {
            SearchInProductionEntity e = searchInProductionEntity;
            return QueryRows("select i.InProductionID, i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureCode, p.ProcedureName, " +
                "i.ProductionDataID, i.GroutingDailyDetailID, i.GoodsLevelID, i.KilnCarID, k.KilnCarCode, i.LogoID, l.LogoCode, l.LogoName, " +
                "i.SpecialRepairFlag, i.RecyclingFlag, i.CreateTime from TP_PM_InProduction i join TP_MST_Goods g on g.GoodsID = i.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID left join TP_MST_KilnCar k on k.KilnCarID = i.KilnCarID " +
                "left join TP_MST_Logo l on l.LogoID = i.LogoID where 1 = 1", "order by i.BarCode",
                "i.AccountID = ?", sUserInfo.AccountID, "i.BarCode = ?", e.BarCode, "g.GoodsCode = ?", e.GoodsCode, "i.ProcedureID = ?", e.ProcedureID,
                "date(i.CreateTime) >= ?", e.BeginDate, "date(i.CreateTime) <= ?", e.EndDate);
        }

        /// <summary>
        /// 成品：商品、商标、订单与交接
        /// </summary>
        public static DataSet GetFinishedProductionData(SearchFinishedProductEntity searchFinishedProductionEntity, SUserInfo sUserInfo)
        {
            SearchFinishedProductEntity e = searchFinishedProductionEntity;
            return QueryRows("select f.FinishedProductID, f.BarCode, f.GoodsID, g.GoodsCode, g.GoodsName, f.GoodsLevelID, f.ProductionDataID, " +
                "f.LogoID, l.LogoCode, l.LogoName, f.OrderID, f.HandoverFlag, f.HandoverUserID, u.UserName HandoverUserName, f.HandoverTime, f.CreateTime " +
                "from TP_PM_FinishedProduct f join TP_MST_Goods g on g.GoodsID = f.GoodsID left join TP_MST_Logo l on l.LogoID = f.LogoID " +
                "left join TP_MST_User u on u.UserID = f.HandoverUserID where 1 = 1", "order by f.CreateTime, f.BarCode",
                "f.AccountID = ?", sUserInfo.AccountID, "f.BarCode = ?", e.BarCode, "g.GoodsCode = ?", e.GoodsCode, "f.OrderID = ?", e.OrderID, "f.HandoverFlag = ?", e.HandoverFlag,
                "date(f.CreateTime) >= ?", e.BeginDate, "date(f.CreateTime) <= ?", e.EndDate);
        }

        private const string QuerySemiTestSql = "select s.SemiTestID, s.SemiTestDate, s.ProcedureID, p.ProcedureCode, p.ProcedureName, s.TestNum, s.OKNum, " +
            "s.Remarks, s.AuditStatus, s.AuditUserID, a.UserName AuditUserName, s.AuditTime, s.CreateUserID, c.UserName CreateUserName, s.CreateTime, " +
            "s.OPTimeStamp from TP_PM_SemiTest s left join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID " +
            "left join TP_MST_User a on a.UserID = s.AuditUserID left join TP_MST_User c on c.UserID = s.CreateUserID where s.ValueFlag = 1";

        private const string QuerySemiDetailSql = "select t.SemiTestDetailID, t.SemiTestID, s.SemiTestDate, s.ProcedureID, p.ProcedureName, s.AuditStatus, " +
            "t.BarCode, t.GoodsID, g.GoodsCode, g.GoodsName, t.DefectID, d.DefectCode, d.DefectName, t.DutyUserID, du.UserCode DutyUserCode, " +
            "du.UserName DutyUserName, t.Remarks from TP_PM_SemiTestDetail t join TP_PM_SemiTest s on s.SemiTestID = t.SemiTestID " +
            "left join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID left join TP_MST_Goods g on g.GoodsID = t.GoodsID " +
            "left join TP_MST_Defect d on d.DefectID = t.DefectID left join TP_MST_User du on du.UserID = t.DutyUserID where s.ValueFlag = 1";

        /// <summary>
        /// 半检明细（每件一行）按条码、缺陷与半检日期
        /// </summary>
        public static DataSet GetSearchSemiTestListModule(SemiTestDetailEntity semiTestDetailEntity, SUserInfo sUserInfo)
        {
            SemiTestDetailEntity e = semiTestDetailEntity;
            return QueryRows(QuerySemiDetailSql, "order by s.SemiTestDate, t.SemiTestDetailID", "s.AccountID = ?", sUserInfo.AccountID,
                "t.BarCode = ?", e.BarCode, "t.DefectID = ?", e.DefectID, "s.SemiTestDate >= ?", e.BeginDate, "s.SemiTestDate <= ?", e.EndDate);
        }

        /// <summary>
        /// 一条生产数据（不论有效与否）
        /// </summary>
        public static DataSet GetProductionDataByID(int productionDataID)
        {
            return DbHelper.GetDataSet(QueryProductionSql + "where pd.ProductionDataID = ?", productionDataID);
        }

        /// <summary>
        /// 删除生产数据及其不良；在产品停在这一条时退回到该条码其余有效生产数据的最后一条（没有则为空）。返回删除的条数
        /// </summary>
        public static int DeleteProductionDataByID(int productionDataID)
        {
            return DbHelper.InTransaction(() =>
            {
                // 单表 update 的赋值自左向右：第二个子查询用的是已退回的 ProductionDataID
                DbHelper.ExecuteNonQuery("update TP_PM_InProduction i set i.ProductionDataID = (select max(x.ProductionDataID) from TP_PM_ProductionData x " +
                    "where x.AccountID = i.AccountID and x.BarCode = i.BarCode and x.ValueFlag = 1 and x.ProductionDataID <> ?), " +
                    "i.ProcedureID = (select x.ProcedureID from TP_PM_ProductionData x where x.ProductionDataID = i.ProductionDataID) " +
                    "where i.ProductionDataID = ?; delete from TP_PM_ProductionDefect where ProductionDataID = ?",
                    productionDataID, productionDataID, productionDataID);
                return DbHelper.ExecuteNonQuery("delete from TP_PM_ProductionData where ProductionDataID = ?", productionDataID);
            });
        }

        /// <summary>
        /// 刷坯不良统计单：工号、工序、期间、统计值与审核状态
        /// </summary>
        public static DataSet SearcStaffAdminRAPInfo(SearchProgressRAPEntity searchProgressRAPEntity, SUserInfo sUserInfo)
        {
            SearchProgressRAPEntity e = searchProgressRAPEntity;
            return QueryRows("select r.RAPID, r.RAPDate, r.UserID, u.UserCode, u.UserName, r.ProcedureID, p.ProcedureCode, p.ProcedureName, r.BeginDate, " +
                "r.EndDate, r.ProductionNum, r.DefectNum, r.DefectRate, r.RAPAmount, r.Remarks, r.ApprovalState, r.ApprovalUserID, a.UserName ApprovalUserName, " +
                "r.ValueFlag, r.OPTimeStamp from TP_PM_ProgressRAP r join TP_MST_User u on u.UserID = r.UserID " +
                "join TP_MST_Procedure p on p.ProcedureID = r.ProcedureID left join TP_MST_User a on a.UserID = r.ApprovalUserID where 1 = 1",
                "order by r.RAPDate, r.RAPID", "r.AccountID = ?", sUserInfo.AccountID, "u.UserCode = ?", e.UserCode, "r.ProcedureID = ?", e.ProcedureID,
                "r.ApprovalState = ?", e.ApprovalState, "r.RAPDate >= ?", e.BeginDate, "r.RAPDate <= ?", e.EndDate);
        }

        /// <summary>
        /// 半检单（未删除的），用于审核、删除前取时间戳
        /// </summary>
        public static DataSet GetSemiTestByID(int semiTestID)
        {
            return DbHelper.GetDataSet(QuerySemiTestSql + " and s.SemiTestID = ?", semiTestID);
        }

        /// <summary>
        /// 半检单按工序、审核状态与半检日期
        /// </summary>
        public static DataSet SearchSemiTestList(SemiTestEntity semiTestEntity, SUserInfo sUserInfo)
        {
            SemiTestEntity e = semiTestEntity;
            return QueryRows(QuerySemiTestSql, "order by s.SemiTestDate, s.SemiTestID", "s.AccountID = ?", sUserInfo.AccountID,
                "s.ProcedureID = ?", e.ProcedureID, "s.AuditStatus = ?", e.AuditStatus, "s.SemiTestDate >= ?", e.BeginDate, "s.SemiTestDate <= ?", e.EndDate);
        }

        /// <summary>
        /// 半检单（表 0）及其明细（表 1）
        /// </summary>
        public static DataSet SearchSemiTestInfo(int semitestID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(QuerySemiTestSql + " and s.SemiTestID = ? and s.AccountID = ?; " +
                QuerySemiDetailSql + " and t.SemiTestID = ? and s.AccountID = ? order by t.SemiTestDetailID",
                semitestID, sUserInfo.AccountID, semitestID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 一条半检明细
        /// </summary>
        public static DataSet SearchSemiTestDetailInfo(int semitestDetailID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(QuerySemiDetailSql + " and t.SemiTestDetailID = ? and s.AccountID = ?", semitestDetailID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 条码基本信息：注浆日报明细的商品、注浆日期、线、模具、成型工，及在产品当前工序（空表为无此条码）
        /// </summary>
        public static DataSet GetGroutingProducttByBarCode(string barcode)
        {
            return DbHelper.GetDataSet("select d.GroutingDailyDetailID, d.BarCode, d.GoodsID, g.GoodsCode, g.GoodsName, gd.GroutingDailyID, gd.GroutingDate, " +
                "gd.GroutingLineID, gl.GroutingLineCode, gl.GroutingLineName, d.GroutingLineDetailID, d.GroutingMouldCode, d.MouldCode, d.GroutingUserID, " +
                "d.GroutingUserCode, d.GroutingNum, d.GroutingFlag, d.DeliverFlag, d.ScrapFlag, i.ProcedureID, p.ProcedureName " +
                "from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID " +
                "left join TP_MST_Goods g on g.GoodsID = d.GoodsID left join TP_PC_GroutingLine gl on gl.GroutingLineID = gd.GroutingLineID " +
                "left join TP_PM_InProduction i on i.AccountID = gd.AccountID and i.BarCode = d.BarCode left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID " +
                "where d.BarCode = ? order by d.GroutingDailyDetailID desc", barcode);
        }

        /// <summary>
        /// 在产品的生产数据 ID 与是否允许停止生产（AllowStop：未装窑车为 1）
        /// </summary>
        public static DataSet GetInProductionDataList(string barcode)
        {
            return DbHelper.GetDataSet("select InProductionID, BarCode, GoodsID, ProcedureID, ProductionDataID, KilnCarID, if(KilnCarID is null, 1, 0) AllowStop " +
                "from TP_PM_InProduction where BarCode = ?", barcode);
        }

        /// <summary>
        /// 条码的商品：依次取在产品、成品、注浆日报明细中的
        /// </summary>
        public static DataSet GetGoodsInfoBybarcode(string barcode)
        {
            return DbHelper.GetDataSet("select g.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, g.MaterialCode, g.GoodsTypeID, t.GoodsTypeCode, t.GoodsTypeName " +
                "from TP_MST_Goods g left join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID where g.GoodsID = coalesce(" +
                "(select GoodsID from TP_PM_InProduction where BarCode = ? limit 1), (select GoodsID from TP_PM_FinishedProduct where BarCode = ? limit 1), " +
                "(select GoodsID from TP_PM_GroutingDailyDetail where BarCode = ? order by GroutingDailyDetailID desc limit 1))", barcode, barcode, barcode);
        }

        /// <summary>
        /// 厂家开柜信息：table（在产品或成品，别名 x）中条码的商品、商标与注浆信息
        /// </summary>
        private static DataSet QueryMakerInfo(string table, string barcode, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.GoodsLevelID, x.ProductionDataID, x.LogoID, l.LogoCode, l.LogoName, " +
                "d.GroutingDailyDetailID, gd.GroutingDate, gd.GroutingLineID, gl.GroutingLineCode, gl.GroutingLineName, d.GroutingMouldCode, d.MouldCode, " +
                "d.GroutingUserID, d.GroutingUserCode from " + table + " x join TP_MST_Goods g on g.GoodsID = x.GoodsID " +
                "left join TP_MST_Logo l on l.LogoID = x.LogoID left join (TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily gd " +
                "on gd.GroutingDailyID = d.GroutingDailyID) on d.BarCode = x.BarCode and gd.AccountID = x.AccountID " +
                "left join TP_PC_GroutingLine gl on gl.GroutingLineID = gd.GroutingLineID where x.BarCode = ? and x.AccountID = ?", barcode, sUserInfo.AccountID);
        }

        /// <summary>
        /// 在产品的厂家开柜信息
        /// </summary>
        public static DataSet GetGroutingInfoBybarcode(string barcode, SUserInfo sUserInfo)
        {
            return QueryMakerInfo("TP_PM_InProduction", barcode, sUserInfo);
        }

        /// <summary>
        /// 成品的厂家开柜信息
        /// </summary>
        public static DataSet GetFinishedProductGroutingInfoBybarcode(string barcode, SUserInfo sUserInfo)
        {
            return QueryMakerInfo("TP_PM_FinishedProduct", barcode, sUserInfo);
        }
    }
}
