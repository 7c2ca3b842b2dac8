/*
 * Declares the main WCF contract for production management: grouting daily reports and barcodes,
 * scrap records, in-production and production data, kiln cars, temperature records, in-check
 * records, clearing of unfinished products, semi tests and checks, orders and finished-goods
 * handover. Results are int, string, DataSet, DataTable or result entities such as
 * ServiceResultEntity and PMResultEntity. OpenInProductionAndProductionData returns void but is
 * not one-way, so its caller still waits and receives any fault. A DataTable sent on its own, as
 * in SearchProductionData or SaveFinishedHandover, needs a TableName for WCF to serialize it.
 * Check and cancel pairs are separate calls, and any order between them lies in the
 * implementation.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// PMModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IPMModule
    {
        /// <summary>
        /// 生产月报取得生产月报資料
        /// </summary>
        [OperationContract]
        System.Data.DataSet GetFPM0101SData(FPM0101_SE se);

        /// <summary>
        /// 获取勾缝机生产日报
        /// </summary>
        [OperationContract]
        DataSet GetGroutingDaily(GroutingDailyEntity groutingDailyEntity);

        /// <summary>
        /// 获取勾缝机生产日报明细
        /// </summary>
        [OperationContract]
        DataSet GetGroutingDailyDetailByMainId(int DailyMainId);

        /// <summary>
        /// 新增勾缝机日报
        /// </summary>
        [OperationContract]
        int AddGroutingDaily(List<GroutingDailyEntity> groutingDailyEntityList, List<GroutingDailyDetailEntity> dailyDetailEntityList);

        /// <summary>
        /// 保存勾缝机生成日报
        /// </summary>
        [OperationContract]
        int UpdateGroutingDaily(List<GroutingDailyDetailEntity> dailyDetailList);

        /// <summary>
        /// 取得勾缝机产品基本信息
        /// </summary>
        [OperationContract]
        string GetGroutingProductByDetailId(int DailyDetailId);

        /// <summary>
        /// 修改产品条码
        /// </summary>
        [OperationContract]
        int UpdateBarCode(string barCode, string barCodeUpdate);

        /// <summary>
        /// 取得勾缝线某天可生产模量
        /// </summary>
        [OperationContract]
        int GetCanManyTimes(int GroutingLineID, DateTime GroutingDate);

        /// <summary>
        /// 取得勾缝机某月未填写条码记录
        /// </summary>
        [OperationContract]
        DataSet GetGDailyDetailLeftBarCode(string GroutingLineIds, DateTime? GroutingDateStart, DateTime? GroutingDateEnd);

        /// <summary>
        /// 添加条码
        /// </summary>
        [OperationContract]
        int AddBarCode(List<GroutingDailyDetailEntity> dailyDetailList, string ScrapIds);

        /// <summary>
        /// 条码是否重复
        /// </summary>
        [OperationContract]
        string BarCodesIsRepeat(string BarCodes);

        /// <summary>
        /// 勾缝日报，根据模套编号取得当天生产记录中最大的模号数
        /// </summary>
        [OperationContract]
        int GetMaxGroutingCountByMouldCode(string MouldCode, DateTime inTime);

        /// <summary>
        /// 根据模号取得最近一次生产记录的模套编号
        /// </summary>
        [OperationContract]
        string GetMouldCodeFromHistoryByTime(int GroutingLineDetailID, DateTime inTime);

        /// <summary>
        /// 根据条码(MouldCode)获取勾缝机生产日报
        /// </summary>
        [OperationContract]
        DataSet GetBarCode(GetBarCodeEntity gbEntity);

        /// <summary>
        /// 根据前段传入的条件查找报废品信息
        /// </summary>
        [OperationContract]
        DataSet GetScrapProduct(ScrapProductEntity selectProEntity);

        /// <summary>
        /// 判断条码查在产品和生产数据中是否存在
        /// </summary>
        [OperationContract]
        DataSet GetInProductionAndProductionData(string BarCode);

        /// <summary>
        /// 报废记录的添加
        /// </summary>
        [OperationContract]
        int AddScrapProduct(ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, List<ScrapResponsibleEntity> SResponsibleList);

        /// <summary>
        /// 根据责任工序ID查找责任人信息
        /// </summary>
        [OperationContract]
        DataSet GetScrapResponsibleByResponProcedureID(int ResponProcedureId);

        /// <summary>
        /// 根据报废品ID查找责任人信息
        /// </summary>
        [OperationContract]
        DataSet GetScrapResponsibleBySPId(int SPId);

        /// <summary>
        /// 报废记录的修改
        /// </summary>
        [OperationContract]
        int UpdateScrapProduct(ScrapProductEntity UpdateSProductEntity, ResponProcedureEntity UpdateRProcedureEntity, List<ScrapResponsibleEntity> UpdateSResponsibleList, List<ScrapResponsibleEntity> YSResponsibleList);

        /// <summary>
        /// 根据报废品ID查找责任工序
        /// </summary>
        [OperationContract]
        DataSet GetResponProcedureBySPId(int SPId);

        /// <summary>
        /// 报废记录审核检查
        /// </summary>
        [OperationContract]
        string ScrapProductChack(string BarCode);

        /// <summary>
        /// 报废审核功能
        /// </summary>
        [OperationContract]
        int AuditScrapProduct(ScrapProductEntity spEntity);

        /// <summary>
        /// 开启在产品和生产数据记录
        /// </summary>
        [OperationContract]
        void OpenInProductionAndProductionData(InProductionEntity inProduction,ProductionDataEntity productionData);

        /// <summary>
        /// 条码唯一性检查
        /// </summary>
        [OperationContract]
        DataSet GetInProductionByBarcode(string barcode);

        /// <summary>
        /// 检索在产品中生产数据
        /// </summary>
        [OperationContract]
        DataTable SearchProductionData(SearchProductionDataEntity searchEntity);

        /// <summary>
        /// 获取刷坯生产数据
        /// </summary>
        [OperationContract]
        DataTable GetProductionData(SearchProductionDataEntity searchEntity);

        /// <summary>
        /// 获取刷坯生产数据（移动端）
        /// </summary>
        [OperationContract]
        DataTable GetProductionDataPDA(SearchProductionDataEntity searchEntity);

        /// <summary>
        /// 根据工序ID获取工序数据实体
        /// </summary>
        [OperationContract]
        ProcedureEntity GetProcedureDataEntityByID(int procedureID);

        /// <summary>
        /// 验证登陆用户是否前工序工作
        /// </summary>
        [OperationContract]
        DataSet DecideUserInProcedure(int procedureId, int userID);

        /// <summary>
        /// 检查条码扫描
        /// </summary>
        [OperationContract]
        DataSet CheckBarcode(int procedureID, string barcode);

        /// <summary>
        /// 检查工序和操作用户
        /// </summary>
        [OperationContract]
        CheckProcedureUserResult CheckProcedureUser(int procedureID, string UserCode);

        /// <summary>
        /// 保存生产数据
        /// </summary>
        [OperationContract]
        string SaveProductionData(ProductionDataEntity productionData);

        /// <summary>
        /// 添加工件
        /// </summary>
        [OperationContract]
        DataTable AddWorkPiece(int procedureID, DataTable barcodeTable);

        /// <summary>
        /// 检查窑车
        /// </summary>
        [OperationContract]
        CheckKilnCarResultEntity CheckKilnCar(int pProcedureId, string kilnCarCode, int pModelType);

        /// <summary>
        /// 添加温度记录
        /// </summary>
        [OperationContract]
        int AddCelsiusRecord(CelsiusRecordEntity crEntity);

        /// <summary>
        /// 修改温度记录
        /// </summary>
        [OperationContract]
        int UpdateCelsiusRecord(CelsiusRecordEntity crEntity);

        /// <summary>
        /// 获取温度记录
        /// </summary>
        [OperationContract]
        DataSet GetCelsiusRecord(CelsiusRecordEntity celsiusRecordEntity);

        /// <summary>
        /// 获取温度记录视图
        /// </summary>
        [OperationContract]
        DataSet GetCelsiusRecordView(CelsiusRecordEntity celsiusRecordEntity);

        /// <summary>
        /// 编辑温度记录
        /// </summary>
        [OperationContract]
        int EditCelsiusRecord(DateTime RecordTime, DataTable dtCelsius);

        /// <summary>
        /// 删除温度记录
        /// </summary>
        [OperationContract]
        int DeleteCelsiusRecord(int recordID);

        /// <summary>
        /// 添加在途品
        /// </summary>
        [OperationContract]
        string AddCheckBarcode(int procedureID, ProductionDataEntity[] productionDataEntitys);

        /// <summary>
        /// 获取用户成型数量记录
        /// </summary>
        [OperationContract]
        DataSet GetGroutingCountByUser(GroutingCountByUserEntity gcEntity);

        /// <summary>
        /// 根据条码查询大件单柜记录
        /// </summary>
        [OperationContract]
        DataSet GetKilnCarByBarCode(string barcode);

        /// <summary>
        /// 查询产品检验不良记录
        /// </summary>
        [OperationContract]
        DataSet GetProductionDefectByProductionDataID(int ProductionDataID);

        /// <summary>
        /// Keys on a procedure ID alone; GetReworkProcedureByBarcode narrows the same lookup by
        /// also taking a barcode.
        /// </summary>
        [OperationContract]
        DataSet GetReworkProcedureByProcedureID(int procedureID);

        /// <summary>
        /// Filter values travel inside SearchInProductionEntity, so a new criterion means changing
        /// that entity rather than this signature.
        /// </summary>
        [OperationContract]
        DataSet GetInProductionData(SearchInProductionEntity searchInProductionEntity);

        /// <summary>
        /// Takes the same SearchFinishedProductEntity as GetFinishedHandover, so both accept one
        /// set of filter fields.
        /// </summary>
        [OperationContract]
        DataSet GetFinishedProductionData(SearchFinishedProductEntity searchFinishedProductionEntity);

        /// <summary>
        /// Filters with a SemiTestDetailEntity, whereas SearchSemiTestList filters with a
        /// SemiTestEntity.
        /// </summary>
        [OperationContract]
        DataSet GetSearchSemiTestListModule(SemiTestDetailEntity semiTestDetailEntity);

        /// <summary>
        /// The return type shares the method's name, which C# allows. It takes the same procedureID
        /// and barcode pair that AddCancelLoadCar takes next.
        /// </summary>
        [OperationContract]
        CheckCancelLoadCar CheckCancelLoadCar(int procedureID, string barcode);

        /// <summary>
        /// Returns a string, while the REST operation of the same name in IPDAModule returns
        /// ActionResult.
        /// </summary>
        [OperationContract]
        string AddCancelLoadCar(int procedureID, string barcode);

        /// <summary>
        /// Takes the same productionDataID that DeleteProductionDataByID and the PDA
        /// GetProductionDataByIDGet take.
        /// </summary>
        [OperationContract]
        DataSet GetProductionDataByID(int productionDataID);

        /// <summary>
        /// Returns a single int for a barcode; GetCompleteProcedureIDPDA takes the same barcode but
        /// returns a DataSet.
        /// </summary>
        [OperationContract]
        int GetCompleteProcedureID(string barcode);

        /// <summary>
        /// Returns an int and takes the same ID type as GetProductionDataByID.
        /// </summary>
        [OperationContract]
        int DeleteProductionDataByID(int productionDataID);

        /// <summary>
        /// Keys defects on a procedure ID.
        /// </summary>
        [OperationContract]
        DataSet GetDefectByProcedure(int procedureID);

        /// <summary>
        /// Keys on a goods ID rather than on a procedure or a barcode.
        /// </summary>
        [OperationContract]
        DataSet GetDefectLocaionByGoodsID(int goodsID);

        /// <summary>
        /// Needs both a barcode and a defect ID; neither value is optional in the signature.
        /// </summary>
        [OperationContract]
        DataSet GetDutyProcedureByBarCode(string barcode, int defectid);

        /// <summary>
        /// 根据在产品生产数据ID获取刷坯工号
        /// </summary>
        [OperationContract]
        DataSet GetDutyProcedureCodeByProductionDataID(int ProductionDataID);

        /// <summary>
        /// 获取刷坯责任工序记录
        /// </summary>
        [OperationContract]
        DataSet GetDutyProcedureCodeByBarCode(string barcode, int dutyProcedureID);

        /// <summary>
        /// 通过userID获取工号ID
        /// </summary>
        [OperationContract]
        DataSet GetDutyJobsCodeByUser(int userID, int productionDataID);

        /// <summary>
        ///获取工号
        /// </summary>
        [OperationContract]
        DataSet GetDutyStaffByUserIDAndJobs(int productionDataID, int userID, int jobs);

        /// <summary>
        /// 查询刷坯不良统计单
        /// </summary>
        [OperationContract]
        DataSet SearcStaffAdminRAPInfo(SearchProgressRAPEntity searchProgressRAPEntity);

        /// <summary>
        /// 保存修改刷坯不良统计单的数据
        /// </summary>
        [OperationContract]
        PMResultEntity SaveStaffProgressRAPInfo(PMProgressRAPEntity pProgressRAPEntity, WCFConstant.FormMode pStatus);

        /// <summary>
        /// 刷坯不良单时时审核
        /// </summary>
        [OperationContract]
        PMResultEntity SaveStaffProgressRAPApprovalInfo(PMProgressRAPEntity pProgressRAPEntity, bool pState);

        /// <summary>
        /// 点击计算刷坯不良单的统计数据
        /// </summary>
        [OperationContract]
        PMResultEntity SetStaffProgressRAPValueFlag(int pRAPID);

        /// <summary>
        /// 根据条码查询半修品数据ID
        /// </summary>
        [OperationContract]
        DataSet GetProductionByBarcode(int procedureID, string barcode);

        /// <summary>
        /// Barcode-narrowed form of GetReworkProcedureByProcedureID, taking the procedure ID as
        /// well.
        /// </summary>
        [OperationContract]
        DataSet GetReworkProcedureByBarcode(int procedureID, string barcode);

        /// <summary>
        /// Takes the same barcode input as GetCompleteProcedureID but is a separate operation
        /// returning its own int.
        /// </summary>
        [OperationContract]
        int GetCompleteProductionDataID(string barcode);

        /// <summary>
        /// Single-record read by semiTestID; SearchSemiTestInfo takes an ID of the same type.
        /// </summary>
        [OperationContract]
        DataSet GetSemiTestByID(int semiTestID);

        /// <summary>
        /// Returns an int and is keyed by the same semiTestID as GetSemiTestByID.
        /// </summary>
        [OperationContract]
        int DeleteSemiTestDataByID(int semiTestID);

        /// <summary>
        /// opTimeStamp is a non-nullable DateTime, so a caller must always supply one.
        /// DataContractSerializer sends a Local DateTime with its offset, and the value can arrive
        /// with a different Kind on the server.
        /// </summary>
        [OperationContract]
        int ValidateOPTimeStamp(int semiTestID, DateTime opTimeStamp);

        /// <summary>
        /// auditStatus is a plain int, so the contract accepts any value, including zero or
        /// negative numbers.
        /// </summary>
        [OperationContract]
        int UpdateSemiTestByID(int semiTestID, int auditStatus);

        /// <summary>
        /// Filters by a SemiTestEntity, the same element type that AddSemiTest takes as an array.
        /// </summary>
        [OperationContract]
        DataSet SearchSemiTestList(SemiTestEntity semiTestEntity);

        /// <summary>
        /// Takes a header-level semi test ID, like GetSemiTestByID.
        /// </summary>
        [OperationContract]
        DataSet SearchSemiTestInfo(int semitestID);

        /// <summary>
        /// 根据userID，职责获取工号
        /// </summary>
        [OperationContract]
        DataSet GetDutyStaffByUserJobsID(int jobs, int userID);

        /// <summary>
        /// Takes a detail-level ID, not the header ID used by SearchSemiTestInfo.
        /// </summary>
        [OperationContract]
        DataSet SearchSemiTestDetailInfo(int semitestDetailID);

        /// <summary>
        /// Barcode-keyed lookup returning a DataSet.
        /// </summary>
        [OperationContract]
        DataSet GetSubstandardInfo(string barcode);

        /// <summary>
        /// Barcode-keyed lookup returning a DataSet.
        /// </summary>
        [OperationContract]
        DataSet GetReFine(string barcode);

        /// <summary>
        /// Takes only a jobs value, with no user ID, and matches the trailing parameter of the PDA
        /// operation of the same name.
        /// </summary>
        [OperationContract]
        DataSet GetDutyStaffByUserID(int jobs);

        /// <summary>
        /// Takes a barcode together with an int produceid, and returns an int.
        /// </summary>
        [OperationContract]
        int AddBarCodeMissing(string barcode,int produceid);

        /// <summary>
        /// Takes one user ID and matches the trailing parameter of the PDA operation of the same
        /// name.
        /// </summary>
        [OperationContract]
        DataSet GetMissedStaffByUserID(int userid);

        /// <summary>
        /// 添加半检
        /// </summary>
        [OperationContract]
        string AddSemiTest(SemiTestEntity[] semiTestEntitys);

        /// <summary>
        /// 检查干修品
        /// </summary>
        [OperationContract]
        DataSet CheckDryRepairBarcode(int procedureID, string barcode);

        /// <summary>
        /// 条码基本信息
        /// </summary>
        [OperationContract]
        DataSet GetGroutingProducttByBarCode(string barcode);

        /// <summary>
        /// 判读条码是否报废并且修复
        /// </summary>
        [OperationContract]
        int GetSpecialRepairflagByBarcode(string barcode);

        /// <summary>
        /// 根据窑车ID获取窑车产品
        /// </summary>
        [OperationContract]
        DataSet GetKilnCarGoodsByKilnCarID(int KilnCarID);

        /// <summary>
        /// 从已填报表中获取条码信息
        /// </summary>
        [OperationContract]
        DataSet GetBarCodeInGroutingDailyDetail(string barcode);

        /// <summary>
        /// 获取产品数据ID并判断是否允许停止生产
        /// </summary>
        [OperationContract]
        DataSet GetInProductionDataList(string barcode);

        /// <summary>
        /// 判断是否在报废表中存在
        /// </summary>
        [OperationContract]
        int CheckScrapProduct(string barcode);

        /// <summary>
        /// 根据条码获取产品信息
        /// </summary>
        [OperationContract]
        DataSet GetGoodsInfoBybarcode(string barcode);

        /// <summary>
        /// 根据缺少记录ID更新填报工号
        /// </summary>
        [OperationContract]
        int UpdateGroutingUserCodeByMissingID(string groutingUserCode, int missingID);

        /// <summary>
        /// 进车时根据大件单柜编号搜索同一预生产订单单柜数量
        /// </summary>
        [OperationContract]
        int CheckKilnCarByIntoCar(string kilncarcode,int procedureid);

        /// <summary>
        /// 获取在检工序班次
        /// </summary>
        [OperationContract]
        DataSet GetInCheckedDetail(string ProcedureIDS);

        /// <summary>
        /// 保存在检记录
        /// </summary>
        [OperationContract]
        int SaveInChecked(InProductionEntity[] inProductionEntity,string remarks);

        /// <summary>
        /// 获取在检汇总记录
        /// </summary>
        [OperationContract]
        DataSet GetInCheckedList();

        /// <summary>
        /// 获取在检确认人员
        /// </summary>
        [OperationContract]
        DataSet GetInCheckedUserList(int InCheckedID);

        /// <summary>
        /// 在检确认
        /// </summary>
        [OperationContract]
        int UpdateInChecked(int InCheckedID,string BarCode);

        /// <summary>
        /// 作废在检记录
        /// </summary>
        [OperationContract]
        int DisableInChecked(int inCheckedID);

        /// <summary>
        /// 查看在检记录，根据选择条件查询
        /// </summary>
        [OperationContract]
        DataSet GetAllInChecked(InCheckedEntity entity);

        /// <summary>
        /// 根据汇总id获取明细
        /// </summary>
        [OperationContract]
        DataSet GetAllInCheckedDetail(int inCheckedID);

        /// <summary>
        /// 根据在产品生产数据ID获取报废人
        /// </summary>
        [OperationContract]
        DataSet GetScrapProductUserCodeByProductionDataID(int ProductionDataID);

        /// <summary>
        /// 进车时根据大件单柜编号搜索同一预生产订单单柜数量
        /// </summary>
        [OperationContract]
        int CheckKilnCarByIntoCar2(string kilncarcode, int procedureid);

        /// <summary>
        /// 取消已上窑
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddChancelFinishedproduct(string barcode);

        /// <summary>
        /// 取消报废
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddCancelScrapProduction(string barcode);

        /// <summary>
        /// 取得厂家开柜信息
        /// </summary>
        [OperationContract]
        DataSet GetGroutingInfoBybarcode(string barcode);

        /// <summary>
        /// 取得成品厂家开柜信息
        /// </summary>
        [OperationContract]
        DataSet GetFinishedProductGroutingInfoBybarcode(string barcode);

        /// <summary>
        /// 添加坯下产品
        /// </summary>
        [OperationContract]
        int AddPublicBodyProduct(string barcode);

        /// <summary>
        /// 泥料车检查
        /// </summary>
        [OperationContract]
        DataSet CheckBarcodeDeliverMud(int procedureID, string barcode);

        /// <summary>
        /// PM2108 取得数据
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetPM2108Data(RPT010401_SE se);

        /// <summary>
        /// 单条清除
        /// </summary>
        [OperationContract]
        int SaveClearInproduction(string barcodes);

        /// <summary>
        /// 全部清除
        /// </summary>
        [OperationContract]
        int SaveClearAllInproduction(RPT010401_SE se);

        /// <summary>
        /// PM2110 取得数据
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetPM2110Data(FPM2110_SE se);

        /// <summary>
        /// 在产品消耗清除-单条
        /// </summary>
        [OperationContract]
        int SaveClearInproductionTrash(string barcodes);

        /// <summary>
        /// 在产品消耗清除-全部
        /// </summary>
        [OperationContract]
        int SaveClearAllInproductionTrash(FPM2110_SE se);

        /// <summary>
        ///未完成产品清除报表
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetPM2112Data(FPM2112_SE se);

        /// <summary>
        /// 未完成产品清除-单条
        /// </summary>
        [OperationContract]
        int SaveClearInproductionTmp(string barcodes);

        /// <summary>
        /// 未完成产品清除-全部
        /// </summary>
        [OperationContract]
        int SaveClearAllInproductionTmp(FPM2112_SE se);

        /// <summary>
        /// 设置为刚得到完成数据
        /// </summary>
        [OperationContract]
        int ResetBarCode(string barcode);

        /// <summary>
        /// 设多个置为刚得到完成数据
        /// </summary>
        [OperationContract]
        int ResetSelectedBarCode(string barcodes);

        /// <summary>
        /// 取消已完成（只可撤销进车且未出车的）
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddChancelBarCode(string barcode);

        /// <summary>
        /// 取得条码流转到的工序
        /// </summary>
        [OperationContract]
        DataSet GetCompleteProcedureIDPDA(string barcode);

        /// <summary>
        /// 取消泥料车
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddChancelDeliverMudBarCode(string barcode);

        /// <summary>
        /// 清除在检（支持单条）
        /// </summary>
        [OperationContract]
        int SaveClearInChecked(int inCheckedID,string barcodes);

        /// <summary>
        /// 清除在检（支持全部）
        /// </summary>
        [OperationContract]
        int SaveClearInCheckedAll(int inCheckedID, string procedureIDs, string goodsCodes, DateTime? startDateTime, DateTime? endDateTime);

        /// <summary>
        /// 获取开柜LOGO
        /// </summary>
        [OperationContract]
        int GetLogoID(int ProcedureID);

        /// <summary>
        /// 保存条码和LOGO关系
        /// </summary>
        [OperationContract]
        int SaveBarCodeLogo(string barcode, int logoid);

        /// <summary>
        /// 获取最新条码和LOGO关系
        /// </summary>
        [OperationContract]
        DataSet GetBarCodeLogoID(string barcode);

        /// <summary>
        /// 报废品返修检查
        /// </summary>
        [OperationContract]
        int CheckWasteScrapProduct(string barcode);

        /// <summary>
        /// Filters by SemiCheckEntity, the element type of the array that AddSemiCheck takes.
        /// </summary>
        [OperationContract]
        DataSet GetSemiCheck(SemiCheckEntity entity);

        /// <summary>
        /// Keyed by a semiCheckID, the same ID type as GetSemiCheckByID.
        /// </summary>
        [OperationContract]
        DataSet GetSemiCheckDefect(int semiCheckID);

        /// <summary>
        /// Takes no parameters, so its int result cannot depend on anything the caller passes.
        /// </summary>
        [OperationContract]
        int GetSemiCheckStatusFuntion();

        /// <summary>
        /// Takes a single barcode and returns a ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SemiCheckBarcode(string barcode);

        /// <summary>
        /// Single-record read by semiCheckID.
        /// </summary>
        [OperationContract]
        DataSet GetSemiCheckByID(int semiCheckID);

        /// <summary>
        /// Barcode-keyed lookup returning a DataSet.
        /// </summary>
        [OperationContract]
        DataSet GetSemiCheckPassProcedure(string barcode);

        /// <summary>
        /// Keyed by a user ID.
        /// </summary>
        [OperationContract]
        DataSet GetSemiCheckDefectStaffByUserID(int userid);

        /// <summary>
        /// Takes an array of SemiCheckEntity, so one call can carry several records.
        /// </summary>
        [OperationContract]
        ServiceResultEntity AddSemiCheck(SemiCheckEntity[] entityobj);

        /// <summary>
        /// Barcode-keyed operation returning a ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity ReSemiCheckBarcode(string barcode);

        /// <summary>
        /// Barcode-keyed operation returning a ServiceResultEntity, with the same parameter shape
        /// as ReSemiCheckBarcode.
        /// </summary>
        [OperationContract]
        ServiceResultEntity CancelSemiCheckBarcode(string barcode);

        /// <summary>
        /// Takes no barcode. It takes a time, an int day count and a setting code, and the contract
        /// does not stop days from being zero or negative.
        /// </summary>
        [OperationContract]
        ServiceResultEntity BarcodeAllowCancel(DateTime orgTime, int days,string settingCode);

        /// <summary>
        /// Takes a whole OrderEntity and returns a ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SaveOrder(OrderEntity order);

        /// <summary>
        /// Passes the whole OrderEntity, not just a flag value.
        /// </summary>
        [OperationContract]
        ServiceResultEntity ChangeOrderFlag(OrderEntity order);

        /// <summary>
        /// Uses the same OrderEntity type as a filter that SaveOrder uses for saving.
        /// </summary>
        [OperationContract]
        DataSet GetOrderList(OrderEntity order);

        /// <summary>
        /// Filters with SearchFinishedProductEntity, shared with GetFinishedProductionData.
        /// </summary>
        [OperationContract]
        DataSet GetFinishedHandover(SearchFinishedProductEntity entity);

        /// <summary>
        /// Barcode-keyed operation returning a ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity FinishedHandoverBarcode(string barcode);

        /// <summary>
        /// dtData is a bare DataTable parameter, so it needs a TableName for WCF to serialize it.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SaveFinishedHandover(int orderid, DataTable dtData);

        /// <summary>
        /// Barcode-keyed operation returning a ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity CancelFinishedHandoverBarcode(string barcode);

        /// <summary>
        /// Barcode-keyed operation returning a ServiceResultEntity.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SaveCancelFinishedHandoverByBarcode(string barcode);

        /// <summary>
        /// Takes a barcode together with the target orderid.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SaveChangeFinishedHandoverByBarcode(string barcode,int orderid);

        /// <summary>
        /// Takes the same procedure ID and barcode pair as CheckBarcode, CheckDryRepairBarcode and
        /// CheckBarcodeDeliverMud.
        /// </summary>
        [OperationContract]
        DataSet CheckRecydingFlagBarcode(int procedureID, string barcode);

        /// <summary>
        /// Has the same shape as GetSpecialRepairflagByBarcode: a barcode in, an int out.
        /// </summary>
        [OperationContract]
        int GetRecyclingflagByBarcode(string barcode);
    }
}
