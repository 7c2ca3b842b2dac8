/*
 * Tests user management in SystemModuleService. It covers adding, searching, editing and unlocking
 * users, login refresh, staff binding and deployment, function rights, data rights and list-based
 * saves. It also checks that a service bound to another account changes neither users nor rights.
 * Helpers insert rows with DbHelper where no service call exists, and build DataTables and
 * DataSets from a comma-separated column list followed by flat values. Logins go through
 * LANVIVEXLogic.DoLogin, so the tests also see how lock, stop and password changes affect login.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SystemUsersTests
    {
        private static int Insert(string sql, params object[] values)
        {
            // Appends last_insert_id() to any single-row insert so the new row's id is returned.
            return Convert.ToInt32(DbHelper.ExecuteScalar(sql + "; select last_insert_id()", values));
        }

        private static SUserInfo NewAccount()
        {
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            // UserID is left at its default, because only the account is needed.
            return new SUserInfo { AccountID = Insert("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'Test')", code), AccountCode = code, UserCode = "admin" };
        }

        private static SystemModuleService Service(SUserInfo user)
        {
            return PassedCheck.As(new SystemModuleService(), user);
        }

        /// <summary>
        /// Values are split into rows of names.Length items. For example, Table("A,B", 1, 2, 3, 4)
        /// gives rows (1, 2) and (3, 4), and Table("A,B") gives an empty table. The columns are
        /// typed object, so ints stay ints for the Equal asserts.
        /// </summary>
        private static DataTable Table(string columns, params object[] values)
        {
            DataTable table = new DataTable();
            string[] names = columns.Split(',');
            foreach (string name in names)
                table.Columns.Add(name, typeof(object));
            for (int i = 0; i < values.Length; i += names.Length)
                table.Rows.Add(values.Skip(i).Take(names.Length).ToArray());
            return table;
        }

        private static DataSet Set(string columns, params object[] values)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(Table(columns, values));
            return ds;
        }

        /// <summary>
        /// Returns one column of the first table in row order.
        /// </summary>
        private static object[] Column(DataSet ds, string column)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => row[column]).ToArray();
        }

        [Fact]
        public void LoginRefreshReturnsTheUserAndHisRightsAndKeepsTheSession()
        {
            SUserInfo account = NewAccount();
            SystemModuleService service = Service(account);
            int userID = service.AddUserInfo(new SUserEntity { UserCode = "u1", UserName = "Clerk", Password = "pw" });
            // Grants MST0412 with licence type 3, which the refresh below must report.
            service.SaveUserFunctionRightData(userID, 3, Set("FunctionCode", "MST0412"));
            LoginRequestEntity request = new LoginRequestEntity { AccountCode = account.AccountCode, UserCode = "u1", Password = "pw" };
            // A first login creates the session, and its SessionKey goes back on the request for
            // the refresh.
            request.SessionKey = LANVIVEXLogic.DoLogin(request, "0").SessionKey;

            DataSet ds = service.DoLoginRefresh(request);
            Assert.Equal("Clerk", ds.Tables[0].Rows[0]["UserName"]);
            Assert.Equal("MST0412", ds.Tables[1].Rows[0]["FunctionCode"]);
            Assert.Equal(3, Convert.ToInt32(ds.Tables[1].Rows[0]["LicenseType"]));
            // After the refresh, the user row still holds the same SessionKey.
            Assert.Equal(request.SessionKey, DbHelper.ExecuteScalar("select SessionKey from TP_MST_User where UserID = ?", userID));

            request.Password = "wrong";
            // A wrong password makes the refresh throw, and the reason is in the inner exception's
            // message.
            Assert.Equal("LoginInfoError", Assert.Throws<Exception>(() => service.DoLoginRefresh(request)).InnerException.Message);
        }

        [Fact]
        public void UsersAreAddedFoundEditedUnlockedAndGetNewPasswords()
        {
            SUserInfo account = NewAccount();
            SystemModuleService service = Service(account);
            int worker = service.AddUserInfo(new SUserEntity { UserCode = "w1", UserName = "Worker", Password = "pw", WorkCode = "W01", IsWorker = 1, PLCID = 7 });
            int clerk = service.AddUserInfo(new SUserEntity { UserCode = "c1", UserName = "Clerk", Password = "pw" });
            Func<string, LoginRequestEntity> login = code => new LoginRequestEntity { AccountCode = account.AccountCode, UserCode = code, Password = "pw" };

            Assert.Equal(worker, Column(service.IsExistsUserCode("w1"), "UserID").Single());
            Assert.Equal(new object[] { worker }, Column(service.IsExistWorkCode("W01"), "UserID"));
            // "er" matches both Worker and Clerk, and the result comes back ordered by user code.
            Assert.Equal(new object[] { "c1", "w1" }, Column(service.SearchUserData(new SUserEntity { UserName = "er" }), "UserCode"));
            Assert.Equal(new object[] { "c1" }, Column(service.SearchUserData(new SUserEntity { IsWorker = 0 }), "UserCode"));
            Assert.Equal(new object[] { "w1" }, Column(service.GetUserIsWorker(new SUserEntity()), "UserCode"));
            // PLCID comes back as an int, so it compares equal to 7.
            Assert.Equal(new object[] { 7 }, Column(service.SearchUserData(new SUserEntity { IsWorker = 1 }), "PLCID"));

            // 无效或锁定的用户不能登录，解锁后可以
            Assert.Equal(1, service.EditUserInfo(new SUserEntity { UserID = clerk, UserCode = "c1", UserName = "Clerk", ValueFlag = 0 }));
            Assert.Throws<Exception>(() => LANVIVEXLogic.DoLogin(login("c1"), "0"));
            // The worker is renamed to Fettler and moved to PLCID 8.
            Assert.Equal(1, service.EditUserInfo(new SUserEntity { UserID = worker, UserCode = "w1", UserName = "Fettler", WorkCode = "W01", IsWorker = 1, PLCID = 8 }));
            // The lock is set directly in the table, so UnlockUserStatus has something to clear.
            DbHelper.ExecuteNonQuery("update TP_MST_User set IsLocked = 1 where UserID = ?", worker);
            Assert.Throws<Exception>(() => LANVIVEXLogic.DoLogin(login("w1"), "0"));
            Assert.Equal(1, service.UnlockUserStatus(worker));
            Assert.Equal(worker, LANVIVEXLogic.DoLogin(login("w1"), "0").CurrentUserEntity.UserID);
            DataRow row = service.GetUserRowData(worker).Tables[0].Rows[0];
            Assert.Equal("Fettler", row["UserName"]);
            Assert.Equal(0, Convert.ToInt32(row["IsLocked"]));
            Assert.Equal(8, row["PLCID"]);

            // The name must match the user's current name: the old name Worker changes nothing and
            // returns null, while Fettler returns the user code.
            Assert.Null(service.SaveUserPassWord("new", "w1", "Worker"));
            Assert.Equal("w1", service.SaveUserPassWord("new", "w1", "Fettler"));
            Assert.Equal(worker, LANVIVEXLogic.DoLogin(new LoginRequestEntity { AccountCode = account.AccountCode, UserCode = "w1", Password = "new" }, "0").CurrentUserEntity.UserID);
        }

        [Fact]
        public void BoundAndDeployedStaffReplaceTheOldRowsAndStayInTheAccount()
        {
            SUserInfo account = NewAccount(), other = NewAccount();
            SystemModuleService service = Service(account);
            int user = service.AddUserInfo(new SUserEntity { UserCode = "u1", UserName = "Leader", Password = "pw" });
            int moulder = Insert("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J1', 'Moulder')", account.AccountID);
            int fettler = Insert("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J2', 'Fettler')", account.AccountID);
            string staffSql = "insert into TP_HR_Staff (AccountID, StaffCode, StaffName, JobsID) values (?, ?, 'Staff', ?)";
            int s1 = Insert(staffSql, account.AccountID, "S1", moulder), s2 = Insert(staffSql, account.AccountID, "S2", fettler);
            // This staff member belongs to the other account and has no job.
            int foreign = Insert(staffSql, other.AccountID, "S3", null);

            // Only s1 is bound, because the other account's staff member is skipped, so the save
            // returns 1.
            Assert.Equal(1, service.AddUserStaff(user, Table("StaffID", s1, foreign)));
            Assert.Equal(new object[] { "J1" }, Column(service.GetJobByUserId(user), "JobsCode"));
            // Selected is concatenated in staff order, so "10" means s1 is bound and s2 is not.
            Assert.Equal("10", string.Concat(Column(service.GetStaffByUserId(user), "Selected")));
            // Binding s2 replaces the earlier binding instead of adding to it.
            Assert.Equal(1, service.AddUserStaff(user, Table("StaffID", s2)));
            Assert.Equal(new object[] { s2 }, Column(service.GetUserStaffByUserId(user), "StaffID"));

            // Each row is (UJobsID, StaffID, SJobsID). The second row sends DBNull as its SJobsID.
            DataTable deploy = Table("UJobsID,StaffID,SJobsID", moulder, s1, fettler, moulder, s2, DBNull.Value);
            Assert.Equal(2, service.SaveDeploystaffData(user, deploy));
            // Another account's save with an empty table returns 0, and the two deploy rows are
            // still there afterwards.
            Assert.Equal(0, Service(other).SaveDeploystaffData(user, Table("UJobsID,StaffID,SJobsID")));
            // Both rows read back as fettler. For s2 the DBNull was sent, and fettler is s2's own
            // job.
            Assert.Equal(new object[] { fettler, fettler }, Column(service.GetDeploystaffData(user), "SJobsID"));
            // Both deploy rows share the moulder job, so J1 appears once.
            Assert.Equal(new object[] { "J1" }, Column(service.GetAllJobsByUserID(user), "JobsCode"));
        }

        [Fact]
        public void FunctionRightsKeepTheSentLicenceTypeAndDataRightsAreReadByType()
        {
            SUserInfo account = NewAccount();
            SystemModuleService service = Service(account);
            int user = service.AddUserInfo(new SUserEntity { UserCode = "u1", UserName = "Clerk", Password = "pw" });
            int other = service.AddUserInfo(new SUserEntity { UserCode = "u2", UserName = "Clerk", Password = "pw" });
            DataTable functions = service.GetFunctionRight().Tables[0];
            // RightType comes back as text: "1" for MST0412, and some function carries "2".
            Assert.Contains(functions.Rows.Cast<DataRow>(), row => row["FunctionCode"].Equals("MST0412") && row["RightType"].Equals("1"));
            Assert.Contains(functions.Rows.Cast<DataRow>(), row => row["RightType"].Equals("2"));

            // Two type-1 functions with licence 2 and one second-kind function make three rows, so
            // Result is 3.
            Assert.Equal(3, service.SaveUserFunctionTwoRightData(user, 2, Set("FunctionCode", "MST0412", "MST0413"), Set("FunctionCode", "PC_Mould")).Result);
            Assert.Equal(new object[] { 2, 2 }, Column(service.GetUserFunctionRightInfo(user), "LicenseType"));
            Assert.Equal(new object[] { "PC_Mould" }, Column(service.GetUserFunctionRightTwoInfo(user), "FunctionCode"));
            // Granted follows user order, so "10" means u1 holds PC_Mould and u2 does not.
            Assert.Equal("10", string.Concat(Column(service.GetFunctionUsers("PC_Mould"), "Granted")));

            Assert.Equal(2, service.SaveUserRight(Set("PurviewType,PurviewID", 1, 10, 2, 20), user));
            Assert.Equal(2, service.GetUserRightData(user).Tables[0].Rows.Count);
            // Reading type 2 returns only the PurviewID saved with that type.
            Assert.Equal(new object[] { 20 }, Column(service.GetUserPurview(2, user), "PurviewID"));
            Assert.Empty(Column(service.GetUserRightData(other), "PurviewID"));
        }

        [Fact]
        public void ListSavesReplaceTheRightsOfEveryUserInTheList()
        {
            SUserInfo account = NewAccount();
            SystemModuleService service = Service(account);
            int a = service.AddUserInfo(new SUserEntity { UserCode = "a", UserName = "A", Password = "pw" });
            int b = service.AddUserInfo(new SUserEntity { UserCode = "b", UserName = "B", Password = "pw" });
            service.SaveUserFunctionTwoRightData(a, 1, Set("FunctionCode", "MST0412"), Set("FunctionCode", "PC_Mould"));
            service.SaveUserRight(Set("PurviewType,PurviewID", 1, 10), a);

            // The test relies on the first row belonging to user a and the second to user b.
            DataTable list = service.GetFunctionUsersList().Tables[0];
            // A null FunctionCode clears a's function rights, while b's row gets SYS0103 with
            // licence 5.
            list.Rows[0]["FunctionCode"] = DBNull.Value;
            list.Rows[1]["FunctionCode"] = "SYS0103";
            list.Rows[1]["LicenseType"] = 5;
            Assert.Equal(1, service.SaveUserFunctionRightList(list).Result);
            Assert.Empty(Column(service.GetUserFunctionRightInfo(a), "FunctionCode"));
            // A's second-kind right PC_Mould is untouched by the list save.
            Assert.Equal(new object[] { "PC_Mould" }, Column(service.GetUserFunctionRightTwoInfo(a), "FunctionCode"));
            Assert.Equal(new object[] { 5 }, Column(service.GetUserFunctionRightInfo(b), "LicenseType"));

            DataTable purviews = service.GetFunctionUserPurviewList().Tables[0];
            // A null PurviewID clears a's data rights, and b's row becomes type 1, id 7.
            purviews.Rows[0]["PurviewID"] = DBNull.Value;
            purviews.Rows[1]["PurviewType"] = 1;
            purviews.Rows[1]["PurviewID"] = 7;
            Assert.Equal(1, service.SaveUserRightList(purviews));
            Assert.Empty(Column(service.GetUserPurview(1, a), "PurviewID"));
            Assert.Equal(new object[] { 7 }, Column(service.GetUserPurview(1, b), "PurviewID"));
        }

        [Fact]
        public void CallersOfAnotherAccountChangeNoUserAndNoRight()
        {
            // The user is added in one account, and stranger is bound to a different account.
            int user = Service(NewAccount()).AddUserInfo(new SUserEntity { UserCode = "u1", UserName = "Clerk", Password = "pw" });
            SystemModuleService stranger = Service(NewAccount());
            Assert.Equal(0, stranger.EditUserInfo(new SUserEntity { UserID = user, UserCode = "x", UserName = "x" }));
            Assert.Equal(0, stranger.UnlockUserStatus(user));
            Assert.Equal(0, stranger.SaveUserFunctionRightData(user, 1, Set("FunctionCode", "MST0412")).Result);
            Assert.Equal(0, stranger.SaveUserRight(Set("PurviewType,PurviewID", 1, 10), user));
            // Reading the user row by id is not blocked for the other account; only the changes
            // above return 0.
            Assert.Equal("Clerk", stranger.GetUserRowData(user).Tables[0].Rows[0]["UserName"]);
            // A third account sees none of the user's function rights.
            Assert.Empty(Column(Service(NewAccount()).GetUserFunctionRightInfo(user), "FunctionCode"));
        }
    }
}
