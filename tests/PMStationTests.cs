/*
 * Integration tests for station scanning, kiln car booking, inspection rework and batch checks in
 * PMModuleService, plus the smart device service reached through the test host. The constructor
 * sets up one account with user w1 and one goods. It adds five procedures that the goods uses and
 * w1 may work, a grouting day and one kiln car. Piece adds a grouted barcode to that day. Book and
 * Check reduce the service's DataTable reply to its out_errMsg text, where an empty string means
 * accepted.
 */
using System;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    /// <summary>
    /// Station scanning, inspection and kiln cars (PMModuleService) and the smart device over the host.
    /// Procedures P[0..4] in flow order: trimming, load car, unload car, inspection, finished.
    /// </summary>
    [Collection("Host")]
    public class PMStationTests
    {
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly PMModuleService service;
        private readonly ISmartDevice device;
        /// <summary>
        /// Indexed in flow order; P[i] gets DisplayNo i+1.
        /// </summary>
        private readonly int[] P = new int[5];
        private readonly int goods, daily, car;

        /// <summary>
        /// HostFixture reaches the constructor through the Host test collection, and xUnit does not
        /// run classes of one collection in parallel.
        /// </summary>
        public PMStationTests(HostFixture fixture)
        {
            device = fixture.Client<ISmartDevice>("SmartDeviceService");
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PM')", code);
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'Worker', 'x')", account) };
            service = PassedCheck.As(new PMModuleService(), user);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, 'G1', 'Basin')", account);
            for (int i = 0; i < 5; i++)
            {
                // ModelType follows the array {0,1,2,0,3}: P[1], P[2] and P[4] each get a distinct
                // value, and P[0] and P[3] share 0.
                P[i] = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName, DisplayNo, ModelType) values (?, ?, ?, ?, ?)",
                    account, "P" + i, "P" + i, i + 1, new[] { 0, 1, 2, 0, 3 }[i]);
                // Each procedure is linked to the goods and to w1, so w1 may book at all five.
                DbHelper.ExecuteNonQuery("insert into TP_MST_GoodsProcedure values (?, ?); insert into TP_PC_ProcedureUser values (?, ?)", P[i], goods, P[i], user.UserID);
            }
            daily = Id("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate) values (?, 1, '2026-03-01')", account);
            // The kiln is inserted first and its key goes into the car row, so car C1 belongs to
            // kiln K1.
            car = Id("insert into TP_MST_KilnCar (AccountID, KilnID, KilnCarCode, KilnCarName) values (?, ?, 'C1', 'Car 1')", account,
                Id("insert into TP_MST_Kiln (AccountID, KilnCode, KilnName) values (?, 'K1', 'Kiln')", account));
        }

        /// <summary>
        /// A grouted piece with its barcode
        /// </summary>
        private string Piece(string name)
        {
            DbHelper.ExecuteNonQuery("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, GoodsID, BarCode, GroutingFlag) values (?, ?, ?, '1')", daily, goods, code + name);
            return code + name;
        }

        private string Book(int procedure, string barcode, object kilnCarID = null)
        {
            // A one-row table in the station's input shape. A null kilnCarID leaves the cell
            // empty.
            DataTable t = new DataTable("Table");
            t.Columns.Add("BarCode");
            t.Columns.Add("KilnCarID");
            t.Rows.Add(barcode, kilnCarID);
            // Appending an empty string turns a null or DBNull message into text, so success
            // compares equal to an empty string.
            return service.AddWorkPiece(procedure, t).Rows[0]["out_errMsg"] + "";
        }

        private string Check(int procedure, string barcode) => service.CheckBarcode(procedure, barcode).Tables[0].Rows[0]["out_errMsg"] + "";

        private static object One(DataSet ds, string column)
        {
            Assert.Single(ds.Tables[0].Rows);
            return ds.Tables[0].Rows[0][column];
        }

        private static object Scalar(string sql, params object[] values) => DbHelper.ExecuteScalar(sql, values);

        [Fact]
        public void SmartDeviceReportsABarcodeAtAProcedureOverTheHost()
        {
            string a = Piece("A");
            // The device echoes its test input. A wrong password gives EU-01 and books nothing.
            Assert.Equal("ping is ok", device.Test("ping"));
            Assert.Equal("EU-01", device.AddWorkPieceByStatus(code, "w1", "wrong", P[0], a, ""));
            // With password x the booking succeeds, keeps the remarks on the production row and
            // puts the piece in process at P[0].
            Assert.Equal("OK", device.AddWorkPieceByStatus(code, "w1", "x", P[0], a, "by device"));
            Assert.Equal("by device", Scalar("select Remarks from TP_PM_ProductionData where BarCode = ? and ProcedureID = ?", a, P[0]));
            Assert.Equal(P[0], Convert.ToInt32(Scalar("select ProcedureID from TP_PM_InProduction where BarCode = ?", a)));
            // Booking P[0] again gives EP-02, and an unknown barcode gives EP-01. An unknown user
            // gives EU-01, the same as a wrong password.
            Assert.Equal("EP-02", device.AddWorkPieceByStatus(code, "w1", "x", P[0], a, ""));
            Assert.Equal("EP-01", device.AddWorkPieceByStatus(code, "w1", "x", P[0], code + "none", ""));
            Assert.Equal("EU-01", device.AddWorkPieceByStatus(code, "nobody", "x", P[0], a, ""));
            // AddWorkPiece returns nothing to check, so the complete procedure is read instead. It
            // is still P[0] after the wrong password and P[3] after the right one.
            device.AddWorkPiece(code, "w1", "wrong", P[3], a);
            Assert.Equal(P[0], service.GetCompleteProcedureID(a));
            device.AddWorkPiece(code, "w1", "x", P[3], a);
            Assert.Equal(P[3], service.GetCompleteProcedureID(a));
        }

        [Fact]
        public void StationBooksAPieceOntoAKilnCarOffItAndIntoFinishedProducts()
        {
            string a = Piece("A");
            // Status 0 accepts w1 at P[0], and an unknown user gives 2.
            Assert.Equal(0, service.CheckProcedureUser(P[0], "w1").Status);
            Assert.Equal(2, service.CheckProcedureUser(P[0], "nobody").Status);
            Assert.Equal("", Book(P[0], a));
            // P[1] refuses a booking without a kiln car. C1 checks out there with status 0, and
            // after loading, the car lists the piece.
            Assert.Equal("装窑车工序需要窑车", Book(P[1], a));
            Assert.Equal(0, service.CheckKilnCar(P[1], "C1", 1).Status);
            Assert.Equal("", Book(P[1], a, car));
            Assert.Equal(a, service.GetKilnCarGoodsByKilnCarID(car).Tables[0].Rows[0]["BarCode"]);
            Assert.Equal(1, service.CheckKilnCarByIntoCar("C1", P[1]));
            // Once loaded, C1 gives status 2 at P[0], and an unknown car code gives 1.
            Assert.Equal(2, service.CheckKilnCar(P[0], "C1", 1).Status);
            Assert.Equal(1, service.CheckKilnCar(P[1], "none", 1).Status);

            // Unloading at P[2] is booked without a car, yet the new row records C1, carried over
            // from the load step. Checking C1 for unloading then gives 3.
            Assert.Equal("", Book(P[2], a));
            Assert.Equal(car, Convert.ToInt32(Scalar("select KilnCarID from TP_PM_ProductionData where BarCode = ? and ProcedureID = ?", a, P[2])));
            Assert.Equal(3, service.CheckKilnCar(P[2], "C1", 2).Status);

            // Saving at P[4] with level 7 takes the piece out of process and stores the level on
            // its finished row.
            Assert.Equal("", service.SaveProductionData(new ProductionDataEntity { BarCode = a, ProcedureID = P[4], GoodsLevelID = 7 }));
            Assert.Null(Scalar("select 1 from TP_PM_InProduction where BarCode = ?", a));
            Assert.Equal(7, Convert.ToInt32(Scalar("select GoodsLevelID from TP_PM_FinishedProduct where BarCode = ?", a)));
            Assert.Equal(P[4], service.GetCompleteProcedureID(a));
            // Four steps are listed: P[0], P[1], P[2] and P[4]. Checking the finished piece again
            // reports that it is already a finished product.
            Assert.Equal(4, service.GetCompleteProcedureIDPDA(a).Tables[0].Rows.Count);
            Assert.Contains("已是成品", Check(P[4], a));

            // Cancelling the finish empties the car and puts the piece back in process, joined
            // again to its grouting detail.
            Assert.Equal(1, service.AddChancelFinishedproduct(a).Result);
            Assert.Empty(service.GetKilnCarGoodsByKilnCarID(car).Tables[0].Rows);
            Assert.NotNull(Scalar("select 1 from TP_PM_InProduction i join TP_PM_GroutingDailyDetail d using (GroutingDailyDetailID) where i.BarCode = ?", a));
        }

        [Fact]
        public void ADefectFoundAtInspectionSendsThePieceBackAndNamesTheResponsibleWorker()
        {
            string a = Piece("A");
            int defect = Id("insert into TP_MST_Defect (AccountID, DefectCode, DefectName) values (?, 'D1', 'Crack')", user.AccountID);
            // D1 is tied to P[0], and P[3] may rework to P[0] or P[2].
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProcedureDefect values (?, ?); insert into TP_PM_ReworkProcedure values (?, ?), (?, ?)",
                P[0], defect, P[3], P[0], P[3], P[2]);
            Book(P[0], a);
            Book(P[3], a);
            // After inspection at P[3] the piece cannot return to P[0]. By barcode, only P[0] is
            // offered for rework, though P[3] has two rework targets.
            Assert.Equal("条码[" + a + "]不能到达该工序", Check(P[0], a));
            Assert.Equal(P[0], One(service.GetReworkProcedureByBarcode(P[3], a), "ReworkProcedureID"));
            Assert.Equal(2, service.GetReworkProcedureByProcedureID(P[3]).Tables[0].Rows.Count);

            int inspected = service.GetCompleteProductionDataID(a);
            // A defect charged to P[0] on the inspection step lets the piece back to P[0] but not
            // on to P[1].
            DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionDefect (ProductionDataID, BarCode, DefectID, DutyProcedureID) values (?, ?, ?, ?)", inspected, a, defect, P[0]);
            Assert.Equal("Crack", service.GetProductionDefectByProductionDataID(inspected).Tables[0].Rows[0]["DefectName"]);
            Assert.Equal("", Check(P[0], a));
            Assert.Contains("不能到达该工序", Check(P[1], a));

            Assert.Equal(defect, One(service.GetDefectByProcedure(P[0]), "DefectID"));
            DataSet duty = service.GetDutyProcedureByBarCode(a, defect);
            // The duty lookup names w1, who booked P[0]. After a staff member is linked to w1,
            // GetDutyStaffByUserIDAndJobs finds that staff from the duty row's ProductionDataID.
            Assert.Equal("w1", One(duty, "UserCode"));
            int staff = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S1', 'Staff')", user.AccountID);
            DbHelper.ExecuteNonQuery("insert into TP_MST_UserDeployStaff values (?, 5, ?, 6)", user.UserID, staff);
            Assert.Equal(staff, One(service.GetDutyStaffByUserIDAndJobs(Convert.ToInt32(One(duty, "ProductionDataID")), 0, 5), "StaffID"));
            // User ID 4 finds no staff.
            Assert.Empty(service.GetDutyStaffByUserID(4).Tables[0].Rows);
        }

        [Fact]
        public void AddCheckBarcodeBooksTheWholeBatchOrNothing()
        {
            string a = Piece("A");
            // One invalid barcode fails the whole batch with an invalid-barcode message and writes
            // no row for the valid one. The valid barcode alone then books.
            string err = service.AddCheckBarcode(P[0], new[] { new ProductionDataEntity { BarCode = a }, new ProductionDataEntity { BarCode = code + "none" } });
            Assert.StartsWith("无效条码", err);
            Assert.Null(Scalar("select 1 from TP_PM_ProductionData where BarCode = ?", a));
            Assert.Equal("", service.AddCheckBarcode(P[0], new[] { new ProductionDataEntity { BarCode = a } }));
        }

        [Fact]
        public void DryRepairRecyclingAndMudCartChecksApplyTheirOwnRules()
        {
            string a = Piece("A"), b = Piece("B");
            // A piece that is only grouted passes the mud delivery check but fails the dry repair
            // check as not in process.
            Assert.Equal("", service.CheckBarcodeDeliverMud(P[0], a).Tables[0].Rows[0]["out_errMsg"]);
            Assert.Contains("不在产", service.CheckDryRepairBarcode(P[0], a).Tables[0].Rows[0]["out_errMsg"] + "");
            // The first call returns 1 and a repeat returns 0. The mud delivery check still passes
            // after it.
            Assert.Equal(1, service.AddPublicBodyProduct(a));
            Assert.Equal(0, service.AddPublicBodyProduct(a));
            Assert.Equal("", service.CheckBarcodeDeliverMud(P[0], a).Tables[0].Rows[0]["out_errMsg"]);
            Book(P[3], b);
            // A piece booked at P[3] is refused as already delivered until its mud delivery is
            // undone; then both checks pass.
            Assert.Contains("已交坯", service.CheckBarcodeDeliverMud(P[0], b).Tables[0].Rows[0]["out_errMsg"] + "");
            Assert.Equal(1, service.AddChancelDeliverMudBarCode(b).Result);
            Assert.Equal("", service.CheckBarcodeDeliverMud(P[0], b).Tables[0].Rows[0]["out_errMsg"]);
            Assert.Equal("", service.CheckDryRepairBarcode(P[0], b).Tables[0].Rows[0]["out_errMsg"]);
            // The recycling check refuses b until RecyclingFlag is set on its in-process row,
            // which GetRecyclingflagByBarcode then reports as 1.
            Assert.Contains("不是回收品", service.CheckRecydingFlagBarcode(P[0], b).Tables[0].Rows[0]["out_errMsg"] + "");
            DbHelper.ExecuteNonQuery("update TP_PM_InProduction set RecyclingFlag = 1 where BarCode = ?", b);
            Assert.Equal(1, service.GetRecyclingflagByBarcode(b));
            Assert.Equal("", service.CheckRecydingFlagBarcode(P[0], b).Tables[0].Rows[0]["out_errMsg"]);
        }
    }
}
