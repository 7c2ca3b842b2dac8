/*
 * Runs PCModuleServiceNew against the database for staff, teams, user-to-line assignment, moulds,
 * mould stock-takes and plugins. xUnit builds a new instance for each test, so each test gets its
 * own account row and a service set up with a user of that account. Helpers insert fixture rows
 * with plain SQL. Tests then call either the typed service methods or the generic HandleRequest
 * path through Do. Results are read back by table index through Rows, and mould status side
 * effects are checked by reading TP_PC_Mould directly.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class PCModuleServiceNewTests
    {
        private readonly PCModuleServiceNew service;
        /// <summary>
        /// Twelve hex characters taken from a new GUID; used as the account code and as a suffix on
        /// barcodes and line codes so unique-code checks do not collide with rows left by other
        /// tests.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly int account;

        public PCModuleServiceNewTests()
        {
            // The account row comes first because every helper below writes rows that point at it.
            account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PC')", code);
            service = PassedCheck.As(new PCModuleServiceNew(), new SUserInfo { AccountID = account, UserID = 1, UserCode = "admin" });
        }

        /// <summary>
        /// Missing jobs or post are passed as null parameters, so the staff row is stored without
        /// them.
        /// </summary>
        private int Staff(string staffCode, int? jobs = null, int? post = null)
        {
            return Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName, JobsID, PostID) values (?, ?, 'Li', ?, ?)", account, staffCode, jobs, post);
        }

        /// <summary>
        /// The TP_MST_UserStaff link is written only when a staff ID is given; GetUserInfo,
        /// GetFPC0401NSData and GetJobByUserId reach staff data through this link.
        /// </summary>
        private int User(string userCode, int? staff = null)
        {
            int user = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, ?, 'Wang', 'x')", account, userCode);
            if (staff != null)
                DbHelper.ExecuteNonQuery("insert into TP_MST_UserStaff (UserID, StaffID) values (?, ?)", user, staff);
            return user;
        }

        /// <summary>
        /// Owner defaults to the test account; passing another account ID builds a line the service
        /// should not hand to this account's users.
        /// </summary>
        private int Line(string lineCode, int? owner = null)
        {
            return Id("insert into TP_PC_GroutingLine (AccountID, GroutingLineCode, GroutingLineName) values (?, ?, 'L')", owner ?? account, lineCode);
        }

        /// <summary>
        /// Arguments alternate key and value, e.g. ("GoodsCode", "G1") sets Properties["GoodsCode"]
        /// = "G1"; an odd count throws at pairs[i + 1], and a repeated key keeps the last value.
        /// </summary>
        private ServiceResultEntity Do(string nameSpace, string name, params object[] pairs)
        {
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = nameSpace, Name = name };
            for (int i = 0; i < pairs.Length; i += 2)
                cre.Properties[(string)pairs[i]] = pairs[i + 1];
            return service.HandleRequest(cre);
        }

        /// <summary>
        /// Picks one table of the returned DataSet by index, defaulting to the first; a result with
        /// fewer tables throws.
        /// </summary>
        private static DataRowCollection Rows(ServiceResultEntity result, int table = 0)
        {
            return result.Data.Tables[table].Rows;
        }

        /// <summary>
        /// The barcode is stored as both MouldCode and MouldBarcode; status defaults to 1, the
        /// status the status-rule and stock-take tests treat as usable.
        /// </summary>
        private int Mould(string barcode, int status = 1)
        {
            return Id("insert into TP_PC_Mould (AccountID, MouldCode, MouldBarcode, MouldStatus) values (?, ?, ?, ?)", account, barcode, barcode, status);
        }

        /// <summary>
        /// Reads the stored status straight from the table so the check does not depend on any
        /// service query.
        /// </summary>
        private static int MouldStatus(int mould)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select MouldStatus from TP_PC_Mould where MouldID = ?", mould));
        }

        [Fact]
        public void StaffCategories()
        {
            int jobs = Id("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J1', 'Caster')", account);
            int post = Id("insert into TP_MST_Post (AccountID, PostCode, PostName) values (?, 'P1', 'Line')", account);
            // b has the job but no post, so filtering on both JobsID and PostID must return a
            // alone.
            int a = Staff("S1", jobs, post), b = Staff("S2", jobs);
            ServiceResultEntity init = service.GetFPC0101IData();
            Assert.Equal("Caster", Rows(init)[0]["JobsName"]);
            Assert.Equal("Line", Rows(init, 1)[0]["PostName"]);
            Assert.Equal(a, Rows(service.GetFPC0101SData(new FPC0101_SE { JobsID = jobs, PostID = post })).Cast<DataRow>().Single()["StaffID"]);
            // IDs go in as one comma-separated string with a space after the comma, and both staff
            // rows must come back.
            Assert.Equal(2, Rows(service.GetFPC0101SNData(a + ", " + b)).Count);
            Assert.Equal("S2", Rows(service.GetFPC0101SDData(b))[0]["StaffCode"]);
        }

        [Fact]
        public void StaffPositionsAndTheirWorkCentres()
        {
            int staff = Staff("S1");
            Staff("T1");
            int line = Line("GL" + code);
            DbHelper.ExecuteNonQuery("insert into TP_PC_UserGroutingLine (UserID, GroutingLineID) values (?, ?)", User("U1", staff), line);
            // The filter "S" must match S1 and not T1, so exactly one row is expected.
            Assert.Equal(staff, Rows(service.GetFPC0401SData(new FPC0401_SE { StaffCode = "S" })).Cast<DataRow>().Single()["StaffID"]);
            // The line is reached through staff, then user U1, then TP_PC_UserGroutingLine.
            Assert.Equal(line, Rows(service.GetFPC0401NSData(staff.ToString())).Cast<DataRow>().Single()["GroutingLineID"]);
            ServiceResultEntity one = service.GetFPC0401SDData(staff);
            Assert.Equal("S1", Rows(one)[0]["StaffCode"]);
            Assert.Equal(line, Rows(one, 1)[0]["GroutingLineID"]);
        }

        [Fact]
        public void TeamsAreSavedWithTheirMembersAndCodesStayUnique()
        {
            // Member rows carry StaffID and JobsID; JobsID is left null for both.
            DataTable members = new DataTable();
            members.Columns.Add("StaffID", typeof(int));
            members.Columns.Add("JobsID", typeof(int));
            members.Rows.Add(Staff("S1"), null);
            members.Rows.Add(Staff("S2"), null);
            // The second argument is 1 when creating and 2 when updating; on create, Result
            // carries the new TeamID.
            int team = (int)service.SetFPC0402SData(new FPC0402_SE { TeamCode = "T1", TeamName = "A" }, 1, members).Result;
            // Delete marks the row as Deleted rather than removing it, so the update sees the row
            // state and drops S2; the read-back then holds only S1.
            members.Rows[1].Delete();
            Assert.Equal(team, service.SetFPC0402SData(new FPC0402_SE { TeamID = team, TeamCode = "T1", TeamName = "B" }, 2, members).Result);
            ServiceResultEntity saved = service.GetFPC0402SData(team);
            Assert.Equal("B", Rows(saved)[0]["TeamName"]);
            Assert.Equal("S1", Rows(saved, 1).Cast<DataRow>().Single()["StaffCode"]);
            // A new team reusing code T1 is refused with OtherStatus -1.
            Assert.Equal(-1, service.SetFPC0402SData(new FPC0402_SE { TeamCode = "T1", TeamName = "C" }, 1, members).OtherStatus);
        }

        [Fact]
        public void UserSpecialInfoHoldsTheUsersStaff()
        {
            int user = User("U1", Staff("S1"));
            ServiceResultEntity info = service.GetUserInfo(user);
            Assert.Equal("U1", Rows(info)[0]["UserCode"]);
            Assert.Equal("S1", Rows(info, 1)[0]["StaffCode"]);
        }

        [Fact]
        public void UsersAreAssignedLinesOfTheirOwnAccountOnly()
        {
            int jobs = Id("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J1', 'Caster')", account);
            // other is created under account 1, not the test account.
            int user = User("U1", Staff("S1", jobs)), a = Line("A"), b = Line("B"), other = Line("C", 1);
            DataSet lines = new DataSet();
            lines.Tables.Add().Columns.Add("GroutingLineID", typeof(int));
            lines.Tables[0].Rows.Add(a);
            lines.Tables[0].Rows.Add(other);
            // The first save pairs the user with a and other; the second adds b, and its Result of
            // 2 counts only a and b.
            service.SetFPC0602Data(user, lines);
            lines.Tables[0].Rows.Add(b);
            Assert.Equal(2, service.SetFPC0602Data(user, lines).Result);
            // Codes of the assigned lines come back joined as "A,B", with no entry for the other
            // account's line.
            Assert.Equal("A,B", Rows(service.GetFPC0601SData(new FPC0601_SE { UserCode = "U1" }))[0]["GroutingLineCodes"]);
            // Convert.ToInt64 keeps the comparison independent of the column's numeric type.
            Assert.Equal(new[] { 1L, 1L }, Rows(service.GetFPC0601SNData(user)).Cast<DataRow>().Select(r => Convert.ToInt64(r["Selected"])));
            Assert.Equal("Caster", Rows(service.GetJobByUserId(user))[0]["JobsName"]);
        }

        [Fact]
        public void MouldsAreRegisteredEditedAndFoundByBarcode()
        {
            int goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, 'G1', 'Basin')", account);
            Assert.Equal("在库", Rows(Do("FPC1001", "GetFPC1001LoadData"))[0]["MouldStatusName"]);
            Assert.Equal(goods, Rows(Do("FPC1002", "GetFPC1002GoodsData", "GoodsCode", "G1"))[0]["GoodsID"]);
            // MouldID 0 makes an insert, and Result holds the new MouldID.
            int mould = (int)Do("FPC1002", "SetFPC1002Data", "MouldID", 0, "MouldBarcode", "M" + code, "GoodsID", goods, "ProductionDate", DateTime.Today).Result;
            // The same barcode without a MouldID is refused with OtherStatus -1.
            Assert.Equal(-1, Do("FPC1002", "SetFPC1002Data", "MouldBarcode", "M" + code).OtherStatus);
            // With an existing MouldID the call updates that mould, setting MouldCode to C1.
            Do("FPC1002", "SetFPC1002Data", "MouldID", mould, "MouldCode", "C1", "MouldBarcode", "M" + code, "GoodsID", goods);
            DataRow row = Rows(Do("PC_Mould", "GetMouldData", "MouldBarcode", "M" + code))[0];
            // After the edit, the mould keeps status 1 and the status name read from the load data
            // above.
            Assert.Equal(new object[] { mould, "C1", 1, "在库", "G1" }, new[] { row["MouldID"], row["MouldCode"], Convert.ToInt32(row["MouldStatus"]), row["MouldStatusName"], row["GoodsCode"] });
            // The goods filter "G" finds the one mould linked to G1.
            Assert.Equal(1, Rows(Do("FPC1001", "GetFPC1001QueryData", "GoodsCode", "G")).Count);
            Assert.Equal(mould, Rows(Do("FPC1002", "GetFPC1002LoadData", "MouldID", mould))[0]["MouldID"]);
        }

        [Fact]
        public void MouldOperationsFollowTheStatusRules()
        {
            // a has status 1 and b has status 4.
            int a = Mould("A" + code), b = Mould("B" + code, 4);
            Id("insert into TP_MST_ScrapReason (AccountID, ScrapReasonCode, ScrapReasonName) values (?, 'R1', 'Crack')", account);
            // Operation type 2 loads the account's scrap reasons.
            Assert.Equal("Crack", Rows(Do("FPC1004", "GetFPC1004LoadData", "MouldOperationType", 2))[0]["ScrapReasonName"]);
            // The type 4 load lists a but not b, which is already at status 4.
            Assert.Equal(a, Rows(Do("FPC1004", "GetFPC1004LoadData", "MouldOperationType", 4)).Cast<DataRow>().Single()["MouldID"]);
            // A batch holding b is refused with -2, and a keeps status 1, so no part of the batch
            // is applied.
            Assert.Equal(-2, Do("FPC1004", "SetFPC1004Data", "MouldIDs", a + "," + b, "MouldOperationType", 4).OtherStatus);
            Assert.Equal(1, MouldStatus(a));
            // Applying types 4, 5, 2 and 3 in turn brings a back to status 1, and each call writes
            // one TP_PC_MouldRecord row.
            foreach (int type in new[] { 4, 5, 2, 3 })
                Do("FPC1004", "SetFPC1004Data", "MouldIDs", a.ToString(), "MouldOperationType", type, "ScrapReason", 1);
            Assert.Equal(1, MouldStatus(a));
            // Ordering by MouldRecordID gives insertion order, which must match the call order.
            Assert.Equal(new[] { 4, 5, 2, 3 }, DbHelper.GetDataSet("select MouldOperationType from TP_PC_MouldRecord where MouldID = ? order by MouldRecordID", a)
                .Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        [Fact]
        public void MouldBarcodeChangesOnlyFromTheCurrentOneToAFreeOne()
        {
            int a = Mould("A" + code);
            Mould("B" + code);
            // The new barcode is already taken by the second mould, giving -1.
            Assert.Equal(-1, Do("FPC1003", "SetFPC1003Data", "MouldID", a, "MouldBarcode", "A" + code, "NewMouldBarcode", "B" + code).OtherStatus);
            // The given current barcode does not match the mould, giving -2.
            Assert.Equal(-2, Do("FPC1003", "SetFPC1003Data", "MouldID", a, "MouldBarcode", "X", "NewMouldBarcode", "N" + code).OtherStatus);
            // Status 0 on success; the new barcode then resolves to the same MouldID.
            Assert.Equal(0, (int)Do("FPC1003", "SetFPC1003Data", "MouldID", a, "MouldBarcode", "A" + code, "NewMouldBarcode", "N" + code).Status);
            Assert.Equal(a, Rows(Do("PC_Mould", "GetMouldData", "MouldBarcode", "N" + code))[0]["MouldID"]);
        }

        [Fact]
        public void MouldStockTake()
        {
            Mould("A" + code);
            Mould("B" + code);
            // Two moulds at status 1 and one at status 4.
            Mould("C" + code, 4);
            // Result carries the new CheckedID.
            int check = (int)Do("FPC1101", "SaveMouldChecked", "CheckedName", "Q1").Result;
            Assert.Equal(0, (int)Do("FPC1101", "UpdateMouldChecked", "CheckedID", check, "Barcode", "A" + code).Status);
            // Scanning the status 4 mould returns a non-zero Status.
            Assert.NotEqual(0, (int)Do("FPC1101", "UpdateMouldChecked", "CheckedID", check, "Barcode", "C" + code).Status);
            DataRow head = Rows(Do("FPC1101", "GetMouldCheckedInfoForUpdate", "CheckedID", check))[0];
            // MouldCount is 2 because only the two status 1 moulds are counted; CheckedCount is 1
            // after scanning A.
            Assert.Equal(new[] { 2L, 1L }, new[] { Convert.ToInt64(head["MouldCount"]), Convert.ToInt64(head["CheckedCount"]) });
            Assert.Equal("A" + code, Rows(Do("FPC1101", "GetAllMouldCheckDetail", "CheckedID", check, "CheckedFlag", 1))[0]["MouldBarcode"]);
            // After clearing, no detail rows come back under CheckedFlag 1.
            Do("FPC1101", "SaveClearMouldChecked", "CheckedID", check);
            Assert.Equal(0, Rows(Do("FPC1101", "GetAllMouldCheckDetail", "CheckedID", check, "CheckedFlag", 1)).Count);
            // The stock-take is listed until it is disabled, but GetAllMouldCheckList with
            // ValueFlag 0 still returns it.
            Assert.Equal(1, Rows(Do("FPC1101", "seachbox_GetList")).Count);
            Do("FPC1101", "DisableMouldChecked", "CheckedID", check);
            Assert.Equal(0, Rows(Do("FPC1101", "seachbox_GetList")).Count);
            Assert.Equal(1, Rows(Do("FPC1101", "GetAllMouldCheckList", "ValueFlag", 0)).Count);
        }

        [Fact]
        public void PluginsAreMaintainedAndMovedInAndOutOfStock()
        {
            Mould("M" + code);
            int goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, 'G1', 'Basin')", account);
            // Exactly one goods row is loaded: the one inserted for this account.
            Assert.Equal(goods, Rows(Do("FPC1201", "GetFPC1202LoadData")).Cast<DataRow>().Single()["GoodsID"]);
            // Result carries the new PluginID; reusing the code is refused with -1.
            int plugin = (int)Do("FPC1201", "SetFPC1202Data", "PluginCode", "P" + code, "PluginName", "Insert").Result;
            Assert.Equal(-1, Do("FPC1201", "SetFPC1202Data", "PluginCode", "P" + code, "PluginName", "Again").OtherStatus);
            Assert.Equal("Insert", Rows(Do("FPC1201", "GetFPC1202Data", "PluginID", plugin))[0]["PluginName"]);
            // RecordType 1 on the plugin returns 1; the same type again is refused with -2; type 2
            // then moves it back.
            Assert.Equal(1, Do("FPC1201", "SetFPC1204Data", "PluginIDs", plugin.ToString(), "RecordType", 1).Result);
            Assert.Equal(-2, Do("FPC1201", "SetFPC1204Data", "PluginIDs", plugin.ToString(), "RecordType", 1).OtherStatus);
            Do("FPC1201", "SetFPC1204Data", "PluginIDs", plugin.ToString(), "RecordType", 2);
            Do("FPC1201", "SetFPC1203Data", "PluginID", plugin, "Remarks", "oiled");
            Assert.Equal("出库", Rows(Do("FPC1201", "GetFPC1201QueryData", "PluginCode", "P" + code))[0]["PluginStatusName"]);
            // After the two moves and the remark call, the plugin has three detail rows.
            Assert.Equal(3, Rows(Do("FPC1201", "GetFPC1201QueryDetailData", "PluginID", plugin)).Count);
            Assert.Equal(2, Rows(Do("FPC1201", "GetFPC1204Data")).Count);
        }
    }
}
