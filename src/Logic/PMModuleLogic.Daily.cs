using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    public static partial class PMModuleLogic
    {
        // 日报明细连日报、成型线、产品、成型工
        private const string DailyFrom = " from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily h on h.GroutingDailyID = d.GroutingDailyID " +
            "join TP_PC_GroutingLine l on l.GroutingLineID = h.GroutingLineID left join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
            "left join TP_MST_User u on u.UserID = d.GroutingUserID where 1 = 1";

        private const string DailyDetailSql = "select d.*, h.GroutingDate, h.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, g.GoodsCode, g.GoodsName, u.UserName GroutingUserName" + DailyFrom;

        private const string DailyOrder = "order by h.GroutingDate, l.GroutingLineCode, d.GroutingMouldCode, d.GroutingDailyDetailID";

        /// <summary>
        /// sql 后接值不为 null 的条件（条件与值成对，条件内含 ?），再接 tail
        /// </summary>
        private static DataSet DailyFind(string sql, string tail, params object[] pairs)
        {
            List<object> values = new List<object>();
            for (int i = 0; i < pairs.Length; i += 2)
                if (pairs[i + 1] != null)
                {
                    sql += " and " + pairs[i];
                    values.Add(pairs[i + 1]);
                }
            return DbHelper.GetDataSet(sql + " " + tail, values.ToArray());
        }

        /// <summary>
        /// 日报主表（含明细件数、已绑条码件数）；明细条件（产品、条码、注浆标志）只计符合的明细
        /// </summary>
        public static DataSet GetGroutingDaily(GroutingDailyEntity groutingDailyEntity, SUserInfo sUserInfo)
        {
            GroutingDailyEntity e = groutingDailyEntity;
            return DailyFind("select h.GroutingDailyID, h.GroutingLineID, l.GroutingLineCode, l.GroutingLineName, h.GroutingDate, h.GroutingUserCode, h.Remarks, " +
                "count(d.GroutingDailyDetailID) GroutingCount, count(d.BarCode) BarCodeCount from TP_PM_GroutingDaily h join TP_PC_GroutingLine l on " +
                "l.GroutingLineID = h.GroutingLineID left join TP_PM_GroutingDailyDetail d on d.GroutingDailyID = h.GroutingDailyID where 1 = 1",
                "group by h.GroutingDailyID order by h.GroutingDate, l.GroutingLineCode", "h.AccountID = ?", sUserInfo.AccountID,
                "h.GroutingDailyID = ?", e.GroutingDailyID, "h.GroutingLineID = ?", e.GroutingLineID, "h.GroutingDate = ?", e.GroutingDate?.Date,
                "h.GroutingUserCode = ?", e.GroutingUserCode, "d.GoodsID = ?", e.GoodsID, "d.BarCode = ?", e.BarCode, "d.GroutingFlag = ?", e.GroutingFlag);
        }

        /// <summary>
        /// 日报的明细
        /// </summary>
        public static DataSet GetGroutingDailyDetailByMainId(int DailyMainId, SUserInfo sUserInfo)
            => DailyFind(DailyDetailSql, DailyOrder, "h.AccountID = ?", sUserInfo.AccountID, "d.GroutingDailyID = ?", DailyMainId);

        /// <summary>
        /// 明细的产品信息：产品编码|产品名称|成型线|模位；明细不存在时为 ""
        /// </summary>
        public static string GetGroutingProductByDetailId(int DailyDetailId, SUserInfo sUserInfo)
        {
            DataRowCollection rows = DailyFind(DailyDetailSql, "", "h.AccountID = ?", sUserInfo.AccountID, "d.GroutingDailyDetailID = ?", DailyDetailId).Tables[0].Rows;
            return rows.Count == 0 ? "" : rows[0]["GoodsCode"] + "|" + rows[0]["GoodsName"] + "|" + rows[0]["GroutingLineName"] + "|" + rows[0]["GroutingMouldCode"];
        }

        /// <summary>
        /// 成型线当天可生产模量：当天开始时未停产、告修、卸模的模位的出件数之和
        /// </summary>
        public static int GetCanManyTimes(int GroutingLineID, DateTime GroutingDate)
            => Convert.ToInt32(DbHelper.ExecuteScalar("select coalesce(sum(ld.MouldOutputNo), 0) from TP_PC_GroutingLineDetail ld where ld.GroutingLineID = ? " +
                "and not exists (select 1 from TP_PC_GMouldRecord r where r.GroutingLineDetailID = ld.GroutingLineDetailID and r.GMouldRecordType in (1, 2, 6) " +
                "and r.BeginTime <= ? and (r.EndTime is null or r.EndTime > ?))", GroutingLineID, GroutingDate.Date, GroutingDate.Date));

        /// <summary>
        /// 成型线（逗号分隔 ID，null 为全部）在日期内已注浆、未报损、未填条码的明细
        /// </summary>
        public static DataSet GetGDailyDetailLeftBarCode(string GroutingLineIds, DateTime? GroutingDateStart, DateTime? GroutingDateEnd, SUserInfo sUserInfo)
            => DailyFind(DailyDetailSql + " and coalesce(d.BarCode, '') = '' and d.GroutingFlag = '1' and d.ScrapFlag = '0'", DailyOrder, "h.AccountID = ?",
                sUserInfo.AccountID, "find_in_set(h.GroutingLineID, ?)", GroutingLineIds, "h.GroutingDate >= ?", GroutingDateStart?.Date, "h.GroutingDate <= ?", GroutingDateEnd?.Date);

        /// <summary>
        /// 按条码、模套编号与日期查日报明细
        /// </summary>
        public static DataSet GetBarCode(GetBarCodeEntity gbEntity, SUserInfo sUserInfo)
            => DailyFind(DailyDetailSql, DailyOrder, "h.AccountID = ?", sUserInfo.AccountID, "d.BarCode = ?", gbEntity.BarCode, "d.MouldCode = ?", gbEntity.MouldCode,
                "h.GroutingDate >= ?", gbEntity.GroutingDateStart?.Date, "h.GroutingDate <= ?", gbEntity.GroutingDateEnd?.Date);

        /// <summary>
        /// 已填此条码的日报明细
        /// </summary>
        public static DataSet GetBarCodeInGroutingDailyDetail(string barcode)
            => DailyFind(DailyDetailSql, DailyOrder, "d.BarCode = ?", barcode + "");

        /// <summary>
        /// 成型数量：按日期、成型工号、产品计已注浆件数与其中报损件数
        /// </summary>
        public static DataSet GetGroutingCountByUser(GroutingCountByUserEntity gcEntity, SUserInfo sUserInfo)
            => DailyFind("select h.GroutingDate, d.GroutingUserCode, max(u.UserName) UserName, d.GoodsID, max(g.GoodsCode) GoodsCode, max(g.GoodsName) GoodsName, " +
                "count(*) GroutingCount, sum(d.ScrapFlag = '1') ScrapCount" + DailyFrom + " and d.GroutingFlag = '1'", "group by h.GroutingDate, d.GroutingUserCode, d.GoodsID order by h.GroutingDate, d.GroutingUserCode",
                "h.AccountID = ?", sUserInfo.AccountID, "d.GroutingUserCode = ?", gcEntity.GroutingUserCode, "h.GroutingLineID = ?", gcEntity.GroutingLineID,
                "h.GroutingDate >= ?", gcEntity.GroutingDateStart?.Date, "h.GroutingDate <= ?", gcEntity.GroutingDateEnd?.Date);

        /// <summary>
        /// 用户任职的在职员工（应到勤人）
        /// </summary>
        public static DataSet GetMissedStaffByUserID(int userid, SUserInfo sUserInfo)
            => DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.OrganizationID, s.JobsID, s.PostID from TP_MST_UserStaff us " +
                "join TP_HR_Staff s on s.StaffID = us.StaffID where us.UserID = ? and s.AccountID = ? and s.ValueFlag = 1 and s.StaffStatus <> 3 order by s.StaffCode",
                userid, sUserInfo.AccountID);

        // 温度记录连温度计；RecordTime 取自 r
        private static DataSet CelsiusFind(string sql, CelsiusRecordEntity e, SUserInfo u)
            => DailyFind(sql, "order by r.RecordTime, m.ThermometerCode", "m.AccountID = ?", u.AccountID, "m.KilnID = ?", e.KilnID,
                "m.ThermometerID = ?", e.ThermometerID, "r.RecordTime >= ?", e.RecordTimeStart, "r.RecordTime <= ?", e.RecordTimeEnd);

        /// <summary>
        /// 温度记录（一行一支温度计一个时间）
        /// </summary>
        public static DataSet GetCelsiusRecord(CelsiusRecordEntity celsiusRecordEntity, SUserInfo sUserInfo)
            => CelsiusFind("select r.RecordID, r.RecordTime, r.ThermometerID, m.ThermometerCode, m.ThermometerName, m.KilnID, r.Celsius, r.Remarks " +
                "from TP_PM_CelsiusRecord r join TP_MST_Thermometer m on m.ThermometerID = r.ThermometerID where 1 = 1", celsiusRecordEntity, sUserInfo);

        /// <summary>
        /// 温度记录表：每个已记录的时间列出每支有效温度计，未记的温度为空（EditCelsiusRecord 按此表保存）
        /// </summary>
        public static DataSet GetCelsiusRecordView(CelsiusRecordEntity celsiusRecordEntity, SUserInfo sUserInfo)
            => CelsiusFind("select r.RecordTime, m.ThermometerID, m.ThermometerCode, m.ThermometerName, m.KilnID, c.RecordID, c.Celsius, c.Remarks " +
                "from TP_MST_Thermometer m join (select distinct AccountID, RecordTime from TP_PM_CelsiusRecord) r on r.AccountID = m.AccountID " +
                "left join TP_PM_CelsiusRecord c on c.AccountID = m.AccountID and c.RecordTime = r.RecordTime and c.ThermometerID = m.ThermometerID " +
                "where m.ValueFlag = 1", celsiusRecordEntity, sUserInfo);
    }
}
