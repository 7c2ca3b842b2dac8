/*
 * Exercises the TAT document service against a database. Each test creates its own account, keyed
 * by a random 12-character code, and a service bound to a user of that account, so rows from
 * separate tests never share an account. Helpers insert master rows, build single-table DataSets
 * for detail lines and reach service methods by name. This lets one theory drive five slip kinds
 * through add, update, detail edit, audit, stop and search. The other tests pin computed fines,
 * piece wages, manager members, strategy dates, status rules, account isolation and search
 * filters.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class TATModuleServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh code. It serves as
        /// account code, document code and search filter, and keeps one test's documents out of
        /// another's searches.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 12);
        private readonly int account;
        private readonly TATModuleService service;
        /// <summary>
        /// Fixed document date. The wage month, the strategy salary day and the search ranges are
        /// all worked out from this day.
        /// </summary>
        private static readonly DateTime May = new DateTime(2024, 5, 10);

        public TATModuleServiceTests()
        {
            // The account row carries the test's code, and its id scopes every master row and
            // document the test creates.
            account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'TAT')", code);
            // UserID 1 is the creator that the stopped-document checks expect to read back as
            // Administrator.
            service = PassedCheck.As(new TATModuleService(), new SUserInfo { AccountID = account, UserID = 1, UserCode = "admin" });
        }

        // 主数据（员工、工种、商品、工序、缺陷）一行，名称为 name
        private int Master(string master, string name)
        {
            // Staff lives in the HR table and every other master in a TP_MST_ table, with code and
            // name columns named after the master word. For example, Master("Jobs", "Caster")
            // inserts JobsCode and JobsName 'Caster' into TP_MST_Jobs.
            string table = master == "Staff" ? "TP_HR_Staff" : "TP_MST_" + master;
            return Id("insert into " + table + " (AccountID, " + master + "Code, " + master + "Name) values (?, ?, ?)", account, name, name);
        }

        // 一张表的 DataSet：columns 为列名，rows 为各行的值
        private static DataSet Set(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            // Columns added by name only are string columns, so values such as -120.5m reach the
            // service as text. Each row must list its values in column order.
            foreach (string column in columns)
                table.Columns.Add(column);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            DataSet ds = new DataSet();
            ds.Tables.Add(table);
            return ds;
        }

        private T Doc<T>(int id = 0) where T : TATDocumentEntity, new()
        {
            T doc = new T { DocumentCode = code, DocumentDate = May, Remarks = "new" };
            // The key property is found by swapping Entity for ID in the type name, e.g.
            // QualityEntity gets QualityID. An id of 0 gives a new document; any other id targets
            // an existing one.
            typeof(T).GetProperty(typeof(T).Name.Replace("Entity", "ID")).SetValue(doc, id);
            return doc;
        }

        private static DataRow Single(ServiceResultEntity result, int table = 0)
        {
            // Enumerable.Single throws unless the table holds exactly one row, so every caller
            // also asserts the row count.
            return result.Data.Tables[table].Rows.Cast<DataRow>().Single();
        }

        private object Call(string method, params object[] args)
        {
            // Looks the service method up by name at run time, so any exception the service throws
            // arrives wrapped in a TargetInvocationException.
            return typeof(TATModuleService).GetMethod(method).Invoke(service, args);
        }

        // 单据已终止，查询得到且建单人为 admin
        private void AssertStopped<T>(Func<T, ServiceResultEntity> search) where T : TATDocumentEntity, new()
        {
            // Status 2 is the stopped state. The code filter alone must find exactly the one
            // document this test made.
            DataRow row = Single(search(new T { DocumentCode = code }));
            Assert.Equal(2, Convert.ToInt32(row["DocumentStatus"]));
            Assert.Equal("Administrator", row["CreateUserName"]);
        }

        /// <summary>
        /// Each row names a slip kind, its detail read and edit methods, and the master its detail
        /// line points to. The add, update, audit, stop and search method names are built from the
        /// kind, e.g. AddDefectFine and StopDefectFine.
        /// </summary>
        [Theory]
        [InlineData("DefectFine", "GetDefectFineDetailById", "EditDefectFineDetail", "Defect")]
        [InlineData("BasicSalary", "GetBasicSalaryDetailById", "EditBasicSalaryDetail", "Jobs")]
        [InlineData("Quality", "GetQualityDetailById", "EditQualityDetail", "Goods")]
        [InlineData("Progress", "GetProgressDetailById", "EditProgressDetail", "Procedure")]
        [InlineData("Administration", "GetAdminDetailEntityById", "EditAdminDetail", "Staff")]
        public void SlipsGoThroughTheirLifecycle(string kind, string read, string edit, string master)
        {
            // The entity type is resolved in TATDocumentEntity's namespace, so Administration maps
            // to AdministrationEntity even though its read method is named differently.
            Type type = typeof(TATDocumentEntity).Assembly.GetType(typeof(TATDocumentEntity).Namespace + "." + kind + "Entity");
            TATDocumentEntity doc = (TATDocumentEntity)Activator.CreateInstance(type);
            doc.DocumentCode = code;
            doc.DocumentDate = May;
            int id = (int)((ServiceResultEntity)Call("Add" + kind, doc)).Result;
            // Putting the new id on the entity makes the later Update, Audit and Stop calls target
            // this slip.
            type.GetProperty(kind + "ID").SetValue(doc, id);
            doc.Remarks = "edited";
            Assert.Equal(1, ((ServiceResultEntity)Call("Update" + kind, doc)).Result);

            int reference = Master(master, "Ref" + code);
            // A Staff slip's line holds only the referenced staff, while other kinds pair a staff
            // named Zhang with the reference row. The negative amount checks that a sign survives
            // the round trip.
            DataSet rows = master == "Staff" ? Set(new[] { "StaffID", "Amount" }, new object[] { reference, -120.5m })
                : Set(new[] { "StaffID", master + "ID", "Amount" }, new object[] { Master("Staff", "Zhang"), reference, -120.5m });
            Assert.Equal(1, ((ServiceResultEntity)Call(edit, id, rows)).Result);
            // The read returns the head in table 0 and the lines in table 1, with the master's
            // name joined in by id.
            ServiceResultEntity slip = (ServiceResultEntity)Call(read, id);
            Assert.Equal("edited", Single(slip)["Remarks"]);
            DataRow line = Single(slip, 1);
            Assert.Equal("Ref" + code, line[master + "Name"]);
            Assert.Equal(-120.5m, line["Amount"]);

            // Stop follows Audit, the order every lifecycle test here uses before searching for
            // the stopped slip.
            Assert.Equal(ServiceResultStatus.Success, ((ServiceResultEntity)Call("Audit" + kind, doc)).Status);
            Assert.Equal(ServiceResultStatus.Success, ((ServiceResultEntity)Call("Stop" + kind, doc)).Status);
            TATDocumentEntity filter = (TATDocumentEntity)Activator.CreateInstance(type);
            filter.DocumentCode = code;
            DataRow found = Single((ServiceResultEntity)Call("Get" + kind, filter));
            Assert.Equal(2, Convert.ToInt32(found["DocumentStatus"]));
            Assert.Equal("Administrator", found["CreateUserName"]);
        }

        [Fact]
        public void AttendanceFinesFollowTheRulesOfEachJob()
        {
            int jobs = Master("Jobs", "Caster"), staff = Master("Staff", "Li");
            // Fine rules are set per job: 50 per absent day and 10 per late time.
            DataSet rules = Set(new[] { "JobsID", "AbsentFine", "LateFine" }, new object[] { jobs, 50, 10 });
            int id = (int)service.AddAttendance(Doc<AttendanceEntity>(), rules).Result;
            Assert.Equal("Caster", Single(service.GetAttendanceEntityById(id), 1)["JobsName"]);
            Assert.Equal(10m, Single(service.GetAttFinesRulesById(id, jobs))["LateFine"]);

            AttendanceDetailEntity key = new AttendanceDetailEntity { AttendanceID = id, JobsID = jobs };
            DataSet days = Set(new[] { "StaffID", "WorkDays", "AbsentDays", "LateTimes" }, new object[] { staff, 20, 2, 3 });
            // Detail lines are keyed by slip and job. The fine is 2 absent days × 50 + 3 late
            // times × 10 = 130.
            Assert.Equal(1, service.EditAttendanceDetail(key, days).Result);
            // A search by staff alone finds the line because that staff row belongs only to this
            // test.
            DataRow row = Single(service.GetAttendanceDetail(new AttendanceDetailEntity { StaffID = staff }));
            Assert.Equal("Li", row["StaffName"]);
            Assert.Equal(130m, row["FineAmount"]);

            // Raising the late fine to 20 and updating the slip recomputes the stored line: 2 × 50
            // + 3 × 20 = 160.
            rules.Tables[0].Rows[0]["LateFine"] = 20;
            Assert.Equal(ServiceResultStatus.Success, service.UpdateAttendance(Doc<AttendanceEntity>(id), rules).Status);
            Assert.Equal(160m, Single(service.GetAttendanceDetail(key))["FineAmount"]);
            service.AuditAttendance(Doc<AttendanceEntity>(id));
            service.StopAttendance(Doc<AttendanceEntity>(id));
            // GetAttendance is passed as a method group matching the search delegate.
            AssertStopped<AttendanceEntity>(service.GetAttendance);
        }

        [Fact]
        public void PieceRateWagesCountTheMonthsProductionOfTheCategorysProcedure()
        {
            int jobs = Master("Jobs", "Glazer"), procedure = Master("Procedure", "Glaze"), other = Master("Procedure", "Fire");
            // The production rows need a user of this account, and its code reuses the test's code
            // to stay unique.
            int goods = Master("Goods", "Basin"), user = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, ?, 'W', 'x')", account, code);
            // Four rows: two of the chosen procedure inside May, one of them in the last hour of
            // the month, one on the first of June, and one of another procedure. Only the first
            // two should count.
            foreach (object[] p in new[] { new object[] { procedure, "2024-05-01" }, new object[] { procedure, "2024-05-31 23:00" },
                new object[] { procedure, "2024-06-01" }, new object[] { other, "2024-05-02" } })
                DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, CreateTime) values (?, ?, ?, ?, ?, ?)",
                    account, code, goods, p[0], user, p[1]);
            // A fifth May row of the procedure has ValueFlag 0 and must also be left out.
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, CreateTime, ValueFlag) values (?, ?, ?, ?, ?, '2024-05-15', 0)",
                account, code, goods, procedure, user);

            // The wage slip maps the job to the procedure whose output it pays for.
            int id = (int)service.AddWages(Doc<WagesEntity>(), Set(new[] { "JobsID", "ProcedureID" }, new object[] { jobs, procedure })).Result;
            Assert.Equal("Glaze", Single(service.GetWagesDetailById(id), 1)["ProcedureName"]);
            Assert.Equal(1, service.EditWagesGoodsDetail(id, jobs, Set(new[] { "GoodsID", "UnitPrice" }, new object[] { goods, 2.5m })).Result);
            DataRow row = Single(service.GetWagesGoodsDetail(id, jobs));
            // The count comes back as a long: 2 rows, and a wage of 2 × 2.5 = 5.
            Assert.Equal(2L, row["ProductionNum"]);
            Assert.Equal(5m, Convert.ToDecimal(row["WagesAmount"]));

            // Saving the head again with the same job and procedure must neither duplicate nor
            // drop the goods line.
            Assert.Equal(ServiceResultStatus.Success, service.EditWages(Doc<WagesEntity>(id), Set(new[] { "JobsID", "ProcedureID" }, new object[] { jobs, procedure })).Status);
            Assert.Single(service.GetWagesGoodsDetail(id, jobs).Data.Tables[0].Rows);
            service.AuditWages(Doc<WagesEntity>(id));
            service.StopWages(Doc<WagesEntity>(id));
            AssertStopped<WagesEntity>(service.GetWages);
        }

        [Fact]
        public void ManagerBonusKeepsMembersOfTheManagersItKeeps()
        {
            int manager = Master("Staff", "Boss"), a = Master("Staff", "A"), b = Master("Staff", "B");
            int id = (int)service.AddManagerSalary(Doc<ManagerSalaryEntity>(), Set(new[] { "StaffID", "BonusAmount" }, new object[] { manager, 800 })).Result;
            // The manager row created by the slip gets its own ManagersID, and members hang from
            // it.
            int managers = Convert.ToInt32(Single(service.GetManagersById(id))["ManagersID"]);
            // EditMembers reports one affected row per member, two here, and GetMembers returns
            // them in insertion order.
            Assert.Equal(2, service.EditMembers(id, managers, Set(new[] { "StaffID" }, new object[] { a }, new object[] { b })).Result);
            Assert.Equal(new[] { "A", "B" }, service.GetMembers(managers).Data.Tables[0].Rows.Cast<DataRow>().Select(r => r["StaffName"]));

            // Feeding the slip's own manager rows back must keep the same ManagersID and its
            // members, with MemberNum counted as a long.
            DataSet kept = service.GetManagersById(id).Data;
            Assert.Equal(ServiceResultStatus.Success, service.EditManagerSalary(Doc<ManagerSalaryEntity>(id), kept).Status);
            DataRow row = Single(service.GetManagersById(id));
            Assert.Equal(managers, Convert.ToInt32(row["ManagersID"]));
            Assert.Equal(2L, row["MemberNum"]);
            Assert.Equal("Boss", row["StaffName"]);

            // Replacing the managers with staff A alone drops the old manager, and its members go
            // with it.
            service.EditManagerSalary(Doc<ManagerSalaryEntity>(id), Set(new[] { "StaffID" }, new object[] { a }));
            Assert.Empty(service.GetMembers(managers).Data.Tables[0].Rows);
            service.AuditManagerSalary(Doc<ManagerSalaryEntity>(id));
            service.StopManagerSalary(Doc<ManagerSalaryEntity>(id));
            AssertStopped<ManagerSalaryEntity>(service.GetManagerSalary);
        }

        [Fact]
        public void StrategiesInForceOnTheSalaryDate()
        {
            // Five strategies: open-ended, ending on the salary day, ending the day before,
            // starting the day after, and one switched off by ValueFlag 0.
            foreach (object[] s in new[] { new object[] { "open", "2024-01-01", null, 1 }, new object[] { "ends", "2024-03-01", "2024-05-10", 1 },
                new object[] { "expired", "2024-01-01", "2024-05-09", 1 }, new object[] { "future", "2024-05-11", null, 1 }, new object[] { "off", "2024-01-01", null, 0 } })
                DbHelper.ExecuteNonQuery("insert into TP_TAT_SalaryStrategy (AccountID, StrategyCode, StrategyName, BeginDate, EndDate, ValueFlag) values (?, ?, ?, ?, ?, ?)",
                    account, s[0], s[0], s[1], s[2], s[3]);
            // The salary moment is 15:30 on the document day. The strategy ending that day still
            // counts despite the time, so only 'ends' and 'open' remain, in that order.
            DataSet ds = service.GetAllUseStrategy(May.AddHours(15.5));
            Assert.Equal(new[] { "ends", "open" }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["StrategyCode"]));
        }

        [Fact]
        public void OnlyNewDocumentsChangeAndStoppedOnesStayStopped()
        {
            // Once audited, a Quality slip refuses a second audit, a head update and a detail
            // edit, each reporting NoResult. Stop works once, then also reports NoResult, and the
            // slip stays at status 2.
            int id = (int)service.AddQuality(Doc<QualityEntity>()).Result;
            QualityEntity doc = Doc<QualityEntity>(id);
            Assert.Equal(ServiceResultStatus.Success, service.AuditQuality(doc).Status);
            Assert.Equal(ServiceResultStatus.NoResult, service.AuditQuality(doc).Status);
            Assert.Equal(ServiceResultStatus.NoResult, service.UpdateQuality(doc).Status);
            Assert.Equal(ServiceResultStatus.NoResult, service.EditQualityDetail(id, Set(new[] { "StaffID" }, new object[] { 1 })).Status);
            Assert.Equal(ServiceResultStatus.Success, service.StopQuality(doc).Status);
            Assert.Equal(ServiceResultStatus.NoResult, service.StopQuality(doc).Status);
            Assert.Equal(2, Convert.ToInt32(Single(service.GetQualityDetailById(id))["DocumentStatus"]));
        }

        [Fact]
        public void DocumentsOfAnotherAccountAreUnexist()
        {
            // The slip is created under PassedCheck.Admin, whose account differs from this test's.
            TATModuleService admin = PassedCheck.As(new TATModuleService(), PassedCheck.Admin);
            int id = (int)admin.AddProgress(Doc<ProgressEntity>()).Result;
            Assert.Equal(ServiceResultStatus.Unexist, service.StopProgress(Doc<ProgressEntity>(id)).Status);
            // Null rows still yield Unexist rather than an error.
            Assert.Equal(ServiceResultStatus.Unexist, service.EditProgressDetail(id, null).Status);
            // Searches and reads return no rows for another account's slips rather than failing.
            Assert.Empty(service.GetProgress(Doc<ProgressEntity>(id)).Data.Tables[0].Rows);
            Assert.Empty(service.GetBasicSalaryDetailById((int)admin.AddBasicSalary(Doc<BasicSalaryEntity>()).Result).Data.Tables[0].Rows);
        }

        [Fact]
        public void SearchFiltersByStatusAndDateRange()
        {
            // The May slip stays new, while the slip dated a month later is audited.
            int may = (int)service.AddDefectFine(Doc<DefectFineEntity>()).Result;
            DefectFineEntity june = Doc<DefectFineEntity>();
            june.DocumentDate = May.AddMonths(1);
            int audited = (int)service.AddDefectFine(june).Result;
            service.AuditDefectFine(Doc<DefectFineEntity>(audited));

            Func<DefectFineEntity, object[]> ids = f => service.GetDefectFine(f).Data.Tables[0].Rows.Cast<DataRow>().Select(r => r["DefectFineID"]).ToArray();
            // The code alone matches both slips, expected with the audited, later slip first.
            Assert.Equal(new object[] { audited, may }, ids(new DefectFineEntity { DocumentCode = code }));
            // Status 0 selects only the new slip.
            Assert.Equal(new object[] { may }, ids(new DefectFineEntity { DocumentCode = code, DocumentStatus = 0 }));
            // A range from the day after the May slip to two months on keeps only the June slip.
            Assert.Equal(new object[] { audited }, ids(new DefectFineEntity { DocumentCode = code, DateBegin = May.AddDays(1), DateEnd = May.AddMonths(2) }));
        }
    }
}
