/*
 * Integration tests for scrapping, undoing steps, the cancel time limit and clearing work in
 * process through PMModuleService, each on a fresh account marked by a random tag. Book writes a
 * production step and copies it into the in-process table. Finish copies a step into finished
 * products, and Wip reads a barcode's in-process row back through the service. Barcodes passed to
 * these helpers and to the service are prefixed with tag, so each test sees only its own rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class PMScrapTests
    {
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly SUserInfo user;
        private readonly PMModuleService service;
        private readonly int goods, p1, p2, s1, s2;

        public PMScrapTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'Scrap')", tag);
            // UserID 1 is used as is; no user row is inserted for it.
            user = new SUserInfo { AccountID = account, AccountCode = tag, UserID = 1, UserCode = "admin" };
            service = PassedCheck.As(new PMModuleService(), user);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'Basin')", account, tag);
            p1 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'Fettle')", account);
            p2 = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P2', 'Load')", account);
            s1 = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S1', 'Ann')", account);
            s2 = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S2', 'Bo')", account);
        }

        // 条码完成一步（可带窑车），在产品随之更新
        private int Book(string barcode, int procedure, int? car = null)
        {
            // Steps are booked for user 1. car is stored only when given; null leaves the step
            // without a kiln car.
            int id = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, KilnCarID) values (?, ?, ?, ?, 1, ?)",
                user.AccountID, tag + barcode, goods, procedure, car);
            // replace into removes any row that clashes on a unique key before inserting. So the
            // barcode's in-process row moves to this newest step instead of being duplicated.
            DbHelper.ExecuteNonQuery("replace into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID, KilnCarID) " +
                "select AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID, KilnCarID from TP_PM_ProductionData where ProductionDataID = ?", id);
            return id;
        }

        private static void Finish(int step)
        {
            // Only adds the finished row and leaves the in-process row in place. The undo test
            // deletes that row itself, and the report test relies on it staying.
            DbHelper.ExecuteNonQuery("insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID, ProductionDataID) " +
                "select AccountID, BarCode, GoodsID, ProductionDataID from TP_PM_ProductionData where ProductionDataID = ?", step);
        }

        private static DataRow One(DataSet ds)
        {
            Assert.Equal(1, ds.Tables[0].Rows.Count);
            return ds.Tables[0].Rows[0];
        }

        private DataRow Wip(string barcode)
        {
            // Gives null when the barcode has no in-process row, so tests can assert that it left
            // work in process.
            DataTable t = service.GetInProductionAndProductionData(tag + barcode).Tables[0];
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        private int Scrap(string barcode, int staff)
        {
            // Each scrap here blames procedure p1 and one staff member. The result is the SPId, or
            // -1 when the barcode was never booked.
            return service.AddScrapProduct(new ScrapProductEntity { BarCode = tag + barcode, Remarks = "crack" }, new ResponProcedureEntity { ProcedureID = p1 },
                new List<ScrapResponsibleEntity> { new ScrapResponsibleEntity { StaffID = staff } });
        }

        [Fact]
        public void ScrapLeavesWipWithResponsibilityAndCancelPutsItBack()
        {
            // The piece passes p1 and then p2. Scrapping removes it from work in process, and the
            // responsibility for p1 points at the p1 step, fettled.
            int fettled = Book("S", p1);
            Book("S", p2);
            int spid = Scrap("S", s1);
            Assert.Null(Wip("S"));
            Assert.Equal("1", service.ScrapProductChack(tag + "S"));
            Assert.Equal(fettled, One(service.GetResponProcedureBySPId(spid))["ProductionDataID"]);
            DataRow before = One(service.GetScrapResponsibleBySPId(spid));
            Assert.Equal(s1, before["StaffID"]);

            // The update moves responsibility to p2, adds s2 and removes s1's row by its
            // ScrapResponsibleID. One is expected.
            Assert.Equal(1, service.UpdateScrapProduct(new ScrapProductEntity { SPId = spid, Remarks = "edge" }, new ResponProcedureEntity { ProcedureID = p2 },
                new List<ScrapResponsibleEntity> { new ScrapResponsibleEntity { StaffID = s2 } },
                new List<ScrapResponsibleEntity> { new ScrapResponsibleEntity { ScrapResponsibleID = (int)before["ScrapResponsibleID"] } }));
            DataRow respon = One(service.GetResponProcedureBySPId(spid));
            Assert.Equal(p2, respon["ProcedureID"]);
            Assert.Equal(s2, One(service.GetScrapResponsibleByResponProcedureID((int)respon["ResponProcedureID"]))["StaffID"]);
            Assert.Equal("edge", One(service.GetScrapProduct(new ScrapProductEntity { BarCode = tag + "S", AuditStatus = 0 }))["Remarks"]);

            // Cancelling returns the scrap's SPId and restores the piece at p2, its last step
            // before scrapping.
            Assert.Equal(spid, service.AddCancelScrapProduction(tag + "S").Result);
            Assert.Equal(p2, Wip("S")["ProcedureID"]);
            Assert.Equal("0", service.ScrapProductChack(tag + "S"));
        }

        [Fact]
        public void AuditedScrapIsNeitherEditedNorCancelled()
        {
            // A barcode that was never booked cannot be scrapped: Add gives -1 and the check reply
            // starts with -1:.
            Assert.Equal(-1, Scrap("none", s1));
            Assert.StartsWith("-1:", service.ScrapProductChack(tag + "none"));
            Book("A", p1);
            int spid = Scrap("A", s1);
            // Once audited, the scrap counts as waste, an edit returns 0, and a cancel is refused
            // with OtherStatus -2.
            Assert.Equal(1, service.AuditScrapProduct(new ScrapProductEntity { SPId = spid }));
            Assert.Equal(1, service.CheckWasteScrapProduct(tag + "A"));
            Assert.Equal(0, service.UpdateScrapProduct(new ScrapProductEntity { SPId = spid }, null, null, null));
            Assert.Equal(-2, service.AddCancelScrapProduction(tag + "A").OtherStatus);
        }

        [Fact]
        public void UndoVoidsTheStepAndMovesTheBarcodeBack()
        {
            int car = Id("insert into TP_MST_KilnCar (AccountID, KilnID, KilnCarCode, KilnCarName) values (?, 1, ?, 'Car')", user.AccountID, tag);
            int first = Book("C", p1);
            int loaded = Book("C", p2, car);
            // Undoing p1 gives -3 because the barcode's latest step is p2.
            Assert.Equal(-3, service.CheckCancelLoadCar(p1, tag + "C").Result);

            // A null reply means success. The loaded step gets ValueFlag 0, and in-process points
            // back at the first step.
            Assert.Null(service.AddCancelLoadCar(p2, tag + "C"));
            Assert.Equal(0, Convert.ToInt32(DbHelper.ExecuteScalar("select ValueFlag from TP_PM_ProductionData where ProductionDataID = ?", loaded)));
            Assert.Equal(first, Wip("C")["ProductionDataID"]);
            // With only the p1 step left, AddChancelBarCode refuses with -1. Undoing the mud
            // delivery succeeds and keeps an in-process row with no procedure.
            Assert.Equal(-1, service.AddChancelBarCode(tag + "C").OtherStatus);
            Assert.Equal(1, service.AddChancelDeliverMudBarCode(tag + "C").Result);
            Assert.Equal(DBNull.Value, Wip("C")["ProcedureID"]);

            Book("F", p1);
            int finished = Book("F", p2);
            Finish(finished);
            // The finished piece is taken out of in-process by hand. Cancelling the finish brings
            // it back at p1, the step before the finishing one.
            DbHelper.ExecuteNonQuery("delete from TP_PM_InProduction where ProductionDataID = ?", finished);
            Assert.Equal(1, service.AddChancelFinishedproduct(tag + "F").Result);
            Assert.Equal(p1, Wip("F")["ProcedureID"]);
        }

        [Fact]
        public void CancelRefusedAfterTheDaysWhereTheSettingLimits()
        {
            DateTime old = DateTime.Now.AddDays(-3);
            // A step three days old with a limit of 2 is allowed while the setting row is absent
            // and refused once the row exists. A limit of 5 allows it again.
            Assert.Equal(1, service.BarcodeAllowCancel(old, 2, "S_PM_X").Result);
            DbHelper.ExecuteNonQuery("insert into TP_MST_SystemSetting (AccountID, SettingCode, SettingType, SettingName, SettingValue) values (?, 'S_PM_X', 'PM', 'L', '1')", user.AccountID);
            Assert.Equal(0, service.BarcodeAllowCancel(old, 2, "S_PM_X").Result);
            Assert.Equal(1, service.BarcodeAllowCancel(old, 5, "S_PM_X").Result);
        }

        [Fact]
        public void WipClearedFromThreeReportsAndResetBringsItBack()
        {
            // W1 is in process at p1. W2 is in process and also finished. G exists only as today's
            // grouting detail, with no step.
            Book("W1", p1);
            Finish(Book("W2", p1));
            int daily = Id("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate) values (?, 0, curdate())", user.AccountID);
            DbHelper.ExecuteNonQuery("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, GoodsID, BarCode) values (?, ?, ?)", daily, goods, tag + "G");

            // Report 2108 lists both pieces at p1, report 2110 only W2 (in process yet finished),
            // and report 2112 only G.
            Assert.Equal(2, service.GetPM2108Data(new RPT010401_SE { ProcedureIDs = p1 + "" }).Data.Tables[0].Rows.Count);
            Assert.Equal(tag + "W2", One(service.GetPM2110Data(new FPM2110_SE { GoodsCode = tag }).Data)["BarCode"]);
            Assert.Equal(tag + "G", One(service.GetPM2112Data(new FPM2112_SE()).Data)["BarCode"]);

            // Each clearing returns 1, and afterwards G is gone from report 2112.
            Assert.Equal(1, service.SaveClearAllInproductionTrash(new FPM2110_SE()));
            Assert.Equal(1, service.SaveClearAllInproduction(new RPT010401_SE()));
            Assert.Equal(1, service.SaveClearInproductionTmp(tag + "G"));
            Assert.Empty(service.GetPM2112Data(new FPM2112_SE()).Data.Tables[0].Rows);

            // Resetting W2 alone gives 0. The comma-separated list of W1 and G gives 2, W1 returns
            // at p1, and G returns as a row with no procedure.
            Assert.Equal(0, service.ResetBarCode(tag + "W2"));
            Assert.Equal(2, service.ResetSelectedBarCode(tag + "W1," + tag + "G"));
            Assert.Equal(p1, Wip("W1")["ProcedureID"]);
            Assert.Equal(DBNull.Value, Wip("G")["ProcedureID"]);
        }
    }
}
