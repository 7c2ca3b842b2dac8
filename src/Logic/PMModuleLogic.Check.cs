using System;
using System.Data;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    /// <summary>
    /// 半成品检验、在检（盘点）、订单与成品交接、开柜 LOGO 的查询与检查。
    /// 检查不通过时结果的 Status 为 NoResult，Result 与 OtherStatus 为负的原因码（CheckWhy），Message 为原因。
    /// </summary>
    public static partial class PMModuleLogic
    {
        private static readonly string[] CheckWhy = { "", "不是在产品", "已检验", "未检验", "已合格", "不是成品", "已交接", "未交接",
            "订单不存在或已完结", "订单号已存在", "订单不存在" };

        internal class CheckRefused : Exception
        {
            public readonly int Code;
            public readonly string BarCode;
            public CheckRefused(int code, string barcode) : base(CheckWhy[-code]) { Code = code; BarCode = barcode; }
        }

        // 拒绝的结果
        internal static ServiceResultEntity CheckFail(int code, string barcode) => new ServiceResultEntity { Status = Constant.ServiceResultStatus.NoResult,
            Result = code, OtherStatus = code, Message = (barcode == null ? "" : "条码[" + barcode + "]") + CheckWhy[-code] };

        // 在事务中执行；CheckRefused 时回滚，成为拒绝的结果
        internal static ServiceResultEntity CheckRun(Func<int> work)
        {
            try { return new ServiceResultEntity { Result = DbHelper.InTransaction(work) }; }
            catch (CheckRefused e) { return CheckFail(e.Code, e.BarCode); }
        }

        // inner 的行（含 GoodsID、ProcedureID）加上商品编码、名称与工序名
        private static string CheckNames(string inner) => "select x.*, g.GoodsCode, g.GoodsName, p.ProcedureName from (" + inner + ") x " +
            "left join TP_MST_Goods g on g.GoodsID = x.GoodsID left join TP_MST_Procedure p on p.ProcedureID = x.ProcedureID";

        // 在产品的条码、商品、工序与到达工序的时间
        internal const string CheckWip = "i.BarCode, i.GoodsID, i.ProcedureID, coalesce(pd.CreateTime, i.CreateTime) InProductionTime " +
            "from TP_PM_InProduction i left join TP_PM_ProductionData pd on pd.ProductionDataID = i.ProductionDataID";

        private const string CheckSemiSelect = "select s.*, u.UserCode, u.UserName, (select count(*) from TP_PM_SemiCheckDefect where SemiCheckID = s.SemiCheckID) DefectNum " +
            "from TP_PM_SemiCheck s left join TP_MST_User u on u.UserID = s.CreateUserID where ";

        // 本账套的成品行（LOGO、订单、交接人）
        private static string CheckFinished(string where) => "select f.*, g.GoodsCode, g.GoodsName, l.LogoCode, l.LogoName, o.OrderNo, u.UserCode HandoverUserCode " +
            "from TP_PM_FinishedProduct f join TP_MST_Goods g on g.GoodsID = f.GoodsID left join TP_MST_Logo l on l.LogoID = f.LogoID " +
            "left join TP_PM_Order o on o.OrderID = f.OrderID left join TP_MST_User u on u.UserID = f.HandoverUserID where f.AccountID = ? and " + where;

        /// <summary>
        /// 所选工序（逗号分隔的 ID）上的在产品：条码、商品、工序、到达时间
        /// </summary>
        public static DataSet GetInCheckedDetail(string ProcedureIDS, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(CheckNames("select " + CheckWip + " where i.AccountID = ? and find_in_set(i.ProcedureID, ?)") + " order by x.ProcedureID, x.BarCode",
                sUserInfo.AccountID, ProcedureIDS);
        }

        // 在检汇总：建立人，明细数、已确认数、已清除数
        private static DataSet CheckInList(SUserInfo u, int? valueFlag, DateTime? start, DateTime? end)
        {
            return DbHelper.GetDataSet("select c.*, u.UserCode, u.UserName, count(d.InCheckedDetailID) TotalNum, coalesce(sum(d.CheckedFlag), 0) CheckedNum, " +
                "coalesce(sum(d.ClearFlag), 0) ClearNum from TP_PM_InChecked c left join TP_MST_User u on u.UserID = c.CreateUserID left join TP_PM_InCheckedDetail d " +
                "on d.InCheckedID = c.InCheckedID where c.AccountID = ? and (? is null or c.ValueFlag = ?) and (? is null or c.CreateTime >= ?) and (? is null or c.CreateTime <= ?) " +
                "group by c.InCheckedID order by c.InCheckedID desc", u.AccountID, valueFlag, valueFlag, start, start, end, end);
        }

        /// <summary>
        /// 本账套有效的在检汇总
        /// </summary>
        public static DataSet GetInCheckedList(SUserInfo sUserInfo)
        {
            return CheckInList(sUserInfo, 1, null, null);
        }

        /// <summary>
        /// 在检的确认人员及各自确认的条码数
        /// </summary>
        public static DataSet GetInCheckedUserList(int InCheckedID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select u.UserID, u.UserCode, u.UserName, count(*) CheckedNum from TP_PM_InCheckedDetail d join TP_PM_InChecked c " +
                "on c.InCheckedID = d.InCheckedID join TP_MST_User u on u.UserID = d.CheckedUserID where d.InCheckedID = ? and c.AccountID = ? " +
                "group by u.UserID order by u.UserCode", InCheckedID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 按有效标识与建立时间段查在检汇总
        /// </summary>
        public static DataSet GetAllInChecked(InCheckedEntity entity, SUserInfo sUserInfo)
        {
            return CheckInList(sUserInfo, entity.ValueFlag, entity.StartTime, entity.EndTime);
        }

        /// <summary>
        /// 在检的明细：商品、工序、确认人
        /// </summary>
        public static DataSet GetAllInCheckedDetail(int inCheckedID)
        {
            return DbHelper.GetDataSet(CheckNames("select d.*, u.UserCode CheckedUserCode, u.UserName CheckedUserName from TP_PM_InCheckedDetail d " +
                "left join TP_MST_User u on u.UserID = d.CheckedUserID where d.InCheckedID = ?") + " order by x.ProcedureID, x.BarCode", inCheckedID);
        }

        /// <summary>
        /// 工序的开柜 LOGO：该工序最近一次生产记录用的 LOGO，没有时为 0
        /// </summary>
        public static int GetLogoID(int ProcedureID, SUserInfo sUserInfo)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select LogoID from TP_PM_ProductionData where AccountID = ? and ProcedureID = ? and LogoID is not null " +
                "order by ProductionDataID desc limit 1", sUserInfo.AccountID, ProcedureID) ?? 0);
        }

        /// <summary>
        /// 条码最新的 LOGO 关系（LOGO 编码、名称）
        /// </summary>
        public static DataSet GetBarCodeLogoID(string barcode, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select b.*, l.LogoCode, l.LogoName from TP_PM_BarCodeLogo b join TP_MST_Logo l on l.LogoID = b.LogoID " +
                "where b.AccountID = ? and b.BarCode = ? order by b.BarCodeLogoID desc limit 1", sUserInfo.AccountID, barcode);
        }

        /// <summary>
        /// 按条码与检验时间段查本账套的半成品检验（含缺陷数），新的在前
        /// </summary>
        public static DataSet GetSemiCheck(SemiCheckEntity entity, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(CheckNames(CheckSemiSelect + "s.AccountID = ? and (coalesce(?, '') = '' or s.BarCode = ?) and (? is null or s.CreateTime >= ?) " +
                "and (? is null or s.CreateTime <= ?)") + " order by x.SemiCheckID desc", sUserInfo.AccountID, entity.BarCode, entity.BarCode,
                entity.StartTime, entity.StartTime, entity.EndTime, entity.EndTime);
        }

        /// <summary>
        /// 半成品检验的缺陷：缺陷、位置、责任工序、责任人与工号
        /// </summary>
        public static DataSet GetSemiCheckDefect(int semiCheckID)
        {
            return DbHelper.GetDataSet("select x.*, d.DefectCode, d.DefectName, dp.DefectPositionName, p.ProcedureName DefectProcedureName, u.UserCode DefectUserCode, " +
                "st.StaffCode DefectStaffCode, st.StaffName DefectStaffName from TP_PM_SemiCheckDefect x left join TP_MST_SemiCheckDefect d on d.SemiCheckDefectID = x.SemiCheckDefectID " +
                "left join TP_MST_ScDefectPosition dp on dp.ScDefectPositionID = x.ScDefectPositionID left join TP_MST_Procedure p on p.ProcedureID = x.DefectProcedureID " +
                "left join TP_MST_User u on u.UserID = x.DefectUserID left join TP_HR_Staff st on st.StaffID = x.DefectStaffID where x.SemiCheckID = ? order by x.SCDefectID", semiCheckID);
        }

        /// <summary>
        /// 半成品检验功能的状态：系统参数 S_PM_SemiCheck 的值，未设时为 0
        /// </summary>
        public static int GetSemiCheckStatusFuntion(SUserInfo sUserInfo)
        {
            int status;
            int.TryParse(DbHelper.ExecuteScalar("select SettingValue from TP_MST_SystemSetting where AccountID = ? and SettingCode = 'S_PM_SemiCheck'",
                sUserInfo.AccountID) + "", out status);
            return status;
        }

        // 条码的在产品行与其最新的有效检验（Result 为其 ID，无为 0）；kind（1 检验、2 复检、0 撤销）不可时为拒绝的结果
        internal static ServiceResultEntity CheckSemi(string barcode, SUserInfo u, int kind)
        {
            DataSet ds = DbHelper.GetDataSet(CheckNames("select i.BarCode, i.GoodsID, i.ProcedureID, i.ProductionDataID, s.SemiCheckID, s.SemiCheckType, s.SemiCheckValue " +
                "from TP_PM_InProduction i left join TP_PM_SemiCheck s on s.SemiCheckID = (select max(SemiCheckID) from TP_PM_SemiCheck " +
                "where AccountID = i.AccountID and BarCode = i.BarCode and ValueFlag = 1) where i.AccountID = ? and i.BarCode = ?"), u.AccountID, barcode);
            if (ds.Tables[0].Rows.Count == 0)
                return CheckFail(-1, barcode);
            object id = ds.Tables[0].Rows[0]["SemiCheckID"];
            if (kind == 1 && id != DBNull.Value)
                return CheckFail(-2, barcode);
            if (kind != 1 && id == DBNull.Value)
                return CheckFail(-3, barcode);
            if (kind == 2 && Convert.ToInt32(ds.Tables[0].Rows[0]["SemiCheckValue"]) == 1)
                return CheckFail(-4, barcode);
            return new ServiceResultEntity { Result = id == DBNull.Value ? 0 : Convert.ToInt32(id), Data = ds };
        }

        /// <summary>
        /// 检验扫码：须为在产品且未检验；Data 为在产品行
        /// </summary>
        public static ServiceResultEntity SemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            return CheckSemi(barcode, sUserInfo, 1);
        }

        /// <summary>
        /// 半成品检验及其商品、工序、检验人、缺陷数
        /// </summary>
        public static DataSet GetSemiCheckByID(int semiCheckID)
        {
            return DbHelper.GetDataSet(CheckNames(CheckSemiSelect + "s.SemiCheckID = ?"), semiCheckID);
        }

        /// <summary>
        /// 条码经过的工序（有效生产数据）及其作业人，供选责任工序
        /// </summary>
        public static DataSet GetSemiCheckPassProcedure(string barcode)
        {
            return DbHelper.GetDataSet("select d.ProductionDataID, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.UserID, u.UserCode, u.UserName, d.CreateTime " +
                "from TP_PM_ProductionData d join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID left join TP_MST_User u on u.UserID = d.UserID " +
                "where d.BarCode = ? and d.ValueFlag = 1 order by d.ProductionDataID", barcode);
        }

        /// <summary>
        /// 作业人 userid 对应的本账套有效员工（责任工号）及其工种
        /// </summary>
        public static DataSet GetSemiCheckDefectStaffByUserID(SUserInfo sUserInfo, int userid)
        {
            return DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.JobsID, j.JobsName from TP_MST_UserStaff us join TP_HR_Staff s on s.StaffID = us.StaffID " +
                "left join TP_MST_Jobs j on j.JobsID = s.JobsID where us.UserID = ? and s.AccountID = ? and s.ValueFlag = 1 order by s.StaffCode", userid, sUserInfo.AccountID);
        }

        /// <summary>
        /// 复检扫码：须为在产品且最新的检验不合格；Result 为该检验 ID
        /// </summary>
        public static ServiceResultEntity ReSemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            return CheckSemi(barcode, sUserInfo, 2);
        }

        /// <summary>
        /// 撤销条码最新的有效检验（其前一次检验重为最新）；Result 为撤销的检验 ID
        /// </summary>
        public static ServiceResultEntity CancelSemiCheckBarcode(string barcode, SUserInfo sUserInfo)
        {
            ServiceResultEntity result = CheckSemi(barcode, sUserInfo, 0);
            if (result.Status == Constant.ServiceResultStatus.Success)
                DbHelper.ExecuteNonQuery("update TP_PM_SemiCheck set ValueFlag = 0 where SemiCheckID = ?", result.Result);
            return result;
        }

        /// <summary>
        /// 按订单号（包含）与完结标识查本账套的订单，含已交接成品数
        /// </summary>
        public static DataSet GetOrderList(OrderEntity order, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select o.*, u.UserCode, u.UserName, (select count(*) from TP_PM_FinishedProduct where OrderID = o.OrderID) HandoverNum " +
                "from TP_PM_Order o left join TP_MST_User u on u.UserID = o.CreateUserID where o.AccountID = ? and (coalesce(?, '') = '' or o.OrderNo like concat('%', ?, '%')) " +
                "and (? is null or o.OrderFlag = ?) order by o.OrderID desc", sUserInfo.AccountID, order.OrderNo, order.OrderNo, order.OrderFlag, order.OrderFlag);
        }

        /// <summary>
        /// 已交接的成品（按条码、商品编码、订单、交接时间段），新交接的在前
        /// </summary>
        public static DataSet GetFinishedHandover(SearchFinishedProductEntity entity, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(CheckFinished("f.HandoverFlag = 1 and (coalesce(?, '') = '' or f.BarCode = ?) and (coalesce(?, '') = '' or g.GoodsCode = ?) " +
                "and (? is null or f.OrderID = ?) and (? is null or f.HandoverTime >= ?) and (? is null or f.HandoverTime <= ?) order by f.HandoverTime desc"),
                sUserInfo.AccountID, entity.BarCode, entity.BarCode, entity.GoodsCode, entity.GoodsCode, entity.OrderID, entity.OrderID,
                entity.BeginDate, entity.BeginDate, entity.EndDate, entity.EndDate);
        }

        /// <summary>
        /// 成品交接扫码。handoverFlag 1：须已交接（取消、改订单用）；0（电脑端）与 2：须未交接。
        /// 通过时 Result 为成品 ID，Data 为成品行；否则 Result 为负的原因码
        /// </summary>
        public static ServiceResultEntity FinishedHandoverBarcode(string barcode, SUserInfo sUserInfo, int handoverFlag)
        {
            DataSet ds = DbHelper.GetDataSet(CheckFinished("f.BarCode = ?"), sUserInfo.AccountID, barcode);
            if (ds.Tables[0].Rows.Count == 0)
                return CheckFail(-5, barcode);
            DataRow row = ds.Tables[0].Rows[0];
            bool handed = Convert.ToInt32(row["HandoverFlag"]) == 1;
            if (handed != (handoverFlag == 1))
                return CheckFail(handed ? -6 : -7, barcode);
            return new ServiceResultEntity { Result = Convert.ToInt32(row["FinishedProductID"]), Data = ds };
        }

        /// <summary>
        /// 取消交接前的检查：须为已交接的成品
        /// </summary>
        public static ServiceResultEntity CancelFinishedHandoverBarcode(string barcode, SUserInfo sUserInfo)
        {
            return FinishedHandoverBarcode(barcode, sUserInfo, 1);
        }
    }
}
