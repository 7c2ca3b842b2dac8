/*
 * Implements the IPMModule contract as a WCF service. Each public operation wraps its arguments in
 * an anonymous delegate and hands it, together with the service instance, to
 * ServiceInvoker.Invoke, then returns whatever Invoke returns. Inside the delegate the call is
 * forwarded to PMModuleLogic, PMModuleLogicDAL or PMModuleLogicNew, and many forwards add
 * this.SUserInfo from ServicesBase, which is read when the delegate runs rather than when it is
 * built. The class declares no fields, and the behavior attribute gives each request its own
 * instance, so no data is kept here between calls.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Data;
using System.Data.Common;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Service.PMModuleLogic;
using Brisalin.IBOSS.PRD.Service.ReportModuleLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// Allowed lets the service run whether or not the host turns on ASP.NET compatibility mode. In
    /// the next attribute, PerCall gives each request a fresh instance, so ConcurrencyMode.Multiple
    /// never makes two requests share one instance. UseSynchronizationContext = false keeps WCF
    /// from posting calls to a captured synchronization context. ConfigurationName must match the
    /// service entry in the host configuration, or the endpoints declared there will not bind to
    /// this class.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "PMModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class PMModuleService : ServicesBase, IPMModule
    {

        #region IPMModule 成员
        /// <summary>
        /// WCF's default instancing needs a public parameterless constructor to build one instance
        /// per call; this one does nothing beyond running the ServicesBase constructor.
        /// </summary>
        public PMModuleService()
            : base()
        {
            
        }

        /// <summary>
        /// 生产月报取得生产月报資料
        /// </summary>
        /// <returns></returns>
        public System.Data.DataSet GetFPM0101SData(FPM0101_SE se)
        {

            // The delegate captures se and this; its body runs only when ServiceInvoker.Invoke
            // calls it, and Invoke's result, typed by what the delegate returns, is what the
            // client receives. The same pattern is repeated by the operations below.
            return ServiceInvoker.Invoke(this, delegate()
            {
                // This is the one operation in the class routed to PMModuleLogicNew instead of
                // PMModuleLogic; se and the caller's SUserInfo are passed through unchanged.
                return PMModuleLogicNew.GetFPM0101SData(se, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取勾缝机生产日报
        /// </summary>
        /// <param name="groutingDailyEntity">勾缝机生产日报查询条件</param>
        /// <returns></returns>
        public DataSet GetGroutingDaily(GroutingDailyEntity groutingDailyEntity)
        {
            // The query entity is forwarded as received, so any defaulting or validation of its
            // fields happens inside PMModuleLogic, not at this layer.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetGroutingDaily(groutingDailyEntity, this.SUserInfo);
            });

        }

        /// <summary>
        /// 获取勾缝机生产日报明细
        /// </summary>
        /// <param name="DailyMainId">日报主表ID</param>
        /// <returns></returns>
        public DataSet GetGroutingDailyDetailByMainId(int DailyMainId)
        {
            // DailyMainId is not range-checked here; a zero or negative ID reaches PMModuleLogic
            // unchanged, and the result depends on how that layer handles it.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetGroutingDailyDetailByMainId(DailyMainId, this.SUserInfo);
            });
        }

        /// <summary>
        /// 新增勾缝机日报
        /// </summary>
        /// <param name="groutingDailyEntityList">日报主表对象集合</param>
        /// <param name="dailyDetailEntityList">日报明细对象集合</param>
        /// <returns></returns>
        public int AddGroutingDaily(List<GroutingDailyEntity> groutingDailyEntityList, List<GroutingDailyDetailEntity> dailyDetailEntityList)
        {

            return ServiceInvoker.Invoke(this, delegate()
            {
                // Header rows and detail rows travel together in a single PMModuleLogicDAL call.
                // Null or empty lists are not rejected at this layer; the data layer receives
                // exactly what the client sent.
                return PMModuleLogicDAL.AddGroutingDaily(groutingDailyEntityList, dailyDetailEntityList, this.SUserInfo);
            });
        }

        /// <summary>
        /// 保存勾缝机生成日报
        /// </summary>
        /// <param name="dailyDetailList">日报明细</param>
        /// <returns></returns>
        public int UpdateGroutingDaily(List<GroutingDailyDetailEntity> dailyDetailList)
        {
            // Only detail rows are sent for the update; the int returned is passed back from
            // PMModuleLogicDAL.UpdateGroutingDaily without any change.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.UpdateGroutingDaily(dailyDetailList, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取得勾缝机产品基本信息
        /// </summary>
        /// <param name="DailyDetailId"></param>
        /// <returns>产品信息字符串</returns>
        public string GetGroutingProductByDetailId(int DailyDetailId)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Unlike most lookups in this class, the result is a plain string rather than a
                // DataSet; the detail ID and SUserInfo are forwarded as received.
                return PMModuleLogic.GetGroutingProductByDetailId(DailyDetailId, this.SUserInfo);
            });
        }

        /// <summary>
        /// 修改产品条码
        /// </summary>
        /// <param name="barCode">原条码</param>
        /// <param name="barCodeUpdate">修改后条码</param>
        /// <returns></returns>
        public int UpdateBarCode(string barCode, string barCodeUpdate)
        {
            // Both arguments are strings in the order old code, new code. Swapping them at a call
            // site still compiles but would rename in the opposite direction, so keep this order
            // when editing.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.UpdateBarCode(barCode, barCodeUpdate, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取得勾缝线某天可生产模量
        /// </summary>
        /// <param name="GroutingLineID">勾缝机线别</param>
        /// <param name="GroutingDate">生产日期</param>
        /// <returns></returns>
        public int GetCanManyTimes(int GroutingLineID, DateTime GroutingDate)
        {
            // No SUserInfo is passed along here; only the line ID and the date reach
            // PMModuleLogic.GetCanManyTimes.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetCanManyTimes(GroutingLineID, GroutingDate);
            });
        }

        /// <summary>
        /// 取得勾缝机某月未填写条码记录
        /// </summary>
        /// <param name="GroutingLineIds"></param>
        /// <param name="GroutingDateStart"></param>
        /// <param name="GroutingDateEnd"></param>
        /// <returns></returns>
        public DataSet GetGDailyDetailLeftBarCode(string GroutingLineIds, DateTime? GroutingDateStart, DateTime? GroutingDateEnd)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Both dates are nullable and are forwarded as they are, so an open start or end
                // (null) reaches PMModuleLogic unchanged. GroutingLineIds is a single string, and
                // its format is decided by the logic layer.
                return PMModuleLogic.GetGDailyDetailLeftBarCode(GroutingLineIds, GroutingDateStart, GroutingDateEnd, this.SUserInfo);
            });
        }

        /// <summary>
        /// 添加条码
        /// </summary>
        /// <param name="dailyDetailList">条码对象集合</param>
        /// <returns></returns>
        public int AddBarCode(List<GroutingDailyDetailEntity> dailyDetailList, string ScrapIds)
        {
            // ScrapIds travels as one string beside the detail list; how it is split or matched is
            // left to PMModuleLogicDAL.AddBarCode.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.AddBarCode(dailyDetailList, ScrapIds, this.SUserInfo);
            });
        }

        /// <summary>
        /// 条码是否重复
        /// </summary>
        /// <param name="BarCodes">条码字符串</param>
        /// <returns></returns>
        public string BarCodesIsRepeat(string BarCodes)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along; the check gets only the BarCodes string, and its
                // answer comes back as a string rather than a flag.
                return PMModuleLogicDAL.BarCodesIsRepeat(BarCodes);
            });
        }

        /// <summary>
        /// 勾缝日报，根据模套编号取得当天生产记录中最大的模号数
        /// </summary>
        /// <param name="MouldCode"></param>
        /// <returns></returns>
        public int GetMaxGroutingCountByMouldCode(string MouldCode, DateTime inTime)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The mould code and inTime are the only inputs; no SUserInfo is passed along, and
                // inTime is forwarded without truncating it to a date.
                return PMModuleLogicDAL.GetMaxGroutingCountByMouldCode(MouldCode, inTime);
            });
        }

        /// <summary>
        /// 根据模号取得最近一次生产记录的模套编号
        /// </summary>
        /// <param name="GroutingLineDetailID"></param>
        /// <param name="inTime"></param>
        /// <returns></returns>
        public string GetMouldCodeFromHistoryByTime(int GroutingLineDetailID, DateTime inTime)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The line detail ID and inTime go to PMModuleLogicDAL unchanged; no SUserInfo is
                // passed along.
                return PMModuleLogicDAL.GetMouldCodeFromHistoryByTime(GroutingLineDetailID, inTime);
            });
        }

        /// <summary>
        /// 根据条码(MouldCode)获取勾缝机生产日报
        /// </summary>
        /// <param name="gbEntity">勾缝机条码查询条件</param>
        /// <returns></returns>
        public DataSet GetBarCode(GetBarCodeEntity gbEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The whole query entity and SUserInfo are forwarded; the result is returned as
                // the DataSet the logic layer builds.
                return PMModuleLogic.GetBarCode(gbEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据前段传入的条件查找报废品信息
        /// </summary>
        /// <param name="selectProEntity">前段传入的值</param>
        /// <returns>返回满足条件的报废品信息</returns>
        public DataSet GetScrapProduct(ScrapProductEntity selectProEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The entity is passed as received; any empty or null filter fields are
                // interpreted by PMModuleLogic.GetScrapProduct.
                return PMModuleLogic.GetScrapProduct(selectProEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 判断条码查在产品和生产数据中是否存在
        /// </summary>
        /// <param name="BarCode">条码</param>
        /// <returns></returns>
        public DataSet GetInProductionAndProductionData(string BarCode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Only the barcode and SUserInfo are sent; the returned DataSet carries whatever
                // tables PMModuleLogic puts in it for both checks.
                return PMModuleLogic.GetInProductionAndProductionData(BarCode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 报废记录的添加
        /// </summary>
        /// <param name="SProductEntity">报废记录实体类</param>
        /// <param name="RProcedureEntity">责任工序实体类</param>
        /// <param name="SResponsibleList">责任人实体类列表</param>
        /// <returns></returns>
        public int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, List<ScrapResponsibleEntity> SResponsibleList)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The scrap record, its responsible procedure and the list of responsible people
                // go to the data layer in one call, so they are handled together there rather than
                // saved one by one here.
                return PMModuleLogicDAL.AddScrapProduct(SProductEntity, RProcedureEntity, SResponsibleList, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据责任工序ID查找责任人信息
        /// </summary>
        /// <param name="ResponProcedureId"></param>
        /// <returns></returns>
        public DataSet GetScrapResponsibleByResponProcedureID(int ResponProcedureId)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along; the lookup depends only on the ID given.
                return PMModuleLogic.GetScrapResponsibleByResponProcedureID(ResponProcedureId);
            });
        }

        /// <summary>
        /// 根据报废品ID查找责任人信息
        /// </summary>
        /// <param name="SPId"></param>
        /// <returns></returns>
        public DataSet GetScrapResponsibleBySPId(int SPId)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along here either; the same responsible-person data is
                // reached by scrap-product ID instead of procedure ID.
                return PMModuleLogic.GetScrapResponsibleBySPId(SPId);
            });
        }

        /// <summary>
        /// 报废记录的修改
        /// </summary>
        /// <param name="UpdateSProductEntity">报废记录实体类</param>
        /// <param name="UpdateRProcedureEntity">责任工序实体类</param>
        /// <param name="UpdateSResponsibleList">修改后责任人列表</param>
        /// <param name="YSResponsibleList">原责任人列表</param>
        /// <returns></returns>
        public int UpdateScrapProduct(ScrapProductEntity UpdateSProductEntity, ResponProcedureEntity UpdateRProcedureEntity, List<ScrapResponsibleEntity> UpdateSResponsibleList, List<ScrapResponsibleEntity> YSResponsibleList)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The two lists share one type, and their order is fixed: the edited list comes
                // third and the original list fourth. Passing them the other way round compiles
                // but gives the data layer reversed inputs.
                return PMModuleLogicDAL.UpdateScrapProduct(UpdateSProductEntity, UpdateRProcedureEntity, UpdateSResponsibleList, YSResponsibleList, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据报废品ID查找责任工序
        /// </summary>
        /// <param name="SPId"></param>
        /// <returns></returns>
        public DataSet GetResponProcedureBySPId(int SPId)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along; the procedure rows are looked up by scrap-product
                // ID alone.
                return PMModuleLogic.GetResponProcedureBySPId(SPId);
            });
        }

        /// <summary>
        /// 报废记录审核检查
        /// </summary>
        /// <param name="BarCode"></param>
        /// <returns>0:未报废 1:未审核 2：已审核 </returns>
        public string ScrapProductChack(string BarCode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The status travels as a string, not an int, so callers compare against string
                // values.
                return PMModuleLogic.ScrapProductChack(BarCode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 报废审核功能
        /// </summary>
        /// <param name="spEntity"></param>
        /// <returns></returns>
        public int AuditScrapProduct(ScrapProductEntity spEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The whole entity and SUserInfo go to PMModuleLogicDAL.AuditScrapProduct, which
                // returns the int sent back here.
                return PMModuleLogicDAL.AuditScrapProduct(spEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 开启在产品和生产数据记录
        /// </summary>
        /// <param name="inProduction">在产品实体</param>
        /// <param name="productionData">生产数据实体</param>
        public void OpenInProductionAndProductionData(InProductionEntity inProduction,ProductionDataEntity productionData)
        {
        }

        /// <summary>
        /// 条码唯一性检查
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetInProductionByBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along; the uniqueness check depends on the barcode only.
                return PMModuleLogic.GetInProductionByBarcode(barcode);
            });
        }

        /// <summary>
        /// 检索在产品中生产数据
        /// </summary>
        /// <param name="searchEntity"></param>
        public DataTable SearchProductionData(SearchProductionDataEntity searchEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // This search forwards only the entity, with no SUserInfo, and returns a DataTable
                // rather than a DataSet.
                return PMModuleLogic.SearchProductionData(searchEntity);
            });
        }

        /// <summary>
        /// 获取刷坯生产数据
        /// </summary>
        /// <param name="searchEntity"></param>
        /// <returns></returns>
        public DataTable GetProductionData(SearchProductionDataEntity searchEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Same entity type as SearchProductionData, but this call also forwards SUserInfo
                // and reaches a different logic method.
                return PMModuleLogic.GetProductionData(searchEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取刷坯生产数据（移动端）
        /// </summary>
        /// <param name="searchEntity"></param>
        /// <returns></returns>
        public DataTable GetProductionDataPDA(SearchProductionDataEntity searchEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Same inputs as GetProductionData, routed to the separate
                // PMModuleLogic.GetProductionDataPDA method so the two result shapes can differ.
                return PMModuleLogic.GetProductionDataPDA(searchEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据工序ID获取工序数据实体
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <returns></returns>
        public ProcedureEntity GetProcedureDataEntityByID(int procedureID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Returns a typed ProcedureEntity instead of a DataSet; the ID and SUserInfo are
                // forwarded as received.
                return PMModuleLogic.GetProcedureDataEntityByID(procedureID, this.SUserInfo);
            });
        }

        /// <summary>
        /// 验证登陆用户是否前工序工作
        /// </summary>
        /// <param name="procedureId">工序ID</param>
        public DataSet DecideUserInProcedure(int procedureId, int userID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The user is taken from the userID argument, not from SUserInfo, so the check can
                // be made for any user ID the client supplies.
                return PMModuleLogic.DecideUserInProcedure(procedureId, userID);
            });
        }

        /// <summary>
        /// 检查条码扫描
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public DataSet CheckBarcode(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The fourth argument is always false at this endpoint; CheckBarcodeDeliverMud
                // below passes false in the same way to its own logic method.
                return PMModuleLogic.CheckBarcode(procedureID, barcode, this.SUserInfo, false);
            });
        }

        /// <summary>
        /// 检查工序和操作用户
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <param name="UserCode">用户代码</param>
        /// <returns></returns>
        public CheckProcedureUserResult CheckProcedureUser(int procedureID, string UserCode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The user is identified by the UserCode string argument, while SUserInfo is
                // passed alongside it as a separate value.
                return PMModuleLogic.CheckProcedureUser(procedureID, UserCode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 保存生产数据
        /// </summary>
        /// <param name="productionData">生产数据实体</param>
        /// <returns></returns>
        public string SaveProductionData(ProductionDataEntity productionData)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The save result comes back as a string produced by
                // PMModuleLogicDAL.SaveProductionData.
                return PMModuleLogicDAL.SaveProductionData(productionData, this.SUserInfo);
            });
        }

        /// <summary>
        /// 添加工件
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <param name="barcodeTable">条码列表</param>
        /// <returns></returns>
        public DataTable AddWorkPiece(int procedureID, DataTable barcodeTable)
        {
            // A ref argument must be a variable, so procedureInfo is declared here, starts as
            // null, and is captured by the delegate below.
            ProcedureEntity procedureInfo = null;
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The ref variable is captured by the anonymous delegate; an anonymous method may
                // capture an outer local, but cannot capture a ref parameter of the enclosing
                // method.
                return PMModuleLogicDAL.AddWorkPiece(procedureID, barcodeTable, this.SUserInfo, ref procedureInfo);
            });
        }

        /// <summary>
        /// 检查窑车
        /// </summary>
        /// <param name="pProcedureId">工序ID</param>
        /// <param name="kilnCarCode">窑车编号</param>
        /// <param name="pModelType">模型类型</param>
        /// <returns></returns>
        public CheckKilnCarResultEntity CheckKilnCar(int pProcedureId, string kilnCarCode, int pModelType)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The procedure ID, kiln car code and model type go through unchanged with
                // SUserInfo; the typed result entity is returned as built by PMModuleLogic.
                return PMModuleLogic.CheckKilnCar(pProcedureId, kilnCarCode, pModelType, this.SUserInfo);
            });
        }

        /// <summary>
        /// 添加温度记录
        /// </summary>
        /// <param name="crEntity">温度记录实体</param>
        /// <returns></returns>
        public int AddCelsiusRecord(CelsiusRecordEntity crEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The entity is inserted through PMModuleLogicDAL; the returned int comes straight
                // from that call.
                return PMModuleLogicDAL.AddCelsiusRecord(crEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 修改温度记录
        /// </summary>
        /// <param name="crEntity">温度记录实体</param>
        /// <returns></returns>
        public int UpdateCelsiusRecord(CelsiusRecordEntity crEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Update goes through the same data class as AddCelsiusRecord, with the whole
                // entity and SUserInfo.
                return PMModuleLogicDAL.UpdateCelsiusRecord(crEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取温度记录
        /// </summary>
        /// <param name="celsiusRecordEntity">温度记录查询条件</param>
        /// <returns></returns>
        public DataSet GetCelsiusRecord(CelsiusRecordEntity celsiusRecordEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The entity doubles as the query condition; its fields are read by
                // PMModuleLogic.GetCelsiusRecord.
                return PMModuleLogic.GetCelsiusRecord(celsiusRecordEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取温度记录视图
        /// </summary>
        /// <param name="celsiusRecordEntity">温度记录查询条件</param>
        /// <returns></returns>
        public DataSet GetCelsiusRecordView(CelsiusRecordEntity celsiusRecordEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Same query entity as GetCelsiusRecord, sent to the separate view method so each
                // can return its own shape.
                return PMModuleLogic.GetCelsiusRecordView(celsiusRecordEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 编辑温度记录
        /// </summary>
        /// <param name="RecordTime">记录时间</param>
        /// <param name="dtCelsius">温度数据</param>
        /// <returns></returns>
        public int EditCelsiusRecord(DateTime RecordTime, DataTable dtCelsius)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // RecordTime and the whole table are sent in one call, so the edits in dtCelsius
                // are handled together in the data layer under that time.
                return PMModuleLogicDAL.EditCelsiusRecord(RecordTime, dtCelsius, this.SUserInfo);
            });
        }

        /// <summary>
        /// 删除温度记录
        /// </summary>
        /// <param name="recordID">记录ID</param>
        /// <returns></returns>
        public int DeleteCelsiusRecord(int recordID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Deletion is by ID only; the result int from PMModuleLogicDAL.DeleteCelsiusRecord
                // is returned unchanged.
                return PMModuleLogicDAL.DeleteCelsiusRecord(recordID, this.SUserInfo);
            });
        }

        /// <summary>
        /// 添加在途品
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <param name="productionDataEntitys">在途品信息列表</param>
        public string AddCheckBarcode(int procedureID, ProductionDataEntity[] productionDataEntitys)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The array is forwarded as is, so an empty or null array reaches
                // PMModuleLogicDAL.AddCheckBarcode unchanged; the outcome comes back as a string.
                return PMModuleLogicDAL.AddCheckBarcode(procedureID, productionDataEntitys, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取用户成型数量记录
        /// </summary>
        /// <param name="gcEntity">查询条件</param>
        /// <returns></returns>
        public DataSet GetGroutingCountByUser(GroutingCountByUserEntity gcEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The query entity and SUserInfo go through unchanged to
                // PMModuleLogic.GetGroutingCountByUser.
                return PMModuleLogic.GetGroutingCountByUser(gcEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据条码查询大件单柜记录
        /// </summary>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public DataSet GetKilnCarByBarCode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along; the barcode alone selects the record.
                return PMModuleLogic.GetKilnCarByBarCode(barcode);
            });
        }

        /// <summary>
        /// 查询产品检验不良记录
        /// </summary>
        /// <param name="ProductionDataID">生产数据ID</param>
        /// <returns></returns>
        public DataSet GetProductionDefectByProductionDataID(int ProductionDataID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // No SUserInfo is passed along; results are keyed only by the production data ID.
                return PMModuleLogic.GetProductionDefectByProductionDataID(ProductionDataID);
            });
        }

        /// <summary>
        /// Forwards the procedure ID to PMModuleLogic.GetReworkProcedureByProcedureID, with no
        /// SUserInfo, and returns its DataSet.
        /// </summary>
        public DataSet GetReworkProcedureByProcedureID(int procedureID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetReworkProcedureByProcedureID(procedureID);
            });
        }

        #region IPMModule 成员

        /// <summary>
        /// Forwards the search entity and SUserInfo to PMModuleLogic.GetInProductionData and
        /// returns the DataSet it builds.
        /// </summary>
        public DataSet GetInProductionData(SearchInProductionEntity searchInProductionEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetInProductionData(searchInProductionEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// Same shape as GetInProductionData, but with the finished-product search entity and its
        /// own logic method.
        /// </summary>
        public DataSet GetFinishedProductionData(SearchFinishedProductEntity searchFinishedProductionEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetFinishedProductionData(searchFinishedProductionEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// Passes the detail entity and SUserInfo to PMModuleLogic.GetSearchSemiTestListModule and
        /// returns the resulting DataSet.
        /// </summary>
        public DataSet GetSearchSemiTestListModule(SemiTestDetailEntity semiTestDetailEntity) {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.GetSearchSemiTestListModule(semiTestDetailEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// This check goes to PMModuleLogic and returns a typed CheckCancelLoadCar result; the
        /// matching write, AddCancelLoadCar, goes to PMModuleLogicDAL with the same two arguments.
        /// </summary>
        public CheckCancelLoadCar CheckCancelLoadCar(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.CheckCancelLoadCar(procedureID, barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// Takes the same procedure ID and barcode as CheckCancelLoadCar and performs the write
        /// through PMModuleLogicDAL, returning its string result.
        /// </summary>
        public string AddCancelLoadCar(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.AddCancelLoadCar(procedureID, barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// No SUserInfo is passed along; one production data ID selects the DataSet.
        /// </summary>
        public DataSet GetProductionDataByID(int productionDataID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetProductionDataByID(productionDataID);
            });
        }

        #endregion

        /// <summary>
        /// Returns an int procedure ID for the barcode, with no SUserInfo;
        /// GetCompleteProcedureIDPDA further down returns the same kind of lookup as a DataSet.
        /// </summary>
        public int GetCompleteProcedureID(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetCompleteProcedureID(barcode);
            });
        }

        /// <summary>
        /// This delete goes through PMModuleLogic rather than PMModuleLogicDAL, and no SUserInfo is
        /// passed along.
        /// </summary>
        public int DeleteProductionDataByID(int productionDataID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.DeleteProductionDataByID(productionDataID);
            });
        }

        /// <summary>
        /// No SUserInfo is passed along; the procedure ID alone selects the defects.
        /// </summary>
        public DataSet GetDefectByProcedure(int procedureID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetDefectByProcedure(procedureID);
            });
        }

        public DataSet GetDefectLocaionByGoodsID(int goodsID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetDefectLocaion(this.SUserInfo);
            });
        }

        /// <summary>
        /// This is the only forward in the class that passes SUserInfo.AccountID instead of
        /// SUserInfo itself. The property is read inside the delegate, so a null SUserInfo at that
        /// moment throws a NullReferenceException there.
        /// </summary>
        public DataSet GetDutyProcedureByBarCode(string barcode, int defectid)
        {
            return ServiceInvoker.Invoke(this, delegate() {
                return PMModuleLogic.GetDutyProcedureByBarCode(barcode, defectid, this.SUserInfo.AccountID); });
        }


        /// <summary>
        /// 根据在产品生产数据ID获取刷坯工号
        /// </summary>
        /// <param name="ProductionDataID"></param>
        /// <returns></returns>
        public DataSet GetDutyProcedureCodeByProductionDataID(int ProductionDataID)
        {
            // No SUserInfo is passed along; the lookup depends only on ProductionDataID.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetDutyProcedureCodeByProductionDataID(ProductionDataID);
            });
        }

        /// <summary>
        /// 获取刷坯责任工序记录
        /// </summary>
        /// <param name="barcode">条码</param>
        /// <param name="dutyProcedureID">刷坯责任工序</param>
        /// <returns></returns>
        public DataSet GetDutyProcedureCodeByBarCode(string barcode, int dutyProcedureID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The barcode and the duty procedure ID go through unchanged, with no SUserInfo.
                return PMModuleLogic.GetDutyProcedureCodeByBarCode(barcode, dutyProcedureID);
            });
        }



        /// <summary>
        /// 通过userID获取工号ID
        /// </summary>
        /// <param name="userID">用户ID:自己的ID</param>
        /// <returns></returns>
        public DataSet GetDutyJobsCodeByUser(int userID, int productionDataID)
        {
            // The user comes from the userID argument, not from SUserInfo; both ints are passed in
            // the same order they are received.
            return ServiceInvoker.Invoke(this, delegate() {
                return PMModuleLogic.GetDutyJobsCodeByUser(userID, productionDataID); });
        }

        /// <summary>
        ///获取工号
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <returns></returns>
        public DataSet GetDutyStaffByUserIDAndJobs(int productionDataID, int userID, int jobs)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // All three arguments are ints and are forwarded in the declared order
                // (productionDataID, userID, jobs), so a mix-up at a call site compiles without
                // warning.
                return PMModuleLogic.GetDutyStaffByUserIDAndJobs(productionDataID, userID, jobs);
            });

        }

        /// <summary>
        /// 查询刷坯不良统计单
        /// </summary>
        /// <param name="searchProgressRAPEntity"></param>
        /// <returns></returns>
        public DataSet SearcStaffAdminRAPInfo(SearchProgressRAPEntity searchProgressRAPEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The search entity and SUserInfo are forwarded as received to
                // PMModuleLogic.SearcStaffAdminRAPInfo.
                return PMModuleLogic.SearcStaffAdminRAPInfo(searchProgressRAPEntity, this.SUserInfo);
            });
        }
        /// <summary>
        /// 保存修改刷坯不良统计单的数据
        /// </summary>
        /// <param name="pProgressRAPEntity"></param>
        /// <param name="pStatus"></param>
        /// <returns></returns>
        public PMResultEntity SaveStaffProgressRAPInfo(PMProgressRAPEntity pProgressRAPEntity, WCFConstant.FormMode pStatus)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // pStatus is received second but passed last, after SUserInfo, matching the
                // parameter order of PMModuleLogicDAL.SaveStaffProgressRAPInfo.
                return PMModuleLogicDAL.SaveStaffProgressRAPInfo(pProgressRAPEntity, this.SUserInfo, pStatus);
            });
        }
        /// <summary>
        /// 刷坯不良单时时审核
        /// </summary>
        /// <param name="pProgressRAPEntity"></param>
        /// <param name="pState">True为审核通过，false为审核不通过</param>
        /// <returns></returns>
        public PMResultEntity SaveStaffProgressRAPApprovalInfo(PMProgressRAPEntity pProgressRAPEntity, bool pState)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The boolean goes through unchanged between the entity and SUserInfo; the typed
                // PMResultEntity is returned as built.
                return PMModuleLogicDAL.SaveStaffProgressRAPApprovalInfo(pProgressRAPEntity, pState, this.SUserInfo);
            });
        }
        /// <summary>
        /// 点击计算刷坯不良单的统计数据
        /// </summary>
        /// <param name="pRAPID"></param>
        /// <returns></returns>
        public PMResultEntity SetStaffProgressRAPValueFlag(int pRAPID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Only the record ID and SUserInfo are sent; the computation runs in
                // PMModuleLogicDAL.SetStaffProgressRAPValueFlag.
                return PMModuleLogicDAL.SetStaffProgressRAPValueFlag(pRAPID, this.SUserInfo);
            });
        }


        /// <summary>
        /// 根据条码查询半修品数据ID
        /// </summary>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public DataSet GetProductionByBarcode(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The procedure ID and barcode are forwarded in that order, with no SUserInfo.
                return PMModuleLogic.GetProductionByBarcode(procedureID, barcode);
            });
        }

        /// <summary>
        /// Same two arguments as GetProductionByBarcode, routed to the rework lookup, again with no
        /// SUserInfo.
        /// </summary>
        public DataSet GetReworkProcedureByBarcode(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetReworkProcedureByBarcode(procedureID, barcode);
            });
        }

        /// <summary>
        /// Returns an int ID for the barcode, with no SUserInfo passed along.
        /// </summary>
        public int GetCompleteProductionDataID(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetCompleteProductionDataID(barcode);
            });
        }

        /// <summary>
        /// One semi-test ID selects the DataSet; no SUserInfo is passed along.
        /// </summary>
        public DataSet GetSemiTestByID(int semiTestID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetSemiTestByID(semiTestID);
            });
        }

        /// <summary>
        /// This delete goes to PMModuleLogicDAL without SUserInfo, unlike UpdateSemiTestByID, which
        /// does pass it.
        /// </summary>
        public int DeleteSemiTestDataByID(int semiTestID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.DeleteSemiTestDataByID(semiTestID);
            });
        }

        /// <summary>
        /// The client sends the time stamp it last read; PMModuleLogicDAL.ValidateOPTimeStamp
        /// compares it with the stored record and returns an int result.
        /// </summary>
        public int ValidateOPTimeStamp(int semiTestID, DateTime opTimeStamp)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.ValidateOPTimeStamp(semiTestID, opTimeStamp);
            });
        }

        /// <summary>
        /// auditStatus is an int that is forwarded unchanged, together with SUserInfo.
        /// </summary>
        public int UpdateSemiTestByID(int semiTestID, int auditStatus)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.UpdateSemiTestByID (semiTestID, auditStatus, this.SUserInfo);
            });
        }

        /// <summary>
        /// The search entity and SUserInfo go to PMModuleLogic.SearchSemiTestList.
        /// </summary>
        public DataSet SearchSemiTestList(SemiTestEntity semiTestEntity)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.SearchSemiTestList(semiTestEntity, this.SUserInfo);
            });
        }

        /// <summary>
        /// One semi-test ID plus SUserInfo selects the detailed information.
        /// </summary>
        public DataSet SearchSemiTestInfo(int semitestID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.SearchSemiTestInfo(semitestID, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据userID，职责获取工号
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="jobs">刷坯工序</param>
        /// <returns></returns>
        public DataSet GetDutyStaffByUserJobsID(int jobs, int userID)
        {
            // The declared order is (jobs, userID), but the logic method takes (jobs, SUserInfo,
            // userID), so SUserInfo is inserted in the middle of the call.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetDutyStaffByUserJobsID(jobs, this.SUserInfo, userID);
            });

        }

        /// <summary>
        /// A semi-test detail ID plus SUserInfo is forwarded to
        /// PMModuleLogic.SearchSemiTestDetailInfo.
        /// </summary>
        public DataSet SearchSemiTestDetailInfo(int semitestDetailID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.SearchSemiTestDetailInfo (semitestDetailID, this.SUserInfo);
            });
        }

        /// <summary>
        /// Only the barcode is forwarded; no SUserInfo is passed along.
        /// </summary>
        public DataSet GetSubstandardInfo(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetSubstandardInfo(barcode);
            });
        }

        /// <summary>
        /// Only the barcode is forwarded to PMModuleLogic.GetReFine, with no SUserInfo.
        /// </summary>
        public DataSet GetReFine(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetReFine(barcode);
            });
        }

        /// <summary>
        /// Takes only jobs from the client; the user side comes from SUserInfo, not from an
        /// argument.
        /// </summary>
        public DataSet GetDutyStaffByUserID(int jobs)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetDutyStaffByUserID(jobs, this.SUserInfo);
            });
        }

        public int AddBarCodeMissing(string barcode,int produceid)
        {
            return 1;
        }

        /// <summary>
        /// The user ID argument and SUserInfo are both passed, with the explicit ID first.
        /// </summary>
        public DataSet GetMissedStaffByUserID(int userid)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetMissedStaffByUserID(userid, this.SUserInfo);
            });
        }

        /// <summary>
        /// 添加半检
        /// </summary>
        /// <param name="semiTestEntitys">半检信息列表</param>
        public string AddSemiTest(SemiTestEntity[] semiTestEntitys)
        {
            // The whole array is forwarded in one call, and the outcome comes back as a string
            // from PMModuleLogicDAL.AddSemiTest.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogicDAL.AddSemiTest(semiTestEntitys, this.SUserInfo);
            });
        }

        /// <summary>
        /// 检查干修品
        /// </summary>
        /// <param name="procedureID">工序ID</param>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public DataSet CheckDryRepairBarcode(int procedureID, string barcode)
        {
            // Unlike CheckBarcode, no fixed boolean is added; only the procedure ID, barcode and
            // SUserInfo are sent.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.CheckDryRepairBarcode(procedureID, barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 条码基本信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetGroutingProducttByBarCode(string barcode)
        {
            // Only the barcode is forwarded; no SUserInfo is passed along.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetGroutingProducttByBarCode(barcode);
            });
        }

        /// <summary>
        /// 判读条码是否报废并且修复
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public int GetSpecialRepairflagByBarcode(string barcode)
        {
            // Returns an int flag computed by PMModuleLogic.GetSpecialRepairflagByBarcode from the
            // barcode and SUserInfo.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetSpecialRepairflagByBarcode(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据窑车ID获取窑车产品
        /// </summary>
        /// <returns></returns>
        public DataSet GetKilnCarGoodsByKilnCarID(int KilnCarID)
        {
            // The kiln car ID alone selects the goods; no SUserInfo is passed along.
            return ServiceInvoker.Invoke(this, delegate()
            {
                return PMModuleLogic.GetKilnCarGoodsByKilnCarID(KilnCarID);
            });
        }

        /// <summary>
        /// 从已填报表中获取条码信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetBarCodeInGroutingDailyDetail(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Only the barcode is forwarded, with no SUserInfo.
                return PMModuleLogic.GetBarCodeInGroutingDailyDetail(barcode);
            });
        }

        /// <summary>
        /// 获取产品数据ID并判断是否允许停止生产
        /// </summary>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public DataSet GetInProductionDataList(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The barcode alone is forwarded; whether stopping is allowed is decided inside
                // PMModuleLogic and carried in the returned DataSet.
                return PMModuleLogic.GetInProductionDataList(barcode);
            });
        }

        /// <summary>
        /// 判断是否在报废表中存在
        /// </summary>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public int CheckScrapProduct(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Returns an int from PMModuleLogic.CheckScrapProduct; no SUserInfo is passed
                // along.
                return PMModuleLogic.CheckScrapProduct(barcode);
            });
        }

        /// <summary>
        /// 根据条码获取产品信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetGoodsInfoBybarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // Only the barcode is forwarded to PMModuleLogic.GetGoodsInfoBybarcode.
                return PMModuleLogic.GetGoodsInfoBybarcode(barcode);
            });
        }

        /// <summary>
        /// 根据缺少记录ID更新填报工号
        /// </summary>
        /// <param name="groutingUserCode">上P工号</param>
        /// <param name="missingID">缺少记录ID</param>
        /// <returns></returns>
        public int UpdateGroutingUserCodeByMissingID(string groutingUserCode, int missingID)
        {
            return ServiceInvoker.Invoke(this, delegate()
            {
                // The user code string comes first and the missing-record ID second, followed by
                // SUserInfo.
                return PMModuleLogicDAL.UpdateGroutingUserCodeByMissingID(groutingUserCode, missingID, this.SUserInfo);
            });
        }

        /// <summary>
        /// 进车时根据大件单柜编号搜索同一预生产订单单柜数量
        /// </summary>
        /// <param name="kilncarcode"></param>
        /// <returns></returns>
        public int CheckKilnCarByIntoCar (string kilncarcode,int procedureid)
        {
            // Goes to PMModuleLogicDAL.CheckKilnCarByIntoCar; CheckKilnCarByIntoCar2 further down
            // has the same arguments but reaches a separate data method.
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.CheckKilnCarByIntoCar(kilncarcode, procedureid,this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取在检工序班次
        /// </summary>
        /// <returns></returns>
        public DataSet GetInCheckedDetail(string ProcedureIDS)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // ProcedureIDS is one string carrying the procedure IDs, forwarded unchanged with
                // SUserInfo.
                return PMModuleLogic.GetInCheckedDetail(ProcedureIDS,this.SUserInfo);
            });
        }

        /// <summary>
        /// 保存在检记录
        /// </summary>
        /// <param name="inProductionEntity"></param>
        /// <returns></returns>
        public int SaveInChecked(InProductionEntity[] inProductionEntity,string remarks)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The array and remarks are saved in one data-layer call; a null or empty array is
                // not rejected here.
                return PMModuleLogicDAL.SaveInChecked(inProductionEntity, remarks, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取在检汇总记录
        /// </summary>
        /// <returns></returns>
        public DataSet GetInCheckedList()
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // No arguments come from the client; the list depends on SUserInfo and on whatever
                // PMModuleLogic.GetInCheckedList reads.
                return PMModuleLogic.GetInCheckedList(this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取在检确认人员
        /// </summary>
        /// <param name="InCheckedID"></param>
        /// <returns></returns>
        public DataSet GetInCheckedUserList(int InCheckedID)
        {
            // The summary ID and SUserInfo select the confirming users.
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetInCheckedUserList(InCheckedID, this.SUserInfo);
            });
        }

        /// <summary>
        /// 在检确认
        /// </summary>
        /// <returns></returns>
        public int UpdateInChecked(int InCheckedID,string BarCode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The summary ID and a single barcode go through with SUserInfo to
                // PMModuleLogicDAL.UpdateInChecked.
                return PMModuleLogicDAL.UpdateInChecked(InCheckedID, BarCode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 作废在检记录
        /// </summary>
        /// <returns></returns>
        public int DisableInChecked(int inCheckedID)
        {
            // Only the summary ID and SUserInfo reach PMModuleLogicDAL.DisableInChecked.
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.DisableInChecked(inCheckedID, this.SUserInfo);
            });
        }

        /// <summary>
        /// 查看在检记录，根据选择条件查询
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public DataSet GetAllInChecked(InCheckedEntity entity)
        {
            // The filter entity and SUserInfo are forwarded as received.
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetAllInChecked(entity, this.SUserInfo);
            });
        }

        /// <summary>
        /// 根据汇总id获取明细
        /// </summary>
        /// <param name="inCheckedID"></param>
        /// <returns></returns>
        public DataSet GetAllInCheckedDetail(int inCheckedID)
        {
            // The summary ID alone selects the detail rows; no SUserInfo is passed along.
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.GetAllInCheckedDetail(inCheckedID);
            });
        }

        /// <summary>
        /// 根据在产品生产数据ID获取报废人
        /// </summary>
        /// <returns></returns>
        public DataSet GetScrapProductUserCodeByProductionDataID(int ProductionDataID)
        {
            // No SUserInfo is passed along; the production data ID alone selects the rows.
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.GetScrapProductUserCodeByProductionDataID(ProductionDataID);
            });
        }
        /// <summary>
        /// 进车时根据大件单柜编号搜索同一预生产订单单柜数量
        /// </summary>
        /// <param name="kilncarcode"></param>
        /// <returns></returns>
        public int CheckKilnCarByIntoCar2(string kilncarcode, int procedureid)
        {
            // Same arguments as CheckKilnCarByIntoCar, sent to
            // PMModuleLogicDAL.CheckKilnCarByIntoCar2 instead.
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.CheckKilnCarByIntoCar2(kilncarcode, procedureid, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取消已上窑
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public ServiceResultEntity AddChancelFinishedproduct(string barcode)
        {
            // The cancel is routed through PMModuleLogicDAL and returns a ServiceResultEntity
            // rather than a bare int.
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.AddChancelFinishedproduct(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取消报废
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public ServiceResultEntity AddCancelScrapProduction(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Only the barcode and SUserInfo are sent; the typed result comes back from
                // PMModuleLogicDAL.AddCancelScrapProduction.
                return PMModuleLogicDAL.AddCancelScrapProduction(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取得厂家开柜信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetGroutingInfoBybarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Barcode and SUserInfo are forwarded to PMModuleLogic.GetGroutingInfoBybarcode.
                return PMModuleLogic.GetGroutingInfoBybarcode(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取得成品厂家开柜信息
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetFinishedProductGroutingInfoBybarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Same inputs as GetGroutingInfoBybarcode, sent to the finished-product variant.
                return PMModuleLogic.GetFinishedProductGroutingInfoBybarcode(barcode,this.SUserInfo);
            });
        }

        /// <summary>
        /// 添加坯下产品
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public int AddPublicBodyProduct(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The barcode and SUserInfo go to PMModuleLogicDAL, which returns the int result.
                return PMModuleLogicDAL.AddPublicBodyProduct(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 泥料车检查
        /// </summary>
        /// <param name="procedureID"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet CheckBarcodeDeliverMud(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The fourth argument is always false at this endpoint, the same as in
                // CheckBarcode.
                return PMModuleLogic.CheckBarcodeDeliverMud(procedureID, barcode, this.SUserInfo, false);
            });
        }
        /// <summary>
        /// PM2108 取得数据
        /// </summary>
        /// <returns></returns>
        public ServiceResultEntity GetPM2108Data(RPT010401_SE se)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Argument order is reversed compared with most forwards here: SUserInfo first,
                // then se.
                return PMModuleLogic.GetPM2108Data(this.SUserInfo, se);
            });
        }
        /// <summary>
        /// 单条清除
        /// </summary>
        /// <param name="barcodes"></param>
        /// <returns></returns>
        public int SaveClearInproduction(string barcodes)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // barcodes is one string that may carry several codes;
                // PMModuleLogicDAL.SaveClearInproduction decides how it is split.
                return PMModuleLogicDAL.SaveClearInproduction(barcodes, this.SUserInfo);
            });
        }
        /// <summary>
        /// 全部清除
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public int SaveClearAllInproduction(RPT010401_SE se)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Takes the same RPT010401_SE used by GetPM2108Data, so the clear-all can run over
                // the rows matched by that query, with SUserInfo passed first.
                return PMModuleLogicDAL.SaveClearAllInproduction(this.SUserInfo, se);
            });
        }

        /// <summary>
        /// PM2110 取得数据
        /// </summary>
        /// <returns></returns>
        public ServiceResultEntity GetPM2110Data(FPM2110_SE se)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // SUserInfo comes first, then the FPM2110_SE condition.
                return PMModuleLogic.GetPM2110Data(this.SUserInfo, se);
            });
        }
        /// <summary>
        /// 在产品消耗清除-单条
        /// </summary>
        /// <returns></returns>
        public int SaveClearInproductionTrash(string barcodes)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // barcodes is one string, forwarded with SUserInfo to the trash-clear method.
                return PMModuleLogicDAL.SaveClearInproductionTrash(barcodes, this.SUserInfo);
            });
        }
        /// <summary>
        /// 在产品消耗清除-全部
        /// </summary>
        /// <returns></returns>
        public int SaveClearAllInproductionTrash(FPM2110_SE se)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Uses the same FPM2110_SE type as GetPM2110Data, with SUserInfo passed first.
                return PMModuleLogicDAL.SaveClearAllInproductionTrash(this.SUserInfo,se);
            });
        }

        /// <summary>
        ///未完成产品清除报表
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public ServiceResultEntity GetPM2112Data(FPM2112_SE se)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // SUserInfo comes first, then the FPM2112_SE condition.
                return PMModuleLogic.GetPM2112Data(this.SUserInfo, se);
            });
        }
        /// <summary>
        /// 未完成产品清除-单条
        /// </summary>
        /// <param name="barcodes"></param>
        /// <returns></returns>
        public int SaveClearInproductionTmp(string barcodes)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Unlike the other single clears, no SUserInfo is passed along; only the barcodes
                // string is sent.
                return PMModuleLogicDAL.SaveClearInproductionTmp(barcodes);
            });
        }
        /// <summary>
        /// 未完成产品清除-全部
        /// </summary>
        /// <param name="se"></param>
        /// <returns></returns>
        public int SaveClearAllInproductionTmp(FPM2112_SE se)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Uses the FPM2112_SE type from GetPM2112Data, with SUserInfo passed first.
                return PMModuleLogicDAL.SaveClearAllInproductionTmp(this.SUserInfo, se);
            });
        }

        /// <summary>
        /// 设置为刚得到完成数据
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public int ResetBarCode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Only the barcode is sent, with no SUserInfo.
                return PMModuleLogicDAL.ResetBarCode(barcode);
            });
        }

        /// <summary>
        /// 设多个置为刚得到完成数据
        /// </summary>
        /// <param name="barcodes"></param>
        /// <returns></returns>
        public int ResetSelectedBarCode(string barcodes)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The codes are sent as one string, with no SUserInfo, to
                // PMModuleLogicDAL.ResetSelectedBarCode.
                return PMModuleLogicDAL.ResetSelectedBarCode(barcodes);
            });
        }

        /// <summary>
        /// 取消已完成（只可撤销进车且未出车的）
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public ServiceResultEntity AddChancelBarCode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Returns a ServiceResultEntity from PMModuleLogicDAL, so a refused cancel can be
                // reported in that entity rather than by an exception.
                return PMModuleLogicDAL.AddChancelBarCode(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// 取得条码流转到的工序
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetCompleteProcedureIDPDA(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Returns a DataSet, whereas GetCompleteProcedureID above returns a bare int for
                // the same barcode input.
                return PMModuleLogic.GetCompleteProcedureIDPDA(barcode);
            });
        }

        /// <summary>
        /// 取消泥料车
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public ServiceResultEntity AddChancelDeliverMudBarCode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The barcode and SUserInfo go to PMModuleLogicDAL.AddChancelDeliverMudBarCode,
                // which builds the typed result.
                return PMModuleLogicDAL.AddChancelDeliverMudBarCode(barcode, this.SUserInfo);
            });
        }
        /// <summary>
        /// 清除在检（支持单条）
        /// </summary>
        /// <returns></returns>
        public int SaveClearInChecked(int inCheckedID,string barcodes)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The summary ID and the barcodes string go through with SUserInfo.
                return PMModuleLogicDAL.SaveClearInChecked(inCheckedID, barcodes, this.SUserInfo);
            });
        }
        /// <summary>
        /// 清除在检（支持全部）
        /// </summary>
        /// <returns></returns>
        public int SaveClearInCheckedAll(int inCheckedID, string procedureIDs, string goodsCodes, DateTime? startDateTime, DateTime? endDateTime)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // Both dates are nullable and forwarded as they are; procedureIDs and goodsCodes
                // are single strings whose format is decided by the data layer.
                return PMModuleLogicDAL.SaveClearInCheckedAll(inCheckedID, procedureIDs, goodsCodes,startDateTime,endDateTime, this.SUserInfo);
            });
        }

        /// <summary>
        /// 获取开柜LOGO
        /// </summary>
        /// <param name="ProcedureID"></param>
        /// <returns></returns>
        public int GetLogoID(int ProcedureID)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The procedure ID and SUserInfo produce an int logo ID.
                return PMModuleLogic.GetLogoID(ProcedureID, this.SUserInfo);
            });
        }
        /// <summary>
        /// 保存条码和LOGO关系
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="logoid"></param>
        /// <returns></returns>
        public int SaveBarCodeLogo(string barcode, int logoid)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The barcode, logo ID and SUserInfo are stored through PMModuleLogicDAL.
                return PMModuleLogicDAL.SaveBarCodeLogo(barcode, logoid, this.SUserInfo);
            });
        }
        /// <summary>
        /// 获取最新条码和LOGO关系
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public DataSet GetBarCodeLogoID(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // The barcode and SUserInfo select the latest logo relation.
                return PMModuleLogic.GetBarCodeLogoID(barcode, this.SUserInfo);
            });
        }
        /// <summary>
        /// 报废品返修检查
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public int CheckWasteScrapProduct(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                // No SUserInfo is passed along; the int result comes from
                // PMModuleLogic.CheckWasteScrapProduct.
                return PMModuleLogic.CheckWasteScrapProduct(barcode);
            });
        }

        /// <summary>
        /// Forwards the filter entity and SUserInfo to PMModuleLogic.GetSemiCheck.
        /// </summary>
        public DataSet GetSemiCheck(SemiCheckEntity entity)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.GetSemiCheck(entity, this.SUserInfo);
            });
        }

        /// <summary>
        /// The semi-check ID alone selects the defect rows, with no SUserInfo.
        /// </summary>
        public DataSet GetSemiCheckDefect(int semiCheckID)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.GetSemiCheckDefect(semiCheckID);
            });
        }

        /// <summary>
        /// No client input at all; the int result depends on SUserInfo and on what PMModuleLogic
        /// reads.
        /// </summary>
        public int GetSemiCheckStatusFuntion()
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.GetSemiCheckStatusFuntion(this.SUserInfo);
            });
        }

        /// <summary>
        /// Routed to PMModuleLogic, not the data class, and returns a typed ServiceResultEntity.
        /// </summary>
        public ServiceResultEntity SemiCheckBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate ()
            {
                return PMModuleLogic.SemiCheckBarcode(barcode,this.SUserInfo);
            });
        }

        /// <summary>
        /// One semi-check ID, with no SUserInfo, selects the DataSet.
        /// </summary>
        public DataSet GetSemiCheckByID(int semiCheckID)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetSemiCheckByID(semiCheckID); });
        }

        /// <summary>
        /// Only the barcode is forwarded, with no SUserInfo.
        /// </summary>
        public DataSet GetSemiCheckPassProcedure(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetSemiCheckPassProcedure(barcode);
            });
        }

        /// <summary>
        /// SUserInfo comes first and the user ID argument second, reversing the order used by
        /// GetMissedStaffByUserID.
        /// </summary>
        public DataSet GetSemiCheckDefectStaffByUserID(int userid)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetSemiCheckDefectStaffByUserID(this.SUserInfo, userid);
            });
        }

        /// <summary>
        /// The whole array is saved through PMModuleLogicDAL in one call, and the result is
        /// returned as a ServiceResultEntity.
        /// </summary>
        public ServiceResultEntity AddSemiCheck(SemiCheckEntity[] entityobj)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.AddSemiCheck(entityobj, this.SUserInfo);
            });
        }

        /// <summary>
        /// Routed to PMModuleLogic with SUserInfo, returning the typed result.
        /// </summary>
        public ServiceResultEntity ReSemiCheckBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.ReSemiCheckBarcode(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// Also routed to PMModuleLogic rather than the data class, returning a
        /// ServiceResultEntity.
        /// </summary>
        public ServiceResultEntity CancelSemiCheckBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.CancelSemiCheckBarcode(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// orgTime, days and settingCode go through unchanged; the allow-or-refuse decision is made
        /// by PMModuleLogic.BarcodeAllowCancel.
        /// </summary>
        public ServiceResultEntity BarcodeAllowCancel(DateTime orgTime, int days,string settingCode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.BarcodeAllowCancel(orgTime, days, settingCode,this.SUserInfo);
            });
        }

        /// <summary>
        /// The order entity and SUserInfo are saved through PMModuleLogicDAL.
        /// </summary>
        public ServiceResultEntity SaveOrder(OrderEntity order)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.SaveOrder(order,this.SUserInfo);
            });
        }

        /// <summary>
        /// Takes the same OrderEntity as SaveOrder, but reaches PMModuleLogicDAL.ChangeOrderFlag.
        /// </summary>
        public ServiceResultEntity ChangeOrderFlag(OrderEntity order)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.ChangeOrderFlag(order,this.SUserInfo);
            });
        }

        /// <summary>
        /// The order entity acts as the filter for PMModuleLogic.GetOrderList.
        /// </summary>
        public DataSet GetOrderList(OrderEntity order)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetOrderList(order,this.SUserInfo);
            });
        }
        /// <summary>
        /// Reuses SearchFinishedProductEntity, the same type as GetFinishedProductionData, for the
        /// handover query.
        /// </summary>
        public DataSet GetFinishedHandover(SearchFinishedProductEntity entity)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetFinishedHandover(entity, this.SUserInfo);
            });
        }

        /// <summary>
        /// The last argument is always 0 at this endpoint, passed after SUserInfo.
        /// </summary>
        public ServiceResultEntity FinishedHandoverBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.FinishedHandoverBarcode(barcode, this.SUserInfo,0);
            });
        }

        /// <summary>
        /// The order ID and the whole table are saved together in one PMModuleLogicDAL call.
        /// </summary>
        public ServiceResultEntity SaveFinishedHandover(int orderid, DataTable dtData)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.SaveFinishedHandover(orderid,dtData, this.SUserInfo);
            });
        }

        /// <summary>
        /// The check goes through PMModuleLogic; the matching save,
        /// SaveCancelFinishedHandoverByBarcode, goes through PMModuleLogicDAL.
        /// </summary>
        public ServiceResultEntity CancelFinishedHandoverBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.CancelFinishedHandoverBarcode(barcode, this.SUserInfo);
            });
        }
        /// <summary>
        /// The data-layer step that pairs with the check in CancelFinishedHandoverBarcode.
        /// </summary>
        public ServiceResultEntity SaveCancelFinishedHandoverByBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.SaveCancelFinishedHandoverByBarcode(barcode, this.SUserInfo);
            });
        }

        /// <summary>
        /// The barcode and the target order ID are forwarded with SUserInfo.
        /// </summary>
        public ServiceResultEntity SaveChangeFinishedHandoverByBarcode(string barcode,int orderid)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogicDAL.SaveChangeFinishedHandoverByBarcode(barcode,orderid, this.SUserInfo);
            });
        }

        /// <summary>
        /// The procedure ID, barcode and SUserInfo are forwarded to
        /// PMModuleLogic.CheckRecydingFlagBarcode.
        /// </summary>
        public DataSet CheckRecydingFlagBarcode(int procedureID, string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.CheckRecydingFlagBarcode(procedureID, barcode, this.SUserInfo);
            });
        }
        /// <summary>
        /// Returns an int flag for the barcode computed by PMModuleLogic.GetRecyclingflagByBarcode
        /// with SUserInfo.
        /// </summary>
        public int GetRecyclingflagByBarcode(string barcode)
        {
            return ServiceInvoker.Invoke(this, delegate () {
                return PMModuleLogic.GetRecyclingflagByBarcode(barcode, this.SUserInfo);
            });
        }
        #endregion
    }
}
