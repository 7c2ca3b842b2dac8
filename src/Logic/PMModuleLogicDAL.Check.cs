using System;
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
    /// 半成品检验、在检（盘点）、订单与成品交接、开柜 LOGO 的写入（原因码见 PMModuleLogic.CheckWhy）
    /// </summary>
    public static partial class PMModuleLogicDAL
    {
        private const string CheckDetail = "TP_PM_InCheckedDetail d join TP_PM_InChecked c on c.InCheckedID = d.InCheckedID join TP_MST_Goods g on g.GoodsID = d.GoodsID";

        /// <summary>
        /// 建立在检：表头（备注）与所给在产品的明细；返回在检 ID
        /// </summary>
        public static int SaveInChecked(InProductionEntity[] inProductionEntity, string remarks, SUserInfo sUserInfo)
        {
            return DbHelper.InTransaction(() =>
            {
                int id = Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_InChecked (AccountID, Remarks, CreateUserID) values (?, ?, ?); select last_insert_id()",
                    sUserInfo.AccountID, remarks, sUserInfo.UserID));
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
            return DbHelper.ExecuteNonQuery("update TP_PM_InCheckedDetail d join TP_PM_InChecked c on c.InCheckedID = d.InCheckedID set d.CheckedFlag = 1, " +
                "d.CheckedUserID = ?, d.CheckedTime = now() where d.InCheckedID = ? and d.BarCode = ? and c.AccountID = ? and c.ValueFlag = 1 and d.CheckedFlag = 0",
                sUserInfo.UserID, InCheckedID, BarCode, sUserInfo.AccountID);
        }

        /// <summary>
        /// 作废在检；返回改的行数
        /// </summary>
        public static int DisableInChecked(int inCheckedID, SUserInfo sUserInfo)
        {
            return DbHelper.ExecuteNonQuery("update TP_PM_InChecked set ValueFlag = 0 where InCheckedID = ? and AccountID = ?", inCheckedID, sUserInfo.AccountID);
        }

        // 清除有效在检中未确认、未清除且合 where 的条码：移出在产品，明细记为已清除；返回清除数
        private static int CheckClear(int id, SUserInfo u, string where, params object[] args)
        {
            string cond = " where d.InCheckedID = ? and c.AccountID = ? and c.ValueFlag = 1 and d.CheckedFlag = 0 and d.ClearFlag = 0 and " + where;
            object[] keys = new object[] { id, u.AccountID }.Concat(args).ToArray();
            return DbHelper.InTransaction(() =>
            {
                DbHelper.ExecuteNonQuery("delete i from TP_PM_InProduction i, " + CheckDetail + cond + " and i.AccountID = c.AccountID and i.BarCode = d.BarCode", keys);
                return DbHelper.ExecuteNonQuery("update " + CheckDetail + " set d.ClearFlag = 1, d.ClearUserID = ?, d.ClearTime = now()" + cond,
                    new object[] { u.UserID }.Concat(keys).ToArray());
            });
        }

        /// <summary>
        /// 清除在检中所给的条码（逗号分隔）
        /// </summary>
        public static int SaveClearInChecked(int inCheckedID, string barcodes, SUserInfo sUserInfo)
        {
            return CheckClear(inCheckedID, sUserInfo, "find_in_set(d.BarCode, ?)", barcodes);
        }

        /// <summary>
        /// 清除在检中合条件的全部条码：工序 ID、商品编码（逗号分隔，空为不限），到达工序的时间段
        /// </summary>
        public static int SaveClearInCheckedAll(int inCheckedID, string procedureIDs, string goodsCodes, DateTime? startDateTime, DateTime? endDateTime, SUserInfo sUserInfo)
        {
            return CheckClear(inCheckedID, sUserInfo, "(coalesce(?, '') = '' or find_in_set(d.ProcedureID, ?)) and (coalesce(?, '') = '' or find_in_set(g.GoodsCode, ?)) " +
                "and (? is null or d.InProductionTime >= ?) and (? is null or d.InProductionTime <= ?)",
                procedureIDs, procedureIDs, goodsCodes, goodsCodes, startDateTime, startDateTime, endDateTime, endDateTime);
        }

        // 条码的 LOGO 改为 logoId（在产品与成品），并记入条码 LOGO 关系；返回改到的条码数，LOGO 不在本账套时 -1
        private static int CheckLogo(string[] barcodes, int logoId, SUserInfo u)
        {
            if (DbHelper.ExecuteScalar("select 1 from TP_MST_Logo where LogoID = ? and AccountID = ?", logoId, u.AccountID) == null)
                return -1;
            return DbHelper.InTransaction(() => barcodes.Count(b => DbHelper.ExecuteNonQuery("update TP_PM_InProduction set LogoID = ? where AccountID = ? and BarCode = ?; " +
                "update TP_PM_FinishedProduct set LogoID = ? where AccountID = ? and BarCode = ?", logoId, u.AccountID, b, logoId, u.AccountID, b) > 0 &&
                DbHelper.ExecuteNonQuery("insert into TP_PM_BarCodeLogo (AccountID, BarCode, LogoID, CreateUserID) values (?, ?, ?, ?)", u.AccountID, b, logoId, u.UserID) > 0));
        }

        /// <summary>
        /// 保存条码与 LOGO 的关系；返回 1，条码不存在时 0，LOGO 不在本账套时 -1
        /// </summary>
        public static int SaveBarCodeLogo(string barcode, int logoid, SUserInfo sUserInfo)
        {
            return CheckLogo(new[] { barcode }, logoid, sUserInfo);
        }

        /// <summary>
        /// 保存半成品检验：同条码的实体为一次检验（类型取第一行），有缺陷的行记为缺陷、检验不合格，无缺陷则合格。
        /// 任一条码不可检验（复检）时全部不存；Result 为保存的检验数
        /// </summary>
        public static ServiceResultEntity AddSemiCheck(SemiCheckEntity[] entityobj, SUserInfo sUserInfo)
        {
            return PMModuleLogic.CheckRun(() =>
            {
                foreach (IGrouping<string, SemiCheckEntity> check in entityobj.GroupBy(e => e.BarCode))
                {
                    SemiCheckEntity h = check.First();
                    int type = h.SemiCheckType == 2 ? 2 : 1;
                    ServiceResultEntity state = PMModuleLogic.CheckSemi(h.BarCode, sUserInfo, type);
                    if (state.Status != Constant.ServiceResultStatus.Success)
                        throw new Refused(state.OtherStatus, h.BarCode);
                    DataRow wip = state.Data.Tables[0].Rows[0];
                    SemiCheckEntity[] defects = check.Where(e => e.SemiCheckDefectID != null).ToArray();
                    object id = DbHelper.ExecuteScalar("insert into TP_PM_SemiCheck (AccountID, BarCode, GoodsID, ProcedureID, SemiCheckType, SemiCheckValue, Remarks, CreateUserID) " +
                        "values (?, ?, ?, ?, ?, ?, ?, ?); select last_insert_id()", sUserInfo.AccountID, h.BarCode, wip["GoodsID"], wip["ProcedureID"], type,
                        defects.Length == 0 ? 1 : 2, h.Remarks, sUserInfo.UserID);
                    foreach (SemiCheckEntity d in defects)
                        DbHelper.ExecuteNonQuery("insert into TP_PM_SemiCheckDefect (SemiCheckID, SemiCheckDefectID, ScDefectPositionID, DefectProcedureID, DefectUserID, DefectStaffID) " +
                            "values (?, ?, ?, ?, ?, ?)", id, d.SemiCheckDefectID, d.ScDefectPositionID, d.DefectProcedureID, d.DefectUserID, d.DefectStaffID);
                }
                return entityobj.Select(e => e.BarCode).Distinct().Count();
            });
        }

        // 改到订单的行数；为 0 时拒绝（订单不存在）
        private static int CheckOrderRows(int rows)
        {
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
                if (DbHelper.ExecuteScalar("select 1 from TP_PM_Order where AccountID = ? and OrderNo = ? and OrderID <> ?", sUserInfo.AccountID, order.OrderNo, order.OrderID) != null)
                    throw new Refused(-9, null);
                if (order.OrderID == 0)
                    return Convert.ToInt32(DbHelper.ExecuteScalar("insert into TP_PM_Order (AccountID, OrderNo, OrderDate, Remarks, CreateUserID) values (?, ?, ?, ?, ?); " +
                        "select last_insert_id()", sUserInfo.AccountID, order.OrderNo, order.OrderDate, order.Remarks, sUserInfo.UserID));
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
            return PMModuleLogic.CheckRun(() => CheckOrderRows(DbHelper.ExecuteNonQuery("update TP_PM_Order set OrderFlag = ? where OrderID = ? and AccountID = ?",
                order.OrderFlag ?? 0, order.OrderID, sUserInfo.AccountID)));
        }

        // 订单须为本账套未完结的订单
        private static void CheckOrderOpen(int orderid, SUserInfo u)
        {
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
                CheckOrderOpen(orderid, sUserInfo);
                foreach (string b in dtData.Rows.Cast<DataRow>().Select(r => r["BarCode"] + ""))
                    if (DbHelper.ExecuteNonQuery("update TP_PM_FinishedProduct set OrderID = ?, HandoverFlag = 1, HandoverUserID = ?, HandoverTime = now() " +
                        "where AccountID = ? and BarCode = ? and HandoverFlag = 0", orderid, sUserInfo.UserID, sUserInfo.AccountID, b) == 0)
                        throw new Refused(PMModuleLogic.FinishedHandoverBarcode(b, sUserInfo, 0).OtherStatus, b);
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
                if (DbHelper.ExecuteNonQuery("update TP_PM_FinishedProduct set HandoverFlag = 0, OrderID = null, HandoverUserID = null, HandoverTime = null " +
                    "where AccountID = ? and BarCode = ? and HandoverFlag = 1", sUserInfo.AccountID, barcode) == 0)
                    throw new Refused(-7, barcode);
                return 1;
            });
        }

        // 已交接的条码改到未完结的订单 orderid；返回改的条码数
        private static int CheckMove(string[] barcodes, int orderid, SUserInfo u)
        {
            CheckOrderOpen(orderid, u);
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
                if (CheckMove(new[] { barcode }, orderid, sUserInfo) == 0)
                    throw new Refused(-7, barcode);
                return 1;
            });
        }

        /// <summary>
        /// 成品（及在产品）设 LOGO；返回设到的条码数，LOGO 不在本账套时 -1
        /// </summary>
        public static int SetFinishedLogo(string[] barcodes, int logoID, SUserInfo sUserInfo)
        {
            return CheckLogo(barcodes, logoID, sUserInfo);
        }

        /// <summary>
        /// 已交接的条码改到订单；返回改的条码数，订单不存在或已完结时 -8
        /// </summary>
        public static int SetHandoveredOrder(string[] barcodes, int orderID, SUserInfo sUserInfo)
        {
            return Convert.ToInt32(PMModuleLogic.CheckRun(() => CheckMove(barcodes, orderID, sUserInfo)).Result);
        }
    }
}
