/*
 * Builds the production, body, finished-product, semi-check, kiln-car and temperature reports as
 * SQL strings run by DbHelper. Most production reports call RptQuery with column constants and a
 * group-column count. RptQuery adds fixed joins and optional filters, then either groups by column
 * position with a ProductionNum count or lists rows in time order. BodyQuery works out the group
 * count itself and can read from the BodyWip work-in-progress source. Request-based reports read
 * their filters through RptFilter or FinEntity. Finished-product and semi-check reports build
 * condition/value pairs for FinQuery through FinDone and FinSemi.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;
using PM = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogic;
using Pub = Brisalin.IBOSS.PRD.Service.PublicModuleService.PublicModuleLogic;
using Sys = Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic;

namespace Brisalin.IBOSS.PRD.Service.ReportModuleLogic
{
    /// <summary>
    /// 报表逻辑：报表工序的来源工序在日期、商品、工号等条件下的生产数据，及成品、窑车、温度、追溯
    /// </summary>
    public static class ReportModuleLogic
    {
        // 生产报表的分组列
        private const string ProdDay = "date(p.CreateTime) as ProductionDate";
        /// <summary>
        /// Two columns. Group counts passed to RptQuery must count them as two.
        /// </summary>
        private const string RptGoods = "g.GoodsCode, g.GoodsName";
        /// <summary>
        /// Two columns. They come from a left join, so they are null for production rows without a
        /// user.
        /// </summary>
        private const string RptUser = "u.UserCode, u.UserName";
        /// <summary>
        /// Two columns from the left-joined procedure table.
        /// </summary>
        private const string RptProc = "pr.ProcedureCode, pr.ProcedureName";
        /// <summary>
        /// Detail column list. It reads p.ProductionDataID, so it only works with sources that have
        /// that column, such as TP_PM_ProductionData or ProdWip, and not BodyWip.
        /// </summary>
        private const string ProdDetail = "p.ProductionDataID, p.BarCode, " + ProdDay + ", p.CreateTime, " + RptProc + ", " + RptGoods + ", " + RptUser;
        // 在产品：活条码最后一次的生产数据
        private const string ProdWip = "TP_PM_InProduction i join TP_PM_ProductionData p on p.ProductionDataID = i.ProductionDataID";

        // 报表工序的来源工序（两个参数都取 RptProcedureID）
        private const string RptInSources = "(? is null or p.ProcedureID in (select ProcedureID from TP_MST_RptSourceProcedure where RptProcedureID = ?))";

        /// <summary>
        /// 报表查询：本账套有效的生产数据（或 from 给出的行，别名 p），按日期区间、产品编码前缀、工号、工序ID（逗号分隔）和
        /// filter（其两个 ? 取 RptProcedureID，默认为报表工序的来源工序）筛选。groupCols&gt;0 时按 cols 的前 groupCols 列分组并
        /// 计件数 ProductionNum，否则按时间与 itemOrder 列出明细
        /// </summary>
        private static ServiceResultEntity RptQuery(SUserInfo user, RPTSearchEntity se, string cols, int groupCols,
            string from = "TP_PM_ProductionData p", string procedureIDs = null, string filter = RptInSources, string itemOrder = "p.ProductionDataID")
        {
            // Builds the positional GROUP BY list. For groupCols 5 it gives "1, 2, 3, 4, 5", so
            // the first five selected columns are the keys. For 0 it gives an empty string, which
            // is never used.
            string group = string.Join(", ", Enumerable.Range(1, groupCols));
            // Every optional filter uses "? is null or …", so a null value switches that filter
            // off. The final filter text must contain exactly two ?, because both receive
            // se.RptProcedureID. If it had any other count, the positional arguments would shift.
            // With groupCols 0 there is no grouping and rows are ordered by CreateTime and then
            // itemOrder.
            string sql = "select " + cols + (groupCols > 0 ? ", count(*) as ProductionNum" : "") + " from " + from +
                " join TP_MST_Goods g on g.GoodsID = p.GoodsID left join TP_MST_Procedure pr on pr.ProcedureID = p.ProcedureID" +
                " left join TP_MST_User u on u.UserID = p.UserID left join TP_MST_Kiln k on k.KilnID = p.KilnID" +
                " where p.AccountID = ? and p.ValueFlag = 1 and (? is null or p.CreateTime >= ?) and (? is null or p.CreateTime < ?)" +
                " and (? is null or find_in_set(p.ProcedureID, ?)) and (? is null or g.GoodsCode like concat(?, '%')) and (? is null or u.UserCode = ?)" +
                " and " + filter + (groupCols > 0 ? " group by " + group + " order by " + group : " order by p.CreateTime, " + itemOrder);
            // The end bound is moved to the next midnight and compared with <. If EndDate is any
            // time on day D, end becomes D+1 at 00:00 and all of day D is included. A null
            // BeginDate or EndDate stays null, which removes that bound.
            DateTime? begin = se.BeginDate?.Date, end = se.EndDate?.Date.AddDays(1);
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet(sql, user.AccountID, begin, begin, end, end, procedureIDs, procedureIDs,
                    se.GoodsCode, se.GoodsCode, se.UserCode, se.UserCode, se.RptProcedureID, se.RptProcedureID)
            };
        }

        // 请求中不为空的参数值
        private static object RptProp(ClientRequestEntity cre, string key)
        {
            // Declared beforehand only so TryGetValue has an out target.
            object v = null;
            // Returns null when Properties is null, the key is missing, or the value is null or
            // turns into an empty string. A blank form field therefore counts as "no filter".
            return cre.Properties != null && cre.Properties.TryGetValue(key, out v) && !string.IsNullOrEmpty(v?.ToString()) ? v : null;
        }

        // 请求参数 BeginDate、EndDate、RptProcedureID、GoodsCode、UserCode 作查询条件（缺或空为不限）
        private static RPTSearchEntity RptFilter(ClientRequestEntity cre)
        {
            // Each value is already null or non-empty, so Convert is only called on values that
            // are present. The values must be convertible to a date or an int.
            object b = RptProp(cre, "BeginDate"), e = RptProp(cre, "EndDate"), r = RptProp(cre, "RptProcedureID");
            // ProcedureIDs is left unset, so reports built from this entity apply no
            // procedure-list filter.
            return new RPTSearchEntity
            {
                BeginDate = b == null ? (DateTime?)null : Convert.ToDateTime(b),
                EndDate = e == null ? (DateTime?)null : Convert.ToDateTime(e),
                RptProcedureID = r == null ? (int?)null : Convert.ToInt32(r),
                GoodsCode = RptProp(cre, "GoodsCode")?.ToString(),
                UserCode = RptProp(cre, "UserCode")?.ToString()
            };
        }

        /// <summary>
        /// 生产接收日报：按日、工序、产品计接收件数
        /// </summary>
        public static ServiceResultEntity GetRPT020101SData(SUserInfo sUserInfo, RPT020101_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptProc + ", " + RptGoods, 5);

        /// <summary>
        /// 压机明细生产日报：按日、工号、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010101SData(SUserInfo sUserInfo, RPT010101_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptUser + ", " + RptGoods, 5);

        /// <summary>
        /// 压机开机时间月报：每日每台压机（工序）首件、末件时间与其间分钟数 RunMinutes
        /// </summary>
        public static ServiceResultEntity GetRPT010102SData(SUserInfo sUserInfo, RPT010102_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptProc + ", min(p.CreateTime) as BeginTime, max(p.CreateTime) as EndTime, " +
                "timestampdiff(minute, min(p.CreateTime), max(p.CreateTime)) as RunMinutes", 3);

        /// <summary>
        /// 半成品存放明细日报：停在报表工序上的在产品条码
        /// </summary>
        public static ServiceResultEntity GetRPT010103SData(SUserInfo sUserInfo, RPT010103_SE se)
            => RptQuery(sUserInfo, se, ProdDetail, 0, ProdWip);

        /// <summary>
        /// 压机生产产量日报：按日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010105SData(SUserInfo sUserInfo, RPT010105_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptGoods, 3);

        /// <summary>
        /// 压机报表（无说明）：同压机生产产量日报，按日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010106SData(SUserInfo sUserInfo, RPT010106_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptGoods, 3);

        /// <summary>
        /// 成型明细生产日报：按日、工号、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010201SData(SUserInfo sUserInfo, RPT010201_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptUser + ", " + RptGoods, 5);

        /// <summary>
        /// 施釉工序明细生产日报：按日、工号、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010301SData(SUserInfo sUserInfo, RPT010301_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptUser + ", " + RptGoods, 5);

        /// <summary>
        /// 数码工序日报：在 se.ProcedureIDs 工序上按日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010401SData(SUserInfo sUserInfo, RPT010401_SE se)
            => RptQuery(sUserInfo, new RPTSearchEntity { BeginDate = se.BeginDate, EndDate = se.EndDate, GoodsCode = se.GoodsCode },
                ProdDay + ", " + RptGoods, 3, procedureIDs: se.ProcedureIDs);

        /// <summary>
        /// 数码打印工序月报：按月（yyyy-MM）、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010402SData(SUserInfo sUserInfo, RPT010402_SE se)
            => RptQuery(sUserInfo, se, "date_format(p.CreateTime, '%Y-%m') as ProductionMonth, " + RptGoods, 3);

        /// <summary>
        /// 彩带明细日报：报表工序上的生产数据明细
        /// </summary>
        public static ServiceResultEntity GetRPT010403SData(SUserInfo sUserInfo, RPT010403_SE se)
            => RptQuery(sUserInfo, se, ProdDetail, 0);

        /// <summary>
        /// 数码工序半成品日报：停在报表工序上的在产品，按最后完成日、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT010302SData(SUserInfo sUserInfo, RPT010302_SE se)
            => RptQuery(sUserInfo, se, ProdDay + ", " + RptGoods, 3, ProdWip);

        /// <summary>
        /// 成型线注浆次数：每条线的模位数、模位注浆次数与标准次数之和、日报中已注浆件数 GroutingNum。
        /// 条件：GroutingLineID（0 为不限）、线编码前缀、模具类型、有效标志
        /// </summary>
        public static ServiceResultEntity GetGroutingCount(GroutingLineEntity groutingLineEntity, SUserInfo sUserInfo)
        {
            // GroutingLineID 0 means no line filter, while the code, mould type and flag use null
            // for no filter. The left join keeps lines with no mould positions: MouldNum is 0 and
            // the ifnull sums give 0. GroutingNum is a correlated subquery over all daily details
            // of the line with GroutingFlag '1', with no date limit. It runs per line, so the
            // detail join does not multiply it.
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
            => RptQuery(sUserInfo, se, RptProc + ", " + RptGoods, 4);

        /// <summary>
        /// 压机生产汇总表：按工序（压机）、产品计件数
        /// </summary>
        public static ServiceResultEntity GetRPT080102SData(SUserInfo sUserInfo, RPT080102_SE se)
            => RptQuery(sUserInfo, se, RptProc + ", " + RptGoods, 4);

        /// <summary>
        /// 模具追踪，Properties["MouldBarcode"]：Tables[0] 模具，[1] 配模历史（成型线、模位、品名、期间），[2] 用它注浆的日报明细。
        /// 本账套无此条码时 Status 为 Unexist
        /// </summary>
        public static ServiceResultEntity GetRPT020105Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // The same where clause ends each of the three statements, so the arguments repeat the
            // account/barcode pair three times.
            const string of = " where m.AccountID = ? and m.MouldBarcode = ?";
            // Null when the property is missing or blank. Then the equality matches no mould and
            // the Unexist branch is taken.
            object code = RptProp(cre, "MouldBarcode");
            // The third statement finds the mould's daily details by matching MouldCode within the
            // same account, not by mould ID. Each result table is filtered back to this barcode
            // through the joined mould.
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
            // Whether the mould exists is decided only by Tables[0]. When it is missing, no data
            // is returned at all.
            return ds.Tables[0].Rows.Count == 0
                ? new ServiceResultEntity { Status = ServiceResultStatus.Unexist, Message = "模具条码【" + code + "】不存在" }
                : new ServiceResultEntity { Data = ds };
        }

        /// <summary>
        /// 数码报表 010404（无说明）：同彩带明细日报，生产数据明细。
        /// Properties：BeginDate、EndDate、RptProcedureID、GoodsCode、UserCode（空为不限）
        /// </summary>
        public static ServiceResultEntity GetRPT010404Data(ClientRequestEntity cre, SUserInfo sUserInfo)
            => RptQuery(sUserInfo, RptFilter(cre), ProdDetail, 0);

        /// <summary>
        /// 数码报表 010405：Tables[0] 按日、产品计件数，Tables[1] 同期 01040501 的录入值。
        /// Properties：BeginDate、EndDate、RptProcedureID、GoodsCode、UserCode（空为不限）
        /// </summary>
        public static ServiceResultEntity GetRPT010405Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Three group columns: the date and the two goods columns.
            ServiceResultEntity result = RptQuery(sUserInfo, RptFilter(cre), ProdDay + ", " + RptGoods, 3);
            // A DataTable can belong to only one DataSet, so the table is copied out of the
            // DataSet built by GetRPT01040501Data before it is added here.
            DataTable values = GetRPT01040501Data(cre, sUserInfo).Data.Tables[0].Copy();
            // Table names inside a DataSet must be unique, so the copy gets the fixed name Table1
            // before it is added.
            values.TableName = "Table1";
            result.Data.Tables.Add(values);
            return result;
        }

        /// <summary>
        /// 01040501 的录入值（RptDate、ItemCode、ItemValue、Remarks）。Properties：BeginDate、EndDate（空为不限）
        /// </summary>
        public static ServiceResultEntity GetRPT01040501Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Only the dates are used. GoodsCode, UserCode and RptProcedureID do not apply to this
            // table.
            RPTSearchEntity f = RptFilter(cre);
            // RptDate is compared as a date and both bounds are inclusive, unlike RptQuery's
            // next-midnight exclusive end.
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
            // Every row must have RptDate, ItemCode and ItemValue. Remarks is optional and saved
            // as null when the column is absent.
            DataTable t = cre.Data.Tables[0];
            // All row statements run inside one DbHelper.InTransaction call.
            DbHelper.InTransaction(() =>
            {
                foreach (DataRow r in t.Rows)
                    DbHelper.ExecuteNonQuery("insert into TP_RPT_01040501 (AccountID, RptDate, ItemCode, ItemValue, Remarks, UpdateUserID) values (?, ?, ?, ?, ?, ?) " +
                        "on duplicate key update ItemValue = values(ItemValue), Remarks = values(Remarks), UpdateUserID = values(UpdateUserID)", sUserInfo.AccountID,
                        Convert.ToDateTime(r["RptDate"]).Date, r["ItemCode"], r["ItemValue"], t.Columns.Contains("Remarks") ? r["Remarks"] : null, sUserInfo.UserID);
                return t.Rows.Count;
            });
            // Reports the number of input rows, not the rows the database affected. An empty table
            // gives 0 and runs no statement.
            return new ServiceResultEntity { Result = t.Rows.Count };
        }

        // 分组列（不含逗号的表达式各占一列）
        private const string BodyDay = "date(p.CreateTime) as RptDate";
        /// <summary>
        /// Gives an integer of year times 100 plus month. It has no comma, so BodyQuery counts it
        /// as one group column.
        /// </summary>
        private const string BodyMonth = "extract(year_month from p.CreateTime) as RptMonth";
        /// <summary>
        /// Two columns from the left-joined kiln table. They are null for rows without a KilnID.
        /// </summary>
        private const string BodyKiln = "k.KilnCode, k.KilnName";
        // 明细：一行一条生产数据（在产品）
        private const string BodyItems = "p.BarCode, g.GoodsCode, g.GoodsName, pr.ProcedureCode, pr.ProcedureName, u.UserCode, u.UserName, k.KilnCode, p.CreateTime";
        // 在产品，停在最后完成的工序；时间、工号、窑取自其最后的生产数据
        private const string BodyWip = "(select w.AccountID, w.BarCode, w.GoodsID, w.ProcedureID, d.UserID, d.KilnID, ifnull(d.CreateTime, w.CreateTime) CreateTime, " +
            "0 ProductionType, 1 ValueFlag from TP_PM_InProduction w left join TP_PM_ProductionData d on d.ProductionDataID = w.ProductionDataID)";

        /// <summary>
        /// 坯体、干燥窑报表：source 中的行按 cols 全部列分组计数；cols 为 BodyItems 时给明细（按时间、条码）
        /// </summary>
        private static ServiceResultEntity BodyQuery(SUserInfo user, RPTSearchEntity se, string cols,
            string source = "TP_PM_ProductionData", string filter = RptInSources)
        {
            // The group count is the number of comma-separated parts. For BodyDay + RptProc +
            // RptUser that is 1 + 2 + 2 = 5, so no grouping expression may contain a comma. The
            // list is compared by string value with BodyItems to choose detail mode, and details
            // are ordered by CreateTime and then BarCode.
            return RptQuery(user, se, cols, cols == BodyItems ? 0 : cols.Split(',').Length, source + " p", filter: filter, itemOrder: "p.BarCode");
        }

        #region 前处理 RPT0401

        /// <summary>
        /// 前处理工序执行明细表（日）：按日、工序、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040101SData(SUserInfo sUserInfo, RPT040101_SE se)
        {
            // 5 group columns: the day, the procedure code and name, and the user code and name.
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptProc + ", " + RptUser);
        }

        /// <summary>
        /// 前处理原料完成情况明细表：按产品（原料）、工序计数
        /// </summary>
        public static ServiceResultEntity GetRPT040102SData(SUserInfo sUserInfo, RPT040102_SE se)
        {
            // 4 group columns, goods first, so rows are ordered by goods code and then by
            // procedure.
            return BodyQuery(sUserInfo, se, RptGoods + ", " + RptProc);
        }

        /// <summary>
        /// 前处理清洗工序月报：按月（yyyyMM）、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040103SData(SUserInfo sUserInfo, RPT040103_SE se)
        {
            // 3 group columns: the month number and the two goods columns.
            return BodyQuery(sUserInfo, se, BodyMonth + ", " + RptGoods);
        }

        /// <summary>
        /// 前处理磨料明细月报：按月、产品、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040104SData(SUserInfo sUserInfo, RPT040104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyMonth + ", " + RptGoods + ", " + RptUser);
        }

        /// <summary>
        /// 前处理明细产量日报：按日、产品、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040105SData(SUserInfo sUserInfo, RPT040105_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods + ", " + RptUser);
        }

        /// <summary>
        /// 前处理无生产日志原料统计日报：在产品中在报表工序的来源工序上没有生产数据的，按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040106SData(SUserInfo sUserInfo, RPT040106_SE se)
        {
            // The replacement filter keeps RptQuery's two-? rule. With RptProcedureID null the
            // inner condition is true for every valid row, so only in-production barcodes with no
            // valid production data at all remain. With an ID given, barcodes with valid rows on
            // other procedures still count.
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods, BodyWip, "not exists (select 1 from TP_PM_ProductionData d " +
                "where d.AccountID = p.AccountID and d.BarCode = p.BarCode and d.ValueFlag = 1 and (? is null or d.ProcedureID in " +
                "(select ProcedureID from TP_MST_RptSourceProcedure where RptProcedureID = ?)))");
        }

        /// <summary>
        /// 前处理日报（同 040105 一组）：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040107SData(SUserInfo sUserInfo, RPT040107_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 转抛光组坯体退仓库日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040108SData(SUserInfo sUserInfo, RPT040108_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 转窑内报表：按日、窑、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040109SData(SUserInfo sUserInfo, RPT040109_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyKiln + ", " + RptGoods);
        }

        /// <summary>
        /// 转精修报表：精修的生产数据（ProductionType = 4），按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040110SData(SUserInfo sUserInfo, RPT040110_SE se)
        {
            // ProductionType = 4 is appended after the two-? source filter, so the placeholder
            // order does not change.
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods, filter: RptInSources + " and p.ProductionType = 4");
        }

        #endregion

        #region 干燥窑 RPT0301

        /// <summary>
        /// 干燥窑前处理坯体统计日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030101SData(SUserInfo sUserInfo, RPT030101_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 干燥窑前处理坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030101IData(SUserInfo sUserInfo, RPT030101_SE se)
        {
            // Detail mode: one row per production row, ordered by time and barcode.
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑成型坯体日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030102SData(SUserInfo sUserInfo, RPT030102_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 干燥窑成型坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030102IData(SUserInfo sUserInfo, RPT030102_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑转釉间坯体日报：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030103SData(SUserInfo sUserInfo, RPT030103_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 干燥窑转釉间坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030103IData(SUserInfo sUserInfo, RPT030103_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑转抛光组坯体日报表：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030104SData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 干燥窑转抛光组坯体明细
        /// </summary>
        public static ServiceResultEntity GetRPT030104IData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑转抛光组坯体按日、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT030104UData(SUserInfo sUserInfo, RPT030104_SE se)
        {
            // 3 group columns: the day, the user code and the user name. Rows without a user are
            // grouped together under null.
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptUser);
        }

        /// <summary>
        /// 坯体工序流转在库明细报表：停在来源工序上的在产品按工序、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030107SData(SUserInfo sUserInfo, RPT030107_SE se)
        {
            // Reads the in-production source. Its ProcedureID is the barcode's current procedure,
            // so these counts are stock standing at each procedure.
            return BodyQuery(sUserInfo, se, RptProc + ", " + RptGoods, BodyWip);
        }

        /// <summary>
        /// 坯体在库明细：停在来源工序上的在产品逐条码
        /// </summary>
        public static ServiceResultEntity GetRPT030107IData(SUserInfo sUserInfo, RPT030107_SE se)
        {
            // One row per in-production barcode. Time, user and kiln come from its last production
            // row when there is one.
            return BodyQuery(sUserInfo, se, BodyItems, BodyWip);
        }

        /// <summary>
        /// 喷墨窑工序报表：按日、窑、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030108SData(SUserInfo sUserInfo, RPT030108_SE se)
        {
            // 5 group columns: the day, the kiln code and name, and the two goods columns.
            return BodyQuery(sUserInfo, se, BodyDay + ", " + BodyKiln + ", " + RptGoods);
        }

        /// <summary>
        /// 干燥窑日报（同 0301 一组）：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030109SData(SUserInfo sUserInfo, RPT030109_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 030109 的明细
        /// </summary>
        public static ServiceResultEntity GetRPT030109IData(SUserInfo sUserInfo, RPT030109_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 干燥窑封口工序执行日报表：按日、工序、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT030111SData(SUserInfo sUserInfo, RPT030111_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptProc + ", " + RptUser);
        }

        /// <summary>
        /// 封口工序执行：当天本账套的生产数据明细（无查询条件）
        /// </summary>
        public static ServiceResultEntity GetRPT030111IData(SUserInfo sUserInfo)
        {
            // Begin and End are both today, so RptQuery's window is today at 00:00 up to tomorrow
            // at 00:00. All other filters are null, so they are off.
            return BodyQuery(sUserInfo, new RPTSearchEntity { BeginDate = DateTime.Today, EndDate = DateTime.Today }, BodyItems);
        }

        /// <summary>
        /// 干燥窑日报（同 0301 一组）：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030105Data(SUserInfo sUserInfo, RPT030105_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 030105 的明细
        /// </summary>
        public static ServiceResultEntity GetRPT030105IData(SUserInfo sUserInfo, RPT030105_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 030106 汇总：区间内按产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030106Data(SUserInfo sUserInfo, RPT030106_SE se)
        {
            // With no date column, each goods gives one row over the whole range (2 group
            // columns).
            return BodyQuery(sUserInfo, se, RptGoods);
        }

        /// <summary>
        /// 030106 明细
        /// </summary>
        public static ServiceResultEntity GetRPT030106IData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyItems);
        }

        /// <summary>
        /// 030106 按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030106DData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 030106 按工序、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT030106ProData(SUserInfo sUserInfo, RPT030106_SE se)
        {
            return BodyQuery(sUserInfo, se, RptProc + ", " + RptGoods);
        }

        #endregion

        #region 坯体表 R04（Properties 见 RptFilter）

        /// <summary>
        /// 坯体日报：按日、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040111Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Properties are read through RptProp, so missing or blank keys give no filter.
            return BodyQuery(sUserInfo, RptFilter(cre), BodyDay + ", " + RptGoods);
        }

        /// <summary>
        /// 坯体表：Tables[0] 按产品计数，Tables[1]（Input）为区间内 04011201 录入数按产品合计
        /// </summary>
        public static ServiceResultEntity GetRPT040112Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            RPTSearchEntity se = RptFilter(cre);
            // Tables[0] is the RptQuery result counted by goods over the same filters.
            ServiceResultEntity result = BodyQuery(sUserInfo, se, RptGoods);
            // ifnull(?, i.RptDate) turns a null bound into a comparison that is always true. A
            // null GoodsCode becomes a '%' pattern that matches every goods code. UserCode and
            // RptProcedureID do not apply to this table.
            DataTable input = DbHelper.GetDataSet("select g.GoodsCode, g.GoodsName, sum(i.InputNum) as InputNum from TP_RPT_04011201 i " +
                "join TP_MST_Goods g on g.GoodsID = i.GoodsID where i.AccountID = ? and i.RptDate >= ifnull(?, i.RptDate) and i.RptDate <= ifnull(?, i.RptDate) " +
                "and g.GoodsCode like concat(ifnull(?, ''), '%') group by 1, 2 order by 1", sUserInfo.AccountID, se.BeginDate?.Date, se.EndDate?.Date, se.GoodsCode).Tables[0];
            // The table must leave the DataSet it came from before another DataSet can take it.
            input.DataSet.Tables.Remove(input);
            // Table names inside a DataSet must be unique. The added table is found by the name
            // Input.
            input.TableName = "Input";
            result.Data.Tables.Add(input);
            return result;
        }

        /// <summary>
        /// 04011201 读取：Properties["RptDate"] 那天的录入数
        /// </summary>
        public static ServiceResultEntity GetRPT04011201Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // RptDate must be present in Properties and convertible to a date. It is cut to the
            // day to match how the save method stores it.
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet("select i.RptDate, i.GoodsID, g.GoodsCode, g.GoodsName, i.InputNum, i.Remarks from TP_RPT_04011201 i " +
                    "join TP_MST_Goods g on g.GoodsID = i.GoodsID where i.AccountID = ? and i.RptDate = ? order by g.GoodsCode",
                    sUserInfo.AccountID, Convert.ToDateTime(cre.Properties["RptDate"]).Date)
            };
        }

        /// <summary>
        /// 04011201 保存：以 cre.Data.Tables[0]（GoodsID、InputNum、Remarks）替换 Properties["RptDate"] 那天的录入数；
        /// 非本账套的产品不存；Result 为存入的行数
        /// </summary>
        public static ServiceResultEntity SetRPT04011201Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // The date is cut to the day so the delete and the inserts use the same key value as
            // the reads.
            DateTime date = Convert.ToDateTime(cre.Properties["RptDate"]).Date;
            return new ServiceResultEntity
            {
                Result = DbHelper.InTransaction(() =>
                {
                    // The day's existing rows for this account are removed first, so the saved set
                    // replaces the old one instead of merging with it.
                    DbHelper.ExecuteNonQuery("delete from TP_RPT_04011201 where AccountID = ? and RptDate = ?", sUserInfo.AccountID, date);
                    // INSERT … SELECT from TP_MST_Goods inserts nothing when the GoodsID is not in
                    // this account. Summing the affected-row counts therefore gives only the rows
                    // actually stored, and an empty input table gives 0. Result takes the value
                    // that InTransaction returns.
                    return cre.Data.Tables[0].Rows.Cast<DataRow>().Sum(row => DbHelper.ExecuteNonQuery("insert into TP_RPT_04011201 " +
                        "(AccountID, RptDate, GoodsID, InputNum, Remarks, UpdateUserID) select AccountID, ?, GoodsID, ?, ?, ? from TP_MST_Goods " +
                        "where GoodsID = ? and AccountID = ?", date, row["InputNum"], row["Remarks"], sUserInfo.UserID, row["GoodsID"], sUserInfo.AccountID));
                })
            };
        }

        /// <summary>
        /// 坯体表：按工序、产品计数
        /// </summary>
        public static ServiceResultEntity GetRPT040113Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, RptFilter(cre), RptProc + ", " + RptGoods);
        }

        /// <summary>
        /// 040113 的明细
        /// </summary>
        public static ServiceResultEntity GetRPT040113DData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, RptFilter(cre), BodyItems);
        }

        /// <summary>
        /// 坯体表：按工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040114_1Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // 2 group columns over the whole range.
            return BodyQuery(sUserInfo, RptFilter(cre), RptUser);
        }

        /// <summary>
        /// 坯体表：按日、工号计数
        /// </summary>
        public static ServiceResultEntity GetRPT040114_2Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return BodyQuery(sUserInfo, RptFilter(cre), BodyDay + ", " + RptUser);
        }

        #endregion

        // 成品、半成品检验、窑车、温度报表与报表设置的查询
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

        /// <summary>
        /// Detail column list used when FinDone gets null keys.
        /// </summary>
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
            // pairs alternate a condition text containing one ? and its value. sql must end in a
            // where clause that the conditions can extend, and tail goes after them.
            return new ServiceResultEntity { Data = DbHelper.Find(sql, tail, pairs) };
        }

        /// <summary>
        /// 半成品检验报表：cols 为分组列，按 keys 分组；defects 时只数缺陷（DefectNum），否则为 FinSemiNums；pairs 为条件
        /// </summary>
        private static ServiceResultEntity FinSemi(string cols, string keys, bool defects, params object[] pairs)
        {
            // In defect mode, rows without a defect are removed and count(*) counts defect rows.
            // The chosen keys are used both to group and to sort.
            return FinQuery("select " + cols + ", " + (defects ? "count(*) DefectNum" : FinSemiNums) + FinSemiFrom + (defects ? " and x.SCDefectID is not null" : ""),
                "group by " + keys + " order by " + keys, pairs);
        }

        // SemiCheckEntity 的条件：条码、检验时间段、缺陷、责任工序与责任人
        private static object[] FinSemiWhere(SUserInfo u, SemiCheckEntity e)
        {
            // Defect, procedure and user conditions act on the joined defect rows. When one is
            // given, a check only counts if it has a matching defect, and only matching defects
            // are counted.
            return new object[] { "s.AccountID = ?", u.AccountID, "s.BarCode = ?", e.BarCode, "s.CreateTime >= ?", e.StartTime, "s.CreateTime <= ?", e.EndTime,
                "x.SemiCheckDefectID = ?", e.SemiCheckDefectID, "x.DefectProcedureID = ?", e.DefectProcedureID, "x.DefectUserID = ?", e.DefectUserID };
        }

        // RPT080103_SE 的条件：检验日期段、商品编码
        private static object[] FinSemiWhere(SUserInfo u, RPT080103_SE e)
        {
            // Uses date(CreateTime), so both ends of the range include the whole day. The goods
            // code must match exactly, not by prefix.
            return new object[] { "s.AccountID = ?", u.AccountID, "date(s.CreateTime) >= ?", e.BeginDate, "date(s.CreateTime) <= ?", e.EndDate, "g.GoodsCode = ?", e.GoodsCode };
        }

        /// <summary>
        /// 成品报表：handover 时只取已交接的并按交接日期筛选，否则按成为成品的日期。
        /// keys 为 null 时为明细，为空串时为一行合计，否则按 keys 分组（cols 为分组列）；合计列 FinishedNum 件数、HandoverNum 已交接数
        /// </summary>
        private static ServiceResultEntity FinDone(SUserInfo u, SearchFinishedProductEntity e, bool handover, string cols, string keys)
        {
            // A null entity gives conditions that are all null except the account, and the
            // handover flag when handover is true.
            e = e ?? new SearchFinishedProductEntity();
            string day = handover ? "date(f.HandoverTime)" : "date(f.CreateTime)";
            string nums = "count(*) FinishedNum, ifnull(sum(f.HandoverFlag), 0) HandoverNum";
            // null keys select the detail columns and "" selects only the two totals; cols is used
            // only in the grouped case. HandoverNum sums HandoverFlag, so it counts handed-over
            // items only if the flag is 0 or 1.
            string sql = keys == null ? FinDoneCols : keys == "" ? nums : cols + ", " + nums;
            // An empty tail with no GROUP BY makes the totals query return one row, even when no
            // product matches.
            string tail = keys == null ? "order by f.CreateTime, f.BarCode" : keys == "" ? "" : "group by " + keys + " order by " + keys;
            return FinQuery("select " + sql + FinDoneFrom, tail, "f.AccountID = ?", u.AccountID, "f.BarCode = ?", e.BarCode, "g.GoodsCode = ?", e.GoodsCode,
                "f.OrderID = ?", e.OrderID, "f.HandoverFlag = ?", handover ? 1 : e.HandoverFlag, day + " >= ?", e.BeginDate?.Date, day + " <= ?", e.EndDate?.Date);
        }

        /// <summary>
        /// DoRequest 的成品条件，取自 cre.Properties：BeginDate、EndDate（日期）、GoodsCode、BarCode、OrderID、HandoverFlag（没有或空的不作条件）
        /// </summary>
        private static SearchFinishedProductEntity FinEntity(ClientRequestEntity cre)
        {
            // Concatenating with "" treats a null value and an empty string alike as absent.
            Func<string, object> p = k => cre.Properties.ContainsKey(k) && cre.Properties[k] + "" != "" ? cre.Properties[k] : null;
            Func<string, DateTime?> day = k => p(k) == null ? (DateTime?)null : Convert.ToDateTime(p(k));
            Func<string, int?> num = k => p(k) == null ? (int?)null : Convert.ToInt32(p(k));
            // GoodsCode and BarCode are taken with "as string", so only string property values
            // become conditions.
            return new SearchFinishedProductEntity { BeginDate = day("BeginDate"), EndDate = day("EndDate"), GoodsCode = p("GoodsCode") as string,
                BarCode = p("BarCode") as string, OrderID = num("OrderID"), HandoverFlag = num("HandoverFlag") };
        }

        // 交接日报：按交接日期、商品
        private static ServiceResultEntity FinHandoverByDay(SUserInfo u, SearchFinishedProductEntity e)
        {
            // GoodsID is in the keys together with the code, so goods that share a code stay in
            // separate rows.
            return FinDone(u, e, true, "date(f.HandoverTime) HandoverDate, g.GoodsID, g.GoodsCode, g.GoodsName", "HandoverDate, g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 产品追踪：条码留下的每一行，各表按发生先后。表0 注浆，表1 生产数据（含已撤销的），表2 检验不良，表3 半成品检验，表4 报废，表5 成品与交接
        /// </summary>
        public static DataSet GetSearchGoodsFollowingDetailModule(SearchGoodsFollowingEntity searchGoodsFollowingEntity, SUserInfo sUserInfo)
        {
            // Six statements with two placeholders each, account then barcode, hence 12 values
            // filled in pairs.
            object[] values = new object[12];
            for (int i = 0; i < 12; i += 2)
            {
                values[i] = sUserInfo.AccountID;
                values[i + 1] = searchGoodsFollowingEntity.BarCode;
            }
            // Tables come back in statement order. The production statement has no ValueFlag
            // condition, so cancelled rows are included. The defect statement checks the account
            // through the joined production row.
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
            // Passes on only the account ID, so the query is scoped to the caller's account.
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
            // Wraps the system module's DataSet without changing it.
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
            // ValueFlag 1 limits the result to valid procedures. A null line ID is passed through
            // as "all lines".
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
            // A blank code is passed as is, so whether it counts as a condition depends on
            // FinQuery's null handling. count(i.BarCode) skips the null row of an empty car,
            // giving GoodsNum 0, status 0 and a null LoadTime.
            return FinQuery("select c.KilnCarID, c.KilnCarCode, c.KilnCarName, k.KilnID, k.KilnCode, k.KilnName, count(i.BarCode) GoodsNum, " +
                "max(pd.CreateTime) LoadTime, if(count(i.BarCode) > 0, 1, 0) KilnCarStatus" + FinCarFrom, "group by c.KilnCarID order by k.KilnCode, c.KilnCarCode",
                "c.AccountID = ?", sUserInfo.AccountID, "k.KilnCode = ?", kilnCode, "c.KilnCarCode = ?", kilnCarCode);
        }

        /// <summary>
        /// 窑车上的产品：条码、商品、所在工序与装车时间
        /// </summary>
        public static ServiceResultEntity GetKilnCarStatusDetailByCode(string kilnCarCode, SUserInfo sUserInfo)
        {
            // BarCode is not null drops the placeholder row that the left join gives for an empty
            // car.
            return FinQuery("select c.KilnCarCode, k.KilnCode, i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureCode, p.ProcedureName, " +
                "pd.CreateTime LoadTime" + FinCarFrom + " and i.BarCode is not null", "order by i.BarCode", "c.AccountID = ?", sUserInfo.AccountID, "c.KilnCarCode = ?", kilnCarCode);
        }

        /// <summary>
        /// 半成品检验汇总（按商品）：检验件数、合格件数、缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080103SData(SUserInfo sUserInfo, RPT080103_SE se)
        {
            // Grouping by code and then ID keeps goods that share a code apart while sorting by
            // code.
            return FinSemi("g.GoodsID, g.GoodsCode, g.GoodsName", "g.GoodsCode, g.GoodsID", false, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 半成品检验汇总（按检验人）：检验件数、合格件数、缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080104SData(SUserInfo sUserInfo, RPT080103_SE se)
        {
            // Groups by the check's creator, whose user row is joined as c.
            return FinSemi("s.CreateUserID, c.UserCode, c.UserName", "c.UserCode, s.CreateUserID", false, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 生产数据查询（生产管理的同名查询）
        /// </summary>
        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            // Forwards directly to the production module and returns its table.
            return PM.GetProductionData(searchEntity, sUserInfo);
        }

        /// <summary>
        /// 温度报表：每支温度计每天的记录数、最低、最高与平均温度（窑炉、温度计、记录时间段为条件）
        /// </summary>
        public static ServiceResultEntity GetRPT080106IData(SUserInfo sUserInfo, CelsiusRecordEntity se)
        {
            // Groups by date and thermometer; the kiln is left-joined, so thermometers without a
            // kiln still appear. Both RecordTime bounds are inclusive and compared with the full
            // timestamp.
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
            // One row per check day. The day is the alias used as the key in GROUP BY and ORDER
            // BY.
            return FinSemi("date(s.CreateTime) CheckDate", "CheckDate", false, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 半成品检验缺陷统计：每种缺陷的缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080107IData(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            // Defect mode: only defect rows are counted, one group per defect type.
            return FinSemi("x.SemiCheckDefectID, d.DefectCode, d.DefectName", "d.DefectCode, x.SemiCheckDefectID", true, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 半成品检验责任统计：每个责任工序、责任人的缺陷数
        /// </summary>
        public static ServiceResultEntity GetRPT080108IData(SUserInfo sUserInfo, SemiCheckEntity se)
        {
            // Groups by procedure and user ID, so one responsible procedure gives a separate row
            // for each responsible user.
            return FinSemi("x.DefectProcedureID, p.ProcedureName, x.DefectUserID, u.UserCode, u.UserName", "x.DefectProcedureID, x.DefectUserID", true, FinSemiWhere(sUserInfo, se));
        }

        /// <summary>
        /// 成品交接日报：每天的交接件数（条码、商品编码、订单、交接日期段为条件）
        /// </summary>
        public static ServiceResultEntity GetRPT0030112SData(SUserInfo sUserInfo, SearchFinishedProductEntity se)
        {
            // Handover mode, so the date filter and grouping use the handover day and only
            // handed-over items count.
            return FinDone(sUserInfo, se, true, "date(f.HandoverTime) HandoverDate", "HandoverDate");
        }

        /// <summary>
        /// 成品交接明细：交接的每件成品
        /// </summary>
        public static ServiceResultEntity GetRPT0030112DetailSData(SUserInfo sUserInfo, SearchFinishedProductEntity se)
        {
            // null keys give the detail, one row per handed-over product, ordered by creation time
            // and barcode.
            return FinDone(sUserInfo, se, true, null, null);
        }

        /// <summary>
        /// 成品交接合计（一行）；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT0030112SumData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // An empty key string gives one totals row. FinEntity's HandoverFlag is overridden by
            // handover mode.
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
        public static ServiceResultEntity GetRPT0030112NPDAData(DateTime date, string goodsCode, SUserInfo sUserInfo)
        {
            // The same date is used as both bounds, and FinDone cuts it to the day, so exactly
            // that day is covered.
            ServiceResultEntity result = FinHandoverByDay(sUserInfo, new SearchFinishedProductEntity { BeginDate = date, EndDate = date, GoodsCode = goodsCode });
            // Rows are still returned empty as Data; only the status marks the empty case.
            if (result.Data.Tables[0].Rows.Count == 0)
                result.Status = Constant.ServiceResultStatus.NoResult;
            return result;
        }

        /// <summary>
        /// 成品日报：每天成为成品的件数与其中已交接数；条件见 FinEntity（日期为成为成品的日期）
        /// </summary>
        public static ServiceResultEntity GetRPT030113Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Finished-product mode: the dates filter on creation day, and HandoverNum gives how
            // many of that day's items were later handed over.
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
            // Same detail as the handover detail, but filtered by creation day and any
            // HandoverFlag from the request.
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
            // The user comes from the production row linked to the finished product, so products
            // without one are grouped under a null user.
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
            // Grouped by level ID only. The level name comes from the same row through the left
            // join.
            return FinDone(sUserInfo, FinEntity(cre), false, "f.GoodsLevelID, lv.GoodsLevelName", "f.GoodsLevelID");
        }

        /// <summary>
        /// 成品按商标的件数；条件见 FinEntity
        /// </summary>
        public static ServiceResultEntity GetRPT030119Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Sorted by logo code, with the ID kept in the key so logos that share a code stay
            // apart.
            return FinDone(sUserInfo, FinEntity(cre), false, "f.LogoID, l.LogoCode, l.LogoName", "l.LogoCode, f.LogoID");
        }

        /// <summary>
        /// 成品查询合计：按商品的件数与已交接数
        /// </summary>
        public static ServiceResultEntity GetF_RPT_030117SearchTotalData(SearchFinishedProductEntity se, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, se, false, "g.GoodsID, g.GoodsCode, g.GoodsName", "g.GoodsCode, g.GoodsID");
        }

        /// <summary>
        /// 成品查询明细
        /// </summary>
        public static ServiceResultEntity GetF_RPT_030117SearchDetailSData(SearchFinishedProductEntity se, SUserInfo sUserInfo)
        {
            return FinDone(sUserInfo, se, false, null, null);
        }

        /// <summary>
        /// 扫描端：某日（yyyy-MM-dd）录入的有效半检返修数，按返修工序；ReworkCount 为件数，MyCount 为其中用户录入的
        /// </summary>
        public static ServiceResultEntity GetSemiReworkDayCount(SUserInfo sUserInfo, string date)
        {
            // date is a day string, and the window is that day at 00:00 up to the next midnight.
            // The comparison inside SUM is 1 or 0, so MyCount counts rows created by this user.
            // The UserID argument comes first because its placeholder is in the select list,
            // before the where clause.
            return new ServiceResultEntity
            {
                Data = DbHelper.GetDataSet("select s.ReworkProcedureID, p.ProcedureCode, p.ProcedureName, count(*) ReworkCount, sum(s.CreateUserID = ?) MyCount " +
                    "from TP_PM_SemiRework s left join TP_MST_Procedure p on p.ProcedureID = s.ReworkProcedureID where s.AccountID = ? and s.ValueFlag = 1 " +
                    "and s.CreateTime >= ? and s.CreateTime < ? + interval 1 day group by s.ReworkProcedureID, p.ProcedureCode, p.ProcedureName order by p.ProcedureCode",
                    sUserInfo.UserID, sUserInfo.AccountID, date, date)
            };
        }
    }
}
