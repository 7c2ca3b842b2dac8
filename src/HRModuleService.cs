/*
 * Exposes the HR module as a WCF service in which every operation wraps exactly one call in
 * ServiceInvoker.Invoke, passing the service instance and a lambda. Queries go to HRModuleLogic
 * and return a DataSet. Saves, approvals, imports and flag changes go to HRModuleDAL and return
 * HRResultEntity, ServiceResultEntity or int. Most calls also pass SUserInfo, so the lower layer
 * gets the caller's context next to the request arguments. Instancing is per call, so no instance
 * state survives between requests, and nothing in this class needs one operation to run before
 * another.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;

using Brisalin.IBOSS.PRD.WCF.DataModels.HRModule;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using static Brisalin.IBOSS.PRD.WCF.DataModels.WCFConstant;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.Service.HRModuleLogic;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 人事模块服务
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "HRModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class HRModuleService : ServicesBase, IHRModule
    {
        #region 构造器
        /// <summary>
        /// WCF's default instance provider needs a public parameterless constructor to create one
        /// instance per call. The base class constructor runs implicitly before this empty body.
        /// </summary>
        public HRModuleService()
        {
        }

        /// <summary>
        /// Touches neither HRModuleLogic nor HRModuleDAL and skips ServiceInvoker, so a successful
        /// reply only shows that the endpoint is reachable.
        /// </summary>
        public string GetData()
        {
            // The fixed reply string is returned unchanged on every call.
            return "测试通过";
        }
        #endregion

        #region 查找员工主页数据
        /// <summary>
        /// 查找员工主页数据
        /// </summary>
        /// <param name="pSearchStaff"></param>
        /// <returns></returns>
        public DataSet SearchHrStaff(SearchStaffEntity pSearchStaff)
        {
            // The lambda captures pSearchStaff and this, so SUserInfo is read when ServiceInvoker
            // runs the delegate, not when the lambda is created.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearchHrStaff(pSearchStaff, SUserInfo));
        }
        #endregion

        #region 查找用户编码是否存在
        /// <summary>
        /// 查找用户编码是否存在
        /// </summary>
        /// <param name="staffCode"></param>
        /// <returns></returns>
        public DataSet IsExistsStaffCode(string staffCode)
        {
            // The result is a DataSet rather than a bool, so callers must decide whether the code
            // exists from what the returned tables contain.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.IsExistsStaffCode(staffCode, SUserInfo));
        }
        #endregion

        #region 获取员工信息
        /// <summary>
        /// 获取员工信息
        /// </summary>
        /// <param name="staffid"></param>
        /// <returns></returns>
        public DataSet GetRowData(int staffid)
        {
            // Only the staff id is forwarded and no SUserInfo, so this lookup gets no caller
            // context from this layer.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetRowData(staffid));
        }
        #endregion

        #region 根据条件查找HR员工资料
        /// <summary>
        /// 根据条件查找HR员工资料
        /// </summary>
        /// <param name="staffEntity">搜索对象</param>
        /// <returns></returns>
        public DataSet SearchHrStaffAndRecord(SearchStaffEntity staffEntity)
        {
            // Uses the same SearchStaffEntity type as SearchHrStaff but calls a separate logic
            // method, so one filter object can drive either query.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearchHrStaffAndRecord(staffEntity, SUserInfo));
        }
        #endregion

        #region 根据条件查找HR转正离职审批资料
        /// <summary>
        /// 根据条件查找HR转正离职审批资料
        /// </summary>
        /// <param name="staffEntity">搜索对象</param>
        /// <returns></returns>
        public DataSet SearchHrStaffApprove(SearchStaffEntity staffEntity)
        {
            // Shares the search entity shape with the other staff searches. The approval-specific
            // query lives entirely in HRModuleLogic.SearchHrStaffApprove.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearchHrStaffApprove(staffEntity, SUserInfo));
        }
        #endregion

        #region 根据员工获取照片
        /// <summary>
        /// 根据员工获取照片
        /// </summary>
        /// <param name="staffid">员工ID</param>
        /// <returns></returns>
        public DataSet GetImageByStaffId(int staffid)
        {
            // Here SUserInfo comes first and staffid second, the reverse of most calls in this
            // class, so keep that order if the signature changes.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetImageByStaffId(SUserInfo, staffid));
        }
        #endregion

        #region 获取异动信息
        /// <summary>
        /// 获取异动信息
        /// </summary>
        /// <param name="staffrecordid"></param>
        /// <returns></returns>
        public DataSet GetStaffRecorsRowData(int staffrecordid)
        {
            // Like GetRowData, only the record id is forwarded, with no SUserInfo.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetStaffRecorsRowData(staffrecordid));
        }
        #endregion

        #region 根据系统用户获取员工资料
        /// <summary>
        /// 根据系统用户获取员工资料
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public DataSet SearchHrStaffInfo(int userId)
        {
            // The userId to look up is a separate argument from SUserInfo, so the queried user and
            // the calling user are passed independently.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearchHrStaffInfo(userId, SUserInfo));
        }

        #endregion

        #region 查找员工基本信息
        /// <summary>
        /// 查找员工基本信息
        /// </summary>
        /// <param name="searchStaffEntity"></param>
        /// <returns></returns>
        public DataSet SearchStaffInfo(SearchStaffEntity searchStaffEntity)
        {
            // Also takes a SearchStaffEntity, which gives four operations here that accept the
            // same filter type but go to different logic methods.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearchStaffInfo(searchStaffEntity, SUserInfo));
        }

        #endregion

        #region 查找员工考勤记录
        /// <summary>
        /// 查找员工考勤记录
        /// </summary>
        /// <param name="searchAttendanceEntity"></param>
        /// <returns></returns>
        public DataSet SearcStaffAttendance(Brisalin.IBOSS.PRD.WCF.DataModels.SearchAttendanceEntity searchAttendanceEntity)
        {
            // The fully qualified type picks the DataModels namespace over DataModels.HRModule,
            // since both are imported by using directives.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearcStaffAttendance(searchAttendanceEntity, SUserInfo));
        }
        #endregion

        #region 成本调整时查找员工考勤记录
        /// <summary>
        /// 成本调整时查找员工考勤记录
        /// </summary>
        /// <param name="searchAttendanceEntity"></param>
        /// <returns></returns>
        public DataSet SearcStaffAttendanceForEdit(Brisalin.IBOSS.PRD.WCF.DataModels.SearchAttendanceEntity searchAttendanceEntity)
        {
            // Takes the same attendance filter as SearcStaffAttendance but goes to a separate
            // ForEdit logic method, so the two queries can return different shapes.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearcStaffAttendanceForEdit(searchAttendanceEntity, SUserInfo));
        }
        #endregion

        #region 导入考勤EXCEL超前加载部分考勤信息
        /// <summary>
        /// 导入考勤EXCEL超前加载部分考勤信息
        /// </summary>
        /// <param name="pStaff"></param>
        /// <returns></returns>
        public DataSet GetStaffAttendanceInfoForExcel(DataTable pStaff)
        {
            // The whole DataTable is forwarded as is. Any row checks or column mapping for the
            // spreadsheet data happen in HRModuleLogic.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetStaffAttendanceInfoForExcel(pStaff, SUserInfo));
        }
        #endregion

        #region 查找员工行政记录
        /// <summary>
        /// 查找员工行政记录
        /// </summary>
        /// <param name="searchAdminRAPEntity"></param>
        /// <returns></returns>
        public DataSet SearcStaffAdminRAPInfo(Brisalin.IBOSS.PRD.WCF.DataModels.SearchAdminRAPEntity searchAdminRAPEntity)
        {
            // The search entity type is fully qualified here for the same reason as in the
            // attendance searches.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearcStaffAdminRAPInfo(searchAdminRAPEntity, SUserInfo));
        }
        #endregion

        #region 查找员工每日餐记录
        /// <summary>
        /// 查找员工每日餐记录
        /// </summary>
        /// <param name="searchDailyMealEntity"></param>
        /// <returns></returns>
        public DataSet SearcStaffDailyMealInfo(Brisalin.IBOSS.PRD.WCF.DataModels.SearchDailyMealEntity searchDailyMealEntity)
        {
            // Plain meal lookup. The cost-accounting variant below goes to a different logic
            // method.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearcStaffDailyMealInfo(searchDailyMealEntity, SUserInfo));
        }

        #endregion

        #region 为成本核算查找员工每日餐记录
        /// <summary>
        /// 为成本核算查找员工每日餐记录
        /// </summary>
        /// <param name="searchDailyMealEntity"></param>
        /// <returns></returns>
        public DataSet SearcStaffDailyMealInfoForEdit(Brisalin.IBOSS.PRD.WCF.DataModels.SearchDailyMealEntity searchDailyMealEntity)
        {
            // Same input type as SearcStaffDailyMealInfo, routed to the ForEdit logic method.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearcStaffDailyMealInfoForEdit(searchDailyMealEntity, SUserInfo));
        }
        #endregion

        #region 获得导入的员工用餐情况
        /// <summary>
        /// 获得导入的员工用餐情况
        /// </summary>
        /// <param name="pStaff"></param>
        /// <returns></returns>
        public DataSet GetStaffDailyMealInfoForExcel(DataTable pStaff, FormMode pStatus)
        {
            // pStatus sits between the table and SUserInfo, the same order SaveStaffDailyMealInfo
            // uses for its DAL call.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetStaffDailyMealInfoForExcel(pStaff, pStatus, SUserInfo));
        }
        #endregion

        #region 查找员工上下级
        /// <summary>
        /// 查找员工上下级
        /// </summary>
        /// <param name="searchStaffEntity"></param>
        /// <returns></returns>
        public DataSet SearchManagersOrMembers(SearchStaffEntity searchStaffEntity)
        {
            // Whether superiors or subordinates come back is decided inside HRModuleLogic from the
            // search entity. This layer adds only SUserInfo.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.SearchManagersOrMembers(searchStaffEntity, SUserInfo));
        }
        #endregion

        #region 新增员工信息
        /// <summary>
        /// 新增员工信息
        /// </summary>
        /// <param name="requestEntity"></param>
        /// <param name="staffPhoto"></param>
        /// <returns></returns>
        public HRResultEntity AddStaffInfo(StaffEntity requestEntity, List<StaffPhotoEntity> staffPhoto)
        {
            // Goes straight to HRModuleDAL with no HRModuleLogic step. SUserInfo is passed second
            // and the photo list last.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.AddStaffInfo(requestEntity, SUserInfo, staffPhoto));
        }

        #endregion

        #region 导入员工信息
        /// <summary>
        /// 导入员工信息
        /// </summary>
        /// <param name="staffInfo"></param>
        /// <returns></returns>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity ImportStaffInfo(DataTable staffInfo)
        {
            // Returns ServiceResultEntity rather than HRResultEntity, so callers of the import
            // read a different result type from the other write operations.
            return ServiceInvoker.Invoke<Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity>(this, () => HRModuleDAL.ImportStaffInfo(staffInfo, SUserInfo));
        }

        #endregion

        #region 编辑员工信息
        /// <summary>
        /// 编辑员工信息
        /// </summary>
        /// <param name="requestEntity"></param>
        /// <param name="staffPhoto"></param>
        /// <returns></returns>
        public HRResultEntity EditStaffInfo(StaffEntity requestEntity, List<StaffPhotoEntity> staffPhoto)
        {
            // Same argument order as AddStaffInfo (entity, SUserInfo, photos), so edit and add can
            // be changed together.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.EditStaffInfo(requestEntity, SUserInfo, staffPhoto));
        }
        #endregion

        #region 设置员工的账号状态
        /// <summary>
        /// 设置员工的账号状态
        /// </summary>
        /// <param name="staffid"></param>
        /// <returns></returns>
        public HRResultEntity SetValueFlag(int staffid)
        {
            // Only the staff id is passed. Which state the flag ends in is decided by
            // HRModuleDAL.SetValueFlag.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SetValueFlag(staffid, SUserInfo));
        }

        #endregion

        #region 添加新的异动
        /// <summary>
        /// 添加新的异动
        /// </summary>
        /// <param name="staffrecord"></param>
        /// <returns></returns>
        public HRResultEntity AddStaffRecord(StaffRecordEntity staffrecord)
        {
            // The whole record entity goes to the DAL with SUserInfo appended.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.AddStaffRecord(staffrecord, SUserInfo));
        }
        #endregion

        #region 编辑异动
        /// <summary>
        /// 编辑异动
        /// </summary>
        /// <param name="staffrecord"></param>
        /// <returns></returns>
        public HRResultEntity EditStaffRecord(StaffRecordEntity staffrecord)
        {
            // Takes the same argument pair as AddStaffRecord. Only the DAL method differs.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.EditStaffRecord(staffrecord, SUserInfo));
        }

        #endregion

        #region 保存岗位调动
        /// <summary>
        /// 保存岗位调动
        /// </summary>
        /// <param name="staffRecordEntity"></param>
        /// <returns></returns>
        public HRResultEntity SaveTargetJobInfo(StaffRecordEntity staffRecordEntity, FormMode editStatus)
        {
            // editStatus is forwarded after SUserInfo. How each FormMode value is handled is up to
            // HRModuleDAL.SaveTargetJobInfo.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveTargetJobInfo(staffRecordEntity, SUserInfo, editStatus));
        }
        #endregion

        #region 岗位调动审批保存
        /// <summary>
        /// 岗位调动审批保存
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pState"></param>
        /// <param name="pMemo"></param>
        /// <returns></returns>
        public HRResultEntity SaveHRStaffJobsApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo)
        {
            // Follows the pattern shared by every approval save here: user id, operation
            // timestamp, record, bool state and memo, with SUserInfo appended last.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveHRStaffJobsApprovalInfo(pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, SUserInfo));
        }
        #endregion

        #region 保存岗位调动
        /// <summary>
        /// 保存岗位调动
        /// </summary>
        /// <param name="staffRecordEntity"></param>
        /// <returns></returns>
        public HRResultEntity SaveTargetPostInfo(StaffRecordEntity staffRecordEntity, FormMode editStatus)
        {
            // Its summary matches SaveTargetJobInfo, but it calls HRModuleDAL.SaveTargetPostInfo,
            // so the two operations persist through separate DAL methods.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveTargetPostInfo(staffRecordEntity, SUserInfo, editStatus));
        }

        #endregion

        #region 岗位调动审批保存
        /// <summary>
        /// 岗位调动审批保存
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pState"></param>
        /// <param name="pMemo"></param>
        /// <returns></returns>
        public HRResultEntity SaveHRStaffPostApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo)
        {
            // Pairs with SaveTargetPostInfo in the same way SaveHRStaffJobsApprovalInfo pairs with
            // SaveTargetJobInfo.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveHRStaffPostApprovalInfo(pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, SUserInfo));
        }
        #endregion

        #region 保存部门调动
        /// <summary>
        /// 保存部门调动
        /// </summary>
        /// <param name="staffRecordEntity"></param>
        /// <returns></returns>
        public HRResultEntity SaveTargetOrganizationInfo(StaffRecordEntity staffRecordEntity, FormMode editStatus)
        {
            // Same argument order as the job and post saves: record, SUserInfo, then editStatus.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveTargetOrganizationInfo(staffRecordEntity, SUserInfo, editStatus));
        }
        #endregion

        #region 部门调动审批保存
        /// <summary>
        /// 部门调动审批保存
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pState"></param>
        /// <param name="pMemo"></param>
        /// <returns></returns>
        public HRResultEntity SaveHRStaffOrganizationApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo)
        {
            // Approval counterpart of SaveTargetOrganizationInfo. It uses the shared five-argument
            // approval shape plus SUserInfo.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveHRStaffOrganizationApprovalInfo(pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, SUserInfo));
        }
        #endregion

        #region 保存调动离职
        /// <summary>
        /// 保存调动离职
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pStatus"></param>
        /// <returns></returns>
        public HRResultEntity SaveStaffRecordDimission(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, FormMode pStatus)
        {
            // Unlike the approval saves, this passes SUserInfo before pStatus rather than last,
            // and takes no bool state or memo.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveStaffRecordDimission(pUserId, pOPTimeStamp, pStaffRecord, SUserInfo, pStatus));
        }
        #endregion

        #region HR离职审核
        /// <summary>
        /// HR离职审核
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pState"></param>
        /// <param name="pMemo"></param>
        /// <returns></returns>
        public HRResultEntity SaveHRDimissionApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo)
        {
            // Uses the shared approval argument shape. pState and pMemo reach HRModuleDAL
            // unchanged.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveHRDimissionApprovalInfo(pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, SUserInfo));
        }
        #endregion

        #region 设置异动是否审核完成
        /// <summary>
        /// 设置异动是否审核完成
        /// </summary>
        /// <param name="staffrecordid"></param>
        /// <returns></returns>
        public HRResultEntity SetStaffRecordValueFlag(int staffrecordid)
        {
            // Takes only the record id. The completion state written is chosen inside the DAL.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SetStaffRecordValueFlag(staffrecordid, SUserInfo));
        }
        #endregion

        #region HR员工变动审批保存
        /// <summary>
        /// HR员工变动审批保存
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pState"></param>
        /// <param name="pMemo"></param>
        /// <returns></returns>
        public HRResultEntity SaveHRStaffRecordApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo)
        {
            // Generic record approval with the same argument list as the transfer-specific
            // approval saves.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveHRStaffRecordApprovalInfo(pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, SUserInfo));
        }
        #endregion

        #region HR试用期员工转正审批保存
        /// <summary>
        /// HR试用期员工转正审批保存
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pOPTimeStamp"></param>
        /// <param name="pStaffRecord"></param>
        /// <param name="pState"></param>
        /// <param name="pMemo"></param>
        /// <returns></returns>
        public HRResultEntity SaveHrStaffPositiveApprovalInfo(int pUserId, DateTime pOPTimeStamp, StaffRecordEntity pStaffRecord, bool pState, string pMemo)
        {
            // Same approval shape as the others here. Only the DAL target differs.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveHrStaffPositiveApprovalInfo(pUserId, pOPTimeStamp, pStaffRecord, pState, pMemo, SUserInfo));
        }
        #endregion

        #region 保存考勤信息
        /// <summary>
        /// 保存考勤信息
        /// </summary>
        /// <param name="pStaffAttendance"></param>
        /// <returns></returns>
        public HRResultEntity SaveStaffAttendanceInfo(DataTable pStaffAttendance)
        {
            // The attendance rows arrive as one DataTable and are forwarded whole with SUserInfo,
            // so any per-row handling happens in the DAL.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveStaffAttendanceInfo(pStaffAttendance, SUserInfo));
        }

        #endregion

        #region 保存行政信息
        /// <summary>
        /// 保存行政信息
        /// </summary>
        /// <param name="pAdminRAPEntity"></param>
        /// <returns></returns>
        public HRResultEntity SaveStaffAdminRAPInfo(HRAdminRAPEntity pAdminRAPEntity, FormMode pStatus)
        {
            // Here pStatus follows SUserInfo, the same order the transfer saves use for
            // editStatus.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveStaffAdminRAPInfo(pAdminRAPEntity, SUserInfo, pStatus));
        }
        #endregion

        #region 行政审批保存
        /// <summary>
        /// 行政审批保存
        /// </summary>
        /// <param name="pAdminRAPEntity"></param>
        /// <param name="pState"></param>
        /// <returns></returns>
        public HRResultEntity SaveStaffAdminRAPApprovalInfo(HRAdminRAPEntity pAdminRAPEntity, bool pState)
        {
            // pState comes before SUserInfo, and this approval takes no user id, timestamp or
            // memo, unlike the staff record approvals.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveStaffAdminRAPApprovalInfo(pAdminRAPEntity, pState, SUserInfo));
        }
        #endregion

        #region 设置行政的是否审核完成
        /// <summary>
        /// 设置行政的是否审核完成
        /// </summary>
        /// <param name="pRAPID"></param>
        /// <returns></returns>
        public HRResultEntity SetStaffAdminRAPValueFlag(int pRAPID)
        {
            // Only the record id is forwarded. The DAL decides the resulting flag state.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SetStaffAdminRAPValueFlag(pRAPID, SUserInfo));
        }
        #endregion

        #region 保存每日餐信息
        /// <summary>
        /// 保存每日餐信息
        /// </summary>
        /// <param name="pStaff"></param>
        /// <param name="pStatus"></param>
        /// <returns></returns>
        public HRResultEntity SaveStaffDailyMealInfo(DataTable pStaff, FormMode pStatus)
        {
            // The argument order (table, status, SUserInfo) matches GetStaffDailyMealInfoForExcel,
            // so the import preview and the save line up.
            return ServiceInvoker.Invoke<HRResultEntity>(this, () => HRModuleDAL.SaveStaffDailyMealInfo(pStaff, pStatus, SUserInfo));
        }
        #endregion

        #region 获取员工工资
        public DataSet GetSalaryData(GetSalaryEntity gsEntity)
        {
            // The salary query passes the filter entity together with SUserInfo to HRModuleLogic.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetSalaryData(gsEntity, SUserInfo));
        }
        #endregion
        #region 获取工资主表单
        public DataSet GetSettlementMain(GetSalaryEntity gsEntity)
        {
            // Takes the same GetSalaryEntity as GetSalaryData but returns settlement header rows
            // from a separate logic method.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetSettlementMain(gsEntity, SUserInfo));
        }
        #endregion

        #region 获取工资明细表
        public DataSet GetSettlementDetail(int MainId)
        {
            // Only MainId is forwarded, with no SUserInfo, so detail rows are looked up by the
            // header id alone.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetSettlementDetail(MainId));
        }
        #endregion

        #region 新增工资
        public int AddSalarySettlement(GetSalaryEntity salaryEntity, DataSet dsStaffSalary, DataSet dsBase)
        {
            // The int result from HRModuleDAL is returned to the client unchanged. Both DataSets
            // are passed through as received, followed by SUserInfo.
            return ServiceInvoker.Invoke<int>(this, () => HRModuleDAL.AddSalarySettlement(salaryEntity, dsStaffSalary, dsBase, SUserInfo));
        }
        #endregion
        #region 查看员工工资明细
        public DataSet GetStaffSalaryDetail(int StaffSalaryID, int StaffID)
        {
            // Both ids are forwarded and no SUserInfo, unlike the salary queries above that take
            // GetSalaryEntity.
            return ServiceInvoker.Invoke<DataSet>(this, () => HRModuleLogic.GetStaffSalaryDetail(StaffSalaryID, StaffID));
        }
        #endregion

        #region 修改工资
        public int EditSalarySettlement(GetSalaryEntity salaryEntity, DataTable dtStaffSalary)
        {
            // Only the entity and table reach HRModuleDAL. No SUserInfo is passed, unlike
            // AddSalarySettlement and AuditSalarySettlement.
            return ServiceInvoker.Invoke<int>(this, () => HRModuleDAL.EditSalarySettlement(salaryEntity, dtStaffSalary));
        }
        #endregion
        #region 审核工资
        public int AuditSalarySettlement(DataTable dtStaffSalary)
        {
            // Takes only the salary table plus SUserInfo. No GetSalaryEntity is passed, so which
            // rows are audited depends on the table contents.
            return ServiceInvoker.Invoke<int>(this, () => HRModuleDAL.AuditSalarySettlement(dtStaffSalary, SUserInfo));
        }
        #endregion
    }
}
