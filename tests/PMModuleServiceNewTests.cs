/*
 * Tests PMModuleServiceNew through its direct screen methods and through HandleRequest, which
 * dispatches on a namespace and name with key/value properties and an optional data table. Each
 * instance creates an account, a service user with id 1, goods whose PlatelitNum is 8, and a
 * grouting line with one position M1. Piece makes a grouted or ungrouted piece with its own daily
 * header. Wip puts a barcode into production at an optional procedure. Do builds and sends a
 * request. The tests cover glass plates, parts grouting, barcode relabelling, green-body
 * stocktakes, scrapping with audit, suspending pieces and QA spot checks.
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
    public class PMModuleServiceNewTests
    {
        private readonly PMModuleServiceNew service;
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly int account, goods, line, position;

        public PMModuleServiceNewTests()
        {
            account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PM')", code);
            service = PassedCheck.As(new PMModuleServiceNew(), new SUserInfo { AccountID = account, UserID = 1, UserCode = "admin" });
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName, PlatelitNum) values (?, ?, 'Basin', 8)", account, code);
            line = Id("insert into TP_PC_GroutingLine (AccountID, GroutingLineCode, GroutingLineName) values (?, 'L1', 'Line')", account);
            position = Id("insert into TP_PC_GroutingLineDetail (GroutingLineID, GroutingMouldCode, GoodsID) values (?, 'M1', ?)", line, goods);
        }

        private int Piece(string barcode, string grouted = "1")
        {
            // The header date is the database's current date. Each call adds its own header.
            int daily = Id("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate) values (?, ?, curdate())", account, line);
            // GroutingFlag defaults to "1". Passing "0" makes an ungrouted piece, which the
            // stocktake and scrap tests treat differently.
            return Id("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, GroutingLineDetailID, GoodsID, BarCode, GroutingFlag) values (?, ?, ?, ?, ?)",
                daily, position, goods, barcode, grouted);
        }

        private int Procedure(string procedureCode)
        {
            return Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, ?, 'P')", account, procedureCode);
        }

        private void Wip(string barcode, int? procedure = null)
        {
            // With no procedure the in-production row's ProcedureID is null.
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID) values (?, ?, ?, ?)", account, barcode, goods, procedure);
        }

        /// <summary>
        /// pairs must alternate a string key and its value. An odd count reads past the end and
        /// throws IndexOutOfRangeException.
        /// </summary>
        private ServiceResultEntity Do(string nameSpace, string name, DataTable data, params object[] pairs)
        {
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = nameSpace, Name = name };
            for (int i = 0; i < pairs.Length; i += 2)
                cre.Properties[(string)pairs[i]] = pairs[i + 1];
            // data is attached only when given, as the sole table of a new DataSet.
            if (data != null)
                cre.Data = new DataSet { Tables = { data } };
            return service.HandleRequest(cre);
        }

        /// <summary>
        /// Columns are added without a type, so every value is stored as a string. Each row array
        /// must match the column count.
        /// </summary>
        private static DataTable Table(string[] columns, params object[][] rows)
        {
            DataTable table = new DataTable();
            foreach (string c in columns)
                table.Columns.Add(c);
            foreach (object[] row in rows)
                table.Rows.Add(row);
            return table;
        }

        private static DataRowCollection Rows(ServiceResultEntity result, int table = 0)
        {
            return result.Data.Tables[table].Rows;
        }

        /// <summary>
        /// ExecuteScalar's result is concatenated with "". A flag comes back as text, and a missing
        /// row gives "".
        /// </summary>
        private static string Flag(int detail)
        {
            return DbHelper.ExecuteScalar("select ScrapFlag from TP_PM_GroutingDailyDetail where GroutingDailyDetailID = ?", detail) + "";
        }

        [Fact]
        public void GlassPlatesOnAndOff()
        {
            int on = Id("insert into TP_PM_GlassPlate (AccountID, GlassPlateCode, GoodsID) values (?, 'GP1', ?)", account, goods);
            // GP1 has goods and no OffTime. GP2 has an OffTime set.
            int off = Id("insert into TP_PM_GlassPlate (AccountID, GlassPlateCode, OffTime) values (?, 'GP2', now())", account);
            // Only GP1, the plate that is still on, is listed. The full search returns both, and
            // GP2 can still be fetched by its id string.
            Assert.Equal(on, Rows(service.GetFPM0101IData()).Cast<DataRow>().Single()["GlassPlateID"]);
            Assert.Equal(2, Rows(service.GetFPM0101SData(new FPM0101_SE())).Count);
            Assert.Equal("GP2", Rows(service.GetFPM0101NSData(off + ""))[0]["GlassPlateCode"]);
        }

        [Fact]
        public void PartsGroutingIsEnteredEditedAndSummed()
        {
            DateTime day = new DateTime(2024, 3, 5);
            // Before anything is entered, the line is listed with a DBNull GroutingDailyID.
            Assert.Equal(DBNull.Value, Rows(service.GetFPM0102_GroutingLine(day, line + ""))[0]["GroutingDailyID"]);
            DataSet input = new DataSet();
            input.Tables.Add(Table(new[] { "GroutingLineDetailID", "GroutingUserCode", "GroutingNum" }, new object[] { position, "admin", 3 }));
            Assert.Equal(1, service.SetFPM0102Data(day, input).Result);
            // The empty line filter still yields a single row, this account's only line. Its
            // GroutingNum sum comes back as a decimal.
            DataRow lineRow = Rows(service.GetFPM0102_GroutingLine(day, "")).Cast<DataRow>().Single();
            Assert.Equal(3m, lineRow["GroutingNum"]);
            int daily = Convert.ToInt32(lineRow["GroutingDailyID"]);
            // The mould code is read from the second table of the result.
            Assert.Equal("M1", Rows(service.GetFPM0102IData(daily), 1)[0]["GroutingMouldCode"]);

            DataRow detail = Rows(service.GetFPM0103Data(daily))[0];
            DataSet edit = new DataSet();
            edit.Tables.Add(Table(new[] { "GroutingDailyDetailID", "GroutingNum" }, new object[] { detail["GroutingDailyDetailID"], 5 }));
            Assert.Equal(1, service.SetFPM0103Data(edit).Result);
            FPM0104_SE se = new FPM0104_SE { GroutingLineID = line, GroutingDateBegin = day, GroutingDateEnd = day };
            // After the edit, both the detail search and the summary show 5 in place of 3.
            Assert.Equal(5, Rows(service.GetFPM0104SData(se)).Cast<DataRow>().Single()["GroutingNum"]);
            Assert.Equal(5m, Rows(service.GetFPM0105SData(se))[0]["GroutingNum"]);
            // A range starting the next day, with no end, finds nothing.
            Assert.Empty(Rows(service.GetFPM0104SData(new FPM0104_SE { GroutingLineID = line, GroutingDateBegin = day.AddDays(1) })));
        }

        [Fact]
        public void LineOnChangesTheBarcodeButNotToOneInUse()
        {
            Piece(code + "A");
            Wip(code + "A");
            Piece(code + "C");
            DbHelper.ExecuteNonQuery("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'W1', 'Wang', 'x')", account);
            // Relabelling A to C returns -1 because C already belongs to another piece.
            Assert.Equal(-1, service.SetFPM0201Data(code + "A", code + "C", "", "", "").OtherStatus);
            // A valid relabel returns a positive id. The new barcode B then shows worker W1, and
            // searching by old barcode A gives NewBarCode B.
            Assert.True((int)service.SetFPM0201Data(code + "A", code + "B", "relabel", "W1", code).Result > 0);
            Assert.Equal("W1", Rows(service.GetFPM0203NSData(code + "B"))[0]["GroutingUserCode"]);
            Assert.Equal(code + "B", Rows(service.GetFPM0202SData(new FPM0202_SE { BarCode = code + "A" }))[0]["NewBarCode"]);
            Assert.Single(Rows(service.GetFPM0203SData(new FPM0203_SE { BarCode = code + "B", GroutingLineID = line })));
        }

        [Fact]
        public void ProductionInfoByBarcode()
        {
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID) values (?, ?, ?, ?, 1)", account, code, goods, Procedure("P1"));
            Assert.Equal("P1", Rows(Do("ProductionData", "GetProductionData_8", null, "BarCode", code))[0]["ProcedureCode"]);
        }

        [Fact]
        public void GreenBodyStocktake()
        {
            Piece(code + "1");
            Piece(code + "2");
            // The third piece is created with GroutingFlag "0".
            Piece(code + "3", "0");
            // CheckedID 0 asks for a new stocktake, and its id comes back in Result.
            int id = (int)Do("GBChecked", "SaveGBChecked", null, "CheckedName", "May", "CheckedID", 0).Result;
            Assert.Equal(1, Do("GBChecked", "UpdateGBChecked", null, "CheckedID", id, "Barcode", code + "1").Result);
            // Scanning pieces 2 and 3 together returns 1, and the detail search finds two scanned
            // pieces in all.
            Assert.Equal(1, Do("GBChecked", "GBCheckBarcodes", null, "CheckedID", id, "Barcodes", code + "2," + code + "3").Result);
            Assert.Equal(2, Rows(Do("GBChecked", "GetAllGBCheckDetail", null, "CheckedID", id, "CheckedFlag", 1)).Count);
            Do("GBChecked", "SaveClearGBChecked", null, "CheckedID", id, "Barcodes", code + "1");
            DataRow head = Rows(Do("GBChecked", "GetGBCheckedInfoForUpdate", null, "CheckedID", id))[0];
            // GBCount 2 matches the two pieces created with GroutingFlag 1. After piece 1 is
            // cleared, CheckedCount is 1 and comes back as a decimal.
            Assert.Equal(2L, head["GBCount"]);
            Assert.Equal(1m, head["CheckedCount"]);
            Assert.Equal(1, Do("GBChecked", "DisableGBChecked", null, "CheckedID", id).Result);
            // Once the stocktake is disabled, further scans return -1. The ValueFlag 0 search
            // still lists it.
            Assert.Equal(-1, Do("GBChecked", "UpdateGBChecked", null, "CheckedID", id, "Barcode", code + "1").OtherStatus);
            Assert.Single(Rows(Do("GBChecked", "GetAllGBCheckList", null, "ValueFlag", 0)));
        }

        [Fact]
        public void InCheckBarcodesTellsWhatIsInProcess()
        {
            int p = Procedure("P1");
            Wip(code + "1", p);
            Wip(code + "2", Procedure("P2"));
            // Piece 1 is at procedure p, piece 2 is at P2, and Z plus code is not in production.
            // Only p is passed as the procedure filter.
            DataRow[] rows = Rows(Do("InChecked", "CheckBarcodes", null, "Barcodes", code + "1, " + code + "2,Z" + code, "ProcedureIDS", p + "")).Cast<DataRow>().ToArray();
            // Only piece 1 is in process at a listed procedure. The barcode that is not in
            // production still gets a row, the third one.
            Assert.Equal(new[] { "1", "0", "0" }, rows.Select(r => r["InFlag"] + "").ToArray());
            Assert.Equal("Z" + code, rows[2]["BarCode"]);
        }

        [Fact]
        public void LoadingSettingsAndPlateCount()
        {
            DbHelper.ExecuteNonQuery("insert into TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName, SettingValue) values (?, 'S_PM_012', 'PM', 'Boards', '4')", account);
            // Result carries the goods' plate count, and the table carries the S_PM_012 setting.
            ServiceResultEntity result = Do("FinishedLoadingCar", "GetSetting", null, "GoodsID", goods);
            Assert.Equal(8, result.Result);
            // DataRow lookups by column name ignore case when the name is unique, so
            // "settingvalue" finds the column whatever its casing.
            Assert.Equal("4", Rows(result)[0]["settingvalue"]);
        }

        [Fact]
        public void GroutingScrapIsSavedReversedAndAudited()
        {
            int detail = Piece(code);
            Assert.Equal("1", Rows(Do("GroutingScrapProduct", "GetGroutingDailyDetail", null, "BarCode", code))[0]["GroutingFlag"]);
            int staff = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S1', 'Li')", account);
            int reason = Id("insert into TP_MST_ScrapReason (AccountID, ScrapReasonCode, ScrapReasonName) values (?, 'R1', 'Crack')", account);
            // The same key/value list is reused for both saves and for the save after the
            // reversal.
            object[] save = { "GroutingDailyDetailID", detail, "BarCode", code, "ScrapType", 1, "ScrapRreasonID", reason, "ScrapDate", "2024-03-05 08:00:00" };
            // The staff table goes in as request data. Saving sets the detail's ScrapFlag to "1".
            int id = (int)Do("GroutingScrapProduct", "SaveGroutingScrapProduct", Table(new[] { "StaffID" }, new object[] { staff }), save).Result;
            Assert.Equal("1", Flag(detail));
            // Scrapping the same piece again returns -1.
            Assert.Equal(-1, Do("GroutingScrapProduct", "SaveGroutingScrapProduct", null, save).OtherStatus);
            Assert.Equal(1, Do("GroutingScrapProduct", "SaveScrapKm", null, "GroutingScrapProductID", id, "ScrapKm", "K1").Result);
            DataRow scrap = Rows(Do("GroutingScrapProduct", "GetGroutingScrapProduct", null, "BarCode", code)).Cast<DataRow>().Single();
            Assert.Equal("Crack", scrap["ScrapReasonName"]);
            Assert.Equal("K1", scrap["ScrapKm"]);

            // Reversing returns the scrap record's id, sets ScrapFlag back to "0", and drops the
            // record from the search.
            Assert.Equal(id, Do("GroutingScrapProduct", "ReverseGroutingScrapProduct", null, "BarCode", code).Result);
            Assert.Equal("0", Flag(detail));
            Assert.Empty(Rows(Do("GroutingScrapProduct", "GetGroutingScrapProduct", null, "BarCode", code)));

            // This save sends no staff table. The reversal that follows an approving audit (status
            // 1) returns -2 and leaves the flag at "1".
            id = (int)Do("GroutingScrapProduct", "SaveGroutingScrapProduct", null, save).Result;
            Assert.Equal(1, Do("GroutingScrapProduct", "AuditGroutingScrapProduct", null, "GroutingScrapProductID", id, "AuditStatus", 1).Result);
            Assert.Equal(-2, Do("GroutingScrapProduct", "ReverseGroutingScrapProduct", null, "BarCode", code).OtherStatus);
            Assert.Equal("1", Flag(detail));
        }

        [Fact]
        public void RejectedScrapLeavesThePieceUnscrapped()
        {
            int detail = Piece(code);
            int id = (int)Do("GroutingScrapProduct", "SaveGroutingScrapProduct", null, "GroutingDailyDetailID", detail).Result;
            // The id is passed as a string here. A status-2 audit leaves ScrapFlag at "0".
            Assert.Equal(1, Do("GroutingScrapProduct", "AuditGroutingScrapProduct", null, "GroutingScrapProductID", id + "", "AuditStatus", 2).Result);
            Assert.Equal("0", Flag(detail));
            // A second audit of the same record returns -1. So does scrapping an ungrouted piece.
            Assert.Equal(-1, Do("GroutingScrapProduct", "AuditGroutingScrapProduct", null, "GroutingScrapProductID", id, "AuditStatus", 1).OtherStatus);
            Assert.Equal(-1, Do("GroutingScrapProduct", "SaveGroutingScrapProduct", null, "GroutingDailyDetailID", Piece(code + "X", "0")).OtherStatus);
        }

        [Fact]
        public void ProductSuspendAndRelease()
        {
            int p1 = Procedure("P1"), p2 = Procedure("P2"), detail = Piece(code);
            // The account has exactly the two procedures created above.
            Assert.Equal(2, Rows(Do("F_PM_3002", "GetSuspendProcedure", null)).Count);
            // A barcode with no grouted piece returns -1. A known barcode returns its detail row.
            Assert.Equal(-1, Do("F_PM_3002", "CheckSuspendBarcode", null, "Barcode", "Z" + code).OtherStatus);
            Assert.Equal(detail, Rows(Do("F_PM_3002", "CheckSuspendBarcode", null, "Barcode", code))[0]["GroutingDailyDetailID"]);
            // The column name is lower case, yet the save still reads the detail id from it.
            DataTable details = Table(new[] { "groutingdailydetailid" }, new object[] { detail });
            // One suspend row is saved per listed procedure, 2 here, and they are read back
            // through the ProductSuspend namespace.
            Assert.Equal(2, Do("F_PM_3002", "SaveSuspendProduct", details, "ProcedureIDS", p1 + "," + p2, "Remarks", "hold").Result);
            Assert.Equal(2, Rows(Do("ProductSuspend", "GetAllSuspendProduct", null, "BarCode", code)).Count);
            // Deleting the (detail, p1) pair removes one row, leaving only p2.
            Assert.Equal(1, Do("F_PM_3002", "DeleteSuspendProduct", Table(new[] { "GroutingDailyDetailID", "SuspendProcedureID" }, new object[] { detail, p1 })).Result);
            Assert.Equal(p2, Rows(Do("F_PM_3002", "GetSuspendProduct", null, "Barcode", code))[0]["SuspendProcedureID"]);
        }

        [Fact]
        public void QASpotCheckOfPiecesInProcess()
        {
            Wip(code, Procedure("P1"));
            // The barcode is sent in the request body as JSON. Before any check, CheckCount is 0
            // and comes back as a long.
            ClientRequestEntity check = new ClientRequestEntity { NameSpace = "QASpotCheck", Name = "CheckQASpotCheck", Request = "{\"barcode\":\"" + code + "\"}" };
            Assert.Equal(0L, Rows(service.HandleRequest(check))[0]["CheckCount"]);
            Assert.True((int)Do("QASpotCheck", "SaveQASpotCheck", null, "BarCode", code, "CheckTime", new DateTime(2024, 3, 5, 9, 0, 0), "CheckFlag", 0).Result > 0);
            // A barcode that is not in production returns -1.
            Assert.Equal(-1, Do("QASpotCheck", "SaveQASpotCheck", null, "BarCode", "Z" + code).OtherStatus);
            // The begin date is a DateTime and the end date is a string. The row shows the piece's
            // procedure name "P".
            DataRow row = Rows(Do("QASpotCheck", "GetAllQASpotCheck", null, "BarCode", code, "checktimeBegin", new DateTime(2024, 3, 5), "checktimeEnd", "2024-03-05")).Cast<DataRow>().Single();
            Assert.Equal("P", row["ProcedureName"]);
            // The body is now the bare barcode instead of JSON, and the count of 1 is still
            // expected.
            check.Request = code;
            Assert.Equal(1L, Rows(service.HandleRequest(check))[0]["CheckCount"]);
        }
    }
}
