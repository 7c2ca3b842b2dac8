/*
 * Exposes production-control work as a WCF service with one thin pass-through method per
 * operation. The operations cover production lines, line segments and their details, mould fitting
 * records and history, shift settings, procedures and work reporting. Each method wraps a single
 * call in a lambda, hands it with the current instance to ServiceInvoker.Invoke, and returns what
 * comes back. Queries go to PCModuleLogic, while state-changing calls and the code-repeat check go
 * to PCModuleLogicDAL, and every PCModuleLogicDAL call also receives SUserInfo. The class declares
 * no fields, and any order between paired calls, such as starting and then ending a change, is
 * left to callers and those layers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

//WCF注意事项
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System.ServiceModel.Channels;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;

using Brisalin.IBOSS.PRD.WCF.Contracts;

//业务逻辑层-引用
using Brisalin.IBOSS.PRD.Service.PCModuleLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels.PCModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.ConfigModule;


/// <summary>
/// 任务：生产控制-生产线管理方面服务
/// </summary>
namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// PerCall makes WCF create a new service object for every request, so nothing set on one
    /// instance is seen by the next call, and Multiple concurrency only matters for state shared
    /// outside the instance. Allowed lets the service run whether or not the host turns on ASP.NET
    /// compatibility. Disabling the synchronization context keeps operations from being posted back
    /// to a captured context. ConfigurationName binds this class to the configuration entry of that
    /// name, so renaming the class does not change which endpoints apply.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "PCModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class PCModuleService : ServicesBase, IPCModule
    {

        #region 生产数据

        /// <summary>
        /// 根据生产线ID获取详细信息
        /// </summary>
        /// <param name="lineID">生产线ID</param>
        /// <returns></returns>
        public DataSet GetProductionLineDetail(int lineID)
        {
            #region 服务调用

            // The lambda captures lineID, and the value is read only when Invoke runs the lambda,
            // not when it is built.
            return ServiceInvoker.Invoke(this, () =>
            {
                // No SUserInfo is forwarded for this lookup, unlike most calls here, so only the
                // line ID reaches PCModuleLogic.
                return PCModuleLogic.GetProductionLineDetail(lineID);
            });

            #endregion
        }

        /// <summary>
        /// 保存生产线（主表、子表）
        /// </summary>
        /// <param name="productionLine">生产线主表实体</param>
        /// <returns></returns>
        public int SaveProductionLine(ProductionLineEntity productionLine)
        {
            #region 服务调用

            // The save goes to SaveProductionLine2, not to a method named like this one; its int
            // result is returned unchanged.
            return ServiceInvoker.Invoke(this, () =>
            {
                // Header and child rows travel inside the one entity, so no separate detail list
                // is passed.
                return PCModuleLogicDAL.SaveProductionLine2(productionLine, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 根据条件查找生产线
        /// </summary>
        /// <param name="productionLine">实体</param>
        /// <returns></returns>
        public DataSet SearchProductionLine(ProductionLineEntity productionLine)
        {
            #region 服务调用

            // The same entity type used for saving acts as the search filter here; which of its
            // fields count as criteria is decided inside PCModuleLogic.
            return ServiceInvoker.Invoke(this, () =>
            {
                // SUserInfo goes along with the filter, so the query receives the caller's user
                // information, while GetProductionLineDetail does not.
                return PCModuleLogic.SearchProductionLine(productionLine, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 开启停止投产
        /// </summary>
        /// <param name="lineID">ID</param>
        /// <param name="flag">启动标志 0：启动 1：停止(结束生产)</param>
        /// <returns></returns>
        public int StopProductionLine(int lineID, int flag)
        {
            #region 服务调用

            // Starting and stopping share this one method, and flag is forwarded without any range
            // check. Any int, not only the two documented values, reaches the data layer as given.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.StopProductionLine(lineID, flag, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 直接取得生产工段表数据
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <returns>DataSet</returns>
        public DataSet GetGroutingLine(GroutingLineEntity ginfo)
        {
            #region 服务调用

            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetGroutingLine(ginfo, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 添加生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <returns>添加成功返回(0),失败返回(1)</returns>
        public int AddGroutingLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList)
        {
            #region 服务调用

            // The header and its detail list are forwarded together in one call; this method does
            // not check the list for null or empty.
            return ServiceInvoker.Invoke(this, () =>
            {
                // The documented 0/1 outcome comes straight from PCModuleLogicDAL.AddGroutingLine;
                // nothing here maps or re-checks it.
                return PCModuleLogicDAL.AddGroutingLine(ginfo, detailList, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 修改生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <returns></returns>
        public int UpdateGroutingLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList)
        {
            #region 服务调用

            // Takes the same header-plus-details shape as AddGroutingLine, so a caller can build
            // one pair of objects for either path.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateGroutingLine(ginfo, detailList, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 根据生产工段ID获取生产工段详细信息
        /// </summary>
        /// <param name="gid">生产工段ID</param>
        /// <param name="gids">生产工段IDs</param>
        /// <param name="PurviewTypeId">权限类型ID</param>
        /// <returns>DataSet</returns>
        public DataSet GetGroutingLineDetailByMainId(int gid, string gids, int PurviewTypeId)
        {
            #region 服务调用

            // Both a single ID and a string of IDs are accepted. How gid and gids combine, and how
            // PurviewTypeId narrows the rows, is decided in PCModuleLogic.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetGroutingLineDetailByMainId(gid, gids, PurviewTypeId, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 根据生产工序模具配模表ID与明细查找对应的模具配模记录
        /// </summary>
        /// <param name="gid">生产工序模具配模表ID</param>
        /// <param name="did">详细ID</param>
        /// <returns></returns>
        public DataSet GetMouldRecordByMainId(int? gid, int? did,DateTime? TimeStart,DateTime? TimeEnd)
        {
            #region 服务调用

            // All four filters are nullable and passed through as-is, so a null ID or a missing
            // time bound arrives at PCModuleLogic as null rather than being defaulted here.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetMouldRecordByMainId(gid, did, TimeStart, TimeEnd, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 根据生产工序模具配模表ID与明细查找对应的模具配模历史记录
        /// </summary>
        /// <param name="gid">生产工序模具配模表ID</param>
        /// <param name="did">详细ID</param>
        /// <returns></returns>
        public DataSet GetMouldHistoryByMainId(int? gid, int? did, DateTime? TimeStart, DateTime? TimeEnd)
        {
            #region 服务调用

            // Has the same parameter shape as GetMouldRecordByMainId, but the query targets the
            // history rows instead of the current records.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetMouldHistoryByMainId(gid, did, TimeStart, TimeEnd, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 更新模具配模历史表
        /// </summary>
        /// <param name="recordEntity">模具配模历史表模型</param>
        /// <returns></returns>
        public int UpdateMouldRecordEndTime(GMouldRecordEntity recordEntity)
        {
            #region 服务调用

            return ServiceInvoker.Invoke(this, () =>
            {
                // Only the record entity and SUserInfo are sent; which of its fields set the end
                // time is up to PCModuleLogicDAL.
                return PCModuleLogicDAL.UpdateMouldRecordEndTime(recordEntity, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 变更明细Pre
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="recordEntity">模具配模记录实体</param>
        /// <param name="historyEntity">模具配模历史记录实体</param>
        /// <returns></returns>
        public int ChangeDetailPreposition(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity, GMouldHistoryEntity historyEntity)
        {
            #region 服务调用

            // This and ChangeDetailPostposition both call PCModuleLogicDAL.ChangeDetail; this one
            // uses the three-entity overload that also takes the history entity.
            return ServiceInvoker.Invoke(this, () =>
            {
                // The detail, the record and the history travel in one call, so the three changes
                // reach the data layer together rather than as separate requests.
                return PCModuleLogicDAL.ChangeDetail(detailEntity, recordEntity,historyEntity, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 告修明细Add
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="recordEntity">模具配模记录实体</param>
        /// <returns></returns>
        public int RepAirDetail(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity)
        {
            #region 服务调用

            // A repair is opened with the detail plus its mould record; RepAirDetailEnd later
            // closes it using only the detail, an end time and remarks.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.RepAirDetail(detailEntity, recordEntity, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 完成告修
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="EndTime">结束变换时间</param>
        /// <param name="Remarks">原因</param>
        /// <returns></returns>
        public int RepAirDetailEnd(GroutingLineDetailEntity detailEntity,DateTime? EndTime,string Remarks)
        {
            #region 服务调用

            // EndTime may be null and Remarks may be null or empty; neither is checked before the
            // call is forwarded.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.RepAirDetailEnd(detailEntity, EndTime, Remarks, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 完成变更
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="EndTime">结束变换时间</param>
        /// <param name="Remarks">原因</param>
        /// <returns></returns>
        public int ChangeDetailEndPreposition(GroutingLineDetailEntity detailEntity,DateTime? EndTime,string Remarks)
        {
            #region 服务调用

            // Forwards to the ChangeDetailEnd overload that takes an end time and a reason;
            // ChangeDetailEndPostposition uses the overload that takes a history entity instead.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeDetailEnd(detailEntity, EndTime, Remarks, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 停止生产
        /// </summary>
        /// <param name="detailEntity">详细实体</param>
        /// <param name="recordEntity">模具记录表实体</param>
        /// <returns></returns>
        public int StopDetail(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity)
        {
            #region 服务调用

            // Stopping needs both the detail and its mould record, while StartDetail below needs
            // only the detail ID.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.StopDetail(detailEntity, recordEntity, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 开始生产
        /// </summary>
        /// <param name="GroutingLineDetailID">生产工序模具配模编号</param>
        /// <returns></returns>
        public int StartDetail(int GroutingLineDetailID)
        {
            #region 服务调用

            return ServiceInvoker.Invoke(this, () =>
            {
                // Only the integer ID and SUserInfo are forwarded; any lookup of the detail row
                // happens in PCModuleLogicDAL.
                return PCModuleLogicDAL.StartDetail(GroutingLineDetailID, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 变更整条线Pre
        /// </summary>
        /// <param name="ginfo"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        public int ChangeAllLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList,DateTime? startTime,string Rreason)
        {
            #region 服务调用

            // The whole line is changed in one call: header, all of its details, a nullable start
            // time and a reason string. The reason parameter keeps its spelling Rreason.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeAllLine(ginfo, detailList, startTime, Rreason, SUserInfo);
            });

            #endregion
        }


        /// <summary>
        /// 完成整条线
        /// </summary>
        /// <param name="ginfo">生产工序模具配模实体</param>
        /// <param name="detailList">生产工序模具配模详细集合</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="remarks">备注</param>
        /// <returns></returns>
        public int ChangeAllLineEnd(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList,DateTime? endTime,string remarks)
        {
            #region 服务调用

            // Mirrors ChangeAllLine with an end time and remarks in place of the start time and
            // reason, and likewise passes the whole detail list.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeAllLineEnd(ginfo, detailList,endTime, remarks, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 验证生产工段
        /// </summary>
        /// <param name="GroutingLineCode">生产工段代码</param>
        /// <returns>true:存在，false:不存在</returns>
        public bool GroutingLineCodeIsRepeat(string GroutingLineCode)
        {
            #region 服务调用

            // Although it only answers whether the code already exists, the check is routed to
            // PCModuleLogicDAL rather than PCModuleLogic. Its bool comes back unchanged.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.GroutingLineCodeIsRepeat(GroutingLineCode, SUserInfo);
            });

            #endregion
        }

        #endregion

        #region 2012/01/05 Post 有时候的时间对不上  修改后的数据

        /// <summary>
        /// 变更模具后的数据修改
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="recordEntity">模具配模记录实体</param>
        /// <returns></returns>
        public int ChangeDetailPostposition(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity)
        {
            #region 服务调用

            // Uses the two-argument ChangeDetail overload, with no history entity, unlike
            // ChangeDetailPreposition.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeDetail(detailEntity, recordEntity, SUserInfo);
            });

            #endregion

        }
        
        /// <summary>
        /// 完成变更修改
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="historyEntity">模具配模历史记录实体</param>
        /// <returns></returns>
        public int ChangeDetailEndPostposition(GroutingLineDetailEntity detailEntity, GMouldHistoryEntity historyEntity)
        {
            #region 服务调用

            // Uses the ChangeDetailEnd overload that takes a history entity in place of an end
            // time and remarks.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeDetailEnd(detailEntity, historyEntity, SUserInfo);
            });

            #endregion
        }

        #endregion

        #region 新订单批量选择

        /// <summary>
        /// 修改完成
        /// </summary>
        /// <param name="groutingLineEntity">生产工序模具配模实体</param>
        /// <param name="detailList">生产工序模具配模详细集合</param>
        /// <returns></returns>
        public int UpdateLine(GroutingLineEntity groutingLineEntity, List<GroutingLineDetailEntity> detailList)
        {
            #region 服务调用

            return ServiceInvoker.Invoke(this, () =>
            {
                // Header and detail list are forwarded together, so the whole line is updated in a
                // single data-layer call.
                return PCModuleLogicDAL.UpdateLine(groutingLineEntity, detailList, SUserInfo);
            });

            #endregion
        }
        /// <summary>
        /// 修改完成-新加的模具配模详细
        /// </summary>
        /// <param name="groutingLineEntity">生产工序模具配模实体</param>
        /// <param name="detailList">生产工序模具配模详细集合</param>
        /// <returns></returns>
        public int UpdateLineEnd(GroutingLineEntity groutingLineEntity, List<GroutingLineDetailEntity> detailList, int detailNewGoodsId)
        {
            #region 服务调用

            // Adds detailNewGoodsId to the UpdateLine arguments; the ID is forwarded as a plain
            // int, so zero or a negative value is not screened here.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateLineEnd(groutingLineEntity, detailList, detailNewGoodsId, SUserInfo);
            });

            #endregion
        }
        #endregion

        #region 变更界面根据传入　投产时间　取得当前生效工单和下一工单
        /// <summary>
        /// 根据传入　投产时间　取得当前生效工单和下一工单
        /// </summary>
        /// <param name="glcEntity">取得变更的实体</param>
        /// <returns></returns>
        public DataSet GetLineChange(GetLineChangeEntity glcEntity)
        {
            #region 服务调用
            // The entity carries the production start time used to find the work order in effect
            // and the next one; the selection itself is done in PCModuleLogic.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetLineChange(glcEntity, SUserInfo);
            });
            #endregion
        }
        #endregion

        #region 班次设定

        /// <summary>
        /// 获取班次设定记录集
        /// </summary>
        /// <param name="searchEntity">查询条件实体</param>
        /// <returns>班次设定记录集(0编辑权限,1执行单位)</returns>
        public DataSet SearchClassesSetting(SearchClassesSettingEntity searchEntity)
        {

            #region 服务调用

            // The filter entity and SUserInfo are forwarded; the tables in the returned DataSet
            // are built by PCModuleLogic.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.SearchClassesSetting(searchEntity, SUserInfo);
            });

            #endregion

        }

        /// <summary>
        /// 获取明细值
        /// </summary>
        /// <param name="classesSettingID">班次设定ID</param>
        /// <returns>班次设定记录集(0编辑权限,1执行单位)</returns>
        public DataSet SearchClassesDetail(int classesSettingID)
        {

            #region 服务调用

            // Looks up the detail rows by the setting's ID alone, together with the user
            // information.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.SearchClassesDetail(classesSettingID, SUserInfo);
            });

            #endregion

        }

        /// <summary>
        /// 更新或保存班次设定(主表和明细表)
        /// </summary>
        /// <param name="setEntity">单据表Model</param>
        /// <param name="dtClassesSetting">班次设定明细</param>
        /// <returns>更新或保存结果</returns>
        public int SaveClassesSetting(ClassesSettingEntity setEntity, DataTable dtClassesSetting)
        {

            #region 服务调用

            // Header and details arrive in different forms, an entity and an untyped DataTable.
            // The column layout of the table must match what PCModuleLogicDAL expects, because
            // nothing is checked here.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.SaveClassesSetting(setEntity, dtClassesSetting, SUserInfo);

            });

            #endregion
        }

        /// <summary>
        /// 当前QMS检验中ID数量大于1时不允许删除
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <returns>true:允许删除,反之</returns>
        public bool GetAllowDelete(int procedureID)
        {

            #region 服务调用

            // Only the procedure ID is passed, with no user information; the true/false decision
            // comes entirely from PCModuleLogic.GetAllowDelete.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetAllowDelete(procedureID);
            });

            #endregion

        }


        /// <summary>
        /// 修改生产线是否要准备生产
        /// </summary>
        /// <param name="productionLine"></param>
        /// <returns></returns>
        public int UpdateProductionLine(ProductionLineEntity productionLine)
        {
            #region 服务调用

            return ServiceInvoker.Invoke(this, () =>
            {
                // Receives the whole production-line entity; which fields the update touches is
                // decided in PCModuleLogicDAL.
                return PCModuleLogicDAL.UpdateProductionLine(productionLine, SUserInfo);
            });

            #endregion
        }
        #endregion

        #region 工序需求增加
        /// <summary>
        /// 新加工序主表，明细和操作人
        /// </summary>
        /// <param name="procedure"></param>
        /// <returns></returns>
        public int SaveProcedureInfo(ProcedureEntity procedure)
        {
            // Unlike most methods here, this one has no service-call region, but the call pattern
            // is the same: one PCModuleLogicDAL call with SUserInfo.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.SaveProcedureInfo(procedure, SUserInfo);
            });
        }
        #endregion

        #region FPM2105

        /// <summary>
        /// 作业报道结果查询
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetFPM2105Data(GroutingDailyEntity se)
        {
            // Returns a ServiceResultEntity rather than a DataSet; whatever PCModuleLogic puts
            // into it is returned unchanged.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetFPM2105Data(se, SUserInfo);
            });
        }
        /// <summary>
        /// 作业报道
        /// </summary>
        /// <param name="groutingLineID">生产工段ID</param>
        /// <param name="groutingDailyID">生产工段日报表ID</param>
        /// <param name="groutingDailyDetailIDs">生产工段日报明细表IDs</param>
        /// <param name="groutingDate">作业日期</param>
        /// <param name="groutingUserCode">操作人代码</param>
        /// <param name="goodsID">品名ID</param>
        /// <returns></returns>
        public ServiceResultEntity SetFPM2105Data(int? groutingLineID, int? groutingDailyID, string groutingDailyDetailIDs, DateTime groutingDate, string groutingUserCode, int? goodsID)
        {
            // The four nullable or string identifiers are forwarded without null checks. Only
            // groutingDate is a non-nullable value.
            return ServiceInvoker.Invoke(this, () =>
            {
                // Argument order differs here: SUserInfo comes first, followed by the arguments in
                // the order this method declares them. Keep that order when editing the call.
                return PCModuleLogicDAL.SetFPM2105Data(SUserInfo, groutingLineID, groutingDailyID, groutingDailyDetailIDs, groutingDate, groutingUserCode, goodsID);
            });
        }

        /// <summary>
        /// 作业报道取消
        /// </summary>
        /// <param name="BarCodes"></param>
        /// <returns></returns>
        public ServiceResultEntity SetFPM2105CancelBarCodeData(string BarCodes)
        {
            // BarCodes is a single string holding every barcode to cancel; splitting and
            // validating it is left to PCModuleLogicDAL, which again takes SUserInfo first.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.SetFPM2105CancelBarCodeData(SUserInfo, BarCodes);
            });
        }

        #endregion

        #region 订单批处理取消标签

        /// <summary>
        /// Sets a value flag on one line segment; both integers are forwarded unchecked, so any
        /// ValueFlag value reaches the data layer.
        /// </summary>
        public int SaveGroutingLineValueFlag(int GroutingLineID,int ValueFlag)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.SaveGroutingLineValueFlag(GroutingLineID,ValueFlag, SUserInfo);
            });
        }

        #endregion

        #region 新订单批量选择

        /// <summary>
        /// 添加生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <param name="detailUserList">生产工段操作人详细LIST</param>
        /// <returns>添加成功返回(0),失败返回(1)</returns>
        public int AddGroutingLine_New(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList, List<GroutingLineUserEntity> detailUserList)
        {
            #region 服务调用

            // Extends AddGroutingLine with a list of operators for the segment, so the header, its
            // details and its operators are sent in one call.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.AddGroutingLine_New(ginfo, detailList, detailUserList, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 修改生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <param name="detailUserList">生产工段操作人详细LIST</param>
        /// <param name="UpdatedetailList">生产线订单被修改的LIST(换订单等)</param>
        /// <returns>修改成功返回(0),失败返回(1)</returns>
        public int UpdateGroutingLine_New(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList, List<GroutingLineUserEntity> detailUserList, List<GroutingLineDetailEntity> UpdatedetailList)
        {
            #region 服务调用

            // Besides the full detail and operator lists, UpdatedetailList carries the details
            // whose orders were changed, letting the data layer tell changed rows from the rest.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateGroutingLine_New(ginfo, detailList, detailUserList, UpdatedetailList, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 根据工序ID查询工序详细
        /// </summary>
        /// <param name="GroutingLineID">工序ID</param>
        /// <returns>DataSet</returns>
        public DataSet GetGroutingLineUserDetailByMainId(int GroutingLineID)
        {
            #region 服务调用

            // Queries by the segment ID alone; no SUserInfo is forwarded.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetGroutingLineUserDetailByMainId(GroutingLineID);
            });

            #endregion
        }

        /// <summary>
        /// 停止生产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int StopGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // The detail rows travel as a DataTable rather than typed entities, so its columns
            // must match what PCModuleLogicDAL reads.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.StopGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int StartGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // The start counterpart of StopGroutingLineDetail, taking the same DataTable shape.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.StartGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 维修开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int RepairStartGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // Repair is split into a start call and an end call (RepairEndGroutingLineDetail);
            // each sends only the detail table and SUserInfo.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.RepairStartGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 维修结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int RepairEndGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.RepairEndGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 更换模具开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int ChangeGMouldStartGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // Opens a mould change. The matching end call below returns a ServiceResultEntity,
            // while this one returns an int.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeGMouldStartGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 更换模具结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public ServiceResultEntity ChangeGMouldEndGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // The richer ServiceResultEntity result is passed back unchanged from
            // PCModuleLogicDAL, so callers see whatever it reports.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.ChangeGMouldEndGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 修改开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int UpdateLineStartGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // Opens a line update with the detail table; the matching end call also needs a goods
            // ID.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateLineStartGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 修改结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <param name="goodsID">品名ID</param>
        /// <returns></returns>
        public ServiceResultEntity UpdateLineEndGroutingLineDetail(DataTable dtGroutingLineDetail, int goodsID)
        {
            #region 服务调用

            // goodsID is a plain int forwarded with the table, so a caller cannot pass "no goods"
            // here and must supply some value.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateLineEndGroutingLineDetail(dtGroutingLineDetail, goodsID, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 变更整条线开启投产明细 - 修改订单追加订单 撤单停产 只修改开始时间
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public int UpdateAllLineStartGroutingLineDetail(DataTable dtGroutingLineDetail, int groutingLineID, DateTime lineOPTimeStamp)
        {
            #region 服务调用

            // groutingLineID and lineOPTimeStamp are forwarded with the detail table; per the
            // summary, only the start time changes at this stage.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateAllLineStartGroutingLineDetail(dtGroutingLineDetail, groutingLineID, lineOPTimeStamp, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 变更整条线结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        public ServiceResultEntity UpdateAllLineEndGroutingLineDetail(DataTable dtGroutingLineDetail, DataTable oldDetail, int groutingLineID, DateTime lineOPTimeStamp)
        {
            #region 服务调用

            // Both the new table and the old detail table are sent, letting the data layer compare
            // them when the whole-line change is finished. The line ID and timestamp match those
            // sent to the start call.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateAllLineEndGroutingLineDetail(dtGroutingLineDetail, oldDetail, groutingLineID, lineOPTimeStamp, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 卸模开启明细
        /// </summary>
        /// <param name="dtGroutingLineDetail"></param>
        /// <returns></returns>
        public int UnloadGroutingLineDetail(DataTable dtGroutingLineDetail)
        {
            #region 服务调用

            // Unloading takes the same DataTable-only shape as the other detail start calls and
            // returns an int.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UnloadGroutingLineDetail(dtGroutingLineDetail, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 条件查询模具信息
        /// </summary>
        /// <param name="entity">查询实体</param>
        /// <returns>DataSet</returns>
        public DataSet GetGMouldRecordInfoByMainId(GMouldRecordEntity entity)
        {
            #region 服务调用

            // Only the entity is passed, with no user information; the entity's set fields act as
            // the query conditions in PCModuleLogic.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogic.GetGMouldRecordInfoByMainId(entity);
            });

            #endregion
        }

        /// <summary>
        /// 新加工段 - (速度尾排用)
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细DataTable</param>
        /// <param name="detailUserList">生产工段操作人详细DataTable</param>
        /// <returns></returns>
        public ServiceResultEntity AddGroutingLine_NewLine(GroutingLineEntity ginfo, DataTable detailList, DataTable detailUserList)
        {
            #region 服务调用

            // The DataTable version of AddGroutingLine_New. Details and operators arrive as tables
            // rather than typed lists, and the result comes back as a ServiceResultEntity.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.AddGroutingLine_NewLine(ginfo, detailList, detailUserList, SUserInfo);
            });

            #endregion
        }

        /// <summary>
        /// 修改工段 - (速度尾排用)
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细DataTable</param>
        /// <param name="detailUserList">生产工段操作人详细DataTable</param>
        /// <param name="UpdatedetailList">生产线订单被修改的DataTable(换订单等)</param>
        /// <returns></returns>
        public ServiceResultEntity UpdateGroutingLine_NewLine(GroutingLineEntity ginfo, DataTable detailList, DataTable detailUserList, DataTable UpdatedetailList)
        {
            #region 服务调用

            // The DataTable version of UpdateGroutingLine_New: four inputs, including the table of
            // changed-order details, are forwarded with SUserInfo, and the ServiceResultEntity is
            // returned unchanged.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PCModuleLogicDAL.UpdateGroutingLine_NewLine(ginfo, detailList, detailUserList, UpdatedetailList, SUserInfo);
            });

            #endregion
        }

        #endregion
    }
}
