using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// TATModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ITATModule
    {
        /// <summary>
        /// 新增罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 修改罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity UpdateDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 审核罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 终止罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 获得罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 根据罚款单Id获取罚款单详细
        /// </summary>
        /// <param name="DefectId">罚款单Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetDefectFineDetailById(int DefectId);

        /// <summary>
        /// 编辑罚款单详情(基础资料维护用)
        /// </summary>
        /// <param name="DefectFineID">罚款单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditDefectFineDetail(int DefectFineID, DataSet dsSourse);

        /// <summary>
        /// 查询基本工资
        /// </summary>
        /// <param name="basicSalaryEntity">基本工资查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetBasicSalary(BasicSalaryEntity basicSalaryEntity);

        /// <summary>
        /// 新增基础工资
        /// </summary>
        /// <param name="dfEntity">基础工资</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 修改基本工资
        /// </summary>
        /// <param name="dfEntity">基本工资</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity UpdateBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 审核基本工资
        /// </summary>
        /// <param name="dfEntity">基本工资</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 终止基本工资
        /// </summary>
        /// <param name="dfEntity">基本工资</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 根据基本工资Id获取基本工资详细
        /// </summary>
        /// <param name="BasicSalaryID">基本工资Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetBasicSalaryDetailById(int BasicSalaryID);

        /// <summary>
        /// 编辑基本工资详情(基础资料维护用)
        /// </summary>
        /// <param name="BasicSalaryID">基本工资Id</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditBasicSalaryDetail(int BasicSalaryID, DataSet dsDetail);

        /// <summary>
        /// 获取生产考勤
        /// </summary>
        /// <param name="attendanceEntity">生产考勤查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetAttendance(AttendanceEntity attendanceEntity);

        /// <summary>
        /// 根据生产考勤Id获得生产考勤
        /// </summary>
        /// <param name="AttendanceID">生产考勤Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetAttendanceEntityById(int AttendanceID);

        /// <summary>
        /// 新增生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddAttendance(AttendanceEntity dfEntity, DataSet dsDetail);

        /// <summary>
        /// 修改生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity UpdateAttendance(AttendanceEntity dfEntity, DataSet dsDetail);

        /// <summary>
        /// 终止生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopAttendance(AttendanceEntity dfEntity);

        /// <summary>
        /// 审核生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditAttendance(AttendanceEntity dfEntity);

        /// <summary>
        /// 获取生产考勤详情
        /// </summary>
        /// <param name="attendanceDetailEntity">生产考勤详情查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity);

        /// <summary>
        /// 根据生产考勤Id获取生产考勤罚款规则
        /// </summary>
        /// <param name="AttendanceID">生产考勤Id</param>
        /// <param name="JobsID">工种Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetAttFinesRulesById(int AttendanceID, int JobsID);

        /// <summary>
        /// 编辑生产考勤详情(生产考勤详情用)
        /// </summary>
        /// <param name="attendanceDetailEntity">生产考勤详情</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity, DataSet dsDetail);

        /// <summary>
        /// 获取计件工资
        /// </summary>
        /// <param name="wagesEntity">计件工资查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetWages(WagesEntity wagesEntity);

        /// <summary>
        /// 根据计件工资Id获取计件工资
        /// </summary>
        /// <param name="WagesId">计件工资Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetWagesDetailById(int WagesId);

        /// <summary>
        /// 根据计件工资Id和工序类别Id获取计件工资货品明细
        /// </summary>
        /// <param name="WagesId">计件工资Id</param>
        /// <param name="JobsId">工序类别Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetWagesGoodsDetail(int WagesId, int JobsId);

        /// <summary>
        /// 新建计件工资
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddWages(WagesEntity wagesEntity, DataSet dsDetail);

        /// <summary>
        /// 修改计件工资
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditWages(WagesEntity wagesEntity, DataSet dsDetail);

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditWages(WagesEntity wagesEntity);

        /// <summary>
        /// 终止
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopWages(WagesEntity wagesEntity);

        /// <summary>
        /// 编辑工序类别子表
        /// </summary>
        /// <param name="WagesID">计件工资Id</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditWagesDetail(int WagesID, DataSet dsDetail);

        /// <summary>
        /// 编辑计件工资货品子表
        /// </summary>
        /// <param name="WagesID">计件工资Id</param>
        /// <param name="JobsID">工序类别Id</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditWagesGoodsDetail(int WagesID, int JobsID, DataSet dsDetail);

        /// <summary>
        /// 保存品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddQuality(QualityEntity dfEntity);

        /// <summary>
        /// 修改品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity UpdateQuality(QualityEntity dfEntity);

        /// <summary>
        /// 审核品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditQuality(QualityEntity dfEntity);

        /// <summary>
        /// 终止品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopQuality(QualityEntity dfEntity);

        /// <summary>
        /// 获得品质奖罚单
        /// </summary>
        /// <param name="quality">品质奖罚单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetQuality(QualityEntity quality);

        /// <summary>
        /// 根据品质奖罚单Id获取品质奖罚单详细
        /// </summary>
        /// <param name="qualityID">品质奖罚单Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetQualityDetailById(int qualityID);

        /// <summary>
        /// 编辑品质奖罚单详情(基础资料维护用)
        /// </summary>
        /// <param name="QualityID">品质奖罚单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditQualityDetail(int QualityID, DataSet dsSourse);

        /// <summary>
        /// 保存工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 修改工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity UpdateProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 审核工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 终止工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 获得工序奖惩单
        /// </summary>
        /// <param name="progres">工序奖惩单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetProgress(ProgressEntity progres);

        /// <summary>
        /// 根据工序奖惩单Id获取工序奖惩单
        /// </summary>
        /// <param name="progresID">工序奖惩单Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetProgressDetailById(int progresID);

        /// <summary>
        /// 编辑工序奖惩单子表(基础资料维护用)
        /// </summary>
        /// <param name="ProgressID">工序奖惩单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditProgressDetail(int ProgressID, DataSet dsSourse);

        /// <summary>
        /// 保存行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 修改行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity UpdateAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 审核行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 终止行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 获得行政管理单
        /// </summary>
        /// <param name="administration">行政管理单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetAdministration(AdministrationEntity administration);

        /// <summary>
        /// 根据行政管理单Id获取行政管理单详细
        /// </summary>
        /// <param name="administrationID">行政管理单Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetAdminDetailEntityById(int administrationID);

        /// <summary>
        /// 编辑行政管理单详情(基础资料维护用)
        /// </summary>
        /// <param name="AdministrationID">行政管理单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditAdminDetail(int AdministrationID, DataSet dsSourse);

        /// <summary>
        /// 查询经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetManagerSalary(ManagerSalaryEntity msEntity);

        /// <summary>
        /// 根据经理奖金Id获取经理奖金子表
        /// </summary>
        /// <param name="ManagerSalaryID">经理奖金Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetManagersById(int ManagerSalaryID);

        /// <summary>
        /// 根据管理人Id获取组成员
        /// </summary>
        /// <param name="ManagersID">管理人Id</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity GetMembers(int ManagersID);

        /// <summary>
        /// 新建经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AddManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail);

        /// <summary>
        /// 修改经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail);

        /// <summary>
        /// 审核经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity AuditManagerSalary(ManagerSalaryEntity msEntity);

        /// <summary>
        /// 终止经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity StopManagerSalary(ManagerSalaryEntity msEntity);

        /// <summary>
        /// 编辑经理奖金管理人子表
        /// </summary>
        /// <param name="ManagerSalaryID">经理奖金Id</param>
        /// <param name="ManagersID">管理人</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        [OperationContract]
        ServiceResultEntity EditMembers(int ManagerSalaryID,int ManagersID,DataSet dsDetail);

        /// <summary>
        /// 根据工资日期获取可用的策略
        /// </summary>
        /// <param name="SalaryTimeS">工资日期</param>
        /// <returns>策略的DataSet</returns>
        [OperationContract]
        DataSet GetAllUseStrategy(DateTime SalaryTimeS);
    }
}
