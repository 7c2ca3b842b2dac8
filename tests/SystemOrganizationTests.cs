/*
 * Exercises SystemModuleService's organisation data: organisation codes and trees, technical
 * departments with staff transfers, jobs, posts, and several lookup lists used by other screens.
 * Each test instance inserts its own account, and rows that the service has no save method for are
 * put in directly with DbHelper. Insert and Rows build inputs, and Column flattens any result
 * column to strings so whole sequences can be compared at once. The tests pin code generation,
 * tree shape, account isolation of saves, the undoing of an edited transfer, ValueFlag filters and
 * the settlement period that a system setting can shift.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class SystemOrganizationTests
    {
        private readonly int account;
        private readonly SystemModuleService service;

        public SystemOrganizationTests()
        {
            // Twelve hex digits of a GUID serve as both account code and name.
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            account = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Account (AccountCode, AccountName) values (?, ?); select last_insert_id()", code, code));
            SUserInfo user = new SUserInfo { AccountID = account, AccountCode = code, UserID = 1, UserCode = "admin" };
            service = PassedCheck.As(new SystemModuleService(), user);
        }

        private int Insert(string sql, params object[] values)
        {
            // The statement and last_insert_id run as one command, so the new row's ID is
            // returned; placeholders take the values in order.
            return Convert.ToInt32(DbHelper.ExecuteScalar(sql + "; select last_insert_id()", values));
        }

        private static DataTable Rows(string columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string c in columns.Split(','))
                table.Columns.Add(c);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static string[] Column(DataTable table, string column)
        {
            // Appending "" turns numbers into text and null or DBNull into an empty string.
            return table.Rows.Cast<DataRow>().Select(r => r[column] + "").ToArray();
        }

        [Fact]
        public void OrganisationCodesFollowTheParentAndTheTreeKnowsItsLeaves()
        {
            // Codes grow in three-digit steps: "" gives the first top code 001, and 001 gives its
            // first child 001001.
            Assert.Equal("001", service.GetOrganizationCode(""));
            // Saving a new organisation returns its ID, which later calls use to update it.
            int top = service.SaveOrganizationData(new OrganizationEntity { AccountID = account, OrganizationCode = "001", OrganizationName = "Plant" });
            Assert.Equal("001001", service.GetOrganizationCode("001"));
            service.SaveOrganizationData(new OrganizationEntity { AccountID = account, OrganizationCode = "001001", OrganizationName = "Casting" });
            service.SaveOrganizationData(new OrganizationEntity { AccountID = account, OrganizationCode = "001002", OrganizationName = "Kiln", ValueFlag = 0 });
            // The invalid 001002 still counts, so the next child code is 001003.
            Assert.Equal("001003", service.GetOrganizationCode("001"));

            // Rows come back in code order, and ParentCode is the code without its last three
            // digits, "" for the top level.
            DataTable tree = service.GetOrganization(0, 0);
            Assert.Equal(new[] { "001", "001001", "001002" }, Column(tree, "OrganizationCode"));
            Assert.Equal(new[] { "", "001", "001" }, Column(tree, "ParentCode"));
            // Only Casting is returned, the one row that is a leaf and not marked ValueFlag 0.
            Assert.Equal(new[] { "001001" }, Column(service.GetOrganization(1, 1), "OrganizationCode"));

            // An update by ID returns that ID; with a foreign AccountID it returns 0, and the name
            // read back stays Works.
            Assert.Equal(top, service.SaveOrganizationData(new OrganizationEntity { AccountID = account, OrganizationID = top, OrganizationName = "Works" }));
            Assert.Equal(0, service.SaveOrganizationData(new OrganizationEntity { AccountID = account + 1000000, OrganizationID = top, OrganizationName = "Other" }));
            Assert.Equal("Works", service.GetOrganizationrRowData(top).Tables[0].Rows[0]["OrganizationName"]);
            // The name filter matches a substring, so il hits Kiln, the only invalid organisation.
            Assert.Equal(new[] { "001002" }, Column(service.SearchOrganizationData(new OrganizationEntity { AccountID = account, OrganizationName = "il", ValueFlag = 0 }).Tables[0], "OrganizationCode"));
        }

        [Fact]
        public void TransferMovesStaffBetweenInternalOrganisationsAndEditingUndoesTheOldMove()
        {
            Assert.Equal(2, service.SaveTecDepData(Rows("TecDepCode,TecDepName,ValueFlag", new object[] { "A", "Glaze", 1 }, new object[] { "B", "Polish", 1 })));
            // IDs come back as text from Column and are parsed back to int.
            int[] deps = Column(service.GetAllTecDepInfo().Tables[0], "TecDepID").Select(int.Parse).ToArray();
            string staffSql = "insert into TP_HR_Staff (AccountID, StaffCode, StaffName, TecDepID) values (?, ?, ?, ?)";
            // Both staff start in the first department, Glaze.
            int s1 = Insert(staffSql, account, "S1", "Li", deps[0]), s2 = Insert(staffSql, account, "S2", "Wang", deps[0]);

            // Moving S1 to Polish returns the new transfer's PTID.
            int ptid = service.SaveTransfer(new TecDepEntity { TecDepID = deps[1], TransferDate = DateTime.Today, StaffIDs = new List<int> { s1 } });
            DataSet info = service.GetTransferInfo(ptid);
            // StaffCount is a 64-bit count, hence the expected 1L.
            Assert.Equal(1L, info.Tables[0].Rows[0]["StaffCount"]);
            Assert.Equal(new[] { "Glaze" }, Column(info.Tables[1], "FromTecDepName"));
            // The transfer is found by its target department and a begin date of today.
            Assert.Equal(new[] { ptid.ToString() }, Column(service.GetTransfer(new TecDepEntity { TecDepID = deps[1], BeginDate = DateTime.Today }).Tables[0], "PTID"));

            // Saving the same PTID with S2 instead undoes S1's move: S1 is back in the first
            // department, S2 is in the second and is the only one selected.
            Assert.Equal(ptid, service.SaveTransfer(new TecDepEntity { PTID = ptid, TecDepID = deps[1], TransferDate = DateTime.Today, StaffIDs = new List<int> { s2 } }));
            DataTable staff = service.GetTransferEditInfo(ptid).Tables[1];
            Assert.Equal(new[] { deps[0] + "", deps[1] + "" }, Column(staff, "TecDepID"));
            Assert.Equal(new[] { "0", "1" }, Column(staff, "Selected"));

            // An account ID a million higher cannot belong to this test, so this user stands for
            // another account.
            SystemModuleService other = PassedCheck.As(new SystemModuleService(), new SUserInfo { AccountID = account + 1000000 });
            // The foreign save returns 0, the foreign read shows no staff, and the owner still
            // sees exactly one moved staff row.
            Assert.Equal(0, other.SaveTransfer(new TecDepEntity { PTID = ptid, TecDepID = deps[0], TransferDate = DateTime.Today, StaffIDs = new List<int>() }));
            Assert.Empty(other.GetTransferInfo(ptid).Tables[1].Rows);
            Assert.Single(service.GetTransferInfo(ptid).Tables[1].Rows);
        }

        [Fact]
        public void JobsAndPostsAreSavedAndReadByValidity()
        {
            // A random value keeps this list item apart from items other runs have left in the
            // shared list table.
            int type = Math.Abs(Guid.NewGuid().GetHashCode());
            DbHelper.ExecuteNonQuery("insert into TP_SYS_ListItem (ListType, ItemValue, ItemName) values ('JobsPriceType', ?, 'Piece')", type);
            Assert.Contains(type + "", Column(service.GetJobsPriceType().Tables[0], "JobsPriceType"));

            // J2 has no price type and is saved invalid.
            Assert.Equal(2, service.SavetJobsData(Rows("JobsCode,JobsName,JobsPriceType,ValueFlag", new object[] { "J1", "Caster", type, 1 }, new object[] { "J2", "Driver", null, 0 })));
            DataTable jobs = service.GetAllJobsInfo().Tables[0];
            // Rows[1] is J2 here; a table with only ID and name renames it without touching its
            // other columns.
            Assert.Equal(1, service.SavetJobsData(Rows("JobsID,JobsName", new object[] { jobs.Rows[1]["JobsID"], "Loader" })));
            Assert.Equal(new[] { "Loader" }, Column(service.GetJobsData(0).Tables[0], "JobsName"));
            Assert.Equal(new[] { type + "" }, Column(service.GetJobsData(1).Tables[0], "JobsPriceType"));
            Assert.Equal(new[] { "J1" }, Column(service.GetJobs().Tables[0], "JobsCode"));

            // The post is saved invalid, so the valid list is empty while the full list still
            // shows it.
            Assert.Equal(1, service.SavePostData(Rows("PostCode,PostName,ValueFlag", new object[] { "P1", "Glazer", 0 })));
            Assert.Empty(service.GetPostData(1).Tables[0].Rows);
            Assert.Equal(new[] { "Glazer" }, Column(service.GetAllPostInfo().Tables[0], "PostName"));
        }

        [Fact]
        public void LookUpListsForOtherScreens()
        {
            string userSql = "insert into TP_MST_User (AccountID, UserCode, UserName, Password, IsWorker) values (?, ?, ?, 'pw', ?)";
            // Only the user flagged IsWorker appears in GetWorker's list.
            Insert(userSql, account, "W1", "Seller", 1);
            Insert(userSql, account, "U1", "Clerk", 0);
            Assert.Equal(new[] { "W1" }, Column(service.GetWorker().Tables[0], "UserCode"));

            int item = Math.Abs(Guid.NewGuid().GetHashCode());
            // The same random value goes under two list types, each checked through its own
            // lookup.
            DbHelper.ExecuteNonQuery("insert into TP_SYS_ListItem (ListType, ItemValue, ItemName) values ('ProcessModelType', ?, 'Flow'), ('AuditStatus', ?, 'Audited')", item, item);
            Assert.Contains(item + "", Column(service.GetSYSProcessModelType(), "ProcessModelType"));
            Assert.Contains("Audited", Column(service.GetAuditStatus().Tables[0], "AuditStatusName"));
            // Built-in entries with fixed names are expected next to the added list items.
            Assert.Equal("装窑车", service.GetSYSProcessModelType().Select("ProcessModelType = 1").Single()["ProcessModelTypeName"]);
            Assert.Equal("审核不通过", service.GetAuditStatus().Tables[0].Select("AuditStatus = 2").Single()["AuditStatusName"]);

            int line = Insert("insert into TP_PC_ProductionLine (AccountID, ProductionLineCode, ProductionLineName) values (?, 'L1', 'Line one')", account);
            Insert("insert into TP_PC_ProductionLine (AccountID, ProductionLineCode, ProductionLineName) values (?, 'L2', 'Line two')", account);
            // P2 and P1 belong to line one with display numbers 2 and 1, and P3 has no line.
            string procSql = "insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName, DisplayNo, ProductionLineID) values (?, ?, 'p', ?, ?)";
            Insert(procSql, account, "P2", 2, line);
            Insert(procSql, account, "P1", 1, line);
            Insert(procSql, account, "P3", 0, null);
            Assert.Equal(new[] { "L2" }, Column(service.GetProductionLine(new SearchProductionLineEntity { ProductionLineName = "two" }).Tables[0], "ProductionLineCode"));
            // Procedures of the line come back ordered by DisplayNo, so P1 precedes P2, and P3 is
            // left out.
            Assert.Equal(new[] { "P1", "P2" }, Column(service.GetProdureList(new SearchProductionLineEntity { ProductionLineID = line }).Tables[0], "ProcedureCode"));

            // period re-reads the settlement time on each call, so the setting inserted below
            // takes effect.
            Func<string, DateTime> period = c => Convert.ToDateTime(service.GetSettlementTime().Tables[0].Rows[0][c]);
            // With no setting the period is the calendar month: it starts on the 1st, and EndDate
            // plus one day is the next month's 1st.
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), period("BeginDate"));
            Assert.Equal(1, period("EndDate").AddDays(1).Day);
            // A settlement day of 25 makes the period end on a 25th, and today must still fall
            // between its begin and end dates.
            DbHelper.ExecuteNonQuery("insert into TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName, SettingValue) values (?, 'S_MST_SettlementDay', 'MST', 'day', '25')", account);
            Assert.Equal(25, period("EndDate").Day);
            Assert.InRange(DateTime.Today, period("BeginDate"), period("EndDate"));
            Assert.False(string.IsNullOrEmpty(service.GetServerPath()));
        }
    }
}
