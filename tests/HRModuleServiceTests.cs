/*
 * Tests HRModuleService against the database. Each test constructs its own account row and a user
 * in it, and the service runs as that user through PassedCheck.As. Helpers insert master rows, add
 * staff, build DataTables in place of imported sheets, and reread records so that edits and
 * approvals carry the current OPTimeStamp; a stale stamp makes the service change nothing. The
 * tests go through the staff master file, look-ups, change records and their approval, attendance,
 * administrative rewards, meals, salary settlement, and turnover handled through
 * CommonModuleService.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.HRModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.DataModels.WCFConstant;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    /// <summary>
    /// Each test works in a fresh account of its own.
    /// </summary>
    public class HRModuleServiceTests
    {
        private readonly SUserInfo user;
        private readonly HRModuleService hr;
        /// <summary>
        /// Fixed record date, also used as the start of the search periods below.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 1);

        public HRModuleServiceTests()
        {
            // Twelve hex characters of a new GUID give each test an account code of its own, so no
            // test sees another's rows.
            string code = Guid.NewGuid().ToString("N").Substring(0, 12);
            // The insert and last_insert_id run in one call, and the scalar returned is the new
            // AccountID; each ? is filled by the next argument in order.
            int account = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_Account (AccountCode, AccountName) values (?, ?); select last_insert_id()", code, code));
            // UserID 1 and the user code are set on the entity only; nothing is inserted for them
            // here.
            user = new SUserInfo { AccountID = account, AccountCode = code, UserID = 1, UserCode = "admin" };
            hr = PassedCheck.As(new HRModuleService(), user);
        }

        private int Insert(string table, string code)
        {
            // Table and column names are built from the table argument. For example,
            // Insert("Jobs", "J1") writes TP_MST_Jobs (AccountID, JobsCode, JobsName) with the
            // name "J1名" and returns the new ID. It only suits tables that follow this naming.
            return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_MST_" + table + " (AccountID, " + table + "Code, " + table + "Name) values (?, ?, ?); select last_insert_id()",
                user.AccountID, code, code + "名"));
        }

        private int Staff(string code, int? superior = null, int? jobs = null, decimal basic = 0)
        {
            // Staff goes through the service itself, with no photos, and returns the new staff ID.
            return hr.AddStaffInfo(new StaffEntity { StaffCode = code, StaffName = code + "名", SuperiorID = superior, JobsID = jobs, BasicSalary = basic }, null).ID;
        }

        private static DataTable Table(string columns, params object[][] rows)
        {
            // Columns added by name alone are string columns, so a value such as 8 or staff is
            // stored as its text, just as a sheet would give it.
            DataTable table = new DataTable();
            foreach (string c in columns.Split(','))
                table.Columns.Add(c);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private StaffRecordEntity Record(int id)
        {
            DataRow row = hr.GetStaffRecorsRowData(id).Tables[0].Rows[0];
            // The OPTimeStamp is reread so the entity can pass the timestamp check. A DBNull
            // TargetID becomes null through the as cast, and RecordDate is always Day.
            return new StaffRecordEntity { StaffRecordID = id, OPTimeStamp = (DateTime)row["OPTimeStamp"], TargetID = row["TargetID"] as int?, RecordDate = Day };
        }

        private object StaffValue(int staffId, string column)
        {
            // Only the first row of the first table is read, so it suits lookups by one staff ID.
            return hr.GetRowData(staffId).Tables[0].Rows[0][column];
        }

        [Fact]
        public void EndpointCheckAnswersFixedText()
        {
            Assert.Equal("测试通过", hr.GetData());
        }

        [Fact]
        public void StaffMasterFileKeepsStaffWithPhotosAndImportsNewCodes()
        {
            int org = Insert("Organization", "O1");
            // The two photos are stored with the new staff row; the organization name is joined in
            // when the row is read back.
            HRResultEntity added = hr.AddStaffInfo(new StaffEntity { StaffCode = "S1", StaffName = "张三", OrganizationID = org },
                new List<StaffPhotoEntity> { new StaffPhotoEntity { Photo = new byte[] { 1 } }, new StaffPhotoEntity { Photo = new byte[] { 2 } } });
            // A second add with an existing code is refused with a message instead of inserting a
            // row.
            Assert.Equal("员工编码已存在", hr.AddStaffInfo(new StaffEntity { StaffCode = "S1", StaffName = "x" }, null).Message);
            Assert.Equal(added.ID, hr.IsExistsStaffCode("S1").Tables[0].Rows[0]["StaffID"]);
            Assert.Equal("O1名", StaffValue(added.ID, "OrganizationName"));
            Assert.Equal(2, hr.GetImageByStaffId(added.ID).Tables[0].Rows.Count);

            // AffectRow counts the staff row; afterwards the first photo returned holds the new
            // bytes, so the old photos no longer come first.
            Assert.Equal(1, hr.EditStaffInfo(new StaffEntity { StaffID = added.ID, StaffCode = "S1", StaffName = "李四" },
                new List<StaffPhotoEntity> { new StaffPhotoEntity { Photo = new byte[] { 3 } } }).AffectRow);
            Assert.Equal(new byte[] { 3 }, hr.GetImageByStaffId(added.ID).Tables[0].Rows[0]["Photo"]);
            // A part of the name is enough for SearchHrStaff to match.
            Assert.Equal("李四", hr.SearchHrStaff(new SearchStaffEntity { StaffName = "李" }).Tables[0].Rows[0]["StaffName"]);
            hr.SetValueFlag(added.ID);
            // After SetValueFlag the staff row's ValueFlag reads back as 0; tinyint columns come
            // back as sbyte.
            Assert.Equal((sbyte)0, StaffValue(added.ID, "ValueFlag"));

            // One row has a new code and one repeats an existing code. Result 1 and a Message
            // listing the skipped code show that the duplicate was left out, while the new row's
            // OrganizationCode was resolved to the organization ID.
            ServiceResultEntity import = hr.ImportStaffInfo(Table("StaffCode,StaffName,OrganizationCode", new object[] { "S2", "王五", "O1" }, new object[] { "S1", "重复", "O1" }));
            Assert.Equal(1, import.Result);
            Assert.Equal("S1", import.Message);
            Assert.Equal(org, hr.SearchHrStaff(new SearchStaffEntity { StaffCode = "S2" }).Tables[0].Rows[0]["OrganizationID"]);
        }

        [Fact]
        public void LookUpsFindSuperiorsSubordinatesLinkedUsersAndUsableStaff()
        {
            // A superior with two subordinates, one of which is then marked invalid by
            // SetValueFlag.
            int boss = Staff("B"), member = Staff("M", boss), locked = Staff("L", boss);
            hr.SetValueFlag(locked);
            // With IsManager set, the search goes up from the member and returns the superior.
            Assert.Equal(boss, hr.SearchManagersOrMembers(new SearchStaffEntity { StaffID = member, IsManager = true }).Tables[0].Rows[0]["StaffID"]);
            // Without IsManager it lists the subordinates, and the invalid one is still counted,
            // which gives two.
            Assert.Equal(2, hr.SearchManagersOrMembers(new SearchStaffEntity { StaffID = boss }).Tables[0].Rows.Count);

            // A user ID far above those in use is linked to the member, so SearchHrStaffInfo can
            // find the staff member through that user.
            DbHelper.ExecuteNonQuery("insert into TP_MST_UserStaff (UserID, StaffID) values (?, ?)", 1000000 + member, member);
            Assert.Equal("M", hr.SearchHrStaffInfo(1000000 + member).Tables[0].Rows[0]["StaffCode"]);
            // The unfiltered usable-staff list leaves out the invalid staff member and returns the
            // rest in code order.
            Assert.Equal(new[] { "B", "M" }, hr.SearchStaffInfo(new SearchStaffEntity()).Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["StaffCode"]));
        }

        [Fact]
        public void StaffChangesRecordTheOldAndTargetValues()
        {
            int j1 = Insert("Jobs", "J1"), j2 = Insert("Jobs", "J2"), staff = Staff("S", null, j1);
            // Adding a job change copies the staff member's current job into OldID, here j1,
            // beside the target j2.
            int job = hr.SaveTargetJobInfo(new StaffRecordEntity { StaffID = staff, TargetID = j2, RecordDate = Day }, FormMode.Add).ID;
            DataRow row = hr.GetStaffRecorsRowData(job).Tables[0].Rows[0];
            Assert.Equal(j1, row["OldID"]);
            Assert.Equal(j2, row["TargetID"]);

            StaffRecordEntity edit = Record(job);
            edit.Remarks = "改";
            Assert.Equal(1, hr.SaveTargetJobInfo(edit, FormMode.Edit).AffectRow);
            // The first edit changed OPTimeStamp, so repeating it with the old stamp affects no
            // row.
            Assert.Equal(0, hr.SaveTargetJobInfo(edit, FormMode.Edit).AffectRow);
            // A fresh stamp lets EditStaffRecord change the type and target of the same record.
            Assert.Equal(1, hr.EditStaffRecord(new StaffRecordEntity { StaffRecordID = job, RecordType = 1, TargetID = j1, OPTimeStamp = Record(job).OPTimeStamp }).AffectRow);

            hr.SaveTargetPostInfo(new StaffRecordEntity { StaffID = staff, TargetID = Insert("Post", "P") }, FormMode.Add);
            hr.SaveTargetOrganizationInfo(new StaffRecordEntity { StaffID = staff, TargetID = Insert("Organization", "O") }, FormMode.Add);
            hr.SaveStaffRecordDimission(1, DateTime.Now, new StaffRecordEntity { StaffID = staff }, FormMode.Add);
            hr.AddStaffRecord(new StaffRecordEntity { StaffID = staff, RecordType = 0, Remarks = "一般" });
            // A record for a staff ID that does not exist is refused with a message.
            Assert.Equal("员工不存在", hr.AddStaffRecord(new StaffRecordEntity { StaffID = -1 }).Message);

            DataSet found = hr.SearchHrStaffAndRecord(new SearchStaffEntity { StaffCode = "S" });
            Assert.Single(found.Tables[0].Rows);
            // The second table holds the records in the order they were added: job change 1, post
            // 2, organization 3, dimission 4 and general 0. Convert.ToInt32 is used so the check
            // does not depend on the column's type.
            Assert.Equal(new object[] { 1, 2, 3, 4, 0 }, found.Tables[1].Rows.Cast<DataRow>().Select(r => (object)Convert.ToInt32(r["RecordType"])));
        }

        [Fact]
        public void ApprovedChangesReachTheStaffRejectedOnesDoNot()
        {
            int j2 = Insert("Jobs", "J2"), org = Insert("Organization", "O"), staff = Staff("S");
            // Job change, organization move and a record of type 5 leave three records waiting for
            // approval.
            int job = hr.SaveTargetJobInfo(new StaffRecordEntity { StaffID = staff, TargetID = j2 }, FormMode.Add).ID;
            int move = hr.SaveTargetOrganizationInfo(new StaffRecordEntity { StaffID = staff, TargetID = org }, FormMode.Add).ID;
            int positive = hr.AddStaffRecord(new StaffRecordEntity { StaffID = staff, RecordType = 5 }).ID;
            Assert.Equal(3, hr.SearchHrStaffApprove(new SearchStaffEntity()).Tables[0].Rows.Count);

            // The first argument is the approver's ID; approving a job change writes its target
            // into the staff member's JobsID.
            Assert.Equal(1, hr.SaveHRStaffJobsApprovalInfo(7, Record(job).OPTimeStamp, Record(job), true, "同意").AffectRow);
            Assert.Equal(j2, StaffValue(staff, "JobsID"));
            // A rejected move still affects the record row, but the staff member's OrganizationID
            // stays null.
            Assert.Equal(1, hr.SaveHRStaffOrganizationApprovalInfo(7, Record(move).OPTimeStamp, Record(move), false, "不同意").AffectRow);
            Assert.Equal(DBNull.Value, StaffValue(staff, "OrganizationID"));
            hr.SaveHrStaffPositiveApprovalInfo(7, Record(positive).OPTimeStamp, Record(positive), true, null);
            // Approving the type 5 record sets StaffStatus to 2.
            Assert.Equal((sbyte)2, StaffValue(staff, "StaffStatus"));
            Assert.Empty(hr.SearchHrStaffApprove(new SearchStaffEntity()).Tables[0].Rows);

            Assert.Equal(1, hr.SetStaffRecordValueFlag(job).AffectRow);
            // After SetStaffRecordValueFlag, the record's ValueFlag reads back as 1.
            Assert.Equal((sbyte)1, hr.GetStaffRecorsRowData(job).Tables[0].Rows[0]["ValueFlag"]);
        }

        [Fact]
        public void ApprovalNeedsAPendingRecordOfItsKindAndTheCurrentTimestamp()
        {
            int staff = Staff("S");
            int quit = hr.SaveStaffRecordDimission(1, DateTime.Now, new StaffRecordEntity { StaffID = staff }, FormMode.Add).ID;
            StaffRecordEntity record = Record(quit);
            // Post approval on a dimission record affects nothing, because approval needs a
            // pending record of its own kind.
            Assert.Equal(0, hr.SaveHRStaffPostApprovalInfo(7, record.OPTimeStamp, record, true, null).AffectRow);
            // A stamp one second older than the stored one is refused as well.
            Assert.Equal(0, hr.SaveHRDimissionApprovalInfo(7, record.OPTimeStamp.AddSeconds(-1), record, true, null).AffectRow);
            // The general approval method does accept the dimission record, and approving it sets
            // StaffStatus to 3.
            Assert.Equal(1, hr.SaveHRStaffRecordApprovalInfo(7, record.OPTimeStamp, record, true, "离职").AffectRow);
            Assert.Equal((sbyte)3, StaffValue(staff, "StaffStatus"));
            // Once approved, the record is no longer pending, so a second approval affects
            // nothing; the edit after it is refused too.
            Assert.Equal(0, hr.SaveHRDimissionApprovalInfo(7, Record(quit).OPTimeStamp, Record(quit), false, null).AffectRow);
            Assert.Equal(0, hr.SaveStaffRecordDimission(1, Record(quit).OPTimeStamp, Record(quit), FormMode.Edit).AffectRow);
        }

        [Fact]
        public void AttendanceIsPreloadedFromExcelSavedAndSummed()
        {
            int staff = Staff("S");
            hr.SaveStaffAttendanceInfo(Table("StaffID,AttendanceDate,WorkHours", new object[] { staff, "2024-03-01", 8 }));
            // The preload fills a known code with the saved hours (8) and leaves the unknown
            // code's StaffID as DBNull.
            DataTable excel = hr.GetStaffAttendanceInfoForExcel(Table("StaffCode,AttendanceDate", new object[] { "S", "2024-03-01" }, new object[] { "X", "2024-03-01" })).Tables[0];
            Assert.Equal(8m, excel.Rows[0]["WorkHours"]);
            Assert.Equal(DBNull.Value, excel.Rows[1]["StaffID"]);

            // Three rows go in: one overwrites the first day with 7.5 hours, one adds a second
            // day, and one is for staff -1. The count of 2 shows that the unknown staff row is not
            // saved.
            Assert.Equal(2, hr.SaveStaffAttendanceInfo(Table("StaffID,AttendanceDate,WorkHours,OvertimeHours",
                new object[] { staff, "2024-03-01", 7.5, 1 }, new object[] { staff, "2024-03-02", 8, 0 }, new object[] { -1, "2024-03-02", 8, 0 })).AffectRow);
            SearchAttendanceEntity march = new SearchAttendanceEntity { BeginDate = Day, EndDate = Day.AddDays(30) };
            Assert.Equal(7.5m, hr.SearcStaffAttendance(march).Tables[0].Rows[0]["WorkHours"]);
            DataRow sum = hr.SearcStaffAttendanceForEdit(march).Tables[0].Rows[0];
            // The summary counts two days (a long from the count) and adds 7.5 + 8 = 15.5 hours.
            Assert.Equal(2L, sum["WorkDays"]);
            Assert.Equal(15.5m, sum["WorkHours"]);
        }

        [Fact]
        public void AdministrativeRecordsAreEditedUntilApproved()
        {
            int staff = Staff("S");
            int rap = hr.SaveStaffAdminRAPInfo(new HRAdminRAPEntity { StaffID = staff, RAPDate = Day, RAPContent = "奖", Amount = 100 }, FormMode.Add).ID;
            Func<DataRow> row = () => hr.SearcStaffAdminRAPInfo(new SearchAdminRAPEntity { StaffCode = "S" }).Tables[0].Rows[0];
            // The edit carries the stamp read just before it and raises the amount from 100 to
            // 150.
            HRAdminRAPEntity edit = new HRAdminRAPEntity { RAPID = rap, RAPDate = Day, RAPContent = "奖", Amount = 150, OPTimeStamp = (DateTime)row()["OPTimeStamp"] };
            Assert.Equal(1, hr.SaveStaffAdminRAPInfo(edit, FormMode.Edit).AffectRow);
            // That edit changed the stamp, so approval with the same entity is refused until the
            // stamp is reread.
            Assert.Equal(0, hr.SaveStaffAdminRAPApprovalInfo(edit, true).AffectRow);

            edit.OPTimeStamp = (DateTime)row()["OPTimeStamp"];
            // Approval keeps the edited amount and sets ApprovalState to 1.
            Assert.Equal(1, hr.SaveStaffAdminRAPApprovalInfo(edit, true).AffectRow);
            Assert.Equal(150m, row()["Amount"]);
            Assert.Equal((sbyte)1, row()["ApprovalState"]);
            Assert.Equal(1, hr.SetStaffAdminRAPValueFlag(rap).AffectRow);
            Assert.Equal((sbyte)1, row()["ValueFlag"]);
            Assert.Equal("员工不存在", hr.SaveStaffAdminRAPInfo(new HRAdminRAPEntity { StaffID = -1, RAPDate = Day }, FormMode.Add).Message);
        }

        [Fact]
        public void DailyMealsAreAddedOrEditedByTheExcelRowsMode()
        {
            int org = Insert("Organization", "O");
            int staff = hr.AddStaffInfo(new StaffEntity { StaffCode = "S", StaffName = "S", OrganizationID = org }, null).ID;
            DataTable excel = Table("StaffCode,MealDate,MealCount,MealAmount", new object[] { "S", "2024-03-01", 2, 20 });
            // In Add mode the preload resolves each StaffCode to its StaffID.
            DataTable add = hr.GetStaffDailyMealInfoForExcel(excel, FormMode.Add).Tables[0];
            Assert.Equal(staff, add.Rows[0]["StaffID"]);
            Assert.Equal(1, hr.SaveStaffDailyMealInfo(add, FormMode.Add).AffectRow);
            // Once the meal is saved, the same sheet preloads no rows in Add mode, because that
            // staff member and day already have a record.
            Assert.Empty(hr.GetStaffDailyMealInfoForExcel(excel, FormMode.Add).Tables[0].Rows);

            excel.Rows[0]["MealAmount"] = 30;
            // In Edit mode the same staff member and day are returned again, this time carrying
            // the new amount of 30.
            DataTable edit = hr.GetStaffDailyMealInfoForExcel(excel, FormMode.Edit).Tables[0];
            Assert.Equal(1, hr.SaveStaffDailyMealInfo(edit, FormMode.Edit).AffectRow);
            Assert.Equal(30m, hr.SearcStaffDailyMealInfo(new SearchDailyMealEntity { BeginDate = Day }).Tables[0].Rows[0]["MealAmount"]);
            // The cost summary groups by organization and shows the edited amount.
            DataRow cost = hr.SearcStaffDailyMealInfoForEdit(new SearchDailyMealEntity()).Tables[0].Rows[0];
            Assert.Equal(org, cost["OrganizationID"]);
            Assert.Equal(30m, cost["MealAmount"]);
        }

        [Fact]
        public void SalarySettlementAddsApprovedRewardsLessMealsAndStopsEditingOnceAudited()
        {
            // Basic salary is 3000, with one attendance day, one meal costing 30, an approved
            // reward of 200 and an unapproved deduction of 50.
            int staff = Staff("S", null, null, 3000);
            hr.SaveStaffAttendanceInfo(Table("StaffID,AttendanceDate", new object[] { staff, "2024-03-01" }));
            hr.SaveStaffDailyMealInfo(Table("StaffID,MealDate,MealCount,MealAmount", new object[] { staff, "2024-03-01", 3, 30 }), FormMode.Add);
            HRAdminRAPEntity reward = new HRAdminRAPEntity { StaffID = staff, RAPDate = Day, RAPContent = "全勤", Amount = 200 };
            reward.RAPID = hr.SaveStaffAdminRAPInfo(reward, FormMode.Add).ID;
            reward.OPTimeStamp = (DateTime)hr.SearcStaffAdminRAPInfo(new SearchAdminRAPEntity()).Tables[0].Rows[0]["OPTimeStamp"];
            hr.SaveStaffAdminRAPApprovalInfo(reward, true);
            hr.SaveStaffAdminRAPInfo(new HRAdminRAPEntity { StaffID = staff, RAPDate = Day, Amount = -50 }, FormMode.Add);

            GetSalaryEntity march = new GetSalaryEntity { BeginDate = Day, EndDate = Day.AddDays(30) };
            DataSet data = hr.GetSalaryData(march);
            // 3000 + 200 - 30 = 3170: the approved reward is added, the meals are deducted, and
            // the unapproved -50 is not counted.
            Assert.Equal(3170m, data.Tables[0].Rows[0]["Salary"]);
            Assert.Equal(1L, data.Tables[0].Rows[0]["WorkDays"]);
            DataSet items = new DataSet();
            // A DataTable can belong to only one DataSet, so the item table is copied before it
            // goes into a new one.
            items.Tables.Add(data.Tables[1].Copy());
            // The main ID returned is kept in march.MainId, and the later main and detail queries
            // use it.
            march.MainId = hr.AddSalarySettlement(march, data, items);

            Assert.Equal(3170m, hr.GetSettlementMain(march).Tables[0].Rows[0]["Salary"]);
            DataTable detail = hr.GetSettlementDetail(march.MainId).Tables[0];
            DataSet one = hr.GetStaffSalaryDetail((int)detail.Rows[0]["StaffSalaryID"], staff);
            Assert.Equal("全勤", one.Tables[1].Rows[0]["ItemName"]);
            detail.Rows[0]["BasicSalary"] = 3500;
            Assert.Equal(1, hr.EditSalarySettlement(march, detail));
            // Raising the basic salary to 3500 gives 3500 + 200 - 30 = 3670.
            Assert.Equal(3670m, hr.GetSettlementDetail(march.MainId).Tables[0].Rows[0]["Salary"]);
            Assert.Equal(1, hr.AuditSalarySettlement(detail));
            // After the audit the same edit affects nothing, and AuditFlag reads 1.
            Assert.Equal(0, hr.EditSalarySettlement(march, detail));
            Assert.Equal((sbyte)1, hr.GetSettlementMain(march).Tables[0].Rows[0]["AuditFlag"]);
        }

        [Fact]
        public void StaffTurnoverIsImportedAndListedThroughTheCommonModule()
        {
            Staff("S");
            // The common module runs as the same user, so its requests reach the same account.
            CommonModuleService common = PassedCheck.As(new CommonModuleService(), user);
            ClientRequestEntity import = new ClientRequestEntity { NameSpace = "HR001", Name = "ImportStaffTurnover", Data = new DataSet() };
            import.Data.Tables.Add(Table("StaffCode,RecordType,RecordDate", new object[] { "S", 4, "2024-03-05" }, new object[] { "X", 4, "2024-03-05" }));
            // Of the two rows, the unknown code "X" is returned in Message, with Result 1.
            ServiceResultEntity imported = common.DoRequest(import);
            Assert.Equal(1, imported.Result);
            Assert.Equal("X", imported.Message);

            ClientRequestEntity list = new ClientRequestEntity { NameSpace = "HR001", Name = "StaffTurnover" };
            list.Properties["BeginDate"] = Day;
            // The imported record is listed for its staff code with ApprovalState 0.
            DataRow row = common.DoRequest(list).Data.Tables[0].Rows[0];
            Assert.Equal("S", row["StaffCode"]);
            Assert.Equal((sbyte)0, row["ApprovalState"]);
            // Limiting EndDate to Day leaves out the record dated after it, so the request answers
            // NoResult.
            list.Properties["EndDate"] = Day;
            Assert.Equal(Constant.ServiceResultStatus.NoResult, common.DoRequest(list).Status);
        }
    }
}
