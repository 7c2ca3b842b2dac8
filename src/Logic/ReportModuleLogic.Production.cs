using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    public static partial class ReportModuleLogic
    {
        // 生产报表的分组列
        private const string ProdDay = "date(p.CreateTime) as ProductionDate";
        private const string ProdGoods = "g.GoodsCode, g.GoodsName";
        private const string ProdUser = "u.UserCode, u.UserName";
        private const string ProdProc = "pr.ProcedureCode, pr.ProcedureName";
        private const string ProdDetail = "p.ProductionDataID, p.BarCode, " + ProdDay + ", p.CreateTime, " + ProdProc + ", " + ProdGoods + ", " + ProdUser;
        // 在产品：活条码最后一次的生产数据
        private const string ProdWip = "TP_PM_InProduction i join TP_PM_ProductionData p on p.ProductionDataID = i.ProductionDataID";

        /// <summary>
        /// 生产报表查询：本账套有效的生产数据（或 from 给出的行，别名 p），按日期区间、报表工序的来源工序、工序ID（逗号分隔）、
        /// 产品编码前缀、工号筛选。groupCols&gt;0 时按 cols 的前 groupCols 列分组并计件数 ProductionNum，否则列出明细
        /// </summary>
        private static ServiceResultEntity ProdReport(SUserInfo user, RPTProdSearchEntity se, string cols, int groupCols,
            string from = "TP_PM_ProductionData p", string procedureIDs = null)
        {
            string group = string.Join(", ", Enumerable.Range(1, groupCols));
            string sql = "select " + cols + (groupCols > 0 ? ", count(*) as ProductionNum" : "") + " from " + from +
                " join TP_MST_Goods g on g.GoodsID = p.GoodsID join TP_MST_Procedure pr on pr.ProcedureID = p.ProcedureID left join TP_MST_User u on u.UserID = p.UserID" +
                " where p.AccountID = ? and p.ValueFlag = 1 and (? is null or p.CreateTime >= ?) and (? is null or p.CreateTime < ?)" +
                " and (? is null or p.ProcedureID in (select ProcedureID from TP_MST_RptSourceProcedure where RptProcedureID = ?))" +
                " and (? is null or find_in_set(p.ProcedureID, ?)) and (? is null or g.GoodsCode like concat(?, '%')) and (? is null or u.UserCode = ?)" +
                (groupCols > 0 ? " group by " + group + " order by " + group : " order by p.CreateTime, p.ProductionDataID");
            DateTime? begin = se.BeginDate?.Date, end = se.EndDate?.Date.AddDays(1);
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet(sql, user.AccountID, begin, begin, end, end, se.RptProcedureID, se.RptProcedureID,
                    procedureIDs, procedureIDs, se.GoodsCode, se.GoodsCode, se.UserCode, se.UserCode)
            };
        }

        // 请求中不为空的参数值
        private static object ProdProp(ClientRequestEntity cre, string key)
        {
            object v = null;
            return cre.Properties != null && cre.Properties.TryGetValue(key, out v) && !string.IsNullOrEmpty(v?.ToString()) ? v : null;
        }

        // 请求参数 BeginDate、EndDate、RptProcedureID、GoodsCode、UserCode 作查询条件
        private static RPTProdSearchEntity ProdFilter(ClientRequestEntity cre)
        {
            object b = ProdProp(cre, "BeginDate"), e = ProdProp(cre, "EndDate"), r = ProdProp(cre, "RptProcedureID");
            return new RPTProdSearchEntity
            {
                BeginDate = b == null ? (DateTime?)null : Convert.ToDateTime(b),
                EndDate = e == null ? (DateTime?)null : Convert.ToDateTime(e),
                RptProcedureID = r == null ? (int?)null : Convert.ToInt32(r),
                GoodsCode = ProdProp(cre, "GoodsCode")?.ToString(),
                UserCode = ProdProp(cre, "UserCode")?.ToString()
            };
        }

        /// <summary>
        /// 生产接收日报：按日、工序、产品计接收件数
        /// </summary>
        public static ServiceResultEntity GetRPT020101SData(SUserInfo sUserInfo, RPT020101_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdProc + ", " + ProdGoods, 5);

        /// <summary>
        /// 压机明细生产日报：按日、工号、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010101SData(SUserInfo sUserInfo, RPT010101_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdUser + ", " + ProdGoods, 5);

        /// <summary>
        /// 压机开机时间月报：每日每台压机（工序）首件、末件时间与其间分钟数 RunMinutes
        /// </summary>
        public static ServiceResultEntity GetRPT010102SData(SUserInfo sUserInfo, RPT010102_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdProc + ", min(p.CreateTime) as BeginTime, max(p.CreateTime) as EndTime, " +
                "timestampdiff(minute, min(p.CreateTime), max(p.CreateTime)) as RunMinutes", 3);

        /// <summary>
        /// 半成品存放明细日报：停在报表工序上的在产品条码
        /// </summary>
        public static ServiceResultEntity GetRPT010103SData(SUserInfo sUserInfo, RPT010103_SE se)
            => ProdReport(sUserInfo, se, ProdDetail, 0, ProdWip);

        /// <summary>
        /// 压机生产产量日报：按日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010105SData(SUserInfo sUserInfo, RPT010105_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdGoods, 3);

        /// <summary>
        /// 压机报表（无说明）：同压机生产产量日报，按日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010106SData(SUserInfo sUserInfo, RPT010106_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdGoods, 3);

        /// <summary>
        /// 成型明细生产日报：按日、工号、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010201SData(SUserInfo sUserInfo, RPT010201_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdUser + ", " + ProdGoods, 5);

        /// <summary>
        /// 施釉工序明细生产日报：按日、工号、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010301SData(SUserInfo sUserInfo, RPT010301_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdUser + ", " + ProdGoods, 5);

        /// <summary>
        /// 数码工序日报：在 se.ProcedureIDs 工序上按日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010401SData(SUserInfo sUserInfo, RPT010401_SE se)
            => ProdReport(sUserInfo, new RPTProdSearchEntity { BeginDate = se.BeginDate, EndDate = se.EndDate, GoodsCode = se.GoodsCode },
                ProdDay + ", " + ProdGoods, 3, procedureIDs: se.ProcedureIDs);

        /// <summary>
        /// 数码打印工序月报：按月（yyyy-MM）、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010402SData(SUserInfo sUserInfo, RPT010402_SE se)
            => ProdReport(sUserInfo, se, "date_format(p.CreateTime, '%Y-%m') as ProductionMonth, " + ProdGoods, 3);

        /// <summary>
        /// 彩带明细日报：报表工序上的生产数据明细
        /// </summary>
        public static ServiceResultEntity GetRPT010403SData(SUserInfo sUserInfo, RPT010403_SE se)
            => ProdReport(sUserInfo, se, ProdDetail, 0);

        /// <summary>
        /// 数码工序半成品日报：停在报表工序上的在产品，按最后完成日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010302SData(SUserInfo sUserInfo, RPT010302_SE se)
            => ProdReport(sUserInfo, se, ProdDay + ", " + ProdGoods, 3, ProdWip);

        /// <summary>
        /// 成型线注浆次数：每条线的模位数、模位注浆次数与标准次数之和、日报中已注浆件数 GroutingNum。
        /// 条件：GroutingLineID（0 为不限）、线编码前缀、模具类型、有效标志
        /// </summary>
        public static ServiceResultEntity GetGroutingCount(GroutingLineEntity groutingLineEntity, SUserInfo sUserInfo)
        {
            GroutingLineEntity e = groutingLineEntity;
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet("select l.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, count(d.GroutingLineDetailID) as MouldNum, " +
                    "ifnull(sum(d.GroutingCount), 0) as GroutingCount, ifnull(sum(d.StandardGroutingCount), 0) as StandardGroutingCount, " +
                    "(select count(*) from TP_PM_GroutingDailyDetail dd join TP_PM_GroutingDaily h on h.GroutingDailyID = dd.GroutingDailyID " +
                    "where h.GroutingLineID = l.GroutingLineID and dd.GroutingFlag = '1') as GroutingNum " +
                    "from TP_PC_GroutingLine l left join TP_PC_GroutingLineDetail d on d.GroutingLineID = l.GroutingLineID where l.AccountID = ? " +
                    "and (? = 0 or l.GroutingLineID = ?) and (? is null or l.GroutingLineCode like concat(?, '%')) and (? is null or l.GMouldTypeID = ?) " +
                    "and (? is null or l.ValueFlag = ?) group by l.GroutingLineID order by l.GroutingLineCode", sUserInfo.AccountID, e.GroutingLineID,
                    e.GroutingLineID, e.GroutingLineCode, e.GroutingLineCode, e.GMouldTypeID, e.GMouldTypeID, e.ValueFlag, e.ValueFlag)
            };
        }

        /// <summary>
        /// 成型报表（无说明，取成型日报的条件）：同压机生产汇总表，按工序、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT080101SData(SUserInfo sUserInfo, RPT010201_SE se)
            => ProdReport(sUserInfo, se, ProdProc + ", " + ProdGoods, 4);

        /// <summary>
        /// 压机生产汇总表：按工序（压机）、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT080102SData(SUserInfo sUserInfo, RPT080102_SE se)
            => ProdReport(sUserInfo, se, ProdProc + ", " + ProdGoods, 4);

        /// <summary>
        /// 模具追踪，Properties["MouldBarcode"]：Tables[0] 模具，[1] 配模历史（成型线、模位、品名、期间），[2] 用它注浆的日报明细。
        /// 本账套无此条码时 Status 为 Unexist
        /// </summary>
        public static ServiceResultEntity GetRPT020105Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            const string of = " where m.AccountID = ? and m.MouldBarcode = ?";
            object code = ProdProp(cre, "MouldBarcode");
            DataSet ds = DbHelper.GetDataSet("select m.MouldID, m.MouldCode, m.MouldBarcode, g.GoodsCode, g.GoodsName, t.GMouldTypeName, m.MouldStatus, " +
                "s.ItemName as MouldStatusName, m.ProductionDate, m.GroutingCount, m.Remarks from TP_PC_Mould m left join TP_MST_Goods g on g.GoodsID = m.GoodsID " +
                "left join TP_MST_GMouldType t on t.GMouldTypeID = m.GMouldTypeID left join TP_SYS_ListItem s on s.ListType = 'MouldStatus' and s.ItemValue = m.MouldStatus" + of + ";" +
                "select l.GroutingLineCode, l.GroutingLineName, d.GroutingMouldCode, g.GoodsCode, g.GoodsName, h.BeginTime, h.EndTime, h.Remarks " +
                "from TP_PC_GMouldHistory h join TP_PC_Mould m on m.MouldID = h.MouldID join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID " +
                "left join TP_PC_GroutingLineDetail d on d.GroutingLineDetailID = h.GroutingLineDetailID left join TP_MST_Goods g on g.GoodsID = h.GoodsID" + of +
                " order by h.BeginTime;" +
                "select h.GroutingDate, l.GroutingLineCode, l.GroutingLineName, d.GroutingMouldCode, d.BarCode, g.GoodsCode, g.GoodsName, d.GroutingUserCode, " +
                "d.GroutingFlag, d.ScrapFlag from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
                "join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID join TP_PC_Mould m on m.MouldCode = d.MouldCode and m.AccountID = h.AccountID " +
                "left join TP_MST_Goods g on g.GoodsID = d.GoodsID" + of + " order by h.GroutingDate, d.GroutingDailyDetailID",
                sUserInfo.AccountID, code, sUserInfo.AccountID, code, sUserInfo.AccountID, code);
            return ds.Tables[0].Rows.Count == 0
                ? new ServiceResultEntity { Status = ServiceResultStatus.Unexist, Message = "模具条码【" + code + "】不存在" }
                : new ServiceResultEntity { Data = ds };
        }

        /// <summary>
        /// 数码报表 010404（无说明）：同彩带明细日报，生产数据明细。
        /// Properties：BeginDate、EndDate、RptProcedureID、GoodsCode、UserCode（空为不限）
        /// </summary>
        public static ServiceResultEntity GetRPT010404Data(ClientRequestEntity cre, SUserInfo sUserInfo)
            => ProdReport(sUserInfo, ProdFilter(cre), ProdDetail, 0);

        /// <summary>
        /// 数码报表 010405：Tables[0] 按日、产品计件数，Tables[1] 同期 01040501 的录入值。
        /// Properties：BeginDate、EndDate、RptProcedureID、GoodsCode、UserCode（空为不限）
        /// </summary>
        public static ServiceResultEntity GetRPT010405Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            ServiceResultEntity result = ProdReport(sUserInfo, ProdFilter(cre), ProdDay + ", " + ProdGoods, 3);
            DataTable values = GetRPT01040501Data(cre, sUserInfo).Data.Tables[0].Copy();
            values.TableName = "Table1";
            result.Data.Tables.Add(values);
            return result;
        }

        /// <summary>
        /// 01040501 的录入值（RptDate、ItemCode、ItemValue、Remarks）。Properties：BeginDate、EndDate（空为不限）
        /// </summary>
        public static ServiceResultEntity GetRPT01040501Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            RPTProdSearchEntity f = ProdFilter(cre);
            DateTime? begin = f.BeginDate?.Date, end = f.EndDate?.Date;
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet("select RptDate, ItemCode, ItemValue, Remarks from TP_RPT_01040501 where AccountID = ? " +
                    "and (? is null or RptDate >= ?) and (? is null or RptDate <= ?) order by RptDate, ItemCode", sUserInfo.AccountID, begin, begin, end, end)
            };
        }

        /// <summary>
        /// 保存 01040501 的录入值：cre.Data.Tables[0] 每行（RptDate、ItemCode、ItemValue，可有 Remarks）按日期、项目新增或覆盖；Result 为保存的行数
        /// </summary>
        public static ServiceResultEntity SetRPT01040501Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            DataTable t = cre.Data.Tables[0];
            DbHelper.InTransaction(() =>
            {
                foreach (DataRow r in t.Rows)
                    DbHelper.ExecuteNonQuery("insert into TP_RPT_01040501 (AccountID, RptDate, ItemCode, ItemValue, Remarks, UpdateUserID) values (?, ?, ?, ?, ?, ?) " +
                        "on duplicate key update ItemValue = values(ItemValue), Remarks = values(Remarks), UpdateUserID = values(UpdateUserID)", sUserInfo.AccountID,
                        Convert.ToDateTime(r["RptDate"]).Date, r["ItemCode"], r["ItemValue"], t.Columns.Contains("Remarks") ? r["Remarks"] : null, sUserInfo.UserID);
                return t.Rows.Count;
            });
            return new ServiceResultEntity { Result = t.Rows.Count };
        }
    }
}
