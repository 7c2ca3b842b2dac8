/*
 * Exposes the PAM module's pay plans, job and process wage types, piecework rules, quality audits,
 * administrative audits and payroll as an implementation of the IPAMModule WCF contract. Each
 * operation wraps one downstream call in a lambda and hands it to ServiceInvoker.Invoke together
 * with this instance, then returns whatever Invoke returns. Most reads and all
 * administrative-audit calls go to PAMModuleLogic, while saves, payroll generation and the payroll
 * reads go straight to PAMModuleDAL. The current user's SUserInfo is inherited from the base class
 * and is passed to nearly every downstream call. The class declares no fields, and no operation
 * here depends on another having run first.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.Service.PAMModuleService;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// With PerCall instancing, WCF builds a fresh PAMModuleService for every request, so
    /// ConcurrencyMode.Multiple never lets two requests share one instance.
    /// UseSynchronizationContext = false keeps calls off any captured synchronization context, and
    /// ConfigurationName must match the service name in the configuration file.
    /// </summary>
    [ServiceBehavior(ConfigurationName = "PAMModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PAMModuleService : ServicesBase, IPAMModule
    {
        #region 构造函数+TestConnection

        /// <summary>
        /// 构造函数
        /// </summary>
        public PAMModuleService()
        {
        }



        /// <summary>
        /// 测试连接
        /// </summary>
        /// <returns></returns>
        public string TestConnection()
        {
            // Returns an empty string without touching the logic or data layers, so a reply tells
            // the client only that the request reached the service and came back.
            return string.Empty;
        }

        #endregion

        #region 工资方案配置/工种方案配置/工资方案列表
        /// <summary>
        /// 工资方案配置
        /// </summary>
        /// <returns></returns>
        public DataSet GetPayPlanSetting()
        {
            // The lambda delays the logic call until ServiceInvoker.Invoke runs it, and this is
            // passed along with it. SUserInfo is read inside the lambda at that moment, not when
            // the method is entered.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetPayPlanSetting(this.SUserInfo)));
        }

        /// <summary>
        /// This save goes to PAMModuleDAL rather than PAMModuleLogic, so the DataTable reaches the
        /// data layer with no change made here, and its int result is returned as is.
        /// </summary>
        public int SavePayPlanSetting(DataTable dataPayPlanSetting)
        {
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.SavePayPlanSetting(dataPayPlanSetting, this.SUserInfo))
                    );
        }

        /// <summary>
        /// 获取工资方案列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetPayPlan()
        {
            // Same pattern as GetPayPlanSetting. SUserInfo without this refers to the same
            // inherited member.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetPayPlan(SUserInfo)));
        }

        #endregion

        #region 工种方案列表/新增方案/编辑方案

        /// <summary>
        /// 获取工种方案列表
        /// </summary>
        /// <param name="jobsCode"></param>
        /// <param name="PayPlanName"></param>
        /// <returns></returns>
        public DataSet GetJobsPayPlan(string jobsCode, string PayPlanName)
        {
            // Both filters are forwarded untouched, and null or empty strings are not checked
            // here.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetJobsPayPlan(jobsCode, PayPlanName, SUserInfo)));
        }


        /// <summary>
        /// 获取方案列表
        /// </summary>
        /// <param name="jobsCode"></param>
        /// <param name="PayPlanName"></param>
        /// <param name="jobsName"></param>
        /// <returns></returns>
        public DataSet GetJobsPayPlanList(string jobsCode, string PayPlanName, string jobsName)
        {
            // Adds jobsName as a third filter. All three are strings, so a swapped argument would
            // still compile, and the order must stay matched to PAMModuleLogic.GetJobsPayPlanList.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetJobsPayPlanList(jobsCode, PayPlanName, jobsName, SUserInfo)));
        }

        /// <summary>
        /// 保存工种方案
        /// </summary>
        /// <param name="IsEdit"></param>
        /// <param name="dtJobsPayPlan"></param>
        /// <returns></returns>
        public int SaveJobsPayPlan(bool IsEdit, DataTable dtJobsPayPlan)
        {
            // IsEdit travels with the table. Whatever choice it drives is made in
            // PAMModuleDAL.SaveJobsPayPlan, not here.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.SaveJobsPayPlan(IsEdit, dtJobsPayPlan, SUserInfo)));
        }


        /// <summary>
        /// 获取工种方案
        /// </summary>
        /// <returns></returns>
        public DataSet GetJobsPayPlanInfo(int PayPlanID)
        {
            // PayPlanID is a plain int, so unlike the quality-audit lookups, an absent id cannot
            // be sent as null.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetJobsPayPlanInfo(PayPlanID, SUserInfo)));
        }

        #endregion

        #region 工资类型
        /// <summary>
        /// 获取工资类型
        /// </summary>
        /// <param name="WagesTypeName"></param>
        /// <returns></returns>
        public DataSet GetWagesType(string WagesTypeName)
        {
            // A statement-bodied lambda with an explicit return works the same as the expression
            // lambdas used elsewhere.
            return ServiceInvoker.Invoke(this,
                () => {
                    return PAMModuleLogic.GetWagesType(WagesTypeName, this.SUserInfo);
                });
        }


        /// <summary>
        /// 获取所有工资类型
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllWagesType()
        {
            // Takes no name filter, only the user info, in contrast to GetWagesType.
            return ServiceInvoker.Invoke(this,
                () => {
                    return PAMModuleLogic.GetAllWagesType(this.SUserInfo);
                });
        }

        /// <summary>
        /// 保存工种方案工资类型
        /// </summary>
        /// <param name="datatWagesTypeData"></param>
        /// <returns></returns>
        public int SavetJobsData(DataTable datatWagesTypeData)
        {
            // The spelling SavetJobsData must stay equal to the IPAMModule member this method
            // implements.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.SavetJobsData(datatWagesTypeData, SUserInfo)));
        }

        /// <summary>
        /// 获取工序工资类型
        /// </summary>
        /// <param name="WagesTypeName"></param>
        /// <param name="GoodsCode"></param>
        /// <returns></returns>
        public DataSet GetGoodsWagesType(string WagesTypeName, string GoodsCode)
        {
            // Both filters are strings in the order WagesTypeName, GoodsCode. A swap would
            // compile, so the order must be kept.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetGoodsWagesType(WagesTypeName, GoodsCode, SUserInfo)));
        }
        /// <summary>
        /// 保存工序工资类型
        /// </summary>
        /// <param name="IsEdit"></param>
        /// <param name="dtGoodsPayPlan"></param>
        /// <returns></returns>
        public int SaveGoodsWagesTypeData(bool IsEdit, DataTable dtGoodsPayPlan)
        {
            // Follows SaveJobsPayPlan, forwarding the IsEdit flag and the table together.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.SaveGoodsWagesTypeData(IsEdit, dtGoodsPayPlan, SUserInfo)));
        }

        #endregion

        #region 计件制度

        /// <summary>
        /// 获取计件制度
        /// </summary>
        /// <param name="pieceworkEndity"></param>
        /// <returns></returns>
        public DataSet GetPieceworkData(PieceworkEntity pieceworkEndity)
        {
            // The PieceworkEntity goes to the logic layer as the query input. None of its fields
            // are read or checked here, and a null entity is forwarded as is.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleLogic.GetPieceworkData(pieceworkEndity, SUserInfo)));
        }

        /// <summary>
        /// 保存计件制度/编辑计件制度
        /// </summary>
        /// <param name="pieceworkendity"></param>
        /// <returns></returns>
        public int SavePiecework(PieceworkEntity pieceworkendity)
        {
            // No IsEdit flag is passed, unlike the job and process saves, so anything that tells a
            // new rule from an edit must travel inside the entity.
            return ServiceInvoker.Invoke(this,
                () => (PAMModuleDAL.SavePiecework(pieceworkendity, SUserInfo)));
        }

        /// <summary>
        /// 查看计件制度
        /// </summary>
        /// <param name="PieceTacticsID"></param>
        /// <returns></returns>
        public DataSet GetPieceworkByID(int PieceTacticsID)
        {
            return ServiceInvoker.Invoke(this,
                () => (PAMModuleLogic.GetPieceworkByID(PieceTacticsID, SUserInfo)));
        }

        #endregion

        #region 品质稽核

        /// <summary>
        /// 获取品质稽核方案
        /// </summary>
        /// <param name="QualityBaseProcedureID"></param>
        /// <returns></returns>
        public DataSet GetQualityASS(int? QualityBaseProcedureID)
        {
            // The id is nullable, and a null is forwarded unchanged to
            // PAMModuleLogic.GetQualityASS.
            return ServiceInvoker.Invoke(this,
                () => PAMModuleLogic.GetQualityASS(QualityBaseProcedureID, SUserInfo));
        }

        /// <summary>
        /// 品质稽核列表
        /// </summary>
        /// <param name="QualityTacticsName"></param>
        /// <param name="PayPlanID"></param>
        /// <returns></returns>
        public DataSet GetQualityASSList(string QualityTacticsName, int? PayPlanID)
        {
            // Either filter may be absent, with the name null or empty and the pay plan id null.
            // Neither is normalised here.
            return ServiceInvoker.Invoke(this,
                () => (PAMModuleLogic.GetQualityASSList(QualityTacticsName, PayPlanID, SUserInfo)));
        }

        /// <summary>
        /// 查看品质稽核
        /// </summary>
        /// <param name="QualityASSTacticsID"></param>
        /// <returns></returns>
        public DataSet GetQualityASSByID(int? QualityASSTacticsID)
        {
            return ServiceInvoker.Invoke(this,
                () => (PAMModuleLogic.GetQualityASSByID(QualityASSTacticsID, SUserInfo)));
        }

        /// <summary>
        /// 保存品质稽核
        /// </summary>
        /// <param name="qualityASS"></param>
        /// <returns></returns>
        public int SaveQualityASS(QualityASS qualityASS)
        {
            // The QualityASS object reaches the data layer exactly as the client built it.
            return ServiceInvoker.Invoke(this,
                () => (PAMModuleDAL.SaveQualityASS(qualityASS, SUserInfo)));
        }

        #endregion

        #region 工资核算表

        /// <summary>
        /// 计件工资生成
        /// </summary>
        /// <param name="Month"></param>
        /// <param name="Year"></param>
        /// <returns></returns>
        public int SavePayPiecework(int Month, int Year)
        {
            // Month comes before Year here and in the DAL call. Both are int, so swapping them
            // compiles silently; Month 3 sent as Year would not be caught here.
            return ServiceInvoker.Invoke(this,
                () => PAMModuleDAL.SavePayPiecework(Month, Year, this.SUserInfo)
                );
        }

        /// <summary>
        /// 计件工资生成（指定起止日期）
        /// </summary>
        /// <param name="Month"></param>
        /// <param name="Year"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public int SavePayPiecework2(int Month, int Year, DateTime start, DateTime end)
        {
            // Forwards an explicit start and end along with the month and year. Nothing here
            // checks that start precedes end or that the range lies inside that month.
            return ServiceInvoker.Invoke(this,
                () => PAMModuleDAL.SavePayPiecework2(Month, Year, start, end, this.SUserInfo)
                );
        }
        #endregion

        #region 工资表
        /// <summary>
        /// YYYYMM is passed to PAMModuleDAL.GetPayroll without parsing or validation. Unlike most
        /// reads, this one skips PAMModuleLogic.
        /// </summary>
        public DataSet GetPayroll(string YYYYMM)
        {
            return ServiceInvoker.Invoke(this,
                  () => (PAMModuleDAL.GetPayroll(YYYYMM, SUserInfo)));
        }

        /// <summary>
        /// Narrows a period read to one staff member by staffid, with the same unparsed YYYYMM
        /// string.
        /// </summary>
        public DataSet GetPayrollInfo(string YYYYMM, int staffid)
        {
            return ServiceInvoker.Invoke(this,
                   () => (PAMModuleDAL.GetPayrollInfo(YYYYMM, staffid, SUserInfo)));
        }

        #endregion
        /// <summary>
        /// 获取行政稽核列表
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public ServiceResultEntity GetAdminEXA(AdminEXAEntity entity)
        {
            // The administrative-audit calls return ServiceResultEntity rather than a raw DataSet
            // or int.
            return ServiceInvoker.Invoke(this, () =>
                PAMModuleLogic.GetAdminEXA(entity, SUserInfo)
            );
        }
        /// <summary>
        /// 获取行政稽核
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ServiceResultEntity GetAdminEXAByID(int id)
        {
            // Only the id is passed on. Unlike the other administrative-audit calls, SUserInfo is
            // not given to PAMModuleLogic.GetAdminEXAByID.
            return ServiceInvoker.Invoke(this, () =>
                PAMModuleLogic.GetAdminEXAByID(id)
            );
        }
        /// <summary>
        /// 停用行政稽核
        /// </summary>
        /// <returns></returns>
        public ServiceResultEntity StopAdminEXAByID(int id, object opTimeStamp)
        {
            // opTimeStamp is typed object, so any value the client sends is forwarded with the id
            // and user info, and nothing here inspects it.
            return ServiceInvoker.Invoke(this, () =>
                PAMModuleLogic.StopAdminEXAByID(id, opTimeStamp, SUserInfo)
            );
        }
        /// <summary>
        /// 行政稽核审核
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="auditStatus"></param>
        /// <returns></returns>
        public ServiceResultEntity AuditAdminEXA(string ids, Basics.BaseResources.Constant.AuditStatus auditStatus)
        {
            // ids arrives as one string and is forwarded unsplit. AuditStatus is written fully
            // qualified even though the static using already brings Constant into scope.
            return ServiceInvoker.Invoke(this, () =>
                PAMModuleLogic.AuditAdminEXA(ids, auditStatus, SUserInfo)
            );
        }
        /// <summary>
        /// Adding takes an AdminEXAEntity, while EditAdminEXA takes a DataTable, so the two paths
        /// expect different shapes from the client.
        /// </summary>
        public ServiceResultEntity AddAdminEXA(AdminEXAEntity entity)
        {
            return ServiceInvoker.Invoke(this, () =>
                PAMModuleLogic.AddAdminEXA(entity, SUserInfo)
            );
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public ServiceResultEntity EditAdminEXA(DataTable dt)
        {
            return ServiceInvoker.Invoke(this, () =>
                PAMModuleLogic.EditAdminEXA(dt, SUserInfo)
            );
        }

        /// <summary>
        /// 工资表修改保存
        /// </summary>
        /// <param name="dataPayroll"></param>
        /// <returns></returns>
        public int SavePayrollChange(DataTable dataPayroll)
        {
            // The edited payroll table is written by PAMModuleDAL.SavePayrollChange with no
            // logic-layer step in between.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.SavePayrollChange(dataPayroll, SUserInfo)));
        }

        /// <summary>
        /// 工资表状态保存
        /// </summary>
        /// <param name="dataPayrollAuditStatus"></param>
        /// <returns></returns>
        public int SavePayrollAuditStatus(DataTable dataPayrollAuditStatus)
        {
            // Status changes travel in their own DataTable, separate from the edits sent to
            // SavePayrollChange.
            return
                ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.SavePayrollAuditStatus(dataPayrollAuditStatus, SUserInfo)));
        }

        /// <summary>
        /// 重算本月工资表（当员工修改行政稽核时调用此方法）
        /// </summary>
        /// <param name="YYYYMM"></param>
        /// <returns></returns>
        public int ChangePayPiecework(string YYYYMM)
        {
            // Nothing in this class calls this after EditAdminEXA or SavePayrollChange, so the
            // month is recalculated only when a client requests it. The YYYYMM string is forwarded
            // unparsed.
            return
               ServiceInvoker.Invoke(this,
                    () => (PAMModuleDAL.ChangePayPiecework(YYYYMM, SUserInfo)));
        }
    }
}
