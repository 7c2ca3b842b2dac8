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
        /// <returns></returns>
        [OperationContract]
        string TestConnection();

        /// <summary>
        /// 工资方案配置
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        DataSet GetPayPlanSetting();

        /// <summary>
        /// Saves the pay plan settings table for the current user. The return value is the integer
        /// from the data layer.
        /// </summary>
        [OperationContract]
        int SavePayPlanSetting(DataTable dataPayPlanSetting);

        /// <summary>
        /// 获取工资方案列表
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        DataSet GetPayPlan();

        /// <summary>
        /// 获取工种方案列表
        /// </summary>
        /// <param name="jobsCode"></param>
        /// <param name="PayPlanName"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetJobsPayPlan(string jobsCode, string PayPlanName);

        /// <summary>
        /// 获取方案列表
        /// </summary>
        /// <param name="jobsCode"></param>
        /// <param name="PayPlanName"></param>
        /// <param name="jobsName"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetJobsPayPlanList(string jobsCode, string PayPlanName, string jobsName);

        /// <summary>
        /// 保存工种方案
        /// </summary>
        /// <param name="IsEdit"></param>
        /// <param name="dtJobsPayPlan"></param>
        /// <returns></returns>
        [OperationContract]
        int SaveJobsPayPlan(bool IsEdit, DataTable dtJobsPayPlan);

        /// <summary>
        /// 获取工种方案
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        DataSet GetJobsPayPlanInfo(int PayPlanID);

        /// <summary>
        /// 获取工资类型
        /// </summary>
        /// <param name="WagesTypeName"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetWagesType(string WagesTypeName);

        /// <summary>
        /// 获取所有工资类型
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        DataSet GetAllWagesType();

        /// <summary>
        /// 保存工种方案工资类型
        /// </summary>
        /// <param name="datatWagesTypeData"></param>
        /// <returns></returns>
        [OperationContract]
        int SavetJobsData(DataTable datatWagesTypeData);

        /// <summary>
        /// 获取工序工资类型
        /// </summary>
        /// <param name="WagesTypeName"></param>
        /// <param name="GoodsCode"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetGoodsWagesType(string WagesTypeName, string GoodsCode);

        /// <summary>
        /// 保存工序工资类型
        /// </summary>
        /// <param name="IsEdit"></param>
        /// <param name="dtGoodsPayPlan"></param>
        /// <returns></returns>
        [OperationContract]
        int SaveGoodsWagesTypeData(bool IsEdit, DataTable dtGoodsPayPlan);

        /// <summary>
        /// 获取计件制度
        /// </summary>
        /// <param name="pieceworkEndity"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetPieceworkData(PieceworkEntity pieceworkEndity);

        /// <summary>
        /// 保存计件制度/编辑计件制度
        /// </summary>
        /// <param name="pieceworkendity"></param>
        /// <returns></returns>
        [OperationContract]
        int SavePiecework(PieceworkEntity pieceworkendity);

        /// <summary>
        /// 查看计件制度
        /// </summary>
        /// <param name="PieceTacticsID"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetPieceworkByID(int PieceTacticsID);

        /// <summary>
        /// 获取品质稽核方案
        /// </summary>
        /// <param name="QualityBaseProcedureID"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetQualityASS(int? QualityBaseProcedureID);

        /// <summary>
        /// 品质稽核列表
        /// </summary>
        /// <param name="QualityTacticsName"></param>
        /// <param name="PayPlanID"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetQualityASSList(string QualityTacticsName, int? PayPlanID);

        /// <summary>
        /// 查看品质稽核
        /// </summary>
        /// <param name="QualityASSTacticsID"></param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetQualityASSByID(int? QualityASSTacticsID);

        /// <summary>
        /// 保存品质稽核
        /// </summary>
        /// <param name="qualityASS"></param>
        /// <returns></returns>
        [OperationContract]
        int SaveQualityASS(QualityASS qualityASS);

        /// <summary>
        /// 计件工资生成
        /// </summary>
        /// <param name="Month"></param>
        /// <param name="Year"></param>
        /// <returns></returns>
        [OperationContract]
        int SavePayPiecework(int Month, int Year);

        /// <summary>
        /// 计件工资生成（指定起止日期）
        /// </summary>
        /// <param name="Month"></param>
        /// <param name="Year"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        [OperationContract]
        int SavePayPiecework2(int Month, int Year, DateTime start, DateTime end);

        /// <summary>
        /// YYYYMM is a month key string in year-then-month form, e.g. "202403", and is passed to
        /// the data layer unparsed. This read goes straight to PAMModuleDAL, not PAMModuleLogic.
        /// </summary>
        [OperationContract]
        DataSet GetPayroll(string YYYYMM);

        /// <summary>
        /// Payroll detail for one staff member in the month given by YYYYMM, in the same string
        /// form as GetPayroll.
        /// </summary>
        [OperationContract]
        DataSet GetPayrollInfo(string YYYYMM, int staffid);

        /// <summary>
        /// 获取行政稽核列表
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity GetAdminEXA(AdminEXAEntity entity);

        /// <summary>
        /// 获取行政稽核
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity GetAdminEXAByID(int id);

        /// <summary>
        /// 停用行政稽核
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity StopAdminEXAByID(int id, object opTimeStamp);

        /// <summary>
        /// 行政稽核审核
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="auditStatus"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity AuditAdminEXA(string ids, Basics.BaseResources.Constant.AuditStatus auditStatus);

        /// <summary>
        /// Adds an administrative audit record from the entity for the current user. The result
        /// comes back as a ServiceResultEntity rather than an int.
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddAdminEXA(AdminEXAEntity entity);

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity EditAdminEXA(DataTable dt);

        /// <summary>
        /// 工资表修改保存
        /// </summary>
        /// <param name="dataPayroll"></param>
        /// <returns></returns>
        [OperationContract]
        int SavePayrollChange(DataTable dataPayroll);

        /// <summary>
        /// 工资表状态保存
        /// </summary>
        /// <param name="dataPayrollAuditStatus"></param>
        /// <returns></returns>
        [OperationContract]
        int SavePayrollAuditStatus(DataTable dataPayrollAuditStatus);

        /// <summary>
        /// 重算本月工资表（当员工修改行政稽核时调用此方法）
        /// </summary>
        /// <param name="YYYYMM"></param>
        /// <returns></returns>
        [OperationContract]
        int ChangePayPiecework(string YYYYMM);
    }
}
