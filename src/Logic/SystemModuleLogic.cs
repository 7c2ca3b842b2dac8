/*
 * Serves the system-module master data of one account: users with their function and data rights,
 * staff and jobs, the organisation tree and staff transfers, goods and their types and levels,
 * kilns, defects, label templates with print logs, devices and pick lists. Nearly every method
 * builds one SQL text and passes it with positional values to DbHelper. It returns the DataSet, or
 * wraps it in a ServiceResultEntity whose Status or Result sums up the outcome. Most queries bind
 * SUserInfo.AccountID first to stay inside the caller's account. Private helpers take table names,
 * columns or flags, so most public methods differ only in the arguments they pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    /// <summary>
    /// 系统模块逻辑：用户与权限、组织机构、系统设置与报表定义、货物与模具类型、窑炉、缺陷、标签打印、公共模块的主数据
    /// </summary>
    public class SystemModuleLogic
    {
        /// <summary>
        /// Column list shared by the user lookups. It ends with the FROM clause and a trailing
        /// space, so callers can append a where clause directly. The left join keeps users that
        /// have no organisation, giving them a null OrganizationName instead of dropping the row.
        /// </summary>
        private const string UserSelect = "select u.UserID, u.UserCode, u.UserName, u.WorkCode, u.OrganizationID, o.OrganizationName, " +
            "u.IsWorker, u.IsLocked, u.ValueFlag, u.Remarks, u.PLCID from TP_MST_User u left join TP_MST_Organization o on o.OrganizationID = u.OrganizationID ";

        /// <summary>
        /// 用户（不含密码），where 为条件
        /// </summary>
        private static DataSet SelectUsers(string where, params object[] values)
        {
            // The where text is spliced between the column list and the fixed ordering, so it must
            // begin with "where" and hold as many ? marks as values are passed. Rows always come
            // back ordered by UserCode.
            return DbHelper.GetDataSet(UserSelect + where + " order by u.UserCode", values);
        }

        /// <summary>
        /// 重新取登录数据：验证并记录（LANVIVEXLogic，会话不变），返回用户、其功能权限、数据权限三张表
        /// </summary>
        public static DataSet DoLoginRefresh(LoginRequestEntity requestEntity, string loginType)
        {
            // LANVIVEXLogic checks and records the login first; only the UserID of its current
            // user is taken from the result to key the three queries below.
            int userID = LANVIVEXLogic.LANVIVEXLogic.DoLoginRefresh(requestEntity, loginType).CurrentUserEntity.UserID;
            // Three statements in one call give three tables in order: the user row from
            // UserSelect, its function rights, then its data rights. Each statement has one ? for
            // the user, which is why userID is passed three times.
            return DbHelper.GetDataSet(UserSelect + "where u.UserID = ?;" +
                "select RightType, FunctionCode, LicenseType from TP_MST_UserFunctionRight where UserID = ? order by RightType, FunctionCode;" +
                "select PurviewType, PurviewID from TP_MST_UserPurview where UserID = ? order by PurviewType, PurviewID", userID, userID, userID);
        }

        /// <summary>
        /// 查询用户：账套内按实体中的条件，isWorker 为是否人员
        /// </summary>
        private static DataSet SearchUsers(SUserEntity requestEntity, int? isWorker, SUserInfo sUserInfo)
        {
            // Each optional filter is written as "(? is null or col = ?)", so its value is bound
            // twice in that order; a null value makes the first test true and drops the filter. A
            // null code or name becomes "", and like '%%' then matches every non-null value.
            // Example: UserCode "01", OrganizationID null and isWorker 1 return the account's
            // workers whose code contains 01, in any organisation.
            return SelectUsers("where u.AccountID = ? and u.UserCode like concat('%', ?, '%') and u.UserName like concat('%', ?, '%') " +
                "and (? is null or u.OrganizationID = ?) and (? is null or u.IsWorker = ?) and (? is null or u.ValueFlag = ?)",
                sUserInfo.AccountID, requestEntity.UserCode ?? "", requestEntity.UserName ?? "", requestEntity.OrganizationID, requestEntity.OrganizationID,
                isWorker, isWorker, requestEntity.ValueFlag, requestEntity.ValueFlag);
        }

        /// <summary>
        /// 查询用户
        /// </summary>
        public static DataSet SearchUserData(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            // Passes the entity's own IsWorker, so a null there returns workers and non-workers
            // alike.
            return SearchUsers(requestEntity, requestEntity.IsWorker, sUserInfo);
        }

        /// <summary>
        /// 查询是人员的用户
        /// </summary>
        public static DataSet GetUserIsWorker(SUserEntity requestEntity, SUserInfo sUserInfo)
        {
            // Forces isWorker to 1 whatever the entity holds, so only users flagged as workers
            // match. The other filters still come from the entity.
            return SearchUsers(requestEntity, 1, sUserInfo);
        }

        /// <summary>
        /// 账套内用户编码为 usercode 的用户（无行即不存在）
        /// </summary>
        public static DataSet IsExistsUserCode(string usercode, SUserInfo sUserInfo)
        {
            // Exact match within the caller's account; callers test the row count, so an empty
            // table means the code is free. A user with that code in another account does not
            // count.
            return SelectUsers("where u.AccountID = ? and u.UserCode = ?", sUserInfo.AccountID, usercode);
        }

        /// <summary>
        /// 账套内工号为 workcode 的用户（无行即不重复）
        /// </summary>
        public static DataSet IsExistWorkCode(string workcode, SUserInfo sUserInfo)
        {
            // Same exact-match check, but on WorkCode within the account; an empty result means no
            // other user holds the work code.
            return SelectUsers("where u.AccountID = ? and u.WorkCode = ?", sUserInfo.AccountID, workcode);
        }

        /// <summary>
        /// 按用户ID取用户
        /// </summary>
        public static DataSet GetUserRowData(int UserID)
        {
            // Not limited to an account: any UserID returns its row, and an ID that does not exist
            // gives an empty table.
            return SelectUsers("where u.UserID = ?", UserID);
        }

        /// <summary>
        /// 用户所在账套的有效员工及其职位；boundOnly 时只取绑定到该用户的，否则 Selected 标出已绑定的
        /// </summary>
        private static DataSet StaffOfUser(int userID, bool boundOnly)
        {
            // The user is joined to every staff row of the same account, so the user row only
            // supplies the account and the key for the binding join. Selected is true where a
            // TP_MST_UserStaff row links this user and staff. With boundOnly false, the "(? = 0
            // ...)" test holds for every row and all valid staff come back; with true, only linked
            // staff remain. In both cases only staff with ValueFlag 1 appear.
            return DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.OrganizationID, s.JobsID, j.JobsName, us.UserID is not null as Selected " +
                "from TP_MST_User u join TP_HR_Staff s on s.AccountID = u.AccountID left join TP_MST_Jobs j on j.JobsID = s.JobsID " +
                "left join TP_MST_UserStaff us on us.UserID = u.UserID and us.StaffID = s.StaffID " +
                "where u.UserID = ? and s.ValueFlag = 1 and (? = 0 or us.UserID is not null) order by s.StaffCode", userID, boundOnly);
        }

        /// <summary>
        /// 可绑定到用户的员工（Selected 为已绑定）
        /// </summary>
        public static DataSet GetStaffByUserId(int UserId)
        {
            // Feeds the binding screen: all valid staff of the user's account, with Selected
            // showing which are already bound.
            return StaffOfUser(UserId, false);
        }

        /// <summary>
        /// 绑定到用户的员工
        /// </summary>
        public static DataSet GetUserStaffByUserId(int UserId)
        {
            // Same query restricted to bound staff, so Selected is true on every returned row.
            return StaffOfUser(UserId, true);
        }

        /// <summary>
        /// 绑定到用户的员工的职位
        /// </summary>
        public static DataSet GetJobByUserId(int UserId)
        {
            // distinct folds several bound staff who share a job into one row. Staff without a job
            // drop out because of the inner join to TP_MST_Jobs.
            return DbHelper.GetDataSet("select distinct j.JobsID, j.JobsCode, j.JobsName from TP_MST_UserStaff us " +
                "join TP_HR_Staff s on s.StaffID = us.StaffID join TP_MST_Jobs j on j.JobsID = s.JobsID where us.UserID = ? order by j.JobsCode", UserId);
        }

        /// <summary>
        /// 用户布署了员工的职位（UJobsID）
        /// </summary>
        public static DataSet GetAllJobsByUserID(int UserID, SUserInfo sUserInfo)
        {
            // Jobs come from UJobsID of the deployment rows, not from the staff's own jobs.
            // distinct gives one row per job even when many staff are deployed under it, and the
            // job must belong to the caller's account.
            return DbHelper.GetDataSet("select distinct j.JobsID, j.JobsCode, j.JobsName from TP_MST_UserDeployStaff d " +
                "join TP_MST_Jobs j on j.JobsID = d.UJobsID where d.UserID = ? and j.AccountID = ? order by j.JobsCode", UserID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 用户布署的员工：用户职位 UJobsID 下的员工及其职位 SJobsID
        /// </summary>
        public static DataSet GetDeploystaffData(int userID, SUserInfo sUserInfo)
        {
            // Each deployment row carries two jobs, UJobsID and SJobsID, each named through its
            // own join of TP_MST_Jobs. The left joins keep rows whose job IDs have no match, with
            // null names. The ordering groups staff under each UJobsID.
            return DbHelper.GetDataSet("select d.UserID, d.UJobsID, uj.JobsName as UJobsName, d.StaffID, s.StaffCode, s.StaffName, d.SJobsID, sj.JobsName as SJobsName " +
                "from TP_MST_UserDeployStaff d join TP_HR_Staff s on s.StaffID = d.StaffID left join TP_MST_Jobs uj on uj.JobsID = d.UJobsID " +
                "left join TP_MST_Jobs sj on sj.JobsID = d.SJobsID where d.UserID = ? and s.AccountID = ? order by d.UJobsID, s.StaffCode", userID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 功能权限清单：程序目录下的 FunctionRight.txt，首行为列名，列以 Tab 分隔（RightType 1 客户端功能，2 手持机功能）
        /// </summary>
        public static DataSet GetFunctionRight(SUserInfo sUserInfo)
        {
            // The list is read from a text file in the program directory on every call, not from
            // the database, so edits to the file show on the next call. File.ReadAllLines throws
            // if the file is missing.
            string[] lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FunctionRight.txt"));
            DataTable table = new DataTable("FunctionRight");
            // Every header field becomes a string column named as written. The file must have at
            // least one line, or lines[0] throws.
            foreach (string column in lines[0].Split('\t'))
                table.Columns.Add(column);
            // Blank and whitespace-only lines are skipped. Each other line becomes one row filled
            // left to right, so a line with fewer fields leaves its trailing columns empty, and a
            // line with more fields than headers makes Rows.Add throw.
            foreach (string line in lines.Skip(1).Where(l => l.Trim() != ""))
                table.Rows.Add(line.Split('\t'));
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        /// <summary>
        /// 用户的一类（rightType）功能权限
        /// </summary>
        private static DataSet UserFunctionRights(int userID, int rightType, SUserInfo sUserInfo)
        {
            // Joining TP_MST_User limits the rights to a user of the caller's account, so another
            // account's UserID returns no rows.
            return DbHelper.GetDataSet("select r.UserID, r.RightType, r.FunctionCode, r.LicenseType from TP_MST_UserFunctionRight r join TP_MST_User u on u.UserID = r.UserID " +
                "where r.UserID = ? and u.AccountID = ? and r.RightType = ? order by r.FunctionCode", userID, sUserInfo.AccountID, rightType);
        }

        /// <summary>
        /// 用户的客户端功能权限
        /// </summary>
        public static DataSet GetUserFunctionRightInfo(int userID, SUserInfo sUserInfo)
        {
            // rightType 1 selects client functions; the next method passes 2 for handheld ones.
            return UserFunctionRights(userID, 1, sUserInfo);
        }

        /// <summary>
        /// 用户的手持机功能权限
        /// </summary>
        public static DataSet GetUserFunctionRightTwoInfo(int userID, SUserInfo sUserInfo)
        {
            return UserFunctionRights(userID, 2, sUserInfo);
        }

        /// <summary>
        /// 账套内可授权（有效）的用户，Granted 标出已有功能 functionCode 的
        /// </summary>
        public static DataSet GetFunctionUsers(string functionCode, SUserInfo sUserInfo)
        {
            // The FunctionCode test sits in the join condition rather than in where, so every
            // valid user of the account appears. Granted is true where a right row for that code
            // exists; LicenseType is null where none does.
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, r.LicenseType, r.UserID is not null as Granted from TP_MST_User u " +
                "left join TP_MST_UserFunctionRight r on r.UserID = u.UserID and r.FunctionCode = ? where u.AccountID = ? and u.ValueFlag = 1 order by u.UserCode",
                functionCode, sUserInfo.AccountID);
        }

        /// <summary>
        /// 账套内有效用户及其一类功能权限（无权限的用户一行，FunctionCode 为空）；SaveUserFunctionRightList 收同样的表
        /// </summary>
        private static DataSet FunctionUsers(int rightType, SUserInfo sUserInfo)
        {
            // rightType fills the first two ? marks, as the constant RightType column and in the
            // join, and the account fills the third. A user with three rights of that type yields
            // three rows. A user with none still yields one row that carries the RightType but has
            // null FunctionCode and LicenseType, so the grid lists every valid user.
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, ? as RightType, r.FunctionCode, r.LicenseType from TP_MST_User u " +
                "left join TP_MST_UserFunctionRight r on r.UserID = u.UserID and r.RightType = ? where u.AccountID = ? and u.ValueFlag = 1 order by u.UserCode, r.FunctionCode",
                rightType, rightType, sUserInfo.AccountID);
        }

        /// <summary>
        /// 可授权用户及其客户端功能权限
        /// </summary>
        public static DataSet GetFunctionUsersList(SUserInfo sUserInfo)
        {
            return FunctionUsers(1, sUserInfo);
        }

        /// <summary>
        /// 可授权用户及其手持机功能权限
        /// </summary>
        public static DataSet GetFunctionUsersTwoList(SUserInfo sUserInfo)
        {
            return FunctionUsers(2, sUserInfo);
        }

        /// <summary>
        /// 账套内有效用户及其数据权限（无权限的用户一行，PurviewID 为空）；SaveUserRightList 收同样的表
        /// </summary>
        public static DataSet GetFunctionUserPurviewList(SUserInfo sUserInfo)
        {
            // Left join as in FunctionUsers: users without data rights keep one row with null
            // PurviewType and PurviewID. The ordering keeps each user's rows together, by type and
            // then ID.
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, p.PurviewType, p.PurviewID from TP_MST_User u " +
                "left join TP_MST_UserPurview p on p.UserID = u.UserID where u.AccountID = ? and u.ValueFlag = 1 order by u.UserCode, p.PurviewType, p.PurviewID",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 用户一类（PurviewType）的数据权限
        /// </summary>
        public static DataSet GetUserPurview(int PurviewType, int UserID)
        {
            // Values are bound in SQL order, UserID then PurviewType, which is the reverse of the
            // parameter list. No account test is applied.
            return DbHelper.GetDataSet("select PurviewType, PurviewID from TP_MST_UserPurview where UserID = ? and PurviewType = ? order by PurviewID", UserID, PurviewType);
        }

        /// <summary>
        /// 用户的全部数据权限
        /// </summary>
        public static DataSet GetUserRightData(int userID, SUserInfo sUserInfo)
        {
            // The join to TP_MST_User restricts the result to a user of the caller's account. All
            // purview types are returned, grouped by type.
            return DbHelper.GetDataSet("select p.PurviewType, p.PurviewID from TP_MST_UserPurview p join TP_MST_User u on u.UserID = p.UserID " +
                "where p.UserID = ? and u.AccountID = ? order by p.PurviewType, p.PurviewID", userID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 组织机构的列；ParentCode 为上级编码（编码去掉末三位）
        /// </summary>
        private const string OrgColumns = "select OrganizationID, OrganizationCode, OrganizationName, " +
            "left(OrganizationCode, char_length(OrganizationCode) - 3) as ParentCode, LeafFlag, ValueFlag, Remarks from TP_MST_Organization where ";

        /// <summary>
        /// 调动主表的列，后接条件
        /// </summary>
        private const string OrgTransferHead = "select t.PTID, t.TransferDate, t.TecDepID, d.TecDepCode, d.TecDepName, t.Remarks, " +
            "t.CreateUserID, u.UserName as CreateUserName, t.CreateTime, (select count(*) from TP_MST_TransferDetail x where x.PTID = t.PTID) as StaffCount " +
            "from TP_MST_Transfer t left join TP_MST_TecDep d on d.TecDepID = t.TecDepID left join TP_MST_User u on u.UserID = t.CreateUserID where t.AccountID = ? ";

        /// <summary>
        /// 账套中主数据表 TP_MST_{name} 的行，按编码排序；valueFlag 为 null 时全部，否则 ValueFlag 等于它的
        /// </summary>
        private static DataSet OrgMasterRows(string name, SUserInfo sUserInfo, int? valueFlag)
        {
            // Both the table and its code column are built from name: "Jobs" reads TP_MST_Jobs
            // ordered by JobsCode, so name must match both the table suffix and the code column's
            // prefix. valueFlag is bound twice for the null test after the account.
            return DbHelper.GetDataSet("select * from TP_MST_" + name + " where AccountID = ? and (? is null or ValueFlag = ?) order by " + name + "Code",
                sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 系统固定列表 listType 的项：列 {listType}（值）和 {listType}Name
        /// </summary>
        private static DataSet OrgSysList(string listType)
        {
            // listType is used three times: as the alias of ItemValue, with "Name" appended as the
            // alias of ItemName, and as the bound filter. For "AuditStatus" the columns are
            // AuditStatus and AuditStatusName, ordered by DisplayNo and then ItemValue.
            return DbHelper.GetDataSet("select ItemValue as " + listType + ", ItemName as " + listType + "Name from TP_SYS_ListItem " +
                "where ListType = ? order by DisplayNo, ItemValue", listType);
        }

        /// <summary>
        /// 全部职位
        /// </summary>
        public static DataSet GetAllJobsInfo(SUserInfo sUserInfo)
        {
            // A null flag returns valid and invalid jobs alike.
            return OrgMasterRows("Jobs", sUserInfo, null);
        }

        /// <summary>
        /// 全部岗位
        /// </summary>
        public static DataSet GetAllPostInfo(SUserInfo sUserInfo)
        {
            return OrgMasterRows("Post", sUserInfo, null);
        }

        /// <summary>
        /// 全部内部组织
        /// </summary>
        public static DataSet GetAllTecDepInfo(SUserInfo sUserInfo)
        {
            return OrgMasterRows("TecDep", sUserInfo, null);
        }

        /// <summary>
        /// 审核状态列表（AuditStatus, AuditStatusName）
        /// </summary>
        public static DataSet GetAuditStatus()
        {
            return OrgSysList("AuditStatus");
        }

        /// <summary>
        /// 职位下拉框：有效的职位
        /// </summary>
        public static DataSet GetJobs(SUserInfo sUserInfo)
        {
            // Flag 1 returns only valid jobs for drop-downs, while GetJobsData takes the flag from
            // the caller.
            return OrgMasterRows("Jobs", sUserInfo, 1);
        }

        /// <summary>
        /// 有效性（ValueFlag）为 Pvalue 的职位
        /// </summary>
        public static DataSet GetJobsData(byte Pvalue, SUserInfo sUserInfo)
        {
            return OrgMasterRows("Jobs", sUserInfo, Pvalue);
        }

        /// <summary>
        /// 职位计价类型列表（JobsPriceType, JobsPriceTypeName）
        /// </summary>
        public static DataSet GetJobsPriceType()
        {
            return OrgSysList("JobsPriceType");
        }

        /// <summary>
        /// 组织树：valueFlag 为 1 时只取有效的，leafFlag 为 1 时只取叶子，为 0 时不限
        /// </summary>
        public static DataTable GetOrganization(SUserInfo sUserInfo, int valueFlag, int leafFlag)
        {
            // OrgColumns ends with "where ", so the condition text starts directly with the
            // account test. Any nonzero valueFlag, not only 1, keeps just valid rows, and any
            // nonzero leafFlag keeps just leaves; zero drops the test. ParentCode cuts the last
            // three characters: "001002" has parent "001", and a first-level "001" has "".
            return DbHelper.GetDataSet(OrgColumns + "AccountID = ? and (? = 0 or ValueFlag = 1) and (? = 0 or LeafFlag = 1) order by OrganizationCode",
                sUserInfo.AccountID, valueFlag, leafFlag).Tables[0];
        }

        /// <summary>
        /// 新组织编码：上级编码加三位序号（同级已有的最大序号加一）；没有上级时为第一级
        /// </summary>
        public static string GetOrganizationCode(string v_parentOrganizationCode, SUserInfo sUserInfo)
        {
            // A null parent is treated as "", so the new code is a first-level code of three
            // digits.
            string parent = v_parentOrganizationCode ?? "";
            // Siblings are the codes of length parent+3 that start with the parent; the part after
            // the parent is cast to a number and its maximum taken. Example: parent "001" binds
            // substring start 4, length 6, prefix length 3 and prefix "001". With siblings
            // "001001" and "001004" the maximum is 4.
            object max = DbHelper.ExecuteScalar("select max(cast(substring(OrganizationCode, ?) as unsigned)) from TP_MST_Organization " +
                "where AccountID = ? and char_length(OrganizationCode) = ? and left(OrganizationCode, ?) = ?",
                parent.Length + 1, sUserInfo.AccountID, parent.Length + 3, parent.Length, parent);
            // The next number is padded to three digits, so a maximum of 4 gives "001005". If the
            // scalar comes back null, ?? 0 makes the sequence start at "001". A maximum of 999
            // yields a four-digit suffix, "1000".
            return parent + (Convert.ToInt32(max ?? 0) + 1).ToString("000");
        }

        /// <summary>
        /// 有效性（ValueFlag）为 Pvalue 的岗位
        /// </summary>
        public static DataSet GetPostData(byte Pvalue, SUserInfo sUserInfo)
        {
            return OrgMasterRows("Post", sUserInfo, Pvalue);
        }

        /// <summary>
        /// 产线：按编码前缀、名称和有效性查询
        /// </summary>
        public static DataSet GetProductionLine(SearchProductionLineEntity productionLineEntity, SUserInfo sUserInfo)
        {
            SearchProductionLineEntity e = productionLineEntity;
            // Code filters by prefix (like 'x%') while name filters by containment. Each null
            // field drops its filter, and each of the three filters binds its value twice after
            // the account.
            return DbHelper.GetDataSet("select ProductionLineID, ProductionLineCode, ProductionLineName, ValueFlag, Remarks from TP_PC_ProductionLine " +
                "where AccountID = ? and (? is null or ProductionLineCode like concat(?, '%')) and (? is null or ProductionLineName like concat('%', ?, '%')) " +
                "and (? is null or ValueFlag = ?) order by ProductionLineCode", sUserInfo.AccountID,
                e.ProductionLineCode, e.ProductionLineCode, e.ProductionLineName, e.ProductionLineName, e.ValueFlag, e.ValueFlag);
        }

        /// <summary>
        /// 工序：按产线和有效性查询，按显示顺序
        /// </summary>
        public static DataSet GetProdureList(SearchProductionLineEntity productionLineEntity, SUserInfo sUserInfo)
        {
            SearchProductionLineEntity e = productionLineEntity;
            // The left join keeps procedures whose production line is missing, with a null line
            // name. Rows are ordered by DisplayNo, with the code breaking ties.
            return DbHelper.GetDataSet("select p.ProcedureID, p.ProcedureCode, p.ProcedureName, p.DisplayNo, p.ProductionLineID, l.ProductionLineName, p.ValueFlag " +
                "from TP_MST_Procedure p left join TP_PC_ProductionLine l on l.ProductionLineID = p.ProductionLineID " +
                "where p.AccountID = ? and (? is null or p.ProductionLineID = ?) and (? is null or p.ValueFlag = ?) order by p.DisplayNo, p.ProcedureCode",
                sUserInfo.AccountID, e.ProductionLineID, e.ProductionLineID, e.ValueFlag, e.ValueFlag);
        }

        /// <summary>
        /// 服务器程序目录
        /// </summary>
        public static string GetServerPath()
        {
            // Same base directory from which GetFunctionRight reads FunctionRight.txt.
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 今天所在的结算周期（SettlementDay, BeginDate, EndDate）：系统参数 S_MST_SettlementDay（1~28）为每月结算日，
        /// 没有时按自然月
        /// </summary>
        public static DataSet GetSettlementTime(SUserInfo sUserInfo)
        {
            int day;
            // Appending "" turns a null scalar into "" before parsing. A missing row, an empty
            // value or a non-number leaves day at 0, which selects natural months below.
            int.TryParse(DbHelper.ExecuteScalar("select SettingValue from TP_MST_SystemSetting where AccountID = ? and SettingCode = 'S_MST_SettlementDay'",
                sUserInfo.AccountID) + "", out day);
            DateTime today = DateTime.Today;
            // Going back today.Day - 1 days gives the first of the current month; on the 20th it
            // subtracts 19 days.
            DateTime month = today.AddDays(1 - today.Day);
            // Only 1 to 28 count as a settlement day, a day every month has. Zero and values of 29
            // or more fall back to natural months.
            bool byDay = day >= 1 && day <= 28;
            // With a settlement day, the cycle ends on that day of the current month, so day 25
            // gives the 25th. Otherwise it ends on the last day of the month: one month after the
            // first, minus one day.
            DateTime end = byDay ? month.AddDays(day - 1) : month.AddMonths(1).AddDays(-1);
            // Once today is past the settlement day, the current cycle is the one ending next
            // month: on the 27th with day 25, the end moves to the 25th of the next month. A
            // natural-month end is never before today, so this branch never changes it.
            if (end < today)
                end = end.AddMonths(1);
            // A settlement cycle starts the day after the previous end, so an end on the 25th
            // gives a start on the 26th of the month before. Natural months start on the first.
            DateTime begin = byDay ? end.AddMonths(-1).AddDays(1) : month;
            // The three values come back as a one-row table from a select with no table.
            // SettlementDay is 0 when natural months apply.
            return DbHelper.GetDataSet("select ? as SettlementDay, ? as BeginDate, ? as EndDate", byDay ? day : 0, begin, end);
        }

        /// <summary>
        /// 内部组织调动：按调入的内部组织和调动日期范围查询
        /// </summary>
        public static DataSet GetTransfer(TecDepEntity tecDepEntity, SUserInfo sUserInfo)
        {
            TecDepEntity e = tecDepEntity;
            // OrgTransferHead already binds AccountID as its first ?, so this filter text starts
            // with "and". A null TecDepID, BeginDate or EndDate drops its test, and both date
            // bounds are inclusive. Newest transfers come first, with PTID breaking ties on the
            // same date.
            return DbHelper.GetDataSet(OrgTransferHead + "and (? is null or t.TecDepID = ?) and (? is null or t.TransferDate >= ?) " +
                "and (? is null or t.TransferDate <= ?) order by t.TransferDate desc, t.PTID desc",
                sUserInfo.AccountID, e.TecDepID, e.TecDepID, e.BeginDate, e.BeginDate, e.EndDate, e.EndDate);
        }

        /// <summary>
        /// 编辑调动用：调动主表，和账套中有效的员工（或已在本调动中的）及其当前内部组织，Selected 为 1 的在本调动中
        /// </summary>
        public static DataSet GetTransferEditInfo(int PTID, SUserInfo sUserInfo)
        {
            // Returns two tables: the transfer head, then staff for the edit grid. A staff row is
            // kept when valid or already in this transfer, so staff invalidated after being moved
            // still show; Selected and FromTecDepID come from this PTID's detail row. Values
            // follow the ? order: account and PTID for the head, then PTID for the detail join and
            // account for staff.
            return DbHelper.GetDataSet(OrgTransferHead + "and t.PTID = ?;" +
                "select s.StaffID, s.StaffCode, s.StaffName, s.TecDepID, d.TecDepName, x.FromTecDepID, (x.PTID is not null) as Selected " +
                "from TP_HR_Staff s left join TP_MST_TecDep d on d.TecDepID = s.TecDepID left join TP_MST_TransferDetail x on x.StaffID = s.StaffID and x.PTID = ? " +
                "where s.AccountID = ? and (s.ValueFlag = 1 or x.PTID is not null) order by s.StaffCode",
                sUserInfo.AccountID, PTID, PTID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 一个调动：主表，和调动的员工及调出的内部组织
        /// </summary>
        public static DataSet GetTransferInfo(int PTID, SUserInfo sUserInfo)
        {
            // The second table goes from detail rows to their transfer to check the account, so
            // another account's PTID yields two empty tables. The left join leaves the FromTecDep
            // code and name null when the department row is missing.
            return DbHelper.GetDataSet(OrgTransferHead + "and t.PTID = ?;" +
                "select s.StaffID, s.StaffCode, s.StaffName, x.FromTecDepID, f.TecDepCode as FromTecDepCode, f.TecDepName as FromTecDepName " +
                "from TP_MST_TransferDetail x join TP_MST_Transfer t on t.PTID = x.PTID join TP_HR_Staff s on s.StaffID = x.StaffID " +
                "left join TP_MST_TecDep f on f.TecDepID = x.FromTecDepID where t.AccountID = ? and x.PTID = ? order by s.StaffCode",
                sUserInfo.AccountID, PTID, sUserInfo.AccountID, PTID);
        }

        /// <summary>
        /// 业务员下拉框：有效的、是人员的用户
        /// </summary>
        public static DataSet GetWorker(SUserInfo sUserInfo)
        {
            // Unlike GetUserIsWorker, no search filters apply: every valid worker of the account,
            // reduced to ID, code and name.
            return DbHelper.GetDataSet("select UserID, UserCode, UserName from TP_MST_User where AccountID = ? and IsWorker = 1 and ValueFlag = 1 order by UserCode",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 一个组织机构
        /// </summary>
        public DataSet GetOrganizationRowData(int OrganizationID)
        {
            // This is an instance method, so callers need a SystemModuleLogic object. There is no
            // account test: any OrganizationID returns its row.
            return DbHelper.GetDataSet(OrgColumns + "OrganizationID = ?", OrganizationID);
        }

        /// <summary>
        /// 流程模式类型列表（ProcessModelType, ProcessModelTypeName）
        /// </summary>
        public DataTable GetSYSProcessModelType()
        {
            // Takes the single table from OrgSysList, with columns ProcessModelType and
            // ProcessModelTypeName.
            return OrgSysList("ProcessModelType").Tables[0];
        }

        /// <summary>
        /// 账套 AccountID 中的组织机构：按编码前缀、名称和有效性查询
        /// </summary>
        public DataSet SearchOrganizationData(OrganizationEntity requestEntity)
        {
            OrganizationEntity e = requestEntity;
            // The account comes from the request entity, not from a session user. Code matches by
            // prefix and name by containment; null fields drop their filters.
            return DbHelper.GetDataSet(OrgColumns + "AccountID = ? and (? is null or OrganizationCode like concat(?, '%')) " +
                "and (? is null or OrganizationName like concat('%', ?, '%')) and (? is null or ValueFlag = ?) order by OrganizationCode",
                e.AccountID, e.OrganizationCode, e.OrganizationCode, e.OrganizationName, e.OrganizationName, e.ValueFlag, e.ValueFlag);
        }

        /// <summary>
        /// 账套内 table 的全部列，按主键排序；valueFlag 为 null 时不论有效性
        /// </summary>
        private static DataSet RowsOfAccount(string table, SUserInfo sUserInfo, int? valueFlag)
        {
            // table is spliced into the SQL, and "order by 1" sorts by the table's first column. A
            // null valueFlag returns every row of the account.
            return DbHelper.GetDataSet("select * from " + table + " where AccountID = ? and (? is null or ValueFlag = ?) order by 1",
                sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 账套（账号类型）：pValue 为 true 取有效的，false 取停用的
        /// </summary>
        public static DataSet GetAccountInfo(bool pValue)
        {
            // No account filter applies, since the accounts themselves are listed: valid ones when
            // pValue is true, disabled ones when false.
            return DbHelper.GetDataSet("select AccountID, AccountCode, AccountName, ValueFlag from TP_MST_Account where ValueFlag = ? order by AccountID", pValue ? 1 : 0);
        }

        /// <summary>
        /// 全部账套
        /// </summary>
        public static DataSet GetAllAccountInfo()
        {
            return DbHelper.GetDataSet("select AccountID, AccountCode, AccountName, ValueFlag from TP_MST_Account order by AccountID");
        }

        /// <summary>
        /// 账套内全部数据字典
        /// </summary>
        public static DataSet GetAllDataDictionaryInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_DataDictionary", sUserInfo, null);
        }

        /// <summary>
        /// 账套内全部公司标识（含停用的）
        /// </summary>
        public static DataSet GetAllLogoInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_Logo", sUserInfo, null);
        }

        /// <summary>
        /// 数据字典树的节点：已有的字典类型及其条数
        /// </summary>
        public static DataSet GetDataDictionaryTreeData()
        {
            // Groups all dictionary rows by type with a count per type. There is no account test,
            // so the counts cover every account.
            return DbHelper.GetDataSet("select DictionaryType, count(*) DictionaryCount from TP_MST_DataDictionary group by DictionaryType order by DictionaryType");
        }

        /// <summary>
        /// 某字典类型中有效性为 Pvalue 的字典数据，按显示顺序
        /// </summary>
        public static DataSet GetDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo)
        {
            // Exact match on type and flag. DisplayNo orders the rows and DictionaryID breaks
            // ties.
            return DbHelper.GetDataSet("select DictionaryID, DictionaryType, DictionaryValue, DisplayNo, ValueFlag, Remarks from TP_MST_DataDictionary " +
                "where AccountID = ? and DictionaryType = ? and ValueFlag = ? order by DisplayNo, DictionaryID", sUserInfo.AccountID, dictionaryType, Pvalue);
        }

        /// <summary>
        /// 账套内有效的公司标识
        /// </summary>
        public static DataSet GetLogoInfo(SUserInfo sUserInfo)
        {
            // Flag 1 gives valid logos only, while GetAllLogoInfo passes null for all.
            return RowsOfAccount("TP_MST_Logo", sUserInfo, 1);
        }

        /// <summary>
        /// 报表信息：表0 报表定义，表1 其来源工序
        /// </summary>
        public static DataSet GetRptProcedureIdByProcedureInfo(int rptProcedureId)
        {
            // Two statements with one ? each, so the ID is passed twice. The first table holds the
            // report row and the second its source procedures, joined to TP_MST_Procedure for
            // codes and names.
            return DbHelper.GetDataSet("select RptProcedureID, RptProcedureCode, RptProcedureName, ValueFlag from TP_MST_RptProcedure where RptProcedureID = ?;" +
                "select s.RptProcedureID, p.ProcedureID, p.ProcedureCode, p.ProcedureName from TP_MST_RptSourceProcedure s " +
                "join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID where s.RptProcedureID = ? order by p.ProcedureID", rptProcedureId, rptProcedureId);
        }

        /// <summary>
        /// 账套内的报表定义：编码、名称包含条件中的，有效性等于条件中的（空的不作条件）
        /// </summary>
        public static DataSet GetRptProcedureModule(RptProcedureEntity rptProcedureEntity, SUserInfo sUserInfo)
        {
            // ifnull(?, '') turns a null code or name into '', so like '%%' keeps every non-null
            // value. A null ValueFlag drops that test.
            return DbHelper.GetDataSet("select RptProcedureID, RptProcedureCode, RptProcedureName, ValueFlag from TP_MST_RptProcedure where AccountID = ? " +
                "and RptProcedureCode like concat('%', ifnull(?, ''), '%') and RptProcedureName like concat('%', ifnull(?, ''), '%') " +
                "and (? is null or ValueFlag = ?) order by RptProcedureID", sUserInfo.AccountID, rptProcedureEntity.RptProcedureCode,
                rptProcedureEntity.RptProcedureName, rptProcedureEntity.ValueFlag, rptProcedureEntity.ValueFlag);
        }

        /// <summary>
        /// 账套内全部系统参数
        /// </summary>
        public static DataSet GetSystemData(SUserInfo sUserInfo)
        {
            return GetSystemSettingDataByCode(null, sUserInfo);
        }

        /// <summary>
        /// 账套内编码为 settingcode 的系统参数（settingcode 为 null 时全部）
        /// </summary>
        public static DataSet GetSystemSettingDataByCode(string settingcode, SUserInfo sUserInfo)
        {
            // A null settingcode is bound twice and makes the "? is null" test true, returning
            // every setting of the account; GetSystemData relies on this.
            return DbHelper.GetDataSet("select SettingCode, SettingType, SettingName, SettingValue from TP_MST_SystemSetting " +
                "where AccountID = ? and (? is null or SettingCode = ?) order by SettingType, SettingCode", sUserInfo.AccountID, settingcode, settingcode);
        }

        // 有效标记参数（pValue、valueFlag）：0、1 只取该值，其他值取全部
        #region 货物

        /// <summary>
        /// 查询账套的货物：编码、名称模糊匹配，类型含其下级类型
        /// </summary>
        public static DataSet SerachGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity)
        {
            // Validity uses "(? > 1 or ValueFlag = ?)": a flag of 2 or more returns all, while 0
            // or 1 returns only that value. The type filter looks up the chosen type's code and
            // matches goods whose type code starts with it, so a type includes all its sub-types.
            // Type "01" matches goods of types "01", "0101" and "010203"; a null GoodsTypeID drops
            // the filter.
            return DbHelper.GetDataSet("select g.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsTypeID, t.GoodsTypeCode, t.GoodsTypeName, " +
                "g.GoodsSpecification, g.MaterialCode, g.ValueFlag, g.Remarks from TP_MST_Goods g left join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID " +
                "where g.AccountID = ? and g.GoodsCode like concat('%', ?, '%') and g.GoodsName like concat('%', ?, '%') and (? > 1 or g.ValueFlag = ?) " +
                "and (? is null or t.GoodsTypeCode like concat((select GoodsTypeCode from TP_MST_GoodsType where GoodsTypeID = ?), '%')) order by g.GoodsCode",
                sUserInfo.AccountID, goodsEntity.GoodsCode ?? "", goodsEntity.GoodsName ?? "", goodsEntity.ValueFlag, goodsEntity.ValueFlag,
                goodsEntity.GoodsTypeID, goodsEntity.GoodsTypeID);
        }

        /// <summary>
        /// 新增货物及其图片、附件：返回新货物ID，编码已存在时 -1
        /// </summary>
        public static int AddGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            // Add and update share SaveGoods; with add true, goodsEntity.GoodsID is ignored.
            return SaveGoods(sUserInfo, goodsEntity, imgList, attList, true);
        }

        /// <summary>
        /// 修改货物；图片、附件列表不为 null 时替换原有的。返回货物ID，编码被别的货物占用时 -1，货物不在账套中时 0
        /// </summary>
        public static int UpdateGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            return SaveGoods(sUserInfo, goodsEntity, imgList, attList, false);
        }

        private static int SaveGoods(SUserInfo user, GoodsEntity goods, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList, bool add)
        {
            return DbHelper.InTransaction(() =>
            {
                // On add the duplicate check compares against ID 0, so any goods already holding
                // the code counts as a clash.
                int id = add ? 0 : goods.GoodsID;
                // Runs before any write, so a -1 result leaves the goods and file tables as they
                // were. The check is limited to the caller's account.
                if (DbHelper.ExecuteScalar("select 1 from TP_MST_Goods where AccountID = ? and GoodsCode = ? and GoodsID <> ?",
                    user.AccountID, goods.GoodsCode, id) != null)
                    return -1;
                // Passes a null key when adding and the existing ID when updating. The code below
                // reads the return as the new GoodsID when adding, and a 0 on update as nothing
                // saved.
                int saved = DbHelper.SaveRow("TP_MST_Goods", "GoodsID", add ? null : (object)id, user.AccountID,
                    new[] { "GoodsCode", "GoodsName", "GoodsTypeID", "GoodsSpecification", "MaterialCode", "ValueFlag", "Remarks" },
                    new object[] { goods.GoodsCode, goods.GoodsName, goods.GoodsTypeID, goods.GoodsSpecification, goods.MaterialCode, goods.ValueFlag, goods.Remarks });
                // Returns 0 before touching files when the update saved no row, so the image and
                // attachment tables stay as they were.
                if (!add && saved == 0)
                    return 0;
                if (add)
                    id = saved;
                // Select is lazy, so the lists become name/path pairs only while SaveFiles inserts
                // them. replace is !add: an update that passes a list deletes the old files first,
                // while new goods have none to delete. A null list skips the step and keeps the
                // existing files.
                SaveFiles("TP_MST_GoodsImage", id, imgList?.Select(i => new[] { i.FileName, i.FilePath }), !add);
                SaveFiles("TP_MST_GoodsAttachment", id, attList?.Select(a => new[] { a.FileName, a.FilePath }), !add);
                return id;
            });
        }

        /// <summary>
        /// 写入货物的文件（名称、路径）；replace 时先删去原有的，files 为 null 时不动。返回写入数
        /// </summary>
        private static int SaveFiles(string table, int goodsId, IEnumerable<string[]> files, bool replace)
        {
            // Null means leave the files alone. An empty list differs: with replace it clears
            // every file of the goods and inserts none.
            if (files == null)
                return 0;
            if (replace)
                DbHelper.ExecuteNonQuery("delete from " + table + " where GoodsID = ?", goodsId);
            // Each insert's affected-row count is summed, so the return is the number of files
            // written. f[0] is the name and f[1] the path.
            return files.Sum(f => DbHelper.ExecuteNonQuery("insert into " + table + " (GoodsID, FileName, FilePath) values (?, ?, ?)", goodsId, f[0], f[1]));
        }

        /// <summary>
        /// 货物的文件；accountId 为 null 时不限账套
        /// </summary>
        private static DataSet GoodsFiles(string table, int goodsId, int? accountId)
        {
            // The join to TP_MST_Goods lets the account test apply. With accountId null both "? is
            // null" tests pass, and the files of any goods are returned. "order by 1" sorts by the
            // file table's first column.
            return DbHelper.GetDataSet("select f.* from " + table + " f join TP_MST_Goods g on g.GoodsID = f.GoodsID " +
                "where f.GoodsID = ? and (? is null or g.AccountID = ?) order by 1", goodsId, accountId, accountId);
        }

        /// <summary>
        /// 货物的图片
        /// </summary>
        public static DataSet GetImageByGoodsId(SUserInfo sUserInfo, int goodsId)
        {
            return GoodsFiles("TP_MST_GoodsImage", goodsId, sUserInfo.AccountID);
        }

        /// <summary>
        /// 货物的附件（调用方不传用户，不限账套）
        /// </summary>
        public static DataSet GetAttachmentByGoodsId(int goodsId)
        {
            return GoodsFiles("TP_MST_GoodsAttachment", goodsId, null);
        }

        /// <summary>
        /// 给账套中的货物加（replace 时换成）附件：返回写入数，货物不在账套中时 0
        /// </summary>
        private static int Attach(List<GoodsAttachmentEntity> list, int goodsId, SUserInfo user, bool replace)
        {
            // The goods must belong to the caller's account, or nothing is written and 0 is
            // returned. A null list also returns 0 without deleting.
            return DbHelper.InTransaction(() =>
                DbHelper.ExecuteScalar("select 1 from TP_MST_Goods where GoodsID = ? and AccountID = ?", goodsId, user.AccountID) == null ? 0
                : SaveFiles("TP_MST_GoodsAttachment", goodsId, list?.Select(a => new[] { a.FileName, a.FilePath }), replace));
        }

        /// <summary>
        /// 给货物 mainId 添加附件，返回添加数
        /// </summary>
        public static int AddAttachment(List<GoodsAttachmentEntity> AttList, int mainId, SUserInfo sUserInfo)
        {
            return Attach(AttList, mainId, sUserInfo, false);
        }

        /// <summary>
        /// 把货物 mainId 的附件换成 AttList，返回写入数
        /// </summary>
        public static int UpdateAttachment(List<GoodsAttachmentEntity> AttList, int mainId, SUserInfo sUserInfo)
        {
            return Attach(AttList, mainId, sUserInfo, true);
        }

        #endregion

        #region SAP物料

        private static ServiceResultEntity SapResult(DataSet ds)
        {
            // Status looks only at the first table's row count; Data is returned either way.
            return new ServiceResultEntity
            {
                Data = ds,
                Status = ds.Tables[0].Rows.Count == 0 ? Constant.ServiceResultStatus.NoResult : Constant.ServiceResultStatus.Success
            };
        }

        /// <summary>
        /// 货物对应的SAP物料；没有时 NoResult
        /// </summary>
        public static ServiceResultEntity GetGoodsSAP(SUserInfo sUserInfo, int goodsId)
        {
            // Goods and material are joined on the same account and MaterialCode. Goods without a
            // code, or with a code missing from TP_MST_SAPMaterial, give NoResult.
            return SapResult(DbHelper.GetDataSet("select m.MaterialCode, m.MaterialName from TP_MST_Goods g " +
                "join TP_MST_SAPMaterial m on m.AccountID = g.AccountID and m.MaterialCode = g.MaterialCode where g.GoodsID = ? and g.AccountID = ?",
                goodsId, sUserInfo.AccountID));
        }

        /// <summary>
        /// 编辑货物 goodsId 时可选的SAP物料：未被别的货物使用的（新增时 goodsId 为 0）
        /// </summary>
        public static ServiceResultEntity GetGoodsSAPByEdit(SUserInfo sUserInfo, int goodsId)
        {
            // not exists removes materials used by other goods of the account. It keeps the one
            // the edited goods already holds, because that goods' own ID is excluded in the
            // subquery.
            return SapResult(DbHelper.GetDataSet("select m.MaterialCode, m.MaterialName from TP_MST_SAPMaterial m where m.AccountID = ? and not exists " +
                "(select 1 from TP_MST_Goods g where g.AccountID = m.AccountID and g.MaterialCode = m.MaterialCode and g.GoodsID <> ?) order by m.MaterialCode",
                sUserInfo.AccountID, goodsId));
        }

        #endregion

        #region 货物类型（树：上级编码为下级编码的前缀）

        /// <summary>
        /// 账套的货物类型，按编码排序：code 为编码前缀（子树），leafOnly 时只取叶子
        /// </summary>
        private static DataSet GoodsTypes(SUserInfo user, int flag, string code, bool leafOnly)
        {
            // A code of "" or null gives like '%', the whole tree, while "0102" gives that type
            // and its descendants. leafOnly binds 1 and keeps only rows with LeafFlag 1. Validity
            // follows the "(? > 1 or ...)" rule used in SerachGoods.
            return DbHelper.GetDataSet("select GoodsTypeID, GoodsTypeCode, GoodsTypeName, LeafFlag, ValueFlag, Remarks from TP_MST_GoodsType " +
                "where AccountID = ? and (? > 1 or ValueFlag = ?) and GoodsTypeCode like concat(?, '%') and (? = 0 or LeafFlag = 1) order by GoodsTypeCode",
                user.AccountID, flag, flag, code ?? "", leafOnly ? 1 : 0);
        }

        /// <summary>
        /// 货物类型树：valueFlag 有效性，leafFlag 为 1 时只取叶子
        /// </summary>
        public static DataTable GetGoodsType(SUserInfo sUserInfo, int valueFlag, int leafFlag)
        {
            // Only a leafFlag of exactly 1 restricts the result to leaves; any other value also
            // returns inner nodes.
            return GoodsTypes(sUserInfo, valueFlag, null, leafFlag == 1).Tables[0];
        }

        /// <summary>
        /// 按有效性取货物类型
        /// </summary>
        public static DataSet GetGoodsTypeData(byte pValue, SUserInfo sUserInfo)
        {
            return GoodsTypes(sUserInfo, pValue, null, false);
        }

        /// <summary>
        /// 编码为 typeCode 的类型及其下级类型
        /// </summary>
        public static DataSet GetGoodsTyperData(byte pValue, string typeCode, SUserInfo sUserInfo)
        {
            return GoodsTypes(sUserInfo, pValue, typeCode, false);
        }

        /// <summary>
        /// 全部货物类型
        /// </summary>
        public static DataSet GetAllGoodsTypeData(SUserInfo sUserInfo)
        {
            // Flag 2 is above 1, so valid and invalid types are both returned.
            return GoodsTypes(sUserInfo, 2, null, false);
        }

        /// <summary>
        /// 一个货物类型（表0）和属于它的货物（表1）
        /// </summary>
        public static DataSet GetGoodsTypeIDData(SUserInfo sUserInfo, int GoodsTypeID)
        {
            // Two statements, each with the type ID and account, hence four values. The second
            // table lists goods of this type only, not of its sub-types.
            return DbHelper.GetDataSet("select GoodsTypeID, GoodsTypeCode, GoodsTypeName, LeafFlag, ValueFlag, Remarks from TP_MST_GoodsType " +
                "where GoodsTypeID = ? and AccountID = ?; select GoodsID, GoodsCode, GoodsName, ValueFlag from TP_MST_Goods " +
                "where GoodsTypeID = ? and AccountID = ? order by GoodsCode", GoodsTypeID, sUserInfo.AccountID, GoodsTypeID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 类型编码为 GoodsTypeCode 或其下级的货物数：0 时可修改该类型。调用方不传用户，故不限账套
        /// </summary>
        public static int CheckGoodsTypeToUpdate(string GoodsTypeCode)
        {
            // Counts goods whose type code starts with GoodsTypeCode, so goods in sub-types count
            // too. A nonzero count means some goods hang under the type.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from TP_MST_Goods g join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID " +
                "where t.GoodsTypeCode like concat(?, '%')", GoodsTypeCode));
        }

        #endregion

        #region 货物等级

        /// <summary>
        /// 账套的货物等级：等级类型、等级ID 为 null 时不限
        /// </summary>
        private static DataSet GoodsLevels(SUserInfo user, int flag, int? typeId, int? levelId)
        {
            // The type and level filters are each bound twice and skipped when null. The flag
            // follows the "(? > 1 or ValueFlag = ?)" rule.
            return DbHelper.GetDataSet("select GoodsLevelID, GoodsLevelCode, GoodsLevelName, GoodsLevelTypeID, ValueFlag, Remarks from TP_MST_GoodsLevel " +
                "where AccountID = ? and (? > 1 or ValueFlag = ?) and (? is null or GoodsLevelTypeID = ?) and (? is null or GoodsLevelID = ?) " +
                "order by GoodsLevelTypeID, GoodsLevelCode", user.AccountID, flag, flag, typeId, typeId, levelId, levelId);
        }

        /// <summary>
        /// 按有效性取货物等级
        /// </summary>
        public static DataSet GetGoodsLevelData(SUserInfo sUserInfo, byte pValue)
        {
            return GoodsLevels(sUserInfo, pValue, null, null);
        }

        /// <summary>
        /// 按等级类型和/或等级ID取货物等级（含无效的）
        /// </summary>
        public static DataSet GetGoodsLevelDataById(int? GoodsLevelTypeID, int? GoodsLevelID, SUserInfo sUserInfo)
        {
            // Flag 2 includes invalid levels; with both IDs null, every level of the account is
            // returned.
            return GoodsLevels(sUserInfo, 2, GoodsLevelTypeID, GoodsLevelID);
        }

        /// <summary>
        /// 等级类型为 type 的有效等级
        /// </summary>
        public static DataSet GetGoodsLevel(int type, SUserInfo sUserInfo)
        {
            // Flag 1 restricts the result to valid levels of one type.
            return GoodsLevels(sUserInfo, 1, type, null);
        }

        #endregion

        #region 模具类型

        private static DataSet MouldTypes(SUserInfo user, int flag)
        {
            // Same validity rule: a flag above 1 returns all, while 0 or 1 returns only that
            // value.
            return DbHelper.GetDataSet("select GMouldTypeID, GMouldTypeCode, GMouldTypeName, ValueFlag, Remarks from TP_MST_GMouldType " +
                "where AccountID = ? and (? > 1 or ValueFlag = ?) order by GMouldTypeCode", user.AccountID, flag, flag);
        }

        /// <summary>
        /// 按有效性取模具类型
        /// </summary>
        public static DataSet GetGMouldTypeData(byte Pvalue, SUserInfo sUserInfo)
        {
            return MouldTypes(sUserInfo, Pvalue);
        }

        /// <summary>
        /// 全部模具类型
        /// </summary>
        public static DataSet GetAllGMouldTypeInfo(SUserInfo sUserInfo)
        {
            return MouldTypes(sUserInfo, 2);
        }

        /// <summary>
        /// 有效的模具类型（供选择）
        /// </summary>
        public static DataSet GetGMouldType(SUserInfo sUserInfo)
        {
            return MouldTypes(sUserInfo, 1);
        }

        #endregion

        /// <summary>
        /// 账套内的窑车及其窑炉；valueFlag 为 null 时不论有效性，kilnID 为空时不论窑炉
        /// </summary>
        private static DataSet KilnCars(SUserInfo sUserInfo, int? valueFlag, string kilnID)
        {
            // kilnID is a string. ifnull(?, '') = '' makes null and "" both mean every kiln;
            // otherwise KilnID must equal it. The left join keeps cars whose kiln is missing, with
            // null kiln fields.
            return DbHelper.GetDataSet("select c.KilnCarID, c.KilnID, k.KilnCode, k.KilnName, c.KilnCarCode, c.KilnCarName, c.ValueFlag, c.Remarks " +
                "from TP_MST_KilnCar c left join TP_MST_Kiln k on k.KilnID = c.KilnID where c.AccountID = ? and (? is null or c.ValueFlag = ?) " +
                "and (ifnull(?, '') = '' or c.KilnID = ?) order by c.KilnCarID", sUserInfo.AccountID, valueFlag, valueFlag, kilnID, kilnID);
        }

        /// <summary>
        /// 账套内全部窑车
        /// </summary>
        public static DataSet GetAllKilnCarInfo(SUserInfo sUserInfo)
        {
            return KilnCars(sUserInfo, null, null);
        }

        /// <summary>
        /// 账套内全部窑炉
        /// </summary>
        public static DataSet GetAllKilntInfo(SUserInfo sUserInfo)
        {
            return RowsOfAccount("TP_MST_Kiln", sUserInfo, null);
        }

        /// <summary>
        /// 窑炉 kilnID（为空时全部窑炉）中有效性为 pValue 的窑车
        /// </summary>
        public static DataSet GetKilnCarData(SUserInfo sUserInfo, byte pValue, string kilnID)
        {
            // A byte pValue is never null, so the validity test always applies here, unlike in
            // GetAllKilnCarInfo.
            return KilnCars(sUserInfo, pValue, kilnID);
        }

        /// <summary>
        /// 账套内有效性为 Pvalue 的窑炉
        /// </summary>
        public static DataSet GetKilnData(SUserInfo sUserInfo, byte Pvalue)
        {
            return RowsOfAccount("TP_MST_Kiln", sUserInfo, Pvalue);
        }

        /// <summary>
        /// 账套内的温度计及其窑炉：编码、名称包含条件中的，窑炉和有效性等于条件中的（空的不作条件）
        /// </summary>
        public static DataSet GetThermometer(ThermometerEntity thermometerEntity, SUserInfo sUserInfo)
        {
            // Code and name follow the same rules as in GetRptProcedureModule. KilnID and
            // ValueFlag each drop their test when null.
            return DbHelper.GetDataSet("select t.ThermometerID, t.ThermometerCode, t.ThermometerName, t.KilnID, k.KilnCode, k.KilnName, t.ValueFlag, t.Remarks " +
                "from TP_MST_Thermometer t left join TP_MST_Kiln k on k.KilnID = t.KilnID where t.AccountID = ? " +
                "and t.ThermometerCode like concat('%', ifnull(?, ''), '%') and t.ThermometerName like concat('%', ifnull(?, ''), '%') " +
                "and (? is null or t.KilnID = ?) and (? is null or t.ValueFlag = ?) order by t.ThermometerID", sUserInfo.AccountID,
                thermometerEntity.ThermometerCode, thermometerEntity.ThermometerName, thermometerEntity.KilnID, thermometerEntity.KilnID,
                thermometerEntity.ValueFlag, thermometerEntity.ValueFlag);
        }

        /// <summary>
        /// 本账套一张主数据表的行；valueFlag 为 null 时不论有效无效
        /// </summary>
        private static DataSet DefectRead(string table, string key, SUserInfo sUserInfo, object valueFlag = null)
        {
            // valueFlag defaults to null, so callers that omit it get valid and invalid rows. key
            // names the ordering column.
            return DbHelper.GetDataSet("select * from " + table + " where AccountID = ? and (? is null or ValueFlag = ?) order by " + key,
                sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 缺陷及其缺陷类型；valueFlag 为 null 时不论有效无效
        /// </summary>
        private static DataSet DefectList(SUserInfo sUserInfo, object valueFlag)
        {
            // Returns d.* plus the type code and name. The left join keeps defects whose type row
            // is missing.
            return DbHelper.GetDataSet("select d.*, t.DefectTypeCode, t.DefectTypeName from TP_MST_Defect d " +
                "left join TP_MST_DefectType t on t.DefectTypeID = d.DefectTypeID " +
                "where d.AccountID = ? and (? is null or d.ValueFlag = ?) order by d.DefectID", sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 关联组：kind 为 Fine（罚分）或 Deduction（扣分），value 为其分值列；带缺陷、缺陷位置的编码和名称
        /// </summary>
        private static DataSet DefectRelation(string kind, string value, SUserInfo sUserInfo)
        {
            // kind is spliced into every table and column name: with "Fine" the query reads
            // TP_MST_DefectFineRelation, joins TP_MST_DefectFine on DefectFineID and orders by
            // DefectFineRelationID. value picks the score column. The defect is inner-joined, so
            // relations to a missing defect drop out, while a missing position leaves null
            // position fields.
            return DbHelper.GetDataSet("select r.*, x.Defect" + kind + "Code, x." + value + ", d.DefectCode, d.DefectName, " +
                "p.DefectPositionCode, p.DefectPositionName from TP_MST_Defect" + kind + "Relation r " +
                "join TP_MST_Defect" + kind + " x on x.Defect" + kind + "ID = r.Defect" + kind + "ID join TP_MST_Defect d on d.DefectID = r.DefectID " +
                "left join TP_MST_DefectPosition p on p.DefectPositionID = r.DefectPositionID " +
                "where r.AccountID = ? order by r.Defect" + kind + "RelationID", sUserInfo.AccountID);
        }

        /// <summary>
        /// 本账套的缺陷扣分
        /// </summary>
        public static DataSet GetAllDefectDeduction(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectDeduction", "DefectDeductionID", sUserInfo);
        }

        /// <summary>
        /// 缺陷扣分的关联组
        /// </summary>
        public static DataSet GetAllDefectDeductionRelation(SUserInfo sUserInfo)
        {
            // Passes the Deduction name set and its score column, DefectDeductionNum.
            return DefectRelation("Deduction", "DefectDeductionNum", sUserInfo);
        }

        /// <summary>
        /// 本账套的缺陷罚分
        /// </summary>
        public static DataSet GetAllDefectFine(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectFine", "DefectFineID", sUserInfo);
        }

        /// <summary>
        /// 缺陷罚分的关联组
        /// </summary>
        public static DataSet GetAllDefectFineRelation(SUserInfo sUserInfo)
        {
            return DefectRelation("Fine", "DefectFineValue", sUserInfo);
        }

        /// <summary>
        /// 本账套全部缺陷（含无效的）
        /// </summary>
        public static DataSet GetAllDefectInfo(SUserInfo sUserInfo)
        {
            // A null flag includes invalid defects.
            return DefectList(sUserInfo, null);
        }

        /// <summary>
        /// 本账套全部缺陷位置（含无效的）
        /// </summary>
        public static DataSet GetAllDefectPositionInfo(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectPosition", "DefectPositionID", sUserInfo);
        }

        /// <summary>
        /// 本账套的缺陷类型
        /// </summary>
        public static DataSet GetAllDefectTypeInfo(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectType", "DefectTypeID", sUserInfo);
        }

        /// <summary>
        /// 本账套的半成品缺陷位置
        /// </summary>
        public static DataSet GetAllScdefectPosition(SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_ScDefectPosition", "ScDefectPositionID", sUserInfo);
        }

        /// <summary>
        /// 本账套的半成品缺陷及其检验类型名
        /// </summary>
        public static DataSet GetAllSemicheckDefect(SUserInfo sUserInfo)
        {
            // The check type comes from a system table with no account. The left join keeps
            // defects whose type is missing.
            return DbHelper.GetDataSet("select s.*, t.SemiCheckTypeName from TP_MST_SemiCheckDefect s " +
                "left join TP_SYS_SemiCheckType t on t.SemiCheckTypeID = s.SemiCheckTypeID where s.AccountID = ? order by s.SemiCheckDefectID",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 有效缺陷的下拉列表：ID、编码、名称
        /// </summary>
        public static DataSet GetDefect(SUserInfo sUserInfo)
        {
            // Returns only valid defects, ordered by code for the drop-down, while GetDefectData
            // orders by DefectID.
            return DbHelper.GetDataSet("select DefectID, DefectCode, DefectName from TP_MST_Defect where AccountID = ? and ValueFlag = 1 order by DefectCode",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 有效标识为 Pvalue 的缺陷
        /// </summary>
        public static DataSet GetDefectData(byte Pvalue, SUserInfo sUserInfo)
        {
            // A byte is never null, so Pvalue always applies as an exact ValueFlag test.
            return DefectList(sUserInfo, Pvalue);
        }

        /// <summary>
        /// 有效标识为 pValue 的缺陷位置
        /// </summary>
        public static DataSet GetDefectPositionData(byte pValue, SUserInfo sUserInfo)
        {
            return DefectRead("TP_MST_DefectPosition", "DefectPositionID", sUserInfo, pValue);
        }

        /// <summary>
        /// 半成品检验类型（系统代码，不分账套）
        /// </summary>
        public static DataSet GetSemiCheckType()
        {
            // A system table without AccountID, so all accounts share these rows.
            return DbHelper.GetDataSet("select SemiCheckTypeID, SemiCheckTypeName, DisplayNo from TP_SYS_SemiCheckType order by DisplayNo, SemiCheckTypeID");
        }

        // 标签打印（条码打印模板 InvoiceLayout、模具标签模板 MouldLableLayout）、班组、报废原因。
        // 两种模板结构相同：表 <前缀>Layout 存模板，<前缀>Log 存打印日志，打印次数按日志数出。
        // 共用的 Properties：LayoutID、LayoutName、LayoutData（模板内容）、ValueFlag、Remarks、BarCodes（逗号分隔的条码）。
        private const string BarCodePrint = "TP_MST_BarCodePrint";
        /// <summary>
        /// Both constants are table-name prefixes: helpers append "Layout" or "Log", so
        /// BarCodePrint addresses TP_MST_BarCodePrintLayout and TP_MST_BarCodePrintLog. The data
        /// queries below count rows of the same Log tables, so PrintCount counts what PrintLog
        /// writes.
        /// </summary>
        private const string MouldLablePrint = "TP_MST_MouldLablePrint";

        // 条码打印数据：生产数据中的条码及其产品
        private const string BarCodePrintSql = "select distinct p.BarCode, p.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, " +
            "(select count(*) from TP_MST_BarCodePrintLog l where l.AccountID = p.AccountID and l.BarCode = p.BarCode) PrintCount " +
            "from TP_PM_ProductionData p join TP_MST_Goods g on g.GoodsID = p.GoodsID " +
            "where p.AccountID = ? and find_in_set(p.BarCode, ?) order by p.BarCode";

        // 模具标签数据：标签上的条码为模具台账（TP_PC_Mould）中模具的条码，及其产品
        private const string MouldLablePrintSql = "select m.MouldBarcode BarCode, m.MouldCode, g.GoodsID, g.GoodsCode, g.GoodsName, g.GoodsSpecification, t.GoodsTypeName, " +
            "(select count(*) from TP_MST_MouldLablePrintLog l where l.AccountID = m.AccountID and l.BarCode = m.MouldBarcode) PrintCount " +
            "from TP_PC_Mould m left join TP_MST_Goods g on g.GoodsID = m.GoodsID left join TP_MST_GoodsType t on t.GoodsTypeID = g.GoodsTypeID " +
            "where m.AccountID = ? and find_in_set(m.MouldBarcode, ?) order by m.MouldBarcode";

        /// <summary>
        /// A missing key gives null instead of an exception. Absent properties reach SQL as null,
        /// where they drop a "? is null" filter or are written as null.
        /// </summary>
        private static object LabelProp(ClientRequestEntity cre, string key)
        {
            object value;
            return cre.Properties.TryGetValue(key, out value) ? value : null;
        }

        // 有效性条件：没有 ValueFlag 时只取有效的，ValueFlag 为 null 时取全部
        private static object LabelFlag(ClientRequestEntity cre)
        {
            // Three cases: no ValueFlag key gives 1, valid only; a key holding null gives null,
            // which the "? is null" test reads as all; any other value is used as given.
            return cre.Properties.ContainsKey("ValueFlag") ? cre.Properties["ValueFlag"] : 1;
        }

        private static ServiceResultEntity LabelQuery(string sql, params object[] values)
        {
            // Status is left at its default; only the DataSet is filled.
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql, values) };
        }

        // 修改结果：Result 为行数，没有一行时 Unexist
        private static ServiceResultEntity LabelDone(int rows)
        {
            // Zero affected rows counts as Unexist. That covers a LayoutID or WorkerGroupID of
            // another account as well as one that does not exist.
            return new ServiceResultEntity
            {
                Status = rows > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.Unexist,
                Result = rows
            };
        }

        // 模板信息：layoutID 为 null 时为账套的全部模板
        private static ServiceResultEntity LayoutInfo(string family, SUserInfo user, object layoutID)
        {
            // LayoutData is left out of this list; LayoutContent fetches it. A null layoutID
            // returns every template of the account.
            return LabelQuery("select LayoutID, LayoutName, ValueFlag, Remarks, UpdateUserID, UpdateTime from " + family +
                "Layout where AccountID = ? and (? is null or LayoutID = ?) order by LayoutID", user.AccountID, layoutID, layoutID);
        }

        // 同名模板是否存在（不算 LayoutID 自己）
        private static ServiceResultEntity LayoutExists(string family, ClientRequestEntity cre, SUserInfo user)
        {
            // ifnull(?, 0) compares against 0 when the request has no LayoutID, as for a new
            // template, so every same-named template counts. When editing, the template's own row
            // is excluded.
            object count = DbHelper.ExecuteScalar("select count(*) from " + family + "Layout where AccountID = ? and LayoutName = ? and LayoutID <> ifnull(?, 0)",
                user.AccountID, LabelProp(cre, "LayoutName"), LabelProp(cre, "LayoutID"));
            // Result carries a bool, true when at least one other template in the account has the
            // name.
            return new ServiceResultEntity { Result = Convert.ToInt32(count) > 0 };
        }

        // 标签项目：打印数据的各列
        private static ServiceResultEntity PrintItems(string dataSql, SUserInfo user)
        {
            // The item list comes from the print data query, so adding a column to BarCodePrintSql
            // or MouldLablePrintSql adds an item.
            DataTable items = new DataTable("Items");
            items.Columns.Add("ItemCode");
            // An empty barcode list makes find_in_set match nothing, so the query returns no rows
            // but still has its columns. Each column name becomes one ItemCode row.
            foreach (DataColumn column in DbHelper.GetDataSet(dataSql, user.AccountID, "").Tables[0].Columns)
                items.Rows.Add(column.ColumnName);
            DataSet data = new DataSet();
            data.Tables.Add(items);
            return new ServiceResultEntity { Data = data };
        }

        private static ServiceResultEntity LayoutContent(string family, ClientRequestEntity cre, SUserInfo user)
        {
            // The result table is empty when the template is not in the caller's account; Status
            // is not set.
            return LabelQuery("select LayoutID, LayoutName, LayoutData from " + family + "Layout where AccountID = ? and LayoutID = ?",
                user.AccountID, LabelProp(cre, "LayoutID"));
        }

        private static ServiceResultEntity AddLayout(string family, ClientRequestEntity cre, SUserInfo user)
        {
            // The insert and last_insert_id() run as one command, and the scalar read is the new
            // ID. UpdateUserID records the creator; ValueFlag is not set here.
            object id = DbHelper.ExecuteScalar("insert into " + family + "Layout (AccountID, LayoutName, LayoutData, Remarks, UpdateUserID) " +
                "values (?, ?, ?, ?, ?); select last_insert_id()",
                user.AccountID, LabelProp(cre, "LayoutName"), LabelProp(cre, "LayoutData"), LabelProp(cre, "Remarks"), user.UserID);
            return new ServiceResultEntity { Result = Convert.ToInt32(id) };
        }

        // 改模板 LayoutID 的列 columns，值取自同名的 Properties
        private static ServiceResultEntity EditLayout(string family, ClientRequestEntity cre, SUserInfo user, params string[] columns)
        {
            // Values are collected in the order of columns, then the user, account and LayoutID,
            // matching the ? marks of the update. A property missing from the request is written
            // as null.
            List<object> values = new List<object>();
            foreach (string column in columns)
                values.Add(LabelProp(cre, column));
            values.AddRange(new object[] { user.UserID, user.AccountID, LabelProp(cre, "LayoutID") });
            // string.Join puts " = ?, " between names and " = ?" follows the last: LayoutName,
            // ValueFlag and Remarks give "set LayoutName = ?, ValueFlag = ?, Remarks = ?,
            // UpdateUserID = ?". The database's now() sets UpdateTime.
            return LabelDone(DbHelper.ExecuteNonQuery("update " + family + "Layout set " + string.Join(" = ?, ", columns) +
                " = ?, UpdateUserID = ?, UpdateTime = now() where AccountID = ? and LayoutID = ?", values.ToArray()));
        }

        private static ServiceResultEntity DeleteLayout(string family, ClientRequestEntity cre, SUserInfo user)
        {
            // Only the template row is deleted; log rows that name its LayoutID are not touched
            // here.
            return LabelDone(DbHelper.ExecuteNonQuery("delete from " + family + "Layout where AccountID = ? and LayoutID = ?",
                user.AccountID, LabelProp(cre, "LayoutID")));
        }

        // 每个条码记一行日志（即打印次数加一）；Data 返回打印后的数据与次数
        private static ServiceResultEntity PrintLog(string family, string dataSql, ClientRequestEntity cre, SUserInfo user)
        {
            // Convert.ToString turns a missing BarCodes into "", so the loop below inserts nothing
            // and Result is 0.
            string codes = Convert.ToString(LabelProp(cre, "BarCodes"));
            return DbHelper.InTransaction(() =>
            {
                // Empty entries are dropped, so "A,,B" logs A and B. A repeated code is logged
                // once per occurrence, and its PrintCount rises by that many.
                string[] list = codes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Writes one log row per code, under the template's LayoutID and the printing
                // user.
                foreach (string code in list)
                    DbHelper.ExecuteNonQuery("insert into " + family + "Log (AccountID, LayoutID, BarCode, UserID) values (?, ?, ?, ?)",
                        user.AccountID, LabelProp(cre, "LayoutID"), code, user.UserID);
                // The read-back runs after the inserts, inside the same call, so PrintCount
                // includes this print. It receives the original comma string, which find_in_set
                // splits itself.
                return new ServiceResultEntity { Result = list.Length, Data = DbHelper.GetDataSet(dataSql, user.AccountID, codes) };
            });
        }

        /// <summary>删除条码打印模板。Properties：LayoutID</summary>
        public static ServiceResultEntity DeleteBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // These wrappers only pick the template family; the shared helper carries the logic.
            return DeleteLayout(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>删除模具标签模板。Properties：LayoutID</summary>
        public static ServiceResultEntity DeleteMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return DeleteLayout(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>条码打印数据（条码、产品、PrintCount 已打印次数）。Properties：BarCodes</summary>
        public static ServiceResultEntity GetBarCodePrintDATA(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // find_in_set matches each code exactly as one item of the comma list: "A1,B2" finds
            // BarCodes A1 and B2, but " B2" with a leading space would not match B2. distinct
            // folds repeated production rows with the same barcode and goods into one line.
            return LabelQuery(BarCodePrintSql, sUserInfo.AccountID, LabelProp(cre, "BarCodes"));
        }

        /// <summary>条码标签可用的项目（ItemCode：打印数据的列名）。无 Properties</summary>
        public static ServiceResultEntity GetBarCodePrintItem(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // The items are the column names of BarCodePrintSql, including PrintCount.
            return PrintItems(BarCodePrintSql, sUserInfo);
        }

        /// <summary>条码打印模板的内容（LayoutData）。Properties：LayoutID</summary>
        public static ServiceResultEntity GetBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutContent(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>一个条码打印模板的信息。Properties：LayoutID</summary>
        public static ServiceResultEntity GetBarCodePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(BarCodePrint, sUserInfo, LabelProp(cre, "LayoutID"));
        }

        /// <summary>账套的条码打印模板列表。无 Properties</summary>
        public static ServiceResultEntity GetBarCodePrintLayoutList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(BarCodePrint, sUserInfo, null);
        }

        /// <summary>模具标签数据（BarCode 为模具条码、产品、PrintCount）。Properties：BarCodes（模具条码）</summary>
        public static ServiceResultEntity GetMouldLablePrintDATA(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Matches TP_PC_Mould by MouldBarcode. The left joins keep moulds without goods or
            // type, with null product fields.
            return LabelQuery(MouldLablePrintSql, sUserInfo.AccountID, LabelProp(cre, "BarCodes"));
        }

        /// <summary>模具标签可用的项目（ItemCode）。无 Properties</summary>
        public static ServiceResultEntity GetMouldLablePrintItem(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return PrintItems(MouldLablePrintSql, sUserInfo);
        }

        /// <summary>模具标签模板的内容（LayoutData）。Properties：LayoutID</summary>
        public static ServiceResultEntity GetMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutContent(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>一个模具标签模板的信息。Properties：LayoutID</summary>
        public static ServiceResultEntity GetMouldLablePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(MouldLablePrint, sUserInfo, LabelProp(cre, "LayoutID"));
        }

        /// <summary>账套的模具标签模板列表。无 Properties</summary>
        public static ServiceResultEntity GetMouldLablePrintLayoutList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutInfo(MouldLablePrint, sUserInfo, null);
        }

        /// <summary>
        /// 报废原因（ScrapRreasonID、ScrapReasonCode、ScrapReasonName、ValueFlag、Remarks）。
        /// Properties：ValueFlag 可选，没有时只取有效的（扫描枪不传），为 null 时取全部
        /// </summary>
        public static ServiceResultEntity GetScrapReasonData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // ValueFlag follows LabelFlag: absent gives valid reasons only, while null gives all.
            object flag = LabelFlag(cre);
            return LabelQuery("select ScrapRreasonID, ScrapReasonCode, ScrapReasonName, ValueFlag, Remarks from TP_MST_ScrapReason " +
                "where AccountID = ? and (? is null or ValueFlag = ?) order by ScrapReasonCode", sUserInfo.AccountID, flag, flag);
        }

        /// <summary>班组列表。Properties：ValueFlag 可选，没有时只取有效的，为 null 时取全部</summary>
        public static ServiceResultEntity GetWorkerGroupList(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            object flag = LabelFlag(cre);
            return LabelQuery("select WorkerGroupID, WorkerGroupCode, WorkerGroupName, ValueFlag, Remarks from TP_MST_WorkerGroup " +
                "where AccountID = ? and (? is null or ValueFlag = ?) order by WorkerGroupCode", sUserInfo.AccountID, flag, flag);
        }

        /// <summary>账套中是否已有同名条码打印模板（Result bool）。Properties：LayoutName，LayoutID 可选（编辑时排除自己）</summary>
        public static ServiceResultEntity IsExistBarCodePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // LayoutID may be absent when checking a new name.
            return LayoutExists(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>账套中是否已有同名模具标签模板（Result bool）。Properties：LayoutName，LayoutID 可选</summary>
        public static ServiceResultEntity IsExistMouldLablePrintLayout(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return LayoutExists(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>新增条码打印模板，Result 为新 LayoutID。Properties：LayoutName、LayoutData、Remarks</summary>
        public static ServiceResultEntity SaveAddBarCodePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return AddLayout(BarCodePrint, cre, sUserInfo);
        }

        /// <summary>新增模具标签模板，Result 为新 LayoutID。Properties：LayoutName、LayoutData、Remarks</summary>
        public static ServiceResultEntity SaveAddMouldLablePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return AddLayout(MouldLablePrint, cre, sUserInfo);
        }

        /// <summary>保存条码打印模板的内容。Properties：LayoutID、LayoutData</summary>
        public static ServiceResultEntity SaveEditBarCodePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Writes only LayoutData, plus the update user and time.
            return EditLayout(BarCodePrint, cre, sUserInfo, "LayoutData");
        }

        /// <summary>修改条码打印模板的信息。Properties：LayoutID、LayoutName、ValueFlag、Remarks</summary>
        public static ServiceResultEntity SaveEditBarCodePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Writes LayoutName, ValueFlag and Remarks together; any of them not sent becomes
            // null.
            return EditLayout(BarCodePrint, cre, sUserInfo, "LayoutName", "ValueFlag", "Remarks");
        }

        /// <summary>保存模具标签模板的内容。Properties：LayoutID、LayoutData</summary>
        public static ServiceResultEntity SaveEditMouldLablePrintLayoutData(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return EditLayout(MouldLablePrint, cre, sUserInfo, "LayoutData");
        }

        /// <summary>修改模具标签模板的信息。Properties：LayoutID、LayoutName、ValueFlag、Remarks</summary>
        public static ServiceResultEntity SaveEditMouldLablePrintLayoutInfo(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return EditLayout(MouldLablePrint, cre, sUserInfo, "LayoutName", "ValueFlag", "Remarks");
        }

        /// <summary>记条码打印日志（打印次数加一），Result 为记录条数，Data 为打印后的数据。Properties：LayoutID、BarCodes</summary>
        public static ServiceResultEntity SetBarCodePrintLog(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Uses the barcode data query for the read-back, so the client gets fresh PrintCount
            // values.
            return PrintLog(BarCodePrint, BarCodePrintSql, cre, sUserInfo);
        }

        /// <summary>记模具标签打印日志，同 SetBarCodePrintLog。Properties：LayoutID、BarCodes（模具条码）</summary>
        public static ServiceResultEntity SetMouldLablePrintLog(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return PrintLog(MouldLablePrint, MouldLablePrintSql, cre, sUserInfo);
        }

        /// <summary>新增班组，Result 为新 WorkerGroupID。Properties：WorkerGroupCode、WorkerGroupName、Remarks</summary>
        public static ServiceResultEntity SetWorkerGroup(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Same insert-then-last_insert_id pattern as AddLayout; Result holds the new ID.
            object id = DbHelper.ExecuteScalar("insert into TP_MST_WorkerGroup (AccountID, WorkerGroupCode, WorkerGroupName, Remarks) " +
                "values (?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID,
                LabelProp(cre, "WorkerGroupCode"), LabelProp(cre, "WorkerGroupName"), LabelProp(cre, "Remarks"));
            return new ServiceResultEntity { Result = Convert.ToInt32(id) };
        }

        /// <summary>设置班组有效性。Properties：WorkerGroupID、ValueFlag</summary>
        public static ServiceResultEntity SetWorkerGroupValueFlag(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // A missing WorkerGroupID binds as null and matches no row, which gives Unexist.
            return LabelDone(DbHelper.ExecuteNonQuery("update TP_MST_WorkerGroup set ValueFlag = ? where AccountID = ? and WorkerGroupID = ?",
                LabelProp(cre, "ValueFlag"), sUserInfo.AccountID, LabelProp(cre, "WorkerGroupID")));
        }

        /// <summary>
        /// 公共模块的主数据：条码打印机、PLC、模具材料供应商、工序（MST040101）、登录日志（SYS0211）和选择列表
        /// </summary>
        private static ServiceResultEntity Result(DataSet data)
        {
            // Success needs at least one row in the first table; an empty first table gives
            // NoResult.
            return new ServiceResultEntity
            {
                Data = data,
                Status = data.Tables[0].Rows.Count > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.NoResult
            };
        }

        /// <summary>
        /// 账套中 table 的一行：键值取自 Properties[key]
        /// </summary>
        private static ServiceResultEntity GetRow(string table, string key, ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // key is both the column name and the Properties key, so a printer request must carry
            // Properties["BarcodePrinterID"]. The indexer is used directly here, unlike LabelProp.
            return Result(DbHelper.GetDataSet("select * from " + table + " where AccountID = ? and " + key + " = ?",
                sUserInfo.AccountID, cre.Properties[key]));
        }

        /// <summary>
        /// 账套中 table 的全部行，按 orderBy 排序
        /// </summary>
        private static ServiceResultEntity GetRows(string table, string orderBy, SUserInfo sUserInfo)
        {
            // orderBy is spliced as SQL text and may list several columns, as GetMST040101 does.
            return Result(DbHelper.GetDataSet("select * from " + table + " where AccountID = ? order by " + orderBy, sUserInfo.AccountID));
        }

        /// <summary>
        /// 保存 cre.Data.Tables[0] 的行到本账套的 table（见 SystemModuleDAL.SaveRows）；Result 为保存的行数
        /// </summary>
        private static ServiceResultEntity SaveRows(string table, string key, string[] columns, ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // The rows come from the request's first table. SystemModuleDAL.SaveRows gets the
            // table name, key column, user and column list, with null as its fifth argument.
            return new ServiceResultEntity { Result = SystemModuleDAL.SaveRows(cre.Data.Tables[0], table, key, sUserInfo, null, columns) };
        }

        /// <summary>
        /// Printers and PLCs share this column list, so both tables must carry these column names.
        /// </summary>
        private static readonly string[] deviceColumns = { "Code", "Name", "IP", "Port", "ValueFlag", "Remarks" };

        /// <summary>
        /// 条码打印机一台：Properties["BarcodePrinterID"]
        /// </summary>
        public static ServiceResultEntity GetBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // An ID that is missing or belongs to another account gives NoResult.
            return GetRow("TP_MST_BarcodePrinter", "BarcodePrinterID", cre, sUserInfo);
        }

        /// <summary>
        /// 全部条码打印机
        /// </summary>
        public static ServiceResultEntity GetAllBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_BarcodePrinter", "Code", sUserInfo);
        }

        /// <summary>
        /// 保存条码打印机：cre.Data.Tables[0]（BarcodePrinterID, Code, Name, IP, Port, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SaveBarcodePrinter(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return SaveRows("TP_MST_BarcodePrinter", "BarcodePrinterID", deviceColumns, cre, sUserInfo);
        }

        /// <summary>
        /// PLC一台：Properties["PLCID"]
        /// </summary>
        public static ServiceResultEntity GetPLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRow("TP_MST_PLC", "PLCID", cre, sUserInfo);
        }

        /// <summary>
        /// 全部PLC
        /// </summary>
        public static ServiceResultEntity GetAllPLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_PLC", "Code", sUserInfo);
        }

        /// <summary>
        /// 保存PLC：cre.Data.Tables[0]（PLCID, Code, Name, IP, Port, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SavePLC(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return SaveRows("TP_MST_PLC", "PLCID", deviceColumns, cre, sUserInfo);
        }

        /// <summary>
        /// 模具材料供应商一家：Properties["SupplierID"]
        /// </summary>
        public static ServiceResultEntity GetMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRow("TP_MST_MouldMaterialSupplier", "SupplierID", cre, sUserInfo);
        }

        /// <summary>
        /// 全部模具材料供应商
        /// </summary>
        public static ServiceResultEntity GetAllMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return GetRows("TP_MST_MouldMaterialSupplier", "SupplierCode", sUserInfo);
        }

        /// <summary>
        /// 保存模具材料供应商：cre.Data.Tables[0]（SupplierID, SupplierCode, SupplierName, Contact, Telephone, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SaveMouldMaterialSuppliers(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Supplier columns differ from the device list, so they are passed inline.
            return SaveRows("TP_MST_MouldMaterialSupplier", "SupplierID",
                new[] { "SupplierCode", "SupplierName", "Contact", "Telephone", "ValueFlag", "Remarks" }, cre, sUserInfo);
        }

        /// <summary>
        /// MST040101 工序：账套的全部工序
        /// </summary>
        public static ServiceResultEntity GetMST040101(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Orders by DisplayNo first and code for ties, as GetProdureList does.
            return GetRows("TP_MST_Procedure", "DisplayNo, ProcedureCode", sUserInfo);
        }

        /// <summary>
        /// MST040101 保存工序：cre.Data.Tables[0]（ProcedureID, ProcedureCode, ProcedureName, DisplayNo, ValueFlag, Remarks）
        /// </summary>
        public static ServiceResultEntity SetMST040101(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Same pattern as the device saves, with the procedure columns.
            return SaveRows("TP_MST_Procedure", "ProcedureID",
                new[] { "ProcedureCode", "ProcedureName", "DisplayNo", "ValueFlag", "Remarks" }, cre, sUserInfo);
        }

        /// <summary>
        /// SYS0211 登录日志：Properties["BeginDate"] 至 ["EndDate"]（含当天），["UserCode"] 为空时取全部用户
        /// </summary>
        public static ServiceResultEntity GetSYS0211(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // A missing UserCode becomes null, which drops the user filter; a present value must
            // match exactly.
            object userCode = cre.Properties.ContainsKey("UserCode") ? cre.Properties["UserCode"] : null;
            // Time parts are dropped and the end moves to the next midnight with "<", so the whole
            // end day counts. A begin on the 1st and an end on the 3rd cover logins from the 1st
            // at 00:00 up to, but not including, the 4th.
            return Result(DbHelper.GetDataSet("select l.LoginLogID, u.UserCode, u.UserName, l.LoginType, l.LoginTime from TP_SYS_LoginLog l " +
                "join TP_MST_User u on u.UserID = l.UserID where u.AccountID = ? and l.LoginTime >= ? and l.LoginTime < ? " +
                "and (? is null or u.UserCode = ?) order by l.LoginLogID", sUserInfo.AccountID, Convert.ToDateTime(cre.Properties["BeginDate"]).Date,
                Convert.ToDateTime(cre.Properties["EndDate"]).Date.AddDays(1), userCode, userCode));
        }

        /// <summary>
        /// 选择列表：账套中有效的行
        /// </summary>
        private static ServiceResultEntity Pick(string columns, string table, string orderBy, SUserInfo sUserInfo)
        {
            // Every pick list shares this shape: valid rows of the account, with the given columns
            // and order. columns, table and orderBy are spliced as SQL text.
            return Result(DbHelper.GetDataSet("select " + columns + " from " + table + " where AccountID = ? and ValueFlag = 1 order by " + orderBy,
                sUserInfo.AccountID));
        }

        /// <summary>
        /// 商品信息
        /// </summary>
        public static ServiceResultEntity GetGoods(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Goods pick list ordered by code, with type and specification for display.
            return Pick("GoodsID, GoodsCode, GoodsName, GoodsTypeID, GoodsSpecification", "TP_MST_Goods", "GoodsCode", sUserInfo);
        }

        /// <summary>
        /// 商品资料种类
        /// </summary>
        public static ServiceResultEntity GetGoodsType(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("GoodsTypeID, GoodsTypeCode, GoodsTypeName, LeafFlag", "TP_MST_GoodsType", "GoodsTypeCode", sUserInfo);
        }

        /// <summary>
        /// 网点部门资料
        /// </summary>
        public static ServiceResultEntity GetOrganization(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("OrganizationID, OrganizationCode, OrganizationName, LeafFlag", "TP_MST_Organization", "OrganizationCode", sUserInfo);
        }

        /// <summary>
        /// 用户资料
        /// </summary>
        public static ServiceResultEntity GetUser(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("UserID, UserCode, UserName, OrganizationID", "TP_MST_User", "UserCode", sUserInfo);
        }

        /// <summary>
        /// 模具种类
        /// </summary>
        public static ServiceResultEntity GetGMouldType(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            return Pick("GMouldTypeID, GMouldTypeCode, GMouldTypeName", "TP_MST_GMouldType", "GMouldTypeCode", sUserInfo);
        }

        /// <summary>
        /// 灌浆线资料
        /// </summary>
        public static ServiceResultEntity GetGroutingLine(ClientRequestEntity cre, SUserInfo sUserInfo)
        {
            // Lines carry GMouldTypeID so the client can relate them to the GetGMouldType list.
            return Pick("GroutingLineID, GroutingLineCode, GroutingLineName, GMouldTypeID", "TP_PC_GroutingLine", "GroutingLineCode", sUserInfo);
        }
    }
}
