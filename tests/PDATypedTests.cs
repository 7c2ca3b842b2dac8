/*
 * Calls PDAModuleService's typed methods directly, and a few of them over HTTP through the host
 * that HostFixture provides. The constructor creates an account whose code is a random tag, a
 * worker user "u", goods, a procedure and a staff row, then logs in for session key k. Book
 * inserts a production-data row and copies it into the in-production table, so a barcode's
 * in-production row follows its latest booking. Tests seed rows with Id and Run, call a method,
 * unwrap the answer with Ok or check Status and Message, and read the database back with N.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    // 每个测试一个新账套和登录过的用户
    [Collection("Host")]
    public class PDATypedTests
    {
        /// <summary>
        /// The tag is the account code, the goods code and the prefix of every barcode.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly HostFixture host;
        /// <summary>
        /// A fresh service instance for each test.
        /// </summary>
        private readonly PDAModuleService pda = new PDAModuleService();
        private readonly string k;
        private readonly int account, uid, goods, proc, staff;

        public PDATypedTests(HostFixture fixture)
        {
            host = fixture;
            // Only the account code is unique; the name 'PDA' repeats across tests.
            account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PDA')", tag);
            uid = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password, IsWorker) values (?, 'u', 'Una', 'pw', 1)", account);
            // Logs in with the tag as the account code and the user created just above.
            k = LANVIVEXLogic.DoLogin(new LoginRequestEntity { AccountCode = tag, UserCode = "u", Password = "pw" }, "0").SessionKey;
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'Basin')", account, tag);
            proc = Proc("Kiln");
            staff = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S1', 'Ann')", account);
        }

        /// <summary>
        /// Convert.ToInt32 accepts whichever numeric type the driver returns for the scalar.
        /// </summary>
        private static int N(string sql, params object[] values) => Convert.ToInt32(DbHelper.ExecuteScalar(sql, values));

        /// <summary>
        /// Appends last_insert_id() so the insert and the id read run in one batch.
        /// </summary>
        private static int Id(string insert, params object[] values) => N(insert + "; select last_insert_id()", values);

        private static void Run(string sql, params object[] values) => DbHelper.ExecuteNonQuery(sql, values);

        /// <summary>
        /// The name is used as both code and name.
        /// </summary>
        private int Proc(string name) => Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, ?, ?)", account, name, name);

        // 过一道工序并更新在产品
        private int Book(string barcode, int procedure, int? car = null)
        {
            // The barcode is prefixed with the tag; car stays null unless the booking is onto a
            // kiln car.
            int id = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, KilnCarID) values (?, ?, ?, ?, ?, ?)",
                account, tag + barcode, goods, procedure, uid, car);
            // "replace into" copies the new row, including its KilnCarID, into the in-production
            // table; P6 and the re-fire test book one barcode several times.
            Run("replace into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID, KilnCarID) " +
                "select AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID, KilnCarID from TP_PM_ProductionData where ProductionDataID = ?", id);
            return id;
        }

        private static JToken Ok(ActionResult result)
        {
            // Fails the test unless Status is 0, then parses the Result string.
            Assert.Equal(0, result.Status);
            return JToken.Parse((string)result.Result);
        }

        /// <summary>
        /// Picks the PDAProductionData property, which is an array, or a null token once the row is
        /// deleted (see P2).
        /// </summary>
        private JToken Record(int id) => Ok(pda.GetProductionDataByIDGet(tag, "u", "pw", k, id))["PDAProductionData"];

        [Fact]
        public void RestAnswersStoredRowsAndWrongPasswordStatus1()
        {
            int id = Book("R", proc);
            // Uses the first hosted endpoint whose service type is PDAModuleService; userPassword
            // is placed last so the right or wrong password can be appended.
            string url = host.Hosts.First(h => h.Description.ServiceType.Name == "PDAModuleService").BaseAddresses[0] +
                "/GetProductionDataByIDGet?accountCode=" + tag + "&userCode=u&sessionKey=" + k + "&productionDataID=" + id + "&userPassword=";
            using (WebClient client = new WebClient())
            {
                JObject right = JObject.Parse(client.DownloadString(url + "pw"));
                Assert.Equal(0, (int)right["Status"]);
                JToken row = JToken.Parse((string)right["Result"])["PDAProductionData"][0];
                Assert.Equal(tag + "R", (string)row["BarCode"]);
                JObject wrong = JObject.Parse(client.DownloadString(url + "bad"));
                // A wrong password is answered with Status 1.
                Assert.Equal(1, (int)wrong["Status"]);
            }
        }

        [Fact]
        public void RestPostsTakeTheQueryAndOneJsonBodyAndAnswerAnUnreadableBody()
        {
            Book("S", proc);
            Run("insert into TP_PM_SemiRework (AccountID, BarCode, GoodsID, ReworkProcedureID, CreateUserID) values (?, ?, ?, ?, ?)", account, tag + "S", goods, proc, uid);
            // {0} takes the operation name; the credentials come from the query string.
            string url = host.Hosts.First(h => h.Description.ServiceType.Name == "PDAModuleService").BaseAddresses[0] + "/{0}?accountCode=" + tag +
                "&userCode=u&userPassword=pw&sessionKey=" + k;
            using (WebClient client = new WebClient())
            {
                // An empty barCode gives Result "-1".
                Assert.Equal("-1", (string)JObject.Parse(client.DownloadString(string.Format(url, "ScrapProductChackGet") + "&barCode="))["Result"]);
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The body is one JSON string containing "{}", sent as the single JSON parameter.
                JObject count = JObject.Parse(client.UploadString(string.Format(url, "DoAction") + "&module=Report&action=GetSemiReworkDayCount", "\"{}\""));
                JToken row = JToken.Parse((string)count["Result"])["Table"][0];
                // Both counts are 1, coming from the semi-rework row inserted above with
                // CreateUserID uid.
                Assert.Equal(new[] { 1, 1 }, new[] { (int)row["ReworkCount"], (int)row["MyCount"] });
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The body is a JSON array of semi-test entities with one detail for barcode S.
                Assert.Equal(0, (int)JObject.Parse(client.UploadString(string.Format(url, "AddSemiTest"), "[{\"ProcedureID\":" + proc +
                    ",\"SemiTestDetails\":[{\"BarCode\":\"" + tag + "S\"}]}]"))["Status"]);
                Assert.Equal(1, N("select OKNum from TP_PM_SemiTest where AccountID = ?", account));
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // An empty body makes the host answer with an HTTP error, which WebClient raises;
                // the error body still carries Status -999.
                WebException empty = Assert.Throws<WebException>(() => client.UploadString(string.Format(url, "DoAction") + "&module=Report&action=GetSemiReworkDayCount", ""));
                using (StreamReader answer = new StreamReader(empty.Response.GetResponseStream()))
                    Assert.Equal(-999, (int)JObject.Parse(answer.ReadToEnd())["Status"]);
            }
            // A POST with no body, sent through WebRequest and answered with Status 0.
            WebRequest bare = WebRequest.Create(string.Format(url, "SerachGoods") + "&valueFlag=1");
            bare.Method = "POST";
            bare.ContentLength = 0;
            using (StreamReader answer = new StreamReader(bare.GetResponse().GetResponseStream()))
                Assert.Equal(0, (int)JObject.Parse(answer.ReadToEnd())["Status"]);
        }

        [Fact]
        public void P1ScanShowsWipProductionDataAndLastProcedure()
        {
            int id = Book("A", proc);
            JToken ds = Ok(pda.GetInProductionAndProductionDataGet(tag, "u", "pw", k, tag + "A"));
            // The scan returns the in-production row tied to the booking just made.
            Assert.Equal(id, (int)ds["Table"][0]["ProductionDataID"]);
            Assert.Equal(proc, (int)Ok(pda.GetCompleteProcedureIDGet(tag, "u", "pw", k, tag + "A")));
            Assert.Equal(id, (int)Ok(pda.GetProductionData(tag, "u", "pw", k, proc, tag + "A"))[0]["ProductionDataID"]);
            // A piece with no grouting record gives an empty list.
            Assert.Empty(Ok(pda.GetGroutingProducttByBarCode(tag, "u", "pw", k, tag + "A")));
        }

        [Fact]
        public void P2RecordWithDefectsAndDelete()
        {
            int id = Book("B", proc);
            int defect = Id("insert into TP_MST_Defect (AccountID, DefectCode, DefectName) values (?, 'D1', 'Crack')", account);
            // A defect row with uid as both duty user and missed user.
            int pd = Id("insert into TP_PM_ProductionDefect (ProductionDataID, BarCode, DefectID, DutyProcedureID, DutyUserID, MissedUserID, DefectRemarks) " +
                "values (?, ?, ?, ?, ?, ?, 'edge')", id, tag + "B", defect, proc, uid, uid);
            int missed = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S2', 'Bo')", account);
            // Two responsible rows, MissedFlag 0 for S1 and 1 for S2, plus one image row for the
            // defect.
            Run("insert into TP_PM_DefectResponsible (ProductionDefectID, StaffID, MissedFlag) values (?, ?, 0), (?, ?, 1); " +
                "insert into TP_PM_DefectImage (ProductionDefectID, Thumbnailpath, Imagepath) values (?, ?, ?)", pd, staff, pd, missed, pd, tag + "s.jpg", tag + ".jpg");
            // The image file is written under the app base directory with the name stored in
            // Imagepath, so BindDefectImageGet can stream "picture".
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tag + ".jpg"), "picture");

            JToken row = Record(id)[0];
            // The record has a defect, and its DefectFlagID is expected to be 1.
            Assert.Equal(1, (int)row["DefectFlagID"]);
            JToken d = row["PDADefects"].Single();
            Assert.Equal("Crack", (string)d["DefectName"]);
            // The missed user's name comes from MissedUserID, which is uid.
            Assert.Equal("Una", (string)d["MissedUserName"]);
            Assert.Equal(id, (int)d["DefectProductionDataID"]);
            Assert.Equal("S1", (string)d["PDADefectResponsibles"].Single()["StaffCode"]);
            // The MissedFlag 0 and 1 rows come back in separate lists.
            Assert.Equal("S2", (string)d["PDADefectMissedResponsibles"].Single()["StaffCode"]);
            Assert.Equal(tag + "s.jpg", (string)d["PDADefectImageResults"].Single()["Thumbnailpath"]);
            using (StreamReader image = new StreamReader(pda.BindDefectImageGet(tag, "u", "pw", k, tag + ".jpg")))
                Assert.Equal("picture", image.ReadToEnd());

            // The delete answers 1, and afterwards Record returns a null token.
            Assert.Equal(1, (int)Ok(pda.DeleteProductionDataByIDGet(tag, "u", "pw", k, id)));
            Assert.Equal(JTokenType.Null, Record(id).Type);
        }

        [Fact]
        public void P3ScrapIsCheckedThenRecorded()
        {
            Book("C", proc);
            // The scrap check gives "0" before any scrap record and "1" after.
            Assert.Equal("0", pda.ScrapProductChackGet(tag, "u", "pw", k, tag + "C").Result);
            // AddScrapProductGet returns the new SPId, used to find the responsible row.
            int spid = (int)Ok(pda.AddScrapProductGet(tag, "u", "pw", k, new ScrapProductEntity { BarCode = tag + "C" },
                new ResponProcedureEntity { ProcedureID = proc }, new[] { new ScrapResponsibleEntity { StaffID = staff } }));
            Assert.Equal(staff, N("select StaffID from TP_PM_ScrapResponsible where SPId = ?", spid));
            Assert.Equal("1", pda.ScrapProductChackGet(tag, "u", "pw", k, tag + "C").Result);
        }

        [Fact]
        public void P4StaffPickers()
        {
            int jobs = Id("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J1', 'Glazer')", account);
            // The same job id serves as both the user's and the staff's job, and the staff is also
            // linked directly to the user.
            Run("insert into TP_MST_UserDeployStaff (UserID, UJobsID, StaffID, SJobsID) values (?, ?, ?, ?); " +
                "insert into TP_MST_UserStaff (UserID, StaffID) values (?, ?)", uid, jobs, staff, jobs, uid, staff);
            Assert.Equal("Glazer", (string)Ok(pda.GetAllJobsByUserID(tag, "u", "pw", k, uid)).Single()["JobsName"]);
            Assert.Equal("S1", (string)Ok(pda.GetDutyStaffByUserID(tag, "u", "pw", k, jobs)).Single()["StaffCode"]);
            Assert.Equal("S1", (string)Ok(pda.GetDutyStaffByUserJobsIDGet(tag, "u", "pw", k, jobs, uid)).Single()["StaffCode"]);
            Assert.Equal("S1", (string)Ok(pda.GetMissedStaffByUserID(tag, "u", "pw", k, uid)).Single()["StaffCode"]);
            Assert.Equal("S1", (string)Ok(pda.SearchHrStaffInfoGet(tag, "u", "pw", k, uid)).Single()["StaffCode"]);
            // SearchUserData with 1 is expected to list only the user "u".
            Assert.Equal("u", (string)Ok(pda.SearchUserData(tag, "u", "pw", k, 1)).Single()["UserCode"]);
        }

        [Fact]
        public void P5MouldStockTakeCountsTheScannedMould()
        {
            int mould = Id("insert into TP_PC_Mould (AccountID, MouldCode, MouldBarcode) values (?, ?, ?)", account, tag, tag + "M");
            int check = Id("insert into TP_PC_MouldChecked (AccountID, CheckedName, CreateUserID) values (?, 'Q1', ?)", account, uid);
            // The stock-take lists one mould, and the scan below marks it as checked.
            Run("insert into TP_PC_MouldCheckedDetail (CheckedID, MouldID) values (?, ?)", check, mould);
            ActionResult done = pda.UpdateMouldCheckedGet(tag, "u", "pw", k, check, tag + "M");
            Assert.Equal(0, done.Status);
            Assert.Equal("产品【" + tag + "M】盘点成功", done.Message);
            // After the scan, both MouldCount and CheckedCount are 1.
            JToken info = Ok(pda.GetUpdateMouldCheckedInfoGet(tag, "u", "pw", k, check))["Table"].Single();
            Assert.Equal(1, (int)info["MouldCount"]);
            Assert.Equal(1, (int)info["CheckedCount"]);
        }

        [Fact]
        public void P6CancelLoadCarTakesTheProductOffTheCar()
        {
            int kiln = Id("insert into TP_MST_Kiln (AccountID, KilnCode, KilnName) values (?, 'K1', 'Kiln')", account);
            int car = Id("insert into TP_MST_KilnCar (AccountID, KilnID, KilnCarCode, KilnCarName) values (?, ?, 'C1', 'Car')", account, kiln);
            int load = Proc("Load");
            Book("D", proc);
            // A second booking at the load procedure on car C1 replaces the in-production row for
            // D.
            Book("D", load, car);
            // An empty string means the cancel succeeded.
            Assert.Equal("", (string)Ok(pda.AddCancelLoadCar(tag, "u", "pw", k, load, tag + "D")));
            // The piece is back at proc with no kiln car.
            Assert.Equal(proc, N("select ProcedureID from TP_PM_InProduction where KilnCarID is null and BarCode = ?", tag + "D"));
        }

        [Fact]
        public void P7SemiTestBatchIsStored()
        {
            Book("E", proc);
            Assert.Equal("", (string)Ok(pda.AddSemiTest(tag, "u", "pw", k, new[] { new SemiTestEntity { ProcedureID = proc,
                SemiTestDetails = new[] { new SemiTestDetailEntity { BarCode = tag + "E" } } } })));
            // One detail gives an OKNum of 1.
            Assert.Equal(1, N("select OKNum from TP_PM_SemiTest where AccountID = ?", account));
        }

        [Fact]
        public void P8PickLists()
        {
            // One dictionary value is flagged 1 and one 0, plus goods flagged 0.
            Run("insert into TP_MST_DataDictionary (AccountID, DictionaryType, DictionaryValue, ValueFlag) values (?, 'T', 'Red', 1), (?, 'T', 'Old', 0); " +
                "insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName, ValueFlag) values (?, 'X', 'Gone', 0)", account, account, account);
            // GetDictionaryData with 1 returns only the value flagged 1.
            Assert.Equal("Red", (string)Ok(pda.GetDictionaryData(tag, "u", "pw", k, 1, "T")).Single()["DictionaryValue"]);
            // SerachGoods with 0 returns only X, so the constructor's goods is not among them.
            Assert.Equal("X", (string)Ok(pda.SerachGoods(tag, "u", "pw", k, 0)).Single()["GoodsCode"]);
        }

        [Fact]
        public void RecordDerivesReFireReworkFineAndDeduction()
        {
            int rework = Proc("Rework");
            // Links proc to the rework procedure; barcode F is then booked at proc, at the rework
            // procedure, and at proc again.
            Run("insert into TP_PM_ReworkProcedure (ProcedureID, ReworkProcedureID) values (?, ?)", proc, rework);
            int first = Book("F", proc);
            Book("F", rework);
            int second = Book("F", proc);
            int defect = Id("insert into TP_MST_Defect (AccountID, DefectCode, DefectName) values (?, 'D1', 'Crack')", account);
            int spot = Id("insert into TP_MST_DefectPosition (AccountID, DefectPositionCode, DefectPositionName) values (?, 'P1', 'Rim')", account);
            int fine = Id("insert into TP_MST_DefectFine (AccountID, DefectFineCode, DefectFineValue) values (?, 'F1', 'any')", account);
            int rim = Id("insert into TP_MST_DefectFine (AccountID, DefectFineCode, DefectFineValue) values (?, 'F2', 'rim')", account);
            int cut = Id("insert into TP_MST_DefectDeduction (AccountID, DefectDeductionCode, DefectDeductionNum) values (?, 'C1', 2.5)", account);
            // Fine F1 has no position and fine F2 is tied to Rim; deduction C1 (2.5) is tied to
            // the defect. The second booking gets two defect rows, the first at Rim and the second
            // without a position.
            Run("insert into TP_MST_DefectFineRelation (AccountID, DefectFineID, DefectID, DefectPositionID) values (?, ?, ?, null), (?, ?, ?, ?); " +
                "insert into TP_MST_DefectDeductionRelation (AccountID, DefectDeductionID, DefectID) values (?, ?, ?); " +
                "insert into TP_PM_ProductionDefect (ProductionDataID, BarCode, DefectID, DefectPositionID) values (?, ?, ?, ?), (?, ?, ?, null)",
                account, fine, defect, account, rim, defect, spot, account, cut, defect, second, tag + "F", defect, spot, second, tag + "F", defect);

            JToken a = Record(first)[0], b = Record(second)[0];
            Assert.Equal(rework, (int)a["ReworkProcedureID"]);
            // The first booking is not a re-fire and reports the rework procedure; the booking
            // after the rework is a re-fire.
            Assert.Equal(0, (int)a["IsReFire"]);
            Assert.Equal(1, (int)b["IsReFire"]);
            // The defect at Rim gets the position-specific fine "rim", and the one without a
            // position gets "any".
            Assert.Equal(new[] { "rim", "any" }, b["PDADefects"].Select(d => (string)d["DefectFineValue"]));
            // The deduction is tied to the defect alone, so the position-less defect also carries
            // 2.5.
            Assert.Equal(2.5m, (decimal)b["PDADefects"][1]["DefectDeductionNum"]);
        }

        [Fact]
        public void RefusalsAnswer999WithTheirReason()
        {
            // An empty responsible list is refused with its own message.
            ActionResult noStaff = pda.AddScrapProductGet(tag, "u", "pw", k, new ScrapProductEntity(), new ResponProcedureEntity(), new ScrapResponsibleEntity[0]);
            Assert.Equal("没有选择责任人", noStaff.Message);
            // An unknown barcode gives Status 999 and the message from
            // Constant.PDA_RESULT_ALLOW_ERR.
            ActionResult none = pda.GetProductionData(tag, "u", "pw", k, proc, tag + "none");
            Assert.Equal(999, none.Status);
            Assert.Equal(Constant.PDA_RESULT_ALLOW_ERR, none.Message);
            ActionResult unknown = pda.ScrapProductChackGet(tag, "u", "pw", k, tag + "none");
            // The scrap check for an unknown barcode gives "-1" with its own message.
            Assert.Equal("-1", unknown.Result);
            Assert.Equal("在产品中没有该条码", unknown.Message);
        }
    }
}
