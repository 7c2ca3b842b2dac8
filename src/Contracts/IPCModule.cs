/*
 * Declares the WCF service contract for production lines, grouting line sections and their
 * details, mould records and history, shift settings, procedures and job reporting. Each
 * [OperationContract] method becomes one request-reply operation. The interface holds no state, so
 * any order between paired operations, such as a change or repair start followed by its finish,
 * exists only in the implementing service. Data arrives as entity objects, lists of them, DataSet
 * or DataTable, and results return as int, bool, DataSet or ServiceResultEntity. WCF rejects two
 * operations with the same name in one contract unless one sets Name, so variants carry suffixes
 * such as _New and _NewLine.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.ConfigModule;
using Brisalin.IBOSS.PRD.WCF.DataModels.PCModule;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// PCModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IPCModule
    {
        /// <summary>
        /// 根据生产线ID获取详细信息
        /// </summary>
        [OperationContract]
        DataSet GetProductionLineDetail(int lineID);

        /// <summary>
        /// 保存生产线（主表、子表）
        /// </summary>
        [OperationContract]
        int SaveProductionLine(ProductionLineEntity productionLine);

        /// <summary>
        /// 根据条件查找生产线
        /// </summary>
        [OperationContract]
        DataSet SearchProductionLine(ProductionLineEntity productionLine);

        /// <summary>
        /// 开启停止投产
        /// </summary>
        [OperationContract]
        int StopProductionLine(int lineID, int flag);

        /// <summary>
        /// 直接取得生产工段表数据
        /// </summary>
        [OperationContract]
        DataSet GetGroutingLine(GroutingLineEntity ginfo);

        /// <summary>
        /// 添加生产工段
        /// </summary>
        [OperationContract]
        int AddGroutingLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList);

        /// <summary>
        /// 修改生产工段
        /// </summary>
        [OperationContract]
        int UpdateGroutingLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList);

        /// <summary>
        /// 根据生产工段ID获取生产工段详细信息
        /// </summary>
        [OperationContract]
        DataSet GetGroutingLineDetailByMainId(int gid, string gids, int PurviewTypeId);

        /// <summary>
        /// 根据生产工序模具配模表ID与明细查找对应的模具配模记录
        /// </summary>
        [OperationContract]
        DataSet GetMouldRecordByMainId(int? gid, int? did,DateTime? TimeStart,DateTime? TimeEnd);

        /// <summary>
        /// 根据生产工序模具配模表ID与明细查找对应的模具配模历史记录
        /// </summary>
        [OperationContract]
        DataSet GetMouldHistoryByMainId(int? gid, int? did, DateTime? TimeStart, DateTime? TimeEnd);

        /// <summary>
        /// 更新模具配模历史表
        /// </summary>
        [OperationContract]
        int UpdateMouldRecordEndTime(GMouldRecordEntity recordEntity);

        /// <summary>
        /// 变更明细Pre
        /// </summary>
        [OperationContract]
        int ChangeDetailPreposition(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity, GMouldHistoryEntity historyEntity);

        /// <summary>
        /// 告修明细Add
        /// </summary>
        [OperationContract]
        int RepAirDetail(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity);

        /// <summary>
        /// 完成告修
        /// </summary>
        [OperationContract]
        int RepAirDetailEnd(GroutingLineDetailEntity detailEntity,DateTime? EndTime,string Remarks);

        /// <summary>
        /// 完成变更
        /// </summary>
        [OperationContract]
        int ChangeDetailEndPreposition(GroutingLineDetailEntity detailEntity,DateTime? EndTime,string Remarks);

        /// <summary>
        /// 停止生产
        /// </summary>
        [OperationContract]
        int StopDetail(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity);

        /// <summary>
        /// 开始生产
        /// </summary>
        [OperationContract]
        int StartDetail(int GroutingLineDetailID);

        /// <summary>
        /// 变更整条线Pre
        /// </summary>
        [OperationContract]
        int ChangeAllLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList,DateTime? startTime,string Rreason);

        /// <summary>
        /// 完成整条线
        /// </summary>
        [OperationContract]
        int ChangeAllLineEnd(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList,DateTime? endTime,string remarks);

        /// <summary>
        /// 验证生产工段
        /// </summary>
        [OperationContract]
        bool GroutingLineCodeIsRepeat(string GroutingLineCode);

        /// <summary>
        /// 变更模具后的数据修改
        /// </summary>
        [OperationContract]
        int ChangeDetailPostposition(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity);

        /// <summary>
        /// 完成变更修改
        /// </summary>
        [OperationContract]
        int ChangeDetailEndPostposition(GroutingLineDetailEntity detailEntity, GMouldHistoryEntity historyEntity);

        /// <summary>
        /// 修改完成
        /// </summary>
        [OperationContract]
        int UpdateLine(GroutingLineEntity groutingLineEntity, List<GroutingLineDetailEntity> detailList);

        /// <summary>
        /// 修改完成-新加的模具配模详细
        /// </summary>
        [OperationContract]
        int UpdateLineEnd(GroutingLineEntity groutingLineEntity, List<GroutingLineDetailEntity> detailList, int detailNewGoodsId);

        /// <summary>
        /// 根据传入　投产时间　取得当前生效工单和下一工单
        /// </summary>
        [OperationContract]
        DataSet GetLineChange(GetLineChangeEntity glcEntity);

        /// <summary>
        /// 获取班次设定记录集
        /// </summary>
        [OperationContract]
        DataSet SearchClassesSetting(SearchClassesSettingEntity searchEntity);

        /// <summary>
        /// 获取明细值
        /// </summary>
        [OperationContract]
        DataSet SearchClassesDetail(int classesSettingID);

        /// <summary>
        /// 更新或保存班次设定(主表和明细表)
        /// </summary>
        [OperationContract]
        int SaveClassesSetting(ClassesSettingEntity setEntity, DataTable dtClassesSetting);

        /// <summary>
        /// 当前QMS检验中ID数量大于1时不允许删除
        /// </summary>
        [OperationContract]
        bool GetAllowDelete(int procedureID);

        /// <summary>
        /// 修改生产线是否要准备生产
        /// </summary>
        [OperationContract]
        int UpdateProductionLine(ProductionLineEntity productionLine);

        /// <summary>
        /// 新加工序主表，明细和操作人
        /// </summary>
        [OperationContract]
        int SaveProcedureInfo(ProcedureEntity procedure);

        /// <summary>
        /// 作业报道结果查询
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPM2105Data(GroutingDailyEntity se);

        /// <summary>
        /// 作业报道
        /// </summary>
        [OperationContract]
        ServiceResultEntity SetFPM2105Data(int? groutingLineID, int? groutingDailyID, string groutingDailyDetailIDs, DateTime groutingDate, string groutingUserCode, int? goodsID);

        /// <summary>
        /// 作业报道取消
        /// </summary>
        [OperationContract]
        ServiceResultEntity SetFPM2105CancelBarCodeData(string BarCodes);

        /// <summary>
        /// Takes a grouting line ID and an int ValueFlag and returns an int. Both arrive as plain
        /// ints, so the contract lets through zero, negative or any other value, and any limit on
        /// ValueFlag can only be enforced by the implementation. Changing what a flag value means
        /// needs every caller and the implementation changed together, because the signature cannot
        /// catch a mismatch.
        /// </summary>
        [OperationContract]
        int SaveGroutingLineValueFlag(int GroutingLineID,int ValueFlag);

        /// <summary>
        /// 添加生产工段
        /// </summary>
        [OperationContract]
        int AddGroutingLine_New(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList, List<GroutingLineUserEntity> detailUserList);

        /// <summary>
        /// 修改生产工段
        /// </summary>
        [OperationContract]
        int UpdateGroutingLine_New(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList, List<GroutingLineUserEntity> detailUserList, List<GroutingLineDetailEntity> UpdatedetailList);

        /// <summary>
        /// 根据工序ID查询工序详细
        /// </summary>
        [OperationContract]
        DataSet GetGroutingLineUserDetailByMainId(int GroutingLineID);

        /// <summary>
        /// 停止生产明细
        /// </summary>
        [OperationContract]
        int StopGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 开启投产明细
        /// </summary>
        [OperationContract]
        int StartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 维修开启投产明细
        /// </summary>
        [OperationContract]
        int RepairStartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 维修结束投产明细
        /// </summary>
        [OperationContract]
        int RepairEndGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 更换模具开启投产明细
        /// </summary>
        [OperationContract]
        int ChangeGMouldStartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 更换模具结束投产明细
        /// </summary>
        [OperationContract]
        ServiceResultEntity ChangeGMouldEndGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 修改开启投产明细
        /// </summary>
        [OperationContract]
        int UpdateLineStartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 修改结束投产明细
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateLineEndGroutingLineDetail(DataTable dtGroutingLineDetail, int goodsID);

        /// <summary>
        /// 变更整条线开启投产明细 - 修改订单追加订单 撤单停产 只修改开始时间
        /// </summary>
        [OperationContract]
        int UpdateAllLineStartGroutingLineDetail(DataTable dtGroutingLineDetail, int groutingLineID, DateTime lineOPTimeStamp);

        /// <summary>
        /// 变更整条线结束投产明细
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateAllLineEndGroutingLineDetail(DataTable dtGroutingLineDetail, DataTable oldDetail, int groutingLineID, DateTime lineOPTimeStamp);

        /// <summary>
        /// 卸模开启明细
        /// </summary>
        [OperationContract]
        int UnloadGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 条件查询模具信息
        /// </summary>
        [OperationContract]
        DataSet GetGMouldRecordInfoByMainId(GMouldRecordEntity entity);

        /// <summary>
        /// 新加工段 - (速度尾排用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddGroutingLine_NewLine(GroutingLineEntity ginfo, DataTable detailList, DataTable detailUserList);

        /// <summary>
        /// 修改工段 - (速度尾排用)
        /// </summary>
        [OperationContract]
        ServiceResultEntity UpdateGroutingLine_NewLine(GroutingLineEntity ginfo, DataTable detailList, DataTable detailUserList, DataTable UpdatedetailList);
    }
}
