using System;
using System.Collections.Generic;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    // 报废、撤销、在产品清除（查询部分）
    public static partial class PMModuleLogic
    {
        // 条码（别名 x，有 AccountID、BarCode）已成为成品或有有效的报废：已离开生产
        internal const string ScrapGone = "(exists (select 1 from TP_PM_FinishedProduct f where f.AccountID = x.AccountID and f.BarCode = x.BarCode) " +
            "or exists (select 1 from TP_PM_ScrapProduct s where s.AccountID = x.AccountID and s.BarCode = x.BarCode and s.ValueFlag = 1))";

        // 有条码的注浆明细及其账套、注浆日期（别名 x）
        internal const string ScrapGrouted = "(select gd.AccountID, gd.GroutingDate, d.BarCode, d.GoodsID, d.GroutingDailyDetailID, d.GroutingUserCode, d.ScrapFlag " +
            "from TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID where d.BarCode <> '') x";

        private const string ScrapSql = "select s.SPId, s.BarCode, s.GoodsID, g.GoodsCode, g.GoodsName, s.ProcedureID, p.ProcedureName, s.ProductionDataID, s.KilnCarID, " +
            "s.ScrapDate, s.AuditStatus, s.AuditTime, s.UserID, u.UserCode, u.UserName, s.Remarks, r.ResponProcedureID, rp.ProcedureName as ResponProcedureName " +
            "from TP_PM_ScrapProduct s join TP_MST_Goods g on g.GoodsID = s.GoodsID left join TP_MST_Procedure p on p.ProcedureID = s.ProcedureID " +
            "left join TP_MST_User u on u.UserID = s.UserID left join TP_PM_ResponProcedure r on r.SPId = s.SPId left join TP_MST_Procedure rp on rp.ProcedureID = r.ProcedureID " +
            "where s.AccountID = ? and s.ValueFlag = 1";

        // 账套中条码的在产品行（含窑车编码），没有时 null
        internal static DataRow ScrapWip(string barcode, int accountID)
        {
            DataTable t = DbHelper.GetDataSet("select x.*, k.KilnCarCode from TP_PM_InProduction x left join TP_MST_KilnCar k on k.KilnCarID = x.KilnCarID " +
                "where x.AccountID = ? and x.BarCode = ?", accountID, barcode).Tables[0];
            return t.Rows.Count > 0 ? t.Rows[0] : null;
        }

        // 追加条件：产品编码前缀、日期列的区间（空为不限）
        private static string ScrapFilter(string sql, string dateColumn, string goodsCode, DateTime? begin, DateTime? end, List<object> args)
        {
            if (!string.IsNullOrEmpty(goodsCode))
            {
                sql += " and g.GoodsCode like concat(?, '%')";
                args.Add(goodsCode);
            }
            if (begin != null)
            {
                sql += " and " + dateColumn + " >= ?";
                args.Add(begin);
            }
            if (end != null)
            {
                sql += " and " + dateColumn + " <= ?";
                args.Add(end);
            }
            return sql;
        }

        // 在产品报表的行（最后完成时间为其生产数据的时间）；consumed 时只取已离开生产的（在产品消耗）
        private static ServiceResultEntity ScrapWipRows(SUserInfo user, string procedureIDs, string goodsCode, DateTime? begin, DateTime? end, bool consumed)
        {
            List<object> args = new List<object> { user.AccountID };
            string sql = "select x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.ProcedureID, p.ProcedureCode, p.ProcedureName, x.ProductionDataID, " +
                "coalesce(d.CreateTime, x.CreateTime) as CompleteTime, x.KilnCarID from TP_PM_InProduction x join TP_MST_Goods g on g.GoodsID = x.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = x.ProcedureID left join TP_PM_ProductionData d on d.ProductionDataID = x.ProductionDataID " +
                "where x.AccountID = ?" + (consumed ? " and " + ScrapGone : "");
            if (!string.IsNullOrEmpty(procedureIDs))
            {
                sql += " and find_in_set(x.ProcedureID, ?)";
                args.Add(procedureIDs.Replace(" ", ""));
            }
            sql = ScrapFilter(sql, "coalesce(d.CreateTime, x.CreateTime)", goodsCode, begin, end, args);
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql + " order by x.BarCode", args.ToArray()) };
        }

        /// <summary>
        /// 账套中有效的报废记录（含责任工序），按条码、产品编码前缀、审核状态、报废日期区间
        /// </summary>
        public static DataSet GetScrapProduct(ScrapProductEntity selectProEntity, SUserInfo sUserInfo)
        {
            List<object> args = new List<object> { sUserInfo.AccountID };
            string sql = ScrapSql;
            if (!string.IsNullOrEmpty(selectProEntity.BarCode))
            {
                sql += " and s.BarCode like concat(?, '%')";
                args.Add(selectProEntity.BarCode);
            }
            if (selectProEntity.AuditStatus != null)
            {
                sql += " and s.AuditStatus = ?";
                args.Add(selectProEntity.AuditStatus);
            }
            sql = ScrapFilter(sql, "s.ScrapDate", selectProEntity.GoodsCode, selectProEntity.ScrapDateBegin, selectProEntity.ScrapDateEnd, args);
            return DbHelper.GetDataSet(sql + " order by s.SPId desc", args.ToArray());
        }

        /// <summary>
        /// 条码的在产品行（表 0）与有效的生产数据（表 1）
        /// </summary>
        public static DataSet GetInProductionAndProductionData(string BarCode, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select x.InProductionID, x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.ProcedureID, p.ProcedureName, x.ProductionDataID, " +
                "x.KilnCarID, x.SpecialRepairFlag from TP_PM_InProduction x join TP_MST_Goods g on g.GoodsID = x.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = x.ProcedureID where x.AccountID = ? and x.BarCode = ?; " +
                "select d.ProductionDataID, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.UserID, u.UserCode, u.UserName, d.CreateTime, d.KilnCarID, d.ProductionType " +
                "from TP_PM_ProductionData d join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID left join TP_MST_User u on u.UserID = d.UserID " +
                "where d.AccountID = ? and d.BarCode = ? and d.ValueFlag = 1 order by d.ProductionDataID",
                sUserInfo.AccountID, BarCode, sUserInfo.AccountID, BarCode);
        }

        private static DataSet ScrapResponsibleRows(string column, int id)
        {
            return DbHelper.GetDataSet("select r.ScrapResponsibleID, r.SPId, r.ResponProcedureID, r.StaffID, s.StaffCode, s.StaffName, r.UserID, u.UserCode, u.UserName, " +
                "r.UJobsID, r.SJobsID from TP_PM_ScrapResponsible r join TP_HR_Staff s on s.StaffID = r.StaffID left join TP_MST_User u on u.UserID = r.UserID " +
                "where r." + column + " = ? order by r.ScrapResponsibleID", id);
        }

        /// <summary>
        /// 责任工序的责任人
        /// </summary>
        public static DataSet GetScrapResponsibleByResponProcedureID(int ResponProcedureId)
        {
            return ScrapResponsibleRows("ResponProcedureID", ResponProcedureId);
        }

        /// <summary>
        /// 报废品的责任人
        /// </summary>
        public static DataSet GetScrapResponsibleBySPId(int SPId)
        {
            return ScrapResponsibleRows("SPId", SPId);
        }

        /// <summary>
        /// 报废品的责任工序，及该工序生产数据的作业人
        /// </summary>
        public static DataSet GetResponProcedureBySPId(int SPId)
        {
            return DbHelper.GetDataSet("select r.ResponProcedureID, r.SPId, r.ProcedureID, p.ProcedureCode, p.ProcedureName, r.ProductionDataID, d.UserID, u.UserCode, u.UserName " +
                "from TP_PM_ResponProcedure r join TP_MST_Procedure p on p.ProcedureID = r.ProcedureID left join TP_PM_ProductionData d on d.ProductionDataID = r.ProductionDataID " +
                "left join TP_MST_User u on u.UserID = d.UserID where r.SPId = ?", SPId);
        }

        /// <summary>
        /// 报废检查："0" 未报废（在产品中，可报废），"1" 已报废未审核，"2" 已报废已审核，"-1:原因" 不在在产品中
        /// </summary>
        public static string ScrapProductChack(string BarCode, SUserInfo sUserInfo)
        {
            object status = DbHelper.ExecuteScalar("select AuditStatus from TP_PM_ScrapProduct where AccountID = ? and BarCode = ? and ValueFlag = 1 " +
                "order by SPId desc limit 1", sUserInfo.AccountID, BarCode);
            if (status != null)
                return Convert.ToInt32(status) == 0 ? "1" : "2";
            return ScrapWip(BarCode, sUserInfo.AccountID) == null ? "-1:在产品中没有该条码" : "0";
        }

        private static readonly string[] ScrapLoadWhy = { null, "在产品中没有该条码", "该条码没有装车", "该条码不是在此工序装车" };

        /// <summary>
        /// 可否取消装车：条码在在产品中、已装车，且最后完成的是此工序（Result 0）；否则 -1、-2、-3 及原因
        /// </summary>
        public static CheckCancelLoadCar CheckCancelLoadCar(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            DataRow wip = ScrapWip(barcode, sUserInfo.AccountID);
            int result = wip == null ? -1 : wip["KilnCarID"] is DBNull ? -2 : !Equals(wip["ProcedureID"], procedureID) ? -3 : 0;
            return new CheckCancelLoadCar { Result = result, Message = ScrapLoadWhy[-result], KilnCarCode = wip == null ? null : wip["KilnCarCode"] as string };
        }

        /// <summary>
        /// 在产品的报废修复标记（不在在产品中为 0）
        /// </summary>
        public static int GetSpecialRepairflagByBarcode(string barcode, SUserInfo sUserInfo)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select SpecialRepairFlag from TP_PM_InProduction where AccountID = ? and BarCode = ?",
                sUserInfo.AccountID, barcode) ?? 0);
        }

        // 1：条码有有效的报废记录（waste 时还须已审核且不在在产品中）；否则 0
        private static int ScrapExists(string barcode, bool waste)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select count(*) > 0 from TP_PM_ScrapProduct x where x.BarCode = ? and x.ValueFlag = 1" + (waste
                ? " and x.AuditStatus = 1 and not exists (select 1 from TP_PM_InProduction w where w.AccountID = x.AccountID and w.BarCode = x.BarCode)" : ""), barcode));
        }

        /// <summary>
        /// 条码是否有有效的报废记录：1 有，0 没有
        /// </summary>
        public static int CheckScrapProduct(string barcode)
        {
            return ScrapExists(barcode, false);
        }

        /// <summary>
        /// 报废品返修检查：1 为已审核报废且不在生产中（可返修），否则 0
        /// </summary>
        public static int CheckWasteScrapProduct(string barcode)
        {
            return ScrapExists(barcode, true);
        }

        /// <summary>
        /// 以报废时在产品的生产数据ID查有效报废的报废人
        /// </summary>
        public static DataSet GetScrapProductUserCodeByProductionDataID(int ProductionDataID)
        {
            return DbHelper.GetDataSet("select s.SPId, s.BarCode, s.UserID, u.UserCode, u.UserName, s.ScrapDate from TP_PM_ScrapProduct s " +
                "join TP_MST_User u on u.UserID = s.UserID where s.ProductionDataID = ? and s.ValueFlag = 1", ProductionDataID);
        }

        /// <summary>
        /// 在产品报表（PM2108）：按工序、产品编码、最后完成时间
        /// </summary>
        public static ServiceResultEntity GetPM2108Data(SUserInfo sUserInfo, RPT010401_SE se)
        {
            return ScrapWipRows(sUserInfo, se.ProcedureIDs, se.GoodsCode, se.BeginDate, se.EndDate, false);
        }

        /// <summary>
        /// 在产品消耗报表（PM2110）：已成为成品或已报废却仍在在产品中的条码
        /// </summary>
        public static ServiceResultEntity GetPM2110Data(SUserInfo sUserInfo, FPM2110_SE se)
        {
            return ScrapWipRows(sUserInfo, null, se.GoodsCode, se.BeginDate, se.EndDate, true);
        }

        /// <summary>
        /// 未完成产品报表（PM2112）：已注浆有条码，却不在在产品、成品、报废、清除记录中的条码
        /// </summary>
        public static ServiceResultEntity GetPM2112Data(SUserInfo sUserInfo, FPM2112_SE se)
        {
            List<object> args = new List<object> { sUserInfo.AccountID };
            string sql = ScrapFilter("select x.BarCode, x.GoodsID, g.GoodsCode, g.GoodsName, x.GroutingDailyDetailID, x.GroutingDate, x.GroutingUserCode from " + ScrapGrouted +
                " left join TP_MST_Goods g on g.GoodsID = x.GoodsID where x.AccountID = ? and x.ScrapFlag = '0' and not " + ScrapGone +
                " and not exists (select 1 from TP_PM_InProduction w where w.AccountID = x.AccountID and w.BarCode = x.BarCode)" +
                " and not exists (select 1 from TP_PM_WIPClearLog c where c.AccountID = x.AccountID and c.BarCode = x.BarCode)", "x.GroutingDate", se.GoodsCode, se.BeginDate, se.EndDate, args);
            return new ServiceResultEntity { Data = DbHelper.GetDataSet(sql + " order by x.BarCode", args.ToArray()) };
        }

        /// <summary>
        /// 在 orgTime 的记录可否撤销：参数 settingCode 的值为 1 时只可在 days 天内撤销（Result 1 可，0 不可）
        /// </summary>
        public static ServiceResultEntity BarcodeAllowCancel(DateTime orgTime, int days, string settingCode, SUserInfo sUserInfo)
        {
            object limited = DbHelper.ExecuteScalar("select SettingValue from TP_MST_SystemSetting where AccountID = ? and SettingCode = ?", sUserInfo.AccountID, settingCode);
            if ("1".Equals(limited) && orgTime.AddDays(days) < DateTime.Now)
                return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = -1, Result = 0, Message = "已超过" + days + "天，不能撤销" };
            return new ServiceResultEntity { Result = 1 };
        }
    }
}
