/*
 * Tests PAMModuleService both in process and through the shared host fixture of the "Host"
 * collection. The constructor makes a fresh account holding user w1, a job, a staff member linked
 * to that user, procedures A and Q, and one goods item. Helpers build object-typed tables, pull
 * one column out as an array, add pay plans and wages types, and insert production rows.
 * PieceworkSetup builds a full pay plan with production and administrative audits, and the two
 * payroll tests check totals derived from it.
 */
using System;
using System.Data;
using System.Linq;
using System.ServiceModel;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule;
using Xunit;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    [Collection("Host")]
    public class PAMModuleServiceTests
    {
        private readonly HostFixture host;
        private readonly SUserInfo user;
        private readonly PAMModuleService service;
        private readonly int staff, job, procA, procQ, goods;

        public PAMModuleServiceTests(HostFixture fixture)
        {
            host = fixture;
            // Id runs the insert with its arguments, and its value is used as the new row's key.
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PAM')", Guid.NewGuid().ToString("N").Substring(0, 12));
            int userId = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'Worker', 'pw')", account);
            user = new SUserInfo { AccountID = account, UserID = userId, UserCode = "w1" };
            service = PassedCheck.As(new PAMModuleService(), user);
            job = Id("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J01', 'Caster')", account);
            staff = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName, JobsID) values (?, 'S1', 'Li', ?)", account, job);
            // No column list is given, so userId and staff fill the link table's columns in their
            // declared order.
            DbHelper.ExecuteNonQuery("insert into TP_MST_UserStaff values (?, ?)", userId, staff);
            procA = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'A', 'Casting')", account);
            procQ = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'Q', 'Check')", account);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, 'G1', 'Basin')", account);
        }

        private static DataTable Table(string columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            // Object columns keep each value as given; a null becomes DBNull, which
            // SavePayPlanSetting takes as a row to add.
            foreach (string column in columns.Split(','))
                table.Columns.Add(column, typeof(object));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static object[] Col(DataSet ds, string column, int table = 0)
        {
            return ds.Tables[table].Rows.Cast<DataRow>().Select(r => r[column]).ToArray();
        }

        private int Plan(string name)
        {
            service.SavePayPlanSetting(Table("PayPlanID,PayPlanName", new object[] { null, name }));
            // The new plan is taken to be the last row that GetPayPlanSetting returns.
            return (int)Col(service.GetPayPlanSetting(), "PayPlanID").Last();
        }

        private int WagesType(string name)
        {
            return Id("insert into TP_PAM_WagesType (AccountID, WagesTypeName) values (?, ?)", user.AccountID, name);
        }

        private void Produce(string barCode, int procedure, string time)
        {
            // Each production row is for the account's single goods item and is entered by user,
            // at the time given.
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, CreateTime) values (?, ?, ?, ?, ?, ?)",
                user.AccountID, barCode, goods, procedure, user.UserID, time);
        }

        [Fact]
        public void TheHostOpensTheServiceAndItsCallsNeedTheLogin()
        {
            Assert.Equal("", service.TestConnection());
            IPAMModule client = host.Client<IPAMModule>("PAMModuleService");
            // Through the host there is no login, so the call fails with LoginInfoError in the
            // fault detail.
            Assert.Contains("LoginInfoError", Assert.Throws<FaultException<ExceptionDetail>>(() => client.GetPayPlan()).Detail.Message);
        }

        [Fact]
        public void PayPlanSettingsAddAndEditPlansAndTheListHoldsTheValidOnes()
        {
            Assert.Equal(2, service.SavePayPlanSetting(Table("PayPlanID,PayPlanName,ValueFlag", new object[] { null, "Day", 1 }, new object[] { null, "Old", 1 })));
            int old = (int)Col(service.GetPayPlanSetting(), "PayPlanID").Last();
            // Setting ValueFlag to 0 counts as one saved row; the settings list still shows the
            // plan, but GetPayPlan leaves it out.
            Assert.Equal(1, service.SavePayPlanSetting(Table("PayPlanID,PayPlanName,ValueFlag", new object[] { old, "Old", 0 })));
            Assert.Equal(new object[] { "Day", "Old" }, Col(service.GetPayPlanSetting(), "PayPlanName"));
            Assert.Equal(new object[] { "Day" }, Col(service.GetPayPlan(), "PayPlanName"));
        }

        [Fact]
        public void JobsPayPlansPutJobTypesIntoPlansAndAnEditReplacesThem()
        {
            int plan = Plan("Piece"), other = Plan("Monthly");
            int job2 = Id("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J02', 'Glazer')", user.AccountID);
            Assert.Equal(2, service.SaveJobsPayPlan(false, Table("PayPlanID,JobsID", new object[] { plan, job }, new object[] { plan, job2 })));
            Assert.Equal(new object[] { "J01" }, Col(service.GetJobsPayPlan("J01", "Pie"), "JobsCode"));
            // Saving in edit mode replaces the job's plan, so only Caster is left under the first
            // plan and Glazer is listed under Monthly.
            Assert.Equal(1, service.SaveJobsPayPlan(true, Table("PayPlanID,JobsID", new object[] { other, job2 })));
            Assert.Equal(new object[] { "Caster" }, Col(service.GetJobsPayPlanInfo(plan), "JobsName", 1));
            Assert.Equal(new object[] { "Monthly" }, Col(service.GetJobsPayPlanList(null, null, "Glaz"), "PayPlanName"));
        }

        [Fact]
        public void WagesTypesOfAPlanAndPiecePricesOfGoods()
        {
            int plan = Plan("Piece"), basic = WagesType("Basic"), bonus = WagesType("Bonus");
            // A fragment of the wages type name is enough for the search.
            Assert.Equal(new object[] { "Bonus" }, Col(service.GetWagesType("onu"), "WagesTypeName"));
            Assert.Equal(2, service.GetAllWagesType().Tables[0].Rows.Count);
            Assert.Equal(2, service.SavetJobsData(Table("PayPlanID,WagesTypeID", new object[] { plan, basic }, new object[] { plan, bonus })));
            // The third table of the plan info holds the plan's wages types.
            Assert.Equal(2, service.GetJobsPayPlanInfo(plan).Tables[2].Rows.Count);

            Assert.Equal(1, service.SaveGoodsWagesTypeData(false, Table("WagesTypeID,GoodsID,ProcedureID,UnitPrice", new object[] { basic, goods, procA, 2 })));
            object id = Col(service.GetGoodsWagesType("Bas", "G"), "GoodsWagesTypeID").Single();
            // In edit mode a row needs only its GoodsWagesTypeID and the new price.
            service.SaveGoodsWagesTypeData(true, Table("GoodsWagesTypeID,UnitPrice", new object[] { id, 2.5 }));
            Assert.Equal(2.5m, Col(service.GetGoodsWagesType(null, "G1"), "UnitPrice").Single());
        }

        [Fact]
        public void PieceworkRulesAreAddedEditedAndFound()
        {
            int plan = Plan("Piece");
            int id = service.SavePiecework(new PieceworkEntity { PieceTacticsName = "Cast", PayPlanID = plan, ProcedureID = procA });
            // Saving with an ID edits the rule and returns 1, moving it from procedure A to Q; a
            // search by A then finds nothing.
            Assert.Equal(1, service.SavePiecework(new PieceworkEntity { PieceTacticsID = id, PieceTacticsName = "Casting", PayPlanID = plan, ProcedureID = procQ }));
            Assert.Equal(new object[] { "Check" }, Col(service.GetPieceworkByID(id), "ProcedureName"));
            Assert.Equal(new object[] { id }, Col(service.GetPieceworkData(new PieceworkEntity { PayPlanID = plan, PieceTacticsName = "sting" }), "PieceTacticsID"));
            Assert.Empty(Col(service.GetPieceworkData(new PieceworkEntity { ProcedureID = procA }), "PieceTacticsID"));
        }

        [Fact]
        public void QualityAuditsAreFoundByBaseProcedureNamePlanAndId()
        {
            int plan = Plan("Piece");
            int id = service.SaveQualityASS(new QualityASS { QualityTacticsName = "Pass", PayPlanID = plan, QualityBaseProcedureID = procQ, UnitAmount = 1 });
            service.SaveQualityASS(new QualityASS { QualityTacticsName = "Cast", PayPlanID = plan, QualityBaseProcedureID = procA });
            // Passing a base procedure filters the audits by it, while null lists them all.
            Assert.Equal(new object[] { id }, Col(service.GetQualityASS(procQ), "QualityASSTacticsID"));
            Assert.Equal(2, service.GetQualityASS(null).Tables[0].Rows.Count);
            Assert.Equal(new object[] { "Check" }, Col(service.GetQualityASSList("Pa", plan), "QualityBaseProcedureName"));
            Assert.Equal(new object[] { "Pass" }, Col(service.GetQualityASSByID(id), "QualityTacticsName"));
        }

        [Fact]
        public void AdminAuditsAreEditedUnderTheirTimeStampStoppedAndAudited()
        {
            // The Result of AddAdminEXA is the new record's ID.
            int id = (int)service.AddAdminEXA(new AdminEXAEntity { StaffID = staff, EXADate = new DateTime(2024, 3, 5), Amount = 10 }).Result;
            int id2 = (int)service.AddAdminEXA(new AdminEXAEntity { StaffID = staff, EXADate = new DateTime(2024, 4, 1), Amount = -5 }).Result;
            DataRow row = service.GetAdminEXAByID(id).Data.Tables[0].Rows[0];
            DataTable edit = Table("AdminEXAID,StaffID,EXADate,Amount,Remarks,OPTimeStamp", new object[] { id, staff, row["EXADate"], 12, "late", row["OPTimeStamp"] });
            Assert.Equal(ServiceResultStatus.Success, service.EditAdminEXA(edit).Status);
            // The first edit changed the stamp, so repeating it reports Unexist.
            Assert.Equal(ServiceResultStatus.Unexist, service.EditAdminEXA(edit).Status);

            // IDs go in as one comma-separated string, spaces allowed, and both are audited.
            Assert.Equal(2, service.AuditAdminEXA(id + ", " + id2, AuditStatus.Approved).Result);
            var march = new AdminEXAEntity { StaffName = "L", BeginDate = new DateTime(2024, 3, 1), EndDate = new DateTime(2024, 3, 31), AuditStatus = AuditStatus.Approved };
            // The name fragment, the month range and the approved status leave only the first
            // record, whose edited amount is 12.
            DataRow found = service.GetAdminEXA(march).Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(12m, found["Amount"]);
            Assert.Equal(ServiceResultStatus.Success, service.StopAdminEXAByID(id, found["OPTimeStamp"]).Status);
            // Stopping with the current stamp sets ValueFlag to 0.
            Assert.Equal(0, Convert.ToInt32(service.GetAdminEXAByID(id).Data.Tables[0].Rows[0]["ValueFlag"]));
        }

        // 方案 Piece：工种 J01，在 Casting 计件，工资类型 Basic 2.5 与 Bonus 0.5；到达 Check 的每件加 1
        private void PieceworkSetup()
        {
            // The plan pays 2.5 + 0.5 = 3 per cast piece. The price of 9 on procedure Q has no
            // piecework rule, so it never adds to the piece wages.
            int plan = Plan("Piece"), basic = WagesType("Basic"), bonus = WagesType("Bonus");
            service.SaveJobsPayPlan(false, Table("PayPlanID,JobsID", new object[] { plan, job }));
            service.SavetJobsData(Table("PayPlanID,WagesTypeID", new object[] { plan, basic }, new object[] { plan, bonus }));
            service.SaveGoodsWagesTypeData(false, Table("WagesTypeID,GoodsID,ProcedureID,UnitPrice",
                new object[] { basic, goods, procA, 2.5 }, new object[] { bonus, goods, procA, 0.5 }, new object[] { basic, goods, procQ, 9 }));
            service.SavePiecework(new PieceworkEntity { PieceTacticsName = "Cast", PayPlanID = plan, ProcedureID = procA });
            service.SaveQualityASS(new QualityASS { QualityTacticsName = "Pass", PayPlanID = plan, QualityBaseProcedureID = procQ, UnitAmount = 1 });
            foreach (string b in new[] { "B1", "B2", "B3" })
                Produce(b, procA, "2024-03-10 08:00");
            // This piece is cast on the first day of the period passed to SavePayPiecework2, so it
            // counts there but not in the calendar-month runs.
            Produce("B0", procA, "2024-02-26 07:00");
            Produce("B1", procQ, "2024-03-11");
            Produce("B2", procQ, "2024-03-26");
            int approved = (int)service.AddAdminEXA(new AdminEXAEntity { StaffID = staff, EXADate = new DateTime(2024, 3, 25), Amount = 10 }).Result;
            int rejected = (int)service.AddAdminEXA(new AdminEXAEntity { StaffID = staff, EXADate = new DateTime(2024, 3, 1), Amount = -5 }).Result;
            service.AddAdminEXA(new AdminEXAEntity { StaffID = staff, EXADate = new DateTime(2024, 3, 2), Amount = -7 });
            service.AuditAdminEXA(approved.ToString(), AuditStatus.Approved);
            // One deduction is rejected and one is left unaudited, so only the approved 10 reaches
            // the payroll.
            service.AuditAdminEXA(rejected.ToString(), AuditStatus.Rejected);
        }

        private DataRow Payroll()
        {
            return service.GetPayroll("202403").Tables[0].Rows.Cast<DataRow>().Single();
        }

        [Fact]
        public void PayrollIsGeneratedFromThePieceworkRowsOfThePeriodAndRecalculated()
        {
            PieceworkSetup();
            Produce("B5", procA, "2024-03-12");
            Produce("B3", procQ, "2024-03-12");
            DbHelper.ExecuteNonQuery("update TP_PM_ProductionData set ValueFlag = 0 where AccountID = ? and CreateTime = '2024-03-12'", user.AccountID);
            // The period runs from the start day passed in up to the end day given. The cast
            // pieces B0 to B3 count, B5 does not because it was revoked, which gives 4 × 3 = 12.
            Assert.Equal(1, service.SavePayPiecework2(3, 2024, new DateTime(2024, 2, 26), new DateTime(2024, 3, 25)));
            DataRow row = Payroll();
            // 4 件 × (2.5 + 0.5)；B1、B2 到达 Check；已撤销的行不计；只计审核通过的行政稽核
            Assert.Equal(new object[] { 12m, 2m, 10m, 24m }, new[] { "PieceWages", "QualityWages", "AdminAmount", "TotalWages" }.Select(c => row[c]));

            Produce("B4", procA, "2024-03-25 17:00");
            Assert.Equal(1, service.ChangePayPiecework("202403"));
            // A piece cast late on the period's last day is included on recalculation: 5 × 3 = 15.
            Assert.Equal(15m, Payroll()["PieceWages"]);
            // A period with no payroll has nothing to recalculate, so the call returns 0.
            Assert.Equal(0, service.ChangePayPiecework("202404"));

            service.SavePayPiecework(3, 2024);
            // Without dates the calendar month is used: B0 drops out and B4 comes in, so 4 × 3 =
            // 12 again, ending on the month's last day.
            Assert.Equal(new object[] { 12m, new DateTime(2024, 3, 31) }, new[] { "PieceWages", "EndDate" }.Select(c => Payroll()[c]));
        }

        [Fact]
        public void PayrollChangesAddToTheTotalAndAnApprovedMonthIsNotGeneratedAgain()
        {
            PieceworkSetup();
            service.SavePayPiecework(3, 2024);
            int id = (int)Payroll()["PayrollID"];
            DataSet info = service.GetPayrollInfo("202403", staff);
            // Each of the two wages types counts the three pieces cast in the month.
            Assert.Equal(new object[] { 3L, 3L }, Col(info, "Quantity", 1));
            // All three administrative records are listed, whatever their audit status, in order
            // of date.
            Assert.Equal(new object[] { -5m, -7m, 10m }, Col(info, "Amount", 2));

            Assert.Equal(1, service.SavePayrollChange(Table("PayrollID,ChangeAmount,Remarks", new object[] { id, -3, "tools" })));
            service.SavePayPiecework(3, 2024);
            // The change is kept when the payroll is regenerated: 3 × 3 pieces + 2 quality + 10
            // admin - 3 = 18.
            Assert.Equal(-3m + 9 + 2 + 10, Payroll()["TotalWages"]);

            Assert.Equal(1, service.SavePayrollAuditStatus(Table("PayrollID,AuditStatus", new object[] { id, (int)AuditStatus.Approved })));
            // Once the month is approved, generating it again returns -1.
            Assert.Equal(-1, service.SavePayPiecework(3, 2024));
        }
    }
}
