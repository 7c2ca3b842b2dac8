/*
 * Writes production-control data inside database transactions: production lines with their
 * procedures, grouting lines with positions and operators, mould actions on positions, class
 * settings, procedures and daily grouting reports. Entity lists are first turned into DataTables
 * with one column per property, so the same row-driven code serves entity callers and the scanning
 * client. Act carries every mould action. Act and the line saves run under Run, which turns a
 * Refused exception into a failed result carrying its code. Most public methods then reduce that
 * result to an int with ResultOrStatus or ZeroOnSuccess, so the meaning of an int return differs
 * between the two.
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

namespace Brisalin.IBOSS.PRD.Service.PCModuleLogic
{
    /// <summary>
    /// 生产控制的写入。模位动作按 DataTable 的列（扫描端的列名）逐行进行，实体参数先转成同名列的表。
    /// 行的 OPTimeStamp 与线的 LineOPTimeStamp 是并发戳：不符时整次回滚，int 结果为 0，结果实体 Status 为 Unexist。
    /// </summary>
    public class PCModuleLogicDAL
    {
        /// <summary>
        /// Always gives a strictly later stamp, even within the same second or when the clock is
        /// behind: an old stamp of 10:00:05 with now() at 10:00:05 becomes 10:00:06, so a client
        /// still holding 10:00:05 can no longer match.
        /// </summary>
        private const string Bump = "OPTimeStamp = greatest(now(), OPTimeStamp + interval 1 second)";

        /// <summary>
        /// Thrown inside Run to abort the transaction with a business code: 0 for a stale stamp, -1
        /// for a duplicate line code, -2 for a duplicate position code, and -100 for a mould
        /// already mounted or an unknown user code.
        /// </summary>
        private class Refused : Exception
        {
            public readonly int Code;
            public Refused(int code, string message) : base(message) { Code = code; }
        }

        // 列值；无此列或为空时 null
        internal static object V(DataRow r, string c) => r.Table.Columns.Contains(c) && r[c] != DBNull.Value ? r[c] : null;

        // 实体集合转成同名列的表
        private static DataTable Table<T>(IEnumerable<T> list)
        {
            DataTable dt = new DataTable();
            var ps = typeof(T).GetProperties();
            foreach (var p in ps)
                dt.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            // A null list gives an empty table that still has every column; callers such as
            // SaveLine treat that as a present but empty list.
            foreach (T x in list ?? new T[0])
                dt.Rows.Add(ps.Select(p => p.GetValue(x, null) ?? DBNull.Value).ToArray());
            return dt;
        }

        /// <summary>
        /// Projects each row to an object array in the order of cols, reading missing columns and
        /// DBNull as null through V; the arrays feed ReplaceRows.
        /// </summary>
        private static IEnumerable<object[]> Rows(DataTable dt, params string[] cols) => dt.Select().Select(r => cols.Select(c => V(r, c)).ToArray());

        // 在事务中执行；Refused 时回滚，成为失败结果（OtherStatus 为其代码）
        private static ServiceResultEntity Run(Func<int> work)
        {
            // Only Refused is caught. Its code goes into both OtherStatus and Result, so a stale
            // stamp gives Result 0. Any other exception leaves the transaction and reaches the
            // caller.
            try { return new ServiceResultEntity { Result = DbHelper.InTransaction(work) }; }
            catch (Refused e) { return new ServiceResultEntity { Status = Constant.ServiceResultStatus.Unexist, OtherStatus = e.Code, Message = e.Message, Result = e.Code }; }
        }

        // 成功为 Result，失败为 OtherStatus（并发戳不符为 0）
        private static int ResultOrStatus(ServiceResultEntity r) => r.Status == Constant.ServiceResultStatus.Success ? Convert.ToInt32(r.Result) : r.OtherStatus;

        // 成功 0，失败 1
        private static int ZeroOnSuccess(ServiceResultEntity r) => r.Status == Constant.ServiceResultStatus.Success ? 0 : 1;

        private static void Must(int rows)
        {
            // Every stamp-checked update passes its count here; zero means the row was changed by
            // someone else or was not found.
            if (rows == 0)
                throw new Refused(0, "成型线状态已被更改，请刷新成型线数据");
        }

        // 本账套的线（lineId，或模位 detailId 所在的线）：stamp 给出时须相符；更新线的戳
        private static void Line(object lineId, object detailId, object stamp, SUserInfo user)
        {
            // Finds the line from lineId, or through the position when lineId is null. It checks
            // the account and, when a stamp is given, the stamp, then writes a new line stamp.
            // Since every action writes a new stamp, two clients acting with the same
            // LineOPTimeStamp cannot both succeed: the second matches 0 rows and is refused.
            Must(DbHelper.ExecuteNonQuery("update TP_PC_GroutingLine set " + Bump + " where GroutingLineID = coalesce(?, (select GroutingLineID from " +
                "TP_PC_GroutingLineDetail where GroutingLineDetailID = ?)) and AccountID = ? and (? is null or OPTimeStamp = ?)", lineId, detailId, user.AccountID, stamp, stamp));
        }

        // 关模位的配模历史；open 时按模位当前的模具、品名开新行
        private static void History(object id, object time, object remarks, bool open)
        {
            // The close runs first. With open, the old history row ends at the moment the new one
            // begins, and at most one row per position stays open. The new row copies mould and
            // goods from the position as stored, so a mount must be written before the history is
            // opened.
            string sql = "update TP_PC_GMouldHistory set EndTime = coalesce(?, now()) where GroutingLineDetailID = ? and EndTime is null";
            if (open)
                sql += "; insert into TP_PC_GMouldHistory (GroutingLineID, GroutingLineDetailID, MouldID, MouldCode, GoodsID, BeginTime, Remarks) " +
                    "select GroutingLineID, GroutingLineDetailID, MouldID, MouldCode, GoodsID, coalesce(?, now()), ? from TP_PC_GroutingLineDetail where GroutingLineDetailID = ?";
            // The arrays follow the placeholders: the close takes time and id, and the open adds
            // time, remarks and id for the insert.
            DbHelper.ExecuteNonQuery(sql, open ? new[] { time, id, time, remarks, id } : new[] { time, id });
        }

        // 模位上模具的状态
        private static void MouldStatus(object status, object id)
        {
            // Sets the status of whatever mould is on the position at the time of the call, found
            // through the join; a null status changes nothing. Calling it before or after the
            // mount update decides whether the old or the new mould is affected.
            if (status != null)
                DbHelper.ExecuteNonQuery("update TP_PC_Mould m join TP_PC_GroutingLineDetail d on d.MouldID = m.MouldID set m.MouldStatus = ? where d.GroutingLineDetailID = ?", status, id);
        }

        /// <summary>
        /// 模位动作。kind&gt;0 为开始（1 停产、2 告修、3 换模、4 换订单、5 整线变更、6 卸模）：改模位状态（2、3、4 或 5），开动作记录；
        /// 3-6 关配模历史，旧模具置为行的 MouldStatus，卸模取下模具，整线变更加工单。kind=0 为结束：模位回到 1，备注为行的 RreasonRemarks 或 Remarks（有时），关动作记录；
        /// mount 时按行装上模具与品名（goodsId&gt;0 时用它），开配模历史，模具已在别的模位时 OtherStatus -100。
        /// </summary>
        private static ServiceResultEntity Act(DataTable dt, int kind, bool mount, SUserInfo user, object lineId = null, object lineStamp = null,
            object time = null, object remarks = null, object reason = null, int goodsId = 0)
        {
            return Run(() =>
            {
                DataRow[] rows = dt.Select();
                DataRow first = rows.FirstOrDefault();
                // The line check uses lineId when given, otherwise the line of the first row's
                // position, and the explicit stamp when given, otherwise the first row's
                // LineOPTimeStamp. With no rows and no lineId no line is found and the action is
                // refused with 0; with lineId and no rows it succeeds with Result 0.
                Line(lineId, first == null ? null : V(first, "GroutingLineDetailID"), lineStamp ?? (first == null ? null : V(first, "LineOPTimeStamp")), user);
                // Only whole-line change (kind 5) opens a line order, using lineId as its line.
                if (kind == 5)
                    DbHelper.ExecuteNonQuery("insert into TP_PC_GroutingLineOrder (GroutingLineID, BeginTime, Rreason, CreateUserID) values (?, coalesce(?, now()), ?, ?)",
                        lineId, time, reason, user.UserID);
                foreach (DataRow r in rows)
                {
                    object id = V(r, "GroutingLineDetailID"), mould = V(r, "MouldID");
                    // When mounting, a mould already on another position refuses the whole action
                    // with -100 before this row is changed; earlier rows are rolled back with it.
                    object other = mount && mould != null ? DbHelper.ExecuteScalar("select GroutingMouldCode from TP_PC_GroutingLineDetail " +
                        "where MouldID = ? and GroutingLineDetailID <> ? limit 1", mould, id) : null;
                    if (other != null)
                        throw new Refused(-100, "模具【" + V(r, "MouldCode") + "】已在模位【" + other + "】上");
                    // Status mapping: end (0) gives 1, stop (1) gives 2, repair (2) gives 3; mould
                    // change (3), order change (4) and whole-line change (5) give 4; unload (6)
                    // gives 5. Remarks change only on an end, from RreasonRemarks or else Remarks,
                    // and coalesce keeps the old remark when both are empty. A null row
                    // OPTimeStamp skips the stamp test.
                    Must(DbHelper.ExecuteNonQuery("update TP_PC_GroutingLineDetail set DetailStatus = ?, Remarks = coalesce(?, Remarks), " + Bump + " where GroutingLineDetailID = ? " +
                        "and (? is null or OPTimeStamp = ?)", kind == 0 ? 1 : kind < 3 ? kind + 1 : kind == 6 ? 5 : 4,
                        kind == 0 ? V(r, "RreasonRemarks") ?? V(r, "Remarks") : null, id, V(r, "OPTimeStamp"), V(r, "OPTimeStamp")));
                    // A start uses the reason argument alone; an end falls back to the row's
                    // RreasonRemarks, then to its Remarks.
                    object why = kind > 0 ? reason : reason ?? V(r, "RreasonRemarks") ?? V(r, "Remarks");
                    // Any open record of the position is closed, on a start too, so a new action
                    // ends the one in progress; the reason is written to the closed record only on
                    // an end.
                    DbHelper.ExecuteNonQuery("update TP_PC_GMouldRecord set EndTime = coalesce(?, now()), Rreason = coalesce(?, Rreason) " +
                        "where GroutingLineDetailID = ? and EndTime is null", time, kind > 0 ? null : why, id);
                    // The new record copies line, mould and mould code from the position before
                    // any unload or mount below, so an unload record keeps the mould being taken
                    // off.
                    if (kind > 0)
                        DbHelper.ExecuteNonQuery("insert into TP_PC_GMouldRecord (GMouldRecordType, BeginTime, Remarks, Rreason, MouldStatus, ScrapReason, ScrapResponsibility, " +
                            "CreateUserID, GroutingLineID, GroutingLineDetailID, MouldID, MouldCode) select ?, coalesce(?, now()), ?, ?, ?, ?, ?, ?, GroutingLineID, " +
                            "GroutingLineDetailID, MouldID, MouldCode from TP_PC_GroutingLineDetail where GroutingLineDetailID = ?", kind, time, remarks ?? V(r, "RecordRemarks"),
                            why, V(r, "MouldStatus"), V(r, "ScrapReason"), V(r, "ScrapResponsibility"), user.UserID, id);
                    // Kinds 3 to 6 close the position's mould history and set the outgoing mould's
                    // status from the row, before the mould columns change.
                    if (kind > 2)
                    {
                        History(id, time, null, false);
                        MouldStatus(V(r, "MouldStatus"), id);
                    }
                    // An unload without mount writes null mould and mould code. Goods and counts
                    // use coalesce, so empty row values keep what is stored. A goodsId above 0
                    // replaces the row's goods, as UpdateLineEndGroutingLineDetail uses it.
                    if (mount || kind == 6)
                        DbHelper.ExecuteNonQuery("update TP_PC_GroutingLineDetail set MouldID = ?, MouldCode = ?, GoodsID = coalesce(?, GoodsID), MouldOutputNo = coalesce(?, MouldOutputNo), " +
                            "StandardGroutingCount = coalesce(?, StandardGroutingCount), GroutingCount = coalesce(?, GroutingCount) where GroutingLineDetailID = ?",
                            mount ? mould : null, mount ? V(r, "MouldCode") : null, goodsId > 0 ? goodsId : V(r, "GoodsID"), V(r, "MouldOutputNo"),
                            V(r, "StandardGroutingCount"), V(r, "GroutingCount"), id);
                    // History is opened only after the new mould is written, so the new history
                    // row records it; the mounted mould then gets status 3.
                    if (mount)
                    {
                        History(id, time, why, true);
                        MouldStatus(3, id);
                    }
                }
                // Result counts the rows handled, not the rows changed.
                return rows.Length;
            });
        }

        /// <summary>
        /// Wraps one entity as a one-row table so that single-position methods reuse Act.
        /// </summary>
        private static DataTable One(GroutingLineDetailEntity detail) => Table(new[] { detail });

        // 改动作记录或配模历史的时间与备注（空值不改）
        private static int Fix(string table, int id, DateTime? begin, DateTime? end, string remarks, SUserInfo user)
            => DbHelper.ExecuteNonQuery("update " + table + " x join TP_PC_GroutingLine l on l.GroutingLineID = x.GroutingLineID set x.BeginTime = coalesce(?, x.BeginTime), " +
                "x.EndTime = coalesce(?, x.EndTime), x.Remarks = coalesce(?, x.Remarks) where x." + table.Substring(6) + "ID = ? and l.AccountID = ?", begin, end, remarks, id, user.AccountID);

        // 写线的模位：ID&gt;0 的改，其余加上并开配模历史；返回各模位 ID
        private static List<object> Positions(int lineId, DataTable dt, int goodsId)
        {
            List<object> ids = new List<object>();
            foreach (DataRow r in dt == null ? new DataRow[0] : dt.Select())
            {
                object id = V(r, "GroutingLineDetailID");
                // The same defaults apply to new and updated rows: output number 1 and counts 0. A
                // goodsId above 0 replaces the goods of every row.
                object[] v = { V(r, "GroutingMouldCode"), V(r, "MouldID"), V(r, "MouldCode"), goodsId > 0 ? goodsId : V(r, "GoodsID"), V(r, "MouldOutputNo") ?? 1,
                    V(r, "StandardGroutingCount") ?? 0, V(r, "GroutingCount") ?? 0, V(r, "Remarks"), lineId, id };
                // An ID above 0 is updated only when the position belongs to lineId, with no stamp
                // check; a position of another line stays unchanged, but its ID is still returned.
                if (Convert.ToInt32(id ?? 0) > 0)
                    DbHelper.ExecuteNonQuery("update TP_PC_GroutingLineDetail set GroutingMouldCode = ?, MouldID = ?, MouldCode = ?, GoodsID = ?, MouldOutputNo = ?, " +
                        "StandardGroutingCount = ?, GroutingCount = ?, Remarks = ?, " + Bump + " where GroutingLineID = ? and GroutingLineDetailID = ?", v);
                else
                {
                    // Take(9) drops the trailing ID, leaving exactly the nine insert values; the
                    // new position then opens its first history row.
                    id = DbHelper.ExecuteScalar("insert into TP_PC_GroutingLineDetail (GroutingMouldCode, MouldID, MouldCode, GoodsID, MouldOutputNo, StandardGroutingCount, " +
                        "GroutingCount, Remarks, GroutingLineID) values (?, ?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", v.Take(9).ToArray());
                    History(id, null, null, true);
                }
                // The returned IDs, inserted ones included, are what SaveLine keeps when it
                // deletes the rest.
                ids.Add(id);
            }
            return ids;
        }

        // 表头：id&gt;0 改本账套的行（无此行为 0），否则加上；返回 ID
        private static int Save(string table, string key, int id, string[] cols, SUserInfo user, params object[] vals)
        {
            if (id > 0)
                return DbHelper.SaveRow(table, key, id, user.AccountID, cols, vals) > 0 ? id : 0;
            return DbHelper.SaveRow(table, key, null, user.AccountID, cols, vals);
        }

        /// <summary>
        /// The line's own ID is excluded, so resaving a line under its current code is not a
        /// repeat; ID 0 checks against every line of the account.
        /// </summary>
        private static bool Repeat(string code, int id, SUserInfo user)
            => DbHelper.ExecuteScalar("select 1 from TP_PC_GroutingLine where AccountID = ? and GroutingLineCode = ? and GroutingLineID <> ? limit 1", user.AccountID, code, id) != null;

        /// <summary>
        /// 保存线头（编码重复 OtherStatus -1），模位（全量：不在其中的删去），操作人（null 不改），换订单的模位（开新配模历史）；Result 为线 ID
        /// </summary>
        private static ServiceResultEntity SaveLine(GroutingLineEntity g, DataTable details, DataTable users, DataTable changed, SUserInfo user)
        {
            return Run(() =>
            {
                // The code check runs before anything is written, so a duplicate gives -1 with no
                // change.
                if (Repeat(g.GroutingLineCode, g.GroutingLineID, user))
                    throw new Refused(-1, "成型线编码【" + g.GroutingLineCode + "】已存在");
                // A new line (ID 0) skips the stamp test; an existing line must match OPTimeStamp
                // or the save is refused with 0.
                if (g.GroutingLineID > 0)
                    Line(g.GroutingLineID, null, g.OPTimeStamp, user);
                int id = Save("TP_PC_GroutingLine", "GroutingLineID", g.GroutingLineID, new[] { "GroutingLineCode", "GroutingLineName", "GMouldTypeID", "ValueFlag", "Remarks" },
                    user, g.GroutingLineCode, g.GroutingLineName, g.GMouldTypeID, g.ValueFlag ?? 1, g.Remarks);
                List<object> ids = Positions(id, details, 0);
                // Changed positions are saved like the others and then get a fresh history row.
                // History closes the open row first, so each position keeps one open row. Their
                // IDs are added to ids, so the delete below spares them.
                foreach (object c in Positions(id, changed, 0))
                {
                    History(c, null, null, true);
                    ids.Add(c);
                }
                // This is a full replacement: positions of the line missing from ids are deleted.
                // When details and changed are both empty, ids is empty, and find_in_set on "" is
                // false for every ID, so every position is deleted; a null details table skips the
                // delete.
                if (details != null)
                    DbHelper.ExecuteNonQuery("delete from TP_PC_GroutingLineDetail where GroutingLineID = ? and not find_in_set(GroutingLineDetailID, ?)", id, string.Join(",", ids));
                // Null users keep the current operators; a table replaces them with its
                // GroutingUserID values.
                if (users != null)
                    DbHelper.ReplaceRows("TP_PC_GroutingLineUser", new[] { "GroutingLineID" }, new object[] { id }, new[] { "UserID" }, Rows(users, "GroutingUserID"));
                return id;
            });
        }

        /// <summary>
        /// 保存生产线；ProcedureIDs 给出时为其工序（子表）。返回生产线 ID（改的行不存在为 0）
        /// </summary>
        public static int SaveProductionLine2(ProductionLineEntity line, SUserInfo user)
        {
            return DbHelper.InTransaction(() =>
            {
                int id = Save("TP_PC_ProductionLine", "ProductionLineID", line.ProductionLineID, new[] { "ProductionLineCode", "ProductionLineName", "ValueFlag", "Remarks" },
                    user, line.ProductionLineCode, line.ProductionLineName, line.ValueFlag ?? 1, line.Remarks);
                // An update that found no row (id 0) leaves the procedures alone.
                if (id > 0 && line.ProcedureIDs != null)
                {
                    string ids = string.Join(",", line.ProcedureIDs);
                    DbHelper.ExecuteNonQuery("update TP_MST_Procedure set ProductionLineID = if(find_in_set(ProcedureID, ?), ?, null) where AccountID = ? " +
                        "and (ProductionLineID = ? or find_in_set(ProcedureID, ?))", ids, id, user.AccountID, id, ids);
                }
                return id;
            });
        }

        /// <summary>
        /// 投产（flag 0）或停产（flag 1）
        /// </summary>
        public static int StopProductionLine(int lineID, int flag, SUserInfo user)
            => DbHelper.ExecuteNonQuery("update TP_PC_ProductionLine set ProductionFlag = ? where ProductionLineID = ? and AccountID = ?", flag, lineID, user.AccountID);

        /// <summary>
        /// 生产线是否准备生产（ReadyFlag）
        /// </summary>
        public static int UpdateProductionLine(ProductionLineEntity line, SUserInfo user)
            => DbHelper.ExecuteNonQuery("update TP_PC_ProductionLine set ReadyFlag = ? where ProductionLineID = ? and AccountID = ?", line.ReadyFlag ?? 0, line.ProductionLineID, user.AccountID);


        /// <summary>
        /// These saves return ZeroOnSuccess: 0 when saved and 1 on any refusal, so neither the line
        /// ID nor the refusal code reaches the caller. A null details list still becomes a table,
        /// which on a new line adds no positions.
        /// </summary>
        public static int AddGroutingLine(GroutingLineEntity g, List<GroutingLineDetailEntity> details, SUserInfo user) => ZeroOnSuccess(SaveLine(g, Table(details), null, null, user));

        /// <summary>
        /// A null details list leaves positions untouched; an empty list deletes them all.
        /// </summary>
        public static int UpdateGroutingLine(GroutingLineEntity g, List<GroutingLineDetailEntity> details, SUserInfo user) => ZeroOnSuccess(SaveLine(g, details == null ? null : Table(details), null, null, user));

        public static int AddGroutingLine_New(GroutingLineEntity g, List<GroutingLineDetailEntity> details, List<GroutingLineUserEntity> users, SUserInfo user) => ZeroOnSuccess(SaveLine(g, Table(details), Table(users), null, user));

        public static int UpdateGroutingLine_New(GroutingLineEntity g, List<GroutingLineDetailEntity> details, List<GroutingLineUserEntity> users,
            List<GroutingLineDetailEntity> changed, SUserInfo user)
        {
            // changed is always turned into a table, empty when null, which then adds nothing.
            return ZeroOnSuccess(SaveLine(g, details == null ? null : Table(details), users == null ? null : Table(users), Table(changed), user));
        }

        /// <summary>
        /// Returns the full result: Result is the line ID and OtherStatus the refusal code.
        /// </summary>
        public static ServiceResultEntity AddGroutingLine_NewLine(GroutingLineEntity g, DataTable details, DataTable users, SUserInfo user) => SaveLine(g, details, users, null, user);

        public static ServiceResultEntity UpdateGroutingLine_NewLine(GroutingLineEntity g, DataTable details, DataTable users, DataTable changed, SUserInfo user) => SaveLine(g, details, users, changed, user);

        public static bool GroutingLineCodeIsRepeat(string GroutingLineCode, SUserInfo user) => Repeat(GroutingLineCode, 0, user);

        /// <summary>
        /// Writes a new stamp without checking the old one, so clients holding the previous
        /// LineOPTimeStamp must reload before their next action.
        /// </summary>
        public static int SaveGroutingLineValueFlag(int GroutingLineID, int ValueFlag, SUserInfo user)
            => DbHelper.ExecuteNonQuery("update TP_PC_GroutingLine set ValueFlag = ?, " + Bump + " where GroutingLineID = ? and AccountID = ?", ValueFlag, GroutingLineID, user.AccountID);


        // 实体的开始动作：记录的开始时间、备注与原因
        private static int Begin(GroutingLineDetailEntity d, GMouldRecordEntity r, int kind, SUserInfo user)
            => ResultOrStatus(Act(One(d), kind, false, user, time: r?.BeginTime, remarks: r?.Remarks, reason: r?.Rreason));

        /// <summary>
        /// Through Begin, a null record means null time, remarks and reason, so the stop starts at
        /// now() with no remark.
        /// </summary>
        public static int StopDetail(GroutingLineDetailEntity d, GMouldRecordEntity r, SUserInfo user) => Begin(d, r, 1, user);

        /// <summary>
        /// The one-row table carries only the ID, so no row or line stamp is checked, and the line
        /// is found through the position.
        /// </summary>
        public static int StartDetail(int GroutingLineDetailID, SUserInfo user)
            => ResultOrStatus(Act(One(new GroutingLineDetailEntity { GroutingLineDetailID = GroutingLineDetailID }), 0, false, user));

        public static int RepAirDetail(GroutingLineDetailEntity d, GMouldRecordEntity r, SUserInfo user) => Begin(d, r, 2, user);

        /// <summary>
        /// Remarks is passed as the reason, so it goes into the closed record's Rreason; the
        /// position's remark comes from d's RreasonRemarks or Remarks.
        /// </summary>
        public static int RepAirDetailEnd(GroutingLineDetailEntity d, DateTime? EndTime, string Remarks, SUserInfo user) => ResultOrStatus(Act(One(d), 0, false, user, time: EndTime, reason: Remarks));

        /// <summary>
        /// 开始换模；h 给出 ID 时以它的结束时间、备注关那行配模历史
        /// </summary>
        public static int ChangeDetail(GroutingLineDetailEntity d, GMouldRecordEntity r, GMouldHistoryEntity h, SUserInfo user)
        {
            // n is positive only when Begin succeeded with at least one row; then h's end time and
            // remarks overwrite the history row that h names. The Fix count is not returned.
            int n = Begin(d, r, 3, user);
            if (n > 0 && h != null)
                ChangeDetailEnd(d, h, user);
            return n;
        }

        /// <summary>
        /// 换模后修正动作记录的开始时间与备注
        /// </summary>
        public static int ChangeDetail(GroutingLineDetailEntity d, GMouldRecordEntity r, SUserInfo user) => Fix("TP_PC_GMouldRecord", r.GMouldRecordID, r.BeginTime, null, r.Remarks, user);

        /// <summary>
        /// 完成换模：装上 d 的模具与品名
        /// </summary>
        public static int ChangeDetailEnd(GroutingLineDetailEntity d, DateTime? EndTime, string Remarks, SUserInfo user) => ResultOrStatus(Act(One(d), 0, true, user, time: EndTime, reason: Remarks));

        /// <summary>
        /// 修正配模历史的结束时间与备注
        /// </summary>
        public static int ChangeDetailEnd(GroutingLineDetailEntity d, GMouldHistoryEntity h, SUserInfo user) => Fix("TP_PC_GMouldHistory", h.GMouldHistoryID, null, h.EndTime, h.Remarks, user);

        /// <summary>
        /// Fix drops the six-character "TP_PC_" prefix to find the key column, so
        /// "TP_PC_GMouldRecord" uses GMouldRecordID. A null EndTime or Remarks keeps the stored
        /// value, and the row changes only when its line is in the account; no stamp is checked.
        /// </summary>
        public static int UpdateMouldRecordEndTime(GMouldRecordEntity r, SUserInfo user) => Fix("TP_PC_GMouldRecord", r.GMouldRecordID, null, r.EndTime, r.Remarks, user);

        /// <summary>
        /// 整线变更开始：加工单（自 startTime），各模位开始变更
        /// </summary>
        public static int ChangeAllLine(GroutingLineEntity g, List<GroutingLineDetailEntity> details, DateTime? startTime, string Rreason, SUserInfo user)
            => ResultOrStatus(Act(Table(details), 5, false, user, g.GroutingLineID, g.OPTimeStamp, startTime, null, Rreason));

        public static int ChangeAllLineEnd(GroutingLineEntity g, List<GroutingLineDetailEntity> details, DateTime? endTime, string remarks, SUserInfo user)
            => ResultOrStatus(Act(Table(details), 0, true, user, g.GroutingLineID, g.OPTimeStamp, endTime, null, remarks));

        /// <summary>
        /// 修改完成：模位装上列表中的模具与品名
        /// </summary>
        public static int UpdateLine(GroutingLineEntity g, List<GroutingLineDetailEntity> details, SUserInfo user) => ResultOrStatus(Act(Table(details), 0, true, user, g.GroutingLineID, g.OPTimeStamp));

        /// <summary>
        /// 修改完成：新加的模位，品名为 detailNewGoodsId；返回加的个数
        /// </summary>
        public static int UpdateLineEnd(GroutingLineEntity g, List<GroutingLineDetailEntity> details, int detailNewGoodsId, SUserInfo user)
        {
            return ResultOrStatus(Run(() =>
            {
                Line(g.GroutingLineID, null, g.OPTimeStamp, user);
                // The count covers every row passed, updated existing positions included; the line
                // stamp is checked once, and the positions are not stamp-checked.
                return Positions(g.GroutingLineID, Table(details), detailNewGoodsId).Count;
            }));
        }


        /// <summary>
        /// Scanner entry points: each row's OPTimeStamp and the first row's LineOPTimeStamp come
        /// from the table, so one stale row refuses the whole batch with 0.
        /// </summary>
        public static int StopGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 1, false, user));

        public static int StartGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 0, false, user));

        public static int RepairStartGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 2, false, user));

        public static int RepairEndGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 0, false, user));

        public static int ChangeGMouldStartGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 3, false, user));

        /// <summary>
        /// Mounting methods return the full result so that the scanner can read -100 and the
        /// message naming the mould and its position.
        /// </summary>
        public static ServiceResultEntity ChangeGMouldEndGroutingLineDetail(DataTable dt, SUserInfo user) => Act(dt, 0, true, user);

        public static int UpdateLineStartGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 4, false, user));

        public static ServiceResultEntity UpdateLineEndGroutingLineDetail(DataTable dt, int goodsID, SUserInfo user) => Act(dt, 0, true, user, goodsId: goodsID);

        /// <summary>
        /// With the line ID given, kind 5 opens a line order whose reason is null.
        /// </summary>
        public static int UpdateAllLineStartGroutingLineDetail(DataTable dt, int groutingLineID, DateTime lineOPTimeStamp, SUserInfo user) => ResultOrStatus(Act(dt, 5, false, user, groutingLineID, lineOPTimeStamp));

        /// <summary>
        /// 整线变更结束；旧值取库中模位的当前行（扫描端 oldDetail 传 null）
        /// </summary>
        public static ServiceResultEntity UpdateAllLineEndGroutingLineDetail(DataTable dt, DataTable oldDetail, int groutingLineID, DateTime lineOPTimeStamp, SUserInfo user) => Act(dt, 0, true, user, groutingLineID, lineOPTimeStamp);

        /// <summary>
        /// Unload sets the position to status 5, closes its history and clears the mould columns.
        /// </summary>
        public static int UnloadGroutingLineDetail(DataTable dt, SUserInfo user) => ResultOrStatus(Act(dt, 6, false, user));

        #region 扫描端：加模位、装模
        /// <summary>
        /// 加模：GroutingLineDetailID 不大于 0 的行先加为线上的新模位（模位编码已有时 OtherStatus -2），再按各行装上模具与品名（同换模结束）
        /// </summary>
        public static ServiceResultEntity UpdateGroutingLine_AddMould(int groutingLineID, string groutingLineCode, DateTime lineOPTimeStamp, DataTable details, SUserInfo user)
        {
            return Run(() =>
            {
                // The filter needs a GroutingLineDetailID column; rows without a positive ID
                // become bare positions holding only line and code.
                foreach (DataRow r in details.Select("GroutingLineDetailID is null or GroutingLineDetailID <= 0"))
                {
                    object code = V(r, "GroutingMouldCode");
                    // A code already on this line refuses with -2, rolling back positions added
                    // for earlier rows.
                    if (DbHelper.ExecuteScalar("select 1 from TP_PC_GroutingLineDetail where GroutingLineID = ? and GroutingMouldCode = ?", groutingLineID, code) != null)
                        throw new Refused(-2, "成型线【" + groutingLineCode + "】已有模位【" + code + "】");
                    // The new ID is written back into the row so that Act mounts onto that
                    // position.
                    r["GroutingLineDetailID"] = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PC_GroutingLineDetail (GroutingLineID, GroutingMouldCode) " +
                        "values (?, ?); select last_insert_id()", groutingLineID, code));
                }
                ServiceResultEntity mounted = Act(details, 0, true, user, groutingLineID, lineOPTimeStamp);
                // Act catches its own refusals into a result, so the failure is rethrown here to
                // make the outer Run roll back the inserted positions as well.
                if (mounted.Status != Constant.ServiceResultStatus.Success)
                    throw new Refused(mounted.OtherStatus, mounted.Message);
                return Convert.ToInt32(mounted.Result);
            });
        }
        #endregion


        /// <summary>
        /// 保存班次设定与其人员（dt: UserID, JobsID, Remarks）；返回 ID
        /// </summary>
        public static int SaveClassesSetting(ClassesSettingEntity e, DataTable dt, SUserInfo user)
        {
            return DbHelper.InTransaction(() =>
            {
                int id = Save("TP_PC_ClassesSetting", "ClassesSettingID", e.ClassesSettingID, new[] { "ClassesSettingCode", "ClassesSettingName", "ValueFlag", "Remarks" },
                    user, e.ClassesSettingCode, e.ClassesSettingName, e.ValueFlag ?? 1, e.Remarks);
                // A null table keeps the current members; an update that found no row (id 0) skips
                // them.
                if (id > 0 && dt != null)
                    DbHelper.ReplaceRows("TP_PC_ClassesDetail", new[] { "ClassesSettingID" }, new object[] { id }, new[] { "UserID", "JobsID", "Remarks" }, Rows(dt, "UserID", "JobsID", "Remarks"));
                return id;
            });
        }

        /// <summary>
        /// 保存工序，其明细（可过的品名）与操作人；返回工序 ID
        /// </summary>
        public static int SaveProcedureInfo(ProcedureEntity procedure, SUserInfo user)
        {
            return DbHelper.InTransaction(() =>
            {
                int id = Save("TP_MST_Procedure", "ProcedureID", procedure.ProcedureID, new[] { "ProcedureCode", "ProcedureName", "DisplayNo", "ProductionLineID", "ValueFlag", "Remarks" },
                    user, procedure.ProcedureCode, procedure.ProcedureName, procedure.DisplayNo, procedure.ProductionLineID, procedure.ValueFlag ?? 1, procedure.Remarks);
                if (id > 0)
                {
                    // Null lists are passed as empty lists rather than skipped.
                    DbHelper.ReplaceRows("TP_MST_GoodsProcedure", new[] { "ProcedureID" }, new object[] { id }, new[] { "GoodsID" }, (procedure.GoodsIDs ?? new List<int>()).Select(g => new object[] { g }));
                    DbHelper.ReplaceRows("TP_PC_ProcedureUser", new[] { "ProcedureID" }, new object[] { id }, new[] { "UserID" }, (procedure.UserIDs ?? new List<int>()).Select(u => new object[] { u }));
                }
                return id;
            });
        }


        /// <summary>
        /// 作业报道：日报明细（IDs）记为已注浆，记下工号与品名（goodsID 给出时），归入该线、日期、工号的日报（groutingDailyID 未给时找或加）。
        /// Result 为报道的件数；工号不存在 OtherStatus -100
        /// </summary>
        public static ServiceResultEntity SetFPM2105Data(SUserInfo user, int? groutingLineID, int? groutingDailyID, string groutingDailyDetailIDs, DateTime groutingDate,
            string groutingUserCode, int? goodsID)
        {
            return Run(() =>
            {
                // The user code must exist in the account; otherwise the call ends with -100 and
                // nothing is written.
                object userId = DbHelper.ExecuteScalar("select UserID from TP_MST_User where AccountID = ? and UserCode = ?", user.AccountID, groutingUserCode);
                if (userId == null)
                    throw new Refused(-100, "工号【" + groutingUserCode + "】不存在");
                // The daily is taken in this order: the given ID; otherwise the daily of this
                // line, calendar date and user; otherwise a new one.
                object found = groutingDailyID ?? DbHelper.ExecuteScalar("select GroutingDailyID from TP_PM_GroutingDaily where AccountID = ? and GroutingLineID = ? " +
                    "and GroutingDate = ? and GroutingUserID = ?", user.AccountID, groutingLineID, groutingDate.Date, userId);
                object daily = found ?? DbHelper.ExecuteScalar("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate, GroutingUserID, GroutingUserCode) values (?, ?, ?, ?, ?); " +
                    "select last_insert_id()", user.AccountID, groutingLineID, groutingDate.Date, userId, groutingUserCode);
                // Only details in the account still at GroutingFlag '0' are moved to the daily and
                // flagged '1'; pieces already reported are skipped. Example: IDs "5,6,7" with 6
                // already reported give n = 2.
                int n = DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
                    "set d.GroutingDailyID = ?, d.GroutingFlag = '1', d.GroutingUserID = ?, d.GroutingUserCode = ?, d.GoodsID = coalesce(?, d.GoodsID) " +
                    "where h.AccountID = ? and find_in_set(d.GroutingDailyDetailID, ?) and d.GroutingFlag = '0'",
                    daily, userId, groutingUserCode, goodsID, user.AccountID, groutingDailyDetailIDs);
                if (n == 0 && found == null) // 没有报道的件时不留新加的日报
                    DbHelper.ExecuteNonQuery("delete from TP_PM_GroutingDaily where GroutingDailyID = ?", daily);
                return n;
            });
        }

        /// <summary>
        /// 取消作业报道：条码（逗号分隔）中已注浆、未交坯、未报损的记回未注浆；Result 为取消的件数
        /// </summary>
        public static ServiceResultEntity SetFPM2105CancelBarCodeData(SUserInfo user, string BarCodes)
        {
            // Runs outside any transaction. Only reported pieces that are neither delivered nor
            // scrapped go back to '0', and their daily stays as it is.
            int n = DbHelper.ExecuteNonQuery("update TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID set d.GroutingFlag = '0' " +
                "where h.AccountID = ? and find_in_set(d.BarCode, ?) and d.GroutingFlag = '1' and d.DeliverFlag = '0' and d.ScrapFlag = '0'", user.AccountID, BarCodes);
            // When no barcode matches, the result is Result 0 and Unexist.
            return new ServiceResultEntity { Result = n, Status = n > 0 ? Constant.ServiceResultStatus.Success : Constant.ServiceResultStatus.Unexist };
        }

    }
}
