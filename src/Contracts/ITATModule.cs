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
        [OperationContract]
        ServiceResultEntity AddDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 修改罚款单
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 审核罚款单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 终止罚款单
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 获得罚款单
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetDefectFine(DefectFineEntity dfEntity);

        /// <summary>
        /// 根据罚款单Id获取罚款单详细
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetDefectFineDetailById(int DefectId);

        /// <summary>
        /// 编辑罚款单详情(基础资料维护用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditDefectFineDetail(int DefectFineID, DataSet dsSourse);

        /// <summary>
        /// 查询基本工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetBasicSalary(BasicSalaryEntity basicSalaryEntity);

        /// <summary>
        /// 新增基础工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 修改基本工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 审核基本工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 终止基本工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopBasicSalary(BasicSalaryEntity dfEntity);

        /// <summary>
        /// 根据基本工资Id获取基本工资详细
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetBasicSalaryDetailById(int BasicSalaryID);

        /// <summary>
        /// 编辑基本工资详情(基础资料维护用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditBasicSalaryDetail(int BasicSalaryID, DataSet dsDetail);

        /// <summary>
        /// 获取生产考勤
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAttendance(AttendanceEntity attendanceEntity);

        /// <summary>
        /// 根据生产考勤Id获得生产考勤
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAttendanceEntityById(int AttendanceID);

        /// <summary>
        /// 新增生产考勤
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddAttendance(AttendanceEntity dfEntity, DataSet dsDetail);

        /// <summary>
        /// 修改生产考勤
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateAttendance(AttendanceEntity dfEntity, DataSet dsDetail);

        /// <summary>
        /// 终止生产考勤
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopAttendance(AttendanceEntity dfEntity);

        /// <summary>
        /// 审核生产考勤
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditAttendance(AttendanceEntity dfEntity);

        /// <summary>
        /// 获取生产考勤详情
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity);

        /// <summary>
        /// 根据生产考勤Id获取生产考勤罚款规则
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAttFinesRulesById(int AttendanceID, int JobsID);

        /// <summary>
        /// 编辑生产考勤详情(生产考勤详情用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity, DataSet dsDetail);

        /// <summary>
        /// 获取计件工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetWages(WagesEntity wagesEntity);

        /// <summary>
        /// 根据计件工资Id获取计件工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetWagesDetailById(int WagesId);

        /// <summary>
        /// 根据计件工资Id和工序类别Id获取计件工资货品明细
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetWagesGoodsDetail(int WagesId, int JobsId);

        /// <summary>
        /// 新建计件工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddWages(WagesEntity wagesEntity, DataSet dsDetail);

        /// <summary>
        /// 修改计件工资
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditWages(WagesEntity wagesEntity, DataSet dsDetail);

        /// <summary>
        /// 审核
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditWages(WagesEntity wagesEntity);

        /// <summary>
        /// 终止
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopWages(WagesEntity wagesEntity);

        /// <summary>
        /// 编辑工序类别子表
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditWagesDetail(int WagesID, DataSet dsDetail);

        /// <summary>
        /// 编辑计件工资货品子表
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditWagesGoodsDetail(int WagesID, int JobsID, DataSet dsDetail);

        /// <summary>
        /// 保存品质奖罚单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddQuality(QualityEntity dfEntity);

        /// <summary>
        /// 修改品质奖罚单
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateQuality(QualityEntity dfEntity);

        /// <summary>
        /// 审核品质奖罚单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditQuality(QualityEntity dfEntity);

        /// <summary>
        /// 终止品质奖罚单
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopQuality(QualityEntity dfEntity);

        /// <summary>
        /// 获得品质奖罚单
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetQuality(QualityEntity quality);

        /// <summary>
        /// 根据品质奖罚单Id获取品质奖罚单详细
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetQualityDetailById(int qualityID);

        /// <summary>
        /// 编辑品质奖罚单详情(基础资料维护用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditQualityDetail(int QualityID, DataSet dsSourse);

        /// <summary>
        /// 保存工序奖惩单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 修改工序奖惩单
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 审核工序奖惩单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 终止工序奖惩单
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopProgress(ProgressEntity dfEntity);

        /// <summary>
        /// 获得工序奖惩单
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetProgress(ProgressEntity progres);

        /// <summary>
        /// 根据工序奖惩单Id获取工序奖惩单
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetProgressDetailById(int progresID);

        /// <summary>
        /// 编辑工序奖惩单子表(基础资料维护用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditProgressDetail(int ProgressID, DataSet dsSourse);

        /// <summary>
        /// 保存行政管理单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 修改行政管理单
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 审核行政管理单
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 终止行政管理单
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopAdministration(AdministrationEntity dfEntity);

        /// <summary>
        /// 获得行政管理单
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAdministration(AdministrationEntity administration);

        /// <summary>
        /// 根据行政管理单Id获取行政管理单详细
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetAdminDetailEntityById(int administrationID);

        /// <summary>
        /// 编辑行政管理单详情(基础资料维护用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditAdminDetail(int AdministrationID, DataSet dsSourse);

        /// <summary>
        /// 查询经理奖金
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetManagerSalary(ManagerSalaryEntity msEntity);

        /// <summary>
        /// 根据经理奖金Id获取经理奖金子表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetManagersById(int ManagerSalaryID);

        /// <summary>
        /// 根据管理人Id获取组成员
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetMembers(int ManagersID);

        /// <summary>
        /// 新建经理奖金
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail);

        /// <summary>
        /// 修改经理奖金
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail);

        /// <summary>
        /// 审核经理奖金
        /// </summary>
        [OperationContract]
        ServiceResultEntity AuditManagerSalary(ManagerSalaryEntity msEntity);

        /// <summary>
        /// 终止经理奖金
        /// </summary>
        [OperationContract]
        ServiceResultEntity StopManagerSalary(ManagerSalaryEntity msEntity);

        /// <summary>
        /// 编辑经理奖金管理人子表
        /// </summary>
        [OperationContract]
        ServiceResultEntity EditMembers(int ManagerSalaryID,int ManagersID,DataSet dsDetail);

        /// <summary>
        /// 根据工资日期获取可用的策略
        /// </summary>
        [OperationContract]
        DataSet GetAllUseStrategy(DateTime SalaryTimeS);
    }
}
