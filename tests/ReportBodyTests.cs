/*
 * Tests report-module queries directly against a fresh account that each test seeds in its
 * constructor. The account holds two goods, two procedures and one report procedure whose only
 * source is P1. Pass records a barcode reaching a procedure in two places: a production-data row
 * and the barcode's current work-in-process row. The in-stock and raw-material reports read that
 * second row. Se builds search entities for the single fixed day and report procedure rpt, while
 * R04 and Save go through the generic DoRequest path for manual input. Each test places rows
 * inside and outside the range and asserts which ones the report counts.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class ReportBodyTests
    {
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly ReportModuleService service;
        private readonly int goods, other, p1, p2, rpt;
        /// <summary>
        /// At 10:00, Day.AddHours(13) is 23:00 on the same date and still inside a one-day range,
        /// while AddDays(±1) falls outside it.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 5, 10, 0, 0);

        // 新账套：产品 A（编码 code+A）、B，工序 P1（报表工序 rpt 的来源）、P2
        public ReportBodyTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'RPT')", code);
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'Worker', 'x')", account) };
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'A')", account, code + "A");
            other = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'B')", account, code + "B");
            p1 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'Dry')", account);
            p2 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P2', 'Glaze')", account);
            rpt = Id("insert into TP_MST_RptProcedure (AccountID, RptProcedureCode, RptProcedureName) values (?, 'R', 'Dry')", account);
            DbHelper.ExecuteNonQuery("insert into TP_MST_RptSourceProcedure (RptProcedureID, ProcedureID) values (?, ?)", rpt, p1);
            // The service runs as the new account's user, so its queries look only at this test's
            // rows.
            service = PassedCheck.As(new ReportModuleService(), user);
        }

        // 条码过工序：生产数据一行，在产品停在这里
        private int Pass(string barcode, int procedure, DateTime time, int goodsID = 0, int type = 0)
        {
            // goodsID 0 means goods A. type fills ProductionType, and the refine test sets it to
            // 4.
            int id = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, CreateTime, ProductionType) values (?, ?, ?, ?, ?, ?, ?)",
                user.AccountID, code + barcode, goodsID == 0 ? goods : goodsID, procedure, user.UserID, time, type);
            // When the barcode already has a row under the table's unique key, the row is updated,
            // not added. A second Pass therefore moves the barcode to the new procedure, and only
            // its latest position remains.
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID) values (?, ?, ?, ?, ?) " +
                "on duplicate key update ProcedureID = values(ProcedureID), ProductionDataID = values(ProductionDataID)",
                user.AccountID, code + barcode, goodsID == 0 ? goods : goodsID, procedure, id);
            return id;
        }

        private T Se<T>() where T : RPTSearchEntity, new()
        {
            // BeginDate and EndDate are both Day.Date, so every report built from Se covers one
            // day.
            return new T { BeginDate = Day.Date, EndDate = Day.Date, RptProcedureID = rpt };
        }

        private ClientRequestEntity R04(string name, object rptDate = null)
        {
            // DoRequest is given the namespace and name of the operation instead of a typed
            // method.
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = "R04", Name = name };
            cre.Properties["BeginDate"] = Day.Date;
            cre.Properties["EndDate"] = Day.Date;
            // A null rptDate falls back to Day.Date. Save passes a string in one test to check
            // that this form is accepted too.
            cre.Properties["RptDate"] = rptDate ?? Day.Date;
            return cre;
        }

        // 04011201 保存：每对 (GoodsID, InputNum)
        private object Save(object rptDate, params int[] pairs)
        {
            ClientRequestEntity save = R04("R04011201Save", rptDate);
            save.Data = new DataSet();
            DataTable t = save.Data.Tables.Add();
            // The columns are untyped, so the values reach the service as strings.
            t.Columns.Add("GoodsID");
            t.Columns.Add("InputNum");
            t.Columns.Add("Remarks");
            for (int i = 0; i < pairs.Length; i += 2)
                t.Rows.Add(pairs[i], pairs[i + 1], "counted");
            return service.DoRequest(save).Result;
        }

        [Fact]
        public void PreTreatmentAndBodyReportsCountTheSourceProceduresInTheDateRange()
        {
            Pass("1", p1, Day);
            Pass("2", p1, Day.AddHours(13));
            Pass("3", p1, Day.AddDays(1));   // 区间外
            Pass("4", p2, Day);              // 不是来源工序

            DataRow row = service.GetRPT040105SData(Se<RPT040105_SE>()).Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(code + "A", row["GoodsCode"]);
            Assert.Equal("w1", row["UserCode"]);
            // Barcodes 1 (10:00) and 2 (23:00) count. Barcode 3 is a day later, and barcode 4 is
            // at P2, which is not a source. The count comes back as a long.
            Assert.Equal(2L, row["ProductionNum"]);

            Assert.Equal(1, Save(Day.Date, goods, 7));
            Assert.Equal(7, service.DoRequest(R04("R04011201Load")).Data.Tables[0].Rows[0]["InputNum"]);

            ClientRequestEntity report = R04("R040112");
            report.Properties["RptProcedureID"] = rpt;
            DataSet ds = service.DoRequest(report).Data;
            Assert.Equal(2L, ds.Tables[0].Rows[0]["ProductionNum"]);
            // The report carries the saved input in a table named "Input" as a decimal. The Load
            // call above returns it as an int.
            Assert.Equal(7m, ds.Tables["Input"].Rows[0]["InputNum"]);
        }

        [Fact]
        public void DryingKilnReportsSumPerDayAndListTheBodies()
        {
            Pass("1", p1, Day);
            Pass("2", p1, Day, other);
            Pass("3", p1, Day.AddDays(-1));  // 区间外
            RPT030101_SE se = Se<RPT030101_SE>();
            se.GoodsCode = code + "A";

            DataRow row = service.GetRPT030101SData(se).Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(Day.Date, row["RptDate"]);
            // The GoodsCode filter keeps goods A on the day. Barcode 2 is goods B and barcode 3 is
            // a day earlier, which leaves 1.
            Assert.Equal(1L, row["ProductionNum"]);
            Assert.Equal(code + "1", service.GetRPT030101IData(se).Data.Tables[0].Rows.Cast<DataRow>().Single()["BarCode"]);
            // Without a goods filter, the rows summed over A and B give 2, and the earlier day
            // stays out.
            Assert.Equal(2L, service.GetRPT030106Data(Se<RPT030106_SE>()).Data.Tables[0].Rows.Cast<DataRow>().Sum(r => (long)r["ProductionNum"]));
        }

        [Fact]
        public void InStockCountsOnlyBodiesStillAtTheSourceProcedure()
        {
            Pass("1", p1, Day);
            Pass("2", p1, Day);
            // This pass moves barcode 2's work-in-process row to P2, so only barcode 1 is still at
            // P1.
            Pass("2", p2, Day.AddHours(1));  // 已流转到下一工序

            DataRow row = service.GetRPT030107SData(Se<RPT030107_SE>()).Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal("P1", row["ProcedureCode"]);
            Assert.Equal(1L, row["ProductionNum"]);
        }

        [Fact]
        public void RawMaterialWithoutProductionLogIsCountedFromWorkInProcess()
        {
            Pass("1", p1, Day);
            Pass("2", p2, Day);              // 在来源工序上没有生产数据
            // This work-in-process row has no procedure and no production data, only a CreateTime
            // on Day.
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, CreateTime) values (?, ?, ?, ?)",
                user.AccountID, code + "3", goods, Day);

            DataRow row = service.GetRPT040106SData(Se<RPT040106_SE>()).Data.Tables[0].Rows.Cast<DataRow>().Single();
            // The expected 2 matches barcode 1 and the bare barcode 3. Barcode 2, whose rows name
            // only P2, stays out.
            Assert.Equal(2L, row["ProductionNum"]);
        }

        [Fact]
        public void RefineReportTakesOnlyRefineRows()
        {
            // Only this row has ProductionType 4, so the count is 1 even though both barcodes
            // passed P1.
            Pass("1", p1, Day, type: 4);
            Pass("2", p1, Day);

            Assert.Equal(1L, service.GetRPT040110SData(Se<RPT040110_SE>()).Data.Tables[0].Rows[0]["ProductionNum"]);
        }

        [Fact]
        public void SaveReplacesTheDayAndSkipsGoodsOfAnotherAccount()
        {
            // The foreign goods belong to account 1, not to this test's account.
            int foreign = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (1, ?, 'F')", code + "F");
            Save(Day.Date, goods, 3);

            // Saving the same day again, with the date as a "yyyy-MM-dd" string, returns 1. Goods
            // A from the first save is gone and the foreign goods are skipped, so only B remains.
            Assert.Equal(1, Save(Day.Date.ToString("yyyy-MM-dd"), other, 5, foreign, 9));
            DataRow row = service.DoRequest(R04("R04011201Load")).Data.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(code + "B", row["GoodsCode"]);
        }
    }
}
