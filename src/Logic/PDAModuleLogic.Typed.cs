using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using PM = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogic;
using PMDAL = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogicDAL;
using SYS = Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic;
using HR = Brisalin.IBOSS.PRD.Service.HRModuleLogic.HRModuleLogic;

namespace Brisalin.IBOSS.PRD.Service.PDAModuleLogic
{
    /// <summary>
    /// 手持终端的单项操作（PDAModuleService .cs/.4）：出炉信息及其缺陷，其余转给生产管理、系统与人事的逻辑
    /// </summary>
    public static partial class PDAModuleLogic
    {
        // 缺陷（x）的罚分或扣分：关联组中该缺陷在此位置的（无位置的通用）一条
        private static string TypedRelation(string kind)
        {
            return "(select r.Defect" + kind + "ID from TP_MST_Defect" + kind + "Relation r where r.DefectID = x.DefectID and " +
                "(r.DefectPositionID is null or r.DefectPositionID = x.DefectPositionID) order by r.DefectPositionID desc limit 1)";
        }

        // 生产数据 ? 的缺陷的责任人（{0} 为 0）或漏检责任人（1）
        private const string TypedResponsible = "select r.ProductionDefectID, r.StaffID, s.StaffCode, s.StaffName, s.StaffStatus, r.UJobsID, r.SJobsID " +
            "from TP_PM_DefectResponsible r join TP_HR_Staff s on s.StaffID = r.StaffID join TP_PM_ProductionDefect x on x.ProductionDefectID = r.ProductionDefectID " +
            "where x.ProductionDataID = ? and r.MissedFlag = {0} order by r.DefectResponsibleID; ";

        /// <summary>
        /// 一条出炉信息：表 0 生产数据（DefectFlagID 有缺陷为 1；ReworkProcedureID 其后去的返工工序；IsReFire 此前已过同一工序；
        /// CheckTime 检出缺陷的时间），表 1 缺陷，表 2 责任人，表 3 缺陷图片，表 4 漏检责任人
        /// </summary>
        public static DataSet GetProductionDataByID(int productionDataID)
        {
            return DbHelper.GetDataSet("select pd.ProductionDataID, pd.BarCode, pd.GoodsID, g.GoodsCode, g.GoodsName, " +
                "exists (select 1 from TP_PM_ProductionDefect x where x.ProductionDataID = pd.ProductionDataID) DefectFlagID, " +
                "(select r.ReworkProcedureID from TP_PM_ReworkProcedure r join TP_PM_ProductionData n on n.ProcedureID = r.ReworkProcedureID " +
                "where r.ProcedureID = pd.ProcedureID and n.AccountID = pd.AccountID and n.BarCode = pd.BarCode and n.ProductionDataID > pd.ProductionDataID " +
                "and n.ValueFlag = 1 order by n.ProductionDataID limit 1) ReworkProcedureID, pd.Remarks, pd.UserID, gl.GoodsLevelTypeID, u.UserCode, u.UserName, " +
                "coalesce(i.SpecialRepairFlag, 0) SpecialRepairflag, exists (select 1 from TP_PM_ProductionData o where o.AccountID = pd.AccountID " +
                "and o.BarCode = pd.BarCode and o.ProcedureID = pd.ProcedureID and o.ProductionDataID < pd.ProductionDataID and o.ValueFlag = 1) IsReFire, " +
                "kc.KilnCarCode, k.KilnCode, pd.LogoID logoid, l.LogoCode, l.LogoName, pd.CreateTime, " +
                "(select max(x.CreateTime) from TP_PM_ProductionDefect x where x.ProductionDataID = pd.ProductionDataID) CheckTime " +
                "from TP_PM_ProductionData pd left join TP_MST_Goods g on g.GoodsID = pd.GoodsID left join TP_MST_GoodsLevel gl on gl.GoodsLevelID = pd.GoodsLevelID " +
                "left join TP_MST_User u on u.UserID = pd.UserID left join TP_PM_InProduction i on i.AccountID = pd.AccountID and i.BarCode = pd.BarCode " +
                "left join TP_MST_KilnCar kc on kc.KilnCarID = pd.KilnCarID left join TP_MST_Kiln k on k.KilnID = coalesce(pd.KilnID, kc.KilnID) " +
                "left join TP_MST_Logo l on l.LogoID = pd.LogoID where pd.ProductionDataID = ?; " +
                "select x.ProductionDefectID, x.ProductionDataID, x.BarCode, x.DefectID, f.DefectCode, f.DefectName, x.DefectPositionID, dp.DefectPositionCode, " +
                "dp.DefectPositionName, x.DutyProcedureID DefectProcedureID, p.ProcedureCode DefectProcedureCode, p.ProcedureName DefectProcedureName, " +
                "(select max(o.ProductionDataID) from TP_PM_ProductionData o where o.AccountID = h.AccountID and o.BarCode = x.BarCode and o.ProcedureID = x.DutyProcedureID " +
                "and o.ProductionDataID <= x.ProductionDataID and o.ValueFlag = 1) DefectProductionDataID, x.DutyUserID DefectUserID, du.UserCode DefectUserCode, " +
                "du.UserName DefectUserName, x.DutyJobsID Jobs, j.JobsName JobsText, x.MissedUserID, mu.UserCode MissedUserCode, mu.UserName MissedUserName, " +
                "x.SpecialDefect, x.DefectRemarks, fi.DefectFineID, fi.DefectFineValue, coalesce(de.DefectDeductionNum, 0) DefectDeductionNum, x.CreateTime CheckTime " +
                "from TP_PM_ProductionDefect x join TP_PM_ProductionData h on h.ProductionDataID = x.ProductionDataID left join TP_MST_Defect f on f.DefectID = x.DefectID " +
                "left join TP_MST_DefectPosition dp on dp.DefectPositionID = x.DefectPositionID left join TP_MST_Procedure p on p.ProcedureID = x.DutyProcedureID " +
                "left join TP_MST_User du on du.UserID = x.DutyUserID left join TP_MST_Jobs j on j.JobsID = x.DutyJobsID left join TP_MST_User mu on mu.UserID = x.MissedUserID " +
                "left join TP_MST_DefectFine fi on fi.DefectFineID = " + TypedRelation("Fine") + " left join TP_MST_DefectDeduction de on de.DefectDeductionID = " +
                TypedRelation("Deduction") + " where x.ProductionDataID = ? order by x.ProductionDefectID; " +
                string.Format(TypedResponsible, 0) +
                "select m.ProductionDefectID, m.Thumbnailpath, m.Imagepath from TP_PM_DefectImage m join TP_PM_ProductionDefect x on x.ProductionDefectID = m.ProductionDefectID " +
                "where x.ProductionDataID = ? order by m.DefectImageID; " + string.Format(TypedResponsible, 1),
                productionDataID, productionDataID, productionDataID, productionDataID, productionDataID);
        }

