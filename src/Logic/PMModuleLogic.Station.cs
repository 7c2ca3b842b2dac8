using System;
using System.Data;
using System.Linq;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.Service.PMModuleLogic
{
    /// <summary>
    /// 工位扫描、检验不良与责任、窑车检查
    /// </summary>
    public static partial class PMModuleLogic
    {
        // 工位检查的规则（其余值为正常流转；与生产数据的 ProductionType 同值）
        internal const int StationDryRepair = 2, StationRecycling = 5, StationDeliverMud = -1;

        /// <summary>
        /// 条码在工序上的检查：返回该件一行（表属 DataSet），out_errMsg 为空即可过。
        /// 在产品按自身，未投产的取注浆明细（未报废、未有生产数据）；工序按 DisplayNo 向后流转，
        /// 上一工序检出缺陷时可回到其返工工序；干修不论先后，回收要回收标记，泥料车只收未过工序、未交坯的件
        /// </summary>
        internal static DataRow StationCheck(int procedureID, string barcode, SUserInfo user, int kind, bool checkUser)
        {
            DataTable t = DbHelper.GetDataSet(
                "select ? BarCode, p.ProcedureID, p.ProcedureName, p.DisplayNo, p.ModelType, g.GoodsID, g.GoodsCode, g.GoodsName, " +
                "coalesce(i.GroutingDailyDetailID, d.GroutingDailyDetailID) GroutingDailyDetailID, i.InProductionID, i.ProcedureID LastProcedureID, " +
                "lp.DisplayNo LastNo, i.KilnCarID, i.RecyclingFlag, (select x.DeliverFlag from TP_PM_GroutingDailyDetail x " +
                "where x.GroutingDailyDetailID = coalesce(i.GroutingDailyDetailID, d.GroutingDailyDetailID)) DeliverFlag, " +
                "(select count(*) from TP_PC_ProcedureUser pu where pu.ProcedureID = p.ProcedureID and pu.UserID = ?) IsUser, " +
                "(select count(*) from TP_PM_FinishedProduct f where f.AccountID = p.AccountID and f.BarCode = ?) Finished, " +
                "(select count(*) from TP_MST_GoodsProcedure gp where gp.ProcedureID = p.ProcedureID and gp.GoodsID = g.GoodsID) GoodsOK, " +
                "(select count(*) from TP_PM_ReworkProcedure r join TP_PM_ProductionDefect x on x.ProductionDataID = i.ProductionDataID " +
                "where r.ProcedureID = i.ProcedureID and r.ReworkProcedureID = p.ProcedureID) Rework " +
                "from TP_MST_Procedure p left join TP_PM_InProduction i on i.AccountID = p.AccountID and i.BarCode = ? " +
                "left join TP_MST_Procedure lp on lp.ProcedureID = i.ProcedureID " +
                "left join (TP_PM_GroutingDailyDetail d join TP_PM_GroutingDaily gd on gd.GroutingDailyID = d.GroutingDailyID) " +
                "on i.InProductionID is null and gd.AccountID = p.AccountID and d.BarCode = ? and d.ScrapFlag = '0' " +
                "and not exists (select 1 from TP_PM_ProductionData x where x.AccountID = p.AccountID and x.BarCode = d.BarCode) " +
                "left join TP_MST_Goods g on g.GoodsID = coalesce(i.GoodsID, d.GoodsID) " +
                "where p.ProcedureID = ? and p.AccountID = ? and p.ValueFlag = 1",
                barcode, user.UserID, barcode, barcode, barcode, procedureID, user.AccountID).Tables[0];
            t.Columns.Add("out_errMsg");
            if (t.Rows.Count == 0)
                t.Rows.Add(t.NewRow());
            DataRow r = t.Rows[0];
            r["BarCode"] = barcode;
            string b = "条码[" + barcode + "]";
            bool inProduction = r["InProductionID"] != DBNull.Value;
            r["out_errMsg"] =
                r["ProcedureID"] == DBNull.Value ? "工序[" + procedureID + "]不存在" :
                checkUser && Convert.ToInt32(r["IsUser"]) == 0 ? "用户[" + user.UserCode + "]不是该工序的操作人" :
                Convert.ToInt32(r["Finished"]) > 0 ? b + "已是成品，不能到达该工序" :
                r["GoodsID"] == DBNull.Value ? "无效条码[" + barcode + "]" :
                Convert.ToInt32(r["GoodsOK"]) == 0 ? b + "的产品不能到达该工序" :
                kind == StationDeliverMud ? (r["LastProcedureID"] != DBNull.Value || r["DeliverFlag"] + "" == "1" ? b + "已交坯" : "") :
                (kind == StationDryRepair || kind == StationRecycling) && !inProduction ? b + "不在产" :
                kind == StationRecycling ? (Convert.ToInt32(r["RecyclingFlag"]) == 1 ? "" : b + "不是回收品") :
                kind == StationDryRepair || r["LastNo"] == DBNull.Value || Convert.ToInt32(r["DisplayNo"]) > Convert.ToInt32(r["LastNo"])
                    || Convert.ToInt32(r["Rework"]) > 0 ? "" : b + "不能到达该工序";
            return r;
        }

        /// <summary>
        /// 生产数据（有效行）连工序、产品、操作人；where 以 " and ..." 接在后面
        /// </summary>
        private static DataSet StationRows(string where, params object[] values)
        {
            return DbHelper.GetDataSet("select d.ProductionDataID, d.BarCode, d.ProcedureID, p.ProcedureCode, p.ProcedureName, d.GoodsID, g.GoodsCode, g.GoodsName, " +
                "d.GoodsLevelID, d.KilnCarID, d.ProductionType, d.UserID, u.UserCode, u.UserName, d.CreateTime, d.Remarks from TP_PM_ProductionData d " +
                "join TP_MST_Procedure p on p.ProcedureID = d.ProcedureID join TP_MST_Goods g on g.GoodsID = d.GoodsID " +
                "join TP_MST_User u on u.UserID = d.UserID where d.ValueFlag = 1" + where + " order by d.ProductionDataID", values);
        }

        /// <summary>
        /// 条码最后一行生产数据的某列，无则 0
        /// </summary>
        private static int StationLast(string barcode, string column)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select " + column + " from TP_PM_ProductionData where BarCode = ? and ValueFlag = 1 " +
                "order by ProductionDataID desc limit 1", barcode) ?? 0);
        }

        /// <summary>
        /// 用户布署的员工（值勤人）：用户为 userID，为 0 时取生产数据的操作人；jobs 为 0 时不限职位
        /// </summary>
        private static DataSet StationDutyStaff(int userID, int productionDataID, int jobs, int accountID)
        {
            return DbHelper.GetDataSet("select d.UserID, u.UserCode, d.UJobsID, j.JobsCode, j.JobsName, d.StaffID, s.StaffCode, s.StaffName, s.StaffStatus, d.SJobsID " +
                "from TP_MST_UserDeployStaff d join TP_MST_User u on u.UserID = d.UserID join TP_HR_Staff s on s.StaffID = d.StaffID " +
                "left join TP_MST_Jobs j on j.JobsID = d.UJobsID where d.UserID = if(? > 0, ?, (select UserID from TP_PM_ProductionData where ProductionDataID = ?)) " +
                "and (? = 0 or d.UJobsID = ?) and (? = 0 or u.AccountID = ?) order by j.JobsCode, s.StaffCode",
                userID, userID, productionDataID, jobs, jobs, accountID, accountID);
        }

        /// <summary>
        /// 工序的返工工序；barcode 给出时只取该条码经过的
        /// </summary>
        private static DataSet StationRework(int procedureID, string barcode)
        {
            return DbHelper.GetDataSet("select r.ReworkProcedureID, p.ProcedureCode, p.ProcedureName from TP_PM_ReworkProcedure r " +
                "join TP_MST_Procedure p on p.ProcedureID = r.ReworkProcedureID where r.ProcedureID = ? and p.ValueFlag = 1 and (? is null or exists " +
                "(select 1 from TP_PM_ProductionData d where d.BarCode = ? and d.ProcedureID = r.ReworkProcedureID and d.ValueFlag = 1)) order by p.DisplayNo",
                procedureID, barcode, barcode);
        }

        /// <summary>
        /// 条码唯一性检查：该条码的在产品
        /// </summary>
        public static DataSet GetInProductionByBarcode(string barcode)
        {
            return DbHelper.GetDataSet("select i.*, g.GoodsCode, g.GoodsName, p.ProcedureName from TP_PM_InProduction i join TP_MST_Goods g on g.GoodsID = i.GoodsID " +
                "left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID where i.BarCode = ?", barcode);
        }

        /// <summary>
        /// 工序实体（含可过的产品与操作人），不存在为 null
        /// </summary>
        public static ProcedureEntity GetProcedureDataEntityByID(int procedureID, SUserInfo sUserInfo)
        {
            DataSet ds = DbHelper.GetDataSet("select * from TP_MST_Procedure where ProcedureID = ? and AccountID = ?; " +
                "select GoodsID from TP_MST_GoodsProcedure where ProcedureID = ?; select UserID from TP_PC_ProcedureUser where ProcedureID = ?",
                procedureID, sUserInfo.AccountID, procedureID, procedureID);
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow r = ds.Tables[0].Rows[0];
            return new ProcedureEntity
            {
                ProcedureID = procedureID,
                ProcedureCode = r["ProcedureCode"] + "",
                ProcedureName = r["ProcedureName"] + "",
                DisplayNo = Convert.ToInt32(r["DisplayNo"]),
                ModelType = Convert.ToInt32(r["ModelType"]),
                ProductionLineID = r["ProductionLineID"] as int?,
                ValueFlag = Convert.ToInt32(r["ValueFlag"]),
                Remarks = r["Remarks"] as string,
                GoodsIDs = ds.Tables[1].Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0])).ToList(),
                UserIDs = ds.Tables[2].Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0])).ToList()
            };
        }

        /// <summary>
        /// 用户是否该工序的操作人：是则一行
        /// </summary>
        public static DataSet DecideUserInProcedure(int procedureId, int userID)
        {
            return DbHelper.GetDataSet("select pu.ProcedureID, p.ProcedureName, u.UserID, u.UserCode, u.UserName from TP_PC_ProcedureUser pu " +
                "join TP_MST_Procedure p on p.ProcedureID = pu.ProcedureID join TP_MST_User u on u.UserID = pu.UserID where pu.ProcedureID = ? and pu.UserID = ?",
                procedureId, userID);
        }

        /// <summary>
        /// 检查条码扫描（checkUser 时当前用户须为工序操作人）
        /// </summary>
        public static DataSet CheckBarcode(int procedureID, string barcode, SUserInfo sUserInfo, bool checkUser)
        {
            return StationCheck(procedureID, barcode, sUserInfo, 0, checkUser).Table.DataSet;
        }

        /// <summary>
        /// 检查工序（有效）和操作用户（账套内的用户且为工序操作人）
        /// </summary>
        public static CheckProcedureUserResult CheckProcedureUser(int procedureID, string UserCode, SUserInfo sUserInfo)
        {
            CheckProcedureUserResult res = new CheckProcedureUserResult { Procedure = GetProcedureDataEntityByID(procedureID, sUserInfo), UserCode = UserCode };
            DataTable u = DbHelper.GetDataSet("select UserID, UserName from TP_MST_User where AccountID = ? and UserCode = ? and ValueFlag = 1",
                sUserInfo.AccountID, UserCode).Tables[0];
            if (res.Procedure == null || res.Procedure.ValueFlag != 1)
            {
                res.Status = 1;
                res.Message = "工序[" + procedureID + "]不存在";
                return res;
            }
            if (u.Rows.Count == 0)
            {
                res.Status = 2;
                res.Message = "用户[" + UserCode + "]不存在";
                return res;
            }
            res.UserID = Convert.ToInt32(u.Rows[0]["UserID"]);
            res.UserName = u.Rows[0]["UserName"] + "";
            if (!res.Procedure.UserIDs.Contains(res.UserID))
            {
                res.Status = 3;
                res.Message = "用户[" + UserCode + "]不是工序[" + res.Procedure.ProcedureName + "]的操作人";
            }
            return res;
        }

        /// <summary>
        /// 检查窑车：pModelType 1 装车时车上不能有别的工序装的产品，2 卸车时车上要有产品
        /// </summary>
        public static CheckKilnCarResultEntity CheckKilnCar(int pProcedureId, string kilnCarCode, int pModelType, SUserInfo sUserInfo)
        {
            DataTable t = DbHelper.GetDataSet("select c.KilnCarID, c.KilnCarName, k.KilnID, k.KilnName, " +
                "(select count(*) from TP_PM_InProduction i where i.KilnCarID = c.KilnCarID) GoodsNum, " +
                "(select count(*) from TP_PM_InProduction i where i.KilnCarID = c.KilnCarID and not (i.ProcedureID <=> ?)) OtherNum " +
                "from TP_MST_KilnCar c join TP_MST_Kiln k on k.KilnID = c.KilnID where c.AccountID = ? and c.KilnCarCode = ? and c.ValueFlag = 1",
                pProcedureId, sUserInfo.AccountID, kilnCarCode).Tables[0];
            CheckKilnCarResultEntity res = new CheckKilnCarResultEntity { KilnCarCode = kilnCarCode };
            if (t.Rows.Count == 0)
            {
                res.Status = 1;
                res.Message = "窑车[" + kilnCarCode + "]不存在";
                return res;
            }
            DataRow r = t.Rows[0];
            res.KilnCarID = Convert.ToInt32(r["KilnCarID"]);
            res.KilnCarName = r["KilnCarName"] + "";
            res.KilnID = Convert.ToInt32(r["KilnID"]);
            res.KilnName = r["KilnName"] + "";
            res.GoodsNum = Convert.ToInt32(r["GoodsNum"]);
            if (pModelType == 1 && Convert.ToInt32(r["OtherNum"]) > 0)
            {
                res.Status = 2;
                res.Message = "窑车[" + kilnCarCode + "]已装产品";
            }
            else if (pModelType == 2 && res.GoodsNum == 0)
            {
                res.Status = 3;
                res.Message = "窑车[" + kilnCarCode + "]为空";
            }
            return res;
        }

        /// <summary>
        /// 条码所在的窑车与窑炉，及车上的产品数
        /// </summary>
        public static DataSet GetKilnCarByBarCode(string barcode)
        {
            return DbHelper.GetDataSet("select i.BarCode, c.KilnCarID, c.KilnCarCode, c.KilnCarName, k.KilnID, k.KilnCode, k.KilnName, " +
                "(select count(*) from TP_PM_InProduction x where x.KilnCarID = c.KilnCarID) GoodsNum from TP_PM_InProduction i " +
                "join TP_MST_KilnCar c on c.KilnCarID = i.KilnCarID join TP_MST_Kiln k on k.KilnID = c.KilnID where i.BarCode = ?", barcode);
        }

        /// <summary>
        /// 产品的检验不良记录（缺陷、位置、责任工序与责任人）
        /// </summary>
        public static DataSet GetProductionDefectByProductionDataID(int ProductionDataID)
        {
            return DbHelper.GetDataSet("select x.ProductionDefectID, x.ProductionDataID, x.BarCode, x.DefectID, f.DefectCode, f.DefectName, x.DefectPositionID, " +
                "dp.DefectPositionName, x.DutyProcedureID, p.ProcedureName DutyProcedureName, x.DutyUserID, u.UserCode DutyUserCode, x.DutyJobsID " +
                "from TP_PM_ProductionDefect x join TP_MST_Defect f on f.DefectID = x.DefectID left join TP_MST_DefectPosition dp on dp.DefectPositionID = x.DefectPositionID " +
                "left join TP_MST_Procedure p on p.ProcedureID = x.DutyProcedureID left join TP_MST_User u on u.UserID = x.DutyUserID " +
                "where x.ProductionDataID = ? order by x.ProductionDefectID", ProductionDataID);
        }

        /// <summary>
        /// 工序的返工工序
        /// </summary>
        public static DataSet GetReworkProcedureByProcedureID(int procedureID)
        {
            return StationRework(procedureID, null);
        }

        /// <summary>
        /// 条码最后完成的工序，无则 0
        /// </summary>
        public static int GetCompleteProcedureID(string barcode)
        {
            return StationLast(barcode, "ProcedureID");
        }

        /// <summary>
        /// 工序的缺陷
        /// </summary>
        public static DataSet GetDefectByProcedure(int procedureID)
        {
            return DbHelper.GetDataSet("select f.DefectID, f.DefectCode, f.DefectName, f.DefectTypeID from TP_PM_ProcedureDefect pd " +
                "join TP_MST_Defect f on f.DefectID = pd.DefectID where pd.ProcedureID = ? and f.ValueFlag = 1 order by f.DefectCode", procedureID);
        }

        /// <summary>
        /// 账套的缺陷位置
        /// </summary>
        public static DataSet GetDefectLocaion(SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select DefectPositionID, DefectPositionCode, DefectPositionName from TP_MST_DefectPosition " +
                "where AccountID = ? and ValueFlag = 1 order by DefectPositionCode", sUserInfo.AccountID);
        }

        /// <summary>
        /// 缺陷的责任工序：条码经过的、该缺陷所属工序的生产数据（含操作人）
        /// </summary>
        public static DataSet GetDutyProcedureByBarCode(string barcode, int defectid, int accountID)
        {
            return StationRows(" and d.AccountID = ? and d.BarCode = ? and d.ProcedureID in (select ProcedureID from TP_PM_ProcedureDefect where DefectID = ?)",
                accountID, barcode, defectid);
        }

        /// <summary>
        /// 生产数据的工序与操作人（刷坯工号）
        /// </summary>
        public static DataSet GetDutyProcedureCodeByProductionDataID(int ProductionDataID)
        {
            return StationRows(" and d.ProductionDataID = ?", ProductionDataID);
        }

        /// <summary>
        /// 条码在责任工序上的生产数据与操作人
        /// </summary>
        public static DataSet GetDutyProcedureCodeByBarCode(string barcode, int dutyProcedureID)
        {
            return StationRows(" and d.BarCode = ? and d.ProcedureID = ?", barcode, dutyProcedureID);
        }

        /// <summary>
        /// 用户（为 0 时生产数据的操作人）布署员工的职位
        /// </summary>
        public static DataSet GetDutyJobsCodeByUser(int userID, int productionDataID)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(StationDutyStaff(userID, productionDataID, 0, 0).Tables[0].DefaultView.ToTable(true, "UJobsID", "JobsCode", "JobsName"));
            return ds;
        }

        /// <summary>
        /// 用户（为 0 时生产数据的操作人）在职位 jobs 下的值勤员工
        /// </summary>
        public static DataSet GetDutyStaffByUserIDAndJobs(int productionDataID, int userID, int jobs)
        {
            return StationDutyStaff(userID, productionDataID, jobs, 0);
        }

        /// <summary>
        /// 半修品：条码在工序上的半修生产数据
        /// </summary>
        public static DataSet GetProductionByBarcode(int procedureID, string barcode)
        {
            return StationRows(" and d.BarCode = ? and d.ProcedureID = ? and d.ProductionType = 1", barcode, procedureID);
        }

        /// <summary>
        /// 工序的返工工序中条码经过的
        /// </summary>
        public static DataSet GetReworkProcedureByBarcode(int procedureID, string barcode)
        {
            return StationRework(procedureID, barcode);
        }

        /// <summary>
        /// 条码最后一行生产数据的 ID，无则 0
        /// </summary>
        public static int GetCompleteProductionDataID(string barcode)
        {
            return StationLast(barcode, "ProductionDataID");
        }

        /// <summary>
        /// 用户 userID 在职位 jobs 下的值勤员工（当前账套）
        /// </summary>
        public static DataSet GetDutyStaffByUserJobsID(int jobs, SUserInfo sUserInfo, int userID)
        {
            return StationDutyStaff(userID, 0, jobs, sUserInfo.AccountID);
        }

        /// <summary>
        /// 条码的次品生产数据
        /// </summary>
        public static DataSet GetSubstandardInfo(string barcode)
        {
            return StationRows(" and d.BarCode = ? and d.ProductionType = 3", barcode);
        }

        /// <summary>
        /// 条码的精修生产数据
        /// </summary>
        public static DataSet GetReFine(string barcode)
        {
            return StationRows(" and d.BarCode = ? and d.ProductionType = 4", barcode);
        }

        /// <summary>
        /// 当前用户在职位 jobs 下的值勤员工
        /// </summary>
        public static DataSet GetDutyStaffByUserID(int jobs, SUserInfo sUserInfo)
        {
            return StationDutyStaff(sUserInfo.UserID, 0, jobs, sUserInfo.AccountID);
        }

        /// <summary>
        /// 干修品检查：在产即可，不论工序先后
        /// </summary>
        public static DataSet CheckDryRepairBarcode(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            return StationCheck(procedureID, barcode, sUserInfo, StationDryRepair, false).Table.DataSet;
        }

        /// <summary>
        /// 窑车上的产品
        /// </summary>
        public static DataSet GetKilnCarGoodsByKilnCarID(int KilnCarID)
        {
            return DbHelper.GetDataSet("select i.BarCode, i.GoodsID, g.GoodsCode, g.GoodsName, i.ProcedureID, p.ProcedureName, i.LogoID from TP_PM_InProduction i " +
                "join TP_MST_Goods g on g.GoodsID = i.GoodsID left join TP_MST_Procedure p on p.ProcedureID = i.ProcedureID where i.KilnCarID = ? order by i.BarCode", KilnCarID);
        }

        /// <summary>
        /// 泥料车检查：未过工序、未交坯的件
        /// </summary>
        public static DataSet CheckBarcodeDeliverMud(int procedureID, string barcode, SUserInfo sUserInfo, bool checkUser)
        {
            return StationCheck(procedureID, barcode, sUserInfo, StationDeliverMud, checkUser).Table.DataSet;
        }

        /// <summary>
        /// 条码流转过的工序（全部生产数据）
        /// </summary>
        public static DataSet GetCompleteProcedureIDPDA(string barcode)
        {
            return StationRows(" and d.BarCode = ?", barcode);
        }

        /// <summary>
        /// 回收品检查：在产且有回收标记
        /// </summary>
        public static DataSet CheckRecydingFlagBarcode(int procedureID, string barcode, SUserInfo sUserInfo)
        {
            return StationCheck(procedureID, barcode, sUserInfo, StationRecycling, false).Table.DataSet;
        }

        /// <summary>
        /// 在产品的回收标记，不在产为 0
        /// </summary>
        public static int GetRecyclingflagByBarcode(string barcode, SUserInfo sUserInfo)
        {
            return Convert.ToInt32(DbHelper.ExecuteScalar("select RecyclingFlag from TP_PM_InProduction where AccountID = ? and BarCode = ?",
                sUserInfo.AccountID, barcode) ?? 0);
        }
    }
}
