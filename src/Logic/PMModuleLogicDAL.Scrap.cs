using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    // 报废、撤销、在产品清除（保存部分）
    public static partial class PMModuleLogicDAL
    {
        private static ServiceResultEntity ScrapFail(int otherStatus, string message)
        {
            return new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult, OtherStatus = otherStatus, Message = message };
        }

        // 报废的责任工序（取该条码在此工序最后的生产数据）与责任人：先删旧的责任工序和原责任人（oldIds），其余责任人也归到新的责任工序
        private static void ScrapSaveRespon(int spid, ResponProcedureEntity rp, List<ScrapResponsibleEntity> persons, string oldIds)
        {
            object rpid = DbHelper.ExecuteScalar("delete from TP_PM_ResponProcedure where SPId = ?; delete from TP_PM_ScrapResponsible where SPId = ? and find_in_set(ScrapResponsibleID, ?); " +
                "insert into TP_PM_ResponProcedure (SPId, ProcedureID, ProductionDataID) select SPId, ?, (select max(d.ProductionDataID) from TP_PM_ProductionData d " +
                "where d.AccountID = s.AccountID and d.BarCode = s.BarCode and d.ProcedureID = ? and d.ValueFlag = 1) from TP_PM_ScrapProduct s where SPId = ?; select last_insert_id()",
                spid, spid, oldIds, rp.ProcedureID, rp.ProcedureID, spid);
            foreach (ScrapResponsibleEntity p in persons)
                DbHelper.ExecuteNonQuery("insert into TP_PM_ScrapResponsible (SPId, StaffID, UserID, UJobsID, SJobsID) values (?, ?, ?, ?, ?)", spid, p.StaffID, p.UserID, p.UJobsID, p.SJobsID);
            DbHelper.ExecuteNonQuery("update TP_PM_ScrapResponsible set ResponProcedureID = ? where SPId = ?", rpid, spid);
        }

        /// <summary>
        /// 报废在产品：记下其快照、责任工序和责任人，并移出在产品；返回报废ID，不在在产品中时 -1
        /// </summary>
        public static int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, List<ScrapResponsibleEntity> SResponsibleList, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int spid = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_ScrapProduct (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID, UserID, Remarks) " +
                    "select AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID, ?, ? from TP_PM_InProduction where AccountID = ? and BarCode = ?; " +
                    "select if(row_count() > 0, last_insert_id(), -1)", sUserInfo.UserID, SProductEntity.Remarks, sUserInfo.AccountID, SProductEntity.BarCode));
                if (spid < 0)
                    return -1;
                DbHelper.ExecuteNonQuery("delete from TP_PM_InProduction where AccountID = ? and BarCode = ?", sUserInfo.AccountID, SProductEntity.BarCode);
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
                int rows = DbHelper.ExecuteNonQuery("update TP_PM_ScrapProduct set Remarks = ? where SPId = ? and AccountID = ? and AuditStatus = 0 and ValueFlag = 1",
                    UpdateSProductEntity.Remarks, UpdateSProductEntity.SPId, sUserInfo.AccountID);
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
            return DbHelper.ExecuteNonQuery("update TP_PM_ScrapProduct set AuditStatus = 1, AuditUserID = ?, AuditTime = now() " +
                "where SPId = ? and AccountID = ? and AuditStatus = 0 and ValueFlag = 1", sUserInfo.UserID, spEntity.SPId, sUserInfo.AccountID);
        }

        /// <summary>
        /// 取消未审核的报废：报废作废，条码按报废时的快照回到在产品（Result 为报废ID）
        /// </summary>
        public static ServiceResultEntity AddCancelScrapProduction(string barcode, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                DataTable t = DbHelper.GetDataSet("select SPId, AuditStatus from TP_PM_ScrapProduct where AccountID = ? and BarCode = ? and ValueFlag = 1 order by SPId desc limit 1",
                    sUserInfo.AccountID, barcode).Tables[0];
                if (t.Rows.Count == 0)
                    return ScrapFail(-1, "该条码没有报废记录");
                if (Convert.ToInt32(t.Rows[0]["AuditStatus"]) != 0)
                    return ScrapFail(-2, "报废已审核，不能取消");
                DbHelper.ExecuteNonQuery("update TP_PM_ScrapProduct set ValueFlag = 0 where SPId = ?; " +
                    "insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID) " +
                    "select AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID from TP_PM_ScrapProduct where SPId = ?", t.Rows[0]["SPId"], t.Rows[0]["SPId"]);
                return new ServiceResultEntity { Result = t.Rows[0]["SPId"] };
            });
        }

        // 作废条码最后一条有效生产数据，在产品回到前一条的工序、生产数据和窑车；没有生产数据时返回原因
        private static string ScrapUndoStep(string barcode, int accountID)
        {
            DataTable t = DbHelper.GetDataSet("select ProductionDataID, ProcedureID, KilnCarID from TP_PM_ProductionData where AccountID = ? and BarCode = ? and ValueFlag = 1 " +
                "order by ProductionDataID desc limit 2", accountID, barcode).Tables[0];
            if (t.Rows.Count == 0)
                return "该条码没有可撤销的生产数据";
            object[] previous = t.Rows.Count > 1 ? t.Rows[1].ItemArray : new object[3];
            DbHelper.ExecuteNonQuery("update TP_PM_ProductionData set ValueFlag = 0 where ProductionDataID = ?; " +
                "update TP_PM_InProduction set ProductionDataID = ?, ProcedureID = ?, KilnCarID = ? where AccountID = ? and BarCode = ?",
                t.Rows[0][0], previous[0], previous[1], previous[2], accountID, barcode);
            return null;
        }

        // 撤销在产品的最后一步：onCar 时只撤销进车且未出车的，否则只撤销未装车的
        private static ServiceResultEntity ScrapUndo(string barcode, SUserInfo user, bool onCar)
        {
            DataRow wip = PMModuleLogic.ScrapWip(barcode, user.AccountID);
            if (wip == null || wip["KilnCarID"] is DBNull == onCar)
                return ScrapFail(-1, onCar ? "只可撤销进车且未出车的产品" : "该条码不在在产品中或已装车");
            string message = DbHelper.InTransaction(() => ScrapUndoStep(barcode, user.AccountID));
            return message == null ? new ServiceResultEntity { Result = 1 } : ScrapFail(-2, message);
        }

        /// <summary>
        /// 取消装车（CheckCancelLoadCar 通过时撤销装车这一步）；成功时 null，否则为原因
        /// </summary>
        public static string AddCancelLoadCar(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            var check = PMModuleLogic.CheckCancelLoadCar(procedureID, barcode, sUserInfo);
            return check.Result == 0 ? DbHelper.InTransaction(() => ScrapUndoStep(barcode, sUserInfo.AccountID)) : check.Message;
        }

        /// <summary>
        /// 取消未交接的成品：移回在产品，并撤销成为成品的那一步
        /// </summary>
        public static ServiceResultEntity AddChancelFinishedproduct(string barcode, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int rows = DbHelper.ExecuteNonQuery("insert into TP_PM_InProduction (AccountID, BarCode, GoodsID, GoodsLevelID, ProcedureID, ProductionDataID, LogoID) " +
                    "select f.AccountID, f.BarCode, f.GoodsID, f.GoodsLevelID, d.ProcedureID, f.ProductionDataID, f.LogoID from TP_PM_FinishedProduct f " +
                    "left join TP_PM_ProductionData d on d.ProductionDataID = f.ProductionDataID where f.AccountID = ? and f.BarCode = ? and f.HandoverFlag = 0 and f.OrderID is null", sUserInfo.AccountID, barcode);
                if (rows == 0)
                    return ScrapFail(-1, "不是未交接的成品，不能撤销");
                DbHelper.ExecuteNonQuery("delete from TP_PM_FinishedProduct where AccountID = ? and BarCode = ?", sUserInfo.AccountID, barcode);
                ScrapUndoStep(barcode, sUserInfo.AccountID);
                return new ServiceResultEntity { Result = 1 };
            });
        }

        // 在产品清除：记入清除记录（类别 clearType）并移出在产品；类别 3 为未进在产品的注浆条码，只记录。返回记录的条数
        private static int ScrapClear(int clearType, string barcodes, SUserInfo user)
        {
            string codes = (barcodes ?? "").Replace(" ", "");
            int? accountID = user == null ? (int?)null : user.AccountID;
            if (clearType == 3)
                return DbHelper.ExecuteNonQuery("insert into TP_PM_WIPClearLog (AccountID, ClearType, BarCode, GoodsID, UserID) select x.AccountID, 3, x.BarCode, x.GoodsID, ? from " +
                    PMModuleLogic.ScrapGrouted + " where find_in_set(x.BarCode, ?) and (? is null or x.AccountID = ?)", user == null ? null : (object)user.UserID, codes, accountID, accountID);
            return DbHelper.InTransaction(() =>
            {
                int rows = DbHelper.ExecuteNonQuery("insert into TP_PM_WIPClearLog (AccountID, ClearType, BarCode, GoodsID, ProcedureID, ProductionDataID, UserID) " +
                    "select AccountID, ?, BarCode, GoodsID, ProcedureID, ProductionDataID, ? from TP_PM_InProduction where AccountID = ? and find_in_set(BarCode, ?)",
                    clearType, user.UserID, accountID, codes);
                DbHelper.ExecuteNonQuery("delete from TP_PM_InProduction where AccountID = ? and find_in_set(BarCode, ?)", accountID, codes);
                return rows;
            });
        }

        private static string ScrapCodes(ServiceResultEntity report)
        {
            return string.Join(",", report.Data.Tables[0].Rows.Cast<DataRow>().Select(r => r["BarCode"]));
        }

        /// <summary>
        /// 在产品清除（逗号分隔的条码）
        /// </summary>
        public static int SaveClearInproduction(string barcodes, SUserInfo sUserInfo)
        {
            return ScrapClear(1, barcodes, sUserInfo);
        }

        /// <summary>
        /// 清除在产品报表（PM2108）查到的全部条码
        /// </summary>
        public static int SaveClearAllInproduction(SUserInfo sUserInfo, RPT010401_SE se)
        {
            return ScrapClear(1, ScrapCodes(PMModuleLogic.GetPM2108Data(sUserInfo, se)), sUserInfo);
        }

        /// <summary>
        /// 在产品消耗清除（逗号分隔的条码）
        /// </summary>
        public static int SaveClearInproductionTrash(string barcodes, SUserInfo sUserInfo)
        {
            return ScrapClear(2, barcodes, sUserInfo);
        }

        /// <summary>
        /// 清除在产品消耗报表（PM2110）查到的全部条码
        /// </summary>
        public static int SaveClearAllInproductionTrash(SUserInfo sUserInfo, FPM2110_SE se)
        {
            return ScrapClear(2, ScrapCodes(PMModuleLogic.GetPM2110Data(sUserInfo, se)), sUserInfo);
        }

        /// <summary>
        /// 未完成产品清除（逗号分隔的条码，账套取自其注浆日报）
        /// </summary>
        public static int SaveClearInproductionTmp(string barcodes)
        {
            return ScrapClear(3, barcodes, null);
        }

        /// <summary>
        /// 清除未完成产品报表（PM2112）查到的全部条码
        /// </summary>
        public static int SaveClearAllInproductionTmp(SUserInfo sUserInfo, FPM2112_SE se)
        {
            return ScrapClear(3, ScrapCodes(PMModuleLogic.GetPM2112Data(sUserInfo, se)), sUserInfo);
        }

        /// <summary>
        /// 条码放回在产品，处于其最后一条有效生产数据之后（没有时为刚注浆）；已在在产品、已成品或已报废时不改，返回 0
        /// </summary>
        public static int ResetBarCode(string barcode)
        {
            int rows = DbHelper.ExecuteNonQuery("insert ignore into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID, ProcedureID, ProductionDataID, KilnCarID) " +
                "select x.AccountID, x.BarCode, x.GoodsID, x.GroutingDailyDetailID, x.ProcedureID, x.ProductionDataID, x.KilnCarID from TP_PM_ProductionData x " +
                "where x.BarCode = ? and x.ValueFlag = 1 and not " + PMModuleLogic.ScrapGone + " order by x.ProductionDataID desc limit 1", barcode);
            return rows > 0 ? rows : DbHelper.ExecuteNonQuery("insert ignore into TP_PM_InProduction (AccountID, BarCode, GoodsID, GroutingDailyDetailID) " +
                "select x.AccountID, x.BarCode, x.GoodsID, x.GroutingDailyDetailID from " + PMModuleLogic.ScrapGrouted +
                " where x.BarCode = ? and x.GoodsID is not null and x.ScrapFlag = '0' and not " + PMModuleLogic.ScrapGone + " limit 1", barcode);
        }

        /// <summary>
        /// 逐个放回在产品（逗号分隔的条码）；返回放回的个数
        /// </summary>
        public static int ResetSelectedBarCode(string barcodes)
        {
            return barcodes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Sum(b => ResetBarCode(b.Trim()));
        }

        /// <summary>
        /// 取消已完成：只可撤销进车且未出车的，在产品回到上一步
        /// </summary>
        public static ServiceResultEntity AddChancelBarCode(string barcode, SUserInfo sUserInfo)
        {
            return ScrapUndo(barcode, sUserInfo, true);
        }

        /// <summary>
        /// 取消泥料车：撤销未装车在产品的最后一步
        /// </summary>
        public static ServiceResultEntity AddChancelDeliverMudBarCode(string barcode, SUserInfo sUserInfo)
        {
            return ScrapUndo(barcode, sUserInfo, false);
        }
    }
}
