/*
 * Tests the login service, the common module service and the CMN test service, both through a WCF
 * host from HostFixture and by calling service classes directly via PassedCheck.As. The
 * constructor gives each test a new account with user clerk and password pw, kept both as an
 * SUserInfo for direct calls and as a LoginRequestEntity for logins. Request copies an anonymous
 * object's properties into request Properties and wraps a DataTable in the request's DataSet.
 * Table builds string-column tables, and Fault extracts the messages of a WCF fault. Every read is
 * checked against rows made for the new account.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    /// <summary>
    /// Shares HostFixture through the Host collection; xUnit runs the classes of one collection one
    /// after another.
    /// </summary>
    [Collection("Host")]
    public class Service1Tests
    {
        private readonly HostFixture host;

        /// <summary>
        /// An account of this test class's own, with one user; the services see it through that user.
        /// </summary>
        private readonly SUserInfo user;

        private readonly LoginRequestEntity login;

        public Service1Tests(HostFixture fixture)
        {
            host = fixture;
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            // Two statements in one call; the select of last_insert_id() supplies the new account
            // key, and the same pattern gives the user key.
            int accountID = Convert.ToInt32(DbHelper.ExecuteScalar(
                "insert into TP_MST_Account (AccountCode, AccountName) values (?, 'Test'); select last_insert_id()", code));
            int userID = Convert.ToInt32(DbHelper.ExecuteScalar(
                "insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'clerk', 'Clerk', 'pw'); select last_insert_id()", accountID));
            user = new SUserInfo { AccountID = accountID, AccountCode = code, UserID = userID, UserCode = "clerk" };
            // The password matches the inserted user. Tests change SessionKey and Password on this
            // object, and each test has its own instance.
            login = new LoginRequestEntity { AccountCode = code, UserCode = "clerk", Password = "pw" };
        }

        private CommonModuleService Common
        {
            // A new service bound to user on every access.
            get { return PassedCheck.As(new CommonModuleService(), user); }
        }

        /// <summary>
        /// properties is read by reflection, so new { BeginDate = ..., UserCode = "clerk" } sets
        /// the Properties BeginDate and UserCode. A null data leaves Data unset.
        /// </summary>
        private ServiceResultEntity Request(string nameSpace, string name, object properties = null, DataTable data = null)
        {
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = nameSpace, Name = name };
            if (properties != null)
                foreach (var p in properties.GetType().GetProperties())
                    cre.Properties[p.Name] = p.GetValue(properties);
            if (data != null)
            {
                cre.Data = new DataSet();
                cre.Data.Tables.Add(data);
            }
            return Common.DoRequest(cre);
        }

        private static DataTable Table(string columns, params object[][] rows)
        {
            // Columns.Add with only a name gives string columns, so values such as 9100 or 11 are
            // stored as text. Each row array must fit the column count.
            DataTable table = new DataTable();
            foreach (string column in columns.Split(','))
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        /// <summary>
        /// The message of a fault and of the exception inside it (ServiceInvoker wraps the logic's exception)
        /// </summary>
        private static string Fault(Action call)
        {
            // Fails unless the call throws exactly FaultException<ExceptionDetail>. The inner
            // message follows after a space, or nothing when there is none.
            ExceptionDetail detail = Assert.Throws<FaultException<ExceptionDetail>>(call).Detail;
            return detail.Message + " " + (detail.InnerException == null ? null : detail.InnerException.Message);
        }

        [Fact]
        public void OverWcfLoginGivesTheServerNameAndTheGuardedCallsEndInTheLicenceRefusal()
        {
            ILANVIVEX client = host.Client<ILANVIVEX>("LANVIVEXService");
            Assert.True(client.GetServiceState());
            LoginResultEntity result = client.DoLogin(login);
            // Login through the host returns the expected Remarks and this user's id.
            Assert.Equal("IBOSS", result.CurrentUserEntity.Remarks);
            Assert.Equal(user.UserID, result.CurrentUserEntity.UserID);

            // Calls inside this scope carry a LoginUserInfo header holding the session key. Logout
            // still faults, and the test expects a licence error in its message.
            using (new OperationContextScope((IContextChannel)client))
            {
                login.SessionKey = result.SessionKey;
                OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("LoginUserInfo", "http://www.pelvinor.com", login));
                Assert.Contains("LicInfoError", Fault(() => client.Logout(user.UserID)));
            }
            // A wrong password makes the login itself fault with a login error.
            login.Password = "wrong";
            Assert.Contains("LoginInfoError", Fault(() => client.DoLogin(login)));
        }

        [Fact]
        public void RefreshKeepsTheSessionAndLogoutEndsIt()
        {
            LANVIVEXService service = PassedCheck.As(new LANVIVEXService(), user);
            login.SessionKey = service.DoLogin(login).SessionKey;
            // A refresh keeps the same session key.
            Assert.Equal(login.SessionKey, service.DoLoginRefresh(login).SessionKey);
            service.Logout(user.UserID);
            Assert.Null(DbHelper.ExecuteScalar("select SessionKey from TP_MST_User where UserID = ?", user.UserID));
            // Logout clears SessionKey. The log holds one row per call in insert order, login,
            // refresh and logout, as types 0, 3 and 1.
            Assert.Equal("0,3,1", DbHelper.ExecuteScalar("select group_concat(LoginType order by LoginLogID) from TP_SYS_LoginLog where UserID = ?", user.UserID));
        }

        [Fact]
        public void TheClientUpgradesWhenItsVersionDiffersFromTheServiceAssembly()
        {
            LANVIVEXService service = new LANVIVEXService();
            string version = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(LANVIVEXService).Assembly.Location).FileVersion;
            Assert.False(service.IsNeedUpgrade(version).UpgradeState);
            Assert.True(service.IsNeedUpgrade("0.0.0.1").UpgradeState);

            // DownloadUpgradeFile("Desk") zips the Upgrade/Desk folder under the base directory,
            // and the file written here must appear in the archive.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Upgrade", "Desk");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "desk.txt"), "desk");
            using (ZipArchive zip = new ZipArchive(new MemoryStream(service.DownloadUpgradeFile("Desk"))))
                Assert.NotNull(zip.GetEntry("desk.txt"));
        }

        [Fact]
        public void TheTestServiceAnswersBehindTheCheck()
        {
            // Test returns null once the check passes.
            Assert.Null(PassedCheck.As(new CMNModuleService(), user).Test());
        }

        [Fact]
        public void CommonLookUpsReadTheAccountsSettingsStaffAndDictionary()
        {
            // Nine placeholders, all the account id, in statement order. Staff 0007 takes the
            // post's id via last_insert_id(), and 0008 is then set to ValueFlag 0.
            DbHelper.ExecuteNonQuery(
                "insert into TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName, SettingValue) values (?, 'S_PM_011', 'PM', 'Scrap', '1'), (?, 'S_HR_001', 'HR', 'Meal', '2');" +
                "insert into TP_MST_Post (AccountID, PostCode, PostName) values (?, 'P1', 'Press');" +
                "insert into TP_HR_Staff (AccountID, StaffCode, StaffName, PostID) values (?, '0007', 'Li', last_insert_id()), (?, '0008', 'Gone', null);" +
                "update TP_HR_Staff set ValueFlag = 0 where AccountID = ? and StaffCode = '0008';" +
                "insert into TP_MST_DataDictionary (AccountID, DictionaryType, DictionaryValue, DisplayNo, ValueFlag) values (?, 'Unit', 'pcs', 2, 1), (?, 'Unit', 'set', 1, 1), (?, 'Unit', 'old', 0, 0)",
                Enumerable.Repeat<object>(user.AccountID, 9).ToArray());

            // Only the PM setting comes back for type PM.
            Assert.Equal("S_PM_011", Common.GetSysSettingBySettingType("PM").Tables[0].Rows.Cast<DataRow>().Single()["SettingCode"]);
            Assert.Equal(DateTime.Today, Common.GetAccountDate());
            // Only the valid staff member 0007 is listed, joined to post Press.
            DataRow staff = Common.GetMSTPostInfo().Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("0007", staff["StaffCode"]);
            Assert.Equal("Press", staff["PostName"]);
            // Valid Unit values come back by DisplayNo, set (1) before pcs (2); "old" has
            // ValueFlag 0.
            Assert.Equal(new[] { "set", "pcs" }, Common.GetDataDictionaryByType("Unit").Rows.Cast<DataRow>().Select(r => r["DictionaryValue"]));
        }

        [Fact]
        public void UploadedFilesComeBackAndTemplatesAreReadByName()
        {
            // The returned path holds the given date in yyyyMMdd form, and a download of it gives
            // back the same bytes.
            string path = Common.UpLoadFile("PM", new DateTime(2026, 5, 6), "png", new byte[] { 1, 2, 3 });
            Assert.Contains("20260506", path);
            Assert.Equal(new byte[] { 1, 2, 3 }, Common.DownloadFile(path));

            // Templates are read by file name from Templet under the base directory; a missing
            // file gives null.
            string folder = AppDomain.CurrentDomain.BaseDirectory + "/Templet";
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "label.txt"), "{BarCode}");
            Assert.Equal("{BarCode}", System.Text.Encoding.UTF8.GetString(Common.GetTempletFileContentByUrl("label.txt").FileContent));
            Assert.Null(Common.GetTempletFileContentByUrl("none.txt"));
        }

        [Fact]
        public void BarcodePrintersAndPlcsAreAddedUpdatedAndRead()
        {
            // BarcodePrinterID 0 is saved as a new printer with Result 1. A second save with the
            // id read back changes Name and Port on that printer.
            Assert.Equal(1, Request("MST0412", "SetBarcodePrinter", null, Table("BarcodePrinterID,Code,Name,IP,Port,ValueFlag,Remarks",
                new object[] { 0, "BP1", "Zebra", "127.0.0.1", 9100, 1, null })).Result);
            object id = Request("MST0412", "GetAllBarcodePrinter").Data.Tables[0].Rows[0]["BarcodePrinterID"];
            Request("MST0412", "SetBarcodePrinter", null, Table("BarcodePrinterID,Code,Name,IP,Port,ValueFlag,Remarks",
                new object[] { id, "BP1", "Zebra 2", "127.0.0.1", 9101, 1, null }));
            DataTable printer = Request("MST0412", "GetBarcodePrinter", new { BarcodePrinterID = id }).Data.Tables[0];
            Assert.Equal("Zebra 2", printer.Rows.Cast<DataRow>().Single()["Name"]);

            // With no PLC, the list gives NoResult. A save with a null PLCID adds one.
            Assert.Equal(Constant.ServiceResultStatus.NoResult, Request("MST0413", "GetAllPLC").Status);
            Request("MST0413", "SetPLC", null, Table("PLCID,Code,Name,IP,Port,ValueFlag,Remarks", new object[] { null, "PLC1", "Line 1", "127.0.0.1", 502, 1, null }));
            Assert.Equal("PLC1", Request("MST0413", "GetAllPLC").Data.Tables[0].Rows[0]["Code"]);
        }

        [Fact]
        public void MouldMaterialSuppliersAnswerUnderBothSpellings()
        {
            // Saved under the "Mold" spelling and read back under both "Mould" and "Mold" names.
            Request("MST0414", "SaveMoldMaterialSuppliers", null, Table("SupplierID,SupplierCode,SupplierName,Contact,Telephone,ValueFlag,Remarks",
                new object[] { null, "S1", "Gypsum Co", "Wang", "555", 1, null }));
            object id = Request("MST0414", "GetAllMouldMaterialSuppliers").Data.Tables[0].Rows[0]["SupplierID"];
            Assert.Equal("Gypsum Co", Request("MST0414", "GetMoldMaterialSuppliers", new { SupplierID = id }).Data.Tables[0].Rows[0]["SupplierName"]);
            // An unknown name in a known namespace, or an unknown namespace, gives a null result.
            Assert.Null(Request("MST0414", "DropSuppliers"));
            Assert.Null(Request("MST9999", "GetData"));
        }

        [Fact]
        public void GoodsAssignedToAProcedureReplaceItsFormerGoods()
        {
            // Saved out of order, the procedures are read back with P1 (DisplayNo 1) first.
            Request("MST040101", "SetData", null, Table("ProcedureID,ProcedureCode,ProcedureName,DisplayNo,ValueFlag,Remarks",
                new object[] { null, "P2", "Glazing", 2, 1, null }, new object[] { null, "P1", "Grouting", 1, 1, null }));
            DataTable procedures = Request("MST040101", "GetData").Data.Tables[0];
            Assert.Equal(new object[] { "P1", "P2" }, procedures.Rows.Cast<DataRow>().Select(r => r["ProcedureCode"]));
            object procedureID = procedures.Rows[0]["ProcedureID"];

            // Assigning goods 11 and 12 reports 2. Assigning 13 afterwards leaves only 13, so each
            // save replaces the procedure's former goods.
            Assert.Equal(2, Request("MST05", "SetGoodsToProcedure", new { ProcedureID = procedureID }, Table("GoodsID", new object[] { 11 }, new object[] { 12 })).Result);
            Request("MST05", "SetGoodsToProcedure", new { ProcedureID = procedureID }, Table("GoodsID", new object[] { 13 }));
            Assert.Equal("13", DbHelper.ExecuteScalar("select group_concat(GoodsID) from TP_MST_GoodsProcedure where ProcedureID = ?", procedureID) + "");

            // another account's procedure takes no goods from this one
            Assert.Equal(0, PassedCheck.As(new CommonModuleService(), PassedCheck.Admin).DoRequest(new ClientRequestEntity
            {
                NameSpace = "MST05", Name = "SetGoodsToProcedure", Properties = { { "ProcedureID", procedureID } },
                Data = new DataSet { Tables = { Table("GoodsID", new object[] { 14 }) } }
            }).Result);
        }

        [Fact]
        public void Sys0211ListsTheLoginsOfTheGivenDays()
        {
            // Logins at 08:00 on the first day, 23:59 on the second, and midnight on the day
            // after.
            DbHelper.ExecuteNonQuery("insert into TP_SYS_LoginLog (UserID, LoginType, LoginTime) values (?, '0', '2026-01-02 08:00'), (?, '1', '2026-01-03 23:59'), (?, '0', '2026-01-04 00:00')",
                user.UserID, user.UserID, user.UserID);
            // A two-day range covers the whole end day up to 23:59 but not the following midnight,
            // giving types 0 and 1.
            DataTable logins = Request("SYS02", "GetSYS0211", new { BeginDate = new DateTime(2026, 1, 2), EndDate = new DateTime(2026, 1, 3), UserCode = "clerk" }).Data.Tables[0];
            Assert.Equal(new object[] { "0", "1" }, logins.Rows.Cast<DataRow>().Select(r => r["LoginType"]));
        }

        [Fact]
        public void PickListsGiveTheValidRowsOfTheAccount()
        {
            // Six placeholders, all the account id. G1 has ValueFlag 0, so only G2 is listed.
            DbHelper.ExecuteNonQuery("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName, ValueFlag) values (?, 'G2', 'Basin', 1), (?, 'G1', 'Old', 0);" +
                "insert into TP_MST_GoodsType (AccountID, GoodsTypeCode, GoodsTypeName) values (?, '01', 'Ceramic');" +
                "insert into TP_MST_Organization (AccountID, OrganizationCode, OrganizationName) values (?, '001', 'Plant');" +
                "insert into TP_MST_GMouldType (AccountID, GMouldTypeCode, GMouldTypeName) values (?, 'M1', 'Gypsum');" +
                "insert into TP_PC_GroutingLine (AccountID, GroutingLineCode, GroutingLineName) values (?, 'L1', 'Line 1')",
                Enumerable.Repeat<object>(user.AccountID, 6).ToArray());
            Assert.Equal("G2", Request("F_Goods", "GetGoods").Data.Tables[0].Rows.Cast<DataRow>().Single()["GoodsCode"]);
            Assert.Equal("Ceramic", Request("F_GoodsType", "GetGoodsType").Data.Tables[0].Rows[0]["GoodsTypeName"]);
            Assert.Equal("Plant", Request("F_Organization", "GetOrganization").Data.Tables[0].Rows[0]["OrganizationName"]);
            // The account has one user, clerk, so the user list has exactly one row.
            Assert.Equal("clerk", Request("F_User", "GetUser").Data.Tables[0].Rows.Cast<DataRow>().Single()["UserCode"]);
            Assert.Equal("Gypsum", Request("F_GMouldType", "GetGMouldType").Data.Tables[0].Rows[0]["GMouldTypeName"]);
            Assert.Equal("Line 1", Request("F_GroutingLine", "GetGroutingLine").Data.Tables[0].Rows[0]["GroutingLineName"]);
        }
    }
}
