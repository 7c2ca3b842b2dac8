/*
 * Writes master data for one account: users and their staff, purview and function rights,
 * organizations, posts, jobs, transfers, report definitions, settings, kilns and defect tables.
 * Account scoping mostly comes from SUserInfo.AccountID, applied in the where clause or by
 * inserting through a select on an account-filtered parent table, so an id from another account
 * writes nothing. Three helpers do the shared work: ReplaceRows deletes and then reinserts child
 * rows, SaveRows inserts or updates by the sign of the id, and DefectSave follows each DataRow's
 * RowState. Multi-step saves run inside DbHelper.InTransaction, and several public methods wrap
 * helpers that call InTransaction themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    /// <summary>
    /// 系统模块的保存
    /// </summary>
    public static class SystemModuleDAL
    {
        /// <summary>
        /// 先执行 delete，再对每行执行 insert（参数由 values 给出）；返回插入的行数。调用者负责事务
        /// </summary>
        private static int ReplaceRows(string delete, object[] deleteValues, IEnumerable<DataRow> rows, string insert, Func<DataRow, object[]> values)
        {
            // The delete runs first and always runs, so an empty rows sequence leaves the target
            // cleared; deleted rows are not part of the returned count.
            DbHelper.ExecuteNonQuery(delete, deleteValues);
            // Each row gets its own insert. Inserts written as insert ... select return 0 when the
            // select finds no matching parent, so a rejected row just lowers the sum.
            return rows.Sum(row => DbHelper.ExecuteNonQuery(insert, values(row)));
        }

        /// <summary>
        /// 新增用户（当前账套），返回新的 UserID
        /// </summary>
        public static int AddUserInfo(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            // The insert and last_insert_id() run as one scalar batch, so the new key comes back
            // with the insert. IsWorker defaults to 0 and ValueFlag to 1 when null, and the
            // account comes from sUserInfo rather than the entity.
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_User (AccountID, UserCode, UserName, Password, WorkCode, OrganizationID, IsWorker, ValueFlag, Remarks, PLCID) " +
                "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID, requestEntity.UserCode, requestEntity.UserName, requestEntity.Password,
                requestEntity.WorkCode, requestEntity.OrganizationID, requestEntity.IsWorker ?? 0, requestEntity.ValueFlag ?? 1, requestEntity.Remarks, requestEntity.PLCID));
        }

        /// <summary>
        /// 修改用户（不改密码），返回修改的行数
        /// </summary>
        public static int EditUserInfo(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            // Password is not in the set list. Both UserID and AccountID must match, so a user of
            // another account yields 0 rows.
            return DbHelper.ExecuteNonQuery("update TP_MST_User set UserCode = ?, UserName = ?, WorkCode = ?, OrganizationID = ?, IsWorker = ?, ValueFlag = ?, Remarks = ?, PLCID = ? " +
                "where UserID = ? and AccountID = ?", requestEntity.UserCode, requestEntity.UserName, requestEntity.WorkCode, requestEntity.OrganizationID,
                requestEntity.IsWorker ?? 0, requestEntity.ValueFlag ?? 1, requestEntity.Remarks, requestEntity.PLCID, requestEntity.UserID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 解锁用户，返回修改的行数
        /// </summary>
        public static int UnlockUserStatus(int UserID, SUserInfo sUserInfo)
        {
            // Only IsLocked is cleared; an id from another account changes 0 rows.
            return DbHelper.ExecuteNonQuery("update TP_MST_User set IsLocked = 0 where UserID = ? and AccountID = ?", UserID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 保存账套内编码和名称相符的用户的密码（与登录相同，存于 Password）；返回用户编码，无此用户时为 null
        /// </summary>
        public static string SaveUserPassWord(string userPassWord, string userCode, string userName, SUserInfo sUserInfo)
        {
            // Account, code and name must all match. Any positive count maps to userCode, and zero
            // maps to null.
            return DbHelper.ExecuteNonQuery("update TP_MST_User set Password = ? where AccountID = ? and UserCode = ? and UserName = ?",
                userPassWord, sUserInfo.AccountID, userCode, userName) > 0 ? userCode : null;
        }

        /// <summary>
        /// 以 StaffTable（StaffID）替换用户绑定的员工，只绑定同账套的员工；返回绑定的个数
        /// </summary>
        public static int AddUserStaff(int UserId, DataTable StaffTable, SUserInfo sUserInfo)
        {
            // The delete joins TP_MST_User, so it removes bindings only for a user in the caller's
            // account. Each insert selects through that user and a TP_HR_Staff row of the same
            // account, so a StaffID from elsewhere inserts 0 rows and is not counted. Example:
            // StaffIDs 5 and 6 of this account plus a foreign 9 give 2.
            return DbHelper.InTransaction(() => ReplaceRows(
                "delete us from TP_MST_UserStaff us join TP_MST_User u on u.UserID = us.UserID where us.UserID = ? and u.AccountID = ?",
                new object[] { UserId, sUserInfo.AccountID }, StaffTable.Select(),
                "insert into TP_MST_UserStaff (UserID, StaffID) select u.UserID, s.StaffID from TP_MST_User u join TP_HR_Staff s on s.AccountID = u.AccountID " +
                "where s.StaffID = ? and u.UserID = ? and u.AccountID = ?",
                row => new[] { row["StaffID"], UserId, sUserInfo.AccountID }));
        }

        /// <summary>
        /// 以表中各行（UJobsID, StaffID, SJobsID；SJobsID 为空时取员工的职位）替换用户布署的员工；返回布署的行数
        /// </summary>
        public static int SaveDeploystaffData(int userID, DataTable dataDeploystaffData, SUserInfo sUserInfo)
        {
            // Same replace pattern as AddUserStaff. coalesce(?, s.JobsID) stores the row's
            // SJobsID, or the staff member's own JobsID when SJobsID is DBNull. UJobsID is written
            // as given.
            return DbHelper.InTransaction(() => ReplaceRows(
                "delete d from TP_MST_UserDeployStaff d join TP_MST_User u on u.UserID = d.UserID where d.UserID = ? and u.AccountID = ?",
                new object[] { userID, sUserInfo.AccountID }, dataDeploystaffData.Select(),
                "insert into TP_MST_UserDeployStaff (UserID, UJobsID, StaffID, SJobsID) select u.UserID, ?, s.StaffID, coalesce(?, s.JobsID) " +
                "from TP_MST_User u join TP_HR_Staff s on s.AccountID = u.AccountID where s.StaffID = ? and u.UserID = ? and u.AccountID = ?",
                row => new[] { row["UJobsID"], row["SJobsID"], row["StaffID"], userID, sUserInfo.AccountID }));
        }

        /// <summary>
        /// 以 rows 替换用户（须属当前账套）的数据权限；PurviewID 为空的行不写
        /// </summary>
        private static int ReplacePurview(int userID, IEnumerable<DataRow> rows, SUserInfo sUserInfo)
        {
            // Rows with a DBNull PurviewID are filtered out before insert, but the delete still
            // runs, so such rows cannot keep an old right. Inserts select from TP_MST_User by id
            // and account, so for a foreign user nothing is inserted.
            return ReplaceRows("delete p from TP_MST_UserPurview p join TP_MST_User u on u.UserID = p.UserID where p.UserID = ? and u.AccountID = ?",
                new object[] { userID, sUserInfo.AccountID }, rows.Where(row => row["PurviewID"] != DBNull.Value),
                "insert into TP_MST_UserPurview (UserID, PurviewType, PurviewID) select UserID, ?, ? from TP_MST_User where UserID = ? and AccountID = ?",
                row => new[] { row["PurviewType"], row["PurviewID"], userID, sUserInfo.AccountID });
        }

        /// <summary>
        /// 以 rows 替换用户（须属当前账套）一类（rightType）的功能权限；许可类型照客户端所给保存，licenseType 为 null 时取行中的 LicenseType。
        /// FunctionCode 为空的行不写
        /// </summary>
        private static int ReplaceFunctionRight(int userID, int rightType, object licenseType, IEnumerable<DataRow> rows, SUserInfo sUserInfo)
        {
            // The delete is limited to one RightType, so saving type 1 leaves type 2 rights
            // intact. licenseType ?? row["LicenseType"] lets a non-null argument override every
            // row. SaveUserFunctionRightList passes null, so each row keeps its own value.
            return ReplaceRows("delete r from TP_MST_UserFunctionRight r join TP_MST_User u on u.UserID = r.UserID where r.UserID = ? and u.AccountID = ? and r.RightType = ?",
                new object[] { userID, sUserInfo.AccountID, rightType }, rows.Where(row => row["FunctionCode"] != DBNull.Value),
                "insert into TP_MST_UserFunctionRight (UserID, RightType, FunctionCode, LicenseType) select UserID, ?, ?, ? from TP_MST_User where UserID = ? and AccountID = ?",
                row => new[] { rightType, row["FunctionCode"], licenseType ?? row["LicenseType"], userID, sUserInfo.AccountID });
        }

        /// <summary>
        /// 保存用户的数据权限：各表的行（PurviewType, PurviewID）替换原有的；返回写入行数
        /// </summary>
        public static int SaveUserRight(DataSet userRightData, int userID, SUserInfo sUserInfo)
        {
            // The rows of all tables in the DataSet are merged into one sequence, so every purview
            // type is replaced in a single delete-and-insert pass, and a table left out of the set
            // loses its rights.
            return DbHelper.InTransaction(() => ReplacePurview(userID, userRightData.Tables.Cast<DataTable>().SelectMany(table => table.Select()), sUserInfo));
        }

        /// <summary>
        /// 保存多个用户的数据权限（GetFunctionUserPurviewList 的表）：表中各用户的权限换为其行；返回写入行数
        /// </summary>
        public static int SaveUserRightList(DataTable userRightData, SUserInfo sUserInfo)
        {
            // Rows are grouped by UserID, and each group replaces that user's purview; users
            // absent from the table are untouched. Example: rows for users 3, 3 and 7 give two
            // ReplacePurview calls whose insert counts are summed. A DBNull UserID makes
            // Convert.ToInt32 throw.
            return DbHelper.InTransaction(() => userRightData.Select().GroupBy(row => Convert.ToInt32(row["UserID"]))
                .Sum(user => ReplacePurview(user.Key, user, sUserInfo)));
        }

        /// <summary>
        /// 保存用户的客户端功能权限（首表的 FunctionCode），带许可类型
        /// </summary>
        public static FunRightResultEntity SaveUserFunctionRight(DataSet userRightData, int userID, int licenseType, SUserInfo sUserInfo)
        {
            // RightType 1 is fixed here, and the licenseType argument overrides any LicenseType
            // column; only Tables[0] is read.
            return new FunRightResultEntity { Result = DbHelper.InTransaction(() => ReplaceFunctionRight(userID, 1, licenseType, userRightData.Tables[0].Select(), sUserInfo)) };
        }

        /// <summary>
        /// 保存用户的客户端与手持机功能权限（各取首表），带许可类型
        /// </summary>
        public static FunRightResultEntity SaveUserFunctionTwoRight(DataSet userRightData, int userID, int licenseType, SUserInfo sUserInfo, DataSet userRightTwoData)
        {
            // Both replacements run in one transaction, type 1 from the first DataSet and type 2
            // from the second, with the same licenseType; Result is the sum of inserted rows.
            return new FunRightResultEntity
            {
                Result = DbHelper.InTransaction(() => ReplaceFunctionRight(userID, 1, licenseType, userRightData.Tables[0].Select(), sUserInfo)
                    + ReplaceFunctionRight(userID, 2, licenseType, userRightTwoData.Tables[0].Select(), sUserInfo))
            };
        }

        /// <summary>
        /// 保存多个用户的功能权限（GetFunctionUsersList/TwoList 的表）：表中各用户各类的权限换为其行
        /// </summary>
        public static FunRightResultEntity SaveUserFunctionRightList(DataTable userRightData, SUserInfo sUserInfo)
        {
            // Grouping on the UserID and RightType pair replaces each combination present
            // separately, so a type with no rows for a user stays as it is. Passing null for
            // licenseType keeps each row's LicenseType.
            return new FunRightResultEntity
            {
                Result = DbHelper.InTransaction(() => userRightData.Select()
                    .GroupBy(row => new { UserID = Convert.ToInt32(row["UserID"]), RightType = Convert.ToInt32(row["RightType"]) })
                    .Sum(user => ReplaceFunctionRight(user.Key.UserID, user.Key.RightType, null, user, sUserInfo)))
            };
        }

        /// <summary>
        /// 保存组织机构：OrganizationID 为 0 时新增（上级变为非叶子），否则改名称、有效性和备注。返回组织ID，没有该组织时为 0
        /// </summary>
        public static int SaveOrganization(OrganizationEntity requestEntity)
        {
            OrganizationEntity e = requestEntity;
            // A positive OrganizationID means update. The account check uses the entity's
            // AccountID, not a session, and a null ValueFlag keeps the stored value. Zero changed
            // rows returns 0 instead of the id.
            if (e.OrganizationID > 0)
                return DbHelper.ExecuteNonQuery("update TP_MST_Organization set OrganizationName = ?, ValueFlag = coalesce(?, ValueFlag), Remarks = ? " +
                    "where OrganizationID = ? and AccountID = ?", e.OrganizationName, e.ValueFlag, e.Remarks, e.OrganizationID, e.AccountID) > 0 ? e.OrganizationID : 0;
            // A null code becomes empty so the length arithmetic below works; with a length of 3
            // or less, the parent update matches nothing.
            string code = e.OrganizationCode ?? "";
            // The parent is the organization whose code is this code minus its last three
            // characters, and it gets LeafFlag 0. Example: new code 001002 has length 6, so the
            // row with code left(code, 3) = 001 is marked non-leaf. Parameters fill the ? marks in
            // order, which is why code and its length appear twice.
            return DbHelper.InTransaction(() => Convert.ToInt32(DbHelper.ExecuteScalar(
                "insert into TP_MST_Organization (AccountID, OrganizationCode, OrganizationName, ValueFlag, Remarks) values (?, ?, ?, ?, ?);" +
                "update TP_MST_Organization set LeafFlag = 0 where AccountID = ? and ? > 3 and OrganizationCode = left(?, ? - 3);" +
                "select last_insert_id()", e.AccountID, code, e.OrganizationName, e.ValueFlag ?? 1, e.Remarks,
                e.AccountID, code.Length, code, code.Length)));
        }

        /// <summary>
        /// 保存岗位（PostID, PostCode, PostName, ValueFlag, Remarks），返回保存的行数
        /// </summary>
        public static int SavePostData(DataTable datatPostData, SUserInfo sUserInfo)
        {
            // Post rows go through SaveRows with account scoping; new ids are not passed back
            // (added is null).
            return SaveRows(datatPostData, "TP_MST_Post", "PostID", sUserInfo, null, "PostCode", "PostName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存内部组织（TecDepID, TecDepCode, TecDepName, ValueFlag, Remarks），返回保存的行数
        /// </summary>
        public static int SaveTecDepData(SUserInfo sUserInfo, DataTable datatData)
        {
            return SaveRows(datatData, "TP_MST_TecDep", "TecDepID", sUserInfo, null, "TecDepCode", "TecDepName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存职位（JobsID, JobsCode, JobsName, JobsPriceType, ValueFlag, Remarks），返回保存的行数
        /// </summary>
        public static int SavetJobsData(DataTable datatJobsData, SUserInfo sUserInfo)
        {
            // JobsPriceType, like every listed column, is written only when the client table has
            // that column.
            return SaveRows(datatJobsData, "TP_MST_Jobs", "JobsID", sUserInfo, null, "JobsCode", "JobsName", "JobsPriceType", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存内部组织调动：StaffIDs 的员工调入 TecDepID，记下各自调出的内部组织。
        /// PTID 大于 0 时修改该调动：原调动的员工先回到调出的内部组织。返回调动ID，本账套没有该调动时为 0
        /// </summary>
        public static int SaveTransfer(TecDepEntity tecDepEntity, SUserInfo sUserInfo)
        {
            TecDepEntity e = tecDepEntity;
            int account = sUserInfo.AccountID;
            return DbHelper.InTransaction(() =>
            {
                int ptid = e.PTID;
                // A positive PTID edits an existing transfer; zero or a negative value creates
                // one.
                if (ptid > 0)
                {
                    // The header update also serves as the account check: zero rows means the
                    // transfer is not in this account, and nothing else runs.
                    if (DbHelper.ExecuteNonQuery("update TP_MST_Transfer set TransferDate = ?, TecDepID = ?, Remarks = ? where PTID = ? and AccountID = ?",
                        e.TransferDate, e.TecDepID, e.Remarks, ptid, account) == 0)
                        return 0;
                    // Before the old detail rows are deleted, each listed staff member's TecDepID
                    // is restored to FromTecDepID; deleting first would lose the departments the
                    // staff came from. The details are then rebuilt from StaffIDs below.
                    DbHelper.ExecuteNonQuery("update TP_HR_Staff s join TP_MST_TransferDetail x on x.StaffID = s.StaffID set s.TecDepID = x.FromTecDepID where x.PTID = ?;" +
                        "delete from TP_MST_TransferDetail where PTID = ?", ptid, ptid);
                }
                else
                    ptid = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Transfer (AccountID, TransferDate, TecDepID, Remarks, CreateUserID) " +
                        "values (?, ?, ?, ?, ?); select last_insert_id()", account, e.TransferDate, e.TecDepID, e.Remarks, sUserInfo.UserID));
                // Each staff row first records its current TecDepID as FromTecDepID and then moves
                // to the target. Both statements filter by StaffID and account, so a foreign or
                // missing id writes no detail and moves nobody. An empty StaffIDs leaves a header
                // with no details.
                foreach (int staffID in e.StaffIDs)
                    DbHelper.ExecuteNonQuery("insert into TP_MST_TransferDetail (PTID, StaffID, FromTecDepID) select ?, StaffID, TecDepID from TP_HR_Staff where StaffID = ? and AccountID = ?;" +
                        "update TP_HR_Staff set TecDepID = ? where StaffID = ? and AccountID = ?", ptid, staffID, account, e.TecDepID, staffID, account);
                // On edit this is the incoming PTID; on insert it is the new key.
                return ptid;
            });
        }

        /// <summary>
        /// 在一个事务中保存 data 的各行（删除的行不管）到 table 的 columns（data 中没有的列不管）：
        /// idColumn 为空或不大于 0 的行新增，交给 added 新主键；其余按主键修改。
        /// sUserInfo 不为 null 时新增的行属于其账套，只改其账套的行。返回新增和修改的行数。
        /// </summary>
        internal static int SaveRows(DataTable data, string table, string idColumn, SUserInfo sUserInfo, Action<object> added, params string[] columns)
        {
            // Columns the client table lacks are dropped, so a partial table updates only the
            // fields it carries.
            string[] cols = columns.Where(data.Columns.Contains).ToArray();
            // A null sUserInfo means no account value reaches SaveRow; SaveAccountData passes null
            // here.
            int? account = sUserInfo == null ? (int?)null : sUserInfo.AccountID;
            return DbHelper.InTransaction(() =>
            {
                int count = 0;
                // Select() with no filter returns current rows and leaves out deleted ones, so
                // deletions in the client table are ignored.
                foreach (DataRow row in data.Select())
                {
                    // Concatenating with an empty string turns DBNull into ""; a table without the
                    // id column treats every row as new.
                    string id = data.Columns.Contains(idColumn) ? row[idColumn] + "" : "";
                    // Empty or non-positive ids are inserted. Example: id 0 or -1 inserts, id 15
                    // updates row 15. A non-numeric id makes Convert.ToInt32 throw.
                    bool add = id == "" || Convert.ToInt32(id) <= 0;
                    // SaveRow gets null as the id for inserts; its result is used as the new key
                    // for inserts and as the changed-row count for updates.
                    int saved = DbHelper.SaveRow(table, idColumn, add ? null : id, account, cols, cols.Select(c => row[c]));
                    // added runs inside the InTransaction delegate, right after each new row, with
                    // the returned key.
                    if (add && added != null)
                        added(saved);
                    // An insert counts as 1 whatever SaveRow returned; an update adds the returned
                    // count, so an update matching nothing adds 0.
                    count += add ? 1 : saved;
                }
                return count;
            });
        }

        /// <summary>
        /// 换掉报表的来源工序：dsSourse 第一个表的 ProcedureID 列中本账套的工序
        /// </summary>
        private static void SaveRptSources(int rptProcedureID, DataSet dsSourse, SUserInfo sUserInfo)
        {
            // Sources are removed by RptProcedureID alone. The callers either check the report's
            // account first (UpdateRptProcedure) or have just created it (AddRptProcedure).
            DbHelper.ExecuteNonQuery("delete from TP_MST_RptSourceProcedure where RptProcedureID = ?", rptProcedureID);
            // The select through TP_MST_Procedure skips procedures of other accounts. insert
            // ignore turns insert errors such as duplicate keys into skipped rows.
            foreach (DataRow row in dsSourse.Tables[0].Select())
                DbHelper.ExecuteNonQuery("insert ignore into TP_MST_RptSourceProcedure (RptProcedureID, ProcedureID) " +
                    "select ?, ProcedureID from TP_MST_Procedure where ProcedureID = ? and AccountID = ?", rptProcedureID, row["ProcedureID"], sUserInfo.AccountID);
        }

        /// <summary>
        /// 新增报表定义及其来源工序，返回新的 RptProcedureID
        /// </summary>
        public static int AddRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                // ifnull gives ValueFlag 1 when the entity's flag is null. The new id feeds
                // SaveRptSources in the same delegate.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_RptProcedure (AccountID, RptProcedureCode, RptProcedureName, ValueFlag) " +
                    "values (?, ?, ?, ifnull(?, 1)); select last_insert_id()", sUserInfo.AccountID, rptProcedureEntity.RptProcedureCode,
                    rptProcedureEntity.RptProcedureName, rptProcedureEntity.ValueFlag));
                SaveRptSources(id, dsSourse, sUserInfo);
                return id;
            });
        }

        /// <summary>
        /// 保存账套：新账套同时建用户 admin，密码为 defaultPassword，以便登录；并按当前账套的系统参数建其参数行（值未设）。返回保存的行数
        /// </summary>
        public static int SaveAccountData(DataTable accountData, string defaultPassword, SUserInfo sUserInfo)
        {
            // Account rows are saved without account scoping (null sUserInfo). For each new
            // account, the added callback inserts an admin user with defaultPassword and copies
            // SettingCode, SettingType and SettingName from the caller's account settings, leaving
            // SettingValue unset. Updated accounts get neither.
            return SaveRows(accountData, "TP_MST_Account", "AccountID", null,
                id => DbHelper.ExecuteNonQuery("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'admin', 'Administrator', ?); " +
                    "insert into TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName) select ?, SettingCode, SettingType, SettingName " +
                    "from TP_MST_SystemSetting where AccountID = ?", id, defaultPassword, id, sUserInfo.AccountID),
                "AccountCode", "AccountName", "ValueFlag");
        }

        /// <summary>
        /// 保存账套内的数据字典，返回保存的行数
        /// </summary>
        public static int SaveDictionaryData(SUserInfo sUserInfo, DataTable dataDictionaryData)
        {
            // DictionaryType and DisplayNo, like the other listed columns, are written only when
            // present in the client table.
            return SaveRows(dataDictionaryData, "TP_MST_DataDictionary", "DictionaryID", sUserInfo, null,
                "DictionaryType", "DictionaryValue", "DisplayNo", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存账套内的公司标识，返回保存的行数
        /// </summary>
        public static int SaveLogoData(DataTable datatLogoData, SUserInfo sUserInfo)
        {
            return SaveRows(datatLogoData, "TP_MST_Logo", "LogoID", sUserInfo, null, "LogoCode", "LogoName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 按 SettingCode 改账套内系统参数的值，返回改的行数
        /// </summary>
        public static int SaveSystemData(DataTable datatSystemData, SUserInfo sUserInfo)
        {
            // Rows are matched by SettingCode within the account. A code not present there updates
            // nothing and adds 0; no setting rows are inserted.
            return DbHelper.InTransaction(() => datatSystemData.Select().Sum(row => DbHelper.ExecuteNonQuery(
                "update TP_MST_SystemSetting set SettingValue = ? where AccountID = ? and SettingCode = ?", row["SettingValue"], sUserInfo.AccountID, row["SettingCode"])));
        }

        /// <summary>
        /// 停用账套内的报表定义，返回改的行数
        /// </summary>
        public static int StopRptProcedure(RptProcedureEntity rptProcedureEntity, SUserInfo sUserInfo)
        {
            // The report is disabled by setting ValueFlag 0, not deleted, and its source
            // procedures are left as they are.
            return DbHelper.ExecuteNonQuery("update TP_MST_RptProcedure set ValueFlag = 0 where RptProcedureID = ? and AccountID = ?",
                rptProcedureEntity.RptProcedureID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 修改账套内的报表定义并换掉其来源工序，返回改的行数（不是本账套的为 0，不动来源工序）
        /// </summary>
        public static int UpdateRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                // ifnull keeps the stored ValueFlag when the entity's is null.
                int count = DbHelper.ExecuteNonQuery("update TP_MST_RptProcedure set RptProcedureCode = ?, RptProcedureName = ?, ValueFlag = ifnull(?, ValueFlag) " +
                    "where RptProcedureID = ? and AccountID = ?", rptProcedureEntity.RptProcedureCode, rptProcedureEntity.RptProcedureName,
                    rptProcedureEntity.ValueFlag, rptProcedureEntity.RptProcedureID, sUserInfo.AccountID);
                // Sources are replaced only after the update shows the report is in this account;
                // otherwise they are left alone and 0 is returned.
                if (count > 0)
                    SaveRptSources(rptProcedureEntity.RptProcedureID, dsSourse, sUserInfo);
                return count;
            });
        }

        /// <summary>
        /// 保存货物等级
        /// </summary>
        public static int SaveGoodsLevelData(DataTable datatGoodsLevelData, SUserInfo sUserInfo)
        {
            return SaveRows(datatGoodsLevelData, "TP_MST_GoodsLevel", "GoodsLevelID", sUserInfo, null,
                "GoodsLevelCode", "GoodsLevelName", "GoodsLevelTypeID", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存货物类型，再按编码重设账套中各类型的叶子标记（有下级编码的不是叶子）
        /// </summary>
        public static int SaveGoodsTypeData(DataTable dataGoodsTypeData, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                // Rows are saved before the leaf pass, so the pass sees new and changed codes.
                int count = SaveRows(dataGoodsTypeData, "TP_MST_GoodsType", "GoodsTypeID", sUserInfo, null,
                    "GoodsTypeCode", "GoodsTypeName", "ValueFlag", "Remarks");
                // A type is a leaf when no other type in the account has a code that starts with
                // its code and has at least one more character ('_%'). Example: with 01 and 0101
                // present, 01 gets LeafFlag 0 and 0101 gets 1. Every type of the account is
                // recomputed, not just the saved ones.
                DbHelper.ExecuteNonQuery("update TP_MST_GoodsType t set LeafFlag = not exists (select 1 from TP_MST_GoodsType c " +
                    "where c.AccountID = t.AccountID and c.GoodsTypeCode like concat(t.GoodsTypeCode, '_%')) where t.AccountID = ?", sUserInfo.AccountID);
                return count;
            });
        }

        /// <summary>
        /// 保存模具类型
        /// </summary>
        public static int SavetGMouldTypeData(DataTable datatGMouldTypeData, SUserInfo sUserInfo)
        {
            return SaveRows(datatGMouldTypeData, "TP_MST_GMouldType", "GMouldTypeID", sUserInfo, null,
                "GMouldTypeCode", "GMouldTypeName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 新增账套内的温度计（有效性为空时有效），返回新的 ThermometerID
        /// </summary>
        public static int AddThermometerEntity(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            // ifnull defaults ValueFlag to 1, and the new key comes from last_insert_id() in the
            // same batch.
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Thermometer (AccountID, ThermometerCode, ThermometerName, KilnID, ValueFlag, Remarks) " +
                "values (?, ?, ?, ?, ifnull(?, 1), ?); select last_insert_id()", sUserInfo.AccountID, thermometerEntity.ThermometerCode,
                thermometerEntity.ThermometerName, thermometerEntity.KilnID, thermometerEntity.ValueFlag, thermometerEntity.Remarks));
        }

        /// <summary>
        /// 保存账套内的窑车，返回保存的行数
        /// </summary>
        public static int SaveKilnCarData(SUserInfo sUserInfo, DataTable datatKilnCarData)
        {
            // KilnID, the parent kiln, is written as given by the client row.
            return SaveRows(datatKilnCarData, "TP_MST_KilnCar", "KilnCarID", sUserInfo, null, "KilnID", "KilnCarCode", "KilnCarName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存账套内的窑炉，返回保存的行数
        /// </summary>
        public static int SaveKilnData(SUserInfo sUserInfo, DataTable datatKilnData)
        {
            return SaveRows(datatKilnData, "TP_MST_Kiln", "KilnID", sUserInfo, null, "KilnCode", "KilnName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 修改账套内的温度计（有效性为空时不改），返回改的行数
        /// </summary>
        public static int UpdateThermometerEntity(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            // Unlike the insert, a null ValueFlag keeps the stored value; the account check makes
            // a foreign ThermometerID change 0 rows.
            return DbHelper.ExecuteNonQuery("update TP_MST_Thermometer set ThermometerCode = ?, ThermometerName = ?, KilnID = ?, ValueFlag = ifnull(?, ValueFlag), " +
                "Remarks = ? where ThermometerID = ? and AccountID = ?", thermometerEntity.ThermometerCode, thermometerEntity.ThermometerName,
                thermometerEntity.KilnID, thermometerEntity.ValueFlag, thermometerEntity.Remarks, thermometerEntity.ThermometerID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 按客户端所编辑表的行状态写入本账套的 dbTable：新增行插入，修改行、删除行按主键 key 更新、删除；
        /// 只写 cols 中表里有的列（新增行的空值留给默认值）。返回影响的行数
        /// </summary>
        private static int DefectSave(DataTable table, string dbTable, string key, SUserInfo sUserInfo, params string[] cols)
        {
            // A null table counts as nothing saved, so SaveDefectRelation may pass either table as
            // null.
            if (table == null)
                return 0;
            return DbHelper.InTransaction(() =>
            {
                int count = 0;
                // Rows is iterated instead of Select(), so deleted rows are visited too. If the
                // client table has had AcceptChanges called, every row is Unchanged and nothing is
                // written.
                foreach (DataRow row in table.Rows)
                {
                    DataRowState state = row.RowState;
                    // Only Added, Modified and Deleted rows produce SQL.
                    if (state == DataRowState.Unchanged || state == DataRowState.Detached)
                        continue;
                    List<object> values = new List<object>();
                    // Deleted rows keep this plain delete; the other states replace sql below.
                    string sql = "delete from " + dbTable;
                    if (state != DataRowState.Deleted)
                    {
                        // Inserts use MySQL's insert ... set form, so the same "col = ?" pieces
                        // serve both insert and update. In this branch AccountID is set first from
                        // the caller, overriding any account in the row.
                        sql = (state == DataRowState.Added ? "insert into " : "update ") + dbTable + " set AccountID = ?";
                        values.Add(sUserInfo.AccountID);
                        foreach (string col in cols)
                            if (table.Columns.Contains(col) && !(state == DataRowState.Added && row[col] is System.DBNull))
                            {
                                sql += ", " + col + " = ?";
                                values.Add(row[col]);
                            }
                    }
                    if (state != DataRowState.Added)
                    {
                        // Modified and deleted rows are matched on both the key and the caller's
                        // account, so a foreign key changes 0 rows.
                        sql += " where " + key + " = ? and AccountID = ?";
                        // The Original version is read because a deleted row's current values
                        // cannot be accessed. Example: a row loaded with DefectID 12 matches where
                        // DefectID = 12 even after being deleted.
                        values.Add(row[key, DataRowVersion.Original]);
                        values.Add(sUserInfo.AccountID);
                    }
                    count += DbHelper.ExecuteNonQuery(sql, values.ToArray());
                }
                return count;
            });
        }

        /// <summary>
        /// 保存缺陷
        /// </summary>
        public static int SaveDefectData(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            // DefectTypeID, the defect's type, is written as given when the column is present.
            return DefectSave(dataDefectData, "TP_MST_Defect", "DefectID", sUserInfo, "DefectCode", "DefectName", "DefectTypeID", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存缺陷扣分
        /// </summary>
        public static int SaveDefectDeduction(DataTable dataDefectDeduction, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectDeduction, "TP_MST_DefectDeduction", "DefectDeductionID", sUserInfo,
                "DefectDeductionCode", "DefectDeductionNum", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存缺陷罚分
        /// </summary>
        public static int SaveDefectFineData(DataTable dataDefectFineData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectFineData, "TP_MST_DefectFine", "DefectFineID", sUserInfo, "DefectFineCode", "DefectFineValue", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存缺陷位置
        /// </summary>
        public static int SaveDefectPositionsData(DataTable dataDefectPositionData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectPositionData, "TP_MST_DefectPosition", "DefectPositionID", sUserInfo,
                "DefectPositionCode", "DefectPositionName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 在一个事务中保存罚分和扣分的关联组
        /// </summary>
        public static int SaveDefectRelation(DataTable dataDefectFineRelation, DataTable dataDefectDeductionRelation, SUserInfo sUserInfo)
        {
            // Both tables are written in one transaction and their affected-row counts are summed;
            // either table may be null.
            return DbHelper.InTransaction(() =>
                DefectSave(dataDefectFineRelation, "TP_MST_DefectFineRelation", "DefectFineRelationID", sUserInfo, "DefectFineID", "DefectID", "DefectPositionID") +
                DefectSave(dataDefectDeductionRelation, "TP_MST_DefectDeductionRelation", "DefectDeductionRelationID", sUserInfo,
                    "DefectDeductionID", "DefectID", "DefectPositionID"));
        }

        /// <summary>
        /// 保存缺陷类型
        /// </summary>
        public static int SaveDefectTypeData(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            // Defect types go through the same RowState-driven save as defects.
            return DefectSave(dataDefectData, "TP_MST_DefectType", "DefectTypeID", sUserInfo, "DefectTypeCode", "DefectTypeName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存半成品缺陷位置
        /// </summary>
        public static int SaveScdefectPosition(DataTable dataDefectPositionData, SUserInfo sUserInfo)
        {
            return DefectSave(dataDefectPositionData, "TP_MST_ScDefectPosition", "ScDefectPositionID", sUserInfo,
                "DefectPositionCode", "DefectPositionName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存半成品缺陷
        /// </summary>
        public static int SaveSemicheckDefect(DataTable dataDefectData, SUserInfo sUserInfo)
        {
            // SemiCheckTypeID is written as given when the column is present.
            return DefectSave(dataDefectData, "TP_MST_SemiCheckDefect", "SemiCheckDefectID", sUserInfo,
                "SemiCheckTypeID", "DefectCode", "DefectName", "ValueFlag", "Remarks");
        }

        /// <summary>
        /// 保存报废原因表（列 ScrapRreasonID、ScrapReasonCode、ScrapReasonName、ValueFlag、Remarks）：
        /// ScrapRreasonID 为空或 0 的行新增，其余按 ID 修改（停用用 ValueFlag，删除的行不处理）。Result 为保存的行数
        /// </summary>
        public static ServiceResultEntity SaveScrapReasonData(DataTable scrapReasonData, SUserInfo sUserInfo)
        {
            // Result is SaveRows' count: 1 for each inserted row plus the rows changed by updates.
            return new ServiceResultEntity { Result = SaveRows(scrapReasonData, "TP_MST_ScrapReason", "ScrapRreasonID", sUserInfo, null,
                "ScrapReasonCode", "ScrapReasonName", "ValueFlag", "Remarks") };
        }

        /// <summary>
        /// 工序的可生产商品：Properties["ProcedureID"] 的商品换成 cre.Data.Tables[0] 的 GoodsID；Result 为商品数
        /// </summary>
        public static ServiceResultEntity SetGoodsToProcedure(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object procedureID = cre.Properties["ProcedureID"];
            int count = DbHelper.InTransaction(() =>
            {
                // The delete joins TP_MST_Procedure, so a procedure of another account loses
                // nothing.
                DbHelper.ExecuteNonQuery("delete gp from TP_MST_GoodsProcedure gp join TP_MST_Procedure p on p.ProcedureID = gp.ProcedureID " +
                    "where gp.ProcedureID = ? and p.AccountID = ?", procedureID, sUserInfo.AccountID);
                // Each GoodsID is inserted only when the procedure is in the caller's account; the
                // sum of inserted rows becomes Result.
                return cre.Data.Tables[0].Rows.Cast<DataRow>().Sum(row => DbHelper.ExecuteNonQuery(
                    "insert into TP_MST_GoodsProcedure (ProcedureID, GoodsID) select ProcedureID, ? from TP_MST_Procedure " +
                    "where ProcedureID = ? and AccountID = ?", row["GoodsID"], procedureID, sUserInfo.AccountID));
            });
            return new ServiceResultEntity { Result = count };
        }
    }
}
