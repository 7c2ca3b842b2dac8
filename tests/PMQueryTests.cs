/*
 * Integration tests for the production-tracking queries of PMModuleService, each run on a database
 * account created fresh for the test instance. The constructor inserts an account with two users,
 * one goods and two procedures. Pass and Defect write production rows directly with DbHelper, and
 * Pieces builds the shared scenario that every test starts from. Each test then reads that
 * scenario back through the service and checks row counts, the in-process position, report sums,
 * edit stamps and all-or-nothing saves.
 */
using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class PMQueryTests
    {
        /// <summary>
        /// A random ten-character code keeps this instance's account, goods and barcodes apart from
        /// other runs, so filters on GoodsCode or BarCode see only this test's rows.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly PMModuleService service;
        /// <summary>
        /// other is the second user, w2. goods is the only goods, and its code equals code. p1 and
        /// p2 are the two procedures, in the order pieces pass them.
        /// </summary>
        private readonly int other, goods, p1, p2;
        private string B1 => code + "1";
        private string B2 => code + "2";

        public PMQueryTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PM')", code);
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'Worker', 'x')", account) };
            other = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w2', 'Other', 'x')", account);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'B')", account, code);
            p1 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'F')", account);
            p2 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P2', 'G')", account);
            service = PassedCheck.As(new PMModuleService(), user);
        }

        // 条码过一道工序：生产数据一行，在产品停在这里
        private int Pass(string barcode, int procedure, int userID)
        {
            // Each passage is a new production row, and id identifies it for Defect and for
            // DeleteProductionDataByID.
            int id = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID) values (?, ?, ?, ?, ?)",
                user.AccountID, barcode, goods, procedure, userID);
            // The upsert relies on a unique key on the in-process table. A second pass of the same
            // barcode moves its existing row to the new procedure and passage instead of adding
            // another row.
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID) values (?, ?, ?, ?, ?) " +
                "on duplicate key update ProcedureID = values(ProcedureID), ProductionDataID = values(ProductionDataID)", user.AccountID, barcode, goods, procedure, id);
            return id;
        }

        /// <summary>
        /// Records one defect with DefectID 1 for a passage and copies its barcode. Blame goes to
        /// p1 and w1 whichever procedure the passage was at.
        /// </summary>
        private void Defect(int productionDataID)
        {
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionDefect (ProductionDataID, BarCode, DefectID, DutyProcedureID, DutyUserID) " +
                "select ProductionDataID, BarCode, 1, ?, ? from TP_PM_ProductionData where ProductionDataID = ?", p1, user.UserID, productionDataID);
        }

        // b1 在产（P1 由 w1、P2 由 w2），b2 过了 P1（有不良）已成品
        private int Pieces()
        {
            Pass(B1, p1, user.UserID);
            int last = Pass(B1, p2, other);
            Defect(Pass(B2, p1, user.UserID));
            // B2 leaves in-process and becomes finished in one multi-statement call. The final
            // state is three passages, one in-process row (B1 at p2) and one finished row (B2).
            DbHelper.ExecuteNonQuery("delete from TP_PM_InProduction where BarCode = ?; insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID) values (?, ?, ?)",
                B2, user.AccountID, B2, goods);
            // Returns B1's passage at p2, its latest one.
            return last;
        }

        [Fact]
        public void ProductionWipFinishedAndMonthlyReport()
        {
            Pieces();
            var search = new SearchProductionDataEntity { GoodsCode = code };
            // Two rows are expected from SearchProductionData, while GetProductionData gives one
            // row per passage, which makes three.
            Assert.Equal(2, service.SearchProductionData(search).Rows.Count);
            Assert.Equal(3, service.GetProductionData(search).Rows.Count);
            // Only rows of w1 are expected, so B1's passage by w2 must not appear.
            Assert.All(service.GetProductionDataPDA(search).Select(), r => Assert.Equal("w1", r["UserCode"]));
            Assert.Equal(p2, service.GetInProductionData(new SearchInProductionEntity { GoodsCode = code }).Tables[0].Rows[0]["ProcedureID"]);
            // With HandoverFlag 0 and this goods code, the only finished piece, B2, is found.
            Assert.Equal(B2, service.GetFinishedProductionData(new SearchFinishedProductEntity { HandoverFlag = 0, GoodsCode = code }).Tables[0].Rows[0]["BarCode"]);
            Assert.Equal(goods, service.GetGoodsInfoBybarcode(B2).Tables[0].Rows[0]["GoodsID"]);
            Assert.Single(service.GetFinishedProductGroutingInfoBybarcode(B2).Tables[0].Rows);

            DataSet month = service.GetFPM0101SData(new FPM0101_SE { BeginDate = DateTime.Today, EndDate = DateTime.Today });
            // The row for p1 counts B1 and B2 as output, which gives 2, and B2's single defect.
            // Table 1 sums output over all three passages. Counts come back as long values.
            DataRow fettling = month.Tables[0].Select("ProcedureID = " + p1).Single();
            Assert.Equal(2L, fettling["OutputNum"]);
            Assert.Equal(1L, fettling["DefectNum"]);
            Assert.Equal(3L, month.Tables[1].Rows.Cast<DataRow>().Sum(r => (long)r["OutputNum"]));
        }

        [Fact]
        public void DeletingTheLastPassageTakesTheWipBack()
        {
            int last = Pieces();
            // A defect is attached to the passage about to be deleted, so the test can check that
            // the delete removes the defect rows too.
            Defect(last);
            // Deleting B1's latest passage must put B1's in-process row back at p1, its previous
            // passage, with AllowStop 1.
            Assert.Equal(1, service.DeleteProductionDataByID(last));
            DataRow wip = service.GetInProductionDataList(B1).Tables[0].Rows[0];
            Assert.Equal(p1, wip["ProcedureID"]);
            Assert.Equal(1, wip["AllowStop"]);
            Assert.Equal(0L, DbHelper.ExecuteScalar("select count(*) from TP_PM_ProductionDefect where ProductionDataID = ?", last));
            Assert.Equal(0, service.GetProductionDataByID(last).Tables[0].Rows.Count);
        }

        private DataRow Sheet(int rapID)
        {
            // Lists the sheets with an empty search and picks the one with this RAPID. Single
            // fails the test on zero or several matches.
            return service.SearcStaffAdminRAPInfo(new SearchProgressRAPEntity()).Tables[0].Select("RAPID = " + rapID).Single();
        }

        [Fact]
        public void FettlingSheetComputesEditsWithItsStampAndFreezesWhenApproved()
        {
            Pieces();
            var sheet = new PMProgressRAPEntity { RAPDate = DateTime.Today, UserID = user.UserID, ProcedureID = p1, BeginDate = DateTime.Today, EndDate = DateTime.Today };
            // A sheet for user ID 1, which is not a user of this account, is refused with a
            // message instead of an ID.
            Assert.Equal("工号不存在", service.SaveStaffProgressRAPInfo(new PMProgressRAPEntity { UserID = 1 }, WCFConstant.FormMode.Add).Message);
            sheet.RAPID = service.SaveStaffProgressRAPInfo(sheet, WCFConstant.FormMode.Add).ID;

            // For w1 at p1, two pieces were produced (B1 and B2) and one defect is charged to w1.
            // So DefectRate is 1/2 = 0.5 and ValueFlag becomes 1.
            Assert.Equal(1, service.SetStaffProgressRAPValueFlag(sheet.RAPID).AffectRow);
            DataRow row = Sheet(sheet.RAPID);
            Assert.Equal(new object[] { 2, 1, 0.5m, (sbyte)1 }, new[] { row["ProductionNum"], row["DefectNum"], row["DefectRate"], row["ValueFlag"] });

            sheet.RAPAmount = -20;
            // An edit without OPTimeStamp changes nothing. Only the stamp read from the row lets
            // the edit through, and that edit resets ValueFlag to 0.
            Assert.Equal(0, service.SaveStaffProgressRAPInfo(sheet, WCFConstant.FormMode.Edit).AffectRow);
            sheet.OPTimeStamp = (DateTime)row["OPTimeStamp"];
            Assert.Equal(1, service.SaveStaffProgressRAPInfo(sheet, WCFConstant.FormMode.Edit).AffectRow);
            row = Sheet(sheet.RAPID);
            Assert.Equal(-20m, row["RAPAmount"]);
            Assert.Equal((sbyte)0, row["ValueFlag"]);

            // The stamp is read again because the edit changed it. After approving with false,
            // ApprovalState is 2 and recomputing the values returns a message.
            sheet.OPTimeStamp = (DateTime)row["OPTimeStamp"];
            Assert.Equal(1, service.SaveStaffProgressRAPApprovalInfo(sheet, false).AffectRow);
            Assert.Equal((sbyte)2, Sheet(sheet.RAPID)["ApprovalState"]);
            Assert.NotNull(service.SetStaffProgressRAPValueFlag(sheet.RAPID).Message);
        }

        [Fact]
        public void SemiTestSavesAllOrNothingAndDeletesOnlyPending()
        {
            Pieces();
            // Each test has one OK detail and one defect detail charged to w2, both for B1, so
            // each saved test has TestNum 2 and OKNum 1.
            var test = new SemiTestEntity { ProcedureID = p1, SemiTestDetails = new[] { new SemiTestDetailEntity { BarCode = B1 },
                new SemiTestDetailEntity { BarCode = B1, DefectID = 1, DutyUserID = other } } };
            // The second test names B2, which is finished and not in process. The whole batch is
            // rejected, the message names B2, and not even the valid first test is saved.
            Assert.Equal("条码不在在产品中：" + B2,
                service.AddSemiTest(new[] { test, new SemiTestEntity { SemiTestDetails = new[] { new SemiTestDetailEntity { BarCode = B2 } } } }));
            Assert.Empty(service.SearchSemiTestList(new SemiTestEntity()).Tables[0].Rows);

            Assert.Equal("", service.AddSemiTest(new[] { test, test }));
            DataRow[] list = service.SearchSemiTestList(new SemiTestEntity { ProcedureID = p1 }).Tables[0].Select();
            Assert.Equal(new object[] { 2, 1 }, new[] { list[0]["TestNum"], list[0]["OKNum"] });
            int first = (int)list[0]["SemiTestID"], second = (int)list[1]["SemiTestID"];
            DataSet info = service.SearchSemiTestInfo(first);
            Assert.Equal(2, info.Tables[1].Rows.Count);
            Assert.Equal("Other", service.SearchSemiTestDetailInfo((int)info.Tables[1].Rows[1]["SemiTestDetailID"]).Tables[0].Rows[0]["DutyUserName"]);
            // Two tests with two details each give four rows for B1.
            Assert.Equal(4, service.GetSearchSemiTestListModule(new SemiTestDetailEntity { BarCode = B1 }).Tables[0].Rows.Count);

            DateTime stamp = (DateTime)service.GetSemiTestByID(first).Tables[0].Rows[0]["OPTimeStamp"];
            // The stamp read earlier matches only until UpdateSemiTestByID changes the row. After
            // that the updated test cannot be deleted, while the untouched second one can.
            Assert.Equal(1, service.ValidateOPTimeStamp(first, stamp));
            Assert.Equal(1, service.UpdateSemiTestByID(first, 1));
            Assert.Equal(0, service.ValidateOPTimeStamp(first, stamp));
            Assert.Equal(0, service.DeleteSemiTestDataByID(first));
            Assert.Equal(1, service.DeleteSemiTestDataByID(second));
            Assert.Single(service.SearchSemiTestList(new SemiTestEntity()).Tables[0].Rows);
        }
    }
}
