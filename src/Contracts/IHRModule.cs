/*
 * Declares the WCF service contract of the HR module. Every method carries OperationContract, so
 * each is an operation of whatever service class implements the interface. Most lookups return a
 * DataSet and most saves return HRResultEntity, while AddSalarySettlement, EditSalarySettlement
 * and AuditSalarySettlement return an int. Six ApprovalInfo operations share one shape: a user id,
 * a timestamp, a StaffRecordEntity, a bool state and a memo. The static import of WCFConstant lets
 * FormMode appear unqualified. Names stay distinct because a WCF contract can't hold two
 * operations of one name unless OperationContract sets Name.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.HRModule;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using static Brisalin.IBOSS.PRD.WCF.DataModels.WCFConstant;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// 人事模块
    /// </summary>
    [ServiceContract]
    public interface IHRModule
    {
        /// <summary>
        /// Needs no parameters and returns only a string, so it can be called without building any
        /// of the DataModels entities the other operations take.
        /// </summary>
        [OperationContract]
        string GetData();

        /// <summary>
        /// 查找员工主页数据
        /// </summary>
        [OperationContract]
        DataSet SearchHrStaff(SearchStaffEntity pSearchStaff);

        /// <summary>
        /// 查找用户编码是否存在
        /// </summary>
        [OperationContract]
        DataSet IsExistsStaffCode(string staffCode);

        /// <summary>
        /// 获取员工信息
        /// </summary>
        [OperationContract]
        DataSet GetRowData(int staffid);

        /// <summary>
        /// 根据条件查找HR员工资料
        /// </summary>
        [OperationContract]
        DataSet SearchHrStaffAndRecord(SearchStaffEntity staffEntity);

        /// <summary>
        /// 根据条件查找HR转正离职审批资料
        /// </summary>
        [OperationContract]
        DataSet SearchHrStaffApprove(SearchStaffEntity staffEntity);

        /// <summary>
        /// 根据员工获取照片
        /// </summary>
        [OperationContract]
        DataSet GetImageByStaffId(int staffid);

        /// <summary>
        /// 获取异动信息
        /// </summary>
        [OperationContract]
        DataSet GetStaffRecorsRowData(int staffrecordid);

        /// <summary>
        /// 根据系统用户获取员工资料
        /// </summary>
        [OperationContract]
        DataSet SearchHrStaffInfo(int userId);

        /// <summary>
        /// 查找员工基本信息
        /// </summary>
        [OperationContract]
        DataSet SearchStaffInfo(SearchStaffEntity searchStaffEntity);

        /// <summary>
        /// 查找员工考勤记录
        /// </summary>
        [OperationContract]
        DataSet SearcStaffAttendance(Brisalin.IBOSS.PRD.WCF.DataModels.SearchAttendanceEntity searchAttendanceEntity);

        /// <summary>
        /// 成本调整时查找员工考勤记录
        /// </summary>
        [OperationContract]
        DataSet SearcStaffAttendanceForEdit(Brisalin.IBOSS.PRD.WCF.DataModels.SearchAttendanceEntity searchAttendanceEntity);

        /// <summary>
        /// 导入考勤EXCEL超前加载部分考勤信息
        /// </summary>
        [OperationContract]
        DataSet GetStaffAttendanceInfoForExcel(DataTable pStaff);

        /// <summary>
        /// 查找员工行政记录
        /// </summary>
        [OperationContract]
        DataSet SearcStaffAdminRAPInfo(Brisalin.IBOSS.PRD.WCF.DataModels.SearchAdminRAPEntity searchAdminRAPEntity);

        /// <summary>
        /// 查找员工每日餐记录
        /// </summary>
        [OperationContract]
        DataSet SearcStaffDailyMealInfo(Brisalin.IBOSS.PRD.WCF.DataModels.SearchDailyMealEntity searchDailyMealEntity);

        /// <summary>
        /// 为成本核算查找员工每日餐记录
        /// </summary>
        [OperationContract]
        DataSet SearcStaffDailyMealInfoForEdit(Brisalin.IBOSS.PRD.WCF.DataModels.SearchDailyMealEntity searchDailyMealEntity);

        /// <summary>
        /// 获得导入的员工用餐情况
        /// </summary>
        [OperationContract]
        DataSet GetStaffDailyMealInfoForExcel(DataTable pStaff, FormMode pStatus);

        /// <summary>
        /// 查找员工上下级
        /// </summary>
        [OperationContract]
        DataSet SearchManagersOrMembers(SearchStaffEntity searchStaffEntity);

        /// <summary>
        /// 新增员工信息
        /// </summary>
        [OperationContract]
        HRResultEntity AddStaffInfo(StaffEntity requestEntity, List<StaffPhotoEntity> staffPhoto);

        /// <summary>
        /// 导入员工信息
        /// </summary>
        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity ImportStaffInfo(DataTable staffInfo);

        /// <summary>
        /// 编辑员工信息
        /// </summary>
        [OperationContract]
        HRResultEntity EditStaffInfo(StaffEntity requestEntity, List<StaffPhotoEntity> staffPhoto);

        /// <summary>
        /// 设置员工的账号状态
        /// </summary>
        [OperationContract]
        HRResultEntity SetValueFlag(int staffid);

        /// <summary>
        /// 添加新的异动
        /// </summary>
        [OperationContract]
        HRResultEntity AddStaffRecord(StaffRecordEntity staffrecord);

        /// <summary>
        /// 编辑异动
        /// </summary>
        [OperationContract]
        HRResultEntity EditStaffRecord(StaffRecordEntity staffrecord);

        /// <summary>
        /// 保存岗位调动
        /// </summary>
        [OperationContract]
        HRResultEntity SaveTargetJobInfo(StaffRecordEntity staffRecordEntity, FormMode editStatus);

        /// <summary>
        /// 岗位调动审批保存
        /// </summary>
        [OperationContract]
        HRResultEntity SaveHRStaffJobsApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo);

        /// <summary>
        /// 保存岗位调动
        /// </summary>
        [OperationContract]
        HRResultEntity SaveTargetPostInfo(StaffRecordEntity staffRecordEntity, FormMode editStatus);

        /// <summary>
        /// 岗位调动审批保存
        /// </summary>
        [OperationContract]
        HRResultEntity SaveHRStaffPostApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo);

        /// <summary>
        /// 保存部门调动
        /// </summary>
        [OperationContract]
        HRResultEntity SaveTargetOrganizationInfo(StaffRecordEntity staffRecordEntity, FormMode editStatus);

        /// <summary>
        /// 部门调动审批保存
        /// </summary>
        [OperationContract]
        HRResultEntity SaveHRStaffOrganizationApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo);

        /// <summary>
        /// 保存调动离职
        /// </summary>
        [OperationContract]
        HRResultEntity SaveStaffRecordDimission(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, FormMode pStatus);

        /// <summary>
        /// HR离职审核
        /// </summary>
        [OperationContract]
        HRResultEntity SaveHRDimissionApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo);

        /// <summary>
        /// 设置异动是否审核完成
        /// </summary>
        [OperationContract]
        HRResultEntity SetStaffRecordValueFlag(int staffrecordid);

        /// <summary>
        /// HR员工变动审批保存
        /// </summary>
        [OperationContract]
        HRResultEntity SaveHRStaffRecordApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo);

        /// <summary>
        /// HR试用期员工转正审批保存
        /// </summary>
        [OperationContract]
        HRResultEntity SaveHrStaffPositiveApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo);

        /// <summary>
        /// 保存考勤信息
        /// </summary>
        [OperationContract]
        HRResultEntity SaveStaffAttendanceInfo(DataTable pStaffAttendance);

        /// <summary>
        /// 保存行政信息
        /// </summary>
        [OperationContract]
        HRResultEntity SaveStaffAdminRAPInfo(HRAdminRAPEntity pAdminRAPEntity, FormMode pStatus);

        /// <summary>
        /// 行政审批保存
        /// </summary>
        [OperationContract]
        HRResultEntity SaveStaffAdminRAPApprovalInfo(HRAdminRAPEntity pAdminRAPEntity, bool pState);

        /// <summary>
        /// 设置行政的是否审核完成
        /// </summary>
        [OperationContract]
        HRResultEntity SetStaffAdminRAPValueFlag(int pRAPID);

        /// <summary>
        /// 保存每日餐信息
        /// </summary>
        [OperationContract]
        HRResultEntity SaveStaffDailyMealInfo(DataTable pStaff, FormMode pStatus);

        /// <summary>
        /// Filters arrive in a GetSalaryEntity, the same type that GetSettlementMain,
        /// AddSalarySettlement and EditSalarySettlement take, so one entity instance can serve all
        /// these calls.
        /// </summary>
        [OperationContract]
        DataSet GetSalaryData(GetSalaryEntity gsEntity);

        [OperationContract]
        DataSet GetSettlementMain(GetSalaryEntity gsEntity);

        /// <summary>
        /// Unlike the other settlement operations, this one identifies its data by a single int
        /// instead of a GetSalaryEntity.
        /// </summary>
        [OperationContract]
        DataSet GetSettlementDetail(int MainId);

        /// <summary>
        /// Two whole DataSets travel in one message, each serialized with its schema. The message
        /// grows with every row and must fit within the binding's configured maximum received
        /// message size.
        /// </summary>
        [OperationContract]
        int AddSalarySettlement(GetSalaryEntity salaryEntity, DataSet dsStaffSalary, DataSet dsBase);

        /// <summary>
        /// Both parameters are int, so the compiler can't catch them being passed in the wrong
        /// order.
        /// </summary>
        [OperationContract]
        DataSet GetStaffSalaryDetail(int StaffSalaryID, int StaffID);

        /// <summary>
        /// Takes a DataTable, where AddSalarySettlement takes DataSets. A DataTable sent through
        /// WCF must have a TableName, since an unnamed DataTable can't be serialized.
        /// </summary>
        [OperationContract]
        int EditSalarySettlement(GetSalaryEntity salaryEntity, DataTable dtStaffSalary);

        /// <summary>
        /// The table is the only input. Unlike AuditAdminEXA in the PAM contract, no AuditStatus is
        /// passed, so any approval choice can only come from the table's rows.
        /// </summary>
        [OperationContract]
        int AuditSalarySettlement(DataTable dtStaffSalary);
    }
}