        /// <summary>
        /// 缺陷图片文件（相对路径以程序目录为准）；只给缺陷图片表中记下的路径，否则为 null
        /// </summary>
        public static Stream BindDefectImage(string imagePath)
        {
            object known = DbHelper.ExecuteScalar("select 1 from TP_PM_DefectImage where Imagepath = ? or Thumbnailpath = ? limit 1", imagePath, imagePath);
            return known == null ? null : File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, imagePath));
        }

        public static DataSet GetDutyStaffByUserJobsID(int jobs, SUserInfo sUserInfo, int userid) => PM.GetDutyStaffByUserJobsID(jobs, sUserInfo, userid);

        public static string ScrapProductChack(string barCode, SUserInfo sUserInfo) => PM.ScrapProductChack(barCode, sUserInfo);

        public static DataSet GetInProductionAndProductionData(string barCode, SUserInfo sUserInfo) => PM.GetInProductionAndProductionData(barCode, sUserInfo);

        public static DataSet SearchHrStaffInfo(int userId, SUserInfo sUserInfo) => HR.SearchHrStaffInfo(userId, sUserInfo);

        public static int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, ScrapResponsibleEntity[] SResponsibleList, SUserInfo sUserInfo)
            => PMDAL.AddScrapProduct(SProductEntity, RProcedureEntity, new List<ScrapResponsibleEntity>(SResponsibleList), sUserInfo);

        public static DataSet GetGroutingProducttByBarCode(string barcode) => PM.GetGroutingProducttByBarCode(barcode);

        public static DataSet GetAllJobsByUserID(int UserID, SUserInfo sUserInfo) => SYS.GetAllJobsByUserID(UserID, sUserInfo);

        public static DataSet GetDutyStaffByUserID(int jobs, SUserInfo sUserInfo) => PM.GetDutyStaffByUserID(jobs, sUserInfo);

        public static DataSet GetMissedStaffByUserID(int userid, SUserInfo sUserInfo) => PM.GetMissedStaffByUserID(userid, sUserInfo);

        public static DataSet SearchUserData(SUserEntity requestEntity, SUserInfo sUserInfo) => SYS.SearchUserData(requestEntity, sUserInfo);

        public static DataSet GetDictionaryData(byte Pvalue, string dictionaryType, SUserInfo sUserInfo) => SYS.GetDictionaryData(Pvalue, dictionaryType, sUserInfo);

        public static DataSet SerachGoods(SUserInfo sUserInfo, GoodsEntity goodsEntity) => SYS.SerachGoods(sUserInfo, goodsEntity);

        public static DataTable GetProductionData(SearchProductionDataEntity searchEntity, SUserInfo sUserInfo) => PM.GetProductionData(searchEntity, sUserInfo);
    }
}
