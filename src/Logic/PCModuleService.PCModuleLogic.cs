/*
 * Serves production-control requests: staff classification and work centres, teams, assigning
 * grouting lines to users, mould registration, mould status operations, mould stocktaking, and
 * plugin stock movements. Public methods read request values through P, Id and Ids and fill the
 * positional ? placeholders of the shared SQL constants in placeholder order. They wrap DbHelper
 * results in a ServiceResultEntity as Data, as Result, or as a failure from Fail or Done.
 * Multi-step writes put their checks and writes inside one DbHelper.InTransaction call. Mould and
 * plugin history rows are inserted before the status update, because the history insert selects
 * rows by their status before the update. Most queries are limited to the caller's AccountID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.PCModuleService
{
    /// <summary>
    /// 生产控制（PCModuleServiceNew）：职员分类与职位、班组、人员指定工段、模具登记与操作、模具盘点、插件。
    /// 请求的参数在 cre.Properties 中，键为列名；失败时 OtherStatus -1 为重复或无效的输入，-2 为数据不存在或状态已变。
    /// </summary>
    public class PCModuleLogic
    {
        // 员工及其职位（工种）、岗位
        private const string StaffSql = "select s.StaffID, s.StaffCode, s.StaffName, s.JobsID, j.JobsName, s.PostID, p.PostName, s.ValueFlag from TP_HR_Staff s " +
            "left join TP_MST_Jobs j on j.JobsID = s.JobsID left join TP_MST_Post p on p.PostID = s.PostID where s.AccountID = ?";

        // 员工（逗号分隔的ID）经其用户负责的成型线（工作中心）
        private const string WorkCentreSql = "select distinct us.StaffID, g.GroutingLineID, g.GroutingLineCode, g.GroutingLineName from TP_MST_UserStaff us " +
            "join TP_PC_UserGroutingLine ug on ug.UserID = us.UserID join TP_PC_GroutingLine g on g.GroutingLineID = ug.GroutingLineID " +
            "where g.AccountID = ? and find_in_set(us.StaffID, ?) order by us.StaffID, g.GroutingLineCode";

        /// <summary>
        /// Moulds with goods code and name, plus the display name of MouldStatus from the list
        /// items. The left joins keep a mould whose goods or status item is missing, with null in
        /// those columns. The single ? is the account, and callers append " and ..." conditions
        /// after it.
        /// </summary>
        private const string MouldSql = "select m.MouldID, m.MouldCode, m.MouldBarcode, m.GoodsID, g.GoodsCode, g.GoodsName, m.GMouldTypeID, m.MouldStatus, " +
            "l.ItemName as MouldStatusName, m.ProductionDate, m.MouldOutputNo, m.GroutingCount, m.UserID, m.ValueFlag, m.Remarks from TP_PC_Mould m " +
            "left join TP_MST_Goods g on g.GoodsID = m.GoodsID left join TP_SYS_ListItem l on l.ListType = 'MouldStatus' and l.ItemValue = m.MouldStatus where m.AccountID = ?";

        /// <summary>
        /// Standalone statement that callers append after another one with "; ", so its AccountID
        /// placeholder always comes last in the parameter list.
        /// </summary>
        private const string MouldTypeSql = "select GMouldTypeID, GMouldTypeCode, GMouldTypeName from TP_MST_GMouldType where AccountID = ? and ValueFlag = 1 order by GMouldTypeCode";

        // 盘点单及其模具数、已盘数
        private const string CheckedSql = "select c.*, (select count(*) from TP_PC_MouldCheckedDetail d where d.CheckedID = c.CheckedID) as MouldCount, " +
            "(select sum(CheckedFlag) from TP_PC_MouldCheckedDetail d where d.CheckedID = c.CheckedID) as CheckedCount from TP_PC_MouldChecked c where c.AccountID = ?";

        /// <summary>
        /// Same shape as MouldSql: plugin rows plus PluginStatusName, left joined so that a plugin
        /// with an unknown status is still returned.
        /// </summary>
        private const string PluginSql = "select p.*, l.ItemName as PluginStatusName from TP_PC_Plugin p " +
            "left join TP_SYS_ListItem l on l.ListType = 'PluginStatus' and l.ItemValue = p.PluginStatus where p.AccountID = ?";

        // RecordType: 1 入库、2 出库、3 维护
        private const string PluginRecordSql = "select r.*, p.PluginCode, p.PluginName, u.UserName as CreateUserName from TP_PC_PluginRecord r " +
            "join TP_PC_Plugin p on p.PluginID = r.PluginID left join TP_MST_User u on u.UserID = r.CreateUserID where r.AccountID = ?";

        // 属性值；没有或为空串时 null
        private static object P(ClientRequestEntity cre, string key)
        {
            object value;
            // The value + "" test turns null into "", so missing keys, null values and empty
            // strings all give null. A numeric 0 becomes "0" and is kept, which lets callers
            // filter on a zero flag.
            return cre.Properties.TryGetValue(key, out value) && value + "" != "" ? value : null;
        }

        private static int Id(ClientRequestEntity cre, string key)
        {
            // A missing or empty key gives 0, which callers use either as "new row" or as an id
            // that matches no row. A non-numeric string makes Convert.ToInt32 throw.
            return Convert.ToInt32(P(cre, key) ?? 0);
        }

        // 逗号分隔的ID
        private static string Ids(object ids)
        {
            // Spaces are stripped because MySQL find_in_set compares whole comma-separated items:
            // " 3, 5" becomes "3,5", while "3, 5" would not match 5. Null becomes "", an empty
            // list.
            return (ids + "").Replace(" ", "");
        }

        private static ServiceResultEntity Data(string sql, params object[] values)
        {
            // The SQL may hold several statements joined by "; ". Callers document the resulting
            // tables as 0, 1 in statement order.
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };
        }

        private static ServiceResultEntity Fail(int otherStatus, string message)
        {
            // Result and Data stay unset on a failure, so callers can only rely on Status,
            // OtherStatus and Message.
            return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = otherStatus, Message = message };
        }

        // 改到了行时成功（Result 为 result），否则 -2
        private static ServiceResultEntity Done(int rows, object result, string message)
        {
            // Used after a write keyed by id and account. A count of 0 means nothing matched, for
            // example an id belonging to another account, so the caller gets -2 instead of a
            // success.
            return rows > 0 ? new ServiceResultEntity { Result = result } : Fail(-2, message);
        }

        // 账套中的行，按成对的（列, 值）加条件：值为 null 或空串时不用；编码、条码按前缀，名称按包含，其余相等
        private static ServiceResultEntity Search(string sql, string orderBy, SUserInfo user, params object[] columnValues)
        {
            // The account fills the one placeholder that each base SQL passed here contains.
            // Appended conditions add their values after it.
            List<object> values = new List<object> { user.AccountID };
            // Pairs are read two at a time. For example ("s.StaffCode", "A1", "s.StaffName", null,
            // "s.JobsID", 5) appends " and s.StaffCode like concat(?, '%') and s.JobsID = ?" with
            // values [AccountID, "A1", 5].
            for (int i = 0; i < columnValues.Length; i += 2)
            {
                string c = (string)columnValues[i];
                // A null or "" value skips its column. A 0 prints as "0" and is kept, so an Id()
                // result of 0 always adds an equality filter.
                if (columnValues[i + 1] + "" == "")
                    continue;
                // The match type depends only on the column's suffix, so g.GoodsCode and
                // p.PluginCode also match by prefix and c.CheckedName by substring. Values are
                // added in the same order as their placeholders.
                sql += " and " + c + (c.EndsWith("Code") || c.EndsWith("Barcode") ? " like concat(?, '%')" : c.EndsWith("Name") ? " like concat('%', ?, '%')" : " = ?");
                values.Add(columnValues[i + 1]);
            }
            // orderBy is appended after all conditions, so it may carry a direction such as
            // "c.CheckedID desc".
            return Data(sql + " order by " + orderBy, values.ToArray());
        }

        // 账套中 key 不为 id 的行已用了 value
        private static bool Taken(string table, string column, object value, string key, int id, SUserInfo user)
        {
            // Passing id 0 for a new row makes key <> 0 match every existing row, so any row
            // holding the value blocks it. For an edit, the row's own value is ignored. Example:
            // editing TeamID 7 with code T01 passes only if no other team in the account has T01.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from " + table + " where AccountID = ? and " + column + " = ? and " + key + " <> ?",
                user.AccountID, value, id)) > 0;
        }

        // ids 的行都在账套中且满足 where
        private static bool All(string table, string key, string ids, string where, SUserInfo user)
        {
            // The matching count must equal the number of listed ids: "3,5" with only mould 3
            // qualifying counts 1 against 2 and fails. Empty ids give "".Split(',').Length of 1
            // against a count of 0, so an empty list fails. A repeated id such as "3,3" counts 1
            // row against 2 and also fails.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from " + table + " where AccountID = ? and find_in_set(" + key + ", ?)" + where,
                user.AccountID, ids)) == ids.Split(',').Length;
        }

        // ===== FPC0101 职员分类、FPC0401 职员职位、FPC0403 用户 =====
        /// <summary>职员分类的下拉数据：有效的职位（工种）、岗位</summary>
        public static ServiceResultEntity GetFPC0101IData(SUserInfo sUserInfo)
        {
            // Two statements, each with its own AccountID placeholder, return the jobs table first
            // and the posts table second.
            return Data("select JobsID, JobsCode, JobsName from TP_MST_Jobs where AccountID = ? and ValueFlag = 1 order by JobsCode; " +
                "select PostID, PostCode, PostName from TP_MST_Post where AccountID = ? and ValueFlag = 1 order by PostCode", sUserInfo.AccountID, sUserInfo.AccountID);
        }

        /// <summary>按条件查员工及其分类</summary>
        public static ServiceResultEntity GetFPC0101SData(SUserInfo sUserInfo, FPC0101_SE se)
        {
            // JobsID and PostID are compared exactly, and only when they are set.
            return Search(StaffSql, "s.StaffCode", sUserInfo, "s.StaffCode", se.StaffCode, "s.StaffName", se.StaffName, "s.JobsID", se.JobsID, "s.PostID", se.PostID);
        }

        /// <summary>逗号分隔的ID的员工</summary>
        public static ServiceResultEntity GetFPC0101SData(SUserInfo sUserInfo, string ids)
        {
            // Ids normalizes the list for find_in_set; an empty list returns no rows.
            return Data(StaffSql + " and find_in_set(s.StaffID, ?) order by s.StaffCode", sUserInfo.AccountID, Ids(ids));
        }

        /// <summary>
        /// One staff row by id within the account, or no row if the id belongs to another account.
        /// </summary>
        public static ServiceResultEntity GetFPC0101SDData(SUserInfo sUserInfo, int id)
        {
            return Data(StaffSql + " and s.StaffID = ?", sUserInfo.AccountID, id);
        }

        /// <summary>
        /// Same staff query as FPC0101 but without the post filter.
        /// </summary>
        public static ServiceResultEntity GetFPC0401SData(SUserInfo sUserInfo, FPC0401_SE se)
        {
            return Search(StaffSql, "s.StaffCode", sUserInfo, "s.StaffCode", se.StaffCode, "s.StaffName", se.StaffName, "s.JobsID", se.JobsID);
        }

        /// <summary>员工（逗号分隔的ID）所管辖的工作中心：其用户指定的成型线</summary>
        public static ServiceResultEntity GetFPC0401SData(SUserInfo sUserInfo, string ids)
        {
            // Staff without a linked user, or whose users have no grouting lines, are absent.
            // Distinct keeps one row per staff member and line, even when the line is reached
            // through several users.
            return Data(WorkCentreSql, sUserInfo.AccountID, Ids(ids));
        }

        /// <summary>员工（表0）及其工作中心（表1）</summary>
        public static ServiceResultEntity GetFPC0401SDData(SUserInfo sUserInfo, int id)
        {
            // Parameters follow placeholder order across both statements. The id is passed again
            // as a string because WorkCentreSql reads it as a one-item find_in_set list.
            return Data(StaffSql + " and s.StaffID = ?; " + WorkCentreSql, sUserInfo.AccountID, id, sUserInfo.AccountID, id.ToString());
        }

        /// <summary>用户（表0）及其对应的员工（表1）</summary>
        public static ServiceResultEntity GetUserInfo(SUserInfo sUserInfo, int UserId)
        {
            // Parameter order follows the placeholders: UserId and AccountID for the user row,
            // then AccountID for StaffSql and UserId for the staff subquery.
            return Data("select UserID, UserCode, UserName, OrganizationID, IsWorker, IsLocked, ValueFlag, Remarks from TP_MST_User where UserID = ? and AccountID = ?; " +
                StaffSql + " and s.StaffID in (select StaffID from TP_MST_UserStaff where UserID = ?)", UserId, sUserInfo.AccountID, sUserInfo.AccountID, UserId);
        }

        // ===== FPC0402 班组 =====
        /// <summary>editStatus 1 新增，其它修改 se.TeamID；组员为 dtClassesSettingDetail 的行（StaffID, JobsID）。Result 为 TeamID</summary>
        public static ServiceResultEntity SetFPC0402SData(SUserInfo sUserInfo, FPC0402_SE se, int editStatus, DataTable dtClassesSettingDetail)
        {
            // 0 stands for a new team, both in the duplicate-code check and as the SaveRow key.
            int id = editStatus == 1 ? 0 : se.TeamID;
            // The code check runs before the transaction, so a duplicate returns -1 without
            // writing anything.
            if (Taken("TP_PC_Team", "TeamCode", se.TeamCode, "TeamID", id, sUserInfo))
                return Fail(-1, "班组编码【" + se.TeamCode + "】已存在");
            return DbHelper.InTransaction(() =>
            {
                // SaveRow gets a null key for a new team. Its return value is used as the new
                // TeamID on insert and as the changed-row count on update.
                int saved = DbHelper.SaveRow("TP_PC_Team", "TeamID", id == 0 ? null : (object)id, sUserInfo.AccountID,
                    new[] { "TeamCode", "TeamName", "ValueFlag", "Remarks" }, new object[] { se.TeamCode, se.TeamName, se.ValueFlag, se.Remarks });
                // An update that matched no team returns -2 before any member rows are touched.
                if (id > 0 && saved == 0)
                    return Fail(-2, "班组不存在");
                if (id == 0)
                    id = saved;
                // Members are written after the team so that the id is known for a new team. Each
                // row of the DataTable supplies one (StaffID, JobsID) pair under this TeamID.
                DbHelper.ReplaceRows("TP_PC_TeamDetail", new[] { "TeamID" }, new object[] { id }, new[] { "StaffID", "JobsID" },
                    dtClassesSettingDetail.Select().Select(row => new[] { row["StaffID"], row["JobsID"] }));
                return new ServiceResultEntity { Result = id };
            });
        }

        /// <summary>班组（表0）及组员（表1）</summary>
        public static ServiceResultEntity GetFPC0402SData(SUserInfo sUserInfo, int id)
        {
            // The member query joins the team to check its account, so an id from another account
            // yields two empty tables.
            return Data("select TeamID, TeamCode, TeamName, ValueFlag, Remarks from TP_PC_Team where TeamID = ? and AccountID = ?; " +
                "select d.TeamID, d.StaffID, s.StaffCode, s.StaffName, d.JobsID, j.JobsName from TP_PC_TeamDetail d join TP_PC_Team t on t.TeamID = d.TeamID " +
                "join TP_HR_Staff s on s.StaffID = d.StaffID left join TP_MST_Jobs j on j.JobsID = d.JobsID where d.TeamID = ? and t.AccountID = ? order by s.StaffCode",
                id, sUserInfo.AccountID, id, sUserInfo.AccountID);
        }

        // ===== FPC0601 人员班次、FPC0602 人员指定工段 =====
        /// <summary>有效的用户及其指定的成型线编码（GroutingLineCodes，逗号分隔）</summary>
        public static ServiceResultEntity GetFPC0601SData(SUserInfo sUserInfo, FPC0601_SE se)
        {
            // The correlated subquery builds each user's code list, which is null for a user with
            // no lines. Only UserCode (by prefix) and UserName (by substring) can be filtered.
            return Search("select u.UserID, u.UserCode, u.UserName, (select group_concat(g.GroutingLineCode order by g.GroutingLineCode) from TP_PC_UserGroutingLine ug " +
                "join TP_PC_GroutingLine g on g.GroutingLineID = ug.GroutingLineID where ug.UserID = u.UserID) as GroutingLineCodes from TP_MST_User u where u.AccountID = ? and u.ValueFlag = 1",
                "u.UserCode", sUserInfo, "u.UserCode", se.UserCode, "u.UserName", se.UserName);
        }

        /// <summary>有效的成型线，Selected 为 1 的已指定给用户</summary>
        public static ServiceResultEntity GetFPC0601SNData(SUserInfo sUserInfo, int userid)
        {
            // userid comes first because the join's placeholder precedes the where clause.
            // Selected is true when the left join finds an assignment row for this user.
            return Data("select g.GroutingLineID, g.GroutingLineCode, g.GroutingLineName, ug.UserID is not null as Selected from TP_PC_GroutingLine g " +
                "left join TP_PC_UserGroutingLine ug on ug.GroutingLineID = g.GroutingLineID and ug.UserID = ? where g.AccountID = ? and g.ValueFlag = 1 order by g.GroutingLineCode",
                userid, sUserInfo.AccountID);
        }

        /// <summary>用户指定的成型线换为 StaffInfo 表0 的 GroutingLineID。Result 为指定的条数</summary>
        public static ServiceResultEntity SetFPC0602Data(SUserInfo sUserInfo, int UserId, DataSet StaffInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int count = 0;
                // All current assignments are removed first, joined to the user so that only a
                // user of the caller's account is cleared. An empty StaffInfo table leaves the
                // user with no lines and a Result of 0.
                DbHelper.ExecuteNonQuery("delete ug from TP_PC_UserGroutingLine ug join TP_MST_User u on u.UserID = ug.UserID where ug.UserID = ? and u.AccountID = ?", UserId, sUserInfo.AccountID);
                // Each insert selects through the user and the line in the same account, so an
                // unknown GroutingLineID, or one from another account, inserts nothing and adds 0
                // to count.
                foreach (DataRow row in StaffInfo.Tables[0].Select())
                    count += DbHelper.ExecuteNonQuery("insert into TP_PC_UserGroutingLine (UserID, GroutingLineID) select u.UserID, g.GroutingLineID from TP_MST_User u " +
                        "join TP_PC_GroutingLine g on g.AccountID = u.AccountID where u.UserID = ? and u.AccountID = ? and g.GroutingLineID = ?", UserId, sUserInfo.AccountID, row["GroutingLineID"]);
                return new ServiceResultEntity { Result = count };
            });
        }

        /// <summary>用户对应的员工的职位（工种）</summary>
        public static ServiceResultEntity GetJobByUserId(int UserId)
        {
            // There is no AccountID filter here; the user id alone selects the jobs, and distinct
            // collapses staff who share a job.
            return Data("select distinct j.JobsID, j.JobsCode, j.JobsName from TP_MST_UserStaff us join TP_HR_Staff s on s.StaffID = us.StaffID " +
                "join TP_MST_Jobs j on j.JobsID = s.JobsID where us.UserID = ? order by j.JobsCode", UserId);
        }

        // ===== FPC1001-1004 模具 =====
        // 记下 where 选出的模具的履历（操作前的条码；型号为 goodsId，null 时为原型号）。返回记下的条数
        private static int MouldLog(SUserInfo user, int type, object newBarcode, object goodsId, ClientRequestEntity cre, string where, params object[] whereValues)
        {
            // Placeholders are filled in order: type, new barcode, goods, the three request
            // values, user, account, then whereValues for the caller's where. MouldBarcode is read
            // from the current row, so calling this before an update records the old barcode.
            // coalesce keeps the row's GoodsID when goodsId is null.
            return DbHelper.ExecuteNonQuery("insert into TP_PC_MouldRecord (AccountID, MouldID, MouldOperationType, MouldBarcode, NewMouldBarcode, GoodsID, ScrapReason, " +
                "ScrapResponsibility, Remarks, CreateUserID) select AccountID, MouldID, ?, MouldBarcode, ?, coalesce(?, GoodsID), ?, ?, ?, ? from TP_PC_Mould where AccountID = ? and " + where,
                new object[] { type, newBarcode, goodsId, P(cre, "ScrapReason"), P(cre, "ScrapResponsibility"), P(cre, "Remarks"), user.UserID, user.AccountID }.Concat(whereValues).ToArray());
        }

        // 操作类型的 {可操作的模具状态, 操作后的状态}；2 报损、6 成型线报损、3 撤销报损、4 领用、5 回收、-1 变更型号；其它类型为 null
        private static string[] Operation(int type)
        {
            // Index 0 is a SQL fragment appended after "MouldStatus", and index 1 is the
            // expression assigned to MouldStatus. Example: type 4 selects moulds with "MouldStatus
            // = 1" and sets them to 3; type 5 reverses that.
            switch (type)
            {
                case 2:
                case 6: return new[] { " in (1, 3)", "4" };
                case 3: return new[] { " = 4", "1" };
                case 4: return new[] { " = 1", "3" };
                case 5: return new[] { " = 3", "1" };
                // Changing the goods accepts any status except 4 and assigns MouldStatus to
                // itself, so only GoodsID changes.
                case -1: return new[] { " <> 4", "MouldStatus" };
            }
            // Types 1 and 7 are logged by SetFPC1002Data and SetFPC1003Data but are not operations
            // here. They, and any unlisted type, give null and a -1 failure.
            return null;
        }

        /// <summary>模具状态列表（表0）、有效的模具类型（表1）</summary>
        public static ServiceResultEntity GetFPC1001LoadData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // The list-item statement has no placeholder, so the single AccountID goes to
            // MouldTypeSql.
            return Data("select ItemValue as MouldStatus, ItemName as MouldStatusName from TP_SYS_ListItem where ListType = 'MouldStatus' order by ItemValue; " + MouldTypeSql,
                sUserInfo.AccountID);
        }

        /// <summary>按 MouldBarcode、GoodsCode、MouldStatus、GMouldTypeID 查模具</summary>
        public static ServiceResultEntity GetFPC1001QueryData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // MouldStatus and GMouldTypeID match exactly; barcode and goods code match by prefix.
            return Search(MouldSql, "m.MouldBarcode", sUserInfo, "m.MouldBarcode", P(cre, "MouldBarcode"), "g.GoodsCode", P(cre, "GoodsCode"),
                "m.MouldStatus", P(cre, "MouldStatus"), "m.GMouldTypeID", P(cre, "GMouldTypeID"));
        }

        /// <summary>模具 MouldID（表0，为 0 时无行）、有效的模具类型（表1）</summary>
        public static ServiceResultEntity GetFPC1002LoadData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // The AccountID is passed twice: first for MouldSql, then, after the id, for
            // MouldTypeSql.
            return Data(MouldSql + " and m.MouldID = ?; " + MouldTypeSql, sUserInfo.AccountID, Id(cre, "MouldID"), sUserInfo.AccountID);
        }

        /// <summary>产品型号 GoodsCode 的有效产品；无行为无效型号</summary>
        public static ServiceResultEntity GetFPC1002GoodsData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // A missing GoodsCode makes the parameter null, and an equality with null matches no
            // row.
            return Data("select GoodsID, GoodsCode, GoodsName, GoodsSpecification from TP_MST_Goods where AccountID = ? and GoodsCode = ? and ValueFlag = 1",
                sUserInfo.AccountID, P(cre, "GoodsCode"));
        }

        /// <summary>模具登记（MouldID 为 0）或修改：MouldCode（缺省为条码）、MouldBarcode、GoodsID、GMouldTypeID、ProductionDate、MouldOutputNo、UserID、Remarks。Result 为 MouldID</summary>
        public static ServiceResultEntity SetFPC1002Data(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            int id = Id(cre, "MouldID");
            object barcode = P(cre, "MouldBarcode");
            // With id 0 (registration) Taken compares against every mould; otherwise it compares
            // against all other moulds.
            if (Taken("TP_PC_Mould", "MouldBarcode", barcode, "MouldID", id, sUserInfo))
                return Fail(-1, "模具条码【" + barcode + "】已存在");
            string[] columns = { "MouldCode", "MouldBarcode", "GoodsID", "GMouldTypeID", "ProductionDate", "MouldOutputNo", "UserID", "Remarks" };
            // A missing MouldCode falls back to the barcode and a missing MouldOutputNo to 1.
            // Other missing values are stored as null.
            object[] values = { P(cre, "MouldCode") ?? barcode, barcode, P(cre, "GoodsID"), P(cre, "GMouldTypeID"), P(cre, "ProductionDate"),
                P(cre, "MouldOutputNo") ?? 1, P(cre, "UserID"), P(cre, "Remarks") };
            // An edit is a single save with no history row; Done reports -2 when the mould is not
            // in the account.
            if (id > 0)
                return Done(DbHelper.SaveRow("TP_PC_Mould", "MouldID", id, sUserInfo.AccountID, columns, values), id, "模具不存在");
            return DbHelper.InTransaction(() =>
            {
                // The new id is needed before logging, because the history insert selects the
                // mould row by MouldID. Type 1 is recorded with no new barcode and with the
                // mould's own GoodsID.
                id = DbHelper.SaveRow("TP_PC_Mould", "MouldID", null, sUserInfo.AccountID, columns, values);
                MouldLog(sUserInfo, 1, null, null, cre, "MouldID = ?", id);
                return new ServiceResultEntity { Result = id };
            });
        }

        /// <summary>模具条码 MouldBarcode 的模具（MouldStatus、MouldStatusName、GoodsID、GoodsCode 等）</summary>
        public static ServiceResultEntity GetMouldData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            return Data(MouldSql + " and m.MouldBarcode = ?", sUserInfo.AccountID, P(cre, "MouldBarcode"));
        }

        /// <summary>模具条码变更：MouldID 的条码由 MouldBarcode 改为 NewMouldBarcode</summary>
        public static ServiceResultEntity SetFPC1003Data(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // MouldID is taken as the raw request value, not through Id.
            object barcode = P(cre, "NewMouldBarcode"), old = P(cre, "MouldBarcode"), id = P(cre, "MouldID");
            // Key 0 checks every mould, including this one, so submitting the current barcode as
            // the new one is rejected as already taken.
            if (Taken("TP_PC_Mould", "MouldBarcode", barcode, "MouldID", 0, sUserInfo))
                return Fail(-1, "模具条码【" + barcode + "】已存在");
            return DbHelper.InTransaction(() =>
            {
                // The log insert doubles as the existence check. It writes a type 7 row holding
                // the old and new barcodes only while the mould still has the old barcode. A
                // result of 0 means the mould is gone or was changed first, and nothing is
                // updated.
                if (MouldLog(sUserInfo, 7, barcode, null, cre, "MouldID = ? and MouldBarcode = ?", id, old) == 0)
                    return Fail(-2, "模具【" + old + "】不存在或条码已变更");
                // The barcode update must follow the log so that the log reads the old barcode.
                DbHelper.ExecuteNonQuery("update TP_PC_Mould set MouldBarcode = ? where AccountID = ? and MouldID = ?", barcode, sUserInfo.AccountID, id);
                return new ServiceResultEntity();
            });
        }

        /// <summary>模具操作 MouldOperationType 的初始数据（表0）：报损时为有效的报废原因，其它为可做此操作的模具</summary>
        public static ServiceResultEntity GetFPC1004LoadData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            int type = Id(cre, "MouldOperationType");
            string[] operation = Operation(type);
            if (operation == null)
                return Fail(-1, "无效的模具操作类型");
            // Scrap types 2 and 6 load scrap reasons. The other valid types list moulds with
            // ValueFlag 1 whose status allows the operation; for example, type 3 lists status-4
            // moulds.
            if (type == 2 || type == 6)
                return Data("select ScrapRreasonID, ScrapReasonCode, ScrapReasonName from TP_MST_ScrapReason where AccountID = ? and ValueFlag = 1 order by ScrapReasonCode",
                    sUserInfo.AccountID);
            return Data(MouldSql + " and m.ValueFlag = 1 and m.MouldStatus" + operation[0] + " order by m.MouldBarcode", sUserInfo.AccountID);
        }

        /// <summary>
        /// 对 MouldIDs（逗号分隔）做操作 MouldOperationType（Remarks；-1 时 GoodsID；报损时 ScrapReason、ScrapResponsibility）。
        /// 有一个模具不在可操作的状态时全部不做
        /// </summary>
        public static ServiceResultEntity SetFPC1004Data(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            int type = Id(cre, "MouldOperationType");
            string[] operation = Operation(type);
            if (operation == null)
                return Fail(-1, "无效的模具操作类型");
            // The same where, including the status condition, selects the rows for both the log
            // and the update, so both touch the same moulds that All checked.
            string ids = Ids(P(cre, "MouldIDs")), where = "find_in_set(MouldID, ?) and MouldStatus" + operation[0];
            // GoodsID is used only for type -1; elsewhere the null makes coalesce keep each
            // mould's goods.
            object goods = type == -1 ? P(cre, "GoodsID") : null;
            return DbHelper.InTransaction(() =>
            {
                // All runs first. If any listed mould is missing, belongs to another account or is
                // in another status, nothing is logged or updated.
                if (!All("TP_PC_Mould", "MouldID", ids, " and MouldStatus" + operation[0], sUserInfo))
                    return Fail(-2, "模具状态已改变，请刷新");
                // Logging must precede the update: afterwards the moulds no longer meet the status
                // condition and the insert would select none. Type -1 keeps its status and is not
                // affected by this order.
                MouldLog(sUserInfo, type, null, goods, cre, where, ids);
                // Result is the updated row count. For example, ids "3,5" in status 1 with type 4
                // give 2, and both become status 3.
                int rows = DbHelper.ExecuteNonQuery("update TP_PC_Mould set GoodsID = coalesce(?, GoodsID), MouldStatus = " + operation[1] + " where AccountID = ? and " + where,
                    goods, sUserInfo.AccountID, ids);
                return new ServiceResultEntity { Result = rows };
            });
        }

        // ===== FPC1101 模具盘点 =====
        /// <summary>可用的盘点单（查询框），CheckedName 按包含</summary>
        public static ServiceResultEntity GetMouldCheckedList(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // ValueFlag 1 is always applied, so stopped sheets are hidden. CheckedCount is null
            // for a sheet with no detail rows, because a sum over no rows is NULL.
            return Search(CheckedSql, "c.CheckedID desc", sUserInfo, "c.ValueFlag", 1, "c.CheckedName", P(cre, "CheckedName"));
        }

        /// <summary>盘到模具条码 Barcode：盘点单 CheckedID 须可用且含此模具</summary>
        public static ServiceResultEntity UpdateMouldChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // The multi-table update matches the scanned barcode to a detail row of this sheet. A
            // mould outside the sheet, a stopped sheet or another account updates no row and
            // returns -2. Scanning again overwrites the checker and the time.
            return Done(DbHelper.ExecuteNonQuery("update TP_PC_MouldCheckedDetail d join TP_PC_MouldChecked c on c.CheckedID = d.CheckedID join TP_PC_Mould m on m.MouldID = d.MouldID " +
                "set d.CheckedFlag = 1, d.CheckedUserID = ?, d.CheckedTime = now() where d.CheckedID = ? and c.AccountID = ? and c.ValueFlag = 1 and m.MouldBarcode = ?",
                sUserInfo.UserID, Id(cre, "CheckedID"), sUserInfo.AccountID, P(cre, "Barcode")), null, "模具【" + P(cre, "Barcode") + "】不在可用的盘点单中");
        }

        /// <summary>手持终端：盘点单 checkedID 及其模具数、已盘数</summary>
        public static DataSet GetUpdateMouldCheckedInfo(int checkedID, SUserInfo sUserInfo)
        {
            // Returns the DataSet itself rather than a ServiceResultEntity; an unknown id gives an
            // empty table.
            return DbHelper.GetDataSet(CheckedSql + " and c.CheckedID = ?", sUserInfo.AccountID, checkedID);
        }

        public static ServiceResultEntity GetMouldCheckedInfoForUpdate(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Same query as GetUpdateMouldCheckedInfo, with the id read from the request.
            return Data(CheckedSql + " and c.CheckedID = ?", sUserInfo.AccountID, Id(cre, "CheckedID"));
        }

        /// <summary>新建（CheckedID 为 0，明细为此时未报损的有效模具）或修改盘点单：CheckedName、CheckedDate、Remarks。Result 为 CheckedID</summary>
        public static ServiceResultEntity SaveMouldChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            int id = Id(cre, "CheckedID");
            // The fifth value does double duty: for an edit it fills CheckedID in the update's
            // where, and for a new sheet it fills CreateUserID in the insert. Both statements
            // therefore share one array.
            object[] values = { P(cre, "CheckedName"), P(cre, "CheckedDate"), P(cre, "Remarks"), sUserInfo.AccountID, id > 0 ? id : sUserInfo.UserID };
            // An edit changes only the header fields; the detail rows are left as they were.
            if (id > 0)
                return Done(DbHelper.ExecuteNonQuery("update TP_PC_MouldChecked set CheckedName = ?, CheckedDate = ?, Remarks = ? where AccountID = ? and CheckedID = ?", values),
                    id, "盘点单不存在");
            return DbHelper.InTransaction(() =>
            {
                // The insert and last_insert_id() run in one scalar call, so the id read is the
                // one from this insert.
                id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PC_MouldChecked (CheckedName, CheckedDate, Remarks, AccountID, CreateUserID) values (?, ?, ?, ?, ?); " +
                    "select last_insert_id()", values));
                // The details are a snapshot of the account's moulds that have ValueFlag 1 and a
                // status other than 4 at creation time. Moulds registered later are not added, and
                // an edit does not refresh the list.
                DbHelper.ExecuteNonQuery("insert into TP_PC_MouldCheckedDetail (CheckedID, MouldID) select ?, MouldID from TP_PC_Mould where AccountID = ? and ValueFlag = 1 and MouldStatus <> 4",
                    id, sUserInfo.AccountID);
                return new ServiceResultEntity { Result = id };
            });
        }

        /// <summary>停用盘点单 CheckedID</summary>
        public static ServiceResultEntity DisableMouldChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // After this, UpdateMouldChecked and SaveClearMouldChecked reject the sheet, because
            // both require ValueFlag 1.
            return Done(DbHelper.ExecuteNonQuery("update TP_PC_MouldChecked set ValueFlag = 0 where AccountID = ? and CheckedID = ?", sUserInfo.AccountID, Id(cre, "CheckedID")),
                null, "盘点单不存在");
        }

        /// <summary>盘点单查询：CheckedName 按包含、ValueFlag</summary>
        public static ServiceResultEntity GetAllMouldCheckList(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Unlike GetMouldCheckedList, ValueFlag is optional here; a ValueFlag of 0 is still
            // applied, since P keeps "0".
            return Search(CheckedSql, "c.CheckedID desc", sUserInfo, "c.CheckedName", P(cre, "CheckedName"), "c.ValueFlag", P(cre, "ValueFlag"));
        }

        /// <summary>盘点单 CheckedID 的模具及盘点结果，可按 CheckedFlag</summary>
        public static ServiceResultEntity GetAllMouldCheckDetail(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // CheckedID always filters, because Id returns 0 rather than null. A CheckedFlag of 0
            // lists unchecked moulds, and an absent one lists all moulds.
            return Search("select d.CheckedID, d.MouldID, m.MouldCode, m.MouldBarcode, g.GoodsCode, m.MouldStatus, d.CheckedFlag, d.CheckedUserID, u.UserName as CheckedUserName, " +
                "d.CheckedTime from TP_PC_MouldCheckedDetail d join TP_PC_Mould m on m.MouldID = d.MouldID left join TP_MST_Goods g on g.GoodsID = m.GoodsID " +
                "left join TP_MST_User u on u.UserID = d.CheckedUserID where m.AccountID = ?", "m.MouldBarcode", sUserInfo,
                "d.CheckedID", Id(cre, "CheckedID"), "d.CheckedFlag", P(cre, "CheckedFlag"));
        }

        /// <summary>清空可用的盘点单 CheckedID 的盘点结果</summary>
        public static ServiceResultEntity SaveClearMouldChecked(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Resets the flag, user and time on every detail row of the sheet. A sheet with no
            // detail rows updates nothing and also returns -2.
            return Done(DbHelper.ExecuteNonQuery("update TP_PC_MouldCheckedDetail d join TP_PC_MouldChecked c on c.CheckedID = d.CheckedID set d.CheckedFlag = 0, " +
                "d.CheckedUserID = null, d.CheckedTime = null where d.CheckedID = ? and c.AccountID = ? and c.ValueFlag = 1", Id(cre, "CheckedID"), sUserInfo.AccountID),
                null, "盘点单不存在或已停用");
        }

        // ===== FPC1201-1204 插件 =====
        // 记下 ids 中满足 where 的插件的履历
        private static int PluginLog(SUserInfo user, int type, string ids, object remarks, string where)
        {
            // The where fragment is appended after the id filter. A caller passes the same status
            // condition it checked, so only plugins still in the required status are logged; an
            // empty where logs every listed plugin of the account.
            return DbHelper.ExecuteNonQuery("insert into TP_PC_PluginRecord (AccountID, PluginID, RecordType, Remarks, CreateUserID) select AccountID, PluginID, ?, ?, ? " +
                "from TP_PC_Plugin where AccountID = ? and find_in_set(PluginID, ?)" + where, type, remarks, user.UserID, user.AccountID, ids);
        }

        /// <summary>按 PluginCode、PluginName、PluginStatus、ValueFlag 查插件及其状态</summary>
        public static ServiceResultEntity GetFPC1201QueryData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            return Search(PluginSql, "p.PluginCode", sUserInfo, "p.PluginCode", P(cre, "PluginCode"), "p.PluginName", P(cre, "PluginName"),
                "p.PluginStatus", P(cre, "PluginStatus"), "p.ValueFlag", P(cre, "ValueFlag"));
        }

        /// <summary>插件 PluginID 的履历</summary>
        public static ServiceResultEntity GetFPC1201QueryDetailData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // PluginID always filters, even when it is 0, and the newest records come first.
            return Search(PluginRecordSql, "r.PluginRecordID desc", sUserInfo, "r.PluginID", Id(cre, "PluginID"));
        }

        /// <summary>出入库记录，可按 RecordType（1 入库、2 出库）、PluginCode</summary>
        public static ServiceResultEntity GetFPC1204Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Maintenance records (type 3) are never returned; RecordType matches exactly and
            // PluginCode by prefix.
            return Search(PluginRecordSql + " and r.RecordType in (1, 2)", "r.PluginRecordID desc", sUserInfo, "r.RecordType", P(cre, "RecordType"), "p.PluginCode", P(cre, "PluginCode"));
        }

        /// <summary>PluginIDs（逗号分隔）入库（RecordType 1，须不在库）或出库（2，须在库），Remarks。有一个不符时全部不做</summary>
        public static ServiceResultEntity SetFPC1204Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            int type = Id(cre, "RecordType");
            if (type != 1 && type != 2)
                return Fail(-1, "无效的出入库类型");
            // Stock-in needs a status other than 1, and stock-out needs status 1. For example, ids
            // "7,8" with type 2 need both plugins at status 1.
            string ids = Ids(P(cre, "PluginIDs")), where = " and PluginStatus " + (type == 1 ? "<> 1" : "= 1");
            return DbHelper.InTransaction(() =>
            {
                if (!All("TP_PC_Plugin", "PluginID", ids, where, sUserInfo))
                    return Fail(-2, "插件状态已改变，请刷新");
                // The log precedes the update; afterwards the status condition would no longer
                // match and no history would be written.
                PluginLog(sUserInfo, type, ids, P(cre, "Remarks"), where);
                // The new status is the record type itself, so stock-in sets 1 and stock-out sets
                // 2. Result is the updated count.
                return new ServiceResultEntity { Result = DbHelper.ExecuteNonQuery("update TP_PC_Plugin set PluginStatus = ? where AccountID = ? and find_in_set(PluginID, ?)" + where,
                    type, sUserInfo.AccountID, ids) };
            });
        }

        /// <summary>插件维护的选项：有效的产品（GoodsID）</summary>
        public static ServiceResultEntity GetFPC1202LoadData(SUserInfo sUserInfo, ClientRequestEntity cre)
        {
            // Delegates to SystemModuleLogic.SerachGoods with a filter entity whose ValueFlag is
            // 1.
            return new ServiceResultEntity { Data = SystemModuleLogic.SystemModuleLogic.SerachGoods(sUserInfo, new GoodsEntity { ValueFlag = 1 }) };
        }

        /// <summary>插件 PluginID（为 0 时无行）</summary>
        public static ServiceResultEntity GetFPC1202Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // A plugin from another account also gives no row.
            return Data(PluginSql + " and p.PluginID = ?", sUserInfo.AccountID, Id(cre, "PluginID"));
        }

        /// <summary>新增（PluginID 为 0）或修改插件：PluginCode、PluginName、GoodsID、ValueFlag、Remarks。Result 为 PluginID</summary>
        public static ServiceResultEntity SetFPC1202Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            int id = Id(cre, "PluginID");
            object code = P(cre, "PluginCode");
            // Id 0 for a new plugin makes Taken compare against every plugin.
            if (Taken("TP_PC_Plugin", "PluginCode", code, "PluginID", id, sUserInfo))
                return Fail(-1, "插件编码【" + code + "】已存在");
            // A missing ValueFlag defaults to 1, and the key is null for a new plugin.
            int saved = DbHelper.SaveRow("TP_PC_Plugin", "PluginID", id > 0 ? (object)id : null, sUserInfo.AccountID, new[] { "PluginCode", "PluginName", "GoodsID", "ValueFlag", "Remarks" },
                new object[] { code, P(cre, "PluginName"), P(cre, "GoodsID"), P(cre, "ValueFlag") ?? 1, P(cre, "Remarks") });
            // For a new plugin, SaveRow's return value is handed back as the PluginID; for an
            // edit, it is the changed count that Done checks.
            return id > 0 ? Done(saved, id, "插件不存在") : new ServiceResultEntity { Result = saved };
        }

        /// <summary>插件 PluginID 的维护记录（Remarks）</summary>
        public static ServiceResultEntity SetFPC1203Data(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Type 3 is logged for the single id with an empty where, so the plugin's status is
            // not checked. An id outside the account inserts nothing and gives -2. Only a history
            // row is written; the plugin row itself is unchanged.
            return Done(PluginLog(sUserInfo, 3, Id(cre, "PluginID").ToString(), P(cre, "Remarks"), ""), null, "插件不存在");
        }
    }
}
