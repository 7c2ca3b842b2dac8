/*
 * Exercises report queries of ReportModuleService and ReportModuleLogic against a real database.
 * Each test inserts its own rows through Id and DbHelper, then calls a report and asserts on
 * counts or codes in the returned tables. The constructor builds a fresh account with user w1, two
 * goods and two procedures, and binds the service to that user through PassedCheck.As, so reports
 * read only this account's rows. Semi and Finished write semi-check and finished-product rows for
 * the account. Request turns name/value pairs into a ClientRequestEntity for DoRequest, and Row
 * insists on exactly one result row.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.ReportModuleLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class ReportFinishedTests
    {
        /// <summary>
        /// Ten hex characters from a new Guid, used as both the account code and the goods code. A
        /// report filtered by GoodsCode = code therefore sees only this test's goods, while the
        /// second goods gets code + "o". xUnit builds a new instance per test, so each test gets
        /// its own code and account.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly ReportModuleService service;
        /// <summary>
        /// goods and other are the account's two goods. p1 is the procedure that semi-check defects
        /// are charged to, and p2 is the procedure under which finished products are recorded.
        /// </summary>
        private readonly int goods, other, p1, p2;

        public ReportFinishedTests()
        {
            // The value Id returns is used as the account key for every later row, so all data
            // below belongs to this account only.
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'R')", code);
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'Worker', 'x')", account) };
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'G')", account, code);
            other = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'O')", account, code + "o");
            p1 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'F')", account);
            p2 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P2', 'G')", account);
            // Built last, once the account and user ids exist, because the service acts for this
            // user.
            service = PassedCheck.As(new ReportModuleService(), user);
        }

        /// <summary>
        /// Inserts one semi-check of goods by the user at the given time, then one defect row per
        /// entry in defects, each charged to p1 and the user. An empty defects list leaves a check
        /// with no defect rows, which is how the pass case below is written.
        /// </summary>
        private void Semi(string barcode, int value, DateTime time, params int[] defects)
        {
            int id = Id("insert into TP_PM_SemiCheck (AccountID, BarCode, GoodsID, SemiCheckValue, CreateUserID, CreateTime) values (?, ?, ?, ?, ?, ?)",
                user.AccountID, barcode, goods, value, user.UserID, time);
            foreach (int d in defects)
                DbHelper.ExecuteNonQuery("insert into TP_PM_SemiCheckDefect (SemiCheckID, SemiCheckDefectID, DefectProcedureID, DefectUserID) values (?, ?, ?, ?)",
                    id, d, p1, user.UserID);
        }

        /// <summary>
        /// Records a production row at p2 and a finished-product row pointing to it. A null
        /// handover stores flag 0 with a null time; any other value stores flag 1 with that time.
        /// </summary>
        private void Finished(string barcode, int goodsID, DateTime? handover)
        {
            int pd = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID) values (?, ?, ?, ?, ?)", user.AccountID, barcode, goodsID, p2, user.UserID);
            Id("insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID, ProductionDataID, HandoverFlag, HandoverTime) values (?, ?, ?, ?, ?, ?)",
                user.AccountID, barcode, goodsID, pd, handover == null ? 0 : 1, handover);
        }

        /// <summary>
        /// properties alternates names and values: ("BeginDate", today, "GoodsCode", code) sets two
        /// entries of Properties. Names must be strings at even positions.
        /// </summary>
        private ServiceResultEntity Request(string ns, string name, params object[] properties)
        {
            var cre = new ClientRequestEntity { NameSpace = ns, Name = name };
            for (int i = 0; i < properties.Length; i += 2)
                cre.Properties[(string)properties[i]] = properties[i + 1];
            return service.DoRequest(cre);
        }

        /// <summary>
        /// Single throws unless the first table has exactly one row, so every use also asserts that
        /// the report returned one row.
        /// </summary>
        private static DataRow Row(ServiceResultEntity result) => result.Data.Tables[0].Rows.Cast<DataRow>().Single();

        [Fact]
        public void SemiCheckReportsCountChecksPassesAndDefects()
        {
            // Two defect kinds for the account, D1 and D2.
            int d1 = Id("insert into TP_MST_SemiCheckDefect (AccountID, DefectCode, DefectName) values (?, 'D1', 'Crack')", user.AccountID);
            int d2 = Id("insert into TP_MST_SemiCheckDefect (AccountID, DefectCode, DefectName) values (?, 'D2', 'Spot')", user.AccountID);
            // Check a passes today with no defect, b fails today with D1 and D2, and c fails five
            // days ago with D1.
            Semi(code + "a", 1, DateTime.Now);
            Semi(code + "b", 2, DateTime.Now, d1, d2);
            Semi(code + "c", 2, DateTime.Today.AddDays(-5), d1);

            // From today on: a and b are checks (2), a passes (1), and b carries two defect rows
            // (2); c falls before StartTime.
            DataRow day = Row(service.GetRPT030110Data(new SemiCheckEntity { StartTime = DateTime.Today }));
            Assert.Equal(new object[] { 2L, 1L, 2L }, new[] { day["CheckNum"], day["PassNum"], day["DefectNum"] });
            // With no time filter, D1 is counted on both b and c, giving 2.
            Assert.Equal(2L, service.GetRPT080107IData(new SemiCheckEntity()).Data.Tables[0].Select("DefectCode = 'D1'").Single()["DefectNum"]);
            // From today on, D2 appears only on b, giving 1.
            Assert.Equal(1L, Row(service.GetRPT080108IData(new SemiCheckEntity { StartTime = DateTime.Today, SemiCheckDefectID = d2 }))["DefectNum"]);
            // Today's range with this goods code covers checks a and b.
            var se = new RPT080103_SE { BeginDate = DateTime.Today, EndDate = DateTime.Today, GoodsCode = code };
            Assert.Equal(2L, Row(service.GetRPT080103SData(se))["CheckNum"]);
            // Every check was made by w1, so the per-user report has one row.
            Assert.Equal("w1", Row(service.GetRPT080104SData(se))["UserCode"]);
        }

        [Fact]
        public void FinishedAndHandoverReportsFollowTheirDates()
        {
            // Four finished products: 1 handed over now, 2 not handed over, 3 handed over three
            // days ago, and 4 of the other goods handed over now.
            Finished(code + "1", goods, DateTime.Now);
            Finished(code + "2", goods, null);
            Finished(code + "3", goods, DateTime.Today.AddDays(-3));
            Finished(code + "4", other, DateTime.Now);

            var se = new SearchFinishedProductEntity { BeginDate = DateTime.Today, EndDate = DateTime.Today, GoodsCode = code };
            // The test expects 1 for today and this goods code, which matches only barcode 1:
            // barcode 2 has no handover and barcode 3 was handed over days ago.
            Assert.Equal(1L, Row(service.GetRPT0030112SData(se))["FinishedNum"]);
            // Only BeginDate and GoodsCode are sent as Properties.
            DataRow made = Row(Request("R03", "R030113", "BeginDate", DateTime.Today, "GoodsCode", code));
            // Expects three made (rows 1, 2, 3 of this goods) and two handed over (1 and 3,
            // whatever their handover day). FinishedNum comes back as long and HandoverNum as
            // decimal.
            Assert.Equal(new object[] { 3L, 2m }, new[] { made["FinishedNum"], made["HandoverNum"] });
            // No date is given, and all three rows of this goods count.
            Assert.Equal(3L, Row(Request("R03", "R030116User", "GoodsCode", code))["FinishedNum"]);
            // This request carries its filter as JSON in Request instead of Properties. code + "o"
            // is the other goods, which has one finished product.
            var total = service.DoRequest(new ClientRequestEntity { NameSpace = "F_RPT_030117", Name = "GetSearchTotalData", Request = "{\"GoodsCode\":\"" + code + "o\"}" });
            Assert.Equal(1L, Row(total)["FinishedNum"]);
            // With no filter, the detail is expected to hold exactly the four rows inserted above.
            Assert.Equal(4, service.DoRequest(new ClientRequestEntity { NameSpace = "F_RPT_030117", Name = "GetSearchDetailData" }).Data.Tables[0].Rows.Count);
        }

        [Fact]
        public void ScannerHandoverCountIsPerGoodsAndNoResultOnAnEmptyDay()
        {
            // Two handovers today for goods and one for other.
            Finished(code + "1", goods, DateTime.Now);
            Finished(code + "2", goods, DateTime.Now);
            Finished(code + "3", other, DateTime.Now);

            // Filtered by code, only the two rows of goods count.
            Assert.Equal(2L, Row(ReportModuleLogic.GetRPT0030112NPDAData(DateTime.Today, code, user))["FinishedNum"]);
            // With no goods filter, one row per goods is expected: goods and other.
            Assert.Equal(2, ReportModuleLogic.GetRPT0030112NPDAData(DateTime.Today, null, user).Data.Tables[0].Rows.Count);
            // Yesterday has no handover, and the result is the NoResult status rather than an
            // empty table.
            Assert.Equal(Constant.ServiceResultStatus.NoResult, ReportModuleLogic.GetRPT0030112NPDAData(DateTime.Today.AddDays(-1), null, user).Status);
        }

        [Fact]
        public void FinishedSumAndDetailTakeTheHandoverFlag()
        {
            // One product handed over, one not.
            Finished(code + "1", goods, DateTime.Now);
            Finished(code + "2", goods, null);

            // With no flag, both count.
            Assert.Equal(2L, Row(Request("R03", "R030115S"))["FinishedNum"]);
            // The flag sent as the string "0" selects only the product not handed over.
            Assert.Equal(1L, Row(Request("R03", "R030115S", "HandoverFlag", "0"))["FinishedNum"]);
            // Here the flag is the integer 0, and the detail still returns barcode 2. The flag is
            // accepted as text or as a number.
            Assert.Equal(code + "2", Row(Request("R03", "R030115D", "HandoverFlag", 0))["BarCode"]);
        }

        [Fact]
        public void KilnCarLoadsAndDailyTemperatures()
        {
            // Kiln K1 with two cars: C1 gets the in-production barcodes x and y, and C2 stays
            // empty.
            int kiln = Id("insert into TP_MST_Kiln (AccountID, KilnCode, KilnName) values (?, 'K1', 'Kiln')", user.AccountID);
            int car = Id("insert into TP_MST_KilnCar (AccountID, KilnID, KilnCarCode, KilnCarName) values (?, ?, 'C1', 'Car')", user.AccountID, kiln);
            Id("insert into TP_MST_KilnCar (AccountID, KilnID, KilnCarCode, KilnCarName) values (?, ?, 'C2', 'Empty')", user.AccountID, kiln);
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, KilnCarID) values (?, 'x', ?, ?), (?, 'y', ?, ?)", user.AccountID, goods, car, user.AccountID, goods, car);
            int meter = Id("insert into TP_MST_Thermometer (AccountID, ThermometerCode, ThermometerName, KilnID) values (?, 'T1', 'Top', ?)", user.AccountID, kiln);
            // The derived table gives pairs of day offset d and reading c: 800 and 900 now, and
            // 100 one day back, all for thermometer T1 of K1.
            DbHelper.ExecuteNonQuery("insert into TP_PM_CelsiusRecord (AccountID, RecordTime, ThermometerID, Celsius) select ?, now() - interval d day, ?, c " +
                "from (select 0 d, 800 c union all select 0, 900 union all select 1, 100) t", user.AccountID, meter);

            Assert.Equal("K1", Row(service.GetKilnData(1))["KilnCode"]);
            // Both cars of the account are listed.
            Assert.Equal(2, service.GetAllKilnCarInfo().Data.Tables[0].Rows.Count);
            DataTable status = service.GetKilnCarStatusByCode("K1", null).Data.Tables[0];
            // Flattens each car's row into (GoodsNum, KilnCarStatus): C1 gives 2 and 1, C2 gives 0
            // and 0. The expected sequence assumes C1's row comes first.
            Assert.Equal(new[] { 2, 1, 0, 0 }, status.Rows.Cast<DataRow>().SelectMany(r => new[] { Convert.ToInt32(r["GoodsNum"]), Convert.ToInt32(r["KilnCarStatus"]) }));
            // The detail of C1 lists its two barcodes.
            Assert.Equal(2, service.GetKilnCarStatusDetailByCode("C1").Data.Tables[0].Rows.Count);
            // Today's readings average (800 + 900) / 2 = 850; yesterday's 100 lies before
            // RecordTimeStart.
            Assert.Equal(850m, Row(service.GetRPT080106IData(new CelsiusRecordEntity { KilnID = kiln, RecordTimeStart = DateTime.Today }))["AvgCelsius"]);
        }

        [Fact]
        public void SetUpLookUps()
        {
            // Report procedure R1 with p2 as its one source.
            int rpt = Id("insert into TP_MST_RptProcedure (AccountID, RptProcedureCode, RptProcedureName) values (?, 'R1', 'Out')", user.AccountID);
            DbHelper.ExecuteNonQuery("insert into TP_MST_RptSourceProcedure (RptProcedureID, ProcedureID) values (?, ?)", rpt, p2);
            int line = Id("insert into TP_PC_ProductionLine (AccountID, ProductionLineCode, ProductionLineName) values (?, 'L1', 'Line')", user.AccountID);
            // Puts p1 on production line L1 so the line's procedure list returns it.
            DbHelper.ExecuteNonQuery("update TP_MST_Procedure set ProductionLineID = ? where ProcedureID = ?", line, p1);
            DbHelper.ExecuteNonQuery("insert into TP_MST_DataDictionary (AccountID, DictionaryType, DictionaryValue) values (?, 'TColor', 'Red')", user.AccountID);

            Assert.Equal(rpt, Row(service.GetRptProcedureModule())["RptProcedureID"]);
            Assert.Equal(p2, Row(service.GetRptSourceProcedureModule(rpt))["ProcedureID"]);
            Assert.Equal(p1, Row(service.GetRptProductionLineProcedures(line))["ProcedureID"]);
            // The dictionary row is read back by its type TColor.
            Assert.Equal("Red", Row(service.GetRptDictionaryData(1, "TColor"))["DictionaryValue"]);
        }

        [Fact]
        public void TracingListsEveryRowOfTheBarcodeInOrder()
        {
            // Two production rows for barcode code: p2 now with ValueFlag 0, and p1 an hour
            // earlier with ValueFlag 1.
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, ValueFlag, CreateTime) values " +
                "(?, ?, ?, ?, ?, 0, now()), (?, ?, ?, ?, ?, 1, now() - interval 1 hour)", user.AccountID, code, goods, p2, user.UserID, user.AccountID, code, goods, p1, user.UserID);
            // A finished product on another barcode, code + "z", which is not the traced barcode.
            Finished(code + "z", goods, null);

            DataSet trace = service.GetSearchGoodsFollowingDetailModule(new SearchGoodsFollowingEntity { BarCode = code });
            // Table 1 lists procedures by time, P1 before P2 even though P1 was inserted second,
            // and it includes the ValueFlag 0 row.
            Assert.Equal(new object[] { "P1", "P2" }, trace.Tables[1].Rows.Cast<DataRow>().Select(r => r["ProcedureCode"]));
            // Table 5 is expected to be empty for this barcode.
            Assert.Empty(trace.Tables[5].Rows);
            // GetProductionData expects a single row for the barcode, while the trace above listed
            // two.
            Assert.Single(service.GetProductionData(new SearchProductionDataEntity { BarCode = code }).Rows);
        }
    }
}
