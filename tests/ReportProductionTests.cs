/*
 * Tests production, forming, digital and storage reports of ReportModuleService over one fixed day
 * D. The constructor gives each test a new account with users w1 and w2, one goods, procedures P1
 * and P2, and a report procedure R1 whose only source is P1. It then records passes through Pass.
 * Pass keeps TP_PM_InProduction at each barcode's latest pass, which the storage report reads.
 * Mould adds a mould on the grouting line with a daily record; it is called inside the tests that
 * need it, before the mould and grouting reports run.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class ReportProductionTests
    {
        /// <summary>
        /// A day with no time part, so AddHours places every pass inside D and a BeginDate =
        /// EndDate = D filter covers them.
        /// </summary>
        private static readonly DateTime D = new DateTime(2026, 3, 2);
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly ReportModuleService service;
        /// <summary>
        /// rpt is report procedure R1, and line is grouting line L1 of the account.
        /// </summary>
        private readonly int goods, p1, p2, rpt, line;

        // 账套、w1/w2、产品、工序 P1/P2、报表工序（来源 P1）、成型线一个模位；
        // D 日：B1 过 P1(w1 8:00)，B2 过 P1(w2 9:00)，B3 过 P1(w1 7:00) 再过 P2(w1 9:30)；B4 于 D-5 过 P1
        public ReportProductionTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'R')", code);
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'A', 'x')", account) };
            int w2 = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w2', 'B', 'x')", account);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'G')", account, code);
            p1 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'Press')", account);
            p2 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P2', 'Print')", account);
            rpt = Id("insert into TP_MST_RptProcedure (AccountID, RptProcedureCode, RptProcedureName) values (?, 'R1', 'R')", account);
            DbHelper.ExecuteNonQuery("insert into TP_MST_RptSourceProcedure (RptProcedureID, ProcedureID) values (?, ?)", rpt, p1);
            line = Id("insert into TP_PC_GroutingLine (AccountID, GroutingLineCode, GroutingLineName) values (?, 'L1', 'Line')", account);
            Pass("B1", p1, user.UserID, D.AddHours(8));
            Pass("B2", p1, w2, D.AddHours(9));
            // B3 passes P1 at 7:00, before its P2 pass at 9:30. Its in-production row therefore
            // ends at P2, which the storage test relies on.
            Pass("B3", p1, user.UserID, D.AddHours(7));
            Pass("B3", p2, user.UserID, D.AddHours(9.5));
            Pass("B4", p1, user.UserID, D.AddDays(-5));
            service = PassedCheck.As(new ReportModuleService(), user);
        }

        /// <summary>
        /// Barcodes get the code prefix so they are unique to this test. The production row takes
        /// the given time. The in-production insert updates the existing row on a duplicate key, so
        /// a second pass of the same barcode replaces ProcedureID and ProductionDataID instead of
        /// adding a row.
        /// </summary>
        private void Pass(string barcode, int procedure, int userID, DateTime time)
        {
            int id = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, CreateTime) values (?, ?, ?, ?, ?, ?)",
                user.AccountID, code + barcode, goods, procedure, userID, time);
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID) values (?, ?, ?, ?, ?) " +
                "on duplicate key update ProcedureID = values(ProcedureID), ProductionDataID = values(ProductionDataID)", user.AccountID, code + barcode, goods, procedure, id);
        }

        // 模具 M 上了线的模位（配模历史一段），日报两件：一件用 M 注浆，一件用别的模具且未注浆
        private void Mould()
        {
            int mould = Id("insert into TP_PC_Mould (AccountID, MouldCode, MouldBarcode, GoodsID) values (?, ?, ?, ?)", user.AccountID, code + "M", code + "MB", goods);
            // Mould position A1 on the line holds mould M with GroutingCount 12, which the line
            // report is expected to return.
            int detail = Id("insert into TP_PC_GroutingLineDetail (GroutingLineID, GroutingMouldCode, MouldID, MouldCode, GoodsID, GroutingCount) values (?, 'A1', ?, ?, ?, 12)",
                line, mould, code + "M", goods);
            // The mould history starts at D.
            DbHelper.ExecuteNonQuery("insert into TP_PC_GMouldHistory (GroutingLineID, GroutingLineDetailID, MouldID, MouldCode, GoodsID, BeginTime) values (?, ?, ?, ?, ?, ?)",
                line, detail, mould, code + "M", goods, D);
            int daily = Id("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate) values (?, ?, ?)", user.AccountID, line, D);
            // Two daily details: barcode B1 grouted with M (flag "1"), and an "other" mould with
            // no barcode and flag "0".
            DbHelper.ExecuteNonQuery("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, GroutingLineDetailID, MouldCode, GoodsID, BarCode, GroutingFlag) " +
                "values (?, ?, ?, ?, ?, '1'), (?, ?, 'other', ?, null, '0')", daily, detail, code + "M", goods, code + "B1", daily, detail, goods);
        }

        /// <summary>
        /// pairs alternates names and values, with names at even positions.
        /// </summary>
        private ServiceResultEntity Request(string ns, string name, params object[] pairs)
        {
            var cre = new ClientRequestEntity { NameSpace = ns, Name = name };
            for (int i = 0; i < pairs.Length; i += 2)
                cre.Properties[(string)pairs[i]] = pairs[i + 1];
            return service.DoRequest(cre);
        }

        [Fact]
        public void SourceReportsCountReceivingAndTrackTheMould()
        {
            // R1's source is P1, and on D three barcodes pass P1 (B1, B2, B3). B4 is five days
            // back and B3's P2 pass is not a source, giving 3.
            DataTable t = service.GetRPT020101SData(new RPT020101_SE { BeginDate = D, EndDate = D, RptProcedureID = rpt }).Data.Tables[0];
            Assert.Equal(3L, t.Rows.Cast<DataRow>().Single()["ProductionNum"]);

            Mould();
            // Looked up by the mould barcode. Table 0 is the mould, table 1 its one position A1,
            // and table 2 the single grouted barcode, B1; the ungrouted "other" row is not
            // expected there.
            DataSet ds = Request("R02", "R020105", "MouldBarcode", code + "MB").Data;
            Assert.Equal(code + "M", ds.Tables[0].Rows[0]["MouldCode"]);
            Assert.Equal("A1", ds.Tables[1].Rows.Cast<DataRow>().Single()["GroutingMouldCode"]);
            Assert.Equal(code + "B1", ds.Tables[2].Rows.Cast<DataRow>().Single()["BarCode"]);
        }

        [Fact]
        public void PressReportsGiveOutputAndRunningTime()
        {
            // The same three P1 passes on D give 3.
            Assert.Equal(3L, service.GetRPT010105SData(new RPT010105_SE { BeginDate = D, EndDate = D, RptProcedureID = rpt }).Data.Tables[0].Rows[0]["ProductionNum"]);
            DataRow run = service.GetRPT010102SData(new RPT010102_SE { BeginDate = D, EndDate = D }).Data.Tables[0].Select("ProcedureCode = 'P1'").Single();
            // P1's passes on D span from 7:00 (B3) to 9:00 (B2), which is the 120 minutes the
            // assertion expects.
            Assert.Equal(120L, Convert.ToInt64(run["RunMinutes"]));
            DataTable sum = service.GetRPT080102SData(new RPT080102_SE { GoodsCode = code }).Data.Tables[0];
            // With no date filter, all four P1 passes count, B4 included.
            Assert.Equal(4L, sum.Select("ProcedureCode = 'P1'").Single()["ProductionNum"]);
        }

        [Fact]
        public void FormingReportsCountPerWorkerAndGroutingPerLine()
        {
            // Only w1's P1 passes count: B1 at 8:00 and B3 at 7:00; B2 was passed by w2.
            DataTable t = service.GetRPT010201SData(new RPT010201_SE { BeginDate = D, EndDate = D, RptProcedureID = rpt, UserCode = "w1" }).Data.Tables[0];
            Assert.Equal(2L, t.Rows.Cast<DataRow>().Single()["ProductionNum"]);

            Mould();
            // One mould on the line, GroutingCount 12, and one grouted daily detail; the flag "0"
            // row is not counted.
            DataRow l = service.GetRPT010104SData(new GroutingLineEntity { GroutingLineID = line }).Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(1L, l["MouldNum"]);
            Assert.Equal(12m, Convert.ToDecimal(l["GroutingCount"]));
            Assert.Equal(1L, l["GroutingNum"]);
        }

        [Fact]
        public void DigitalReportsAndTheStoredValues()
        {
            // ProcedureIDs is passed as text. P2 on D has only B3's pass.
            DataTable t = service.GetRPT010401SData(new RPT010401_SE { ProcedureIDs = p2.ToString(), BeginDate = D, EndDate = D }).Data.Tables[0];
            Assert.Equal(1L, t.Rows.Cast<DataRow>().Single()["ProductionNum"]);

            // Stores item INK for D twice, first 5 and then 7, and each call is expected to report
            // Result 1. The read afterwards expects a single row holding 7, so a second set for
            // the same date and item replaces the first.
            foreach (int v in new[] { 5, 7 })
            {
                var data = new DataTable();
                data.Columns.Add("RptDate", typeof(DateTime));
                data.Columns.Add("ItemCode");
                data.Columns.Add("ItemValue", typeof(decimal));
                data.Rows.Add(D, "INK", v);
                var ds = new DataSet();
                ds.Tables.Add(data);
                Assert.Equal(1, service.DoRequest(new ClientRequestEntity { NameSpace = "R01", Name = "R01040501Set", Data = ds }).Result);
            }
            Assert.Equal(7m, Request("R01", "R01040501Get", "BeginDate", D, "EndDate", D).Data.Tables[0].Rows.Cast<DataRow>().Single()["ItemValue"]);
            // Table 0 gives R1's count of 3, and table 1 the stored value 7.
            DataSet r = Request("R01", "R010405", "BeginDate", D, "EndDate", D, "RptProcedureID", rpt).Data;
            Assert.Equal(3L, r.Tables[0].Rows[0]["ProductionNum"]);
            Assert.Equal(7m, r.Tables[1].Rows[0]["ItemValue"]);
        }

        [Fact]
        public void StorageReportListsOnlyBarcodesStillAtTheProcedure()
        {
            DataTable t = service.GetRPT010103SData(new RPT010103_SE { BeginDate = D, EndDate = D, RptProcedureID = rpt }).Data.Tables[0];
            // Only B1 and B2 still sit at P1 within D, in that order. B3 moved on to P2, and B4's
            // pass lies five days before D.
            Assert.Equal(new[] { code + "B1", code + "B2" }, t.Rows.Cast<DataRow>().Select(r => (string)r["BarCode"]));
        }

        [Fact]
        public void UnknownMouldIsUnexist()
        {
            // Even with a mould present, an unknown barcode and a missing MouldBarcode both give
            // the Unexist status.
            Mould();
            Assert.Equal(Constant.ServiceResultStatus.Unexist, Request("R02", "R020105", "MouldBarcode", code + "XX").Status);
            Assert.Equal(Constant.ServiceResultStatus.Unexist, Request("R02", "R020105").Status);
        }
    }
}
