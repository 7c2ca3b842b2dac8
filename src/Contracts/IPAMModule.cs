/*
 * Declares the WCF service contract for pay plans, wage types, piecework, quality and
 * administrative audits and payroll, with OperationContract on every method. Most reads return a
 * DataSet, most saves return an int, and the administrative audit operations return
 * ServiceResultEntity. AuditAdminEXA takes Constant.AuditStatus, whose named values are Approved
 * (1) and Rejected (2). Nullable int parameters, such as the one in GetQualityASS, may be sent as
 * null. SavePayPiecework2 takes the same month and year plus start and end dates under its own
 * name, since a WCF contract can't hold two operations with one name unless OperationContract sets
 * Name.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule;
using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// PAMModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IPAMModule
    {
        /// <summary>
        /// 测试连接
        /// </summary>
        [OperationContract]
        string TestConnection();

        /// <summary>
        /// 工资方案配置
        /// </summary>
        [OperationContract]
        DataSet GetPayPlanSetting();

        /// <summary>
        /// GetPayPlanSetting returns a DataSet, but this takes a single DataTable, so saving sends
        /// back one table rather than the set. That table needs a TableName to be serialized by
        /// WCF.
        /// </summary>
        [OperationContract]
        int SavePayPlanSetting(DataTable dataPayPlanSetting);

        /// <summary>
        /// 获取工资方案列表
        /// </summary>
        [OperationContract]
        DataSet GetPayPlan();

        /// <summary>
        /// 获取工种方案列表
        /// </summary>
        [OperationContract]
        DataSet GetJobsPayPlan(string jobsCode, string PayPlanName);

        /// <summary>
        /// 获取方案列表
        /// </summary>
        [OperationContract]
        DataSet GetJobsPayPlanList(string jobsCode, string PayPlanName, string jobsName);

        /// <summary>
        /// 保存工种方案
        /// </summary>
        [OperationContract]
        int SaveJobsPayPlan(bool IsEdit, DataTable dtJobsPayPlan);

        /// <summary>
        /// 获取工种方案
        /// </summary>
        [OperationContract]
        DataSet GetJobsPayPlanInfo(int PayPlanID);

        /// <summary>
        /// 获取工资类型
        /// </summary>
        [OperationContract]
        DataSet GetWagesType(string WagesTypeName);

        /// <summary>
        /// 获取所有工资类型
        /// </summary>
        [OperationContract]
        DataSet GetAllWagesType();

        /// <summary>
        /// 保存工种方案工资类型
        /// </summary>
        [OperationContract]
        int SavetJobsData(DataTable datatWagesTypeData);

        /// <summary>
        /// 获取工序工资类型
        /// </summary>
        [OperationContract]
        DataSet GetGoodsWagesType(string WagesTypeName, string GoodsCode);

        /// <summary>
        /// 保存工序工资类型
        /// </summary>
        [OperationContract]
        int SaveGoodsWagesTypeData(bool IsEdit, DataTable dtGoodsPayPlan);

        /// <summary>
        /// 获取计件制度
        /// </summary>
        [OperationContract]
        DataSet GetPieceworkData(PieceworkEntity pieceworkEndity);

        /// <summary>
        /// 保存计件制度/编辑计件制度
        /// </summary>
        [OperationContract]
        int SavePiecework(PieceworkEntity pieceworkendity);

        /// <summary>
        /// 查看计件制度
        /// </summary>
        [OperationContract]
        DataSet GetPieceworkByID(int PieceTacticsID);

        /// <summary>
        /// 获取品质稽核方案
        /// </summary>
        [OperationContract]
        DataSet GetQualityASS(int? QualityBaseProcedureID);

        /// <summary>
        /// 品质稽核列表
        /// </summary>
        [OperationContract]
        DataSet GetQualityASSList(string QualityTacticsName, int? PayPlanID);

        /// <summary>
        /// 查看品质稽核
        /// </summary>
        [OperationContract]
        DataSet GetQualityASSByID(int? QualityASSTacticsID);

        /// <summary>
        /// 保存品质稽核
        /// </summary>
        [OperationContract]
        int SaveQualityASS(QualityASS qualityASS);

        /// <summary>
        /// 计件工资生成
        /// </summary>
        [OperationContract]
        int SavePayPiecework(int Month, int Year);

        /// <summary>
        /// 计件工资生成（指定起止日期）
        /// </summary>
        [OperationContract]
        int SavePayPiecework2(int Month, int Year, DateTime start, DateTime end);

        /// <summary>
        /// The month travels as a string, so the contract checks no format. GetPayrollInfo and
        /// ChangePayPiecework take the same string form, whereas SavePayPiecework takes Month and
        /// Year as separate ints.
        /// </summary>
        [OperationContract]
        DataSet GetPayroll(string YYYYMM);

        /// <summary>
        /// Takes the same month string as GetPayroll, plus an int staffid.
        /// </summary>
        [OperationContract]
        DataSet GetPayrollInfo(string YYYYMM, int staffid);

        /// <summary>
        /// 获取行政稽核列表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAdminEXA(AdminEXAEntity entity);

        /// <summary>
        /// 获取行政稽核
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAdminEXAByID(int id);

        /// <summary>
        /// 停用行政稽核
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopAdminEXAByID(int id, object opTimeStamp);

        /// <summary>
        /// 行政稽核审核
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditAdminEXA(string ids, Basics.BaseResources.Constant.AuditStatus auditStatus);

        /// <summary>
        /// Adds from an AdminEXAEntity, the same type GetAdminEXA takes as its filter, while
        /// EditAdminEXA takes a DataTable instead.
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddAdminEXA(AdminEXAEntity entity);

        /// <summary>
        /// 编辑
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditAdminEXA(DataTable dt);

        /// <summary>
        /// 工资表修改保存
        /// </summary>
        [OperationContract]
        int SavePayrollChange(DataTable dataPayroll);

        /// <summary>
        /// 工资表状态保存
        /// </summary>
        [OperationContract]
        int SavePayrollAuditStatus(DataTable dataPayrollAuditStatus);

        /// <summary>
        /// 重算本月工资表（当员工修改行政稽核时调用此方法）
        /// </summary>
        [OperationContract]
        int ChangePayPiecework(string YYYYMM);
    }
}
