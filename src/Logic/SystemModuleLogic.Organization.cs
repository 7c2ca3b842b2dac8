using System;
using System.Data;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.SystemModuleLogic
{
    public partial class SystemModuleLogic
    {
        /// <summary>
        /// 组织机构的列；ParentCode 为上级编码（编码去掉末三位）
        /// </summary>
        private const string OrgColumns = "select OrganizationID, OrganizationCode, OrganizationName, " +
            "left(OrganizationCode, char_length(OrganizationCode) - 3) as ParentCode, LeafFlag, ValueFlag, Remarks from TP_MST_Organization where ";

        /// <summary>
        /// 调动主表的列，后接条件
        /// </summary>
        private const string OrgTransferHead = "select t.PTID, t.TransferDate, t.TecDepID, d.TecDepCode, d.TecDepName, t.Remarks, " +
            "t.CreateUserID, u.UserName as CreateUserName, t.CreateTime, (select count(*) from TP_MST_TransferDetail x where x.PTID = t.PTID) as StaffCount " +
            "from TP_MST_Transfer t left join TP_MST_TecDep d on d.TecDepID = t.TecDepID left join TP_MST_User u on u.UserID = t.CreateUserID where t.AccountID = ? ";

        /// <summary>
        /// 账套中主数据表 TP_MST_{name} 的行，按编码排序；valueFlag 为 null 时全部，否则 ValueFlag 等于它的
        /// </summary>
        private static DataSet OrgMasterRows(string name, SUserInfo sUserInfo, int? valueFlag)
        {
            return DbHelper.GetDataSet("select * from TP_MST_" + name + " where AccountID = ? and (? is null or ValueFlag = ?) order by " + name + "Code",
                sUserInfo.AccountID, valueFlag, valueFlag);
        }

        /// <summary>
        /// 系统固定列表 listType 的项：列 {listType}（值）和 {listType}Name
        /// </summary>
        private static DataSet OrgSysList(string listType)
        {
            return DbHelper.GetDataSet("select ItemValue as " + listType + ", ItemName as " + listType + "Name from TP_SYS_ListItem " +
                "where ListType = ? order by DisplayNo, ItemValue", listType);
        }

        /// <summary>
        /// 全部职位
        /// </summary>
        public static DataSet GetAllJobsInfo(SUserInfo sUserInfo)
        {
            return OrgMasterRows("Jobs", sUserInfo, null);
        }

        /// <summary>
        /// 全部岗位
        /// </summary>
        public static DataSet GetAllPostInfo(SUserInfo sUserInfo)
        {
            return OrgMasterRows("Post", sUserInfo, null);
        }

        /// <summary>
        /// 全部内部组织
        /// </summary>
        public static DataSet GetAllTecDepInfo(SUserInfo sUserInfo)
        {
            return OrgMasterRows("TecDep", sUserInfo, null);
        }

        /// <summary>
        /// 审核状态列表（AuditStatus, AuditStatusName）
        /// </summary>
        public static DataSet GetAuditStatus()
        {
            return OrgSysList("AuditStatus");
        }

        /// <summary>
        /// 职位下拉框：有效的职位
        /// </summary>
        public static DataSet GetJobs(SUserInfo sUserInfo)
        {
            return OrgMasterRows("Jobs", sUserInfo, 1);
        }

        /// <summary>
        /// 有效性（ValueFlag）为 Pvalue 的职位
        /// </summary>
        public static DataSet GetJobsData(byte Pvalue, SUserInfo sUserInfo)
        {
            return OrgMasterRows("Jobs", sUserInfo, Pvalue);
        }

        /// <summary>
        /// 职位计价类型列表（JobsPriceType, JobsPriceTypeName）
        /// </summary>
        public static DataSet GetJobsPriceType()
        {
            return OrgSysList("JobsPriceType");
        }

        /// <summary>
        /// 组织树：valueFlag 为 1 时只取有效的，leafFlag 为 1 时只取叶子，为 0 时不限
        /// </summary>
        public static DataTable GetOrganization(SUserInfo sUserInfo, int valueFlag, int leafFlag)
        {
            return DbHelper.GetDataSet(OrgColumns + "AccountID = ? and (? = 0 or ValueFlag = 1) and (? = 0 or LeafFlag = 1) order by OrganizationCode",
                sUserInfo.AccountID, valueFlag, leafFlag).Tables[0];
        }

        /// <summary>
        /// 新组织编码：上级编码加三位序号（同级已有的最大序号加一）；没有上级时为第一级
        /// </summary>
        public static string GetOrganizationCode(string v_parentOrganizationCode, SUserInfo sUserInfo)
        {
            string parent = v_parentOrganizationCode ?? "";
            object max = DbHelper.ExecuteScalar("select max(cast(substring(OrganizationCode, ?) as unsigned)) from TP_MST_Organization " +
                "where AccountID = ? and char_length(OrganizationCode) = ? and left(OrganizationCode, ?) = ?",
                parent.Length + 1, sUserInfo.AccountID, parent.Length + 3, parent.Length, parent);
            return parent + (Convert.ToInt32(max ?? 0) + 1).ToString("000");
        }

        /// <summary>
        /// 有效性（ValueFlag）为 Pvalue 的岗位
        /// </summary>
        public static DataSet GetPostData(byte Pvalue, SUserInfo sUserInfo)
        {
            return OrgMasterRows("Post", sUserInfo, Pvalue);
        }

        /// <summary>
        /// 产线：按编码前缀、名称和有效性查询
        /// </summary>
        public static DataSet GetProductionLine(SearchProductionLineEntity productionLineEntity, SUserInfo sUserInfo)
        {
            SearchProductionLineEntity e = productionLineEntity;
            return DbHelper.GetDataSet("select ProductionLineID, ProductionLineCode, ProductionLineName, ValueFlag, Remarks from TP_PC_ProductionLine " +
                "where AccountID = ? and (? is null or ProductionLineCode like concat(?, '%')) and (? is null or ProductionLineName like concat('%', ?, '%')) " +
                "and (? is null or ValueFlag = ?) order by ProductionLineCode", sUserInfo.AccountID,
                e.ProductionLineCode, e.ProductionLineCode, e.ProductionLineName, e.ProductionLineName, e.ValueFlag, e.ValueFlag);
        }

        /// <summary>
        /// 工序：按产线和有效性查询，按显示顺序
        /// </summary>
        public static DataSet GetProdureList(SearchProductionLineEntity productionLineEntity, SUserInfo sUserInfo)
        {
            SearchProductionLineEntity e = productionLineEntity;
            return DbHelper.GetDataSet("select p.ProcedureID, p.ProcedureCode, p.ProcedureName, p.DisplayNo, p.ProductionLineID, l.ProductionLineName, p.ValueFlag " +
                "from TP_MST_Procedure p left join TP_PC_ProductionLine l on l.ProductionLineID = p.ProductionLineID " +
                "where p.AccountID = ? and (? is null or p.ProductionLineID = ?) and (? is null or p.ValueFlag = ?) order by p.DisplayNo, p.ProcedureCode",
                sUserInfo.AccountID, e.ProductionLineID, e.ProductionLineID, e.ValueFlag, e.ValueFlag);
        }

        /// <summary>
        /// 服务器程序目录
        /// </summary>
        public static string GetServerPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// 今天所在的结算周期（SettlementDay, BeginDate, EndDate）：系统参数 S_MST_SettlementDay（1~28）为每月结算日，
        /// 没有时按自然月
        /// </summary>
        public static DataSet GetSettlementTime(SUserInfo sUserInfo)
        {
            int day;
            int.TryParse(DbHelper.ExecuteScalar("select SettingValue from TP_MST_SystemSetting where AccountID = ? and SettingCode = 'S_MST_SettlementDay'",
                sUserInfo.AccountID) + "", out day);
            DateTime today = DateTime.Today;
            DateTime month = today.AddDays(1 - today.Day);
            bool byDay = day >= 1 && day <= 28;
            DateTime end = byDay ? month.AddDays(day - 1) : month.AddMonths(1).AddDays(-1);
            if (end < today)
                end = end.AddMonths(1);
            DateTime begin = byDay ? end.AddMonths(-1).AddDays(1) : month;
            return DbHelper.GetDataSet("select ? as SettlementDay, ? as BeginDate, ? as EndDate", byDay ? day : 0, begin, end);
        }

        /// <summary>
        /// 内部组织调动：按调入的内部组织和调动日期范围查询
        /// </summary>
        public static DataSet GetTransfer(TecDepEntity tecDepEntity, SUserInfo sUserInfo)
        {
            TecDepEntity e = tecDepEntity;
            return DbHelper.GetDataSet(OrgTransferHead + "and (? is null or t.TecDepID = ?) and (? is null or t.TransferDate >= ?) " +
                "and (? is null or t.TransferDate <= ?) order by t.TransferDate desc, t.PTID desc",
                sUserInfo.AccountID, e.TecDepID, e.TecDepID, e.BeginDate, e.BeginDate, e.EndDate, e.EndDate);
        }

        /// <summary>
        /// 编辑调动用：调动主表，和账套中有效的员工（或已在本调动中的）及其当前内部组织，Selected 为 1 的在本调动中
        /// </summary>
        public static DataSet GetTransferEditInfo(int PTID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(OrgTransferHead + "and t.PTID = ?;" +
                "select s.StaffID, s.StaffCode, s.StaffName, s.TecDepID, d.TecDepName, x.FromTecDepID, (x.PTID is not null) as Selected " +
                "from TP_HR_Staff s left join TP_MST_TecDep d on d.TecDepID = s.TecDepID left join TP_MST_TransferDetail x on x.StaffID = s.StaffID and x.PTID = ? " +
                "where s.AccountID = ? and (s.ValueFlag = 1 or x.PTID is not null) order by s.StaffCode",
                sUserInfo.AccountID, PTID, PTID, sUserInfo.AccountID);
        }

        /// <summary>
        /// 一个调动：主表，和调动的员工及调出的内部组织
        /// </summary>
        public static DataSet GetTransferInfo(int PTID, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet(OrgTransferHead + "and t.PTID = ?;" +
                "select s.StaffID, s.StaffCode, s.StaffName, x.FromTecDepID, f.TecDepCode as FromTecDepCode, f.TecDepName as FromTecDepName " +
                "from TP_MST_TransferDetail x join TP_MST_Transfer t on t.PTID = x.PTID join TP_HR_Staff s on s.StaffID = x.StaffID " +
                "left join TP_MST_TecDep f on f.TecDepID = x.FromTecDepID where t.AccountID = ? and x.PTID = ? order by s.StaffCode",
                sUserInfo.AccountID, PTID, sUserInfo.AccountID, PTID);
        }

        /// <summary>
        /// 业务员下拉框：有效的、是人员的用户
        /// </summary>
        public static DataSet GetWorker(SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select UserID, UserCode, UserName from TP_MST_User where AccountID = ? and IsWorker = 1 and ValueFlag = 1 order by UserCode",
                sUserInfo.AccountID);
        }

        /// <summary>
        /// 一个组织机构
        /// </summary>
        public DataSet GetOrganizationRowData(int OrganizationID)
        {
            return DbHelper.GetDataSet(OrgColumns + "OrganizationID = ?", OrganizationID);
        }

        /// <summary>
        /// 流程模式类型列表（ProcessModelType, ProcessModelTypeName）
        /// </summary>
        public DataTable GetSYSProcessModelType()
        {
            return OrgSysList("ProcessModelType").Tables[0];
        }

        /// <summary>
        /// 账套 AccountID 中的组织机构：按编码前缀、名称和有效性查询
        /// </summary>
        public DataSet SearchOrganizationData(OrganizationEntity requestEntity)
        {
            OrganizationEntity e = requestEntity;
            return DbHelper.GetDataSet(OrgColumns + "AccountID = ? and (? is null or OrganizationCode like concat(?, '%')) " +
                "and (? is null or OrganizationName like concat('%', ?, '%')) and (? is null or ValueFlag = ?) order by OrganizationCode",
                e.AccountID, e.OrganizationCode, e.OrganizationCode, e.OrganizationName, e.OrganizationName, e.ValueFlag, e.ValueFlag);
        }
    }
}
