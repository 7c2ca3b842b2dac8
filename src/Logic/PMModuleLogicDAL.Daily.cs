using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogicDAL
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
            return DbHelper.InTransaction(() =>
            {
                List<object> ids = new List<object>();
                foreach (GroutingDailyEntity e in groutingDailyEntityList)
                {
                    DateTime date = (e.GroutingDate ?? DateTime.Today).Date;
                    ids.Add(DbHelper.ExecuteScalar("select GroutingDailyID from TP_PM_GroutingDaily where AccountID = ? and GroutingLineID = ? and GroutingDate = ? " +
                        "and GroutingUserCode <=> ?", sUserInfo.AccountID, e.GroutingLineID, date, e.GroutingUserCode) ??
                        DbHelper.ExecuteScalar("insert into TP_PM_GroutingDaily (AccountID, GroutingLineID, GroutingDate, GroutingUserID, GroutingUserCode) select h.AccountID, ?, ?, " +
                        DailyUserID + ", ? from TP_MST_Account h where h.AccountID = ?; select last_insert_id()", e.GroutingLineID, date, e.GroutingUserCode, e.GroutingUserCode, sUserInfo.AccountID));
                }
                int n = 0;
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
            return DbHelper.InTransaction(() =>
            {
                if (BarCodesIsRepeat(barCodeUpdate) != "")
                    return -1;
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
            return DbHelper.InTransaction(() =>
            {
                int n = DbHelper.ExecuteNonQuery("update " + DailyDetailOf + " set d.ScrapFlag = '1', d.ScrapDate = now() where find_in_set(d.GroutingDailyDetailID, ?)" + open,
                    ScrapIds + "", sUserInfo.AccountID);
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
            string[] codes = (BarCodes ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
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
            return DbHelper.InTransaction(() =>
            {
                DbHelper.ExecuteNonQuery("delete from TP_PM_CelsiusRecord where AccountID = ? and RecordTime = ?", sUserInfo.AccountID, RecordTime);
                DataRow[] rows = dtCelsius.Select().Where(r => r["Celsius"] + "" != "").ToArray();
                foreach (DataRow r in rows)
                    CelsiusAdd(RecordTime, r["ThermometerID"], r["Celsius"], dtCelsius.Columns.Contains("Remarks") ? r["Remarks"] : null, sUserInfo);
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
    }
}
