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
        /// <param name="lineID">生产线ID</param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetProductionLineDetail(int lineID);

        /// <summary>
        /// 保存生产线（主表、子表）
        /// </summary>
        /// <param name="productionLine">生产线主表实体</param>
        /// <returns></returns>
        [OperationContract]
        int SaveProductionLine(ProductionLineEntity productionLine);

        /// <summary>
        /// 根据条件查找生产线
        /// </summary>
        /// <param name="productionLine">实体</param>
        /// <returns></returns>
        [OperationContract]
        DataSet SearchProductionLine(ProductionLineEntity productionLine);

        /// <summary>
        /// 开启停止投产
        /// </summary>
        /// <param name="lineID">ID</param>
        /// <param name="flag">启动标志 0：启动 1：停止(结束生产)</param>
        /// <returns></returns>
        [OperationContract]
        int StopProductionLine(int lineID, int flag);

        /// <summary>
        /// 直接取得生产工段表数据
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <returns>DataSet</returns>
        [OperationContract]
        DataSet GetGroutingLine(GroutingLineEntity ginfo);

        /// <summary>
        /// 添加生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <returns>添加成功返回(0),失败返回(1)</returns>
        [OperationContract]
        int AddGroutingLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList);

        /// <summary>
        /// 修改生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <returns></returns>
        [OperationContract]
        int UpdateGroutingLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList);

        /// <summary>
        /// 根据生产工段ID获取生产工段详细信息
        /// </summary>
        /// <param name="gid">生产工段ID</param>
        /// <param name="gids">生产工段IDs</param>
        /// <param name="PurviewTypeId">权限类型ID</param>
        /// <returns>DataSet</returns>
        [OperationContract]
        DataSet GetGroutingLineDetailByMainId(int gid, string gids, int PurviewTypeId);

        /// <summary>
        /// 根据生产工序模具配模表ID与明细查找对应的模具配模记录
        /// </summary>
        /// <param name="gid">生产工序模具配模表ID</param>
        /// <param name="did">详细ID</param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetMouldRecordByMainId(int? gid, int? did,DateTime? TimeStart,DateTime? TimeEnd);

        /// <summary>
        /// 根据生产工序模具配模表ID与明细查找对应的模具配模历史记录
        /// </summary>
        /// <param name="gid">生产工序模具配模表ID</param>
        /// <param name="did">详细ID</param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetMouldHistoryByMainId(int? gid, int? did, DateTime? TimeStart, DateTime? TimeEnd);

        /// <summary>
        /// 更新模具配模历史表
        /// </summary>
        /// <param name="recordEntity">模具配模历史表模型</param>
        /// <returns></returns>
        [OperationContract]
        int UpdateMouldRecordEndTime(GMouldRecordEntity recordEntity);

        /// <summary>
        /// 变更明细Pre
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="recordEntity">模具配模记录实体</param>
        /// <param name="historyEntity">模具配模历史记录实体</param>
        /// <returns></returns>
        [OperationContract]
        int ChangeDetailPreposition(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity, GMouldHistoryEntity historyEntity);

        /// <summary>
        /// 告修明细Add
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="recordEntity">模具配模记录实体</param>
        /// <returns></returns>
        [OperationContract]
        int RepAirDetail(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity);

        /// <summary>
        /// 完成告修
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="EndTime">结束变换时间</param>
        /// <param name="Remarks">原因</param>
        /// <returns></returns>
        [OperationContract]
        int RepAirDetailEnd(GroutingLineDetailEntity detailEntity,DateTime? EndTime,string Remarks);

        /// <summary>
        /// 完成变更
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="EndTime">结束变换时间</param>
        /// <param name="Remarks">原因</param>
        /// <returns></returns>
        [OperationContract]
        int ChangeDetailEndPreposition(GroutingLineDetailEntity detailEntity,DateTime? EndTime,string Remarks);

        /// <summary>
        /// 停止生产
        /// </summary>
        /// <param name="detailEntity">详细实体</param>
        /// <param name="recordEntity">模具记录表实体</param>
        /// <returns></returns>
        [OperationContract]
        int StopDetail(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity);

        /// <summary>
        /// 开始生产
        /// </summary>
        /// <param name="GroutingLineDetailID">生产工序模具配模编号</param>
        /// <returns></returns>
        [OperationContract]
        int StartDetail(int GroutingLineDetailID);

        /// <summary>
        /// 变更整条线Pre
        /// </summary>
        /// <param name="ginfo"></param>
        /// <param name="detailList"></param>
        /// <returns></returns>
        [OperationContract]
        int ChangeAllLine(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList,DateTime? startTime,string Rreason);

        /// <summary>
        /// 完成整条线
        /// </summary>
        /// <param name="ginfo">生产工序模具配模实体</param>
        /// <param name="detailList">生产工序模具配模详细集合</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="remarks">备注</param>
        /// <returns></returns>
        [OperationContract]
        int ChangeAllLineEnd(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList,DateTime? endTime,string remarks);

        /// <summary>
        /// 验证生产工段
        /// </summary>
        /// <param name="GroutingLineCode">生产工段代码</param>
        /// <returns>true:存在，false:不存在</returns>
        [OperationContract]
        bool GroutingLineCodeIsRepeat(string GroutingLineCode);

        /// <summary>
        /// 变更模具后的数据修改
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="recordEntity">模具配模记录实体</param>
        /// <returns></returns>
        [OperationContract]
        int ChangeDetailPostposition(GroutingLineDetailEntity detailEntity, GMouldRecordEntity recordEntity);

        /// <summary>
        /// 完成变更修改
        /// </summary>
        /// <param name="detailEntity">工序明细实体</param>
        /// <param name="historyEntity">模具配模历史记录实体</param>
        /// <returns></returns>
        [OperationContract]
        int ChangeDetailEndPostposition(GroutingLineDetailEntity detailEntity, GMouldHistoryEntity historyEntity);

        /// <summary>
        /// 修改完成
        /// </summary>
        /// <param name="groutingLineEntity">生产工序模具配模实体</param>
        /// <param name="detailList">生产工序模具配模详细集合</param>
        /// <returns></returns>
        [OperationContract]
        int UpdateLine(GroutingLineEntity groutingLineEntity, List<GroutingLineDetailEntity> detailList);

        /// <summary>
        /// 修改完成-新加的模具配模详细
        /// </summary>
        /// <param name="groutingLineEntity">生产工序模具配模实体</param>
        /// <param name="detailList">生产工序模具配模详细集合</param>
        /// <returns></returns>
        [OperationContract]
        int UpdateLineEnd(GroutingLineEntity groutingLineEntity, List<GroutingLineDetailEntity> detailList, int detailNewGoodsId);

        /// <summary>
        /// 根据传入　投产时间　取得当前生效工单和下一工单
        /// </summary>
        /// <param name="glcEntity">取得变更的实体</param>
        /// <returns></returns>
        [OperationContract]
        DataSet GetLineChange(GetLineChangeEntity glcEntity);

        /// <summary>
        /// 获取班次设定记录集
        /// </summary>
        /// <param name="searchEntity">查询条件实体</param>
        /// <returns>班次设定记录集(0编辑权限,1执行单位)</returns>
        [OperationContract]
        DataSet SearchClassesSetting(SearchClassesSettingEntity searchEntity);

        /// <summary>
        /// 获取明细值
        /// </summary>
        /// <param name="classesSettingID">班次设定ID</param>
        /// <returns>班次设定记录集(0编辑权限,1执行单位)</returns>
        [OperationContract]
        DataSet SearchClassesDetail(int classesSettingID);

        /// <summary>
        /// 更新或保存班次设定(主表和明细表)
        /// </summary>
        /// <param name="setEntity">单据表Model</param>
        /// <param name="dtClassesSetting">班次设定明细</param>
        /// <returns>更新或保存结果</returns>
        [OperationContract]
        int SaveClassesSetting(ClassesSettingEntity setEntity, DataTable dtClassesSetting);

        /// <summary>
        /// 当前QMS检验中ID数量大于1时不允许删除
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <returns>true:允许删除,反之</returns>
        [OperationContract]
        bool GetAllowDelete(int procedureID);

        /// <summary>
        /// 修改生产线是否要准备生产
        /// </summary>
        /// <param name="productionLine"></param>
        /// <returns></returns>
        [OperationContract]
        int UpdateProductionLine(ProductionLineEntity productionLine);

        /// <summary>
        /// 新加工序主表，明细和操作人
        /// </summary>
        /// <param name="procedure"></param>
        /// <returns></returns>
        [OperationContract]
        int SaveProcedureInfo(ProcedureEntity procedure);

        /// <summary>
        /// 作业报道结果查询
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity GetFPM2105Data(GroutingDailyEntity se);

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
        [OperationContract]
        ServiceResultEntity SetFPM2105Data(int? groutingLineID, int? groutingDailyID, string groutingDailyDetailIDs, DateTime groutingDate, string groutingUserCode, int? goodsID);

        /// <summary>
        /// 作业报道取消
        /// </summary>
        /// <param name="BarCodes"></param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity SetFPM2105CancelBarCodeData(string BarCodes);

        [OperationContract]
        int SaveGroutingLineValueFlag(int GroutingLineID,int ValueFlag);

        /// <summary>
        /// 添加生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <param name="detailUserList">生产工段操作人详细LIST</param>
        /// <returns>添加成功返回(0),失败返回(1)</returns>
        [OperationContract]
        int AddGroutingLine_New(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList, List<GroutingLineUserEntity> detailUserList);

        /// <summary>
        /// 修改生产工段
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细LIST</param>
        /// <param name="detailUserList">生产工段操作人详细LIST</param>
        /// <param name="UpdatedetailList">生产线订单被修改的LIST(换订单等)</param>
        /// <returns>修改成功返回(0),失败返回(1)</returns>
        [OperationContract]
        int UpdateGroutingLine_New(GroutingLineEntity ginfo, List<GroutingLineDetailEntity> detailList, List<GroutingLineUserEntity> detailUserList, List<GroutingLineDetailEntity> UpdatedetailList);

        /// <summary>
        /// 根据工序ID查询工序详细
        /// </summary>
        /// <param name="GroutingLineID">工序ID</param>
        /// <returns>DataSet</returns>
        [OperationContract]
        DataSet GetGroutingLineUserDetailByMainId(int GroutingLineID);

        /// <summary>
        /// 停止生产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int StopGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int StartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 维修开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int RepairStartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 维修结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int RepairEndGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 更换模具开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int ChangeGMouldStartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 更换模具结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity ChangeGMouldEndGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 修改开启投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int UpdateLineStartGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 修改结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <param name="goodsID">品名ID</param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity UpdateLineEndGroutingLineDetail(DataTable dtGroutingLineDetail, int goodsID);

        /// <summary>
        /// 变更整条线开启投产明细 - 修改订单追加订单 撤单停产 只修改开始时间
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        int UpdateAllLineStartGroutingLineDetail(DataTable dtGroutingLineDetail, int groutingLineID, DateTime lineOPTimeStamp);

        /// <summary>
        /// 变更整条线结束投产明细
        /// </summary>
        /// <param name="dtGroutingLineDetail">工序明细表DataTable</param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity UpdateAllLineEndGroutingLineDetail(DataTable dtGroutingLineDetail, DataTable oldDetail, int groutingLineID, DateTime lineOPTimeStamp);

        /// <summary>
        /// 卸模开启明细
        /// </summary>
        /// <param name="dtGroutingLineDetail"></param>
        /// <returns></returns>
        [OperationContract]
        int UnloadGroutingLineDetail(DataTable dtGroutingLineDetail);

        /// <summary>
        /// 条件查询模具信息
        /// </summary>
        /// <param name="entity">查询实体</param>
        /// <returns>DataSet</returns>
        [OperationContract]
        DataSet GetGMouldRecordInfoByMainId(GMouldRecordEntity entity);

        /// <summary>
        /// 新加工段 - (速度尾排用)
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细DataTable</param>
        /// <param name="detailUserList">生产工段操作人详细DataTable</param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity AddGroutingLine_NewLine(GroutingLineEntity ginfo, DataTable detailList, DataTable detailUserList);

        /// <summary>
        /// 修改工段 - (速度尾排用)
        /// </summary>
        /// <param name="ginfo">生产工段Model</param>
        /// <param name="detailList">生产工段详细DataTable</param>
        /// <param name="detailUserList">生产工段操作人详细DataTable</param>
        /// <param name="UpdatedetailList">生产线订单被修改的DataTable(换订单等)</param>
        /// <returns></returns>
        [OperationContract]
        ServiceResultEntity UpdateGroutingLine_NewLine(GroutingLineEntity ginfo, DataTable detailList, DataTable detailUserList, DataTable UpdatedetailList);
    }
}
