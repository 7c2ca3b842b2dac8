/*
 * Production-management queries and checks, built as parameterised SQL text and run through
 * DbHelper, with results handed back as DataSets, DataRows, ints or ServiceResultEntity. Many
 * lookups go through small shared builders: DailyFind and GoodsAndDateFilter add optional
 * conditions, StationRows, StationCheck, QueryProduction and WithNames supply shared select texts,
 * and CheckSemi, CheckFail and CheckRun turn refusals into negative reason codes. Filtering by
 * account relies on callers passing SUserInfo.AccountID as the first matching value. Each helper
 * adds its SQL placeholders in the same order as the values it passes, so the two must be changed
 * together. Writes appear only in DeleteProductionDataByID and CancelSemiCheckBarcode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    /// <summary>
    /// 生产管理逻辑：成型日报与条码、报废与撤销、在产品清理、工序扫描与检验、窑车、查询、刷坯不良与半检、半成品检验、在检、订单与成品交接
    /// </summary>
    public static class PMModuleLogic
    {
        // 日报明细连日报、成型线、产品、成型工
        private const string DailyFrom = " from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
            "join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID left join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
            "left join TP_MST_User u on u.UserID = d.GroutingUserID where 1 = 1";

        /// <summary>
        /// DailyFrom ends in "where 1 = 1", so any condition DailyFind appends can start with "
        /// and" whether or not earlier ones were added.
        /// </summary>
        private const string DailyDetailSql = "select d.*, h.GroutingDate, h.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, g.GoodsCode, g.GoodsName, u.UserName GroutingUserName" + DailyFrom;

        /// <summary>
        /// Sorting by date, line code, mould position and then detail ID keeps rows of one daily
        /// sheet together and in a stable order.
        /// </summary>
        private const string DailyOrder = "order by h.GroutingDate, l.GroutingLineCode, d.GroutingMouldCode, d.GroutingDailyDetailID";

        /// <summary>
        /// sql 后接值不为 null 的条件（条件与值成对，条件内含 ?），再接 tail
        /// </summary>
        private static DataSet DailyFind(string sql, string tail, params object[] pairs)
        {
            // Reads pairs two at a time: even slots hold a condition text with one "?", and odd
            // slots hold its value. A null value drops the whole condition, which is how an unset
            // filter means "no limit". For example, ("h.AccountID = ?", 5, "d.GroutingDailyID =
            // ?", null) yields sql + " and h.AccountID = ?" with values [5]. An odd-length pairs
            // array throws when pairs[i + 1] is read.
            List<object> values = new List<object>();
            for (int i = 0; i < pairs.Length; i += 2)
                if (pairs[i + 1] != null)
                {
                    // The condition and its value are added in the same step, so placeholder order
                    // and value order stay aligned.
                    sql += " and " + pairs[i];
                    values.Add(pairs[i + 1]);
                }
            // The tail (group by or order by) goes after every appended condition. An empty tail
            // only adds a trailing space.
            return DbHelper.GetDataSet(sql + " " + tail, values.ToArray());
        }

        /// <summary>
        /// 日报主表（含明细件数、已绑条码件数）；明细条件（产品、条码、注浆标志）只计符合的明细
        /// </summary>
        public static DataSet GetGroutingDaily(GroutingDailyEntity groutingDailyEntity, SUserInfo sUserInfo)
        {
            // Detail conditions (goods, barcode, grouting flag) sit in the where clause, so a
            // header with no matching detail drops out of the grouped result. count(d.BarCode)
            // counts only details whose barcode is not null.
            GroutingDailyEntity e = groutingDailyEntity;
            // GroutingDate?.Date strips the time part, so the filter compares a whole day. A null
            // date leaves the value null and DailyFind skips the condition.
            return DailyFind("select h.GroutingDailyID, h.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, h.GroutingDate, h.GroutingUserCode, h.Remarks, " +
                "count(d.GroutingDailyDetailID) GroutingCount, count(d.BarCode) BarCodeCount from TP_PM_GroutingDaily h join TP_PC_GroutingLine l on " +
                "l.GroutingLineID = h.GroutingLineID left join TP_PM_GroutingDailyDetail d on d.GroutingDailyID = h.GroutingDailyID where 1 = 1",
                "group by h.GroutingDailyID order by h.GroutingDate, l.GroutingLineCode", "h.AccountID = ?", sUserInfo.AccountID,
                "h.GroutingDailyID = ?", e.GroutingDailyID, "h.GroutingLineID = ?", e.GroutingLineID, "h.GroutingDate = ?", e.GroutingDate?.Date,
                "h.GroutingUserCode = ?", e.GroutingUserCode, "d.GoodsID = ?", e.GoodsID, "d.BarCode = ?", e.BarCode, "d.GroutingFlag = ?", e.GroutingFlag);
        }

        /// <summary>
        /// 日报的明细
        /// </summary>
        public static DataSet GetGroutingDailyDetailByMainId(int DailyMainId, SUserInfo sUserInfo)
            => DailyFind(DailyDetailSql, DailyOrder, "h.AccountID = ?", sUserInfo.AccountID, "d.GroutingDailyID = ?", DailyMainId);

        /// <summary>
        /// 明细的产品信息：产品编码|产品名称|成型线|模位；明细不存在时为 ""
        /// </summary>
        public static string GetGroutingProductByDetailId(int DailyDetailId, SUserInfo sUserInfo)
        {
            // The tail is empty because a detail ID matches at most one row.
            DataRowCollection rows = DailyFind(DailyDetailSql, "", "h.AccountID = ?", sUserInfo.AccountID, "d.GroutingDailyDetailID = ?", DailyDetailId).Tables[0].Rows;
            // Concatenating with "+" turns DBNull columns into empty text. For example, a detail
            // with no goods gives "||LineName|MouldCode".
            return rows.Count == 0 ? "" : rows[0]["GoodsCode"] + "|" + rows[0]["GoodsName"] + "|" + rows[0]["GroutingLineName"] + "|" + rows[0]["GroutingMouldCode"];
        }

        /// <summary>
        /// 成型线当天可生产模量：当天开始时未停产、告修、卸模的模位的出件数之和
        /// </summary>
        public static int GetCanManyTimes(int GroutingLineID, DateTime GroutingDate)
            => Convert.ToInt32(DbHelper.ExecuteScalar("select coalesce(sum(ld.MouldOutputNo), 0) from TP_PC_GroutingLineDetail ld where ld.GroutingLineID = ? " +
                "and not exists (select 1 from TP_PC_GMouldRecord r where r.GroutingLineDetailID = ld.GroutingLineDetailID and r.GMouldRecordType in (1, 2, 6) " +
                "and r.BeginTime <= ? and (r.EndTime is null or r.EndTime > ?))", GroutingLineID, GroutingDate.Date, GroutingDate.Date));

        /// <summary>
        /// 成型线（逗号分隔 ID，null 为全部）在日期内已注浆、未报损、未填条码的明细
        /// </summary>
        public static DataSet GetGDailyDetailLeftBarCode(string GroutingLineIds, DateTime? GroutingDateStart, DateTime? GroutingDateEnd, SUserInfo sUserInfo)
            => DailyFind(DailyDetailSql + " and coalesce(d.BarCode, '') = '' and d.GroutingFlag = '1' and d.ScrapFlag = '0'", DailyOrder, "h.AccountID = ?",
                sUserInfo.AccountID, "find_in_set(h.GroutingLineID, ?)", GroutingLineIds, "h.GroutingDate >= ?", GroutingDateStart?.Date, "h.GroutingDate <= ?", GroutingDateEnd?.Date);

        /// <summary>
        /// 按条码、模套编号与日期查日报明细
        /// </summary>
        public static DataSet GetBarCode(GetBarCodeEntity gbEntity, SUserInfo sUserInfo)
            => DailyFind(DailyDetailSql, DailyOrder, "h.AccountID = ?", sUserInfo.AccountID, "d.BarCode = ?", gbEntity.BarCode, "d.MouldCode = ?", gbEntity.MouldCode,
                "h.GroutingDate >= ?", gbEntity.GroutingDateStart?.Date, "h.GroutingDate <= ?", gbEntity.GroutingDateEnd?.Date);

        /// <summary>
        /// 已填此条码的日报明细
        /// </summary>
        public static DataSet GetBarCodeInGroutingDailyDetail(string barcode)
            => DailyFind(DailyDetailSql, DailyOrder, "d.BarCode = ?", barcode + "");

        /// <summary>
        /// 成型数量：按日期、成型工号、产品计已注浆件数与其中报损件数
        /// </summary>
        public static DataSet GetGroutingCountByUser(GroutingCountByUserEntity gcEntity, SUserInfo sUserInfo)
            => DailyFind("select h.GroutingDate, d.GroutingUserCode, max(u.UserName) UserName, d.GoodsID, max(g.GoodsCode) GoodsCode, max(g.GoodsName) GoodsName, " +
                "count(*) GroutingCount, sum(d.ScrapFlag = '1') ScrapCount" + DailyFrom + " and d.GroutingFlag = '1'", "group by h.GroutingDate, d.GroutingUserCode, d.GoodsID order by h.GroutingDate, d.GroutingUserCode",
                "h.AccountID = ?", sUserInfo.AccountID, "d.GroutingUserCode = ?", gcEntity.GroutingUserCode, "h.GroutingLineID = ?", gcEntity.GroutingLineID,
                "h.GroutingDate >= ?", gcEntity.GroutingDateStart?.Date, "h.GroutingDate <= ?", gcEntity.GroutingDateEnd?.Date);

        /// <summary>
        /// 用户任职的在职员工（应到勤人）
        /// </summary>
        public static DataSet GetMissedStaffByUserID(int userid, SUserInfo sUserInfo)
            => DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.OrganizationID, s.JobsID, s.PostID from TP_MST_UserStaff us " +
                "join TP_HR_Staff s on s.StaffID = us.StaffID where us.UserID = ? and s.AccountID = ? and s.ValueFlag = 1 and s.StaffStatus <> 3 order by s.StaffCode",
                userid, sUserInfo.AccountID);

        // 温度记录连温度计；RecordTime 取自 r
        private static DataSet CelsiusFind(string sql, CelsiusRecordEntity e, SUserInfo u)
            => DailyFind(sql, "order by r.RecordTime, m.ThermometerCode", "m.AccountID = ?", u.AccountID, "m.KilnID = ?", e.KilnID,
                "m.ThermometerID = ?", e.ThermometerID, "r.RecordTime >= ?", e.RecordTimeStart, "r.RecordTime <= ?", e.RecordTimeEnd);

        /// <summary>
        /// 温度记录（一行一支温度计一个时间）
        /// </summary>
        public static DataSet GetCelsiusRecord(CelsiusRecordEntity celsiusRecordEntity, SUserInfo sUserInfo)
            => CelsiusFind("select r.RecordID, r.RecordTime, r.ThermometerID, m.ThermometerCode, m.ThermometerName, m.KilnID, r.Celsius, r.Remarks " +
                "from TP_PM_CelsiusRecord r join TP_MST_Thermometer m on m.ThermometerID = r.ThermometerID where 1 = 1", celsiusRecordEntity, sUserInfo);

        /// <summary>
        /// 温度记录表：每个已记录的时间列出每支有效温度计，未记的温度为空（EditCelsiusRecord 按此表保存）
        /// </summary>
        public static DataSet GetCelsiusRecordView(CelsiusRecordEntity celsiusRecordEntity, SUserInfo sUserInfo)
            => CelsiusFind("select r.RecordTime, m.ThermometerID, m.ThermometerCode, m.ThermometerName, m.KilnID, c.RecordID, c.Celsius, c.Remarks " +
                "from TP_MST_Thermometer m join (select distinct AccountID, RecordTime from TP_PM_CelsiusRecord) r on r.AccountID = m.AccountID " +
                "left join TP_PM_CelsiusRecord c on c.AccountID = m.AccountID and c.RecordTime = r.RecordTime and c.ThermometerID = m.ThermometerID " +
                "where m.ValueFlag = 1", celsiusRecordEntity, sUserInfo);

        // 报废、撤销、在产品清除（查询部分）
        // 条码（别名 x，有 AccountID、BarCode）已成为成品或有有效的报废：已离开生产
        internal const string LeftProduction = "(exists (select 1 from TP_PM_FinishedProduct f where f.AccountID = x.AccountID and f.BarCode = x.BarCode) " +
            "or exists (select 1 from TP_PM_ScrapProduct s where s.AccountID = x.AccountID and s.BarCode = x.BarCode and s.ValueFlag = 1))";

        // 有条码的注浆明细及其账套、注浆日期（别名 x）
        internal const string GroutedBarcodes = "(select gd.AccountID, gd.GroutingDate, d.BarCode, d.GoodsID, d.GroutingDailyDetailID, d.GroutingUserCode, d.ScrapFlag " +
            "from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID where d.BarCode <> '') x";

        /// <summary>
        /// The first "?" is the account, so every caller starts its argument list with AccountID.
        /// The left join to responsible procedures gives one row per responsible procedure, so a
        /// scrap with two of them appears twice.
        /// </summary>
        private const string ScrapSql = "select s.SPId, s.BarCode, s.GoodsID, g.GoodsCode, g.GoodsName, s.ProcedureID, p.ProcedureName, s.ProductionDataID, s.KilnCarID, " +
            "s.ScrapDate, s.AuditStatus, s.AuditTime, s.UserID, u.UserCode, u.UserName, s.Remarks, r.ResponProcedureID, rp.ProcedureName as ResponProcedureName " +
            "from TP_PM_ScrapProduct s join TP_MST_Goods g on g.GoodsID = s.GoodsID left join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID " +
            "left join TP_MST_User u on u.UserID = s.UserID left join TP_PM_ResponProcedure r on r.SPId = s.SPId left join TP_MST_Procedure rp on rp.ProcedureID = r.ProcedureID " +
            "where s.AccountID = ? and s.ValueFlag = 1";

        // 账套中条码的在产品行（含窑车编码），没有时 null
        internal static DataRow InProductionRow(string barcode, int accountID)
        {
            // The in-production row is joined to its kiln car so callers get KilnCarCode without a
            // second query. A null KilnCarID leaves KilnCarCode null.
            DataTable t = DbHelper.GetDataSet("select x.*, k.KilnCarCode from TP_PM_InProduction x left join TP_MST_KilnCar k on k.KilnCarID = x.KilnCarID " +
                "where x.AccountID = ? and x.BarCode = ?", accountID, barcode).Tables[0];
            // Only the first row is returned. Callers treat null as "not in production".
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        // 追加条件：产品编码前缀、日期列的区间（空为不限）
        private static string GoodsAndDateFilter(string sql, string dateColumn, string goodsCode, DateTime? begin, DateTime? end, List<object> args)
        {
            // Appends each filter only when it is set, and adds its value to args at the same
            // moment so positions match. The goods code is a prefix match: "AB" matches "AB01" and
            // "ABX". Both date bounds are inclusive.
            if (!string.IsNullOrEmpty(goodsCode))
            {
                sql += " and g.GoodsCode like concat(?, '%')";
                args.Add(goodsCode);
            }
            if (begin != null)
            {
                // dateColumn is pasted into the SQL as text, so callers pass fixed column
                // expressions, never user input.
                sql += " and " + dateColumn + " >= ?";
                args.Add(begin);
            }
            if (end != null)
            {
                sql += " and " + dateColumn + " <= ?";
                args.Add(end);
            }
            return sql;
        }

        // 在产品报表的行（最后完成时间为其生产数据的时间）；consumed 时只取已离开生产的（在产品消耗）
        private static ServiceResultEntity InProductionReport(SUserInfo user, string procedureIDs, string goodsCode, DateTime? begin, DateTime? end, bool consumed)
        {
            // AccountID goes into args first because "x.AccountID = ?" is the first placeholder of
            // the base query.
            List<object> args = new List<object> { user.AccountID };
            // CompleteTime uses the time of the row's production data, and falls back to the
            // in-production row's own CreateTime when it has none. The consumed flag adds
            // LeftProduction, which expects the alias x used here for TP_PM_InProduction.
            string sql = "select x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.ProcedureID, p.ProcedureCode, p.ProcedureName, x.ProductionDataID, " +
                "coalesce(d.CreateTime, x.CreateTime) as CompleteTime, x.KilnCarID from TP_PM_InProduction x join TP_MST_Goods g on g.GoodsID = x.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = x.ProcedureID left join TP_PM_ProductionData d on d.ProductionDataID = x.ProductionDataID " +
                "where x.AccountID = ?" + (consumed ? " and " + LeftProduction : "");
            if (!string.IsNullOrEmpty(procedureIDs))
            {
                sql += " and find_in_set(x.ProcedureID, ?)";
                // MySQL find_in_set does not trim, so "3, 5" would not match 5. Removing spaces
                // turns it into "3,5".
                args.Add(procedureIDs.Replace(" ", ""));
            }
            // The date filter uses the same coalesce expression as the CompleteTime column, so the
            // filtered range and the shown time agree.
            sql = GoodsAndDateFilter(sql, "coalesce(d.CreateTime, x.CreateTime)", goodsCode, begin, end, args);
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql + " order by x.BarCode", args.ToArray()) };
        }

        /// <summary>
        /// 账套中有效的报废记录（含责任工序），按条码、产品编码前缀、审核状态、报废日期区间
        /// </summary>
        public static DataSet GetScrapProduct(ScrapProductEntity selectProEntity, SUserInfo sUserInfo)
        {
            // ScrapSql already carries the account placeholder, so AccountID must be the first
            // argument.
            List<object> args = new List<object> { sUserInfo.AccountID };
            string sql = ScrapSql;
            if (!string.IsNullOrEmpty(selectProEntity.BarCode))
            {
                // The barcode is matched as a prefix, unlike most barcode lookups in this class,
                // which use equality.
                sql += " and s.BarCode like concat(?, '%')";
                args.Add(selectProEntity.BarCode);
            }
            // A null AuditStatus means both audited and unaudited scraps are listed.
            if (selectProEntity.AuditStatus != null)
            {
                sql += " and s.AuditStatus = ?";
                args.Add(selectProEntity.AuditStatus);
            }
            sql = GoodsAndDateFilter(sql, "s.ScrapDate", selectProEntity.GoodsCode, selectProEntity.ScrapDateBegin, selectProEntity.ScrapDateEnd, args);
            // The newest scrap IDs come first.
            return DbHelper.GetDataSet(sql + " order by s.SPId desc", args.ToArray());
        }

        /// <summary>
        /// 条码的在产品行（表 0）与有效的生产数据（表 1）
        /// </summary>
        public static DataSet GetInProductionAndProductionData(string BarCode, SUserInfo sUserInfo)
        {
            // Two statements run in one call. Their placeholders are filled in sequence, which is
            // why the account and barcode pair is passed twice. Table 1 keeps only valid rows and
            // orders them by ProductionDataID, which is the order they were written.
            return DbHelper.GetDataSet("select x.InProductionID, x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.ProcedureID, p.ProcedureName, x.ProductionDataID, " +
                "x.KilnCarID, x.SpecialRepairFlag from TP_PM_InProduction x join TP_MST_Goods g on g.GoodsID = x.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = x.ProcedureID where x.AccountID = ? and x.BarCode = ?; " +
                "select d.ProductionDataID, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.UserID, u.UserCode, u.UserName, d.CreateTime, d.KilnCarID, d.ProductionType " +
                "from TP_PM_ProductionData d join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID left join TP_MST_User u on u.UserID = d.UserID " +
                "where d.AccountID = ? and d.BarCode = ? and d.ValueFlag = 1 order by d.ProductionDataID",
                sUserInfo.AccountID, BarCode, sUserInfo.AccountID, BarCode);
        }

        private static DataSet ScrapResponsibleRows(string column, int id)
        {
            // column is pasted into the SQL as text. The two callers pass the fixed names
            // ResponProcedureID and SPId. The inner join to staff drops responsible rows whose
            // StaffID has no staff record.
            return DbHelper.GetDataSet("select r.ScrapResponsibleID, r.SPId, r.ResponProcedureID, r.StaffID, s.StaffCode, s.StaffName, r.UserID, u.UserCode, u.UserName, " +
                "r.UJobsID, r.SJobsID from TP_PM_ScrapResponsible r join TP_HR_Staff s on s.StaffID = r.StaffID left join TP_MST_User u on u.UserID = r.UserID " +
                "where r." + column + " = ? order by r.ScrapResponsibleID", id);
        }

        /// <summary>
        /// 责任工序的责任人
        /// </summary>
        public static DataSet GetScrapResponsibleByResponProcedureID(int ResponProcedureId)
        {
            return ScrapResponsibleRows("ResponProcedureID", ResponProcedureId);
        }

        /// <summary>
        /// 报废品的责任人
        /// </summary>
        public static DataSet GetScrapResponsibleBySPId(int SPId)
        {
            return ScrapResponsibleRows("SPId", SPId);
        }

        /// <summary>
        /// 报废品的责任工序，及该工序生产数据的作业人
        /// </summary>
        public static DataSet GetResponProcedureBySPId(int SPId)
        {
            // The production data and its user are left-joined, so a responsible procedure without
            // ProductionDataID still appears, with a null operator.
            return DbHelper.GetDataSet("select r.ResponProcedureID, r.SPId, r.ProcedureID, p.ProcedureCode, p.ProcedureName, r.ProductionDataID, d.UserID, u.UserCode, u.UserName " +
                "from TP_PM_ResponProcedure r join TP_MST_Procedure p on p.ProcedureID = r.ProcedureID left join TP_PM_ProductionData d on d.ProductionDataID = r.ProductionDataID " +
                "left join TP_MST_User u on u.UserID = d.UserID where r.SPId = ?", SPId);
        }

        /// <summary>
        /// 报废检查："0" 未报废（在产品中，可报废），"1" 已报废未审核，"2" 已报废已审核，"-1:原因" 不在在产品中
        /// </summary>
        public static string ScrapProductChack(string BarCode, SUserInfo sUserInfo)
        {
            // Only the latest valid scrap (highest SPId) is looked at. Its AuditStatus decides the
            // answer before the in-production table is checked.
            object status = DbHelper.ExecuteScalar("select AuditStatus from TP_PM_ScrapProduct where AccountID = ? and BarCode = ? and ValueFlag = 1 " +
                "order by SPId desc limit 1", sUserInfo.AccountID, BarCode);
            // AuditStatus 0 maps to "1". Any other non-null status maps to "2".
            if (status != null)
                return Convert.ToInt32(status) == 0 ? "1" : "2";
            // The "-1:" prefix lets callers split the code from the reason at the colon.
            return InProductionRow(BarCode, sUserInfo.AccountID) == null ? "-1:在产品中没有该条码" : "0";
        }

        /// <summary>
        /// Indexed by -Result: 0 gives null (no message), -1 gives index 1, and so on up to -3. The
        /// order of these texts must match the codes built in CheckCancelLoadCar.
        /// </summary>
        private static readonly string[] CancelLoadCarReasons = { null, "在产品中没有该条码", "该条码没有装车", "该条码不是在此工序装车" };

        /// <summary>
        /// 可否取消装车：条码在在产品中、已装车，且最后完成的是此工序（Result 0）；否则 -1、-2、-3 及原因
        /// </summary>
        public static CheckCancelLoadCar CheckCancelLoadCar(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            DataRow wip = InProductionRow(barcode, sUserInfo.AccountID);
            // The checks are ordered: missing row, then no kiln car, then a different procedure.
            // For example, a row loaded on a car by procedure 7 and checked with procedureID 7
            // gives 0, and with 8 gives -3. The last test compares the boxed column value with the
            // boxed int through object.Equals.
            int result = wip == null ? -1 : wip["KilnCarID"] is DBNull ? -2 : !Equals(wip["ProcedureID"], procedureID) ? -3 : 0;
            // KilnCarCode is reported even when the result is -3, so the caller can show which car
            // holds the item.
            return new CheckCancelLoadCar { Result = result, Message = CancelLoadCarReasons[-result], KilnCarCode = wip == null ? null : wip["KilnCarCode"] as string };
        }

        /// <summary>
        /// 在产品的报废修复标记（不在在产品中为 0）
        /// </summary>
        public static int GetSpecialRepairflagByBarcode(string barcode, SUserInfo sUserInfo)
        {
            // "?? 0" covers the scalar coming back null, which happens when the barcode has no
            // in-production row in this account.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select SpecialRepairFlag from TP_PM_InProduction where AccountID = ? and BarCode = ?",
                sUserInfo.AccountID, barcode) ?? 0);
        }

        // 1：条码有有效的报废记录（waste 时还须已审核且不在在产品中）；否则 0
        private static int ScrapExists(string barcode, bool waste)
        {
            // "count(*) > 0" returns 1 or 0 directly. The waste variant also requires audit status
            // 1 and no in-production row in the scrap's own account. Neither query filters by
            // account.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) > 0 from TP_PM_ScrapProduct x where x.BarCode = ? and x.ValueFlag = 1" + (waste
                ? " and x.AuditStatus = 1 and not exists (select 1 from TP_PM_InProduction w where w.AccountID = x.AccountID and w.BarCode = x.BarCode)" : ""), barcode));
        }

        /// <summary>
        /// 条码是否有有效的报废记录：1 有，0 没有
        /// </summary>
        public static int CheckScrapProduct(string barcode)
        {
            return ScrapExists(barcode, false);
        }

        /// <summary>
        /// 报废品返修检查：1 为已审核报废且不在生产中（可返修），否则 0
        /// </summary>
        public static int CheckWasteScrapProduct(string barcode)
        {
            return ScrapExists(barcode, true);
        }

        /// <summary>
        /// 以报废时在产品的生产数据ID查有效报废的报废人
        /// </summary>
        public static DataSet GetScrapProductUserCodeByProductionDataID(int ProductionDataID)
        {
            // The inner join to users drops scraps whose UserID has no user row.
            return DbHelper.GetDataSet("select s.SPId, s.BarCode, s.UserID, u.UserCode, u.UserName, s.ScrapDate from TP_PM_ScrapProduct s " +
                "join TP_MST_User u on u.UserID = s.UserID where s.ProductionDataID = ? and s.ValueFlag = 1", ProductionDataID);
        }

        /// <summary>
        /// 在产品报表（PM2108）：按工序、产品编码、最后完成时间
        /// </summary>
        public static ServiceResultEntity GetPM2108Data(SUserInfo sUserInfo, RPT010401_SE se)
        {
            // consumed is false, so every in-production row of the account is listed, filtered by
            // the comma-separated procedure IDs when given.
            return InProductionReport(sUserInfo, se.ProcedureIDs, se.GoodsCode, se.BeginDate, se.EndDate, false);
        }

        /// <summary>
        /// 在产品消耗报表（PM2110）：已成为成品或已报废却仍在在产品中的条码
        /// </summary>
        public static ServiceResultEntity GetPM2110Data(SUserInfo sUserInfo, FPM2110_SE se)
        {
            // No procedure filter. consumed adds LeftProduction, so only rows also found as
            // finished product or valid scrap appear.
            return InProductionReport(sUserInfo, null, se.GoodsCode, se.BeginDate, se.EndDate, true);
        }

        /// <summary>
        /// 未完成产品报表（PM2112）：已注浆有条码，却不在在产品、成品、报废、清除记录中的条码
        /// </summary>
        public static ServiceResultEntity GetPM2112Data(SUserInfo sUserInfo, FPM2112_SE se)
        {
            List<object> args = new List<object> { sUserInfo.AccountID };
            // GroutedBarcodes already excludes blank barcodes. This adds the account, an
            // unscrapped detail, and absence from finished, valid scrap, in-production and the WIP
            // clear log. What remains are barcodes that dropped out of every tracking table. The
            // date filter uses the grouting date.
            string sql = GoodsAndDateFilter("select x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.GroutingDailyDetailID, x.GroutingDate, x.GroutingUserCode from " + GroutedBarcodes +
                " left join TP_MST_Goods g on g.GoodsID = x.GoodsID where x.AccountID = ? and x.ScrapFlag = '0' and not " + LeftProduction +
                " and not exists (select 1 from TP_PM_InProduction w where w.AccountID = x.AccountID and w.BarCode = x.BarCode)" +
                " and not exists (select 1 from TP_PM_WIPClearLog c where c.AccountID = x.AccountID and c.BarCode = x.BarCode)", "x.GroutingDate", se.GoodsCode, se.BeginDate, se.EndDate, args);
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql + " order by x.BarCode", args.ToArray()) };
        }

        /// <summary>
        /// 在 orgTime 的记录可否撤销：参数 settingCode 的值为 1 时只可在 days 天内撤销（Result 1 可，0 不可）
        /// </summary>
        public static ServiceResultEntity BarcodeAllowCancel(DateTime orgTime, int days, string settingCode, SUserInfo sUserInfo)
        {
            // The scalar is compared as an object, so the limit applies only when the stored
            // setting is the string "1". A missing setting leaves limited null and the record may
            // be cancelled.
            object limited = DbHelper.ExecuteScalar("select SettingValue from TP_MST_SystemSetting where AccountID = ? and SettingCode = ?", sUserInfo.AccountID, settingCode);
            // For example, orgTime on the 1st at 10:00 with days = 3 gives a cutoff on the 4th at
            // 10:00. Any later call is refused. With the setting off, any age is allowed.
            if ("1".Equals(limited) && orgTime.AddDays(days) < DateTime.Now)
                return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = -1, Result = 0, Message = "已超过" + days + "天，不能撤销" };
            return new ServiceResultEntity { Result = 1 };
        }

        /// <summary>
        /// 工位扫描、检验不良与责任、窑车检查
        /// </summary>
        // 工位检查的规则（其余值为正常流转；与生产数据的 ProductionType 同值）
        internal const int StationDryRepair = 2, StationRecycling = 5, StationDeliverMud = -1;

        /// <summary>
        /// 条码在工序上的检查：返回该件一行（表属 DataSet），out_errMsg 为空即可过。
        /// 在产品按自身，未投产的取注浆明细（未报废、未有生产数据）；工序按 DisplayNo 向后流转，
        /// 上一工序检出缺陷时可回到其返工工序；干修不论先后，回收要回收标记，泥料车只收未过工序、未交坯的件
        /// </summary>
        internal static DataRow StationCheck(int procedureID, string barcode, SUserInfo user, int kind, bool checkUser)
        {
            // The procedure row drives the query, and everything else is left-joined, so an
            // existing procedure gives exactly one row. The grouting detail is joined only when
            // the barcode has no in-production row, is unscrapped, and has no production data at
            // all. That detail supplies goods for items not yet started. The seven values fill, in
            // order: the echoed barcode, the user for IsUser, the barcode for Finished, the
            // in-production join, the grouting join, the procedure, and the account.
            DataTable t = DbHelper.GetDataSet(
                "select ? BarCode, p.ProcedureID, p.ProcedureName, p.DisplayNo, p.ModelType, g.GoodsID, g.GoodsCode, g.GoodsName, " +
                "coalesce(i.GroutingDailyDetailID, d.GroutingDailyDetailID) GroutingDailyDetailID, i.InProductionID, i.ProcedureID LastProcedureID, " +
                "lp.DisplayNo LastNo, i.KilnCarID, i.RecyclingFlag, (select x.DeliverFlag from TP_PM_GroutingDailyDetail x " +
                "where x.GroutingDailyDetailID = coalesce(i.GroutingDailyDetailID, d.GroutingDailyDetailID)) DeliverFlag, " +
                "(select count(*) from TP_PC_ProcedureUser pu where pu.ProcedureID = p.ProcedureID and pu.UserID = ?) IsUser, " +
                "(select count(*) from TP_PM_FinishedProduct f where f.AccountID = p.AccountID and f.BarCode = ?) Finished, " +
                "(select count(*) from TP_MST_GoodsProcedure gp where gp.ProcedureID = p.ProcedureID and gp.GoodsID = g.GoodsID) GoodsOK, " +
                "(select count(*) from TP_PM_ReworkProcedure r join TP_PM_ProductionDefect x on x.ProductionDataID = i.ProductionDataID " +
                "where r.ProcedureID = i.ProcedureID and r.ReworkProcedureID = p.ProcedureID) Rework " +
                "from TP_MST_Procedure p left join TP_PM_InProduction i on i.AccountID = p.AccountID and i.BarCode = ? " +
                "left join TP_MST_Procedure lp on lp.ProcedureID = i.ProcedureID " +
                "left join (TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID) " +
                "on i.InProductionID is null and gd.AccountID = p.AccountID and d.BarCode = ? and d.ScrapFlag = '0' " +
                "and not exists (select 1 from TP_PM_ProductionData x where x.AccountID = p.AccountID and x.BarCode = d.BarCode) " +
                "left join TP_MST_Goods g on g.GoodsID = coalesce(i.GoodsID, d.GoodsID) " +
                "where p.ProcedureID = ? and p.AccountID = ? and p.ValueFlag = 1",
                barcode, user.UserID, barcode, barcode, barcode, procedureID, user.AccountID).Tables[0];
            // out_errMsg is added to the result table so the message travels with the row back to
            // callers through Table.DataSet.
            t.Columns.Add("out_errMsg");
            // When the procedure does not exist or is invalid, an empty row is added so callers
            // still get a row. Its ProcedureID is DBNull, which the first test below catches.
            if (t.Rows.Count == 0)
                t.Rows.Add(t.NewRow());
            DataRow r = t.Rows[0];
            // The barcode is written back because the empty row added above has none.
            r["BarCode"] = barcode;
            string b = "条码[" + barcode + "]";
            bool inProduction = r["InProductionID"] != DBNull.Value;
            // The branches are tested top to bottom, and the first match wins. Early tests guard
            // later ones: on the empty row, IsUser and the other counts are DBNull and are never
            // converted, because the ProcedureID test matches first. For kind 0, an item last at
            // DisplayNo 30 scanned at a procedure with DisplayNo 40 passes, at 20 it fails unless
            // Rework > 0, and an item with no LastNo (not yet started) passes. The mud-cart kind
            // passes only items with no last procedure and DeliverFlag not "1". Dry repair skips
            // the order test entirely.
            r["out_errMsg"] =
                r["ProcedureID"] == DBNull.Value ? "工序[" + procedureID + "]不存在" :
                checkUser && Convert.ToInt32(r["IsUser"]) == 0 ? "用户[" + user.UserCode + "]不是该工序的操作人" :
                Convert.ToInt32(r["Finished"]) > 0 ? b + "已是成品，不能到达该工序" :
                r["GoodsID"] == DBNull.Value ? "无效条码[" + barcode + "]" :
                Convert.ToInt32(r["GoodsOK"]) == 0 ? b + "的产品不能到达该工序" :
                kind == StationDeliverMud ? (r["LastProcedureID"] != DBNull.Value || r["DeliverFlag"] + "" == "1" ? b + "已交坯" : "") :
                (kind == StationDryRepair || kind == StationRecycling) && !inProduction ? b + "不在产" :
                kind == StationRecycling ? (Convert.ToInt32(r["RecyclingFlag"]) == 1 ? "" : b + "不是回收品") :
                kind == StationDryRepair || r["LastNo"] == DBNull.Value || Convert.ToInt32(r["DisplayNo"]) > Convert.ToInt32(r["LastNo"])
                    || Convert.ToInt32(r["Rework"]) > 0 ? "" : b + "不能到达该工序";
            // Callers reach the whole DataSet from this row through Table.DataSet. An empty
            // out_errMsg means the scan may proceed.
            return r;
        }

        /// <summary>
        /// 生产数据（有效行）连工序、产品、操作人；where 以 " and ..." 接在后面
        /// </summary>
        private static DataSet StationRows(string where, params object[] values)
        {
            // where is appended after "d.ValueFlag = 1", so it must start with " and". Inner joins
            // to procedure, goods and user drop rows whose references are missing.
            return DbHelper.GetDataSet("select d.ProductionDataID, d.BarCode, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.GoodsID, g.GoodsCode, g.GoodsName, " +
                "d.GoodsLevelID, d.KilnCarID, d.ProductionType, d.UserID, u.UserCode, u.UserName, d.CreateTime, d.Remarks from TP_PM_ProductionData d " +
                "join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
                "join TP_MST_User u on u.UserID = d.UserID where d.ValueFlag = 1" + where + " order by d.ProductionDataID", values);
        }

        /// <summary>
        /// 条码最后一行生产数据的某列，无则 0
        /// </summary>
        private static int StationLast(string barcode, string column)
        {
            // column is pasted into the SQL as text and comes only from fixed callers. The lookup
            // is by barcode across accounts. The latest valid row is the one with the highest
            // ProductionDataID.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select " + column + " from TP_PM_ProductionData where BarCode = ? and ValueFlag = 1 " +
                "order by ProductionDataID desc limit 1", barcode) ?? 0);
        }

        /// <summary>
        /// 用户布署的员工（值勤人）：用户为 userID，为 0 时取生产数据的操作人；jobs 为 0 时不限职位
        /// </summary>
        private static DataSet StationDutyStaff(int userID, int productionDataID, int jobs, int accountID)
        {
            // The if() picks the given userID when it is positive, or otherwise the operator of
            // productionDataID. jobs = 0 and accountID = 0 each switch their own filter off
            // through "? = 0 or". Each value is passed once per placeholder, which is why userID,
            // jobs and accountID appear twice.
            return DbHelper.GetDataSet("select d.UserID, u.UserCode, d.UJobsID, j.JobsCode, j.JobsName, d.StaffID, s.StaffCode, s.StaffName, s.StaffStatus, d.SJobsID " +
                "from TP_MST_UserDeployStaff d join TP_MST_User u on u.UserID = d.UserID join TP_HR_Staff s on s.StaffID = d.StaffID " +
                "left join TP_MST_Jobs j on j.JobsID = d.UJobsID where d.UserID = if(? > 0, ?, (select UserID from TP_PM_ProductionData where ProductionDataID = ?)) " +
                "and (? = 0 or d.UJobsID = ?) and (? = 0 or u.AccountID = ?) order by j.JobsCode, s.StaffCode",
                userID, userID, productionDataID, jobs, jobs, accountID, accountID);
        }

        /// <summary>
        /// 工序的返工工序；barcode 给出时只取该条码经过的
        /// </summary>
        private static DataSet StationRework(int procedureID, string barcode)
        {
            // With a null barcode, "? is null" is true and every valid rework procedure is listed.
            // With a barcode, only rework procedures the barcode has valid production data on are
            // listed.
            return DbHelper.GetDataSet("select r.ReworkProcedureID, p.ProcedureCode, p.ProcedureName from TP_PM_ReworkProcedure r " +
                "join TP_MST_Procedure p on p.ProcedureID = r.ReworkProcedureID where r.ProcedureID = ? and p.ValueFlag = 1 and (? is null or exists " +
                "(select 1 from TP_PM_ProductionData d where d.BarCode = ? and d.ProcedureID = r.ReworkProcedureID and d.ValueFlag = 1)) order by p.DisplayNo",
                procedureID, barcode, barcode);
        }

        /// <summary>
        /// 条码唯一性检查：该条码的在产品
        /// </summary>
        public static DataSet GetInProductionByBarcode(string barcode)
        {
            // No account filter: a barcode in production in more than one account returns one row
            // per account.
            return DbHelper.GetDataSet("select i.*, g.GoodsCode, g.GoodsName, p.ProcedureName from TP_PM_InProduction i join TP_MST_Goods g on g.GoodsID = i.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID where i.BarCode = ?", barcode);
        }

        /// <summary>
        /// 工序实体（含可过的产品与操作人），不存在为 null
        /// </summary>
        public static ProcedureEntity GetProcedureDataEntityByID(int procedureID, SUserInfo sUserInfo)
        {
            // Three statements: the procedure, its allowed goods, and its operators. The procedure
            // statement alone is limited to the account.
            DataSet ds = DbHelper.GetDataSet("select * from TP_MST_Procedure where ProcedureID = ? and AccountID = ?; " +
                "select GoodsID from TP_MST_GoodsProcedure where ProcedureID = ?; select UserID from TP_PC_ProcedureUser where ProcedureID = ?",
                procedureID, sUserInfo.AccountID, procedureID, procedureID);
            // null covers both an unknown ID and a procedure belonging to another account.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow r = ds.Tables[0].Rows[0];
            return new ProcedureEntity
            {
                ProcedureID = procedureID,
                ProcedureCode = r["ProcedureCode"] + "",
                ProcedureName = r["ProcedureName"] + "",
                DisplayNo = Convert.ToInt32(r["DisplayNo"]),
                ModelType = Convert.ToInt32(r["ModelType"]),
                ProductionLineID = r["ProductionLineID"] as int?,
                ValueFlag = Convert.ToInt32(r["ValueFlag"]),
                Remarks = r["Remarks"] as string,
                GoodsIDs = ds.Tables[1].Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0])).ToList(),
                UserIDs = ds.Tables[2].Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0])).ToList()
            };
        }

        /// <summary>
        /// 用户是否该工序的操作人：是则一行
        /// </summary>
        public static DataSet DecideUserInProcedure(int procedureId, int userID)
        {
            // One row when the user is an operator of the procedure, and none otherwise.
            return DbHelper.GetDataSet("select pu.ProcedureID, p.ProcedureName, u.UserID, u.UserCode, u.UserName from TP_PC_ProcedureUser pu " +
                "join TP_MST_Procedure p on p.ProcedureID = pu.ProcedureID join TP_MST_User u on u.UserID = pu.UserID where pu.ProcedureID = ? and pu.UserID = ?",
                procedureId, userID);
        }

        /// <summary>
        /// 检查条码扫描（checkUser 时当前用户须为工序操作人）
        /// </summary>
        public static DataSet CheckBarcode(int procedureID, string barcode, SUserInfo sUserInfo, bool checkUser)
        {
            // Kind 0 is normal forward flow, with the rework exception.
            return StationCheck(procedureID, barcode, sUserInfo, 0, checkUser).Table.DataSet;
        }

        /// <summary>
        /// 检查工序（有效）和操作用户（账套内的用户且为工序操作人）
        /// </summary>
        public static CheckProcedureUserResult CheckProcedureUser(int procedureID, string UserCode, SUserInfo sUserInfo)
        {
            // The user lookup runs even when the procedure check then fails. Reporting order is:
            // procedure (1), user (2), not an operator (3).
            CheckProcedureUserResult res = new CheckProcedureUserResult { Procedure = GetProcedureDataEntityByID(procedureID, sUserInfo), UserCode = UserCode };
            DataTable u = DbHelper.GetDataSet("select UserID, UserName from TP_MST_User where AccountID = ? and UserCode = ? and ValueFlag = 1",
                sUserInfo.AccountID, UserCode).Tables[0];
            // An invalid procedure (ValueFlag other than 1) is reported the same way as a missing
            // one.
            if (res.Procedure == null || res.Procedure.ValueFlag != 1)
            {
                res.Status = 1;
                res.Message = "工序[" + procedureID + "]不存在";
                return res;
            }
            if (u.Rows.Count == 0)
            {
                res.Status = 2;
                res.Message = "用户[" + UserCode + "]不存在";
                return res;
            }
            // UserID and UserName are filled before the operator check, so a status 3 result still
            // identifies the user.
            res.UserID = Convert.ToInt32(u.Rows[0]["UserID"]);
            res.UserName = u.Rows[0]["UserName"] + "";
            if (!res.Procedure.UserIDs.Contains(res.UserID))
            {
                res.Status = 3;
                res.Message = "用户[" + UserCode + "]不是工序[" + res.Procedure.ProcedureName + "]的操作人";
            }
            return res;
        }

        /// <summary>
        /// 检查窑车：pModelType 1 装车时车上不能有别的工序装的产品，2 卸车时车上要有产品
        /// </summary>
        public static CheckKilnCarResultEntity CheckKilnCar(int pProcedureId, string kilnCarCode, int pModelType, SUserInfo sUserInfo)
        {
            // GoodsNum counts everything on the car. OtherNum counts items whose ProcedureID is
            // not null-safe equal (<=>) to this procedure, so an item with a null ProcedureID
            // counts as "other". The values fill the procedure, the account and the car code, in
            // that order.
            DataTable t = DbHelper.GetDataSet("select c.KilnCarID, c.KilnCarName, k.KilnID, k.KilnName, " +
                "(select count(*) from TP_PM_InProduction i where i.KilnCarID = c.KilnCarID) GoodsNum, " +
                "(select count(*) from TP_PM_InProduction i where i.KilnCarID = c.KilnCarID and not (i.ProcedureID <=> ?)) OtherNum " +
                "from TP_MST_KilnCar c join TP_MST_Kiln k on k.KilnID = c.KilnID where c.AccountID = ? and c.KilnCarCode = ? and c.ValueFlag = 1",
                pProcedureId, sUserInfo.AccountID, kilnCarCode).Tables[0];
            CheckKilnCarResultEntity res = new CheckKilnCarResultEntity { KilnCarCode = kilnCarCode };
            if (t.Rows.Count == 0)
            {
                res.Status = 1;
                res.Message = "窑车[" + kilnCarCode + "]不存在";
                return res;
            }
            DataRow r = t.Rows[0];
            res.KilnCarID = Convert.ToInt32(r["KilnCarID"]);
            res.KilnCarName = r["KilnCarName"] + "";
            res.KilnID = Convert.ToInt32(r["KilnID"]);
            res.KilnName = r["KilnName"] + "";
            res.GoodsNum = Convert.ToInt32(r["GoodsNum"]);
            // Loading (1) is refused when any item on the car came from a different procedure.
            // Items this procedure already loaded are allowed, so a car can be filled across
            // several scans.
            if (pModelType == 1 && Convert.ToInt32(r["OtherNum"]) > 0)
            {
                res.Status = 2;
                res.Message = "窑车[" + kilnCarCode + "]已装产品";
            }
            else if (pModelType == 2 && res.GoodsNum == 0)
            {
                res.Status = 3;
                res.Message = "窑车[" + kilnCarCode + "]为空";
            }
            return res;
        }

        /// <summary>
        /// 条码所在的窑车与窑炉，及车上的产品数
        /// </summary>
        public static DataSet GetKilnCarByBarCode(string barcode)
        {
            // Inner joins mean a barcode not on any car returns no rows. GoodsNum is the car's
            // current load, counted across all in-production rows.
            return DbHelper.GetDataSet("select i.BarCode, c.KilnCarID, c.KilnCarCode, c.KilnCarName, k.KilnID, k.KilnCode, k.KilnName, " +
                "(select count(*) from TP_PM_InProduction x where x.KilnCarID = c.KilnCarID) GoodsNum from TP_PM_InProduction i " +
                "join TP_MST_KilnCar c on c.KilnCarID = i.KilnCarID join TP_MST_Kiln k on k.KilnID = c.KilnID where i.BarCode = ?", barcode);
        }

        /// <summary>
        /// 产品的检验不良记录（缺陷、位置、责任工序与责任人）
        /// </summary>
        public static DataSet GetProductionDefectByProductionDataID(int ProductionDataID)
        {
            // Left joins keep a defect row even when its position, duty procedure or duty user is
            // missing.
            return DbHelper.GetDataSet("select x.ProductionDefectID, x.ProductionDataID, x.BarCode, x.DefectID, f.DefectCode, f.DefectName, x.DefectPositionID, " +
                "dp.DefectPositionName, x.DutyProcedureID, p.ProcedureName DutyProcedureName, x.DutyUserID, u.UserCode DutyUserCode, x.DutyJobsID " +
                "from TP_PM_ProductionDefect x join TP_MST_Defect f on f.DefectID = x.DefectID left join TP_MST_DefectPosition dp on dp.DefectPositionID = x.DefectPositionID " +
                "left join TP_MST_Procedure p on p.ProcedureID = x.DutyProcedureID left join TP_MST_User u on u.UserID = x.DutyUserID " +
                "where x.ProductionDataID = ? order by x.ProductionDefectID", ProductionDataID);
        }

        /// <summary>
        /// 工序的返工工序
        /// </summary>
        public static DataSet GetReworkProcedureByProcedureID(int procedureID)
        {
            return StationRework(procedureID, null);
        }

        /// <summary>
        /// 条码最后完成的工序，无则 0
        /// </summary>
        public static int GetCompleteProcedureID(string barcode)
        {
            return StationLast(barcode, "ProcedureID");
        }

        /// <summary>
        /// 工序的缺陷
        /// </summary>
        public static DataSet GetDefectByProcedure(int procedureID)
        {
            // Only valid defects are listed, ordered by defect code.
            return DbHelper.GetDataSet("select f.DefectID, f.DefectCode, f.DefectName, f.DefectTypeID from TP_PM_ProcedureDefect pd " +
                "join TP_MST_Defect f on f.DefectID = pd.DefectID where pd.ProcedureID = ? and f.ValueFlag = 1 order by f.DefectCode", procedureID);
        }

        /// <summary>
        /// 账套的缺陷位置
        /// </summary>
        public static DataSet GetDefectLocaion(SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select DefectPositionID, DefectPositionCode, DefectPositionName from TP_MST_DefectPosition " +
                "where AccountID = ? and ValueFlag = 1 order by DefectPositionCode", sUserInfo.AccountID);
        }

        /// <summary>
        /// 缺陷的责任工序：条码经过的、该缺陷所属工序的生产数据（含操作人）
        /// </summary>
        public static DataSet GetDutyProcedureByBarCode(string barcode, int defectid, int accountID)
        {
            // The subquery limits the rows to procedures that list this defect. For example, a
            // defect tied to procedures 4 and 9 returns the barcode's valid rows at 4 and 9 only.
            return StationRows(" and d.AccountID = ? and d.BarCode = ? and d.ProcedureID in (select ProcedureID from TP_PM_ProcedureDefect where DefectID = ?)",
                accountID, barcode, defectid);
        }

        /// <summary>
        /// 生产数据的工序与操作人（刷坯工号）
        /// </summary>
        public static DataSet GetDutyProcedureCodeByProductionDataID(int ProductionDataID)
        {
            // Returns nothing if the row is invalid, because StationRows keeps only ValueFlag = 1.
            return StationRows(" and d.ProductionDataID = ?", ProductionDataID);
        }

        /// <summary>
        /// 条码在责任工序上的生产数据与操作人
        /// </summary>
        public static DataSet GetDutyProcedureCodeByBarCode(string barcode, int dutyProcedureID)
        {
            return StationRows(" and d.BarCode = ? and d.ProcedureID = ?", barcode, dutyProcedureID);
        }

        /// <summary>
        /// 用户（为 0 时生产数据的操作人）布署员工的职位
        /// </summary>
        public static DataSet GetDutyJobsCodeByUser(int userID, int productionDataID)
        {
            DataSet ds = new DataSet();
            // DefaultView.ToTable(true, ...) keeps distinct job triples, so a job held by several
            // deployed staff appears once. Passing accountID 0 switches off the account filter.
            ds.Tables.Add(StationDutyStaff(userID, productionDataID, 0, 0).Tables[0].DefaultView.ToTable(true, "UJobsID", "JobsCode", "JobsName"));
            return ds;
        }

        /// <summary>
        /// 用户（为 0 时生产数据的操作人）在职位 jobs 下的值勤员工
        /// </summary>
        public static DataSet GetDutyStaffByUserIDAndJobs(int productionDataID, int userID, int jobs)
        {
            // Account 0 switches off the account filter.
            return StationDutyStaff(userID, productionDataID, jobs, 0);
        }

        /// <summary>
        /// 半修品：条码在工序上的半修生产数据
        /// </summary>
        public static DataSet GetProductionByBarcode(int procedureID, string barcode)
        {
            // ProductionType 1 rows only, for this barcode at this procedure.
            return StationRows(" and d.BarCode = ? and d.ProcedureID = ? and d.ProductionType = 1", barcode, procedureID);
        }

        /// <summary>
        /// 工序的返工工序中条码经过的
        /// </summary>
        public static DataSet GetReworkProcedureByBarcode(int procedureID, string barcode)
        {
            return StationRework(procedureID, barcode);
        }

        /// <summary>
        /// 条码最后一行生产数据的 ID，无则 0
        /// </summary>
        public static int GetCompleteProductionDataID(string barcode)
        {
            return StationLast(barcode, "ProductionDataID");
        }

        /// <summary>
        /// 用户 userID 在职位 jobs 下的值勤员工（当前账套）
        /// </summary>
        public static DataSet GetDutyStaffByUserJobsID(int jobs, SUserInfo sUserInfo, int userID)
        {
            // productionDataID is 0 here, so userID must be positive for the if() in
            // StationDutyStaff to choose it.
            return StationDutyStaff(userID, 0, jobs, sUserInfo.AccountID);
        }

        /// <summary>
        /// 条码的次品生产数据
        /// </summary>
        public static DataSet GetSubstandardInfo(string barcode)
        {
            // ProductionType 3 rows of the barcode, in ProductionDataID order.
            return StationRows(" and d.BarCode = ? and d.ProductionType = 3", barcode);
        }

        /// <summary>
        /// 条码的精修生产数据
        /// </summary>
        public static DataSet GetReFine(string barcode)
        {
            // ProductionType 4 rows of the barcode.
            return StationRows(" and d.BarCode = ? and d.ProductionType = 4", barcode);
        }

        /// <summary>
        /// 当前用户在职位 jobs 下的值勤员工
        /// </summary>
        public static DataSet GetDutyStaffByUserID(int jobs, SUserInfo sUserInfo)
        {
            // The caller's own user and account.
            return StationDutyStaff(sUserInfo.UserID, 0, jobs, sUserInfo.AccountID);
        }

        /// <summary>
        /// 干修品检查：在产即可，不论工序先后
        /// </summary>
        public static DataSet CheckDryRepairBarcode(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            // checkUser is false, so the operator test is skipped. StationDryRepair also skips the
            // order test but still requires the item to be in production.
            return StationCheck(procedureID, barcode, sUserInfo, StationDryRepair, false).Table.DataSet;
        }

        /// <summary>
        /// 窑车上的产品
        /// </summary>
        public static DataSet GetKilnCarGoodsByKilnCarID(int KilnCarID)
        {
            // i.ProcedureID is left-joined, so items without a current procedure still appear.
            return DbHelper.GetDataSet("select i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureName, i.LogoID from TP_PM_InProduction i " +
                "join TP_MST_Goods g on g.GoodsID = i.GoodsID left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID where i.KilnCarID = ? order by i.BarCode", KilnCarID);
        }

        /// <summary>
        /// 泥料车检查：未过工序、未交坯的件
        /// </summary>
        public static DataSet CheckBarcodeDeliverMud(int procedureID, string barcode, SUserInfo sUserInfo, bool checkUser)
        {
            // Passes only items with no production step yet whose grouting detail is not
            // delivered. Finished and wrong-goods checks run first.
            return StationCheck(procedureID, barcode, sUserInfo, StationDeliverMud, checkUser).Table.DataSet;
        }

        /// <summary>
        /// 条码流转过的工序（全部生产数据）
        /// </summary>
        public static DataSet GetCompleteProcedureIDPDA(string barcode)
        {
            // Every valid production row of the barcode, without a type or account filter.
            return StationRows(" and d.BarCode = ?", barcode);
        }

        /// <summary>
        /// 回收品检查：在产且有回收标记
        /// </summary>
        public static DataSet CheckRecydingFlagBarcode(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            // Requires an in-production row with RecyclingFlag 1. The order test is skipped.
            return StationCheck(procedureID, barcode, sUserInfo, StationRecycling, false).Table.DataSet;
        }

        /// <summary>
        /// 在产品的回收标记，不在产为 0
        /// </summary>
        public static int GetRecyclingflagByBarcode(string barcode, SUserInfo sUserInfo)
        {
            // "?? 0" covers no in-production row in this account.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select RecyclingFlag from TP_PM_InProduction where AccountID = ? and BarCode = ?",
                sUserInfo.AccountID, barcode) ?? 0);
        }

        /// <summary>
        /// Ends with a trailing space and no where, so callers append a join or the where clause
        /// directly. The user is left-joined, so rows without an operator stay.
        /// </summary>
        private const string QueryProductionSql = "select pd.ProductionDataID, pd.BarCode, pd.GoodsID, g.GoodsCode, g.GoodsName, pd.ProcedureID, " +
            "p.ProcedureCode, p.ProcedureName, pd.UserID, u.UserCode, u.UserName, pd.GoodsLevelID, pd.KilnCarID, pd.LogoID, pd.ProductionType, " +
            "pd.ValueFlag, pd.Remarks, pd.CreateTime from TP_PM_ProductionData pd join TP_MST_Goods g on g.GoodsID = pd.GoodsID " +
            "join TP_MST_Procedure p on p.ProcedureID = pd.ProcedureID left join TP_MST_User u on u.UserID = pd.UserID ";

        /// <summary>
        /// 有效的生产数据（join 为附加的连接），按条件、账套和操作人（null 不限）
        /// </summary>
        private static DataTable QueryProduction(string join, SearchProductionDataEntity e, object accountID, object userID)
        {
            // An explicit userID replaces e.UserID, which is how the mobile query keeps to the
            // caller's own rows. date() drops the time part, so EndDate includes the whole last
            // day.
            return DbHelper.Find(QueryProductionSql + join + "where pd.ValueFlag = 1", "order by pd.CreateTime, pd.ProductionDataID",
                "pd.AccountID = ?", accountID, "pd.UserID = ?", userID ?? e.UserID, "pd.BarCode = ?", e.BarCode, "pd.ProcedureID = ?", e.ProcedureID,
                "g.GoodsCode = ?", e.GoodsCode, "date(pd.CreateTime) >= ?", e.BeginDate, "date(pd.CreateTime) <= ?", e.EndDate).Tables[0];
        }

        /// <summary>
        /// 在产品（还在生产中的条码）的生产数据
        /// </summary>
        public static DataTable SearchProductionData(SearchProductionDataEntity searchEntity)
        {
            // The inner join to in-production keeps only barcodes still in production. The account
            // and user values are passed as null.
            return QueryProduction("join TP_PM_InProduction i on i.AccountID = pd.AccountID and i.BarCode = pd.BarCode ", searchEntity, null, null);
        }

        /// <summary>
        /// 账套中按条件的（刷坯）生产数据
        /// </summary>
        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            // A null userID leaves e.UserID as the operator filter.
            return QueryProduction("", searchEntity, sUserInfo.AccountID, null);
        }

        /// <summary>
        /// 移动端：当前用户自己录入的（刷坯）生产数据
        /// </summary>
        public static DataTable GetProductionDataPDA(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo)
        {
            // The current user overrides any UserID in the search entity.
            return QueryProduction("", searchEntity, sUserInfo.AccountID, sUserInfo.UserID);
        }

        /// <summary>
        /// 在产品：商品、当前完成的工序、窑车与商标
        /// </summary>
        public static DataSet GetInProductionData(SearchInProductionEntity searchInProductionEntity, SUserInfo sUserInfo)
        {
            SearchInProductionEntity e = searchInProductionEntity;
            // The kiln car, logo and procedure are left-joined, so in-production rows without them
            // still appear.
            return DbHelper.Find("select i.InProductionID, i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureCode, p.ProcedureName, " +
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
            // The handover user is left-joined, so finished products not yet handed over appear
            // with a null name.
            return DbHelper.Find("select f.FinishedProductID, f.BarCode, f.GoodsID, g.GoodsCode, g.GoodsName, f.GoodsLevelID, f.ProductionDataID, " +
                "f.LogoID, l.LogoCode, l.LogoName, f.OrderID, f.HandoverFlag, f.HandoverUserID, u.UserName HandoverUserName, f.HandoverTime, f.CreateTime " +
                "from TP_PM_FinishedProduct f join TP_MST_Goods g on g.GoodsID = f.GoodsID left join TP_MST_Logo l on l.LogoID = f.LogoID " +
                "left join TP_MST_User u on u.UserID = f.HandoverUserID where 1 = 1", "order by f.CreateTime, f.BarCode",
                "f.AccountID = ?", sUserInfo.AccountID, "f.BarCode = ?", e.BarCode, "g.GoodsCode = ?", e.GoodsCode, "f.OrderID = ?", e.OrderID, "f.HandoverFlag = ?", e.HandoverFlag,
                "date(f.CreateTime) >= ?", e.BeginDate, "date(f.CreateTime) <= ?", e.EndDate);
        }

        /// <summary>
        /// Ends with "where s.ValueFlag = 1", so callers append " and ..." conditions.
        /// </summary>
        private const string QuerySemiTestSql = "select s.SemiTestID, s.SemiTestDate, s.ProcedureID, p.ProcedureCode, p.ProcedureName, s.TestNum, s.OKNum, " +
            "s.Remarks, s.AuditStatus, s.AuditUserID, a.UserName AuditUserName, s.AuditTime, s.CreateUserID, c.UserName CreateUserName, s.CreateTime, " +
            "s.OPTimeStamp from TP_PM_SemiTest s left join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID " +
            "left join TP_MST_User a on a.UserID = s.AuditUserID left join TP_MST_User c on c.UserID = s.CreateUserID where s.ValueFlag = 1";

        /// <summary>
        /// Detail rows are kept only when their header is valid, through s.ValueFlag = 1.
        /// </summary>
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
            // The date filter works on the header's SemiTestDate, not on the detail.
            return DbHelper.Find(QuerySemiDetailSql, "order by s.SemiTestDate, t.SemiTestDetailID", "s.AccountID = ?", sUserInfo.AccountID,
                "t.BarCode = ?", e.BarCode, "t.DefectID = ?", e.DefectID, "s.SemiTestDate >= ?", e.BeginDate, "s.SemiTestDate <= ?", e.EndDate);
        }

        /// <summary>
        /// 一条生产数据（不论有效与否）
        /// </summary>
        public static DataSet GetProductionDataByID(int productionDataID)
        {
            // No ValueFlag filter, so invalid rows can also be read here.
            return DbHelper.GetDataSet(QueryProductionSql + "where pd.ProductionDataID = ?", productionDataID);
        }

        /// <summary>
        /// 删除生产数据及其不良；在产品停在这一条时退回到该条码其余有效生产数据的最后一条（没有则为空）。返回删除的条数
        /// </summary>
        public static int DeleteProductionDataByID(int productionDataID)
        {
            // The in-production move, the defect delete and the data delete run in one transaction
            // and succeed or fail together.
            return DbHelper.InTransaction(() =>
            {
                // 单表 update 的赋值自左向右：第二个子查询用的是已退回的 ProductionDataID
                DbHelper.ExecuteNonQuery("update TP_PM_InProduction i set i.ProductionDataID = (select max(x.ProductionDataID) from TP_PM_ProductionData x " +
                    "where x.AccountID = i.AccountID and x.BarCode = i.BarCode and x.ValueFlag = 1 and x.ProductionDataID <> ?), " +
                    "i.ProcedureID = (select x.ProcedureID from TP_PM_ProductionData x where x.ProductionDataID = i.ProductionDataID) " +
                    "where i.ProductionDataID = ?; delete from TP_PM_ProductionDefect where ProductionDataID = ?",
                    productionDataID, productionDataID, productionDataID);
                // The result is the affected-row count of this delete: 1 when the record existed,
                // 0 otherwise.
                return DbHelper.ExecuteNonQuery("delete from TP_PM_ProductionData where ProductionDataID = ?", productionDataID);
            });
        }

        /// <summary>
        /// 刷坯不良统计单：工号、工序、期间、统计值与审核状态
        /// </summary>
        public static DataSet SearcStaffAdminRAPInfo(SearchProgressRAPEntity searchProgressRAPEntity, SUserInfo sUserInfo)
        {
            SearchProgressRAPEntity e = searchProgressRAPEntity;
            // The inner joins to user and procedure drop statements whose references are missing.
            // The approver is left-joined.
            return DbHelper.Find("select r.RAPID, r.RAPDate, r.UserID, u.UserCode, u.UserName, r.ProcedureID, p.ProcedureCode, p.ProcedureName, r.BeginDate, " +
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
            // Returns no row once the test has been deleted (ValueFlag 0).
            return DbHelper.GetDataSet(QuerySemiTestSql + " and s.SemiTestID = ?", semiTestID);
        }

        /// <summary>
        /// 半检单按工序、审核状态与半检日期
        /// </summary>
        public static DataSet SearchSemiTestList(SemiTestEntity semiTestEntity, SUserInfo sUserInfo)
        {
            SemiTestEntity e = semiTestEntity;
            return DbHelper.Find(QuerySemiTestSql, "order by s.SemiTestDate, s.SemiTestID", "s.AccountID = ?", sUserInfo.AccountID,
                "s.ProcedureID = ?", e.ProcedureID, "s.AuditStatus = ?", e.AuditStatus, "s.SemiTestDate >= ?", e.BeginDate, "s.SemiTestDate <= ?", e.EndDate);
        }

        /// <summary>
        /// 半检单（表 0）及其明细（表 1）
        /// </summary>
        public static DataSet SearchSemiTestInfo(int semitestID, SUserInfo sUserInfo)
        {
            // Two statements separated by ";". The ID and the account are passed twice, once for
            // each statement, in that order.
            return DbHelper.GetDataSet(QuerySemiTestSql + " and s.SemiTestID = ? and s.AccountID = ?; " +
                QuerySemiDetailSql + " and t.SemiTestID = ? and s.AccountID = ? order by t.SemiTestDetailID",
                semitestID, sUserInfo.AccountID, semitestID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 一条半检明细
        /// </summary>
        public static DataSet SearchSemiTestDetailInfo(int semitestDetailID, SUserInfo sUserInfo)
        {
            // The account check comes through the header join.
            return DbHelper.GetDataSet(QuerySemiDetailSql + " and t.SemiTestDetailID = ? and s.AccountID = ?", semitestDetailID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 条码基本信息：注浆日报明细的商品、注浆日期、线、模具、成型工，及在产品当前工序（空表为无此条码）
        /// </summary>
        public static DataSet GetGroutingProducttByBarCode(string barcode)
        {
            // No account filter. A barcode reused across sheets returns several rows, the newest
            // detail first.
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
            // AllowStop is 1 for items not on a kiln car, and 0 once one is assigned.
            return DbHelper.GetDataSet("select InProductionID, BarCode, GoodsID, ProcedureID, ProductionDataID, KilnCarID, if(KilnCarID is null, 1, 0) AllowStop " +
                "from TP_PM_InProduction where BarCode = ?", barcode);
        }

        /// <summary>
        /// 条码的商品：依次取在产品、成品、注浆日报明细中的
        /// </summary>
        public static DataSet GetGoodsInfoBybarcode(string barcode)
        {
            // coalesce takes the first non-null source in the order in-production, finished,
            // grouting detail. So a barcode still in production reports its current goods even if
            // grouting recorded something else.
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
            // table is pasted into the SQL as text and is only called with the two fixed table
            // names, which both carry the listed columns. The grouting part is joined by barcode
            // and account, so several grouting details for one barcode give several rows.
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

        /// <summary>
        /// 半成品检验、在检（盘点）、订单与成品交接、开柜 LOGO 的查询与检查。
        /// 检查不通过时结果的 Status 为 NoResult，Result 与 OtherStatus 为负的原因码（CheckWhy），Message 为原因。
        /// </summary>
        private static readonly string[] CheckWhy = { "", "不是在产品", "已检验", "未检验", "已合格", "不是成品", "已交接", "未交接",
            "订单不存在或已完结", "订单号已存在", "订单不存在" };

        /// <summary>
        /// Thrown inside a CheckRun transaction to refuse an operation. The exception message is
        /// the CheckWhy text for -Code.
        /// </summary>
        internal class CheckRefused : Exception
        {
            public readonly int Code;
            public readonly string BarCode;
            /// <summary>
            /// code must be between -1 and -10. Any other value makes CheckWhy[-code] throw inside
            /// the constructor.
            /// </summary>
            public CheckRefused(int code, string barcode) : base(CheckWhy[-code]) { Code = code; BarCode = barcode; }
        }

        // 拒绝的结果
        internal static ServiceResultEntity CheckFail(int code, string barcode) => new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult,
            Result = code, OtherStatus = code, Message = (barcode == null ? "" : "条码[" + barcode + "]") + CheckWhy[-code] };

        // 在事务中执行；CheckRefused 时回滚，成为拒绝的结果
        internal static ServiceResultEntity CheckRun(Func<int> work)
        {
            // Only CheckRefused becomes a refusal result. Any other exception leaves CheckRun
            // unhandled. On success, Result holds the int that work returned.
            try { return new ServiceResultEntity { Result = DbHelper.InTransaction(work) }; }
            catch (CheckRefused e) { return CheckFail(e.Code, e.BarCode); }
        }

        // inner 的行（含 GoodsID、ProcedureID）加上商品编码、名称与工序名
        private static string WithNames(string inner) => "select x.*, g.GoodsCode, g.GoodsName, p.ProcedureName from (" + inner + ") x " +
            "left join TP_MST_Goods g on g.GoodsID = x.GoodsID left join TP_MST_Procedure p on p.ProcedureID = x.ProcedureID";

        // 在产品的条码、商品、工序与到达工序的时间
        internal const string CheckWip = "i.BarCode, i.GoodsID, i.ProcedureID, coalesce(pd.CreateTime, i.CreateTime) InProductionTime " +
            "from TP_PM_InProduction i left join TP_PM_ProductionData pd on pd.ProductionDataID = i.ProductionDataID";

        /// <summary>
        /// Ends with "where ", so every caller must add a condition. DefectNum counts defects per
        /// check.
        /// </summary>
        private const string CheckSemiSelect = "select s.*, u.UserCode, u.UserName, (select count(*) from TP_PM_SemiCheckDefect where SemiCheckID = s.SemiCheckID) DefectNum " +
            "from TP_PM_SemiCheck s left join TP_MST_User u on u.UserID = s.CreateUserID where ";

        // 本账套的成品行（LOGO、订单、交接人）
        private static string FinishedSql(string where) => "select f.*, g.GoodsCode, g.GoodsName, l.LogoCode, l.LogoName, o.OrderNo, u.UserCode HandoverUserCode " +
            "from TP_PM_FinishedProduct f join TP_MST_Goods g on g.GoodsID = f.GoodsID left join TP_MST_Logo l on l.LogoID = f.LogoID " +
            "left join TP_PM_Order o on o.OrderID = f.OrderID left join TP_MST_User u on u.UserID = f.HandoverUserID where f.AccountID = ? and " + where;

        /// <summary>
        /// 所选工序（逗号分隔的 ID）上的在产品：条码、商品、工序、到达时间
        /// </summary>
        public static DataSet GetInCheckedDetail(string ProcedureIDS, SUserInfo sUserInfo)
        {
            // CheckWip has no "select", so it is prefixed here. WithNames wraps the query as x, so
            // the order by uses x columns. IDs are passed unchanged to find_in_set, so spaces
            // after commas would stop later IDs from matching.
            return DbHelper.GetDataSet(WithNames("select " + CheckWip + " where i.AccountID = ? and find_in_set(i.ProcedureID, ?)") + " order by x.ProcedureID, x.BarCode",
                sUserInfo.AccountID, ProcedureIDS);
        }

        // 在检汇总：建立人，明细数、已确认数、已清除数
        private static DataSet CheckInList(SUserInfo u, int? valueFlag, DateTime? start, DateTime? end)
        {
            // Each nullable filter is passed twice, once for "? is null" and once for the
            // comparison, giving seven values. coalesce makes a header with no details report 0
            // instead of null for the sums. For example, three details with CheckedFlag 1, 0, 1
            // give TotalNum 3 and CheckedNum 2.
            return DbHelper.GetDataSet("select c.*, u.UserCode, u.UserName, count(d.InCheckedDetailID) TotalNum, coalesce(sum(d.CheckedFlag), 0) CheckedNum, " +
                "coalesce(sum(d.ClearFlag), 0) ClearNum from TP_PM_InChecked c left join TP_MST_User u on u.UserID = c.CreateUserID left join TP_PM_InCheckedDetail d " +
                "on d.InCheckedID = c.InCheckedID where c.AccountID = ? and (? is null or c.ValueFlag = ?) and (? is null or c.CreateTime >= ?) and (? is null or c.CreateTime <= ?) " +
                "group by c.InCheckedID order by c.InCheckedID desc", u.AccountID, valueFlag, valueFlag, start, start, end, end);
        }

        /// <summary>
        /// 本账套有效的在检汇总
        /// </summary>
        public static DataSet GetInCheckedList(SUserInfo sUserInfo)
        {
            // Only valid headers, with no time limits.
            return CheckInList(sUserInfo, 1, null, null);
        }

        /// <summary>
        /// 在检的确认人员及各自确认的条码数
        /// </summary>
        public static DataSet GetInCheckedUserList(int InCheckedID, SUserInfo sUserInfo)
        {
            // Inner joins mean detail rows without a confirming user are not counted.
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, count(*) CheckedNum from TP_PM_InCheckedDetail d join TP_PM_InChecked c " +
                "on c.InCheckedID = d.InCheckedID join TP_MST_User u on u.UserID = d.CheckedUserID where d.InCheckedID = ? and c.AccountID = ? " +
                "group by u.UserID order by u.UserCode", InCheckedID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 按有效标识与建立时间段查在检汇总
        /// </summary>
        public static DataSet GetAllInChecked(InCheckedEntity entity, SUserInfo sUserInfo)
        {
            // A null ValueFlag lists valid and invalid headers together.
            return CheckInList(sUserInfo, entity.ValueFlag, entity.StartTime, entity.EndTime);
        }

        /// <summary>
        /// 在检的明细：商品、工序、确认人
        /// </summary>
        public static DataSet GetAllInCheckedDetail(int inCheckedID)
        {
            // Detail rows must carry GoodsID and ProcedureID for WithNames to add the names.
            return DbHelper.GetDataSet(WithNames("select d.*, u.UserCode CheckedUserCode, u.UserName CheckedUserName from TP_PM_InCheckedDetail d " +
                "left join TP_MST_User u on u.UserID = d.CheckedUserID where d.InCheckedID = ?") + " order by x.ProcedureID, x.BarCode", inCheckedID);
        }

        /// <summary>
        /// 工序的开柜 LOGO：该工序最近一次生产记录用的 LOGO，没有时为 0
        /// </summary>
        public static int GetLogoID(int ProcedureID, SUserInfo sUserInfo)
        {
            // The latest production row at this procedure with a logo decides the answer. "?? 0"
            // covers no such row.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select LogoID from TP_PM_ProductionData where AccountID = ? and ProcedureID = ? and LogoID is not null " +
                "order by ProductionDataID desc limit 1", sUserInfo.AccountID, ProcedureID) ?? 0);
        }

        /// <summary>
        /// 条码最新的 LOGO 关系（LOGO 编码、名称）
        /// </summary>
        public static DataSet GetBarCodeLogoID(string barcode, SUserInfo sUserInfo)
        {
            // The inner join to logos drops relations whose logo is gone before the latest one is
            // picked.
            return DbHelper.GetDataSet("select b.*, l.LogoCode, l.LogoName from TP_PM_BarCodeLogo b join TP_MST_Logo l on l.LogoID = b.LogoID " +
                "where b.AccountID = ? and b.BarCode = ? order by b.BarCodeLogoID desc limit 1", sUserInfo.AccountID, barcode);
        }

        /// <summary>
        /// 按条码与检验时间段查本账套的半成品检验（含缺陷数），新的在前
        /// </summary>
        public static DataSet GetSemiCheck(SemiCheckEntity entity, SUserInfo sUserInfo)
        {
            // "coalesce(?, '') = ''" treats a null and an empty barcode alike, as no filter. The
            // barcode and both times are passed twice each.
            return DbHelper.GetDataSet(WithNames(CheckSemiSelect + "s.AccountID = ? and (coalesce(?, '') = '' or s.BarCode = ?) and (? is null or s.CreateTime >= ?) " +
                "and (? is null or s.CreateTime <= ?)") + " order by x.SemiCheckID desc", sUserInfo.AccountID, entity.BarCode, entity.BarCode,
                entity.StartTime, entity.StartTime, entity.EndTime, entity.EndTime);
        }

        /// <summary>
        /// 半成品检验的缺陷：缺陷、位置、责任工序、责任人与工号
        /// </summary>
        public static DataSet GetSemiCheckDefect(int semiCheckID)
        {
            // Every lookup is left-joined, so a defect row is kept even if its references are
            // missing.
            return DbHelper.GetDataSet("select x.*, d.DefectCode, d.DefectName, dp.DefectPositionName, p.ProcedureName DefectProcedureName, u.UserCode DefectUserCode, " +
                "st.StaffCode DefectStaffCode, st.StaffName DefectStaffName from TP_PM_SemiCheckDefect x left join TP_MST_SemiCheckDefect d on d.SemiCheckDefectID = x.SemiCheckDefectID " +
                "left join TP_MST_ScDefectPosition dp on dp.ScDefectPositionID = x.ScDefectPositionID left join TP_MST_Procedure p on p.ProcedureID = x.DefectProcedureID " +
                "left join TP_MST_User u on u.UserID = x.DefectUserID left join TP_HR_Staff st on st.StaffID = x.DefectStaffID where x.SemiCheckID = ? order by x.SCDefectID", semiCheckID);
        }

        /// <summary>
        /// 半成品检验功能的状态：系统参数 S_PM_SemiCheck 的值，未设时为 0
        /// </summary>
        public static int GetSemiCheckStatusFuntion(SUserInfo sUserInfo)
        {
            int status;
            // A missing setting gives "" after concatenation, and TryParse then leaves status 0,
            // as it also does for non-numeric values.
            int.TryParse(DbHelper.ExecuteScalar("select SettingValue from TP_MST_SystemSetting where AccountID = ? and SettingCode = 'S_PM_SemiCheck'",
                sUserInfo.AccountID) + "", out status);
            return status;
        }

        // 条码的在产品行与其最新的有效检验（Result 为其 ID，无为 0）；kind（1 检验、2 复检、0 撤销）不可时为拒绝的结果
        internal static ServiceResultEntity CheckSemi(string barcode, SUserInfo u, int kind)
        {
            // The left join picks the newest valid check with max(SemiCheckID), so the
            // in-production row comes back even when it was never checked.
            DataSet ds = DbHelper.GetDataSet(WithNames("select i.BarCode, i.GoodsID, i.ProcedureID, i.ProductionDataID, s.SemiCheckID, s.SemiCheckType, s.SemiCheckValue " +
                "from TP_PM_InProduction i left join TP_PM_SemiCheck s on s.SemiCheckID = (select max(SemiCheckID) from TP_PM_SemiCheck " +
                "where AccountID = i.AccountID and BarCode = i.BarCode and ValueFlag = 1) where i.AccountID = ? and i.BarCode = ?"), u.AccountID, barcode);
            // No in-production row in this account: -1 for every kind.
            if (ds.Tables[0].Rows.Count == 0)
                return CheckFail(-1, barcode);
            object id = ds.Tables[0].Rows[0]["SemiCheckID"];
            // A first check (kind 1) is refused when a valid check already exists (-2).
            if (kind == 1 && id != DBNull.Value)
                return CheckFail(-2, barcode);
            // A recheck (2) or a cancel (0) needs an existing valid check (-3).
            if (kind != 1 && id == DBNull.Value)
                return CheckFail(-3, barcode);
            // A recheck is refused when the latest check has SemiCheckValue 1 (-4). Any other
            // value lets it through.
            if (kind == 2 && Convert.ToInt32(ds.Tables[0].Rows[0]["SemiCheckValue"]) == 1)
                return CheckFail(-4, barcode);
            // Result is 0 only for a first check. Otherwise it is the latest check's ID, which
            // CancelSemiCheckBarcode uses as the row to invalidate.
            return new ServiceResultEntity { Result = id == DBNull.Value ? 0 : Convert.ToInt32(id), Data = ds };
        }

        /// <summary>
        /// 检验扫码：须为在产品且未检验；Data 为在产品行
        /// </summary>
        public static ServiceResultEntity SemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            // Kind 1: the barcode must be in production with no valid check.
            return CheckSemi(barcode, sUserInfo, 1);
        }

        /// <summary>
        /// 半成品检验及其商品、工序、检验人、缺陷数
        /// </summary>
        public static DataSet GetSemiCheckByID(int semiCheckID)
        {
            // CheckSemiSelect needs the ID condition to complete its where clause.
            return DbHelper.GetDataSet(WithNames(CheckSemiSelect + "s.SemiCheckID = ?"), semiCheckID);
        }

        /// <summary>
        /// 条码经过的工序（有效生产数据）及其作业人，供选责任工序
        /// </summary>
        public static DataSet GetSemiCheckPassProcedure(string barcode)
        {
            // Ordered by ProductionDataID, so procedures appear in the order the barcode passed
            // them. No account filter.
            return DbHelper.GetDataSet("select d.ProductionDataID, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.UserID, u.UserCode, u.UserName, d.CreateTime " +
                "from TP_PM_ProductionData d join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID left join TP_MST_User u on u.UserID = d.UserID " +
                "where d.BarCode = ? and d.ValueFlag = 1 order by d.ProductionDataID", barcode);
        }

        /// <summary>
        /// 作业人 userid 对应的本账套有效员工（责任工号）及其工种
        /// </summary>
        public static DataSet GetSemiCheckDefectStaffByUserID(SUserInfo sUserInfo, int userid)
        {
            // Uses the fixed user-staff link, not the deployment table that StationDutyStaff
            // reads.
            return DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.JobsID, j.JobsName from TP_MST_UserStaff us join TP_HR_Staff s on s.StaffID = us.StaffID " +
                "left join TP_MST_Jobs j on j.JobsID = s.JobsID where us.UserID = ? and s.AccountID = ? and s.ValueFlag = 1 order by s.StaffCode", userid, sUserInfo.AccountID);
        }

        /// <summary>
        /// 复检扫码：须为在产品且最新的检验不合格；Result 为该检验 ID
        /// </summary>
        public static ServiceResultEntity ReSemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            // Kind 2: refused when the latest check has SemiCheckValue 1.
            return CheckSemi(barcode, sUserInfo, 2);
        }

        /// <summary>
        /// 撤销条码最新的有效检验（其前一次检验重为最新）；Result 为撤销的检验 ID
        /// </summary>
        public static ServiceResultEntity CancelSemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            // Kind 0 requires a valid check to exist. Its ID comes back in Result.
            ServiceResultEntity result = CheckSemi(barcode, sUserInfo, 0);
            // Refusals from CheckFail carry NoResult, so the update runs only after a passing
            // check. Setting ValueFlag 0 makes max(SemiCheckID) in CheckSemi fall back to the
            // previous valid check.
            if (result.Status == Constant.ServiceResultStatus.Success)
                DbHelper.ExecuteNonQuery("update TP_PM_SemiCheck set ValueFlag = 0 where SemiCheckID = ?", result.Result);
            return result;
        }

        /// <summary>
        /// 按订单号（包含）与完结标识查本账套的订单，含已交接成品数
        /// </summary>
        public static DataSet GetOrderList(OrderEntity order, SUserInfo sUserInfo)
        {
            // The order number matches by substring, and a null or empty one lists all orders.
            // HandoverNum counts finished-product rows carrying this OrderID.
            return DbHelper.GetDataSet("select o.*, u.UserCode, u.UserName, (select count(*) from TP_PM_FinishedProduct where OrderID = o.OrderID) HandoverNum " +
                "from TP_PM_Order o left join TP_MST_User u on u.UserID = o.CreateUserID where o.AccountID = ? and (coalesce(?, '') = '' or o.OrderNo like concat('%', ?, '%')) " +
                "and (? is null or o.OrderFlag = ?) order by o.OrderID desc", sUserInfo.AccountID, order.OrderNo, order.OrderNo, order.OrderFlag, order.OrderFlag);
        }

        /// <summary>
        /// 已交接的成品（按条码、商品编码、订单、交接时间段），新交接的在前
        /// </summary>
        public static DataSet GetFinishedHandover(SearchFinishedProductEntity entity, SUserInfo sUserInfo)
        {
            // FinishedSql's first "?" is the account. The rest follow in pairs for "? is null or"
            // and "coalesce(?, '') = ''". Barcode and goods code match exactly.
            return DbHelper.GetDataSet(FinishedSql("f.HandoverFlag = 1 and (coalesce(?, '') = '' or f.BarCode = ?) and (coalesce(?, '') = '' or g.GoodsCode = ?) " +
                "and (? is null or f.OrderID = ?) and (? is null or f.HandoverTime >= ?) and (? is null or f.HandoverTime <= ?) order by f.HandoverTime desc"),
                sUserInfo.AccountID, entity.BarCode, entity.BarCode, entity.GoodsCode, entity.GoodsCode, entity.OrderID, entity.OrderID,
                entity.BeginDate, entity.BeginDate, entity.EndDate, entity.EndDate);
        }

        /// <summary>
        /// 成品交接扫码。handoverFlag 1：须已交接（取消、改订单用）；0（电脑端）与 2：须未交接。
        /// 通过时 Result 为成品 ID，Data 为成品行；否则 Result 为负的原因码
        /// </summary>
        public static ServiceResultEntity FinishedHandoverBarcode(string barcode, SUserInfo sUserInfo, int handoverFlag)
        {
            // Looks the barcode up among this account's finished products only.
            DataSet ds = DbHelper.GetDataSet(FinishedSql("f.BarCode = ?"), sUserInfo.AccountID, barcode);
            if (ds.Tables[0].Rows.Count == 0)
                return CheckFail(-5, barcode);
            DataRow row = ds.Tables[0].Rows[0];
            bool handed = Convert.ToInt32(row["HandoverFlag"]) == 1;
            // The required state is "handed over" only when handoverFlag is 1. For example, flag 1
            // on an item not handed over gives -7, and flag 0 or 2 on an item already handed over
            // gives -6.
            if (handed != (handoverFlag == 1))
                return CheckFail(handed ? -6 : -7, barcode);
            // Result carries the FinishedProductID on success. On refusal it carries the negative
            // code from CheckFail.
            return new ServiceResultEntity { Result = Convert.ToInt32(row["FinishedProductID"]), Data = ds };
        }

        /// <summary>
        /// 取消交接前的检查：须为已交接的成品
        /// </summary>
        public static ServiceResultEntity CancelFinishedHandoverBarcode(string barcode, SUserInfo sUserInfo)
        {
            // Flag 1 requires the item to be already handed over.
            return FinishedHandoverBarcode(barcode, sUserInfo, 1);
        }
    }
}
