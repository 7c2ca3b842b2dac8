/*
 * Writes the production-management records of one account through DbHelper, each public method
 * turning one user action into parameterised MySQL statements. The actions cover grouting dailies
 * and their details, barcode binding and renaming, temperature readings, scrap and its undo,
 * clearing work in progress, station posting, quality statistics, stock checks, orders, handover
 * and logos. Most statements filter by the caller's SUserInfo.AccountID, and multi-step changes
 * share one DbHelper.InTransaction call. A barcode enters TP_PM_InProduction from a grouting
 * detail, StationBook posts it step by step into TP_PM_ProductionData, and it leaves for
 * TP_PM_FinishedProduct, TP_PM_ScrapProduct or the clear log; UndoLastStep and ResetBarCode move
 * it back along that path. The checks and SQL fragments come from PMModuleLogic, and methods run
 * through PMModuleLogic.CheckRun signal a refusal by throwing CheckRefused (imported as Refused)
 * with a reason code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Refused = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogic.CheckRefused;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    /// <summary>
    /// 生产管理的保存
    /// </summary>
    public static class PMModuleLogicDAL
    {
        // 别名 h 所在账套中工号（?）的用户
        private const string DailyUserID = "(select u.UserID from TP_MST_User u where u.AccountID = h.AccountID and u.UserCode = ?)";

        // 账套内的日报明细（别名 d，日报 h）
        private const string DailyDetailOf = "TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID";

        /// <summary>
        /// 新增日报：主表按线、日期、工号找到或新增；明细归入其模位所在线的日报，模套编号、产品、工号为空时取模位或日报上的。返回新增的明细数
        /// </summary>
        public static int AddGroutingDaily(List<GroutingDailyEntity> groutingDailyEntityList, List<GroutingDailyDetailEntity> dailyDetailEntityList, SUserInfo sUserInfo)
        {
            // Headers are resolved first and details second, inside one InTransaction call,
            // because each detail insert finds its header among the ids collected in the first
            // loop.
            return DbHelper.InTransaction(() =>
            {
                // One id per header entity, found or newly inserted. Two entities with the same
                // line, date and user add the same id twice, which does no harm because
                // find_in_set only tests membership.
                List<object> ids = new List<object>();
                foreach (GroutingDailyEntity e in groutingDailyEntityList)
                {
                    // A missing GroutingDate means today. Only the date part is kept, so the
                    // equality lookup matches the stored day.
                    DateTime date = (e.GroutingDate ?? DateTime.Today).Date;
                    // MySQL's null-safe <=> lets a header without a user code match an entity
                    // without one. Only when the select returns null does ?? run the insert. That
                    // insert resolves the user id through DailyUserID against TP_MST_Account
                    // aliased h, which is why GroutingUserCode is passed twice, and
                    // last_insert_id() returns the new key.
                    ids.Add(DbHelper.ExecuteScalar("select GroutingDailyID from TP_PM_GroutingDaily where AccountID = ? and GroutingLineID = ? and GroutingDate = ? " +
                        "and GroutingUserCode <=> ?", sUserInfo.AccountID, e.GroutingLineID, date, e.GroutingUserCode) ??
                        DbHelper.ExecuteScalar("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate, GroutingUserID, GroutingUserCode) select h.AccountID, ?, ?, " +
                        DailyUserID + ", ? from TP_MST_Account h where h.AccountID = ?; select last_insert_id()", e.GroutingLineID, date, e.GroutingUserCode, e.GroutingUserCode, sUserInfo.AccountID));
                }
                // n counts detail rows actually inserted. A detail whose mould position lies on
                // none of the collected headers' lines selects no row and adds 0.
                int n = 0;
                // The join picks the header whose line owns the position, and order by plus limit
                // 1 takes the lowest matching id. For example, with ids 5 and 7 both on that line,
                // the detail goes under 5. Entity values win over defaults through coalesce: mould
                // code and goods fall back to the position, the user code to the header's,
                // GroutingNum to 1 and GroutingFlag to '1'. Replace swaps DailyUserID's single
                // placeholder so the user id follows the same fallback.
                foreach (GroutingDailyDetailEntity d in dailyDetailEntityList)
                    n += DbHelper.ExecuteNonQuery("insert into TP_PM_GroutingDailyDetail (GroutingDailyID, GroutingLineDetailID, GroutingMouldCode, MouldCode, GoodsID, " +
                        "GroutingUserID, GroutingUserCode, GroutingNum, GroutingFlag) select h.GroutingDailyID, ld.GroutingLineDetailID, ld.GroutingMouldCode, coalesce(?, ld.MouldCode), " +
                        "coalesce(?, ld.GoodsID), " + DailyUserID.Replace("?", "coalesce(?, h.GroutingUserCode)") + ", coalesce(?, h.GroutingUserCode), coalesce(?, 1), coalesce(?, '1') " +
                        "from TP_PC_GroutingLineDetail ld join TP_PM_GroutingDaily h on h.GroutingLineID = ld.GroutingLineID where ld.GroutingLineDetailID = ? " +
                        "and find_in_set(h.GroutingDailyID, ?) order by h.GroutingDailyID limit 1", d.MouldCode, d.GoodsID, d.GroutingUserCode, d.GroutingUserCode,
                        d.GroutingNum, d.GroutingFlag, d.GroutingLineDetailID, string.Join(",", ids));
                return n;
            });
        }

        /// <summary>
        /// 修改日报明细的模套编号、产品、工号、模号数、注浆标志（为 null 的不改）；返回修改的明细数
        /// </summary>
        public static int UpdateGroutingDaily(List<GroutingDailyDetailEntity> dailyDetailList, SUserInfo sUserInfo)
        {
            // Each detail is updated by id only when its header (h in DailyDetailOf) belongs to
            // the caller's account. Null fields keep their stored value through coalesce. A null
            // user code makes the DailyUserID subquery compare UserCode with null, which matches
            // nothing, so GroutingUserID is kept as well. The result is the sum of the per-detail
            // ExecuteNonQuery counts.
            return DbHelper.InTransaction(() => dailyDetailList.Sum(d => DbHelper.ExecuteNonQuery("update " + DailyDetailOf + " set d.MouldCode = coalesce(?, d.MouldCode), " +
                "d.GoodsID = coalesce(?, d.GoodsID), d.GroutingUserID = coalesce(" + DailyUserID + ", d.GroutingUserID), d.GroutingUserCode = coalesce(?, d.GroutingUserCode), " +
                "d.GroutingNum = coalesce(?, d.GroutingNum), d.GroutingFlag = coalesce(?, d.GroutingFlag) where d.GroutingDailyDetailID = ? and h.AccountID = ?",
                d.MouldCode, d.GoodsID, d.GroutingUserCode, d.GroutingUserCode, d.GroutingNum, d.GroutingFlag, d.GroutingDailyDetailID, sUserInfo.AccountID)));
        }

        // 记有条码的表（别名 t）连其账套（别名 h）
        private static readonly string[] DailyBarCodeTables = { "TP_PM_GroutingDailyDetail t join TP_PM_GroutingDaily h on h.GroutingDailyID = t.GroutingDailyID",
            "TP_PM_ProductionDefect t join TP_PM_ProductionData h on h.ProductionDataID = t.ProductionDataID", "TP_PM_InProduction t join TP_MST_Account h on h.AccountID = t.AccountID",
            "TP_PM_ProductionData t join TP_MST_Account h on h.AccountID = t.AccountID", "TP_PM_FinishedProduct t join TP_MST_Account h on h.AccountID = t.AccountID" };

        /// <summary>
        /// 条码改为新条码（日报明细、在产品、生产数据、检验不良、成品）；新条码已用时 -1，否则为改的行数
        /// </summary>
        public static int UpdateBarCode(string barCode, string barCodeUpdate, SUserInfo sUserInfo)
        {
            // The check and all five updates run in one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // BarCodesIsRepeat returns a non-empty string when the new code already appears in
                // grouting details or work in progress; that lookup has no account filter. In that
                // case -1 is returned before any table is touched.
                if (BarCodesIsRepeat(barCodeUpdate) != "")
                    return -1;
                // Every entry of DailyBarCodeTables aliases the barcode table as t and the table
                // carrying AccountID as h, so one template serves all five. For example, a barcode
                // with one detail, three production-data rows and one WIP row returns 1 + 3 + 1 =
                // 5.
                return DailyBarCodeTables.Sum(t => DbHelper.ExecuteNonQuery("update " + t + " set t.BarCode = ? where h.AccountID = ? and t.BarCode = ?",
                    barCodeUpdate, sUserInfo.AccountID, barCode));
            });
        }

        /// <summary>
        /// 未填条码的明细：ScrapIds（逗号分隔明细 ID）记为报损；其余按明细填条码并建在产品。返回报损与绑定的件数
        /// </summary>
        public static int AddBarCode(List<GroutingDailyDetailEntity> dailyDetailList, string ScrapIds, SUserInfo sUserInfo)
        {
            // 账套内未填条码、未报损的明细
            const string open = " and h.AccountID = ? and coalesce(d.BarCode, '') = '' and d.ScrapFlag = '0'";
            // Scrapping and binding share one InTransaction call. The open fragment limits both
            // steps to the caller's account, to details with a null or empty barcode, and to
            // details not yet scrapped.
            return DbHelper.InTransaction(() =>
            {
                // Scrapping runs before binding. A detail listed in ScrapIds and also in
                // dailyDetailList is flagged here, and open's ScrapFlag = '0' then stops it from
                // being bound. ScrapIds + "" turns null into an empty list, which find_in_set
                // never matches.
                int n = DbHelper.ExecuteNonQuery("update " + DailyDetailOf + " set d.ScrapFlag = '1', d.ScrapDate = now() where find_in_set(d.GroutingDailyDetailID, ?)" + open,
                    ScrapIds + "", sUserInfo.AccountID);
                // A WIP row is created only when the barcode update touched a row, so already
                // bound or scrapped details get none. The left join lets the goods fall back to
                // the mould position's GoodsID when the detail has none. n adds the WIP inserts to
                // the scrap count.
                foreach (GroutingDailyDetailEntity e in dailyDetailList)
                    if (DbHelper.ExecuteNonQuery("update " + DailyDetailOf + " set d.BarCode = ? where d.GroutingDailyDetailID = ?" + open, e.BarCode, e.GroutingDailyDetailID,
                        sUserInfo.AccountID) > 0)
                        n += DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID) select ?, d.BarCode, " +
                            "coalesce(d.GoodsID, ld.GoodsID), d.GroutingDailyDetailID from TP_PM_GroutingDailyDetail d left join TP_PC_GroutingLineDetail ld " +
                            "on ld.GroutingLineDetailID = d.GroutingLineDetailID where d.GroutingDailyDetailID = ?", sUserInfo.AccountID, e.GroutingDailyDetailID);
                return n;
            });
        }

        /// <summary>
        /// 条码（逗号分隔）中重复的及已用于日报明细或在产品的，逗号分隔；都没有时为 ""
        /// </summary>
        public static string BarCodesIsRepeat(string BarCodes)
        {
            // A null input becomes an empty array, and RemoveEmptyEntries drops the empty items
            // that ",," would produce.
            string[] codes = (BarCodes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            // An entry counts as repeated when its first index is earlier than its own. For
            // example, "A,B,A,A" yields A and A, and Distinct reduces them to one A. The database
            // part takes the union of codes already used in grouting details or WIP; find_in_set
            // gets the raw string and compares whole comma-separated items. Both sets are merged,
            // made distinct and comma-joined, and the result is "" when both are empty.
            return string.Join(",", codes.Where((b, i) => Array.IndexOf(codes, b) < i).Concat(DbHelper.GetDataSet("select BarCode from TP_PM_GroutingDailyDetail " +
                "where find_in_set(BarCode, ?) union select BarCode from TP_PM_InProduction where find_in_set(BarCode, ?)", BarCodes, BarCodes).Tables[0]
                .Select().Select(r => r[0] + "")).Distinct());
        }

        /// <summary>
        /// 模套编号在 inTime 当天日报明细中最大的模号数（没有时 0）
        /// </summary>
        public static int GetMaxGroutingCountByMouldCode(string MouldCode, DateTime inTime)
            => Convert.ToInt32(DbHelper.ExecuteScalar("select coalesce(max(d.GroutingNum), 0) from " + DailyDetailOf + " where d.MouldCode = ? and h.GroutingDate = ?",
                MouldCode, inTime.Date));

        /// <summary>
        /// 模位在 inTime 前最近一次配模（TP_PC_GMouldHistory）的模套编号；没有时 null
        /// </summary>
        public static string GetMouldCodeFromHistoryByTime(int GroutingLineDetailID, DateTime inTime)
            => (string)DbHelper.ExecuteScalar("select MouldCode from TP_PC_GMouldHistory where GroutingLineDetailID = ? and BeginTime <= ? " +
                "order by BeginTime desc, GMouldHistoryID desc limit 1", GroutingLineDetailID, inTime);

        // 新增一条温度记录，返回 RecordID
        private static int CelsiusAdd(DateTime time, object thermometerID, object celsius, object remarks, SUserInfo u)
            => Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_CelsiusRecord (AccountID, RecordTime, ThermometerID, Celsius, Remarks, CreateUserID) " +
                "values (?, ?, ?, ?, ?, ?); select last_insert_id()", u.AccountID, time, thermometerID, celsius, remarks, u.UserID));

        /// <summary>
        /// 新增温度记录，返回 RecordID
        /// </summary>
        public static int AddCelsiusRecord(CelsiusRecordEntity crEntity, SUserInfo sUserInfo)
            => CelsiusAdd(crEntity.RecordTime, crEntity.ThermometerID, crEntity.Celsius, crEntity.Remarks, sUserInfo);

        /// <summary>
        /// 修改温度记录，返回修改的行数
        /// </summary>
        public static int UpdateCelsiusRecord(CelsiusRecordEntity crEntity, SUserInfo sUserInfo)
            => DbHelper.ExecuteNonQuery("update TP_PM_CelsiusRecord set RecordTime = ?, ThermometerID = ?, Celsius = ?, Remarks = ? where RecordID = ? and AccountID = ?",
                crEntity.RecordTime, crEntity.ThermometerID, crEntity.Celsius, crEntity.Remarks, crEntity.RecordID, sUserInfo.AccountID);

        /// <summary>
        /// 按温度记录表（ThermometerID、Celsius，可有 Remarks）重存该时间的全部记录，温度为空的不存；返回存下的条数
        /// </summary>
        public static int EditCelsiusRecord(DateTime RecordTime, DataTable dtCelsius, SUserInfo sUserInfo)
        {
            // Deleting and re-inserting share one InTransaction call, so the readings at that
            // RecordTime are replaced as a set.
            return DbHelper.InTransaction(() =>
            {
                // Every record of the account at exactly this RecordTime is removed, including
                // thermometers absent from dtCelsius.
                DbHelper.ExecuteNonQuery("delete from TP_PM_CelsiusRecord where AccountID = ? and RecordTime = ?", sUserInfo.AccountID, RecordTime);
                // r["Celsius"] + "" gives "" for both DBNull and an empty string, so those rows
                // are dropped and stay deleted.
                DataRow[] rows = dtCelsius.Select().Where(r => r["Celsius"] + "" != "").ToArray();
                // The Remarks column is optional: without it, null is stored. CelsiusAdd also
                // records the caller as creator.
                foreach (DataRow r in rows)
                    CelsiusAdd(RecordTime, r["ThermometerID"], r["Celsius"], dtCelsius.Columns.Contains("Remarks") ? r["Remarks"] : null, sUserInfo);
                // The count is the number of filtered rows, not a total read back from the
                // inserts.
                return rows.Length;
            });
        }

        /// <summary>
        /// 删除温度记录，返回删除的行数
        /// </summary>
        public static int DeleteCelsiusRecord(int recordID, SUserInfo sUserInfo)
            => DbHelper.ExecuteNonQuery("delete from TP_PM_CelsiusRecord where RecordID = ? and AccountID = ?", recordID, sUserInfo.AccountID);

        /// <summary>
        /// 缺少注浆记录的条码补填成型工号；返回修改的行数
        /// </summary>
        public static int UpdateGroutingUserCodeByMissingID(string groutingUserCode, int missingID, SUserInfo sUserInfo)
            => DbHelper.ExecuteNonQuery("update TP_PM_BarCodeMissing h set h.GroutingUserCode = ?, h.GroutingUserID = " + DailyUserID + ", h.UpdateUserID = ? " +
                "where h.MissingID = ? and h.AccountID = ?", groutingUserCode, groutingUserCode, sUserInfo.UserID, missingID, sUserInfo.AccountID);

        // 报废、撤销、在产品清除（保存部分）
        private static ServiceResultEntity Fail(int otherStatus, string message)
        {
            // Status is always NoResult. OtherStatus carries the caller's reason code (-1, -2 in
            // this file), and Message carries the text.
            return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = otherStatus, Message = message };
        }

        // 报废的责任工序（取该条码在此工序最后的生产数据）与责任人：先删旧的责任工序和原责任人（oldIds），其余责任人也归到新的责任工序
        private static void ScrapSaveRespon(int spid, ResponProcedureEntity rp, List<ScrapResponsibleEntity> persons, string oldIds)
        {
            // One batch deletes the scrap's responsible-procedure row and the responsible people
            // listed in oldIds; an empty list deletes none. It then inserts a new procedure row.
            // Its ProductionDataID is the newest valid production row of the scrapped barcode at
            // that procedure, or null when there is none, and is found through TP_PM_ScrapProduct
            // s. last_insert_id() returns the new row's key. Parameters follow placeholder order:
            // spid twice, oldIds, the procedure twice, spid.
            object rpid = DbHelper.ExecuteScalar("delete from TP_PM_ResponProcedure where SPId = ?; delete from TP_PM_ScrapResponsible where SPId = ? and find_in_set(ScrapResponsibleID, ?); " +
                "insert into TP_PM_ResponProcedure (SPId, ProcedureID, ProductionDataID) select SPId, ?, (select max(d.ProductionDataID) from TP_PM_ProductionData d " +
                "where d.AccountID = s.AccountID and d.BarCode = s.BarCode and d.ProcedureID = ? and d.ValueFlag = 1) from TP_PM_ScrapProduct s where SPId = ?; select last_insert_id()",
                spid, spid, oldIds, rp.ProcedureID, rp.ProcedureID, spid);
            // New responsible people are inserted without a ResponProcedureID. The update below
            // links them.
            foreach (ScrapResponsibleEntity p in persons)
                DbHelper.ExecuteNonQuery("insert into TP_PM_ScrapResponsible (SPId, StaffID, UserID, UJobsID, SJobsID) values (?, ?, ?, ?, ?)", spid, p.StaffID, p.UserID, p.UJobsID, p.SJobsID);
            // This must follow the inserts. It points every responsible row of the scrap,
            // including older ones not listed in oldIds, at the procedure row just created.
            DbHelper.ExecuteNonQuery("update TP_PM_ScrapResponsible set ResponProcedureID = ? where SPId = ?", rpid, spid);
        }

        /// <summary>
        /// 报废在产品：记下其快照、责任工序和责任人，并移出在产品；返回报废ID，不在在产品中时 -1
        /// </summary>
        public static int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, List<ScrapResponsibleEntity> SResponsibleList, SUserInfo sUserInfo)
        {
            // Snapshot, WIP removal and responsibility are written in one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // The insert-select copies the WIP row's position (procedure, production data,
                // kiln car) into the scrap. row_count() tells whether any row was copied: the new
                // id is returned if so, -1 if the barcode is not in the account's WIP.
                int spid = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_ScrapProduct (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID, UserID, Remarks) " +
                    "select AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID, ?, ? from TP_PM_InProduction where AccountID = ? and BarCode = ?; " +
                    "select if(row_count() > 0, last_insert_id(), -1)", sUserInfo.UserID, SProductEntity.Remarks, sUserInfo.AccountID, SProductEntity.BarCode));
                if (spid < 0)
                    return -1;
                // The delete must come after the snapshot, since the snapshot reads the row being
                // deleted.
                DbHelper.ExecuteNonQuery("delete from TP_PM_InProduction where AccountID = ? and BarCode = ?", sUserInfo.AccountID, SProductEntity.BarCode);
                // A new scrap has no earlier responsible people, so oldIds is empty.
                ScrapSaveRespon(spid, RProcedureEntity, SResponsibleList, "");
                return spid;
            });
        }

        /// <summary>
        /// 修改未审核的报废（备注、责任工序；原责任人 YSResponsibleList 换为新的）；返回 1，已审核或不存在时 0
        /// </summary>
        public static int UpdateScrapProduct(ScrapProductEntity UpdateSProductEntity, ResponProcedureEntity UpdateRProcedureEntity, List<ScrapResponsibleEntity> UpdateSResponsibleList, List<ScrapResponsibleEntity> YSResponsibleList, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                // The conditions make this a guard: only an unaudited, valid scrap of the account
                // changes. On 0 rows, responsibility is left untouched.
                int rows = DbHelper.ExecuteNonQuery("update TP_PM_ScrapProduct set Remarks = ? where SPId = ? and AccountID = ? and AuditStatus = 0 and ValueFlag = 1",
                    UpdateSProductEntity.Remarks, UpdateSProductEntity.SPId, sUserInfo.AccountID);
                // The old people's ScrapResponsibleIDs are comma-joined for the find_in_set delete
                // inside ScrapSaveRespon.
                if (rows > 0)
                    ScrapSaveRespon(UpdateSProductEntity.SPId, UpdateRProcedureEntity, UpdateSResponsibleList, string.Join(",", YSResponsibleList.Select(r => r.ScrapResponsibleID)));
                return rows;
            });
        }

        /// <summary>
        /// 审核未审核的报废；返回改到的行数
        /// </summary>
        public static int AuditScrapProduct(ScrapProductEntity spEntity, SUserInfo sUserInfo)
        {
            // Because of AuditStatus = 0 and ValueFlag = 1, a second audit or the audit of a
            // cancelled scrap changes nothing and returns 0.
            return DbHelper.ExecuteNonQuery("update TP_PM_ScrapProduct set AuditStatus = 1, AuditUserID = ?, AuditTime = now() " +
                "where SPId = ? and AccountID = ? and AuditStatus = 0 and ValueFlag = 1", sUserInfo.UserID, spEntity.SPId, sUserInfo.AccountID);
        }

        /// <summary>
        /// 取消未审核的报废：报废作废，条码按报废时的快照回到在产品（Result 为报废ID）
        /// </summary>
        public static ServiceResultEntity AddCancelScrapProduction(string barcode, SUserInfo sUserInfo)
        {
            // The lookup, the cancellation and the WIP restore share one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // Only the newest valid scrap of the barcode (highest SPId) is considered.
                DataTable t = DbHelper.GetDataSet("select SPId, AuditStatus from TP_PM_ScrapProduct where AccountID = ? and BarCode = ? and ValueFlag = 1 order by SPId desc limit 1",
                    sUserInfo.AccountID, barcode).Tables[0];
                // Reason -1 means no valid scrap exists for this barcode in the account.
                if (t.Rows.Count == 0)
                    return Fail(-1, "该条码没有报废记录");
                // Reason -2 means the newest scrap is already audited.
                if (Convert.ToInt32(t.Rows[0]["AuditStatus"]) != 0)
                    return Fail(-2, "报废已审核，不能取消");
                // ValueFlag = 0 does not remove the row, so the following insert can still read
                // its snapshot by SPId and put the barcode back at the procedure, production data
                // and kiln car it had when scrapped.
                DbHelper.ExecuteNonQuery("update TP_PM_ScrapProduct set ValueFlag = 0 where SPId = ?; " +
                    "insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID) " +
                    "select AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID from TP_PM_ScrapProduct where SPId = ?", t.Rows[0]["SPId"], t.Rows[0]["SPId"]);
                // On success, Result holds the cancelled SPId.
                return new ServiceResultEntity { Result = t.Rows[0]["SPId"] };
            });
        }

        // 作废条码最后一条有效生产数据，在产品回到前一条的工序、生产数据和窑车（卸窑车后不在车上）；
        // 不再有有效生产数据时注浆明细记回未交坯。没有生产数据时返回原因
        private static string UndoLastStep(string barcode, int accountID)
        {
            // Reads the two newest valid production rows, newest first; columns are used by
            // position (0 id, 1 procedure, 2 car, 3 detail). For a procedure with ModelType 2, the
            // car column is read as null, so restoring to that step leaves the product off any
            // car, as StationBook does.
            DataTable t = DbHelper.GetDataSet("select ProductionDataID, ProcedureID, if(ProcedureID in (select ProcedureID from TP_MST_Procedure where ModelType = 2), null, KilnCarID), " +
                "GroutingDailyDetailID from TP_PM_ProductionData where AccountID = ? and BarCode = ? and ValueFlag = 1 " +
                "order by ProductionDataID desc limit 2", accountID, barcode).Tables[0];
            // With no valid production data, the reason is returned and nothing is written.
            if (t.Rows.Count == 0)
                return "该条码没有可撤销的生产数据";
            // With only one row, previous is four nulls, so the WIP row returns to having no
            // procedure, production data or car. Example: rows 120 and 98 invalidate 120 and
            // restore 98's procedure; a lone row 120 restores nulls.
            object[] previous = t.Rows.Count > 1 ? t.Rows[1].ItemArray : new object[4];
            // The third statement checks previous[0] in SQL: DeliverFlag goes back to '0' only
            // when no earlier valid step remains. The WIP update changes nothing if the barcode is
            // not in WIP.
            DbHelper.ExecuteNonQuery("update TP_PM_ProductionData set ValueFlag = 0 where ProductionDataID = ?; " +
                "update TP_PM_InProduction set ProductionDataID = ?, ProcedureID = ?, KilnCarID = ? where AccountID = ? and BarCode = ?; " +
                "update TP_PM_GroutingDailyDetail set DeliverFlag = '0' where GroutingDailyDetailID = ? and ? is null",
                t.Rows[0][0], previous[0], previous[1], previous[2], accountID, barcode, t.Rows[0][3], previous[0]);
            // null is the success signal that callers test.
            return null;
        }

        // 撤销在产品的最后一步：onCar 时只撤销进车且未出车的，否则只撤销未装车的
        private static ServiceResultEntity CancelLastStep(string barcode, SUserInfo user, bool onCar)
        {
            // A null row means the barcode is not in the account's WIP.
            DataRow wip = PMModuleLogic.InProductionRow(barcode, user.AccountID);
            // is binds tighter than ==, so this compares "has no car" with onCar. With onCar true,
            // a product without a car is refused; with false, a product on a car is refused.
            // Example: onCar true and KilnCarID 12 gives false == true, which is false, so the
            // undo goes ahead.
            if (wip == null || wip["KilnCarID"] is DBNull == onCar)
                return Fail(-1, onCar ? "只可撤销进车且未出车的产品" : "该条码不在在产品中或已装车");
            // The WIP check runs before the InTransaction call; only UndoLastStep runs inside it.
            string message = DbHelper.InTransaction(() => UndoLastStep(barcode, user.AccountID));
            // Reason -2 carries UndoLastStep's text when there was no valid production data.
            return message == null ? new ServiceResultEntity { Result = 1 } : Fail(-2, message);
        }

        /// <summary>
        /// 取消装车（CheckCancelLoadCar 通过时撤销装车这一步）；成功时 null，否则为原因
        /// </summary>
        public static string AddCancelLoadCar(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            // The undo runs only when the check's Result is 0. Otherwise the check's Message is
            // returned.
            var check = PMModuleLogic.CheckCancelLoadCar(procedureID, barcode, sUserInfo);
            // The undo returns null on success, which this method passes through as its own
            // success value.
            return check.Result == 0 ? DbHelper.InTransaction(() => UndoLastStep(barcode, sUserInfo.AccountID)) : check.Message;
        }

        /// <summary>
        /// 取消未交接的成品：移回在产品，并撤销成为成品的那一步
        /// </summary>
        public static ServiceResultEntity AddChancelFinishedproduct(string barcode, SUserInfo sUserInfo)
        {
            // The copy back, the delete and the undo share one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // Only finished products not handed over and not on an order qualify. The
                // procedure comes from the production row the product points to; the left join
                // gives null if that row is gone. Zero inserted rows means the barcode does not
                // qualify, and reason -1 is returned.
                int rows = DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, GoodsLevelID, ProcedureID, ProductionDataID, LogoID) " +
                    "select f.AccountID, f.BarCode, f.GoodsID, d.GroutingDailyDetailID, f.GoodsLevelID, d.ProcedureID, f.ProductionDataID, f.LogoID from TP_PM_FinishedProduct f " +
                    "left join TP_PM_ProductionData d on d.ProductionDataID = f.ProductionDataID where f.AccountID = ? and f.BarCode = ? and f.HandoverFlag = 0 and f.OrderID is null", sUserInfo.AccountID, barcode);
                if (rows == 0)
                    return Fail(-1, "不是未交接的成品，不能撤销");
                // Deleting after the copy keeps the data needed by the insert-select above.
                DbHelper.ExecuteNonQuery("delete from TP_PM_FinishedProduct where AccountID = ? and BarCode = ?", sUserInfo.AccountID, barcode);
                // Invalidates the finishing step and moves the restored WIP row back to the step
                // before it, overwriting the procedure copied above. Its reason string is not
                // checked here.
                UndoLastStep(barcode, sUserInfo.AccountID);
                return new ServiceResultEntity { Result = 1 };
            });
        }

        // 在产品清除：记入清除记录（类别 clearType）并移出在产品；类别 3 为未进在产品的注浆条码，只记录。返回记录的条数
        private static int ClearInProduction(int clearType, string barcodes, SUserInfo user)
        {
            // Spaces are removed so "A, B" splits into the same items as "A,B" for find_in_set.
            string codes = (barcodes ?? "").Replace(" ", "");
            // Without a user, accountID is null. Only clear type 3 is reached that way, through
            // SaveClearInproductionTmp.
            int? accountID = user == null ? (int?)null : user.AccountID;
            // Type 3 only writes log rows from the grouted-barcode fragment (alias x) and touches
            // no WIP. With a null account, the "? is null or" test removes the account filter, so
            // each row keeps its source account and UserID is null.
            if (clearType == 3)
                return DbHelper.ExecuteNonQuery("insert into TP_PM_WIPClearLog (AccountID, ClearType, BarCode, GoodsID, UserID) select x.AccountID, 3, x.BarCode, x.GoodsID, ? from " +
                    PMModuleLogic.GroutedBarcodes + " where find_in_set(x.BarCode, ?) and (? is null or x.AccountID = ?)", user == null ? null : (object)user.UserID, codes, accountID, accountID);
            // Types 1 and 2 read user.UserID and so need a non-null user. Their log and delete
            // share one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // The log row is written before the delete so it can capture the procedure and
                // production data the barcode had.
                int rows = DbHelper.ExecuteNonQuery("insert into TP_PM_WIPClearLog (AccountID, ClearType, BarCode, GoodsID, ProcedureID, ProductionDataID, UserID) " +
                    "select AccountID, ?, BarCode, GoodsID, ProcedureID, ProductionDataID, ? from TP_PM_InProduction where AccountID = ? and find_in_set(BarCode, ?)",
                    clearType, user.UserID, accountID, codes);
                DbHelper.ExecuteNonQuery("delete from TP_PM_InProduction where AccountID = ? and find_in_set(BarCode, ?)", accountID, codes);
                // The count returned is the number of log rows, not of deleted WIP rows.
                return rows;
            });
        }

        /// <summary>
        /// Comma-joins the BarCode column of the report's first table for ClearInProduction; an
        /// empty report yields "", which clears nothing.
        /// </summary>
        private static string ReportBarcodes(ServiceResultEntity report)
        {
            return string.Join(",", report.Data.Tables[0].Rows.Cast<DataRow>().Select(r => r["BarCode"]));
        }

        /// <summary>
        /// 在产品清除（逗号分隔的条码）
        /// </summary>
        public static int SaveClearInproduction(string barcodes, SUserInfo sUserInfo)
        {
            // Clear type 1 applies to the listed barcodes.
            return ClearInProduction(1, barcodes, sUserInfo);
        }

        /// <summary>
        /// 清除在产品报表（PM2108）查到的全部条码
        /// </summary>
        public static int SaveClearAllInproduction(SUserInfo sUserInfo, RPT010401_SE se)
        {
            // Clears, as type 1, every barcode the PM2108 query returns for the filter se.
            return ClearInProduction(1, ReportBarcodes(PMModuleLogic.GetPM2108Data(sUserInfo, se)), sUserInfo);
        }

        /// <summary>
        /// 在产品消耗清除（逗号分隔的条码）
        /// </summary>
        public static int SaveClearInproductionTrash(string barcodes, SUserInfo sUserInfo)
        {
            // Clear type 2 is the consumption variant.
            return ClearInProduction(2, barcodes, sUserInfo);
        }

        /// <summary>
        /// 清除在产品消耗报表（PM2110）查到的全部条码
        /// </summary>
        public static int SaveClearAllInproductionTrash(SUserInfo sUserInfo, FPM2110_SE se)
        {
            // Clears, as type 2, every barcode the PM2110 query returns for se.
            return ClearInProduction(2, ReportBarcodes(PMModuleLogic.GetPM2110Data(sUserInfo, se)), sUserInfo);
        }

        /// <summary>
        /// 未完成产品清除（逗号分隔的条码，账套取自其注浆日报）
        /// </summary>
        public static int SaveClearInproductionTmp(string barcodes)
        {
            // A null user makes ClearInProduction skip the account filter and log without a user.
            return ClearInProduction(3, barcodes, null);
        }

        /// <summary>
        /// 清除未完成产品报表（PM2112）查到的全部条码
        /// </summary>
        public static int SaveClearAllInproductionTmp(SUserInfo sUserInfo, FPM2112_SE se)
        {
            // With a user, the type 3 log is limited to that user's account.
            return ClearInProduction(3, ReportBarcodes(PMModuleLogic.GetPM2112Data(sUserInfo, se)), sUserInfo);
        }

        /// <summary>
        /// 条码放回在产品，处于其最后一条有效生产数据之后（没有时为刚注浆）；已在在产品、已成品或已报废时不改，返回 0
        /// </summary>
        public static int ResetBarCode(string barcode)
        {
            // Looks up the barcode in every account, without an account filter. The newest valid
            // production row not excluded by LeftProduction gives the position to restore. insert
            // ignore skips the row silently when it collides with an existing unique key, and then
            // returns 0.
            int rows = DbHelper.ExecuteNonQuery("insert ignore into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID) " +
                "select x.AccountID, x.BarCode, x.GoodsID, x.GroutingDailyDetailID, x.ProcedureID, x.ProductionDataID, x.KilnCarID from TP_PM_ProductionData x " +
                "where x.BarCode = ? and x.ValueFlag = 1 and not " + PMModuleLogic.LeftProduction + " order by x.ProductionDataID desc limit 1", barcode);
            // Runs only when the first insert added nothing. It restores a grouted, unscrapped
            // barcode with goods as freshly grouted, with no procedure. A barcode already in WIP
            // is ignored by both inserts and yields 0.
            return rows > 0 ? rows : DbHelper.ExecuteNonQuery("insert ignore into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID) " +
                "select x.AccountID, x.BarCode, x.GoodsID, x.GroutingDailyDetailID from " + PMModuleLogic.GroutedBarcodes +
                " where x.BarCode = ? and x.GoodsID is not null and x.ScrapFlag = '0' and not " + PMModuleLogic.LeftProduction + " limit 1", barcode);
        }

        /// <summary>
        /// 逐个放回在产品（逗号分隔的条码）；返回放回的个数
        /// </summary>
        public static int ResetSelectedBarCode(string barcodes)
        {
            // Each item is trimmed and reset separately, and the per-barcode counts are added. For
            // example, "A,,B" makes two calls.
            return barcodes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Sum(b => ResetBarCode(b.Trim()));
        }

        /// <summary>
        /// 取消已完成：只可撤销进车且未出车的，在产品回到上一步
        /// </summary>
        public static ServiceResultEntity AddChancelBarCode(string barcode, SUserInfo sUserInfo)
        {
            // onCar true allows undo only for products currently on a kiln car.
            return CancelLastStep(barcode, sUserInfo, true);
        }

        /// <summary>
        /// 取消泥料车：撤销未装车在产品的最后一步
        /// </summary>
        public static ServiceResultEntity AddChancelDeliverMudBarCode(string barcode, SUserInfo sUserInfo)
        {
            // onCar false allows undo only for products not on a car.
            return CancelLastStep(barcode, sUserInfo, false);
        }

        // 工位过账（生产数据与在产品）与窑车进车检查

        /// <summary>
        /// 过账被拒：回滚整批，消息给调用方
        /// </summary>
        private class StationRefused : Exception
        {
            public StationRefused(string message) : base(message) { }
        }

        /// <summary>
        /// 条码在工序上过账（须在事务中）：检查（含操作人）通过后记一行生产数据（ProductionType = type），
        /// 移动在产品（注浆明细记为已交坯）：窑车取给出的或原来的，卸窑车工序放下窑车，成品工序转入成品。返回检查行，加 ProductionDataID
        /// </summary>
        private static DataRow StationBook(int procedureID, string barcode, SUserInfo user, int type, int? goodsLevelID, int? kilnCarID, int? logoID, string remarks)
        {
            // The final true argument is passed on to StationCheck. The returned row supplies
            // out_errMsg, ModelType, KilnCarID, GoodsID and GroutingDailyDetailID, as read below.
            DataRow r = PMModuleLogic.StationCheck(procedureID, barcode, user, type, true);
            // The column is added to the check row's own table so callers can read the new id. It
            // stays DBNull when the step is refused.
            r.Table.Columns.Add("ProductionDataID", typeof(int));
            // A missing ModelType counts as 0, a plain step. Below, 1 requires a car, 2 drops the
            // car and 3 moves the product to finished goods.
            int model = r["ModelType"] == DBNull.Value ? 0 : Convert.ToInt32(r["ModelType"]);
            // A car given by the caller overrides the one the product already has. as int? gives
            // null for DBNull.
            int? car = kilnCarID ?? r["KilnCarID"] as int?;
            // The missing-car reason is set only when the check itself passed, so an earlier
            // reason is kept.
            if (r["out_errMsg"] + "" == "" && model == 1 && car == null)
                r["out_errMsg"] = "装窑车工序需要窑车";
            // A refused row returns before any write, so a refusal leaves the database unchanged.
            if (r["out_errMsg"] + "" != "")
                return r;
            // KilnID is looked up from the car, and a null car gives a null kiln. Math.Max stores
            // negative types as 0; for example, type -1 is stored as ProductionType 0. The
            // unclamped type is still compared with StationRecycling below.
            int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_ProductionData (AccountID, BarCode, GoodsID, ProcedureID, UserID, GroutingDailyDetailID, " +
                "GoodsLevelID, KilnID, KilnCarID, LogoID, ProductionType, Remarks) values (?, ?, ?, ?, ?, ?, ?, (select KilnID from TP_MST_KilnCar where KilnCarID = ?), ?, ?, ?, ?); " +
                "select last_insert_id()", user.AccountID, barcode, r["GoodsID"], procedureID, user.UserID, r["GroutingDailyDetailID"], goodsLevelID, car, car, logoID,
                Math.Max(type, 0), remarks));
            r["ProductionDataID"] = id;
            // Values follow the placeholders of the combined SQL: nine insert values, then the
            // recycling test for if(?, ...), then the detail id for the DeliverFlag update. With
            // model 2, the car is stored as null.
            List<object> values = new List<object> { user.AccountID, barcode, r["GoodsID"], r["GroutingDailyDetailID"], procedureID, id, goodsLevelID,
                model == 2 ? null : car, logoID, type == PMModuleLogic.StationRecycling, r["GroutingDailyDetailID"] };
            // An upsert on the WIP key: an existing row moves to the new step. GoodsLevelID and
            // LogoID keep their old value when the new one is null, but KilnCarID is always
            // overwritten. RecyclingFlag is cleared only for the recycling type. The grouting
            // detail is then marked delivered.
            string sql = "insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, GoodsLevelID, KilnCarID, LogoID) " +
                "values (?, ?, ?, ?, ?, ?, ?, ?, ?) on duplicate key update ProcedureID = values(ProcedureID), ProductionDataID = values(ProductionDataID), " +
                "GoodsLevelID = coalesce(values(GoodsLevelID), GoodsLevelID), KilnCarID = values(KilnCarID), LogoID = coalesce(values(LogoID), LogoID), " +
                "RecyclingFlag = if(?, 0, RecyclingFlag); update TP_PM_GroutingDailyDetail set DeliverFlag = '1' where GroutingDailyDetailID = ?";
            // For model 3, copying to finished goods and deleting from WIP are appended after the
            // upsert, so the copy reads the row as just updated.
            if (model == 3)
            {
                sql += "; insert into TP_PM_FinishedProduct (AccountID, BarCode, GoodsID, GoodsLevelID, ProductionDataID, LogoID) select AccountID, BarCode, GoodsID, " +
                    "GoodsLevelID, ProductionDataID, LogoID from TP_PM_InProduction where AccountID = ? and BarCode = ?; " +
                    "delete from TP_PM_InProduction where AccountID = ? and BarCode = ?";
                // These four values fill the appended statements' placeholders in order.
                values.AddRange(new object[] { user.AccountID, barcode, user.AccountID, barcode });
            }
            // The whole batch is sent in one call.
            DbHelper.ExecuteNonQuery(sql, values.ToArray());
            return r;
        }

        /// <summary>
        /// 表中一列的整数值，无此列或空为 null
        /// </summary>
        private static int? ColumnInt(DataRow row, string column)
        {
            // Returns null when the column is missing or when its value is DBNull or an empty
            // string, since both become "" after + "". Otherwise the value is passed to
            // Convert.ToInt32.
            return row.Table.Columns.Contains(column) && row[column] + "" != "" ? Convert.ToInt32(row[column]) : (int?)null;
        }

        /// <summary>
        /// 进车检查：窑车上满足条件的在产品数，窑车不存在为 -1
        /// </summary>
        private static int StationCarCount(string kilncarcode, SUserInfo user, string where, int procedureid)
        {
            // The where fragment must hold exactly one placeholder: procedureid fills it, and
            // because it appears earlier in the SQL it comes before the account and car code. Only
            // valid cars of the account count. A null scalar means no such car and becomes -1,
            // while an empty car returns 0.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select (select count(*) from TP_PM_InProduction i where i.KilnCarID = c.KilnCarID and " + where + ") " +
                "from TP_MST_KilnCar c where c.AccountID = ? and c.KilnCarCode = ? and c.ValueFlag = 1", procedureid, user.AccountID, kilncarcode) ?? -1);
        }

        /// <summary>
        /// 保存一条生产数据（过账）；返回空串，被拒时为原因
        /// </summary>
        public static string SaveProductionData(ProductionDataEntity productionData, SUserInfo sUserInfo)
        {
            ProductionDataEntity p = productionData;
            // One product is posted in one InTransaction call. A refusal is returned as text, not
            // thrown, and StationBook has written nothing in that case. "" means posted.
            return DbHelper.InTransaction(() => StationBook(p.ProcedureID, p.BarCode, sUserInfo, p.ProductionType, p.GoodsLevelID, p.KilnCarID, p.LogoID, p.Remarks))["out_errMsg"] + "";
        }

        /// <summary>
        /// 添加工件：表中每个条码（可带 LogoID、Remarks、KilnCarID、GoodsLevelID、ProductionType 列）各自过账；
        /// 返回每条码一行，out_errMsg 为空即成功。procedureInfo 给出工序实体
        /// </summary>
        public static DataTable AddWorkPiece(int procedureID, DataTable barcodeTable, SUserInfo sUserInfo, ref ProcedureEntity procedureInfo)
        {
            // procedureInfo is filled before the loop, whatever the barcodes' outcome.
            procedureInfo = PMModuleLogic.GetProcedureDataEntityByID(procedureID, sUserInfo);
            DataTable result = new DataTable("Table");
            // Each barcode gets its own InTransaction call, so one refusal does not affect the
            // others.
            foreach (DataRow row in barcodeTable.Rows)
            {
                // Every optional column goes through ColumnInt, and a missing ProductionType means
                // 0. Remarks is used only when it holds a string.
                DataRow r = DbHelper.InTransaction(() => StationBook(procedureID, row["BarCode"] + "", sUserInfo, ColumnInt(row, "ProductionType") ?? 0,
                    ColumnInt(row, "GoodsLevelID"), ColumnInt(row, "KilnCarID"), ColumnInt(row, "LogoID"),
                    row.Table.Columns.Contains("Remarks") ? row["Remarks"] as string : null));
                // The result takes its columns from the first check row's table, including
                // ProductionDataID. With no input rows, an empty table named "Table" without
                // columns is returned.
                if (result.Columns.Count == 0)
                    result = r.Table.Clone();
                // ImportRow copies the row, so each barcode's outcome stays in the result.
                result.ImportRow(r);
            }
            return result;
        }

        /// <summary>
        /// 添加在途品：一批条码一起在工序上过账，有一件被拒则全不过；返回空串或被拒的原因
        /// </summary>
        public static string AddCheckBarcode(int procedureID, ProductionDataEntity[] productionDataEntitys, SUserInfo sUserInfo)
        {
            try
            {
                // All barcodes share one InTransaction call, and barcodes after a refused one are
                // not attempted.
                return DbHelper.InTransaction(() =>
                {
                    foreach (ProductionDataEntity p in productionDataEntitys)
                    {
                        string err = StationBook(procedureID, p.BarCode, sUserInfo, p.ProductionType, p.GoodsLevelID, p.KilnCarID, p.LogoID, p.Remarks)["out_errMsg"] + "";
                        // The refusal is raised as StationRefused so it leaves the InTransaction
                        // lambda instead of returning normally.
                        if (err != "")
                            throw new StationRefused(err);
                    }
                    return "";
                });
            }
            catch (StationRefused ex)
            {
                // The refused barcode's reason goes back to the caller as the return value.
                return ex.Message;
            }
        }

        /// <summary>
        /// 进车：窑车上已在该工序装的产品数；窑车不存在为 -1
        /// </summary>
        public static int CheckKilnCarByIntoCar(string kilncarcode, int procedureid, SUserInfo sUserInfo)
        {
            // Counts the car's WIP products already at this procedure.
            return StationCarCount(kilncarcode, sUserInfo, "i.ProcedureID = ?", procedureid);
        }

        /// <summary>
        /// 进车：窑车上不能过该工序的产品数（0 即整车可进）；窑车不存在为 -1
        /// </summary>
        public static int CheckKilnCarByIntoCar2(string kilncarcode, int procedureid, SUserInfo sUserInfo)
        {
            // Counts the car's WIP products whose goods have no TP_MST_GoodsProcedure link to this
            // procedure. An empty car also returns 0.
            return StationCarCount(kilncarcode, sUserInfo,
                "not exists (select 1 from TP_MST_GoodsProcedure gp where gp.ProcedureID = ? and gp.GoodsID = i.GoodsID)", procedureid);
        }

        /// <summary>
        /// 坯下产品：已注浆的新件（未报废、未投产）记入在产品，尚无工序；返回加入的件数
        /// </summary>
        public static int AddPublicBodyProduct(string barcode, SUserInfo sUserInfo)
        {
            // Adds the barcode only when its detail belongs to the account, is unscrapped and has
            // goods, and only when the barcode has neither a WIP row nor any production data in
            // the account. limit 1 makes the result 0 or 1.
            return DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID) " +
                "select gd.AccountID, d.BarCode, d.GoodsID, d.GroutingDailyDetailID from TP_PM_GroutingDailyDetail d " +
                "join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID where gd.AccountID = ? and d.BarCode = ? and d.ScrapFlag = '0' " +
                "and d.GoodsID is not null and not exists (select 1 from TP_PM_InProduction i where i.AccountID = gd.AccountID and i.BarCode = d.BarCode) " +
                "and not exists (select 1 from TP_PM_ProductionData x where x.AccountID = gd.AccountID and x.BarCode = d.BarCode) limit 1",
                sUserInfo.AccountID, barcode);
        }

        /// <summary>
        /// Returned as the message whenever an edit, approval or calculation matches no row.
        /// </summary>
        private const string RAPChanged = "统计单不存在、已审核或已被他人修改";

        /// <summary>
        /// rows &gt; 0 gives a result carrying the count and id. Otherwise only Message is set, and
        /// AffectRow and ID keep their defaults.
        /// </summary>
        private static PMResultEntity RAPDone(int rows, string fail, int id)
        {
            return rows > 0 ? new PMResultEntity { AffectRow = rows, ID = id } : new PMResultEntity { Message = fail };
        }

        /// <summary>
        /// 新增或编辑刷坯不良统计单；编辑只改待审的、时间戳未变的，并清除已计算的标志
        /// </summary>
        public static PMResultEntity SaveStaffProgressRAPInfo(PMProgressRAPEntity pProgressRAPEntity, SUserInfo sUserInfo, WCFConstant.FormMode pStatus)
        {
            PMProgressRAPEntity e = pProgressRAPEntity;
            // FormMode.Add inserts a new sheet; any other mode edits the sheet e.RAPID.
            if (pStatus == WCFConstant.FormMode.Add)
            {
                // The insert-select draws from TP_MST_User, so the sheet is created only if
                // e.UserID belongs to the caller's account. row_count() = 1 then yields the new
                // id, otherwise 0. All three dates are cut to their date part.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_ProgressRAP (AccountID, RAPDate, UserID, ProcedureID, BeginDate, EndDate, " +
                    "RAPAmount, Remarks, CreateUserID) select AccountID, ?, UserID, ?, ?, ?, ?, ?, ? from TP_MST_User where AccountID = ? and UserID = ?; " +
                    "select if(row_count() = 1, last_insert_id(), 0)", e.RAPDate.Date, e.ProcedureID, e.BeginDate.Date, e.EndDate.Date, e.RAPAmount, e.Remarks,
                    sUserInfo.UserID, sUserInfo.AccountID, e.UserID));
                // An id of 0 becomes a failure with the unknown-user message.
                return RAPDone(id > 0 ? 1 : 0, "工号不存在", id);
            }
            // Optimistic locking: only a pending sheet whose OPTimeStamp still equals the client's
            // copy is changed, and the stamp is renewed to now(6), so a second save with the old
            // stamp fails. ValueFlag is reset to 0 so the figures must be recalculated by
            // SetStaffProgressRAPValueFlag.
            return RAPDone(DbHelper.ExecuteNonQuery("update TP_PM_ProgressRAP set RAPDate = ?, UserID = ?, ProcedureID = ?, BeginDate = ?, EndDate = ?, " +
                "RAPAmount = ?, Remarks = ?, ValueFlag = 0, OPTimeStamp = now(6) where RAPID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ?",
                e.RAPDate.Date, e.UserID, e.ProcedureID, e.BeginDate.Date, e.EndDate.Date, e.RAPAmount, e.Remarks, e.RAPID, sUserInfo.AccountID, e.OPTimeStamp),
                RAPChanged, e.RAPID);
        }

        /// <summary>
        /// 审核待审的统计单：pState true 通过（1），false 驳回（2）
        /// </summary>
        public static PMResultEntity SaveStaffProgressRAPApprovalInfo(PMProgressRAPEntity pProgressRAPEntity, bool pState, SUserInfo sUserInfo)
        {
            // Uses the same pending-state and timestamp guard as editing. The approval renews the
            // stamp, so it succeeds only once.
            return RAPDone(DbHelper.ExecuteNonQuery("update TP_PM_ProgressRAP set ApprovalState = ?, ApprovalUserID = ?, OPTimeStamp = now(6) " +
                "where RAPID = ? and AccountID = ? and ApprovalState = 0 and OPTimeStamp = ?", (int)(pState ? Constant.AuditStatus.Approved : Constant.AuditStatus.Rejected), sUserInfo.UserID,
                pProgressRAPEntity.RAPID, sUserInfo.AccountID, pProgressRAPEntity.OPTimeStamp), RAPChanged, pProgressRAPEntity.RAPID);
        }

        /// <summary>
        /// 计算待审统计单：期间内该工号在该工序的有效生产数据数、以他和该工序为责任的不良数及不良率，标为已计算
        /// </summary>
        public static PMResultEntity SetStaffProgressRAPValueFlag(int pRAPID, SUserInfo sUserInfo)
        {
            // 单表 update 的赋值自左向右：DefectRate 用的是刚算出的两个数
            return RAPDone(DbHelper.ExecuteNonQuery("update TP_PM_ProgressRAP r set r.ProductionNum = (select count(*) from TP_PM_ProductionData pd " +
                "where pd.AccountID = r.AccountID and pd.UserID = r.UserID and pd.ProcedureID = r.ProcedureID and pd.ValueFlag = 1 " +
                "and date(pd.CreateTime) between r.BeginDate and r.EndDate), r.DefectNum = (select count(*) from TP_PM_ProductionDefect df " +
                "join TP_PM_ProductionData pd on pd.ProductionDataID = df.ProductionDataID where pd.AccountID = r.AccountID and df.DutyUserID = r.UserID " +
                "and df.DutyProcedureID = r.ProcedureID and date(df.CreateTime) between r.BeginDate and r.EndDate), " +
                "r.DefectRate = if(r.ProductionNum = 0, 0, r.DefectNum / r.ProductionNum), r.ValueFlag = 1, r.OPTimeStamp = now(6) " +
                "where r.RAPID = ? and r.AccountID = ? and r.ApprovalState = 0", pRAPID, sUserInfo.AccountID), RAPChanged, pRAPID);
        }

        /// <summary>
        /// 删除（标记）待审的半检单，返回删除的条数
        /// </summary>
        public static int DeleteSemiTestDataByID(int semiTestID)
        {
            // A soft delete with no account filter. Only a valid, unaudited sheet changes, and its
            // timestamp is renewed.
            return DbHelper.ExecuteNonQuery("update TP_PM_SemiTest set ValueFlag = 0, OPTimeStamp = now(6) where SemiTestID = ? and ValueFlag = 1 and AuditStatus = 0",
                semiTestID);
        }

        /// <summary>
        /// 半检单的时间戳未变为 1，已被修改或不存在为 0
        /// </summary>
        public static int ValidateOPTimeStamp(int semiTestID, DateTime opTimeStamp)
        {
            // The count is 1 only while the sheet is valid and its stored stamp equals the given
            // one.
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) from TP_PM_SemiTest where SemiTestID = ? and ValueFlag = 1 and OPTimeStamp = ?",
                semiTestID, opTimeStamp));
        }

        /// <summary>
        /// 设半检单的审核状态（0 待审、1 通过、2 不通过），记下审核人；返回改了的条数
        /// </summary>
        public static int UpdateSemiTestByID(int semiTestID, int auditStatus, SUserInfo sUserInfo)
        {
            // The timestamp is not compared here; ValidateOPTimeStamp is the separate check. The
            // earlier AuditStatus is not required, so any state can be set.
            return DbHelper.ExecuteNonQuery("update TP_PM_SemiTest set AuditStatus = ?, AuditUserID = ?, AuditTime = now(), OPTimeStamp = now(6) " +
                "where SemiTestID = ? and AccountID = ? and ValueFlag = 1", auditStatus, sUserInfo.UserID, semiTestID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 新增半检单：每单的明细为在产品中的条码（商品取自在产品），检验数、合格数由明细算出。
        /// 全部保存返回空串；有条码不在在产品中时什么也不存，返回说明
        /// </summary>
        public static string AddSemiTest(SemiTestEntity[] semiTestEntitys, SUserInfo sUserInfo)
        {
            // Goods are looked up before anything is written, keyed by barcode. A barcode that
            // repeats is looked up again.
            Dictionary<string, object> goods = new Dictionary<string, object>();
            // Sheets with null details count as having none.
            foreach (SemiTestDetailEntity d in semiTestEntitys.SelectMany(e => e.SemiTestDetails ?? new SemiTestDetailEntity[0]))
            {
                // A null scalar means the barcode has no WIP row in the account.
                goods[d.BarCode] = DbHelper.ExecuteScalar("select GoodsID from TP_PM_InProduction where AccountID = ? and BarCode = ?", sUserInfo.AccountID, d.BarCode);
                // Returns on the first barcode missing from WIP, before any insert.
                if (goods[d.BarCode] == null)
                    return "条码不在在产品中：" + d.BarCode;
            }
            // The headers and details are written in one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                foreach (SemiTestEntity e in semiTestEntitys)
                {
                    SemiTestDetailEntity[] details = e.SemiTestDetails ?? new SemiTestDetailEntity[0];
                    // TestNum is the number of details and OKNum the number without a DefectID.
                    // For example, 5 details with 2 defects give 5 and 3. A null date falls back
                    // to curdate().
                    object id = DbHelper.ExecuteScalar("insert into TP_PM_SemiTest (AccountID, SemiTestDate, ProcedureID, TestNum, OKNum, Remarks, CreateUserID) " +
                        "values (?, coalesce(?, curdate()), ?, ?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID, e.SemiTestDate, e.ProcedureID,
                        details.Length, details.Count(d => d.DefectID == null), e.Remarks, sUserInfo.UserID);
                    // Each detail takes its goods from the lookup dictionary, not from the entity.
                    foreach (SemiTestDetailEntity d in details)
                        DbHelper.ExecuteNonQuery("insert into TP_PM_SemiTestDetail (SemiTestID, BarCode, GoodsID, DefectID, DutyUserID, Remarks) values (?, ?, ?, ?, ?, ?)",
                            id, d.BarCode, goods[d.BarCode], d.DefectID, d.DutyUserID, d.Remarks);
                }
                return "";
            });
        }

        /// <summary>
        /// 半成品检验、在检（盘点）、订单与成品交接、开柜 LOGO 的写入（原因码见 PMModuleLogic.CheckWhy）
        /// </summary>
        private const string CheckDetail = "TP_PM_InCheckedDetail d join TP_PM_InChecked c on c.InCheckedID = d.InCheckedID join TP_MST_Goods g on g.GoodsID = d.GoodsID";

        /// <summary>
        /// 建立在检：表头（备注）与所给在产品的明细；返回在检 ID
        /// </summary>
        public static int SaveInChecked(InProductionEntity[] inProductionEntity, string remarks, SUserInfo sUserInfo)
        {
            // The header and its details are written in one InTransaction call.
            return DbHelper.InTransaction(() =>
            {
                // The header is inserted first so its id can key the details.
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_InChecked (AccountID, Remarks, CreateUserID) values (?, ?, ?); select last_insert_id()",
                    sUserInfo.AccountID, remarks, sUserInfo.UserID));
                // Each barcode is copied from its WIP row through the CheckWip fragment (alias i).
                // A barcode not in the account's WIP inserts nothing and raises no error.
                foreach (InProductionEntity e in inProductionEntity)
                    DbHelper.ExecuteNonQuery("insert into TP_PM_InCheckedDetail (InCheckedID, BarCode, GoodsID, ProcedureID, InProductionTime) select ?, " +
                        PMModuleLogic.CheckWip + " where i.AccountID = ? and i.BarCode = ?", id, sUserInfo.AccountID, e.BarCode);
                return id;
            });
        }

        /// <summary>
        /// 在检确认一个条码（有效在检中未确认的明细）；返回确认的行数
        /// </summary>
        public static int UpdateInChecked(int InCheckedID, string BarCode, SUserInfo sUserInfo)
        {
            // Confirms only an unconfirmed detail of a valid check in the account, so a repeat
            // confirmation returns 0.
            return DbHelper.ExecuteNonQuery("update TP_PM_InCheckedDetail d join TP_PM_InChecked c on c.InCheckedID = d.InCheckedID set d.CheckedFlag = 1, " +
                "d.CheckedUserID = ?, d.CheckedTime = now() where d.InCheckedID = ? and d.BarCode = ? and c.AccountID = ? and c.ValueFlag = 1 and d.CheckedFlag = 0",
                sUserInfo.UserID, InCheckedID, BarCode, sUserInfo.AccountID);
        }

        /// <summary>
        /// 作废在检；返回改的行数
        /// </summary>
        public static int DisableInChecked(int inCheckedID, SUserInfo sUserInfo)
        {
            // Only the header is flagged. Its details then fail the c.ValueFlag = 1 test used when
            // confirming and clearing.
            return DbHelper.ExecuteNonQuery("update TP_PM_InChecked set ValueFlag = 0 where InCheckedID = ? and AccountID = ?", inCheckedID, sUserInfo.AccountID);
        }

        // 清除有效在检中未确认、未清除且合 where 的条码：移出在产品，明细记为已清除；返回清除数
        private static int CheckClear(int id, SUserInfo u, string where, params object[] args)
        {
            // cond holds two placeholders (check id, account) before the caller's where fragment.
            // It also excludes confirmed and already cleared details.
            string cond = " where d.InCheckedID = ? and c.AccountID = ? and c.ValueFlag = 1 and d.CheckedFlag = 0 and d.ClearFlag = 0 and " + where;
            // Parameters follow that order: id, account, then the fragment's own values.
            object[] keys = new object[] { id, u.AccountID }.Concat(args).ToArray();
            // Deleting and flagging run in one InTransaction call. The delete must come first,
            // because flagging sets ClearFlag = 1 and cond would then match nothing.
            return DbHelper.InTransaction(() =>
            {
                // The delete X from form removes only WIP rows (i) that match both the account and
                // the barcode.
                DbHelper.ExecuteNonQuery("delete i from TP_PM_InProduction i, " + CheckDetail + cond + " and i.AccountID = c.AccountID and i.BarCode = d.BarCode", keys);
                // The caller's UserID comes first because the set clause's placeholder precedes
                // cond. The count is of flagged details, which can exceed the WIP rows deleted
                // when a barcode had already left WIP.
                return DbHelper.ExecuteNonQuery("update " + CheckDetail + " set d.ClearFlag = 1, d.ClearUserID = ?, d.ClearTime = now()" + cond,
                    new object[] { u.UserID }.Concat(keys).ToArray());
            });
        }

        /// <summary>
        /// 清除在检中所给的条码（逗号分隔）
        /// </summary>
        public static int SaveClearInChecked(int inCheckedID, string barcodes, SUserInfo sUserInfo)
        {
            // Clears the listed barcodes of check inCheckedID.
            return CheckClear(inCheckedID, sUserInfo, "find_in_set(d.BarCode, ?)", barcodes);
        }

        /// <summary>
        /// 清除在检中合条件的全部条码：工序 ID、商品编码（逗号分隔，空为不限），到达工序的时间段
        /// </summary>
        public static int SaveClearInCheckedAll(int inCheckedID, string procedureIDs, string goodsCodes, DateTime? startDateTime, DateTime? endDateTime, SUserInfo sUserInfo)
        {
            // Each filter passes its value twice, once for the "empty means no filter" test and
            // once for the match. Both time bounds are inclusive. For example, procedureIDs "3,5"
            // with null goods codes and no times clears the details at procedures 3 and 5.
            return CheckClear(inCheckedID, sUserInfo, "(coalesce(?, '') = '' or find_in_set(d.ProcedureID, ?)) and (coalesce(?, '') = '' or find_in_set(g.GoodsCode, ?)) " +
                "and (? is null or d.InProductionTime >= ?) and (? is null or d.InProductionTime <= ?)",
                procedureIDs, procedureIDs, goodsCodes, goodsCodes, startDateTime, startDateTime, endDateTime, endDateTime);
        }

        // 条码的 LOGO 改为 logoId（在产品与成品），并记入条码 LOGO 关系；返回改到的条码数，LOGO 不在本账套时 -1
        private static int SetLogo(string[] barcodes, int logoId, SUserInfo u)
        {
            // A logo outside the account returns -1 before any write.
            if (DbHelper.ExecuteScalar("select 1 from TP_MST_Logo where LogoID = ? and AccountID = ?", logoId, u.AccountID) == null)
                return -1;
            // For each barcode, the WIP and finished-goods rows get the logo. The && means the
            // relation row is inserted only when those updates reported rows, and Count counts
            // barcodes for which both steps did.
            return DbHelper.InTransaction(() => barcodes.Count(b => DbHelper.ExecuteNonQuery("update TP_PM_InProduction set LogoID = ? where AccountID = ? and BarCode = ?; " +
                "update TP_PM_FinishedProduct set LogoID = ? where AccountID = ? and BarCode = ?", logoId, u.AccountID, b, logoId, u.AccountID, b) > 0 &&
                DbHelper.ExecuteNonQuery("insert into TP_PM_BarCodeLogo (AccountID, BarCode, LogoID, CreateUserID) values (?, ?, ?, ?)", u.AccountID, b, logoId, u.UserID) > 0));
        }

        /// <summary>
        /// 保存条码与 LOGO 的关系；返回 1，条码不存在时 0，LOGO 不在本账套时 -1
        /// </summary>
        public static int SaveBarCodeLogo(string barcode, int logoid, SUserInfo sUserInfo)
        {
            // Setting the logo of a single barcode returns 1, 0 or -1.
            return SetLogo(new[] { barcode }, logoid, sUserInfo);
        }

        /// <summary>
        /// 保存半成品检验：同条码的实体为一次检验（类型取第一行），有缺陷的行记为缺陷、检验不合格，无缺陷则合格。
        /// 任一条码不可检验（复检）时全部不存；Result 为保存的检验数
        /// </summary>
        public static ServiceResultEntity AddSemiCheck(SemiCheckEntity[] entityobj, SUserInfo sUserInfo)
        {
            // Runs inside PMModuleLogic.CheckRun, so a thrown Refused becomes the reported
            // refusal.
            return PMModuleLogic.CheckRun(() =>
            {
                // Entities sharing a barcode form one inspection.
                foreach (IGrouping<string, SemiCheckEntity> check in entityobj.GroupBy(e => e.BarCode))
                {
                    // The first entity of the group supplies the type and remarks.
                    SemiCheckEntity h = check.First();
                    // Any type other than 2 is stored as 1.
                    int type = h.SemiCheckType == 2 ? 2 : 1;
                    // A non-Success check throws with its own reason code and the barcode,
                    // stopping the loop at that group.
                    ServiceResultEntity state = PMModuleLogic.CheckSemi(h.BarCode, sUserInfo, type);
                    if (state.Status != Constant.ServiceResultStatus.Success)
                        throw new Refused(state.OtherStatus, h.BarCode);
                    // The barcode's WIP row, returned by the check, supplies its goods and
                    // procedure.
                    DataRow wip = state.Data.Tables[0].Rows[0];
                    // Only entities with a SemiCheckDefectID are written as defects; the rest only
                    // join the group.
                    SemiCheckEntity[] defects = check.Where(e => e.SemiCheckDefectID != null).ToArray();
                    // SemiCheckValue is 1 when the group has no defects and 2 otherwise. For
                    // example, 3 entities of which 2 have defects give value 2 and two defect
                    // rows.
                    object id = DbHelper.ExecuteScalar("insert into TP_PM_SemiCheck (AccountID, BarCode, GoodsID, ProcedureID, SemiCheckType, SemiCheckValue, Remarks, CreateUserID) " +
                        "values (?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID, h.BarCode, wip["GoodsID"], wip["ProcedureID"], type,
                        defects.Length == 0 ? 1 : 2, h.Remarks, sUserInfo.UserID);
                    foreach (SemiCheckEntity d in defects)
                        DbHelper.ExecuteNonQuery("insert into TP_PM_SemiCheckDefect (SemiCheckID, SemiCheckDefectID, ScDefectPositionID, DefectProcedureID, DefectUserID, DefectStaffID) " +
                            "values (?, ?, ?, ?, ?, ?)", id, d.SemiCheckDefectID, d.ScDefectPositionID, d.DefectProcedureID, d.DefectUserID, d.DefectStaffID);
                }
                // The count is distinct barcodes, the number of inspections written.
                return entityobj.Select(e => e.BarCode).Distinct().Count();
            });
        }

        // 改到订单的行数；为 0 时拒绝（订单不存在）
        private static int CheckOrderRows(int rows)
        {
            // Reason -10 means the order was not found in the account.
            if (rows == 0)
                throw new Refused(-10, null);
            return rows;
        }

        /// <summary>
        /// 新增（OrderID 为 0）或修改订单；订单号在账套内唯一。Result 为订单 ID
        /// </summary>
        public static ServiceResultEntity SaveOrder(OrderEntity order, SUserInfo sUserInfo)
        {
            return PMModuleLogic.CheckRun(() =>
            {
                // The order number must not exist in the account for any other order. A new order
                // (OrderID 0) is compared with every order, and a clash gives reason -9.
                if (DbHelper.ExecuteScalar("select 1 from TP_PM_Order where AccountID = ? and OrderNo = ? and OrderID <> ?", sUserInfo.AccountID, order.OrderNo, order.OrderID) != null)
                    throw new Refused(-9, null);
                // OrderID 0 inserts, and the new id is the result.
                if (order.OrderID == 0)
                    return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_Order (AccountID, OrderNo, OrderDate, Remarks, CreateUserID) values (?, ?, ?, ?, ?); " +
                        "select last_insert_id()", sUserInfo.AccountID, order.OrderNo, order.OrderDate, order.Remarks, sUserInfo.UserID));
                // An update that matches nothing is refused through CheckOrderRows.
                CheckOrderRows(DbHelper.ExecuteNonQuery("update TP_PM_Order set OrderNo = ?, OrderDate = ?, Remarks = ? where OrderID = ? and AccountID = ?",
                    order.OrderNo, order.OrderDate, order.Remarks, order.OrderID, sUserInfo.AccountID));
                return order.OrderID;
            });
        }

        /// <summary>
        /// 改订单的完结标识（OrderFlag，空为 0）
        /// </summary>
        public static ServiceResultEntity ChangeOrderFlag(OrderEntity order, SUserInfo sUserInfo)
        {
            // A null OrderFlag is stored as 0, and an order not found in the account gives -10.
            return PMModuleLogic.CheckRun(() => CheckOrderRows(DbHelper.ExecuteNonQuery("update TP_PM_Order set OrderFlag = ? where OrderID = ? and AccountID = ?",
                order.OrderFlag ?? 0, order.OrderID, sUserInfo.AccountID)));
        }

        // 订单须为本账套未完结的订单
        private static void CheckOrderOpen(int orderid, SUserInfo u)
        {
            // Reason -8 means the order is missing, belongs to another account or is closed.
            if (DbHelper.ExecuteScalar("select 1 from TP_PM_Order where OrderID = ? and AccountID = ? and OrderFlag = 0", orderid, u.AccountID) == null)
                throw new Refused(-8, null);
        }

        /// <summary>
        /// 把表中（BarCode 列）的成品交接到订单；任一条码不是待交接的成品时全部不存。Result 为交接数
        /// </summary>
        public static ServiceResultEntity SaveFinishedHandover(int orderid, DataTable dtData, SUserInfo sUserInfo)
        {
            return PMModuleLogic.CheckRun(() =>
            {
                // The order is checked before any barcode is moved.
                CheckOrderOpen(orderid, sUserInfo);
                // Only products not yet handed over are moved. If the update changes nothing,
                // FinishedHandoverBarcode supplies the reason code for the refusal. A barcode
                // listed twice fails the second time because HandoverFlag is already 1.
                foreach (string b in dtData.Rows.Cast<DataRow>().Select(r => r["BarCode"] + ""))
                    if (DbHelper.ExecuteNonQuery("update TP_PM_FinishedProduct set OrderID = ?, HandoverFlag = 1, HandoverUserID = ?, HandoverTime = now() " +
                        "where AccountID = ? and BarCode = ? and HandoverFlag = 0", orderid, sUserInfo.UserID, sUserInfo.AccountID, b) == 0)
                        throw new Refused(PMModuleLogic.FinishedHandoverBarcode(b, sUserInfo, 0).OtherStatus, b);
                // Returns the table's row count, since reaching this point means every row was
                // handed over.
                return dtData.Rows.Count;
            });
        }

        /// <summary>
        /// 取消条码的交接（须已交接）：去掉订单与交接人
        /// </summary>
        public static ServiceResultEntity SaveCancelFinishedHandoverByBarcode(string barcode, SUserInfo sUserInfo)
        {
            return PMModuleLogic.CheckRun(() =>
            {
                // Reason -7 means the barcode is not a handed-over finished product in the
                // account.
                if (DbHelper.ExecuteNonQuery("update TP_PM_FinishedProduct set HandoverFlag = 0, OrderID = null, HandoverUserID = null, HandoverTime = null " +
                    "where AccountID = ? and BarCode = ? and HandoverFlag = 1", sUserInfo.AccountID, barcode) == 0)
                    throw new Refused(-7, barcode);
                return 1;
            });
        }

        // 已交接的条码改到未完结的订单 orderid；返回改的条码数
        private static int MoveToOrder(string[] barcodes, int orderid, SUserInfo u)
        {
            // Throws -8 before any change when the target order is not open.
            CheckOrderOpen(orderid, u);
            // Barcodes not handed over are skipped silently, so the count can be below the list
            // length.
            return DbHelper.ExecuteNonQuery("update TP_PM_FinishedProduct set OrderID = ? where AccountID = ? and HandoverFlag = 1 and find_in_set(BarCode, ?)",
                orderid, u.AccountID, string.Join(",", barcodes));
        }

        /// <summary>
        /// 已交接的条码改交到另一订单
        /// </summary>
        public static ServiceResultEntity SaveChangeFinishedHandoverByBarcode(string barcode, int orderid, SUserInfo sUserInfo)
        {
            return PMModuleLogic.CheckRun(() =>
            {
                // A count of 0 means the barcode was not handed over, and reason -7 is given.
                if (MoveToOrder(new[] { barcode }, orderid, sUserInfo) == 0)
                    throw new Refused(-7, barcode);
                return 1;
            });
        }

        /// <summary>
        /// 成品（及在产品）设 LOGO；返回设到的条码数，LOGO 不在本账套时 -1
        /// </summary>
        public static int SetFinishedLogo(string[] barcodes, int logoID, SUserInfo sUserInfo)
        {
            // Uses the same path as SaveBarCodeLogo, so both WIP and finished goods get the logo.
            return SetLogo(barcodes, logoID, sUserInfo);
        }

        /// <summary>
        /// 已交接的条码改到订单；返回改的条码数，订单不存在或已完结时 -8
        /// </summary>
        public static int SetHandoveredOrder(string[] barcodes, int orderID, SUserInfo sUserInfo)
        {
            // The Result that CheckRun returns is converted to int as this method's value.
            return Convert.ToInt32(PMModuleLogic.CheckRun(() => MoveToOrder(barcodes, orderID, sUserInfo)).Result);
        }
    }
}
