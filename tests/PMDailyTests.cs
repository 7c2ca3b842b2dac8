/*
 * Tests PMModuleService's grouting daily reports, line capacity, binding barcodes to grouted
 * pieces, and kiln temperature records. The constructor creates an account, user w1, goods, and a
 * grouting line with two positions. Position P1 has output number 2 and no mould code; P2 has
 * mould code code. All reports use the fixed day. AddDaily posts one header for the line, day and
 * worker, with one detail per position. Later tests read those details back to bind barcodes,
 * scrap pieces and count output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Xunit;
using Detail = Brisalin.IBOSS.PRD.WCF.DataModels.GroutingDailyDetailEntity;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class PMDailyTests
    {
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly PMModuleService service;
        private readonly int line, goods, pos1, pos2;
        /// <summary>
        /// Every report and query uses this one day. Lookups by date and line then find only this
        /// test's rows.
        /// </summary>
        private readonly DateTime day = new DateTime(2024, 3, 5);

        public PMDailyTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'P')", code);
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'W', 'x')", account) };
            service = PassedCheck.As(new PMModuleService(), user);
            goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, 'G1', 'Basin')", account);
            line = Id("insert into TP_PC_GroutingLine (AccountID, GroutingLineCode, GroutingLineName) values (?, 'L1', 'Line')", account);
            // pos1 has MouldOutputNo 2. pos2 sets no output number but carries a mould code, and
            // the tests rely on both.
            pos1 = Id("insert into TP_PC_GroutingLineDetail (GroutingLineID, GroutingMouldCode, GoodsID, MouldOutputNo) values (?, 'P1', ?, 2)", line, goods);
            pos2 = Id("insert into TP_PC_GroutingLineDetail (GroutingLineID, GroutingMouldCode, GoodsID, MouldCode) values (?, 'P2', ?, ?)", line, goods, code);
        }

        private static DataRow[] Rows(DataSet ds) => ds.Tables[0].Select();
        /// <summary>
        /// Only the pos1 detail sets MouldCode and GroutingNum. The pos2 detail sets neither, and
        /// its MouldCode is later read back as code. The return value is the number of details
        /// saved, 2 here.
        /// </summary>
        private int AddDaily(int groutingNum = 1)
            => service.AddGroutingDaily(new List<GroutingDailyEntity> { new GroutingDailyEntity { GroutingLineID = line, GroutingDate = day, GroutingUserCode = "w1" } },
                new List<Detail> { new Detail { GroutingLineDetailID = pos1, MouldCode = code, GroutingNum = groutingNum },
                    new Detail { GroutingLineDetailID = pos2 } });

        private DataRow[] Details() => Rows(service.GetBarCode(new GetBarCodeEntity { GroutingDateStart = day }));

        [Fact]
        public void DailyReportKeepsOneHeaderPerLineDayAndWorker()
        {
            // Posting twice for the same line, day and worker still leaves a single header.
            // GroutingCount counts all four details and comes back as a long.
            Assert.Equal(2, AddDaily());
            Assert.Equal(2, AddDaily(2));
            DataRow header = Rows(service.GetGroutingDaily(new GroutingDailyEntity { GroutingLineID = line })).Single();
            Assert.Equal(4L, header["GroutingCount"]);
            DataRow[] details = Rows(service.GetGroutingDailyDetailByMainId(Convert.ToInt32(header["GroutingDailyID"])));
            // Both pos2 details show MouldCode = code, taken from the position even though the
            // details left it unset.
            Assert.Equal(new[] { code, code }, details.Where(r => r["GroutingMouldCode"] + "" == "P2").Select(r => r["MouldCode"] + ""));

            int first = Convert.ToInt32(details[0]["GroutingDailyDetailID"]);
            Assert.Equal(1, service.UpdateGroutingDaily(new List<Detail> { new Detail { GroutingDailyDetailID = first, GroutingNum = 7 } }));
            // After the first detail's GroutingNum is set to 7, that is the highest count for
            // mould code at 9 o'clock on day.
            Assert.Equal(7, service.GetMaxGroutingCountByMouldCode(code, day.AddHours(9)));
            Assert.Equal("G1|Basin|Line|P1", service.GetGroutingProductByDetailId(first));
            Assert.Equal(4L, Rows(service.GetGroutingCountByUser(new GroutingCountByUserEntity { GroutingUserCode = "w1" })).Single()["GroutingCount"]);

            // The old mould's history starts nine days before day and the new one starts the day
            // after. At day, only 'old' has begun.
            DbHelper.ExecuteNonQuery("insert into TP_PC_GMouldHistory (GroutingLineID, GroutingLineDetailID, MouldCode, BeginTime) values (?, ?, 'old', ?), (?, ?, 'new', ?)",
                line, pos1, day.AddDays(-9), line, pos1, day.AddDays(1));
            Assert.Equal("old", service.GetMouldCodeFromHistoryByTime(pos1, day));
        }

        [Fact]
        public void CapacityLeavesOutStoppedPositions()
        {
            // Capacity 3 traces as pos1's output number 2 plus 1 for pos2.
            Assert.Equal(3, service.GetCanManyTimes(line, day));
            // A type-1 record runs from the day before to the day after. On day it takes pos1 out,
            // leaving 1. From its end time onward the full 3 returns.
            DbHelper.ExecuteNonQuery("insert into TP_PC_GMouldRecord (GroutingLineID, GroutingLineDetailID, GMouldRecordType, BeginTime, EndTime) values (?, ?, 1, ?, ?)",
                line, pos1, day.AddDays(-1), day.AddDays(1));
            Assert.Equal(1, service.GetCanManyTimes(line, day));
            Assert.Equal(3, service.GetCanManyTimes(line, day.AddDays(1)));
        }

        [Fact]
        public void BarcodeBindingMakesWipScrapsAndRenames()
        {
            AddDaily();
            Assert.Equal(2, Rows(service.GetGDailyDetailLeftBarCode(line.ToString(), day, day)).Length);
            int[] ids = Details().Select(r => Convert.ToInt32(r["GroutingDailyDetailID"])).ToArray();
            string bc = code + "A", bc2 = code + "B";
            // The second argument names ids[1] as the detail to scrap. Both details get barcodes,
            // so none are left without one.
            Assert.Equal(2, service.AddBarCode(new List<Detail> { new Detail { GroutingDailyDetailID = ids[0], BarCode = bc },
                new Detail { GroutingDailyDetailID = ids[1], BarCode = bc2 } }, ids[1].ToString()));
            Assert.Empty(service.GetGDailyDetailLeftBarCode(line.ToString(), day, day).Tables[0].Rows);
            Assert.Equal("1", Details()[1]["ScrapFlag"]);
            // Binding a barcode puts the piece into production with the line's goods.
            Assert.Equal(goods, DbHelper.ExecuteScalar("select GoodsID from TP_PM_InProduction where AccountID = ? and BarCode = ?", user.AccountID, bc));
            Assert.Equal(ids[0], Convert.ToInt32(Rows(service.GetBarCodeInGroutingDailyDetail(bc)).Single()["GroutingDailyDetailID"]));

            // bc2 appears twice in the input, but the answer lists each barcode once, in
            // first-seen order.
            Assert.Equal(bc2 + "," + bc, service.BarCodesIsRepeat(bc2 + "," + bc + "," + bc2));
            Assert.Equal(2, service.UpdateBarCode(bc, bc2));
            // A barcode that was never bound makes UpdateBarCode return -1.
            Assert.Equal(-1, service.UpdateBarCode(code + "C", bc2));

            int missing = Id("insert into TP_PM_BarCodeMissing (AccountID, BarCode) values (?, ?)", user.AccountID, bc2);
            // The worker code w1 is resolved to this test's user id on the missing-barcode row.
            Assert.Equal(1, service.UpdateGroutingUserCodeByMissingID("w1", missing));
            Assert.Equal(user.UserID, DbHelper.ExecuteScalar("select GroutingUserID from TP_PM_BarCodeMissing where MissingID = ?", missing));
            // The insert has no column list, so it depends on TP_MST_UserStaff's column order
            // being (UserID, StaffID).
            DbHelper.ExecuteNonQuery("insert into TP_MST_UserStaff values (?, ?)", user.UserID, Id("insert into TP_HR_Staff (AccountID, StaffCode, StaffName) values (?, 'S1', 'L')", user.AccountID));
            Assert.Equal("S1", Rows(service.GetMissedStaffByUserID(user.UserID)).Single()["StaffCode"]);
        }

        [Fact]
        public void TemperatureSheetIsSavedPerRecordTime()
        {
            int kiln = Id("insert into TP_MST_Kiln (AccountID, KilnCode, KilnName) values (?, 'K', 'Kiln')", user.AccountID);
            // Every thermometer is attached to the same kiln, so the kiln view has one row per
            // thermometer.
            Func<string, int> add = c => Id("insert into TP_MST_Thermometer (AccountID, ThermometerCode, ThermometerName, KilnID) values (?, ?, 'a', ?)", user.AccountID, c, kiln);
            int t1 = add("T1"), t2 = add("T2");
            DateTime at = day.AddHours(8);
            int rec = service.AddCelsiusRecord(new CelsiusRecordEntity { RecordTime = at, ThermometerID = t1, Celsius = 1100 });
            CelsiusRecordEntity byKiln = new CelsiusRecordEntity { KilnID = kiln };
            DataTable sheet = service.GetCelsiusRecordView(byKiln).Tables[0];
            // Only t1 has a reading at this time. t2's row in the sheet is DBNull.
            Assert.Equal(new object[] { 1100m, DBNull.Value }, sheet.Select().Select(r => r["Celsius"]));

            sheet.Rows[1]["Celsius"] = 980m;
            // Editing the sheet for time at writes both rows, 2 in all, including the new t2
            // reading.
            Assert.Equal(2, service.EditCelsiusRecord(at, sheet));
            Assert.Equal(new object[] { 1100m, 980m }, Rows(service.GetCelsiusRecord(byKiln)).Select(r => r["Celsius"]));
            // After the edit, deleting rec affects 0 rows. The t2 row's own id is then updated and
            // deleted with 1 each.
            Assert.Equal(0, service.DeleteCelsiusRecord(rec));
            int id = Convert.ToInt32(Rows(service.GetCelsiusRecord(new CelsiusRecordEntity { ThermometerID = t2 })).Single()["RecordID"]);
            Assert.Equal(1, service.UpdateCelsiusRecord(new CelsiusRecordEntity { RecordID = id, RecordTime = at, ThermometerID = t1, Celsius = 990 }));
            Assert.Equal(1, service.DeleteCelsiusRecord(id));
        }
    }
}
