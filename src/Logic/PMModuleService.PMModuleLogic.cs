/*
 * Serves the production-management screens by running MySQL statements through DbHelper with
 * positional ? values and wrapping the outcome in a ServiceResultEntity. Shared SQL fragments for
 * grouting detail, plates, count sheets, scraps, suspensions and work in progress carry an account
 * placeholder, so callers pass the account ID as the first value and append their conditions.
 * Dynamic searches go through Where and Find, which wrap a fragment as a derived table and add
 * filters only for listed columns. Multi-table writes run inside DbHelper.InTransaction, and many
 * checks are folded into conditional updates or insert-selects whose affected-row count decides
 * success. Done, Found, Fail and Refused turn those counts and result sets into status codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.PMModuleService
{
    /// <summary>
    /// 生产管理新画面（PMModuleServiceNew）：玻璃板、部品注浆、生坯上线、生产信息、生坯盘点、在检条码、装车设置、注浆报损、挂起、QA抽检。
    /// 请求的参数在 Properties 中（键不分大小写）；失败时 Status 为 NoResult，OtherStatus -1 为数据不存在或状态不符，-2 为已审核
    /// </summary>
    public static class PMModuleLogic
    {
        // 注浆日报明细（一件一行）及其日报、成型线、产品
        private const string DetailSql = "select d.GroutingDailyDetailID, d.GroutingDailyID, d.GroutingLineDetailID, d.GroutingMouldCode, d.MouldCode, d.GoodsID, g.GoodsCode, " +
            "g.GoodsName, d.BarCode, d.GroutingUserID, d.GroutingUserCode, d.GroutingNum, d.GroutingFlag, d.DeliverFlag, d.ScrapFlag, d.ScrapType, d.ScrapDate, h.GroutingDate, " +
            "h.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, l.GMouldTypeID from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
            "join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID left join TP_MST_Goods g on g.GoodsID = d.GoodsID where h.AccountID = ?";

        /// <summary>
        /// Plate records with goods and the names of the users who put each plate on and took it
        /// off, through two joins on the user table. It ends in the account filter, so callers
        /// append conditions with "and" and pass the account ID first. OffTime is null while a
        /// plate is still on.
        /// </summary>
        private const string PlateSql = "select p.GlassPlateID, p.GlassPlateCode, p.GoodsID, g.GoodsCode, g.GoodsName, p.OnUserID, a.UserName as OnUserName, p.OnTime, " +
            "p.OffUserID, b.UserName as OffUserName, p.OffTime, p.Remarks from TP_PM_GlassPlate p left join TP_MST_Goods g on g.GoodsID = p.GoodsID " +
            "left join TP_MST_User a on a.UserID = p.OnUserID left join TP_MST_User b on b.UserID = p.OffUserID where p.AccountID = ?";

        // 盘点单及其生坯数、已盘数
        private const string GbSql = "select c.*, (select count(*) from TP_PM_GBCheckedDetail k where k.CheckedID = c.CheckedID) as GBCount, " +
            "(select sum(CheckedFlag) from TP_PM_GBCheckedDetail k where k.CheckedID = c.CheckedID) as CheckedCount from TP_PM_GBChecked c where c.AccountID = ?";

        /// <summary>
        /// Count-sheet lines joined to the grouting detail subquery. Its only placeholder is the
        /// account filter inside that subquery, so the account ID is the first value. Callers add
        /// their own "where".
        /// </summary>
        private const string GbDetailSql = "select k.CheckedID, k.CheckedFlag, k.CheckedUserID, u.UserName as CheckedUserName, k.CheckedTime, t.* from TP_PM_GBCheckedDetail k " +
            "join (" + DetailSql + ") t on t.GroutingDailyDetailID = k.GroutingDailyDetailID left join TP_MST_User u on u.UserID = k.CheckedUserID";

        /// <summary>
        /// Only valid (ValueFlag 1) scrap records, with grouting, reason and auditor data; reversed
        /// records have ValueFlag 0 and drop out. The account placeholder sits inside the embedded
        /// DetailSql.
        /// </summary>
        private const string ScrapSql = "select s.*, t.GoodsID, t.GoodsCode, t.GoodsName, t.GroutingDate, t.GroutingLineID, t.GroutingLineCode, t.GroutingLineName, " +
            "t.GroutingMouldCode, t.MouldCode, t.GroutingUserCode, r.ScrapReasonName, a.UserName as AuditUserName from TP_PM_GroutingScrapProduct s join (" + DetailSql +
            ") t on t.GroutingDailyDetailID = s.GroutingDailyDetailID left join TP_MST_ScrapReason r on r.ScrapRreasonID = s.ScrapRreasonID " +
            "left join TP_MST_User a on a.UserID = s.AuditUserID where s.ValueFlag = 1";

        /// <summary>
        /// Set clause that returns a grouting detail aliased d to not scrapped. It is used after a
        /// rejected audit and on reversal.
        /// </summary>
        private const string UnScrap = " set d.ScrapFlag = '0', d.ScrapType = null, d.ScrapDate = null";

        /// <summary>
        /// Suspensions joined to their grouting detail. Like GbDetailSql, it has no outer where and
        /// takes the account ID first.
        /// </summary>
        private const string SuspendSql = "select s.GroutingDailyDetailID, t.BarCode, t.GoodsCode, t.GoodsName, s.SuspendProcedureID, p.ProcedureCode, p.ProcedureName, s.Remarks, " +
            "s.CreateUserID, u.UserName as CreateUserName, s.CreateTime from TP_PM_ProductSuspend s join (" + DetailSql + ") t on t.GroutingDailyDetailID = s.GroutingDailyDetailID " +
            "left join TP_MST_Procedure p on p.ProcedureID = s.SuspendProcedureID left join TP_MST_User u on u.UserID = s.CreateUserID";

        // 在产品及其产品、完成工序
        private const string WipSql = "select i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureCode, p.ProcedureName, {0} from TP_PM_InProduction i " +
            "left join TP_MST_Goods g on g.GoodsID = i.GoodsID left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID where i.AccountID = ?";

        // 属性值（键不分大小写）；没有或为空串时 null
        private static object P(IDictionary<string, object> properties, string key)
        {
            // A missing key yields the default pair, whose Value is null. If several keys differ
            // only in case, the first one in enumeration order wins.
            object value = properties.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
            // Null and empty strings both come back as null, so callers can apply ?? defaults and
            // the SQL can test "? is null". Whitespace-only text is kept.
            return value + "" == "" ? null : value;
        }

        /// <summary>
        /// Reads the request's Properties with the same case-insensitive lookup.
        /// </summary>
        private static object P(ClientRequestEntity cre, string key) => P(cre.Properties, key);

        /// <summary>
        /// A missing or empty value becomes 0, which matches no ID. Non-numeric text makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private static int Id(ClientRequestEntity cre, string key) => Convert.ToInt32(P(cre, key) ?? 0);

        // 逗号分隔的ID、条码
        private static string List(object ids) => (ids + "").Replace(" ", "");

        // 行中的值；没有此列、为空时 null
        private static object Col(DataRow row, string column)
            => row.Table.Columns.Contains(column) && row[column] + "" != "" ? row[column] : null;

        /// <summary>
        /// Runs the query with the positional values and returns its DataSet in Data; the other
        /// fields keep their defaults.
        /// </summary>
        private static ServiceResultEntity Data(string sql, params object[] values) => new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };

        /// <summary>
        /// Failures built here carry NoResult. otherStatus separates not found or wrong state (-1)
        /// from already approved (-2).
        /// </summary>
        private static ServiceResultEntity Fail(int otherStatus, string message)
            => new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = otherStatus, Message = message };

        // 改到了行时成功（Result 为行数），否则 -1
        private static ServiceResultEntity Done(int rows, string message) => rows > 0 ? new ServiceResultEntity { Result = rows } : Fail(-1, message);

        // 查到了行时成功，否则 -1
        private static ServiceResultEntity Found(ServiceResultEntity result, string message) => result.Data.Tables[0].Rows.Count > 0 ? result : Fail(-1, message);

        // 查询条件对象的属性名与值
        private static Dictionary<string, object> Props(object se) => se.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(se, null));

        // 按 filters 中有值、名（去掉结尾的 Begin/Start/End）在 cols 中的项筛选 sql 的结果：Begin/Start 为起、End 为止（含当天），名称按包含，其余相等
        private static string Where(string sql, string cols, IDictionary<string, object> filters, List<object> values)
        {
            // Wrapping the query as derived table t lets filters use its output aliases, such as
            // OnUserName. It also keeps the inner placeholders ahead of the ones added below, so
            // values must already hold those inner values.
            sql = "select * from (" + sql + ") t where 1 = 1";
            // Each condition and its value are added in the same iteration, so placeholders and
            // values stay aligned whatever the dictionary order.
            foreach (KeyValuePair<string, object> f in filters)
            {
                // Strips a trailing Begin, Start or End to find the column: OnTimeBegin and
                // OnTimeEnd both give OnTime.
                string col = Regex.Replace(f.Key, "(Begin|Start|End)$", "", RegexOptions.IgnoreCase);
                // Empty values and columns outside the list are skipped. Wrapping both sides in
                // commas stops partial matches, so a key Goods does not match GoodsID.
                if (f.Value + "" == "" || ("," + cols + ",").IndexOf("," + col + ",", StringComparison.OrdinalIgnoreCase) < 0)
                    continue;
                // A shortened key is a range bound. An End value D becomes t.OnTime < D + interval
                // 1 day, which keeps all of day D; Begin and Start become >=. Otherwise, names
                // ending in Name match by substring and other columns by equality.
                sql += " and t." + col + (col.Length < f.Key.Length ? (f.Key.EndsWith("End", StringComparison.OrdinalIgnoreCase) ? " < ? + interval 1 day" : " >= ?")
                    : col.EndsWith("Name", StringComparison.OrdinalIgnoreCase) ? " like concat('%', ?, '%')" : " = ?");
                values.Add(f.Value);
            }
            return sql;
        }

        /// <summary>
        /// Filtered query plus an order clause; values are the placeholders of sql itself, normally
        /// just the account ID.
        /// </summary>
        private static ServiceResultEntity Find(string sql, string cols, IDictionary<string, object> filters, string order, params object[] values)
        {
            // Copied so the filter values are appended after the base ones without changing the
            // caller's array.
            List<object> all = new List<object>(values);
            // order is appended after the wrapper, so it must name the derived-table columns with
            // t.
            return Data(Where(sql, cols, filters, all) + " order by " + order, all.ToArray());
        }

        // ===== FPM0101 饼干上下玻璃板 =====
        /// <summary>FPM0101 初始数据：仍在玻璃板上（未下板）的记录</summary>
        public static ServiceResultEntity GetFPM0101IData(SUserInfo sUserInfo)
            => Data(PlateSql + " and p.OffTime is null order by p.OnTime", sUserInfo.AccountID);

        /// <summary>FPM0101 查询：按条件对象中与结果列同名的属性（如 GoodsCode、OnTimeBegin/End），期间 BeginDate/EndDate 为上板时间</summary>
        public static ServiceResultEntity GetFPM0101SData(SUserInfo sUserInfo, FPM0101_SE se)
            => Find(PlateSql, "GlassPlateID,GlassPlateCode,GoodsID,GoodsCode,GoodsName,OnUserID,OnTime,OffUserID,OffTime",
                Props(se).ToDictionary(p => Regex.Replace(p.Key, "^(Begin|End)Date$", "OnTime$1"), p => p.Value), "t.OnTime desc", sUserInfo.AccountID);

        /// <summary>FPM0101 按逗号分隔的 GlassPlateID 查</summary>
        public static ServiceResultEntity GetFPM0101SData(SUserInfo sUserInfo, string ids)
            => Data(PlateSql + " and find_in_set(p.GlassPlateID, ?) order by p.OnTime desc", sUserInfo.AccountID, List(ids));

        // ===== FPM0102-0105 部品注浆 =====
        /// <summary>FPM0102 某日（默认今天）的有效成型线（逗号分隔的ID，空为全部）及其当日日报、已注浆数</summary>
        public static ServiceResultEntity GetFPM0102_GroutingLine(SUserInfo sUserInfo, DateTime? groutingDate, string groutingIDs)
        {
            // Spaces are stripped so find_in_set sees bare IDs. An empty list satisfies ? = '' and
            // returns every valid line. The list is passed twice because the SQL tests it twice.
            string ids = List(groutingIDs);
            // The daily is joined on line and date, so a line appears once per daily it has that
            // day, or with null daily fields when it has none. GroutingNum sums only grouted
            // details and is null when there are none. The values follow placeholder order: date,
            // account, list, list.
            return Data("select l.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, l.GMouldTypeID, h.GroutingDailyID, h.GroutingDate, (select sum(GroutingNum) " +
                "from TP_PM_GroutingDailyDetail d where d.GroutingDailyID = h.GroutingDailyID and d.GroutingFlag = '1') as GroutingNum from TP_PC_GroutingLine l " +
                "left join TP_PM_GroutingDaily h on h.GroutingLineID = l.GroutingLineID and h.GroutingDate = ? where l.AccountID = ? and l.ValueFlag = 1 " +
                "and (? = '' or find_in_set(l.GroutingLineID, ?)) order by l.GroutingLineCode, h.GroutingDailyID", (groutingDate ?? DateTime.Today).Date, sUserInfo.AccountID, ids, ids);
        }

        /// <summary>FPM0102 录入：日报 groutingDailyID 及其线（表0），线上各模位与本日报在该模位的明细（表1）</summary>
        public static ServiceResultEntity GetFPM0102IData(SUserInfo sUserInfo, int groutingDailyID)
            => Data("select h.*, l.GroutingLineCode, l.GroutingLineName from TP_PM_GroutingDaily h join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID " +
                "where h.AccountID = ? and h.GroutingDailyID = ?; select p.GroutingLineDetailID, p.GroutingMouldCode, p.MouldCode, p.GoodsID as LineGoodsID, d.GroutingDailyDetailID, " +
                "d.GoodsID, d.GroutingUserCode, d.GroutingNum from TP_PM_GroutingDaily h join TP_PC_GroutingLineDetail p on p.GroutingLineID = h.GroutingLineID " +
                "left join TP_PM_GroutingDailyDetail d on d.GroutingDailyID = h.GroutingDailyID and d.GroutingLineDetailID = p.GroutingLineDetailID " +
                "where h.AccountID = ? and h.GroutingDailyID = ? order by p.GroutingMouldCode", sUserInfo.AccountID, groutingDailyID, sUserInfo.AccountID, groutingDailyID);

        /// <summary>FPM0104 部品注浆明细查询（已注浆的）</summary>
        public static ServiceResultEntity GetFPM0104SData(SUserInfo sUserInfo, FPM0104_SE se)
            => Find(DetailSql + " and d.GroutingFlag = '1'", "GroutingDate,GroutingLineID,GoodsCode,GroutingUserCode", Props(se),
                "t.GroutingDate, t.GroutingLineCode, t.GroutingMouldCode", sUserInfo.AccountID);

        /// <summary>
        /// FPM0102 保存部品注浆：groutingInfo 表0 每行（模位 GroutingLineDetailID、GoodsID 默认模位的、GroutingUserCode、GroutingNum 默认 1）记一条已注浆明细，
        /// 归入模位所在线当日（默认今天）的日报（没有时新建）；不在账套中的模位不记。Result 为记下的行数
        /// </summary>
        public static ServiceResultEntity SetFPM0102Data(SUserInfo sUserInfo, DateTime? groutingDate, DataSet groutingInfo)
        {
            // The time of day is dropped so the equality match on GroutingDate finds dailies saved
            // for the same day.
            DateTime date = (groutingDate ?? DateTime.Today).Date;
            int account = sUserInfo.AccountID;
            // All rows are written inside one DbHelper transaction.
            return DbHelper.InTransaction(() =>
            {
                // Counts inserted details; skipped rows add nothing.
                int n = 0;
                foreach (DataRow row in groutingInfo.Tables[0].Rows)
                {
                    // Missing or empty cells read as null through Col.
                    object position = Col(row, "GroutingLineDetailID"), code = Col(row, "GroutingUserCode");
                    // Resolves the position's line and checks that the line belongs to this
                    // account. An unknown position, or one from another account, gives null.
                    object line = DbHelper.ExecuteScalar("select l.GroutingLineID from TP_PC_GroutingLineDetail p join TP_PC_GroutingLine l on l.GroutingLineID = p.GroutingLineID " +
                        "where l.AccountID = ? and p.GroutingLineDetailID = ?", account, position);
                    // Such rows are skipped without error, so Result can be lower than the number
                    // of rows sent.
                    if (line == null)
                        continue;
                    // Uses the lowest-ID daily for this line and date. When none exists, the
                    // insert runs and its last_insert_id becomes the daily, so a detail is never
                    // written without one.
                    object daily = DbHelper.ExecuteScalar("select GroutingDailyID from TP_PM_GroutingDaily where AccountID = ? and GroutingLineID = ? and GroutingDate = ? " +
                        "order by GroutingDailyID limit 1", account, line, date) ?? DbHelper.ExecuteScalar("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate) " +
                        "values (?, ?, ?); select last_insert_id()", account, line, date);
                    // Mould codes come from the position itself. GoodsID falls back to the
                    // position's goods, and GroutingNum falls back to 1. An unknown user code
                    // still inserts the row, with a null GroutingUserID but the code as given. The
                    // detail is stored as grouted ('1').
                    n += DbHelper.ExecuteNonQuery("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, GroutingLineDetailID, GroutingMouldCode, MouldCode, GoodsID, GroutingUserID, " +
                        "GroutingUserCode, GroutingNum, GroutingFlag) select ?, p.GroutingLineDetailID, p.GroutingMouldCode, p.MouldCode, coalesce(?, p.GoodsID), u.UserID, ?, coalesce(?, 1), '1' " +
                        "from TP_PC_GroutingLineDetail p left join TP_MST_User u on u.AccountID = ? and u.UserCode = ? where p.GroutingLineDetailID = ?",
                        daily, Col(row, "GoodsID"), code, Col(row, "GroutingNum"), account, code, position);
                }
                // Result is the number of inserted details, one per accepted input row.
                return new ServiceResultEntity { Result = n };
            });
        }

        /// <summary>FPM0105 部品注浆汇总：FPM0104 的条件，按注浆日期、成型线、产品合计注浆数</summary>
        public static ServiceResultEntity GetFPM0105SData(SUserInfo sUserInfo, FPM0104_SE se)
        {
            // Starts with the account ID because the placeholder of DetailSql comes before those
            // Where adds.
            List<object> values = new List<object> { sUserInfo.AccountID };
            // Grouping runs on the filtered derived table, so the FPM0104 filters apply to details
            // before summing. Each date, line and goods appears once with its total.
            return Data("select t.GroutingDate, t.GroutingLineID, t.GroutingLineCode, t.GroutingLineName, t.GoodsID, t.GoodsCode, t.GoodsName, sum(t.GroutingNum) as GroutingNum from (" +
                Where(DetailSql + " and d.GroutingFlag = '1'", "GroutingDate,GroutingLineID,GoodsCode,GroutingUserCode", Props(se), values) +
                ") t group by t.GroutingDate, t.GroutingLineID, t.GroutingLineCode, t.GroutingLineName, t.GoodsID, t.GoodsCode, t.GoodsName " +
                "order by t.GroutingDate, t.GroutingLineCode, t.GoodsCode", values.ToArray());
        }

        /// <summary>FPM0103 日报 groutingDailyID 的注浆明细</summary>
        public static ServiceResultEntity GetFPM0103Data(SUserInfo sUserInfo, int groutingDailyID)
            => Data(DetailSql + " and h.GroutingDailyID = ? order by d.GroutingMouldCode, d.GroutingDailyDetailID", sUserInfo.AccountID, groutingDailyID);

        /// <summary>FPM0103 修改注浆明细：groutingInfo 表0 每行按 GroutingDailyDetailID 改 GoodsID、GroutingUserCode、GroutingNum（空的不改）；已交坯、已报损的不改。Result 为改了的行数</summary>
        public static ServiceResultEntity SetFPM0103Data(SUserInfo sUserInfo, DataSet groutingInfo)
        {
            // Each row runs one update, and the affected counts are summed. The user code is the
            // first value because the join that looks it up comes before the set clause. An
            // unknown or empty code leaves the user ID and code as they were, and a null GoodsID
            // or GroutingNum keeps the stored value. Delivered or scrapped details match nothing
            // and add 0.
            return DbHelper.InTransaction(() => new ServiceResultEntity
            {
                Result = groutingInfo.Tables[0].Rows.Cast<DataRow>().Sum(row => DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h " +
                    "on h.GroutingDailyID = d.GroutingDailyID left join TP_MST_User u on u.AccountID = h.AccountID and u.UserCode = ? set d.GoodsID = coalesce(?, d.GoodsID), " +
                    "d.GroutingUserID = if(u.UserCode is null, d.GroutingUserID, u.UserID), d.GroutingUserCode = coalesce(u.UserCode, d.GroutingUserCode), " +
                    "d.GroutingNum = coalesce(?, d.GroutingNum) where h.AccountID = ? and d.GroutingDailyDetailID = ? and d.DeliverFlag = '0' and d.ScrapFlag = '0'",
                    Col(row, "GroutingUserCode"), Col(row, "GoodsID"), Col(row, "GroutingNum"), sUserInfo.AccountID, Col(row, "GroutingDailyDetailID")))
            });
        }

        // ===== FPM0201-0203 生坯/背板上线 =====
        /// <summary>FPM0202 上线记录查询</summary>
        public static ServiceResultEntity GetFPM0202SData(SUserInfo sUserInfo, FPM0202_SE se)
            => Find("select o.*, g.GoodsCode, g.GoodsName, u.UserName as CreateUserName from TP_PM_LineOn o left join TP_MST_Goods g on g.GoodsID = o.GoodsID " +
                "left join TP_MST_User u on u.UserID = o.CreateUserID where o.AccountID = ?", "CreateTime,BarCode,GoodsCode,GroutingUserCode", Props(se), "t.LineOnID desc", sUserInfo.AccountID);

        /// <summary>FPM0203 按条码查生坯（注浆明细）</summary>
        public static ServiceResultEntity GetFPM0203SData(SUserInfo sUserInfo, string barcode)
            => Data(DetailSql + " and d.BarCode = ? order by d.GroutingDailyDetailID desc", sUserInfo.AccountID, barcode);

        /// <summary>FPM0203 按条件查生坯（注浆明细）</summary>
        public static ServiceResultEntity GetFPM0203SData(SUserInfo sUserInfo, FPM0203_SE se)
            => Find(DetailSql, "GroutingDate,GroutingLineID,BarCode,GoodsCode", Props(se), "t.GroutingDate, t.GroutingLineCode, t.GroutingMouldCode", sUserInfo.AccountID);

        /// <summary>
        /// FPM0201 生坯/背板上线：条码 barcode 的注浆明细可换上新条码 newBarcode（不得已被注浆明细或在产品用过）、改成型工号 groutingUserCode、产品 goodsCode（空的不改），
        /// 在产品的条码、产品随之改，并记下上线记录。Result 为 LineOnID
        /// </summary>
        public static ServiceResultEntity SetFPM0201Data(SUserInfo sUserInfo, string barcode, string newBarcode, string remarks, string groutingUserCode, string goodsCode)
        {
            int account = sUserInfo.AccountID;
            // With no new barcode the item keeps its current one, and the uniqueness check below
            // is skipped.
            string to = string.IsNullOrEmpty(newBarcode) ? barcode : newBarcode;
            // Takes the newest detail with this barcode in the account; null when there is none.
            object detail = DbHelper.ExecuteScalar("select d.GroutingDailyDetailID from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
                "where h.AccountID = ? and d.BarCode = ? order by d.GroutingDailyDetailID desc limit 1", account, barcode);
            // 0 marks "no change" for the SQL below. A lookup that finds nothing gives null and
            // fails the call.
            object user = string.IsNullOrEmpty(groutingUserCode) ? 0 : DbHelper.ExecuteScalar("select UserID from TP_MST_User where AccountID = ? and UserCode = ?", account, groutingUserCode);
            // Same scheme for the goods code.
            object goods = string.IsNullOrEmpty(goodsCode) ? 0 : DbHelper.ExecuteScalar("select GoodsID from TP_MST_Goods where AccountID = ? and GoodsCode = ?", account, goodsCode);
            // All three lookups are checked before anything is written.
            if (detail == null || user == null || goods == null)
                return Fail(-1, "条码、成型工号或产品编码不存在");
            // A new barcode must not appear in any grouting detail or in-production row of the
            // account; a combined count above 0 rejects it.
            if (to != barcode && Convert.ToInt32(DbHelper.ExecuteScalar("select (select count(*) from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h " +
                "on h.GroutingDailyID = d.GroutingDailyID where h.AccountID = ? and d.BarCode = ?) + (select count(*) from TP_PM_InProduction where AccountID = ? and BarCode = ?)",
                account, to, account, to)) > 0)
                return Fail(-1, "新条码【" + to + "】已使用");
            // Both updates and the line-on insert run in one transaction once all checks have
            // passed.
            return DbHelper.InTransaction(() =>
            {
                // if(? = 0, ...) keeps the stored goods and user when 0 was passed. An empty user
                // code becomes null through nullif and keeps the stored code. No account test is
                // needed because detail was found within the account.
                DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail set BarCode = ?, GoodsID = if(? = 0, GoodsID, ?), GroutingUserID = if(? = 0, GroutingUserID, ?), " +
                    "GroutingUserCode = coalesce(nullif(?, ''), GroutingUserCode) where GroutingDailyDetailID = ?", to, goods, goods, user, user, groutingUserCode, detail);
                // The in-production row is matched by the old barcode and gets the new barcode and
                // goods. With no such row this updates nothing, and the call still succeeds.
                DbHelper.ExecuteNonQuery("update TP_PM_InProduction set BarCode = ?, GoodsID = if(? = 0, GoodsID, ?) where AccountID = ? and BarCode = ?", to, goods, goods, account, barcode);
                // The line-on record copies goods and user code from the detail just updated, so
                // it holds the new values. NewBarCode is nullif(to, barcode), which is null when
                // the barcode was kept. Result is the new LineOnID.
                return new ServiceResultEntity
                {
                    Result = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_LineOn (AccountID, GroutingDailyDetailID, BarCode, NewBarCode, GoodsID, GroutingUserCode, Remarks, " +
                        "CreateUserID) select ?, GroutingDailyDetailID, ?, nullif(?, ?), GoodsID, GroutingUserCode, ?, ? from TP_PM_GroutingDailyDetail where GroutingDailyDetailID = ?; " +
                        "select last_insert_id()", account, barcode, to, barcode, remarks, sUserInfo.UserID, detail))
                };
            });
        }

        // ===== 生产信息 =====
        /// <summary>生产信息查询（预留）：生产数据按 BarCode、ProcedureID、GoodsCode、UserCode、CreateTimeBegin/End、ValueFlag</summary>
        public static ServiceResultEntity GetProductionData8(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Find("select pd.ProductionDataID, pd.BarCode, pd.GoodsID, g.GoodsCode, g.GoodsName, pd.ProcedureID, p.ProcedureCode, p.ProcedureName, pd.UserID, u.UserCode, " +
                "u.UserName, pd.CreateTime, pd.ProductionType, pd.ValueFlag, pd.Remarks from TP_PM_ProductionData pd left join TP_MST_Goods g on g.GoodsID = pd.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = pd.ProcedureID left join TP_MST_User u on u.UserID = pd.UserID where pd.AccountID = ?",
                "BarCode,ProcedureID,GoodsCode,UserCode,CreateTime,ValueFlag", cre.Properties, "t.ProductionDataID", sUserInfo.AccountID);

        // ===== 生坯盘点 =====
        /// <summary>可用的生坯盘点单（查询框），CheckedName 按包含</summary>
        public static ServiceResultEntity GetGBCheckedList(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Find(GbSql + " and c.ValueFlag = 1", "CheckedName", cre.Properties, "t.CheckedID desc", sUserInfo.AccountID);

        // 盘到可用的盘点单 CheckedID 中条码（逗号分隔）的生坯，返回行数
        private static int GbCheck(SUserInfo user, ClientRequestEntity cre, object barcodes)
            => DbHelper.ExecuteNonQuery("update TP_PM_GBCheckedDetail k join TP_PM_GBChecked c on c.CheckedID = k.CheckedID join TP_PM_GroutingDailyDetail d " +
                "on d.GroutingDailyDetailID = k.GroutingDailyDetailID set k.CheckedFlag = 1, k.CheckedUserID = ?, k.CheckedTime = now() " +
                "where k.CheckedID = ? and c.AccountID = ? and c.ValueFlag = 1 and find_in_set(d.BarCode, ?)", user.UserID, Id(cre, "CheckedID"), user.AccountID, List(barcodes));

        /// <summary>盘到一件生坯：可用的盘点单 CheckedID 须含条码 Barcode</summary>
        public static ServiceResultEntity UpdateGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Done(GbCheck(sUserInfo, cre, P(cre, "Barcode")), "生坯【" + P(cre, "Barcode") + "】不在可用的盘点单中");

        /// <summary>盘点单 CheckedID（修改用）</summary>
        public static ServiceResultEntity GetGBCheckedInfoForUpdate(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Data(GbSql + " and c.CheckedID = ?", sUserInfo.AccountID, Id(cre, "CheckedID"));

        /// <summary>新建（CheckedID 为 0，明细为此时已注浆、未交坯、未报损的生坯）或修改盘点单：CheckedName、CheckedDate、Remarks。Result 为 CheckedID</summary>
        public static ServiceResultEntity SaveGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // 0 or a missing CheckedID means a new sheet.
            int id = Id(cre, "CheckedID");
            // One value array serves both statements. Its last element is the CheckedID in the
            // update's where and the CreateUserID in the insert, matching their placeholder order.
            object[] values = { P(cre, "CheckedName"), P(cre, "CheckedDate"), P(cre, "Remarks"), sUserInfo.AccountID, id > 0 ? id : sUserInfo.UserID };
            // Editing changes only the header; the sheet's items stay as they were generated.
            if (id > 0)
                return DbHelper.ExecuteNonQuery("update TP_PM_GBChecked set CheckedName = ?, CheckedDate = ?, Remarks = ? where AccountID = ? and CheckedID = ?", values) > 0
                    ? new ServiceResultEntity { Result = id } : Fail(-1, "盘点单不存在");
            // The header insert and the item list run in one transaction, so a new sheet is
            // written together with its items.
            return DbHelper.InTransaction(() =>
            {
                id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_GBChecked (CheckedName, CheckedDate, Remarks, AccountID, CreateUserID) values (?, ?, ?, ?, ?); " +
                    "select last_insert_id()", values));
                // The new sheet lists every grouted, undelivered, unscrapped item of the account
                // at this moment. Later grouting or scrapping does not change it.
                DbHelper.ExecuteNonQuery("insert into TP_PM_GBCheckedDetail (CheckedID, GroutingDailyDetailID) select ?, d.GroutingDailyDetailID from TP_PM_GroutingDailyDetail d " +
                    "join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID where h.AccountID = ? and d.GroutingFlag = '1' and d.DeliverFlag = '0' and d.ScrapFlag = '0'",
                    id, sUserInfo.AccountID);
                return new ServiceResultEntity { Result = id };
            });
        }

        /// <summary>停用盘点单 CheckedID</summary>
        public static ServiceResultEntity DisableGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Done(DbHelper.ExecuteNonQuery("update TP_PM_GBChecked set ValueFlag = 0 where AccountID = ? and CheckedID = ?", sUserInfo.AccountID, Id(cre, "CheckedID")), "盘点单不存在");

        /// <summary>盘点单查询：CheckedName 按包含、ValueFlag、CheckedDateBegin/End</summary>
        public static ServiceResultEntity GetAllGBCheckList(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Find(GbSql, "CheckedName,ValueFlag,CheckedDate", cre.Properties, "t.CheckedID desc", sUserInfo.AccountID);

        /// <summary>盘点单的生坯及盘点结果：CheckedID，可按 CheckedFlag、BarCode、GoodsCode</summary>
        public static ServiceResultEntity GetAllGBCheckDetail(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Find(GbDetailSql, "CheckedID,CheckedFlag,BarCode,GoodsCode", cre.Properties, "t.BarCode", sUserInfo.AccountID);

        /// <summary>清空可用的盘点单 CheckedID 的盘点结果；给了 Barcodes（逗号分隔）时只清这些条码</summary>
        public static ServiceResultEntity SaveClearGBChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Null when Barcodes is absent or empty, which makes "? is null" true and clears the
            // whole sheet. In that case List(null) gives an empty string for the second
            // placeholder.
            object codes = P(cre, "Barcodes");
            // Clearing resets flag, user and time. Disabled sheets and sheets of other accounts
            // match nothing and give -1.
            return Done(DbHelper.ExecuteNonQuery("update TP_PM_GBCheckedDetail k join TP_PM_GBChecked c on c.CheckedID = k.CheckedID join TP_PM_GroutingDailyDetail d " +
                "on d.GroutingDailyDetailID = k.GroutingDailyDetailID set k.CheckedFlag = 0, k.CheckedUserID = null, k.CheckedTime = null where k.CheckedID = ? and c.AccountID = ? " +
                "and c.ValueFlag = 1 and (? is null or find_in_set(d.BarCode, ?))", Id(cre, "CheckedID"), sUserInfo.AccountID, codes, List(codes)), "盘点单不存在或已停用");
        }

        /// <summary>批量盘到：可用的盘点单 CheckedID 中条码 Barcodes（逗号分隔）的生坯。Result 为盘到的件数，Data 为这些条码在盘点单中的明细</summary>
        public static ServiceResultEntity GBCheckBarcodes(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Marks first, so the detail read below already shows the new CheckedFlag, user and
            // time.
            int n = GbCheck(sUserInfo, cre, P(cre, "Barcodes"));
            // The account ID comes first for the placeholder inside GbDetailSql. Barcodes not on
            // the sheet are absent from Data.
            ServiceResultEntity result = Data(GbDetailSql + " where k.CheckedID = ? and find_in_set(t.BarCode, ?)", sUserInfo.AccountID, Id(cre, "CheckedID"), List(P(cre, "Barcodes")));
            // Result is the update count from GbCheck.
            result.Result = n;
            return result;
        }

        // ===== 在检 =====
        /// <summary>在检批量查条码：Barcodes（逗号分隔）逐个查在产品；InFlag 1 为在产且（给了 ProcedureIDS 时）完成工序在其中，0 为否（不在产的只有 BarCode）</summary>
        public static ServiceResultEntity CheckBarcodes(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Spaces are removed from both lists. An empty procedure list accepts every procedure.
            string codes = List(P(cre, "Barcodes")), pids = List(P(cre, "ProcedureIDS"));
            // The InFlag expression sits in the select list, ahead of the account filter, so its
            // two values come before the account ID and the barcodes.
            ServiceResultEntity result = Data(string.Format(WipSql, "if(? = '' or find_in_set(i.ProcedureID, ?), 1, 0) as InFlag") + " and find_in_set(i.BarCode, ?)",
                pids, pids, sUserInfo.AccountID, codes);
            // Added rows go into the same first table, beside the rows the query found.
            DataTable table = result.Data.Tables[0];
            // Splits on commas and skips the empty entries from doubled commas. A barcode absent
            // from the result gets a row with only BarCode and InFlag 0. For example, "A,B,,A"
            // with only A in production gives A from the query plus one added row for B.
            foreach (string code in codes.Split(','))
                if (code != "" && !table.Rows.Cast<DataRow>().Any(r => code.Equals(r["BarCode"])))
                {
                    DataRow row = table.NewRow();
                    row["BarCode"] = code;
                    row["InFlag"] = 0;
                    table.Rows.Add(row);
                }
            return result;
        }

        // ===== 装车 =====
        /// <summary>装车设置：系统参数 S_PM_011～S_PM_013（列 settingcode、settingvalue）；Result 为产品 GoodsID 的每板件数 PlatelitNum（未设为 0）</summary>
        public static ServiceResultEntity GetFinishedLoadingCarSetting(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Only settings that exist for the account are returned, in code order; a missing
            // setting simply has no row.
            ServiceResultEntity result = Data("select SettingCode as settingcode, SettingValue as settingvalue from TP_MST_SystemSetting where AccountID = ? " +
                "and SettingCode in ('S_PM_011', 'S_PM_012', 'S_PM_013') order by SettingCode", sUserInfo.AccountID);
            // No matching goods row, or a missing GoodsID, makes ExecuteScalar return null, which
            // becomes 0.
            result.Result = Convert.ToInt32(DbHelper.ExecuteScalar("select PlatelitNum from TP_MST_Goods where AccountID = ? and GoodsID = ?", sUserInfo.AccountID, P(cre, "GoodsID")) ?? 0);
            return result;
        }

        // ===== 注浆报损 =====
        /// <summary>条码 BarCode 的注浆明细（含 GroutingFlag、DeliverFlag、ScrapFlag 文本标志），最近的在前</summary>
        public static ServiceResultEntity GetGroutingDailyDetail(ClientRequestEntity cre, SUserInfo sUserInfo)
            => Data(DetailSql + " and d.BarCode = ? order by d.GroutingDailyDetailID desc", sUserInfo.AccountID, P(cre, "BarCode"));

        /// <summary>有效（未撤销）的注浆报损，按 BarCode、AuditStatus、ScrapDateBegin/End、GroutingLineID、GoodsCode、ScrapRreasonID</summary>
        public static ServiceResultEntity GetGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
            => Find(ScrapSql, "GroutingScrapProductID,BarCode,AuditStatus,ScrapDate,GroutingLineID,GoodsCode,ScrapRreasonID", cre.Properties, "t.GroutingScrapProductID desc",
                sUserInfo.AccountID);

        /// <summary>
        /// 注浆报损：明细 GroutingDailyDetailID 须已注浆、未交坯、未报损，记为报损（ScrapType，ScrapDate 默认现在），记下 ScrapRreasonID、ResponUserID、ResponUserCode、
        /// Remarks、AuditStatus（默认 0）及 Data 表0 各行的责任员工 StaffID。Result 为 GroutingScrapProductID
        /// </summary>
        public static ServiceResultEntity SaveGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // The default time is taken once here and written to the detail; the scrap record then
            // copies it from the detail.
            object detail = P(cre, "GroutingDailyDetailID"), date = P(cre, "ScrapDate") ?? DateTime.Now;
            // The detail update, the record insert and the staff rows run in one transaction.
            return DbHelper.InTransaction(() =>
            {
                // The conditional update is both the state check and the change. It matches only a
                // grouted, undelivered, unscrapped detail of the account, and 0 rows ends the call
                // with -1 before any record is written.
                if (DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID set d.ScrapFlag = '1', " +
                    "d.ScrapType = ?, d.ScrapDate = ? where h.AccountID = ? and d.GroutingDailyDetailID = ? and d.GroutingFlag = '1' and d.DeliverFlag = '0' and d.ScrapFlag = '0'",
                    P(cre, "ScrapType"), date, sUserInfo.AccountID, detail) == 0)
                    return Fail(-1, "该产品未注浆、已交坯或已报损");
                // BarCode, ScrapType and ScrapDate are copied from the detail just updated, so the
                // record matches it. AuditStatus defaults to 0, the pending state that audit and
                // reversal look for.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_GroutingScrapProduct (AccountID, GroutingDailyDetailID, BarCode, ScrapType, ScrapDate, ScrapRreasonID, " +
                    "ResponUserID, ResponUserCode, Remarks, AuditStatus, CreateUserID) select ?, GroutingDailyDetailID, BarCode, ScrapType, ScrapDate, ?, ?, ?, ?, ?, ? " +
                    "from TP_PM_GroutingDailyDetail where GroutingDailyDetailID = ?; select last_insert_id()", sUserInfo.AccountID, P(cre, "ScrapRreasonID"), P(cre, "ResponUserID"),
                    P(cre, "ResponUserCode"), P(cre, "Remarks"), P(cre, "AuditStatus") ?? 0, sUserInfo.UserID, detail));
                // Responsible staff come from the request's first Data table. Rows without StaffID
                // are skipped, and insert ignore turns rows MySQL would reject into warnings
                // instead of errors.
                if (cre.Data != null && cre.Data.Tables.Count > 0)
                    foreach (DataRow row in cre.Data.Tables[0].Rows)
                        if (Col(row, "StaffID") != null)
                            DbHelper.ExecuteNonQuery("insert ignore into TP_PM_GroutingScrapResponsible (GroutingScrapProductID, StaffID) values (?, ?)", id, row["StaffID"]);
                return new ServiceResultEntity { Result = id };
            });
        }

        /// <summary>审核注浆报损：GroutingScrapProductID（逗号分隔）中待审的记为 AuditStatus（1 通过、2 不通过），不通过的明细恢复为未报损。Result 为审核的件数</summary>
        public static ServiceResultEntity AuditGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Spaces are removed so find_in_set matches each listed ID.
            string ids = List(P(cre, "GroutingScrapProductID"));
            object status = P(cre, "AuditStatus");
            return DbHelper.InTransaction(() =>
            {
                // Rejected details are reverted first because this join selects only scraps still
                // at AuditStatus 0; after the status update below they would no longer match. A
                // null status converts to 0 and skips this step.
                if (Convert.ToInt32(status) == (int)Constant.AuditStatus.Rejected)
                    DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail d join TP_PM_GroutingScrapProduct s on s.GroutingDailyDetailID = d.GroutingDailyDetailID" + UnScrap +
                        " where s.AccountID = ? and find_in_set(s.GroutingScrapProductID, ?) and s.ValueFlag = 1 and s.AuditStatus = 0", sUserInfo.AccountID, ids);
                // Only valid, pending records of the account are updated, so IDs already audited
                // or reversed are ignored. If none are left, the result is -1.
                return Done(DbHelper.ExecuteNonQuery("update TP_PM_GroutingScrapProduct set AuditStatus = ?, AuditUserID = ?, AuditTime = now() where AccountID = ? " +
                    "and find_in_set(GroutingScrapProductID, ?) and ValueFlag = 1 and AuditStatus = 0", status, sUserInfo.UserID, sUserInfo.AccountID, ids), "没有待审核的报损");
            });
        }

        /// <summary>撤销条码 BarCode 最近一次有效的注浆报损，明细恢复为未报损；审核通过的不能撤销（-2）。Result 为 GroutingScrapProductID</summary>
        public static ServiceResultEntity ReverseGroutingScrapProduct(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Reading, checking and both updates run in one transaction.
            return DbHelper.InTransaction(() =>
            {
                // Takes the newest valid record for the barcode that was not rejected; rejected
                // ones already had their detail reverted by the audit.
                DataTable scrap = DbHelper.GetDataSet("select GroutingScrapProductID, GroutingDailyDetailID, AuditStatus from TP_PM_GroutingScrapProduct where AccountID = ? " +
                    "and BarCode = ? and ValueFlag = 1 and AuditStatus <> 2 order by GroutingScrapProductID desc limit 1", sUserInfo.AccountID, P(cre, "BarCode")).Tables[0];
                if (scrap.Rows.Count == 0)
                    return Fail(-1, "该产品没有可撤销的报损");
                DataRow s = scrap.Rows[0];
                // An approved scrap stays in place, and -2 tells the caller why.
                if (Convert.ToInt32(s["AuditStatus"]) == (int)Constant.AuditStatus.Approved)
                    return Fail(-2, "报损已审核通过，不能撤销");
                // s[0] and s[1] are GroutingScrapProductID and GroutingDailyDetailID, by their
                // position in the select above.
                DbHelper.ExecuteNonQuery("update TP_PM_GroutingScrapProduct set ValueFlag = 0, ReverseUserID = ?, ReverseTime = now() where GroutingScrapProductID = ?",
                    sUserInfo.UserID, s[0]);
                // Returns the detail to not scrapped, so it can be scrapped again or listed on a
                // new count sheet.
                DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail d" + UnScrap + " where d.GroutingDailyDetailID = ?", s[1]);
                return new ServiceResultEntity { Result = s[0] };
            });
        }

        /// <summary>记下注浆报损 GroutingScrapProductID（逗号分隔）的报损科目 ScrapKm。Result 为行数</summary>
        public static ServiceResultEntity SaveScrapKm(ClientRequestEntity cre, SUserInfo sUserInfo)
            => Done(DbHelper.ExecuteNonQuery("update TP_PM_GroutingScrapProduct set ScrapKm = ? where AccountID = ? and find_in_set(GroutingScrapProductID, ?)",
                P(cre, "ScrapKm"), sUserInfo.AccountID, List(P(cre, "GroutingScrapProductID"))), "报损记录不存在");

        // ===== 产品挂起 =====
        /// <summary>挂起记录查询：BarCode、GoodsCode、SuspendProcedureID、CreateTimeBegin/End</summary>
        public static ServiceResultEntity GetAllSuspendProduct(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Find(SuspendSql, "BarCode,GoodsCode,SuspendProcedureID,CreateTime", cre.Properties, "t.CreateTime desc", sUserInfo.AccountID);

        /// <summary>可挂起的工序：账套中有效的工序</summary>
        public static ServiceResultEntity GetSuspendProcedure(SUserInfo sUserInfo)
            => Data("select ProcedureID, ProcedureCode, ProcedureName from TP_MST_Procedure where AccountID = ? and ValueFlag = 1 order by DisplayNo, ProcedureCode",
                sUserInfo.AccountID);

        /// <summary>挂起前查条码：其注浆明细（GroutingDailyDetailID 等）；没有时 -1</summary>
        public static ServiceResultEntity CheckSuspendBarcode(SUserInfo sUserInfo, string barcode)
            => Found(Data(DetailSql + " and d.BarCode = ? order by d.GroutingDailyDetailID desc", sUserInfo.AccountID, barcode), "条码【" + barcode + "】没有注浆信息");

        /// <summary>条码的挂起（GroutingDailyDetailID、SuspendProcedureID 等），可撤销的</summary>
        public static ServiceResultEntity GetSuspendProduct(SUserInfo sUserInfo, string barcode)
            => Data(SuspendSql + " where t.BarCode = ? order by s.CreateTime", sUserInfo.AccountID, barcode);

        /// <summary>把注浆明细 groutingDailyDetailIDs 的每件在工序 procedureIDs 的每个挂起（已挂起的不变）。Result 为新挂起的条数</summary>
        public static ServiceResultEntity SaveSuspendProduct(SUserInfo sUserInfo, int[] procedureIDs, int[] groutingDailyDetailIDs, string remarks)
            => new ServiceResultEntity
            {
                Result = DbHelper.ExecuteNonQuery("insert ignore into TP_PM_ProductSuspend (AccountID, GroutingDailyDetailID, SuspendProcedureID, Remarks, CreateUserID) " +
                    "select h.AccountID, d.GroutingDailyDetailID, p.ProcedureID, ?, ? from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
                    "join TP_MST_Procedure p on p.AccountID = h.AccountID where h.AccountID = ? and find_in_set(d.GroutingDailyDetailID, ?) and find_in_set(p.ProcedureID, ?)",
                    remarks, sUserInfo.UserID, sUserInfo.AccountID, string.Join(",", groutingDailyDetailIDs), string.Join(",", procedureIDs))
            };

        /// <summary>撤销挂起：第 i 件 groutingDailyDetailIDs[i] 在工序 procedureIDs[i] 的。Result 为撤销的条数；一条也没有时 -1</summary>
        public static ServiceResultEntity DeleteSuspendProduct(SUserInfo sUserInfo, int[] procedureIDs, int[] groutingDailyDetailIDs)
            => Done(DbHelper.InTransaction(() => groutingDailyDetailIDs.Select((id, i) => DbHelper.ExecuteNonQuery("delete from TP_PM_ProductSuspend where AccountID = ? " +
                "and GroutingDailyDetailID = ? and SuspendProcedureID = ?", sUserInfo.AccountID, id, procedureIDs[i])).Sum()), "没有可撤销的挂起信息");

        // ===== QA 抽检 =====
        /// <summary>QA 抽检记录查询：BarCode、GoodsCode、ProcedureID、CheckTimeBegin/End、CheckFlag、CheckUserCode</summary>
        public static ServiceResultEntity GetAllQASpotCheckForPC(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Find("select q.*, g.GoodsCode, g.GoodsName, p.ProcedureName, u.UserCode as CheckUserCode, u.UserName as CheckUserName from TP_PM_QASpotCheck q " +
                "left join TP_MST_Goods g on g.GoodsID = q.GoodsID left join TP_MST_Procedure p on p.ProcedureID = q.ProcedureID left join TP_MST_User u on u.UserID = q.CheckUserID " +
                "where q.AccountID = ?", "BarCode,GoodsCode,ProcedureID,CheckTime,CheckFlag,CheckUserCode", cre.Properties, "t.CheckTime desc", sUserInfo.AccountID);

        /// <summary>抽检前查条码：jsonData 为条码或含 barcode 的 JSON；须为在产品。Data 为其在产信息及已抽检次数 CheckCount</summary>
        public static ServiceResultEntity CheckQASpotCheck(SUserInfo sUserInfo, string jsonData)
        {
            // Text starting with { is read as JSON, and its barcode key is looked up
            // case-insensitively; any other text is taken as the barcode itself.
            object barcode = jsonData.TrimStart().StartsWith("{") ? P(JsonHelper.FromJson<Dictionary<string, object>>(jsonData), "barcode") : jsonData;
            // CheckCount counts all earlier spot checks of the barcode in the account. No
            // in-production row gives -1.
            return Found(Data(string.Format(WipSql, "(select count(*) from TP_PM_QASpotCheck q where q.AccountID = i.AccountID and q.BarCode = i.BarCode) as CheckCount") +
                " and i.BarCode = ?", sUserInfo.AccountID, barcode), "条码【" + barcode + "】不是在产品");
        }

        /// <summary>保存 QA 抽检：在产品条码 BarCode、CheckTime（默认现在）、CheckFlag（默认 1 合格）、Remarks。Result 为 QASpotCheckID；不是在产品时 -1</summary>
        public static ServiceResultEntity SaveQASpotCheck(SUserInfo sUserInfo, Dictionary<string, object> properties)
        {
            // The insert-select copies goods and procedure from the in-production row. When the
            // barcode is not in production nothing is inserted, row_count() is 0 and the scalar is
            // null. CheckFlag defaults to 1 and CheckTime to now.
            object id = DbHelper.ExecuteScalar("insert into TP_PM_QASpotCheck (AccountID, BarCode, GoodsID, ProcedureID, CheckFlag, CheckTime, CheckUserID, Remarks) " +
                "select AccountID, BarCode, GoodsID, ProcedureID, ?, ?, ?, ? from TP_PM_InProduction where AccountID = ? and BarCode = ?; select if(row_count() > 0, last_insert_id(), null)",
                P(properties, "CheckFlag") ?? 1, P(properties, "CheckTime") ?? DateTime.Now, sUserInfo.UserID, P(properties, "Remarks"), sUserInfo.AccountID, P(properties, "BarCode"));
            return id == null ? Fail(-1, "条码【" + P(properties, "BarCode") + "】不是在产品") : new ServiceResultEntity { Result = Convert.ToInt32(id) };
        }

        #region 扫描端（DoAction、DoActionGet）：QA 抽检、半检返修
        /// <summary>扫描端 QA 抽检记录：条件同 GetAllQASpotCheckForPC（checktimeStart/End 等）；没有记录时 NoResult</summary>
        public static ServiceResultEntity GetAllQASpotCheck(SUserInfo sUserInfo, ClientRequestEntity cre)
            => Found(GetAllQASpotCheckForPC(sUserInfo, cre), "没有抽检记录");

        /// <summary>扫码即记一次合格的 QA 抽检（现在，remarks）。Data 为该条码的抽检记录（新的在前），Result 为 QASpotCheckID；不是在产品时 -1</summary>
        public static ServiceResultEntity AutoSaveQASpotCheck(SUserInfo sUserInfo, string barcode, string remarks)
        {
            // Only BarCode and Remarks are passed, so the saved check uses the defaults: passed
            // (1) and now.
            ServiceResultEntity saved = SaveQASpotCheck(sUserInfo, new Dictionary<string, object> { { "BarCode", barcode }, { "Remarks", remarks } });
            // A failed save is returned as it is, with its -1 and message.
            if (saved.Status != Constant.ServiceResultStatus.Success)
                return saved;
            // The initializer adds BarCode to the Properties collection the new request already
            // holds rather than replacing it. BarCode is the only filter, so Data holds every
            // check of this barcode, newest first.
            ServiceResultEntity result = GetAllQASpotCheckForPC(sUserInfo, new ClientRequestEntity { Properties = { { "BarCode", barcode } } });
            // Result is replaced with the ID of the check just saved.
            result.Result = saved.Result;
            return result;
        }

        // 半检返修的参数：jsonData 为含 BarCode（AccountID）的 JSON 对象或条码本身
        private static Dictionary<string, object> SemiArgs(string jsonData)
            => (jsonData ?? "").TrimStart().StartsWith("{") ? JsonHelper.FromJson<Dictionary<string, object>>(jsonData) : new Dictionary<string, object> { { "BarCode", jsonData } };

        // 用户（where 为 UserID 的值或子查询）职务下布署的员工
        private static ServiceResultEntity SemiStaff(string where, object value)
            => Data("select x.UserID, u.UserCode, x.UJobsID, x.StaffID, s.StaffCode, s.StaffName, coalesce(x.SJobsID, s.JobsID, 0) SJobsID from TP_MST_UserDeployStaff x " +
                "join TP_MST_User u on u.UserID = x.UserID join TP_HR_Staff s on s.StaffID = x.StaffID where x.UserID = " + where + " order by x.UJobsID, s.StaffCode", value);

        /// <summary>返修前查条码（jsonData 见 SemiArgs）：Result 为其完成的工序 ID；不是在产品 -1，该工序没有返修工序 -2</summary>
        public static ServiceResultEntity CheckSemiReworkBarcode(string jsonData)
        {
            Dictionary<string, object> args = SemiArgs(jsonData);
            // AccountID is optional: when it is absent, the "? is null" test passes and the
            // barcode is looked up in any account.
            object account = P(args, "AccountID");
            DataTable wip = DbHelper.GetDataSet("select i.ProcedureID, (select count(*) from TP_PM_ReworkProcedure r where r.ProcedureID = i.ProcedureID) ReworkCount " +
                "from TP_PM_InProduction i where i.BarCode = ? and (? is null or i.AccountID = ?)", P(args, "BarCode"), account, account).Tables[0];
            // -1 when the barcode is not in production, -2 when its procedure has no rework
            // mapping, otherwise its ProcedureID. Only the first matching row is used.
            int code = wip.Rows.Count == 0 ? -1 : Convert.ToInt32(wip.Rows[0]["ReworkCount"]) == 0 ? -2 : Convert.ToInt32(wip.Rows[0]["ProcedureID"]);
            // Only a positive code is a procedure ID; anything else goes through Refused, so
            // Result and OtherStatus both carry it.
            if (code > 0)
                return new ServiceResultEntity { Result = code };
            return Refused(code, "条码【" + P(args, "BarCode") + (code == -1 ? "】不是在产品" : "】所在的工序不能返修"));
        }

        /// <summary>条码（jsonData 见 SemiArgs）完成的工序可回到的返修工序</summary>
        public static ServiceResultEntity GetSemiReworkProcedure(string jsonData, SUserInfo sUserInfo)
            => Data("select p.ProcedureID, p.ProcedureCode, p.ProcedureName from TP_PM_InProduction i join TP_PM_ReworkProcedure r on r.ProcedureID = i.ProcedureID " +
                "join TP_MST_Procedure p on p.ProcedureID = r.ReworkProcedureID where i.AccountID = ? and i.BarCode = ? and p.ValueFlag = 1 order by p.DisplayNo, p.ProcedureCode",
                sUserInfo.AccountID, P(SemiArgs(jsonData), "BarCode"));

        /// <summary>条码（jsonData 见 SemiArgs）经过的工序（生产数据及其工号），即缺陷可选的责任工序</summary>
        public static ServiceResultEntity GetSemiReworkPassProcedure(string jsonData)
        {
            Dictionary<string, object> args = SemiArgs(jsonData);
            object account = P(args, "AccountID");
            // Only valid production records are listed, oldest first. The account filter is
            // optional in the same way as in CheckSemiReworkBarcode.
            return Data("select d.ProductionDataID, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.UserID, u.UserCode, u.UserName, d.CreateTime from TP_PM_ProductionData d " +
                "join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID left join TP_MST_User u on u.UserID = d.UserID where d.BarCode = ? and d.ValueFlag = 1 " +
                "and (? is null or d.AccountID = ?) order by d.ProductionDataID", P(args, "BarCode"), account, account);
        }

        /// <summary>生产数据 productionDataID 的工号布署的员工（缺陷的责任员工）</summary>
        public static ServiceResultEntity GetSemiReworkDefectStaffByProductionDataID(int productionDataID)
            => SemiStaff("(select UserID from TP_PM_ProductionData where ProductionDataID = ?)", productionDataID);

        /// <summary>用户 userID 布署的员工</summary>
        public static ServiceResultEntity GetSemiReworkDefectStaffByUserID(int userID) => SemiStaff("?", userID);

        // 不成：Result 与 OtherStatus 都为 code
        private static ServiceResultEntity Refused(int code, string message)
        {
            // Starts from Fail and copies the code into Result as well.
            ServiceResultEntity result = Fail(code, message);
            result.Result = code;
            return result;
        }

        // 保存返修头（add：在产品且 ReworkProcedureID 为其工序可回到的；否则改有效的），换掉缺陷与责任员工。Result 为 SemiReworkID，不成时 -1
        private static ServiceResultEntity SemiSave(SemiReworkEntity e, SUserInfo user, bool add)
        {
            // The header, its defects and their staff rows are written in one transaction.
            return DbHelper.InTransaction(() =>
            {
                // Adding is an insert-select that succeeds only when the barcode is in production
                // and ReworkProcedureID is one of the rework targets of its procedure; otherwise
                // row_count() is 0 and id is 0. Editing updates only a valid record of the account
                // and maps 0 affected rows to id 0.
                int id = add ? Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_SemiRework (AccountID, BarCode, GoodsID, ProcedureID, ReworkProcedureID, Remarks, " +
                    "CreateUserID) select i.AccountID, i.BarCode, i.GoodsID, i.ProcedureID, r.ReworkProcedureID, ?, ? from TP_PM_InProduction i join TP_PM_ReworkProcedure r " +
                    "on r.ProcedureID = i.ProcedureID where i.AccountID = ? and i.BarCode = ? and r.ReworkProcedureID = ?; select if(row_count() > 0, last_insert_id(), 0)",
                    e.Remarks, user.UserID, user.AccountID, e.BarCode, e.ReworkProcedureID))
                    : DbHelper.ExecuteNonQuery("update TP_PM_SemiRework set ReworkProcedureID = ?, Remarks = ?, UpdateUserID = ?, UpdateTime = now() where SemiReworkID = ? " +
                    "and AccountID = ? and ValueFlag = 1", e.ReworkProcedureID, e.Remarks, user.UserID, e.SemiReworkID, user.AccountID) > 0 ? e.SemiReworkID : 0;
                // Both paths signal failure with id 0, which becomes -1 with a message for the
                // mode.
                if (id == 0)
                    return Refused(-1, add ? "条码【" + e.BarCode + "】不是在产品或不能返修到此工序" : "半检返修信息不存在或已撤销");
                // Responsible-staff rows are deleted before their defects, then both are rebuilt
                // from the entity, so saving replaces the whole set. When adding, there is nothing
                // to delete.
                DbHelper.ExecuteNonQuery("delete from TP_PM_SemiReworkRPS where SemiReworkID = ?; delete from TP_PM_SemiReworkDefect where SemiReworkID = ?", id, id);
                // A null defect list counts as empty, so an edit with null removes every defect.
                foreach (SemiReworkDefectEntity d in e.SemiReworkDefects ?? new List<SemiReworkDefectEntity>())
                {
                    // ScrapResponFlag defaults to "0". The new defect ID from last_insert_id links
                    // its responsible-staff rows.
                    object defect = DbHelper.ExecuteScalar("insert into TP_PM_SemiReworkDefect (SemiReworkID, DefectID, DefectPositionID, ScrapResponFlag, DefectProductionDataID, " +
                        "DefectProcedureID, DefectUserID, Remarks) values (?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", id, d.DefectID, d.DefectPositionID,
                        d.ScrapResponFlag ?? "0", d.DefectProductionDataID, d.DefectProcedureID, d.DefectUserID, d.Remarks);
                    // Each staff row carries both the defect ID and the rework ID. insert ignore
                    // keeps rows MySQL rejects from aborting the save.
                    foreach (SemiReworkRPSEntity r in d.DefectResponsibles ?? new List<SemiReworkRPSEntity>())
                        DbHelper.ExecuteNonQuery("insert ignore into TP_PM_SemiReworkRPS (SemiReworkDefectID, SemiReworkID, StaffID, UserID, UJobsID, SJobsID) values (?, ?, ?, ?, ?, ?)",
                            defect, id, r.StaffID, r.UserID, r.UJobsID, r.SJobsID);
                }
                return new ServiceResultEntity { Result = id };
            });
        }

        /// <summary>录入半检返修：BarCode 须为在产品，ReworkProcedureID 须为其完成工序可回到的；含缺陷与责任员工。Result 为 SemiReworkID（不成时 -1 及原因）</summary>
        public static ServiceResultEntity AddSemiRework(SemiReworkEntity entity, SUserInfo sUserInfo) => SemiSave(entity, sUserInfo, true);

        /// <summary>修改有效的半检返修 SemiReworkID：返修工序、备注，缺陷与责任员工全换</summary>
        public static ServiceResultEntity EditSemiRework(SemiReworkEntity entity, SUserInfo sUserInfo) => SemiSave(entity, sUserInfo, false);

        /// <summary>撤销半检返修 SemiReworkID（及其缺陷）。Result 为 SemiReworkID（不成时 -1）</summary>
        public static ServiceResultEntity CancelSemiRework(SemiReworkEntity entity, SUserInfo sUserInfo)
            => DbHelper.ExecuteNonQuery("update TP_PM_SemiRework s left join TP_PM_SemiReworkDefect r on r.SemiReworkID = s.SemiReworkID set s.ValueFlag = 0, r.ValueFlag = 0, " +
                "s.UpdateUserID = ?, s.UpdateTime = now() where s.SemiReworkID = ? and s.AccountID = ? and s.ValueFlag = 1", sUserInfo.UserID, entity.SemiReworkID, sUserInfo.AccountID) > 0
                ? new ServiceResultEntity { Result = entity.SemiReworkID } : Refused(-1, "半检返修信息不存在或已撤销");

        /// <summary>工号 userCode 录入的半检返修 semiReworkID：表头（表0）、缺陷（表1）、责任员工（表2）</summary>
        public static ServiceResultEntity GetSemiReworkByID(int semiReworkID, string userCode)
            => Data("select s.SemiReworkID, s.BarCode, s.GoodsID, g.GoodsCode, g.GoodsName, s.ProcedureID, s.ReworkProcedureID, p.ProcedureName ReworkProcedureName, s.Remarks, " +
                "s.ValueFlag, s.CreateTime from TP_PM_SemiRework s join TP_MST_User c on c.UserID = s.CreateUserID and c.AccountID = s.AccountID left join TP_MST_Goods g " +
                "on g.GoodsID = s.GoodsID left join TP_MST_Procedure p on p.ProcedureID = s.ReworkProcedureID where s.SemiReworkID = ? and c.UserCode = ?; " +
                "select r.SemiReworkDefectID, r.SemiReworkID, r.DefectID, x.DefectCode, x.DefectName, r.DefectPositionID, dp.DefectPositionCode, dp.DefectPositionName, " +
                "r.ScrapResponFlag, r.DefectProductionDataID, r.DefectProcedureID, p.ProcedureCode DefectProcedureCode, p.ProcedureName DefectProcedureName, r.Remarks, " +
                "r.DefectUserID, u.UserCode DefectUserCode, u.UserName DefectUserName, r.ValueFlag from TP_PM_SemiReworkDefect r left join TP_MST_Defect x on x.DefectID = r.DefectID " +
                "left join TP_MST_DefectPosition dp on dp.DefectPositionID = r.DefectPositionID left join TP_MST_Procedure p on p.ProcedureID = r.DefectProcedureID " +
                "left join TP_MST_User u on u.UserID = r.DefectUserID where r.SemiReworkID = ? order by r.SemiReworkDefectID; " +
                "select x.SemiReworkDefectID, x.SemiReworkID, x.StaffID, s.StaffCode, s.StaffName, x.UserID, u.UserCode, x.UJobsID, x.SJobsID from TP_PM_SemiReworkRPS x " +
                "left join TP_HR_Staff s on s.StaffID = x.StaffID left join TP_MST_User u on u.UserID = x.UserID where x.SemiReworkID = ?", semiReworkID, userCode, semiReworkID, semiReworkID);
        #endregion
    }
}
