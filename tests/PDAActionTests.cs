/*
 * Drives PDAModuleService through its string-keyed DoActionGet and DoAction entry points against a
 * live database. The constructor inserts an account, a worker user, goods and a procedure, all
 * marked with a random tag, then logs in to get a session key. Each test seeds the rows its action
 * reads, using Ins and the small builders. It then calls Get or Post with a module name, an action
 * name and a payload, and checks Status, Result or Message, or reads the database back. The fields
 * pd, line and held carry ids from Piece and LoadLine to the steps after them.
 */
using System;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    // DoActionGet and DoAction; each test has its own account and logged-in worker
    public class PDAActionTests
    {
        /// <summary>
        /// Module and action names shared by several tests: Line is the grouting-line module, Add
        /// its add-mould action, and M the semi-rework module.
        /// </summary>
        private const string Line = "PC_GroutingLineMould", Add = "UpdateGroutingLine_AddMould", M = "SemiRework";
        /// <summary>
        /// tag is eight hex characters cut from a new GUID, put into account, user, goods and line
        /// codes so rows from separate tests stay apart; key is the session key from login, sent
        /// with every call.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8), key;
        private readonly int account, user, goods, proc;
        /// <summary>
        /// Set by Piece (pd) and LoadLine (line, held), so a test must call those builders before
        /// reading these fields; each call overwrites the earlier value.
        /// </summary>
        private int pd, line, held;

        public PDAActionTests()
        {
            // The account comes first because every later row carries its AccountID.
            account = Ins("TP_MST_Account (AccountCode, AccountName)", "A" + tag, tag);
            user = Ins("TP_MST_User (AccountID, UserCode, UserName, Password, IsWorker)", account, "u" + tag, "Worker", "pw", 1);
            // Login runs after the user insert so the codes and password it sends are already in
            // the table.
            key = LANVIVEXLogic.DoLogin(new LoginRequestEntity { AccountCode = "A" + tag, UserCode = "u" + tag, Password = "pw" }, "0").SessionKey;
            // PlatelitNum 6 and SeatCoverCode "SC"+tag are read back by LoadingCarGivesSettings
            // and the PLC tests.
            goods = Ins("TP_MST_Goods (AccountID, GoodsCode, GoodsName, SeatCoverCode, PlatelitNum)", account, "G" + tag, "Toilet", "SC" + tag, 6);
            proc = Ins("TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName)", account, "P1", "Check");
        }

        /// <summary>
        /// Builds "insert into &lt;table (columns)&gt; values (?, ...)" with one placeholder per
        /// value, then "select last_insert_id()" in the same batch, and returns that new id as int.
        /// Example: Ins("T (A, B)", 1, "x") runs "insert into T (A, B) values (?, ?); select
        /// last_insert_id()". The number of values must match the column list.
        /// </summary>
        private static int Ins(string into, params object[] v)
            => Convert.ToInt32(DbHelper.ExecuteScalar("insert into " + into + " values (" + string.Join(", ", v.Select(x => "?")) + "); select last_insert_id()", v));

        /// <summary>
        /// A string payload such as "{}" or a bare barcode is sent unchanged; any other object is
        /// serialized with JsonHelper.ToJson first.
        /// </summary>
        private ActionResult Get(string module, string action, object json)
            => new PDAModuleService().DoActionGet("A" + tag, "u" + tag, "pw", key, module, action, json as string ?? JsonHelper.ToJson(json));

        private ActionResult Post(string module, string action, object json)
            => new PDAModuleService().DoAction("A" + tag, "u" + tag, "pw", key, module, action, json as string ?? JsonHelper.ToJson(json));

        /// <summary>
        /// Unwraps a successful answer only: it fails the test with the service's message unless
        /// Status is 0, then parses the Result string. Tests that expect a refusal read the
        /// ActionResult directly instead.
        /// </summary>
        private static JToken Json(ActionResult r)
        {
            Assert.True(r.Status == 0, r.Message);
            return JsonHelper.FromJson<JToken>((string)r.Result);
        }

        // 在工序 proc 有一条生产数据的在产品
        private string Piece()
        {
            // A fresh barcode on each call, so one test can create several pieces.
            string code = "B" + Guid.NewGuid().ToString("N").Substring(0, 10);
            // The production-data row goes in first because the in-production row stores its id.
            pd = Ins("TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID)", account, code, goods, proc, user);
            Ins("TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID)", account, code, goods, proc, pd);
            return code;
        }

        /// <summary>
        /// Each call adds a new grouting line and a daily header dated today on it, and returns the
        /// header id.
        /// </summary>
        private int Daily() => Ins("TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate)", account, NewLine(), DateTime.Today);

        /// <summary>
        /// Every line built here gets the same code "L"+tag.
        /// </summary>
        private int NewLine() => Ins("TP_PC_GroutingLine (AccountID, GroutingLineCode, GroutingLineName)", account, "L" + tag, "Line");

        /// <summary>
        /// SettingName is filled with the same text as the code.
        /// </summary>
        private void Setting(string code, string type, string value)
            => Ins("TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName, SettingValue)", account, code, type, code, value);

        [Fact]
        public void ReportSettlesTheMonthByDayWithATotal()
        {
            // Two detail rows on one day, one with ScrapFlag 0 and one with 1, both with
            // GroutingFlag 1; the total row should therefore show GroutingNum 2 and ScrapNum 1.
            int daily = Daily();
            foreach (string scrap in new[] { "0", "1" })
                Ins("TP_PM_GroutingDailyDetail (GroutingDailyID, GoodsID, BarCode, GroutingUserID, GroutingFlag, ScrapFlag)", daily, goods, "S" + scrap + tag, user, "1", scrap);
            JToken rows = Json(Get("Report", "GetGroutingSettlementInfo", new { CurrentMonth = 1 }));
            // Expected rows: one for today's date, then the total row with label "合计".
            Assert.Equal(new[] { DateTime.Today.ToString("yyyy-MM-dd"), "合计" }, rows.Select(r => (string)r["DetailDate"]));
            Assert.Equal(2, (int)rows[1]["GroutingNum"]);
            Assert.Equal(1, (int)rows[1]["ScrapNum"]);
            // Asking for the detail of the total row returns both seeded detail rows.
            Assert.Equal(2, Json(Post("Report", "GetGroutingSettlementDetail", new { CurrentMonth = 1, GoodsCode = "G" + tag, DetailDate = "合计" }))["Table"].Count());
        }

        [Fact]
        public void MouldChecksTheWorkerAndLoadsAMould()
        {
            // The mould carries UserID = user, which is why GetMouldEditInfo below answers with
            // the worker's code.
            Mould("M" + tag);
            Assert.Equal("Worker", (string)Json(Get("PC_Mould", "CheckUserCodeOnMould", new { UserCode = "u" + tag }))[0]["UserName"]);
            Assert.Equal("u" + tag, (string)Json(Post("PC_Mould", "GetMouldEditInfo", new { MouldBarcode = "M" + tag }))[0]["UserCode"]);
            // An unknown mould barcode yields a message rather than rows.
            Assert.Equal("无效模具条码", Get("PC_Mould", "GetMouldEditInfo", new { MouldBarcode = "none" }).Message);
            // This user is inserted without IsWorker, and the check is expected to refuse its
            // code.
            Ins("TP_MST_User (AccountID, UserCode, UserName, Password)", account, "clerk", "Clerk", "pw");
            Assert.Equal("无效生产工号", Post("PC_Mould", "CheckUserCodeOnMould", new { UserCode = "clerk" }).Message);
        }

        /// <summary>
        /// The code D1 is fixed, so each call adds a defect with the same code.
        /// </summary>
        private int Defect() => Ins("TP_MST_Defect (AccountID, DefectCode, DefectName)", account, "D1", "Crack");

        /// <summary>
        /// The same text serves as both MouldCode and MouldBarcode.
        /// </summary>
        private int Mould(string code) => Ins("TP_PC_Mould (AccountID, MouldCode, MouldBarcode, GoodsID, UserID)", account, code, code, goods, user);

        // 线 line，模位 01 装着模具 held；返回载入的线
        private JToken LoadLine()
        {
            // LoadLine fills line and held, which AddMould and the add-mould tests read
            // afterwards.
            line = NewLine();
            held = Mould("H" + tag);
            // Position 01 on the line holds mould held.
            Ins("TP_PC_GroutingLineDetail (GroutingLineID, GroutingMouldCode, MouldID, MouldCode, GoodsID)", line, "01", held, "H" + tag, goods);
            return Json(Get(Line, "GetGroutingLineMould", new { GroutingLineCode = "L" + tag }));
        }

        /// <summary>
        /// Builds the add-mould payload. LineOPTimeStamp is copied from the line as it was loaded,
        /// so a later change to the stored timestamp makes this payload stale. GLineDetailID 0
        /// marks a new detail row. MouldCode is "M" plus the mould id, not the inserted code, and
        /// the in-use message below echoes this payload text.
        /// </summary>
        private object AddMould(JToken ds, string position, int mould) => new
        {
            GroutingLineID = line, GroutingLineCode = "L" + tag, LineOPTimeStamp = ds["Table"][0]["LineOPTimeStamp"],
            Details = new[] { new { GLineDetailID = 0, GLineDetailCode = position, DetailRemarks = "new", RecordRemarks = "", MouldID = mould, MouldCode = "M" + mould,
                MouldOutputNo = 1, GoodsID = goods, GoodsCode = "G" + tag, StandardGroutingCount = 90, GroutingCount = 0 } }
        };

        [Fact]
        public void LineLoadsAndAddsAMouldedPosition()
        {
            JToken ds = LoadLine();
            Assert.Equal("01", (string)ds["Table1"][0]["GLineDetailCode"]);
            // Gives the user a purview row; the status list below is then expected to start with
            // "停产".
            Ins("TP_MST_UserPurview (UserID, PurviewType, PurviewID)", user, 9, 2);
            Assert.Equal("停产", (string)Json(Post(Line, "GetGMouldStatusRight", "{}"))[0]["GMouldStatusName"]);
            Setting("S_PC_601", "6", "Crack");
            // The init action returns the setting value keyed by its code.
            Assert.Equal("Crack", (string)Json(Get(Line, "GetGroutingMouldOperationInit", "{}"))["S_PC_601"]);
            int mould = Mould("M" + tag);
            // Position 02 is free, so the add succeeds.
            Assert.Equal(0, Post(Line, Add, AddMould(ds, "02", mould)).Status);
            // Joins the new detail to its mould to read MouldStatus; appending "" turns the scalar
            // into a string to compare with "3".
            Assert.Equal("3", DbHelper.ExecuteScalar("select m.MouldStatus from TP_PC_GroutingLineDetail d join TP_PC_Mould m on m.MouldID = d.MouldID " +
                "where d.GroutingLineID = ? and d.GroutingMouldCode = '02'", line) + "");
            // The reloaded line now has a second detail row carrying the payload remarks.
            Assert.Equal("new", (string)Json(Get(Line, "GetGroutingLineMould", new { GroutingLineCode = "L" + tag }))["Table1"][1]["DetailRemarks"]);
        }

        [Fact]
        public void AddMouldRefusesTakenCodeMouldInUseStaleLine()
        {
            JToken ds = LoadLine();
            int mould = Mould("M" + tag);
            // Position 01 is already taken, so Result is -2.
            Assert.Equal(-2, Get(Line, Add, AddMould(ds, "01", mould)).Result);
            // Mould held already sits on position 01, so Result is -100, with a message naming the
            // payload mould code and that position.
            ActionResult inUse = Post(Line, Add, AddMould(ds, "02", held));
            Assert.Equal(new object[] { -100, "模具【M" + held + "】已在模位【01】上" }, new[] { inUse.Result, inUse.Message });
            // Moving the stored OPTimeStamp forward one minute makes the timestamp held in ds
            // stale, so the next add gets -500.
            DbHelper.ExecuteNonQuery("update TP_PC_GroutingLine set OPTimeStamp = OPTimeStamp + interval 1 minute where GroutingLineID = ?", line);
            Assert.Equal(-500, Get(Line, Add, AddMould(ds, "02", mould)).Result);
            // count(*) comes back as long, hence 1L; only the original detail row exists, so none
            // of the three refused calls added one.
            Assert.Equal(1L, DbHelper.ExecuteScalar("select count(*) from TP_PC_GroutingLineDetail where GroutingLineID = ?", line));
        }

        [Fact]
        public void LoadingCarGivesSettings()
        {
            Setting("S_PM_011", "PM", "K1");
            JToken r = Json(Get("FinishedLoadingCar", "GetSetting", new { GoodsID = goods }));
            // PlatelitNum 6 comes from the goods row the constructor inserted, and is returned as
            // a string.
            Assert.Equal(new[] { "K1", "6" }, new[] { (string)r["S_PM_011"], (string)r["PlatelitNum"] });
        }

        [Fact]
        public void GroutingScrapTellsAScrappedPiece()
        {
            // A daily detail with ScrapFlag 1 for this barcode, on a new daily header.
            Ins("TP_PM_GroutingDailyDetail (GroutingDailyID, GoodsID, BarCode, GroutingFlag, ScrapFlag)", Daily(), goods, "S" + tag, "1", "1");
            Assert.Equal("该产品已经报损!", Post("GroutingScrapProduct", "GetGroutingDailyDetail", new { BarCode = "S" + tag }).Message);
        }

        [Fact]
        public void SuspendFindsNoHold()
        {
            // P1 is the constructor's procedure code.
            Assert.Equal("P1", (string)Json(Get("ProductSuspend", "GetSuspendProcedure", "{}"))[0]["ProcedureCode"]);
            // A freshly built piece has no suspend record to undo.
            Assert.Equal("此条码没有可撤销的挂起信息", Post("ProductSuspend", "GetSuspendProduct", new { barcode = Piece() }).Message);
        }

        [Fact]
        public void QASpotCheckRecordsAndLists()
        {
            ActionResult none = Get("QASpotCheck", "GetAllQASpotCheck", "{}");
            // Without any spot checks the call still succeeds: Status 0 with a null Result.
            Assert.Equal(new object[] { 0, null }, new[] { none.Status, none.Result });
            string code = Piece();
            // The save answers with the saved rows, including the remarks sent.
            Assert.Equal("ok", (string)Json(Post("QASpotCheck", "AutoSaveQASpotCheck", new { barcode = code, remarks = "ok" }))[0]["Remarks"]);
            // Listing from today onward returns exactly the one record just saved.
            Assert.Single(Json(Get("QASpotCheck", "GetAllQASpotCheck", new { checktimeStart = DateTime.Today.ToString("yyyy-MM-dd") })));
        }

        [Fact]
        public void FinishedProductChecksHandover()
        {
            // The barcode is the tag itself.
            Ins("TP_PM_FinishedProduct (AccountID, BarCode, GoodsID)", account, tag, goods);
            Assert.Equal(tag, (string)Json(Get("FinishedProduct", "GetFinishedBarcode", new { barcode = tag }))["Table"][0]["BarCode"]);
            // For this freshly inserted finished product the handover query answers with Status
            // 999.
            Assert.Equal(999, Post("FinishedProduct", "GetHandoveredBarcode", new { barcode = tag }).Status);
        }

        [Fact]
        public void TamperShowsDefectsDutyAndSaves()
        {
            string code = Piece();
            int defect = Defect();
            // The defect is linked to the procedure and then recorded against the piece's
            // production data, with proc as the duty procedure; the three reads below rely on
            // these rows.
            Ins("TP_PM_ProcedureDefect (ProcedureID, DefectID)", proc, defect);
            Ins("TP_PM_ProductionDefect (ProductionDataID, BarCode, DefectID, DutyProcedureID)", pd, code, defect, proc);
            const string T = "FinishedProductTamper";
            Assert.Equal("Crack", (string)Json(Get(T, "GetDefectData", new { barcode = code }))["Table1"][0]["DefectName"]);
            // defectid travels as a string.
            Assert.Equal(pd, (int)Json(Post(T, "GetDutyProcedureByBarCodeForTamper", new { barcode = code, defectid = defect + "" }))["Table"][0]["ProductionDataID"]);
            Assert.Equal(0, Get(T, "SaveDefectData", new { ProductionDataEntity = new { BarCode = code, GoodsLevelID = 7, ProductionType = 4 } }).Status);
            // The level sent in the entity is written onto the piece's in-production row.
            Assert.Equal(7, DbHelper.ExecuteScalar("select GoodsLevelID from TP_PM_InProduction where AccountID = ? and BarCode = ?", account, code));
            // defectid "0" is answered with Status 999.
            Assert.Equal(999, Post(T, "GetDutyProcedureByBarCodeForTamper", new { barcode = code, defectid = "0" }).Status);
        }

        [Fact]
        public void WaterEffectGivesTheProduct()
        {
            Assert.Equal("G" + tag, (string)Json(Get("WaterEffect", "GetGoodsByBarCode", new { barcode = Piece() }))[0]["GoodsCode"]);
        }

        private ActionResult Cover(object json) => Get("SeatCoverType", "SendGoodsCodeToPLC", json);

        private ActionResult Server(object json) => Post("PDA_FUN_PLC", "SendBarcodeToPLCServer", json);

        /// <summary>
        /// Inserts a PLC row with the given IP and port, and points the user's PLCID at it; ip may
        /// be null.
        /// </summary>
        private void Plc(object ip, object port)
            => DbHelper.ExecuteNonQuery("update TP_MST_User set PLCID = ? where UserID = ?", Ins("TP_MST_PLC (AccountID, Code, Name, IP, Port)", account, "C1", "PLC", ip, port), user);

        [Fact]
        public void PlcGetsCoverCodeAndBarcode()
        {
            // The instance is disposed when the using block ends.
            using (PlcStandIn plc = new PlcStandIn())
            {
                Plc("127.0.0.1", plc.Port);
                string code = Piece();
                // The cover call is expected to hand the goods' seat-cover code to the listener,
                // which Take then returns.
                Assert.Equal(0, Cover(new { barcode = code }).Status);
                Assert.Equal("SC" + tag, plc.Take());
                Assert.Equal(0, Server(new { barcode = code }).Status);
                Assert.Equal(code, plc.Take());
            }
        }

        [Fact]
        public void PlcCodesTellWhatFailed()
        {
            // The piece is created before the user has any PLC row.
            object code = new { barcode = Piece() };
            // An unknown barcode gives Result 2.
            Assert.Equal(2, Cover(new { barcode = "none" }).Result);
            Assert.Equal("当前用户没有设置PLC参数", Cover(code).Message);
            // A PLC row with a null IP gives Result 5.
            Plc(null, 9);
            Assert.Equal(5, Server(code).Result);
            int port;
            // The port is read from an instance that is already disposed when it is used.
            using (PlcStandIn closed = new PlcStandIn())
                port = closed.Port;
            Plc("127.0.0.1", port);
            // Sending to that port gives Result 3 for the barcode call and a communication message
            // for the cover call.
            Assert.Equal(3, Server(code).Result);
            Assert.Equal("PLC通信异常", Cover(code).Message);
            DbHelper.ExecuteNonQuery("update TP_MST_Goods set SeatCoverCode = null where GoodsID = ?", goods);
            // With the cover code cleared, this message is expected even though the PLC is still
            // unreachable.
            Assert.Equal("此产品型号没有设置盖板标识码", Cover(code).Message);
        }

        [Fact]
        public void SemiReworkEnteredReadCountedCancelled()
        {
            string code = Piece();
            // A second procedure, linked to proc as its rework procedure; CheckSemiReworkBarcode
            // depends on this link.
            int rework = Ins("TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName)", account, "P0", "Fettle");
            Ins("TP_PM_ReworkProcedure (ProcedureID, ReworkProcedureID)", proc, rework);
            int defect = Defect();
            int position = Ins("TP_MST_DefectPosition (AccountID, DefectPositionCode, DefectPositionName)", account, "E", "Edge");
            int staff = Ins("TP_HR_Staff (AccountID, StaffCode, StaffName)", account, "s" + tag, "Staff");
            // Ties a staff member to the user, using job ids 1 and 2.
            Ins("TP_MST_UserDeployStaff (UserID, UJobsID, StaffID, SJobsID)", user, 1, staff, 2);
            // The payload is the bare barcode; Result is proc's id as a string.
            Assert.Equal(proc + "", Get(M, "CheckSemiReworkBarcode", code).Result);
            Assert.Equal(rework, (int)Json(Post(M, "GetSemiReworkProcedure", new { BarCode = code }))["Table"][0]["ProcedureID"]);
            Assert.Equal(pd, (int)Json(Get(M, "GetSemiReworkPassProcedure", code))["Table"][0]["ProductionDataID"]);
            // The first responsible row from this answer is embedded unchanged in the entity
            // below.
            JToken rps = Json(Post(M, "GetSemiReworkDefectStaffByProductionDataID", pd + ""))["Table"][0];
            var entity = new { BarCode = code, ReworkProcedureID = rework, SemiReworkDefects = new[] { new { DefectID = defect, DefectPositionID = position,
                ScrapResponFlag = "1", DefectProductionDataID = pd, DefectProcedureID = proc, DefectUserID = user, DefectResponsibles = new[] { rps } } } };
            // Result of the add is the new record id, reused to read and cancel it.
            ActionResult added = Get(M, "AddSemiRework", new { SemiReworkEntity = entity });
            // The record is read back into a typed SemiReworkEntity, edited and posted again.
            SemiReworkEntity read = JsonHelper.FromJson<SemiReworkEntity>((string)Post(M, "GetSemiReworkByID", added.Result + "").Result);
            Assert.Equal("s" + tag, read.SemiReworkDefects.Single().DefectResponsibles.Single().StaffCode);
            read.Remarks = "edited";
            Assert.Equal(0, Post(M, "EditSemiRework", new { SemiReworkEntity = read }).Status);
            // The day count includes the record just added.
            Assert.Equal(1, (int)Json(Get("Report", "GetSemiReworkDayCount", "{}"))["Table"][0]["ReworkCount"]);
            Assert.Equal(0, Post(M, "CancelSemiRework", new { SemiReworkEntity = new { SemiReworkID = added.Result } }).Status);
            // After the cancel, editing the same record answers 999.
            Assert.Equal(999, Get(M, "EditSemiRework", new { SemiReworkEntity = read }).Status);
        }

        [Fact]
        public void SemiReworkRefusesWrongProcedureAndOthersEntry()
        {
            string code = Piece();
            // Without a rework-procedure link the check refuses: Status 999, Result "-2" as a
            // string, and a message naming the barcode.
            ActionResult check = Get(M, "CheckSemiReworkBarcode", code);
            Assert.Equal(new object[] { 999, "-2", "条码【" + code + "】所在的工序不能返修" }, new[] { check.Status, check.Result, check.Message });
            // The add is refused too, with Result -1.
            ActionResult refused = Post(M, "AddSemiRework", new { SemiReworkEntity = new { BarCode = code, ReworkProcedureID = proc } });
            Assert.Equal(new object[] { 999, -1 }, new[] { refused.Status, refused.Result });
            // A SemiReworkID of 0 cannot be cancelled and gives Result -1.
            Assert.Equal(-1, Post(M, "CancelSemiRework", new { SemiReworkEntity = new { SemiReworkID = 0 } }).Result);
            // The record is created with CreateUserID 1 rather than the logged-in user, and
            // GetSemiReworkByID answers that it does not exist.
            int other = Ins("TP_PM_SemiRework (AccountID, BarCode, GoodsID, ReworkProcedureID, CreateUserID)", account, code, goods, proc, 1);
            Assert.Equal("半检返修信息不存在", Get(M, "GetSemiReworkByID", other + "").Message);
        }
    }
}
