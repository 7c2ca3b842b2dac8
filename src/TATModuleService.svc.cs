/*
 * Exposes the ITATModule WCF contract as a thin pass-through layer: every operation wraps exactly
 * one call in a lambda and hands it, together with the service instance, to ServiceInvoker.Invoke.
 * Operations that add, update, audit, stop or edit detail rows call TATModuleLogicDAL, while
 * queries and lookups call TATModuleLogic. Most calls append SUserInfo as the last argument, but
 * the id lookups for fines, wages, quality, progress, administration and manager salary do not.
 * With PerCall instancing each request gets its own instance, so ConcurrencyMode.Multiple never
 * shares instance fields between requests. Every operation returns ServiceResultEntity except
 * GetAllUseStrategy, which returns a DataSet.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Service.PDAModuleLogic;
using Brisalin.IBOSS.PRD.Service.TATModuleLogic;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 质检模块服务（目前品管模块放到这里）
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "TATModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class TATModuleService : ServicesBase, ITATModule
    {
        /// <summary>
        /// 新增罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddDefectFine(DefectFineEntity dfEntity)
        {
            // The lambda defers the call until ServiceInvoker.Invoke runs it, and SUserInfo is
            // read through the captured instance at that moment, not when the lambda is built.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddDefectFine(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 修改罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity UpdateDefectFine(DefectFineEntity dfEntity)
        {
            // No field of dfEntity is inspected here, so whatever validation applies to an update
            // is done inside TATModuleLogicDAL.UpdateDefectFine.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.UpdateDefectFine(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 审核罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditDefectFine(DefectFineEntity dfEntity)
        {
            // Auditing is its own operation rather than a flag on update; this method reads
            // nothing from the entity and does not look at the fine's current state before
            // forwarding it.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditDefectFine(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 终止罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopDefectFine(DefectFineEntity dfEntity)
        {
            // Stop follows the audit pattern: one DAL call with no local branching, so a null
            // dfEntity is passed on rather than rejected here.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopDefectFine(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 获得罚款单
        /// </summary>
        /// <param name="dfEntity">罚款单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetDefectFine(DefectFineEntity dfEntity)
        {
            // Reads go to TATModuleLogic rather than TATModuleLogicDAL; here dfEntity serves as
            // the query filter, not as a record to save.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetDefectFine(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 根据罚款单Id获取罚款单详细
        /// </summary>
        /// <param name="DefectId">罚款单Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetDefectFineDetailById(int DefectId)
        {
            // Unlike GetDefectFine, this lookup forwards only the id and no SUserInfo; a zero,
            // negative or unknown id is passed on unchanged because nothing here checks it.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetDefectFineDetailById(DefectId));
        }

        /// <summary>
        /// 编辑罚款单详情(基础资料维护用)
        /// </summary>
        /// <param name="DefectFineID">罚款单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditDefectFineDetail(int DefectFineID, DataSet dsSourse)
        {
            // The detail rows travel as a DataSet beside the parent id, and nothing here ties the
            // rows in dsSourse to DefectFineID, so that pairing is up to the caller.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditDefectFineDetail(DefectFineID, dsSourse, SUserInfo));
        }


        /// <summary>
        /// 查询基本工资
        /// </summary>
        /// <param name="basicSalaryEntity">基本工资查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetBasicSalary(BasicSalaryEntity basicSalaryEntity)
        {
            // Basic salary queries mirror the fine queries: basicSalaryEntity is the filter and
            // the call goes to TATModuleLogic with SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetBasicSalary(basicSalaryEntity, SUserInfo));
        }

        /// <summary>
        /// 新增基础工资
        /// </summary>
        /// <param name="dfEntity">基础工资</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddBasicSalary(BasicSalaryEntity dfEntity)
        {
            // The parameter keeps the name dfEntity used by the fine methods, but its type here is
            // BasicSalaryEntity, so the two families cannot be mixed up at compile time.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddBasicSalary(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 修改基本工资
        /// </summary>
        /// <param name="dfEntity">基本工资</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity UpdateBasicSalary(BasicSalaryEntity dfEntity)
        {
            // Same shape as AddBasicSalary; the choice between insert and update is made by which
            // contract operation the client calls, not by anything in the entity.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.UpdateBasicSalary(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 审核基本工资
        /// </summary>
        /// <param name="dfEntity">基本工资</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditBasicSalary(BasicSalaryEntity dfEntity)
        {
            // Audit receives the full entity instead of only an id, so the callee has every field
            // the client sent.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditBasicSalary(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 终止基本工资
        /// </summary>
        /// <param name="dfEntity">基本工资</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopBasicSalary(BasicSalaryEntity dfEntity)
        {
            // Stopping a basic salary record is forwarded exactly like stopping a fine, with
            // SUserInfo appended.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopBasicSalary(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 根据基本工资Id获取基本工资详细
        /// </summary>
        /// <param name="BasicSalaryID">基本工资Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetBasicSalaryDetailById(int BasicSalaryID)
        {
            // Unlike the id lookups for fines, wages, quality, progress and administration, this
            // one also passes SUserInfo to TATModuleLogic.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetBasicSalaryDetailById(BasicSalaryID, SUserInfo));
        }

        /// <summary>
        /// 编辑基本工资详情(基础资料维护用)
        /// </summary>
        /// <param name="BasicSalaryID">基本工资Id</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditBasicSalaryDetail(int BasicSalaryID, DataSet dsDetail)
        {
            // Detail rows for a basic salary record are replaced or edited through this separate
            // call, since AddBasicSalary and UpdateBasicSalary accept no DataSet.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditBasicSalaryDetail(BasicSalaryID, dsDetail, SUserInfo));
        }



        /// <summary>
        /// 获取生产考勤
        /// </summary>
        /// <param name="attendanceEntity">生产考勤查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetAttendance(AttendanceEntity attendanceEntity)
        {
            // Attendance queries take an AttendanceEntity filter plus SUserInfo and return
            // whatever TATModuleLogic builds inside the ServiceResultEntity.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAttendance(attendanceEntity, SUserInfo));
        }

        /// <summary>
        /// 根据生产考勤Id获得生产考勤
        /// </summary>
        /// <param name="AttendanceID">生产考勤Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetAttendanceEntityById(int AttendanceID)
        {
            // The id lookup for attendance, like the basic salary one, forwards SUserInfo along
            // with the id.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAttendanceEntityById(AttendanceID, SUserInfo));
        }

        /// <summary>
        /// 新增生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddAttendance(AttendanceEntity dfEntity, DataSet dsDetail)
        {
            // Attendance creation, unlike fine and basic salary creation, carries its detail rows
            // in dsDetail in the same call, so header and rows reach TATModuleLogicDAL together.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddAttendance(dfEntity, dsDetail, SUserInfo));
        }

        /// <summary>
        /// 修改生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity UpdateAttendance(AttendanceEntity dfEntity, DataSet dsDetail)
        {
            // Update also sends dsDetail beside the header, so a client changing only the header
            // still has to supply the DataSet argument.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.UpdateAttendance(dfEntity, dsDetail, SUserInfo));
        }

        /// <summary>
        /// 终止生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopAttendance(AttendanceEntity dfEntity)
        {
            // Stop sends only the header entity; no detail DataSet is involved in stopping an
            // attendance record.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopAttendance(dfEntity, SUserInfo));
        }


        /// <summary>
        /// 审核生产考勤
        /// </summary>
        /// <param name="dfEntity">生产考勤</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditAttendance(AttendanceEntity dfEntity)
        {
            // Audit, like stop, forwards the header alone, while add and update are the operations
            // that carry detail rows.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditAttendance(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 获取生产考勤详情
        /// </summary>
        /// <param name="attendanceDetailEntity">生产考勤详情查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity)
        {
            // The detail query uses AttendanceDetailEntity as its filter, a different type from
            // the header query above.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAttendanceDetail(attendanceDetailEntity, SUserInfo));
        }
        /// <summary>
        /// 根据生产考勤Id获取生产考勤罚款规则
        /// </summary>
        /// <param name="AttendanceID">生产考勤Id</param>
        /// <param name="JobsID">工种Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetAttFinesRulesById(int AttendanceID, int JobsID)
        {
            // AttendanceID and JobsID are both int, so swapping them at a call site would compile
            // silently; they are forwarded in this order, followed by SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAttFinesRulesById(AttendanceID, JobsID, SUserInfo));
        }

        /// <summary>
        /// 编辑生产考勤详情(生产考勤详情用)
        /// </summary>
        /// <param name="attendanceDetailEntity">生产考勤详情</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditAttendanceDetail(AttendanceDetailEntity attendanceDetailEntity, DataSet dsDetail)
        {
            // Takes a detail entity plus a DataSet, unlike EditBasicSalaryDetail and
            // EditDefectFineDetail, which take a bare int id with the rows.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditAttendanceDetail(attendanceDetailEntity, dsDetail, SUserInfo));
        }
        #region 计件工资
        /// <summary>
        /// 获取计件工资
        /// </summary>
        /// <param name="wagesEntity">计件工资查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetWages(WagesEntity wagesEntity)
        {
            // Piece-wage queries follow the same filter-plus-SUserInfo shape as the other query
            // operations.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetWages(wagesEntity, SUserInfo));
        }
        /// <summary>
        /// 根据计件工资Id获取计件工资
        /// </summary>
        /// <param name="WagesId">计件工资Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetWagesDetailById(int WagesId)
        {
            // This lookup passes only WagesId to TATModuleLogic, with no SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetWagesDetailById(WagesId));
        }
        /// <summary>
        /// 根据计件工资Id和工序类别Id获取计件工资货品明细
        /// </summary>
        /// <param name="WagesId">计件工资Id</param>
        /// <param name="JobsId">工序类别Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetWagesGoodsDetail(int WagesId, int JobsId)
        {
            // WagesId comes before JobsId, and both are int, so argument order is the only guard
            // against mixing them; no SUserInfo is passed.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetWagesGoodsDetail(WagesId,JobsId));
        }
        /// <summary>
        /// 新建计件工资
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddWages(WagesEntity wagesEntity, DataSet dsDetail)
        {
            // Creating piece wages sends the header and dsDetail in one call, the same pattern as
            // AddAttendance.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddWages(wagesEntity, dsDetail, SUserInfo));
        }
        /// <summary>
        /// 修改计件工资
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditWages(WagesEntity wagesEntity, DataSet dsDetail)
        {
            // Named Edit rather than Update, but it plays the update role for piece wages and
            // likewise carries dsDetail with the header.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditWages(wagesEntity, dsDetail, SUserInfo));
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditWages(WagesEntity wagesEntity)
        {
            // Audit for piece wages takes the header entity only and appends SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditWages(wagesEntity, SUserInfo));
        }
        /// <summary>
        /// 终止
        /// </summary>
        /// <param name="wagesEntity">计件工资</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopWages(WagesEntity wagesEntity)
        {
            // Stop mirrors the audit call, differing only in the TATModuleLogicDAL method chosen.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopWages(wagesEntity, SUserInfo));
        }

        /// <summary>
        /// 编辑工序类别子表
        /// </summary>
        /// <param name="WagesID">计件工资Id</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditWagesDetail(int WagesID, DataSet dsDetail)
        {
            // Keyed only by WagesID, whereas EditWagesGoodsDetail below narrows the edit to a
            // single JobsID under that wage record.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditWagesDetail(WagesID, dsDetail, SUserInfo));
        }

        /// <summary>
        /// 编辑计件工资货品子表
        /// </summary>
        /// <param name="WagesID">计件工资Id</param>
        /// <param name="JobsID">工序类别Id</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditWagesGoodsDetail(int WagesID, int JobsID, DataSet dsDetail)
        {
            // Forwards WagesID, JobsID and dsDetail in that order before SUserInfo; the two int
            // ids must not be swapped by callers.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditWagesGoodsDetail(WagesID, JobsID, dsDetail, SUserInfo));
        }
        #endregion


        #region 品质管理

        /// <summary>
        /// 保存品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddQuality(QualityEntity dfEntity)
        {
            // AddQuality takes no DataSet; in this region the only operation that accepts rows is
            // EditQualityDetail.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddQuality(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 修改品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity UpdateQuality(QualityEntity dfEntity)
        {
            // Update forwards the whole QualityEntity unchanged, with SUserInfo appended.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.UpdateQuality(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 审核品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditQuality(QualityEntity dfEntity)
        {
            // Audit of a quality record follows the fine audit exactly, only with a QualityEntity.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditQuality(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 终止品质奖罚单
        /// </summary>
        /// <param name="dfEntity">品质奖罚单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopQuality(QualityEntity dfEntity)
        {
            // Stop sends the entity to TATModuleLogicDAL with no check of its state here.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopQuality(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 获得品质奖罚单
        /// </summary>
        /// <param name="quality">品质奖罚单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetQuality(QualityEntity quality)
        {
            // The query passes the quality filter and SUserInfo to TATModuleLogic.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetQuality(quality, SUserInfo));
        }

        /// <summary>
        /// 根据品质奖罚单Id获取品质奖罚单详细
        /// </summary>
        /// <param name="qualityID">品质奖罚单Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetQualityDetailById(int qualityID)
        {
            // Like the fine lookup, this passes only the id and leaves SUserInfo out.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetQualityDetailById(qualityID));
        }
        /// <summary>
        /// 编辑品质奖罚单详情(基础资料维护用)
        /// </summary>
        /// <param name="QualityID">品质奖罚单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditQualityDetail(int QualityID, DataSet dsSourse)
        {
            // Edits quality detail rows by parent id and DataSet, the same pairing as
            // EditDefectFineDetail.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditQualityDetail(QualityID, dsSourse, SUserInfo));
        }


        #endregion
        #region 工序奖罚

        /// <summary>
        /// 保存工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddProgress(ProgressEntity dfEntity)
        {
            // Progress records use the same header-only add as fines and quality; their rows are
            // edited later through EditProgressDetail.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddProgress(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 修改工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity UpdateProgress(ProgressEntity dfEntity)
        {
            // Update forwards the ProgressEntity unchanged, with SUserInfo appended.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.UpdateProgress(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 审核工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditProgress(ProgressEntity dfEntity)
        {
            // Audit passes the full entity, so the callee sees every field the client sent, not
            // just an id.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditProgress(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 终止工序奖惩单
        /// </summary>
        /// <param name="dfEntity">工序奖惩单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopProgress(ProgressEntity dfEntity)
        {
            // Stop is forwarded with no local state check.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopProgress(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 获得工序奖惩单
        /// </summary>
        /// <param name="progres">工序奖惩单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetProgress(ProgressEntity progres)
        {
            // The progress filter and SUserInfo go to TATModuleLogic.GetProgress.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetProgress(progres, SUserInfo));
        }

        /// <summary>
        /// 根据工序奖惩单Id获取工序奖惩单
        /// </summary>
        /// <param name="progresID">工序奖惩单Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetProgressDetailById(int progresID)
        {
            // The id lookup leaves SUserInfo out, matching the fine and quality lookups.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetProgressDetailById(progresID));
        }
        /// <summary>
        /// 编辑工序奖惩单子表(基础资料维护用)
        /// </summary>
        /// <param name="ProgressID">工序奖惩单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditProgressDetail(int ProgressID, DataSet dsSourse)
        {
            // ProgressID and the row DataSet are forwarded together; nothing here checks that the
            // rows belong to that id.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditProgressDetail(ProgressID, dsSourse, SUserInfo));
        }


        #endregion

        #region 行政管理

        /// <summary>
        /// 保存行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddAdministration(AdministrationEntity dfEntity)
        {
            // Administration records repeat the header-only add pattern, with rows handled
            // separately by EditAdminDetail.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddAdministration(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 修改行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity UpdateAdministration(AdministrationEntity dfEntity)
        {
            // Update forwards the AdministrationEntity unchanged, with SUserInfo appended.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.UpdateAdministration(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 审核行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditAdministration(AdministrationEntity dfEntity)
        {
            // Audit forwards the full entity to TATModuleLogicDAL.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditAdministration(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 终止行政管理单
        /// </summary>
        /// <param name="dfEntity">行政管理单</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopAdministration(AdministrationEntity dfEntity)
        {
            // Stop forwards the entity with no local check.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopAdministration(dfEntity, SUserInfo));
        }

        /// <summary>
        /// 获得行政管理单
        /// </summary>
        /// <param name="administration">行政管理单查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetAdministration(AdministrationEntity administration)
        {
            // The query uses the administration entity as its filter, together with SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAdministration(administration, SUserInfo));
        }
        /// <summary>
        /// 根据行政管理单Id获取行政管理单详细
        /// </summary>
        /// <param name="administrationID">行政管理单Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetAdminDetailEntityById(int administrationID)
        {
            // The method name is shortened to Admin, but the lookup follows the fine pattern: id
            // only, no SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAdminDetailEntityById(administrationID));
        }
        /// <summary>
        /// 编辑行政管理单详情(基础资料维护用)
        /// </summary>
        /// <param name="AdministrationID">行政管理单Id</param>
        /// <param name="dsSourse">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditAdminDetail(int AdministrationID, DataSet dsSourse)
        {
            // Edits administration detail rows by parent id, the same pairing as the other
            // EditXDetail calls.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditAdminDetail(AdministrationID, dsSourse, SUserInfo));
        }

        #endregion

        #region 经理奖金

        /// <summary>
        /// 查询经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金查询条件</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetManagerSalary(ManagerSalaryEntity msEntity)
        {
            // Manager salary queries use ManagerSalaryEntity as the filter, with SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetManagerSalary(msEntity, SUserInfo));
        }

        /// <summary>
        /// 根据经理奖金Id获取经理奖金子表
        /// </summary>
        /// <param name="ManagerSalaryID">经理奖金Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetManagersById(int ManagerSalaryID)
        {
            // Returns the manager rows for one ManagerSalaryID, passing no SUserInfo.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetManagersById(ManagerSalaryID));
        }

        /// <summary>
        /// 根据管理人Id获取组成员
        /// </summary>
        /// <param name="ManagersID">管理人Id</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetMembers(int ManagersID)
        {
            // Member lookup is keyed by ManagersID alone, so a manager id can be resolved without
            // naming its ManagerSalaryID.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetMembers(ManagersID));
        }

        /// <summary>
        /// 新建经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AddManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail)
        {
            // Creation sends the header and dsDetail together, like attendance and piece wages.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AddManagerSalary(msEntity, dsDetail, SUserInfo));
        }

        /// <summary>
        /// 修改经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditManagerSalary(ManagerSalaryEntity msEntity, DataSet dsDetail)
        {
            // The update role is carried by an Edit-named method with dsDetail, matching
            // EditWages.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditManagerSalary(msEntity,dsDetail, SUserInfo));
        }



        /// <summary>
        /// 审核经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity AuditManagerSalary(ManagerSalaryEntity msEntity)
        {
            // Audit forwards only the header entity, with SUserInfo appended.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.AuditManagerSalary(msEntity, SUserInfo));
        }

        /// <summary>
        /// 终止经理奖金
        /// </summary>
        /// <param name="msEntity">经理奖金</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity StopManagerSalary(ManagerSalaryEntity msEntity)
        {
            // Stop forwards only the header entity, exactly like audit.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.StopManagerSalary(msEntity, SUserInfo));
        }


        /// <summary>
        /// 编辑经理奖金管理人子表
        /// </summary>
        /// <param name="ManagerSalaryID">经理奖金Id</param>
        /// <param name="ManagersID">管理人</param>
        /// <param name="dsDetail">明细</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity EditMembers(int ManagerSalaryID,int ManagersID,DataSet dsDetail)
        {
            // ManagerSalaryID and ManagersID are both int and are forwarded in this order before
            // dsDetail and SUserInfo, so swapped arguments would still compile.
            return ServiceInvoker.Invoke(this, () => TATModuleLogicDAL.EditMembers(ManagerSalaryID, ManagersID, dsDetail, SUserInfo));
        }



        #endregion
        #region 工资策略
        /// <summary>
        /// 根据工资日期获取可用的策略
        /// </summary>
        /// <param name="SalaryTimeS">工资日期</param>
        /// <returns>策略的DataSet</returns>
        public DataSet GetAllUseStrategy(DateTime SalaryTimeS)
        {
            // Here Invoke yields a DataSet rather than ServiceResultEntity, so
            // ServiceInvoker.Invoke accepts lambdas with different return types, and callers
            // receive the raw DataSet with no result wrapper.
            return ServiceInvoker.Invoke(this, () => TATModuleLogic.GetAllUseStrategy(SalaryTimeS, SUserInfo));
        }
        #endregion
    }
}
