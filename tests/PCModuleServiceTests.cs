/*
 * Runs PCModuleService against the database for production lines, grouting lines and their
 * positions, mould changes, shift settings, procedures and work reports. Each test instance
 * creates its own account and user w1 and sets up the service with that user. Line builds a
 * grouting line through AddGroutingLine_NewLine and returns its position IDs. Scan copies each
 * position's current stamps into the table shape the position operations take, so a Scan result is
 * only current until the next change to that line. Position, State and Records read the tables
 * directly to check what each operation wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.ConfigModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.PCModule;
using Xunit;
using static Brisalin.IBOSS.PRD.WCF.Services.Tests.PassedCheck;

namespace Brisalin.IBOSS.PRD.WCF.Services.Tests
{
    public class PCModuleServiceTests
    {
        /// <summary>
        /// Ten hex characters from a new GUID; reused as account code, line code, procedure code
        /// and barcode prefix so codes stay unique across tests.
        /// </summary>
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 10);
        private readonly SUserInfo user;
        private readonly PCModuleService service;

        public PCModuleServiceTests()
        {
            int account = Id("insert into TP_MST_Account (AccountCode, AccountName) values (?, 'PC')", code);
            // UserCode w1 matches the inserted user row; the work-report test relies on w1 being
            // accepted and on "nobody" being refused.
            user = new SUserInfo { AccountID = account, AccountCode = code, UserCode = "w1",
                UserID = Id("insert into TP_MST_User (AccountID, UserCode, UserName, Password) values (?, 'w1', 'Worker', 'x')", account) };
            service = PassedCheck.As(new PCModuleService(), user);
        }

        /// <summary>
        /// Select() with no filter returns every row of the first table as an array.
        /// </summary>
        private static DataRow[] Rows(string sql, params object[] values)
        {
            return DbHelper.GetDataSet(sql, values).Tables[0].Select();
        }

        private static int Int(object v) => Convert.ToInt32(v);

        private static int State(int id) => Int(Position(id)["DetailStatus"]);

        /// <summary>
        /// The join brings the line's OPTimeStamp in as LineOPTimeStamp, the name Scan and the
        /// line-level calls use; Single throws if the ID does not exist.
        /// </summary>
        private static DataRow Position(int id)
        {
            return Rows("select d.*, l.OPTimeStamp LineOPTimeStamp from TP_PC_GroutingLineDetail d join TP_PC_GroutingLine l on l.GroutingLineID = d.GroutingLineID " +
                "where d.GroutingLineDetailID = ?", id).Single();
        }

        /// <summary>
        /// Moulds start at status 3; the barcode is the test code plus the mould code, so MouldCode
        /// stays short while barcodes stay unique.
        /// </summary>
        private int Mould(string mouldCode)
        {
            return Id("insert into TP_PC_Mould (AccountID, MouldCode, MouldBarcode, MouldStatus) values (?, ?, ?, 3)", user.AccountID, mouldCode, code + mouldCode);
        }

        /// <summary>
        /// Every column is typed object so ints, strings and nulls all fit; each row array must
        /// follow the column order.
        /// </summary>
        private static DataTable Table(string columns, params object[][] rows)
        {
            DataTable dt = new DataTable();
            foreach (string c in columns.Split(','))
                dt.Columns.Add(c, typeof(object));
            foreach (object[] r in rows)
                dt.Rows.Add(r);
            return dt;
        }

        // 一条线，模位 P0.. 装着 moulds（null 为空模位）；返回模位 ID
        private int[] Line(params int?[] moulds)
        {
            // Position i gets code "P" + i and the MouldCode stored for its mould; a null entry
            // makes an empty position.
            DataTable dt = Table("GroutingMouldCode,MouldID,MouldCode", moulds.Select((m, i) => new[] { "P" + i, m,
                DbHelper.ExecuteScalar("select MouldCode from TP_PC_Mould where MouldID = ?", m) }).ToArray());
            // Result holds the new GroutingLineID.
            ServiceResultEntity r = service.AddGroutingLine_NewLine(new GroutingLineEntity { GroutingLineCode = code, GroutingLineName = "L" }, dt, null);
            // Sorting by GroutingMouldCode makes index i match "P" + i while there are at most ten
            // positions, since string order would put P10 before P2.
            return Rows("select GroutingLineDetailID from TP_PC_GroutingLineDetail where GroutingLineID = ? order by GroutingMouldCode", r.Result)
                .Select(x => Int(x[0])).ToArray();
        }

        // 扫描端送来的行：各模位当前的戳（extra: 每行再加的列与值）
        private static DataTable Scan(int[] ids, string extra = "", params object[] values)
        {
            // extra must start with a comma, e.g. ",MouldStatus"; values are appended to every row
            // in that order.
            DataTable dt = Table("GroutingLineID,LineOPTimeStamp,GroutingLineDetailID,OPTimeStamp,RecordRemarks,MouldID" + extra);
            foreach (int id in ids)
            {
                DataRow p = Position(id);
                // RecordRemarks is "note" on every row; the stop test reads it back as the
                // record's Remarks.
                dt.Rows.Add(new[] { p["GroutingLineID"], p["LineOPTimeStamp"], id, p["OPTimeStamp"], "note", p["MouldID"] }.Concat(values).ToArray());
            }
            return dt;
        }

        private static DataRow[] Records(int id)
        {
            // Ordered by GMouldRecordID, so records appear in the order they were written.
            return Rows("select * from TP_PC_GMouldRecord where GroutingLineDetailID = ? order by GMouldRecordID", id);
        }

        [Fact]
        public void ProductionLinesStartStopAndGetReady()
        {
            int procedure = Id("insert into TP_MST_Procedure (AccountID, ProcedureCode, ProcedureName) values (?, 'G1', 'Grouting')", user.AccountID);
            // SaveProductionLine returns the new ProductionLineID.
            int line = service.SaveProductionLine(new ProductionLineEntity { ProductionLineCode = code, ProductionLineName = "Line A", ProcedureIDs = new List<int> { procedure } });
            DataSet detail = service.GetProductionLineDetail(line);
            Assert.Equal("Line A", detail.Tables[0].Rows[0]["ProductionLineName"]);
            Assert.Equal("G1", detail.Tables[1].Rows[0]["ProcedureCode"]);

            Assert.Equal(1, service.StopProductionLine(line, 0));
            Assert.Equal(1, service.UpdateProductionLine(new ProductionLineEntity { ProductionLineID = line, ReadyFlag = 1 }));
            // After stopping, the line is found under ProductionFlag 0 with ReadyFlag 1.
            DataRow found = service.SearchProductionLine(new ProductionLineEntity { ProductionLineCode = code, ProductionFlag = 0 }).Tables[0].Select().Single();
            Assert.Equal(1, Int(found["ReadyFlag"]));
            Assert.Empty(service.SearchProductionLine(new ProductionLineEntity { ProductionFlag = 1 }).Tables[0].Rows);

            // Saving with an empty ProcedureIDs list removes the line's procedure links.
            service.SaveProductionLine(new ProductionLineEntity { ProductionLineID = line, ProductionLineCode = code, ProductionLineName = "Line A", ProcedureIDs = new List<int>() });
            Assert.Empty(service.GetProductionLineDetail(line).Tables[1].Rows);
        }

        [Fact]
        public void GroutingLinesKeepPositionsAndOperatorsAndRefuseARepeatedCode()
        {
            int mould = Mould("M1");
            GroutingLineEntity g = new GroutingLineEntity { GroutingLineCode = code, GroutingLineName = "Casting 1" };
            List<GroutingLineDetailEntity> positions = new List<GroutingLineDetailEntity>
            {
                new GroutingLineDetailEntity { GroutingMouldCode = "P1", MouldID = mould, MouldCode = "M1", StandardGroutingCount = 60 },
                new GroutingLineDetailEntity { GroutingMouldCode = "P2" }
            };
            List<GroutingLineUserEntity> operators = new List<GroutingLineUserEntity> { new GroutingLineUserEntity { GroutingUserID = user.UserID } };
            // The first add returns 0; the second, with the same code, returns 1.
            Assert.Equal(0, service.AddGroutingLine_New(g, positions, operators));
            Assert.True(service.GroutingLineCodeIsRepeat(code));
            Assert.Equal(1, service.AddGroutingLine_New(g, positions, operators));

            DataRow line = service.GetGroutingLine(new GroutingLineEntity { GroutingLineCode = code }).Tables[0].Select().Single();
            int id = Int(line["GroutingLineID"]);
            // MouldCount counts both positions, including the empty one.
            Assert.Equal(2, Int(line["MouldCount"]));
            DataRow[] details = service.GetGroutingLineDetailByMainId(id, null, 0).Tables[0].Select();
            // MouldSource is "1" for the position holding a mould and "0" for the empty one.
            Assert.Equal(new[] { "1", "0" }, details.Select(d => d["MouldSource"]));
            Assert.Equal("w1", service.GetGroutingLineUserDetailByMainId(id).Tables[0].Rows[0]["GroutingUserCode"]);
            // Mounting a mould opens one history row with no EndTime.
            Assert.Single(Rows("select * from TP_PC_GMouldHistory where GroutingLineDetailID = ? and EndTime is null", details[0]["GroutingLineDetailID"]));

            // 数据权限类 8 有此线，类 7 没有；不带模位、操作人（null）的保存不改它们
            DbHelper.ExecuteNonQuery("insert into TP_MST_UserPurview (UserID, PurviewType, PurviewID) values (?, 8, ?)", user.UserID, id);
            // Purview filter 0 returned both positions before any purview row existed; filter 8
            // now finds the line through the inserted row, and filter 7 finds nothing.
            Assert.Equal(2, service.GetGroutingLineDetailByMainId(id, null, 8).Tables[0].Rows.Count);
            Assert.Empty(service.GetGroutingLineDetailByMainId(id, null, 7).Tables[0].Rows);
            g.GroutingLineID = id;
            Assert.Equal(0, service.UpdateGroutingLine_New(g, null, null, null));
            Assert.Equal(0, service.UpdateGroutingLine(g, null));
            Assert.Equal(2, service.GetGroutingLineDetailByMainId(id, null, 0).Tables[0].Rows.Count);
            Assert.Single(service.GetGroutingLineUserDetailByMainId(id).Tables[0].Rows);

            // 改：留 P1，加 P3，P2 删去，操作人清空；戳已过期的不能改
            g.OPTimeStamp = (DateTime)service.GetGroutingLine(new GroutingLineEntity { GroutingLineCode = code }).Tables[0].Rows[0]["LineOPTimeStamp"];
            // P1 keeps its existing ID, P3 comes in with ID 0 as a new position, and P2 is left
            // out, so it is deleted.
            DataTable keep = Table("GroutingLineDetailID,GroutingMouldCode,MouldID", new[] { details[0]["GroutingLineDetailID"], "P1", mould }, new object[] { 0, "P3", null });
            // An empty GroutingUserID table removes all operators.
            Assert.Equal(Constant.ServiceResultStatus.Success, service.UpdateGroutingLine_NewLine(g, keep, Table("GroutingUserID"), null).Status);
            Assert.Equal(new[] { "P1", "P3" }, service.GetGroutingLineDetailByMainId(0, id + "", 0).Tables[0].Select().Select(d => d["GroutingMouldCode"]));
            Assert.Empty(service.GetGroutingLineUserDetailByMainId(id).Tables[0].Rows);
            // g still holds the stamp from before the last update, so the same call is now refused
            // as Unexist.
            Assert.Equal(Constant.ServiceResultStatus.Unexist, service.UpdateGroutingLine_NewLine(g, keep, null, null).Status);

            // With ValueFlag set to 0, the line no longer appears in a ValueFlag 1 search.
            Assert.Equal(1, service.SaveGroutingLineValueFlag(id, 0));
            Assert.Empty(service.GetGroutingLine(new GroutingLineEntity { GroutingLineCode = code, ValueFlag = 1 }).Tables[0].Rows);
        }

        [Fact]
        public void PositionsStopStartRepairAndUnloadWithTheirRecords()
        {
            int mould = Mould("M1");
            int[] p = Line(mould, null);

            // Both positions stop, so the call returns 2; p[0] goes to state 2 and gets one open
            // record of type 1 holding the scanned remark and mould.
            Assert.Equal(2, service.StopGroutingLineDetail(Scan(p)));
            Assert.Equal(2, State(p[0]));
            DataRow open = Records(p[0]).Single();
            Assert.Equal(1, Int(open["GMouldRecordType"]));
            Assert.Equal("note", open["Remarks"]);
            Assert.Equal(mould, Int(open["MouldID"]));
            Assert.Equal(DBNull.Value, open["EndTime"]);

            // Starting returns the positions to state 1 and sets EndTime on that record.
            Assert.Equal(2, service.StartGroutingLineDetail(Scan(p)));
            Assert.Equal(1, State(p[0]));
            Assert.NotEqual(DBNull.Value, Records(p[0]).Single()["EndTime"]);

            // Repair start puts p[0] in state 3; repair start and end together add one record of
            // type 2.
            Assert.Equal(1, service.RepairStartGroutingLineDetail(Scan(p.Take(1).ToArray())));
            Assert.Equal(3, State(p[0]));
            Assert.Equal(1, service.RepairEndGroutingLineDetail(Scan(p.Take(1).ToArray())));
            Assert.Equal(new[] { 1, 2 }, Records(p[0]).Select(r => Int(r["GMouldRecordType"])));

            // 卸模：模位空出，模具回库，配模历史关闭
            Assert.Equal(1, service.UnloadGroutingLineDetail(Scan(p.Take(1).ToArray(), ",MouldStatus", 1)));
            DataRow unloaded = Position(p[0]);
            Assert.Equal(5, Int(unloaded["DetailStatus"]));
            Assert.Equal(DBNull.Value, unloaded["MouldID"]);
            Assert.Equal(1, Int(DbHelper.ExecuteScalar("select MouldStatus from TP_PC_Mould where MouldID = ?", mould)));
            Assert.Empty(Rows("select * from TP_PC_GMouldHistory where GroutingLineDetailID = ? and EndTime is null", p[0]));
        }

        [Fact]
        public void AStaleStampChangesNoPosition()
        {
            int[] p = Line(null, null);
            // The stamps are captured before p[1] is stopped, which changes the line stamp and
            // p[1]'s stamp.
            DataTable stale = Scan(p);
            service.StopGroutingLineDetail(Scan(p.Skip(1).ToArray()));
            // Row 0 is given the line's new stamp, but row 1 still holds p[1]'s pre-stop stamps,
            // so a return of 0 with p[0] untouched shows that one stale row stops the whole table.
            stale.Rows[0]["LineOPTimeStamp"] = Position(p[0])["LineOPTimeStamp"];

            Assert.Equal(0, service.StopGroutingLineDetail(stale));
            Assert.Equal(1, State(p[0]));
            Assert.Empty(Records(p[0]));
            // StartDetail takes only an ID, so no stamp is checked and p[1] restarts.
            Assert.Equal(1, service.StartDetail(p[1]));
        }

        [Fact]
        public void MouldChangeMountsTheNewMouldAndKeepsTheHistory()
        {
            int oldMould = Mould("M1"), newMould = Mould("M2");
            int goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'Basin')", user.AccountID, code);
            int[] p = Line(oldMould, null);
            int[] first = p.Take(1).ToArray();

            // Change start puts the position in state 4; the MouldStatus column is 1.
            Assert.Equal(1, service.ChangeGMouldStartGroutingLineDetail(Scan(first, ",MouldStatus", 1)));
            Assert.Equal(4, State(p[0]));
            // The column is spelled RreasonRemarks, and its value comes back in the record's
            // Rreason; MouldID is then replaced so the new mould is mounted.
            DataTable end = Scan(first, ",MouldCode,GoodsID,RreasonRemarks", "M2", goods, "worn");
            end.Rows[0]["MouldID"] = newMould;
            Assert.Equal(Constant.ServiceResultStatus.Success, service.ChangeGMouldEndGroutingLineDetail(end).Status);

            DataRow now = Position(p[0]);
            // After the change, the position is back in state 1 with the new mould and goods.
            Assert.Equal(1, Int(now["DetailStatus"]));
            Assert.Equal(newMould, Int(now["MouldID"]));
            Assert.Equal(goods, Int(now["GoodsID"]));
            Assert.Equal("worn", Records(p[0]).Single()["Rreason"]);
            // History ordered by GMouldHistoryID holds M1 then M2, with M1 closed; the old mould
            // goes to status 1 and the new one to 3.
            DataRow[] history = service.GetMouldHistoryByMainId(null, p[0], null, null).Tables[0].Select("", "GMouldHistoryID");
            Assert.Equal(new object[] { "M1", "M2" }, history.Select(h => h["MouldCode"]));
            Assert.NotEqual(DBNull.Value, history[0]["EndTime"]);
            Assert.Equal(1, Int(DbHelper.ExecuteScalar("select MouldStatus from TP_PC_Mould where MouldID = ?", oldMould)));
            Assert.Equal(3, Int(DbHelper.ExecuteScalar("select MouldStatus from TP_PC_Mould where MouldID = ?", newMould)));

            // 同一模具不能装到第二个模位
            DataTable twice = Scan(p.Skip(1).ToArray(), ",MouldCode", "M2");
            twice.Rows[0]["MouldID"] = newMould;
            ServiceResultEntity refused = service.UpdateLineEndGroutingLineDetail(twice, 0);
            Assert.Equal(-100, refused.OtherStatus);
            Assert.Contains("M2", refused.Message);
            Assert.Equal(DBNull.Value, Position(p[1])["MouldID"]);
        }

        [Fact]
        public void WholeLineChangesMakeALineOrderAndEntityChangesUseTheSamePath()
        {
            int[] p = Line(null, null);
            DataRow first = Position(p[0]);
            int line = Int(first["GroutingLineID"]);
            DateTime start = new DateTime(2030, 1, 1, 8, 0, 0);

            GroutingLineEntity g = new GroutingLineEntity { GroutingLineID = line, OPTimeStamp = (DateTime)first["LineOPTimeStamp"] };
            List<GroutingLineDetailEntity> all = p.Select(id => new GroutingLineDetailEntity { GroutingLineDetailID = id }).ToList();
            // Both positions change, so 2 is returned; repeating with g's now stale stamp returns
            // 0.
            Assert.Equal(2, service.ChangeAllLine(g, all, start, "new order"));
            Assert.Equal(0, service.ChangeAllLine(g, all, start, "again"));
            Assert.Equal(new[] { 4, 4 }, p.Select(State));

            // Queried after the order start, the second table is empty; queried before it, that
            // table holds one row.
            DataSet orders = service.GetLineChange(new GetLineChangeEntity { GroutingLineID = line, ProductionTime = start.AddHours(1) });
            Assert.Equal("new order", orders.Tables[0].Rows[0]["Rreason"]);
            Assert.Empty(orders.Tables[1].Rows);
            Assert.Single(service.GetLineChange(new GetLineChangeEntity { GroutingLineID = line, ProductionTime = start.AddHours(-1) }).Tables[1].Rows);

            DataTable end = Scan(p, ",Remarks", "done");
            // A fresh line stamp is needed here because ChangeAllLine replaced the one in g; the
            // Remarks column ends up in p[1]'s record as Rreason.
            Assert.Equal(Constant.ServiceResultStatus.Success, service.UpdateAllLineEndGroutingLineDetail(end, null, line, (DateTime)Position(p[0])["LineOPTimeStamp"]).Status);
            Assert.Equal("done", Records(p[1]).Single()["Rreason"]);

            // 实体：换模开始、完成，再修正记录的时间
            all[0].MouldCode = "M9";
            Assert.Equal(1, service.ChangeDetailPreposition(all[0], new GMouldRecordEntity { Remarks = "pre" }, null));
            Assert.Equal(1, service.ChangeDetailEndPreposition(all[0], null, "fit"));
            Assert.Equal("M9", Position(p[0])["MouldCode"]);
            int record = Int(Records(p[0]).Last()["GMouldRecordID"]);
            // Overwrites the EndTime of the last record; that record is then found under record
            // type 3 with the new time.
            Assert.Equal(1, service.UpdateMouldRecordEndTime(new GMouldRecordEntity { GMouldRecordID = record, EndTime = start }));
            DataRow fixedRecord = service.GetGMouldRecordInfoByMainId(new GMouldRecordEntity { GroutingLineDetailID = p[0], GMouldRecordType = 3 }).Tables[0].Rows[0];
            Assert.Equal(start, fixedRecord["EndTime"]);
            // A window from one hour before to one hour after the new EndTime returns exactly that
            // record.
            DataRow inWindow = service.GetMouldRecordByMainId(line, p[0], start.AddHours(-1), start.AddHours(1)).Tables[0].Select().Single();
            Assert.Equal(record, Int(inWindow["GMouldRecordID"]));
        }

        [Fact]
        public void ShiftSettingsKeepTheirPeople()
        {
            int jobs = Id("insert into TP_MST_Jobs (AccountID, JobsCode, JobsName) values (?, 'J1', 'Caster')", user.AccountID);
            ClassesSettingEntity shift = new ClassesSettingEntity { ClassesSettingCode = code, ClassesSettingName = "Day shift" };
            // SaveClassesSetting returns the ID; each people row holds UserID and JobsID.
            shift.ClassesSettingID = service.SaveClassesSetting(shift, Table("UserID,JobsID", new object[] { user.UserID, jobs }));

            // The partial name "Day" finds the shift, and the second table carries the people's
            // job names.
            DataSet found = service.SearchClassesSetting(new SearchClassesSettingEntity { ClassesSettingName = "Day" });
            Assert.Equal(code, found.Tables[0].Select().Single()["ClassesSettingCode"]);
            Assert.Equal("Caster", found.Tables[1].Rows[0]["JobsName"]);

            shift.ClassesSettingName = "Night shift";
            // Saving with the existing ID returns that ID, and an empty people table removes all
            // people.
            Assert.Equal(shift.ClassesSettingID, service.SaveClassesSetting(shift, Table("UserID")));
            DataSet detail = service.SearchClassesDetail(shift.ClassesSettingID);
            Assert.Equal("Night shift", detail.Tables[0].Rows[0]["ClassesSettingName"]);
            Assert.Empty(detail.Tables[1].Rows);
        }

        [Fact]
        public void ProceduresKeepGoodsAndOperatorsAndMayBeDeletedUntilUsed()
        {
            int goods = Id("insert into TP_MST_Goods (AccountID, GoodsCode, GoodsName) values (?, ?, 'Basin')", user.AccountID, code);
            // SaveProcedureInfo returns the new ProcedureID and writes its goods and user links.
            int id = service.SaveProcedureInfo(new ProcedureEntity { ProcedureCode = code, ProcedureName = "Glazing", GoodsIDs = new List<int> { goods }, UserIDs = new List<int> { user.UserID } });
            Assert.Equal(goods, Int(DbHelper.ExecuteScalar("select GoodsID from TP_MST_GoodsProcedure where ProcedureID = ?", id)));
            Assert.Equal(user.UserID, Int(DbHelper.ExecuteScalar("select UserID from TP_PC_ProcedureUser where ProcedureID = ?", id)));

            // The procedure can be deleted until production rows refer to it.
            Assert.True(service.GetAllowDelete(id));
            for (int i = 0; i < 2; i++)
                DbHelper.ExecuteNonQuery("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID) values (?, ?, ?, ?, 1)", user.AccountID, code, goods, id);
            Assert.False(service.GetAllowDelete(id));
        }

        [Fact]
        public void WorkReportsMarkPiecesGroutedAndCancelOnlyUndeliveredOnes()
        {
            // The cast makes the single null one element; a bare null would pass a null array to
            // params.
            int line = Int(Position(Line((int?)null)[0])["GroutingLineID"]);
            int daily = Id("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate) values (?, ?, '2030-01-01')", user.AccountID, line);
            int[] pieces = new[] { "A", "B" }.Select(b => Id("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, BarCode) values (?, ?)", daily, code + b)).ToArray();

            // Detail IDs are joined with commas; Result counts the two pieces marked as grouted
            // under user w1.
            ServiceResultEntity reported = service.SetFPM2105Data(line, null, string.Join(",", pieces), new DateTime(2030, 1, 2), "w1", null);
            Assert.Equal(2, reported.Result);
            DataRow[] rows = service.GetFPM2105Data(new GroutingDailyEntity { GroutingLineID = line, GroutingDate = new DateTime(2030, 1, 2) }).Data.Tables[0].Select();
            Assert.Equal(new[] { "1", "1" }, rows.Select(r => r["GroutingFlag"]));
            Assert.Equal("w1", rows[0]["GroutingUserCode"]);
            // An unknown user code is refused with OtherStatus -100.
            Assert.Equal(-100, service.SetFPM2105Data(line, null, pieces[0] + "", DateTime.Today, "nobody", null).OtherStatus);
            // Reporting an already reported piece returns 0 and writes no daily header for that
            // day.
            Assert.Equal(0, service.SetFPM2105Data(line, null, pieces[0] + "", new DateTime(2030, 1, 3), "w1", null).Result);
            Assert.Empty(Rows("select * from TP_PM_GroutingDaily where GroutingLineID = ? and GroutingDate = '2030-01-03'", line));

            // With piece B marked delivered, cancelling both barcodes cancels only A: Result is 1,
            // A's flag goes back to "0" and B keeps "1".
            DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail set DeliverFlag = '1' where GroutingDailyDetailID = ?", pieces[1]);
            Assert.Equal(1, service.SetFPM2105CancelBarCodeData(code + "A," + code + "B").Result);
            Assert.Equal(new[] { "0", "1" }, service.GetFPM2105Data(new GroutingDailyEntity { GroutingLineID = line }).Data.Tables[0].Select("", "BarCode").Select(r => r["GroutingFlag"]));
        }
    }
}
