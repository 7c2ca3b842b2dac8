/*
 * Integration tests that drive PMModuleService against a real database for semi-finished checks,
 * work-in-process stocktakes, handing finished products over to orders, and logo assignment. The
 * constructor creates a fresh account, user, goods and procedure under a random code. Each test
 * builds its own pieces and orders on top of them, so no test depends on another's rows. Helpers
 * insert work-in-process or finished pieces whose barcodes start with that code. Handled sends the
 * same user's request through PMModuleServiceNew.HandleRequest for the operations reached that
 * way. Assertions pin the service's status codes, counts and returned rows.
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
    public class PMCheckTests
    {
        /// <summary>
        /// Ten hex characters of a new GUID. xUnit builds a new instance for each test, so every
        /// test gets its own value. It serves as account code, goods code, order-number prefix and
        /// barcode prefix, which keeps one test's rows apart from another's.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly PMModuleService service;
        private readonly int goods, proc;

        public PMCheckTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PM')", code);
            // The user row refers to the account just created, and AccountCode is set to code.
            // Later asserts compare GoodsCode and StaffCode against that same string.
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "q1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'q1', 'QC', 'x')", account) };
            service = PassedCheck.As(new PMModuleService(), user);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'Bowl')", account, code);
            proc = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'P1', 'Fettle')", account);
        }

        /// <summary>
        /// Service results come back as object. Convert.ToInt32 lets asserts compare them with int
        /// literals whatever numeric type is boxed inside.
        /// </summary>
        private static int Int(object v) => Convert.ToInt32(v);

        // 在工序 proc 上的在产品（有生产数据）
        private string Wip(object logo = null)
        {
            // The barcode is the 10-character code plus 6 more hex characters, 16 in all. Each
            // piece is therefore unique but still carries the test's prefix.
            string b = code + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The production-data row goes in first because the in-production row stores its id.
            // logo stays null unless a test needs the piece already tagged, as the logo test does
            // with Wip(logo).
            int pd = Id("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, LogoID) values (?, ?, ?, ?, ?, ?)",
                user.AccountID, b, goods, proc, user.UserID, logo);
            DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, ProcedureID, ProductionDataID) values (?, ?, ?, ?, ?)",
                user.AccountID, b, goods, proc, pd);
            return b;
        }

        private string Finished()
        {
            // A finished piece gets only a finished-product row, with no production data or
            // in-production row. The handover scan accepts a piece in this state.
            string b = code + Guid.NewGuid().ToString("N").Substring(0, 6);
            DbHelper.ExecuteNonQuery("insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID) values (?, ?, ?)", user.AccountID, b, goods);
            return b;
        }

        /// <summary>
        /// Builds a one-column BarCode table, the shape SaveFinishedHandover takes. Passing no
        /// barcodes gives a table with no rows.
        /// </summary>
        private static DataTable Barcodes(params string[] barcodes)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("BarCode");
            foreach (string b in barcodes)
                dt.Rows.Add(b);
            return dt;
        }

        private int Order(string no) => Int(service.SaveOrder(new OrderEntity { OrderNo = code + no }).Result);

        /// <summary>
        /// Barcodes travel as one comma-separated string in the request properties, and the extra
        /// key/value pair carries the target id. A new PMModuleServiceNew is built on each call for
        /// the same user.
        /// </summary>
        private object Handled(string ns, string name, string key, object value, string barcodes)
        {
            ClientRequestEntity cre = new ClientRequestEntity { NameSpace = ns, Name = name };
            cre.Properties["Barcodes"] = barcodes;
            cre.Properties[key] = value;
            return PassedCheck.As(new PMModuleServiceNew(), user).HandleRequest(cre).Result;
        }

        [Fact]
        public void SemiCheckRecheckAndCancelFollowTheLatestValidCheck()
        {
            string b = Wip();
            // The staff member is linked to the user through TP_MST_UserStaff, which is how
            // GetSemiCheckDefectStaffByUserID is expected to find StaffCode = code.
            int staff = Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, ?, 'Ann')", user.AccountID, code);
            DbHelper.ExecuteNonQuery("insert into TP_MST_UserStaff (UserID, StaffID) values (?, ?)", user.UserID, staff);
            int defect = Id("insert into TP_MST_SemiCheckDefect (AccountID, DefectCode, DefectName) values (?, 'D1', 'Crack')", user.AccountID);

            // Before any check is saved, scanning the piece returns 0.
            Assert.Equal(0, Int(service.SemiCheckBarcode(b).Result));
            // The only procedure with production data for this piece is proc, so exactly one pass
            // procedure is expected.
            Assert.Equal(proc, Int(service.GetSemiCheckPassProcedure(b).Tables[0].Rows.Cast<DataRow>().Single()["ProcedureID"]));
            Assert.Equal(code, service.GetSemiCheckDefectStaffByUserID(user.UserID).Tables[0].Rows[0]["StaffCode"]);
            Assert.Equal(1, Int(service.AddSemiCheck(new[] { new SemiCheckEntity { BarCode = b, SemiCheckType = 1, SemiCheckDefectID = defect,
                DefectProcedureID = proc, DefectUserID = user.UserID, DefectStaffID = staff } }).Result));
            // Once a check exists, scanning the same barcode again reports -2 instead of a fresh
            // result.
            Assert.Equal(-2, service.SemiCheckBarcode(b).OtherStatus);
            int first = Int(service.ReSemiCheckBarcode(b).Result);
            service.AddSemiCheck(new[] { new SemiCheckEntity { BarCode = b, SemiCheckType = 2 } });
            // After the type-2 recheck is saved, ReSemiCheckBarcode reports -4.
            Assert.Equal(-4, service.ReSemiCheckBarcode(b).OtherStatus);

            DataRow[] checks = service.GetSemiCheck(new SemiCheckEntity { BarCode = b }).Tables[0].Select();
            // The two checks come back in table order with these value/defect pairs.
            Assert.Equal(new[] { "1/0", "2/1" }, checks.Select(r => r["SemiCheckValue"] + "/" + r["DefectNum"]));
            Assert.Equal("Ann", service.GetSemiCheckDefect(first).Tables[0].Rows[0]["DefectStaffName"]);
            Assert.Equal(code, service.GetSemiCheckByID(first).Tables[0].Rows[0]["GoodsCode"]);

            // Cancelling is expected to return the SemiCheckID of the first row listed. Afterwards
            // ReSemiCheckBarcode resolves to first again.
            Assert.Equal(checks[0]["SemiCheckID"], service.CancelSemiCheckBarcode(b).Result);
            Assert.Equal(first, Int(service.ReSemiCheckBarcode(b).Result));
            Assert.Equal(0, service.GetSemiCheckStatusFuntion());
        }

        [Fact]
        public void SemiCheckOfABarcodeNotInProductionSavesNothing()
        {
            string b = Wip();
            // One barcode is in production and one is not. The batch is refused with -1, and the
            // message names the unknown barcode.
            ServiceResultEntity r = service.AddSemiCheck(new[] { new SemiCheckEntity { BarCode = b }, new SemiCheckEntity { BarCode = code + "none" } });
            Assert.Equal(-1, r.OtherStatus);
            Assert.Contains(code + "none", r.Message);
            // The valid piece still scans as 0, so no check was saved for either barcode.
            Assert.Equal(0, Int(service.SemiCheckBarcode(b).Result));
        }

        [Fact]
        public void StocktakeConfirmsScannedPiecesAndClearsTheMissingOnesFromProduction()
        {
            string b1 = Wip(), b2 = Wip();
            // The procedure id is passed as a string. The two pieces made just above are the only
            // work in process at proc.
            DataTable wip = service.GetInCheckedDetail(proc + "").Tables[0];
            Assert.Equal(2, wip.Rows.Count);
            int id = service.SaveInChecked(wip.Rows.Cast<DataRow>().Select(r => new InProductionEntity { BarCode = r["BarCode"] + "" }).ToArray(), "month end");

            // The first scan of b1 counts (1). The repeat scan returns 0, so a barcode is never
            // counted twice.
            Assert.Equal(1, service.UpdateInChecked(id, b1));
            Assert.Equal(0, service.UpdateInChecked(id, b1));
            Assert.Equal(1, Int(service.GetInCheckedUserList(id).Tables[0].Rows[0]["CheckedNum"]));
            // Only the call that passes code, the account code, clears anything. It removes the
            // one unscanned piece, b2.
            Assert.Equal(0, service.SaveClearInCheckedAll(id, proc + "", "other", null, null));
            Assert.Equal(1, service.SaveClearInCheckedAll(id, proc + "", code, null, null));
            // b1 was scanned and stays in production, while b2 is gone from TP_PM_InProduction.
            Assert.Equal(new[] { b1 }, DbHelper.GetDataSet("select BarCode from TP_PM_InProduction where AccountID = ?", user.AccountID).Tables[0].Select().Select(r => r[0]));
            Assert.Equal(new object[] { b2 }, service.GetAllInCheckedDetail(id).Tables[0].Select("ClearFlag = 1").Select(r => r["BarCode"]));

            DataRow sum = service.GetInCheckedList().Tables[0].Rows[0];
            // Totals trace as 2 pieces listed, 1 scanned and 1 cleared.
            Assert.Equal("2/1/1", sum["TotalNum"] + "/" + sum["CheckedNum"] + "/" + sum["ClearNum"]);
            Assert.Equal(1, service.DisableInChecked(id));
            // A disabled stocktake drops out of GetInCheckedList, and clearing it returns 0.
            // Searching with ValueFlag 0 still finds it.
            Assert.Equal(0, service.GetInCheckedList().Tables[0].Rows.Count);
            Assert.Equal(0, service.SaveClearInChecked(id, b1));
            Assert.Equal(id, Int(service.GetAllInChecked(new InCheckedEntity { ValueFlag = 0 }).Tables[0].Rows[0]["InCheckedID"]));
        }

        [Fact]
        public void FinishedProductsAreHandedOverMovedCancelledAndGivenALogo()
        {
            int o1 = Order("A"), o2 = Order("B");
            // Saving an order number that already exists returns -9.
            Assert.Equal(-9, service.SaveOrder(new OrderEntity { OrderNo = code + "A" }).OtherStatus);
            string f1 = Finished(), f2 = Finished();

            ServiceResultEntity scan = service.FinishedHandoverBarcode(f1);
            Assert.True(Int(scan.Result) > 0);
            Assert.Equal(code, scan.Data.Tables[0].Rows[0]["GoodsCode"]);
            // Both pieces are handed over to o1, and the count 2 comes back.
            Assert.Equal(2, Int(service.SaveFinishedHandover(o1, Barcodes(f1, f2)).Result));
            // Scanning a piece that is already handed over reports -6. The cancel scan then shows
            // the order it went to.
            Assert.Equal(-6, service.FinishedHandoverBarcode(f1).OtherStatus);
            Assert.Equal(o1, Int(service.CancelFinishedHandoverBarcode(f1).Data.Tables[0].Rows[0]["OrderID"]));

            // Both pieces move to o2, and o2's HandoverNum becomes 2.
            Assert.Equal(2, Handled("F_PM_2406", "SetHandoveredOrder", "OrderID", o2, f1 + "," + f2));
            Assert.Equal(2, Int(service.GetOrderList(new OrderEntity { OrderNo = code + "B" }).Tables[0].Rows[0]["HandoverNum"]));
            Assert.Equal(1, Int(service.SaveChangeFinishedHandoverByBarcode(f1, o1).Result));
            Assert.Equal(1, Int(service.SaveCancelFinishedHandoverByBarcode(f2).Result));
            // Cancelling f2 a second time reports -7, so only f1 is still listed as handed over.
            Assert.Equal(-7, service.SaveCancelFinishedHandoverByBarcode(f2).OtherStatus);
            Assert.Equal(new object[] { f1 }, service.GetFinishedHandover(new SearchFinishedProductEntity()).Tables[0].Select().Select(r => r["BarCode"]));

            int logo = Id("insert into TP_MST_Logo (AccountID, LogoCode, LogoName) values (?, 'L1', 'Brand')", user.AccountID);
            // The barcode list ends with a comma, yet only one piece is counted.
            Assert.Equal(1, Handled("F_PM_2405", "SetFinishedLogo", "LogoID", logo, f1 + ","));
            Assert.Equal("L1", service.GetBarCodeLogoID(f1).Tables[0].Rows[0]["LogoCode"]);
            // A logo id that was never created is refused with -1. A piece already tagged with
            // logo accepts it.
            Assert.Equal(-1, service.SaveBarCodeLogo(Wip(), logo + 1000000));
            Assert.Equal(1, service.SaveBarCodeLogo(Wip(logo), logo));
            Assert.Equal(logo, service.GetLogoID(proc));
        }

        [Fact]
        public void HandoverNeedsAnOpenOrderAndPendingPiecesOrSavesNothing()
        {
            int order = Order("C");
            string f = Finished();
            // One unknown barcode makes the whole handover return -5.
            Assert.Equal(-5, service.SaveFinishedHandover(order, Barcodes(f, code + "none")).OtherStatus);
            Assert.Equal(1, Int(service.ChangeOrderFlag(new OrderEntity { OrderID = order, OrderFlag = 1 }).Result));
            // After the order flag is set to 1, handover to that order returns -8.
            Assert.Equal(-8, service.SaveFinishedHandover(order, Barcodes(f)).OtherStatus);
            // -7 is the same code seen for a piece that is not handed over, so neither failed save
            // handed f over.
            Assert.Equal(-7, service.CancelFinishedHandoverBarcode(f).OtherStatus);
        }
    }
}
