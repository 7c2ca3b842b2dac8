/*
 * Defines the WCF service contract clients call for system-module work: login refresh,
 * organizations, users and their rights, jobs and staff, goods with images and attachments, kilns,
 * defects, dictionaries, settings, reports and internal transfers, plus two calls built on
 * ClientRequestEntity and ServiceResultEntity. Each [OperationContract] method is its own
 * request-reply call. Much of the reference data follows one shape: a query returns a DataSet or
 * DataTable, and a matching Save method takes an edited DataTable and returns an int. Every
 * argument and result is serialized, so client and service each work on their own copy.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// SystemModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ISystemModule
    {
        /// <summary>
        /// 登录
        /// </summary>
        [OperationContract]
        DataSet DoLoginRefresh(LoginRequestEntity requestEntity);

        /// <summary>
        /// The entity is sent by value, so changes the service makes to it never reach the client's
        /// object. Only the int comes back, and an exception in the service arrives as a fault
        /// instead of a return value.
        /// </summary>
        [OperationContract]
        int SaveOrganizationData(OrganizationEntity requestEntity);

        /// <summary>
        /// SearchOrganizationData, GetOrganizationData and SelectOrganizationData have the same
        /// parameter and return types, so the signature alone does not say which entity fields each
        /// one reads.
        /// </summary>
        [OperationContract]
        DataSet SearchOrganizationData(OrganizationEntity requestEntity);

        [OperationContract]
        DataSet GetOrganizationData(OrganizationEntity requestEntity);

        /// <summary>
        /// The operation name as spelled is its wire name; renaming the method changes the contract
        /// and breaks client proxies generated from it.
        /// </summary>
        [OperationContract]
        DataSet GetOrganizationrRowData(int OrganizationID);

        /// <summary>
        /// ValueFlag is a string here, while GetOrganization, GetGoodsType and
        /// GetDataDictionaryByType take an int flag; clients must pass the type declared for each
        /// operation.
        /// </summary>
        [OperationContract]
        DataTable SelectJobsData(string ValueFlag);

        /// <summary>
        /// A DataTable argument serializes only when its TableName is set. An unnamed table makes
        /// the call throw on the client before any message is sent.
        /// </summary>
        [OperationContract]
        int InsertJobsData(DataTable jobData);

        [OperationContract]
        DataSet SelectOrganizationData(OrganizationEntity organization);

        /// <summary>
        /// 取得符合条件的用户
        /// </summary>
        [OperationContract]
        DataTable SelectUserData(SUserEntity user);

        /// <summary>
        /// 根据条件获取组织树
        /// </summary>
        [OperationContract]
        DataTable GetOrganization(int valueFlag, int leafFlag);

        /// <summary>
        /// 获取流程模式类型
        /// </summary>
        [OperationContract]
        DataTable GetSYSProcessModelType();

        /// <summary>
        /// Returns the goods matches as a DataSet; the images and attachments of one goods record
        /// are read separately through GetImageByGoodsId and GetAttachmentByGoodsId.
        /// </summary>
        [OperationContract]
        DataSet SerachGoods(GoodsEntity goodsEntity);

        /// <summary>
        /// Images and attachments travel in the same message as the goods entity. A null list is
        /// sent as null rather than as an empty list, and a generated client proxy may show these
        /// lists as arrays, depending on its collection settings.
        /// </summary>
        [OperationContract]
        int AddGoods(GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList);

        /// <summary>
        /// Has the same parameters as AddGoods under another name. A contract cannot hold two
        /// operations with one name unless OperationContract sets Name, so these methods cannot
        /// simply be overloaded.
        /// </summary>
        [OperationContract]
        int UpdateGoods(GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList);

        [OperationContract]
        DataSet GetImageByGoodsId(int goodsId);

        /// <summary>
        /// 获取产线
        /// </summary>
        [OperationContract]
        DataSet GetProductionLine(SearchProductionLineEntity productionLineEntity);

        /// <summary>
        /// 获取工序
        /// </summary>
        [OperationContract]
        DataSet GetProdureList(SearchProductionLineEntity productionLineEntity);

        /// <summary>
        /// Takes the same valueFlag and leafFlag pair as GetOrganization and, like it, returns a
        /// single DataTable rather than a DataSet.
        /// </summary>
        [OperationContract]
        DataTable GetGoodsType(int valueFlag, int leafFlag);

        /// <summary>
        /// 通过数据字典类型获取数据字典数据
        /// </summary>
        [OperationContract]
        DataTable GetDataDictionaryByType(string dicType, int valueFlag);

        /// <summary>
        /// Pvalue is a byte, so a client holding an int must cast it and can send only values from
        /// 0 to 255; the same holds for the other byte flags in this contract.
        /// </summary>
        [OperationContract]
        DataSet GetKilnData(byte Pvalue);

        [OperationContract]
        DataSet GetAllKilntInfo();

        /// <summary>
        /// The table is serialized as a diffgram that keeps each row's state, so the service can
        /// tell added, modified and deleted rows apart. Calling AcceptChanges on the client before
        /// sending marks every row unchanged and hides those edits.
        /// </summary>
        [OperationContract]
        int SaveKilnData(DataTable datatKilnData);

        [OperationContract]
        DataSet GetGoodsLevelData(byte pValue);

        [OperationContract]
        int SaveGoodsLevelData(DataTable datatGoodsLevelData);

        /// <summary>
        /// kilnID is passed as a string here, while the other ID parameters in this contract are
        /// int.
        /// </summary>
        [OperationContract]
        DataSet GetKilnCarData(byte pValue, string kilnID);

        /// <summary>
        /// The whole result goes back in one reply, so its size is bounded by the client binding's
        /// MaxReceivedMessageSize; a larger reply fails on the client.
        /// </summary>
        [OperationContract]
        DataSet GetAllKilnCarInfo();

        [OperationContract]
        int SaveKilnCarData(DataTable datatKilnCarData);

        /// <summary>
        /// Takes a byte flag and a type string. GetDataDictionaryByType takes the two in reverse
        /// order with an int flag, and returns a DataTable instead.
        /// </summary>
        [OperationContract]
        DataSet GetDictionaryData(byte Pvalue, string dictionaryType);

        [OperationContract]
        DataSet GetAllDataDictionaryInfo();

        [OperationContract]
        int SaveDictionaryData(DataTable dataDictionaryData);

        [OperationContract]
        DataSet GetDataDictionaryTreeData();

        [OperationContract]
        DataSet GetSystemData();

        /// <summary>
        /// Takes a settings code string, unlike GetSystemData, which takes no argument.
        /// </summary>
        [OperationContract]
        DataSet GetSystemSettingDataByCode(string settingcode);

        [OperationContract]
        int SaveSystemData(DataTable datatSystemData);

        /// <summary>
        /// Reads jobs with a byte flag. Writes go through InsertJobsData or SavetJobsData, and both
        /// take a DataTable.
        /// </summary>
        [OperationContract]
        DataSet GetJobsData(byte Pvalue);

        [OperationContract]
        DataSet GetAllJobsInfo();

        /// <summary>
        /// 编辑职位信息
        /// </summary>
        [OperationContract]
        int SavetJobsData(DataTable datatJobsData);

        [OperationContract]
        DataSet GetDeploystaffData(int userID);

        /// <summary>
        /// The user is named by its own argument, separately from the rows of the table.
        /// </summary>
        [OperationContract]
        int SaveDeploystaffData(int userID, DataTable dataDeploystaffData);

        [OperationContract]
        DataSet GetWorker();

        [OperationContract]
        DataSet GetJobs();

        /// <summary>
        /// 查询用户
        /// </summary>
        [OperationContract]
        DataSet SearchUserData(SUserEntity requestEntity);

        /// <summary>
        ///获取是人员的用户
        /// </summary>
        [OperationContract]
        DataSet GetUserIsWorker(SUserEntity requestEntity);

        /// <summary>
        /// 判断用户是否已存在
        /// </summary>
        [OperationContract]
        DataSet IsExistsUserCode(string usercode);

        /// <summary>
        /// 判断工号是否重复
        /// </summary>
        [OperationContract]
        DataSet IsExistWorkCode(string workcode);

        /// <summary>
        /// 修改用户信息
        /// </summary>
        [OperationContract]
        int EditUserInfo(SUserEntity requestEntity);

        /// <summary>
        /// 新增用户信息
        /// </summary>
        [OperationContract]
        int AddUserInfo(SUserEntity requestEntity);

        /// <summary>
        /// 根据用户ID获取对应的数据
        /// </summary>
        [OperationContract]
        DataSet GetUserRowData(int UserID);

        [OperationContract]
        DataSet GetDefect();

        /// <summary>
        /// Post data follows the same shape as kilns, goods levels and dictionaries: a byte-flag
        /// read, a GetAll read and a DataTable save.
        /// </summary>
        [OperationContract]
        DataSet GetPostData(byte Pvalue);

        [OperationContract]
        DataSet GetAllPostInfo();

        /// <summary>
        /// 编辑岗位信息
        /// </summary>
        [OperationContract]
        int SavePostData(DataTable datatPostData);

        [OperationContract]
        DataSet GetDefectData(byte Pvalue);

        [OperationContract]
        int SaveDefectData(DataTable dataDefectData);

        [OperationContract]
        DataSet GetAllDefectInfo();

        /// <summary>
        /// GMouldType data repeats the byte-flag read, GetAll read and DataTable save shape;
        /// GetGMouldType is a further read with no argument.
        /// </summary>
        [OperationContract]
        DataSet GetGMouldTypeData(byte Pvalue);

        [OperationContract]
        DataSet GetAllGMouldTypeInfo();

        /// <summary>
        /// 编辑模具类型维护信息
        /// </summary>
        [OperationContract]
        int SavetGMouldTypeData(DataTable datatGMouldTypeData);

        [OperationContract]
        DataSet GetGMouldType();

        [OperationContract]
        DataSet GetDefectPositionData(byte pValue);

        [OperationContract]
        DataSet GetAllDefectPositionInfo();

        [OperationContract]
        int SaveDefectPositionsData(DataTable dataDefectPositionData);

        /// <summary>
        /// The same ThermometerEntity type is the argument of this read and of AddThermometerEntity
        /// and UpdateThermometerEntity.
        /// </summary>
        [OperationContract]
        DataSet GetThermometer(ThermometerEntity thermometerEntity);

        [OperationContract]
        int AddThermometerEntity(ThermometerEntity thermometerEntity);

        /// <summary>
        /// 编辑温度计维护信息
        /// </summary>
        [OperationContract]
        int UpdateThermometerEntity(ThermometerEntity thermometerEntity);

        /// <summary>
        /// Takes a parent organization code and returns a single string rather than a DataSet.
        /// </summary>
        [OperationContract]
        string GetOrganizationCode(string v_parentOrganizationCode);

        [OperationContract]
        DataSet GetGoodsTypeData(byte pValue);

        /// <summary>
        /// Adds a typeCode string to the byte flag that GetGoodsTypeData takes alone.
        /// </summary>
        [OperationContract]
        DataSet GetGoodsTyperData(byte pValue, string typeCode);

        [OperationContract]
        int SaveGoodsTypeData(DataTable dataGoodsTypeData);

        /// <summary>
        /// 根据货物类型维护获取相关信息
        /// </summary>
        [OperationContract]
        DataSet GetGoodsTypeIDData(int GoodsTypeID);

        /// <summary>
        /// 根据userID获取用户权限
        /// </summary>
        [OperationContract]
        DataSet GetUserRightData(int userID);

        /// <summary>
        /// 保存用户权限
        /// </summary>
        [OperationContract]
        int SaveUserRight(DataSet userRightData, int userID);

        /// <summary>
        /// 根据用戶id获取功能权限信息
        /// </summary>
        [OperationContract]
        DataSet GetUserFunctionRightInfo(int userID);

        /// <summary>
        /// Pairs with SaveUserFunctionTwoRightData, which takes a second rights DataSet.
        /// </summary>
        [OperationContract]
        DataSet GetUserFunctionRightTwoInfo(int userID);

        /// <summary>
        /// 根据功能编号获取可已授权的用户列表
        /// </summary>
        [OperationContract]
        DataSet GetFunctionUsers(string functionCode);

        /// <summary>
        /// 保存用户功能权限
        /// </summary>
        [OperationContract]
        FunRightResultEntity SaveUserFunctionRightData(int userID, int licenseType, DataSet userRightData);

        /// <summary>
        /// Both DataSets are serialized with their schemas in one message, so the message grows
        /// with both. Like SaveUserFunctionRightData, it returns a FunRightResultEntity rather than
        /// an int.
        /// </summary>
        [OperationContract]
        FunRightResultEntity SaveUserFunctionTwoRightData(int userID, int licenseType, DataSet userRightData, DataSet userRightTwoData);

        /// <summary>
        /// 获取用户的权限信息
        /// </summary>
        [OperationContract]
        DataSet GetUserPurview(int PurviewType, int UserID);

        /// <summary>
        /// 修改用户状态为可用
        /// </summary>
        [OperationContract]
        int UnlockUserStatus(int UserID);

        /// <summary>
        /// 保存用户密码
        /// </summary>
        [OperationContract]
        string SaveUserPassWord(string userPassWord, string userCode, string userName);

        /// <summary>
        /// 获取账号类型信息
        /// </summary>
        [OperationContract]
        DataSet GetAccountInfo(bool pValue);

        /// <summary>
        /// 保存账号类型信息
        /// </summary>
        [OperationContract]
        int SaveAccountData(DataTable accountData, string defaultPassword);

        /// <summary>
        /// Both IDs are nullable, so a client may send null for either; null reaches the service as
        /// null, not as 0.
        /// </summary>
        [OperationContract]
        DataSet GetGoodsLevelDataById(int? GoodsLevelTypeID, int? GoodsLevelID);

        [OperationContract]
        DataSet GetGoodsLevel(int type);

        [OperationContract]
        DataSet GetStaffByUserId(int UserId);

        [OperationContract]
        DataSet GetJobByUserId(int UserId);

        /// <summary>
        /// As in SaveDeploystaffData, the user ID is a separate argument from the staff table.
        /// </summary>
        [OperationContract]
        int AddUserStaff(int UserId, DataTable StaffTable);

        [OperationContract]
        DataSet GetUserStaffByUserId(int UserId);

        [OperationContract]
        DataSet GetAllAccountInfo();

        [OperationContract]
        DataSet GetAllGoodsTypeData();

        [OperationContract]
        DataSet GetAuditStatus();

        [OperationContract]
        int CheckGoodsTypeToUpdate(string GoodsTypeCode);

        [OperationContract]
        DataSet GetAttachmentByGoodsId(int goodsId);

        /// <summary>
        /// Takes the attachment list plus mainId; AddGoods and UpdateGoods also carry attachments,
        /// in the same call as the goods entity.
        /// </summary>
        [OperationContract]
        int AddAttachment(List<GoodsAttachmentEntity> AttList, int mainId);

        [OperationContract]
        int UpdateAttachment(List<GoodsAttachmentEntity> AttList, int mainId);

        [OperationContract]
        DataSet GetAllJobsByUserID(int UserID);

        [OperationContract]
        DataSet GetJobsPriceType();

        /// <summary>
        /// 新增报表
        /// </summary>
        [OperationContract]
        int AddRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse);

        /// <summary>
        /// 修改报表
        /// </summary>
        [OperationContract]
        int UpdateRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse);

        /// <summary>
        /// 停用报表
        /// </summary>
        [OperationContract]
        int StopRptProcedure(RptProcedureEntity rptProcedureEntity);

        /// <summary>
        /// 获取查询报表模块列表
        /// </summary>
        [OperationContract]
        DataSet GetRptProcedureModule(RptProcedureEntity rptProcedureEntity);

        /// <summary>
        /// 通过报表ID获取报表信息
        /// </summary>
        [OperationContract]
        DataSet GetRptProcedureIdByProcedureInfo(int rptProcedureId);

        [OperationContract]
        string GetServerPath();

        /// <summary>
        /// 查詢缺陷类型
        /// </summary>
        [OperationContract]
        DataSet GetAllDefectTypeInfo();

        /// <summary>
        /// 保存缺陷类型
        /// </summary>
        [OperationContract]
        int SaveDefectTypeData(DataTable dataDefectData);

        /// <summary>
        /// 查询结算周期
        /// </summary>
        [OperationContract]
        DataSet GetSettlementTime();

        /// <summary>
        /// 从文本读取功能权限
        /// </summary>
        [OperationContract]
        DataSet GetFunctionRight();

        /// <summary>
        /// 获取所有可已授权的用户列表
        /// </summary>
        [OperationContract]
        DataSet GetFunctionUsersList();

        /// <summary>
        /// Takes no argument, like GetFunctionUsersList.
        /// </summary>
        [OperationContract]
        DataSet GetFunctionUsersTwoList();

        /// <summary>
        /// 保存用户功能权限
        /// </summary>
        [OperationContract]
        FunRightResultEntity SaveUserFunctionRightList(DataTable userRightData);

        /// <summary>
        /// 获取用户信息及其权限
        /// </summary>
        [OperationContract]
        DataSet GetFunctionUserPurviewList();

        /// <summary>
        /// 保存用户权限
        /// </summary>
        [OperationContract]
        int SaveUserRightList(DataTable userRightData);

        /// <summary>
        /// 公司标识
        /// </summary>
        [OperationContract]
        DataSet GetAllLogoInfo();

        /// <summary>
        ///查询公司标识
        /// </summary>
        [OperationContract]
        DataSet GetLogoInfo();

        /// <summary>
        /// 保存公司标识信息
        /// </summary>
        [OperationContract]
        int SaveLogoData(DataTable datatLogoData);

        /// <summary>
        /// 查询缺陷罚分
        /// </summary>
        [OperationContract]
        DataSet GetAllDefectFine();

        /// <summary>
        /// 编辑缺陷罚分信息
        /// </summary>
        [OperationContract]
        int SaveDefectFineData(DataTable dataDefectFineData);

        /// <summary>
        /// 获取缺陷扣分
        /// </summary>
        [OperationContract]
        DataSet GetAllDefectDeduction();

        /// <summary>
        /// 保存缺陷扣分
        /// </summary>
        [OperationContract]
        int SaveDefectDeduction(DataTable dataDefectDeduction);

        /// <summary>
        /// 查询关联组信息
        /// </summary>
        [OperationContract]
        DataSet GetAllDefectFineRelation();

        /// <summary>
        /// 查询关联组信息（扣分)
        /// </summary>
        [OperationContract]
        DataSet GetAllDefectDeductionRelation();

        /// <summary>
        /// 编辑缺陷
        /// </summary>
        [OperationContract]
        int SaveDefectRelation(DataTable dataDefectFineRelation,DataTable dataDefectDeductionRelation);

        /// <summary>
        /// 查询半成品缺陷
        /// </summary>
        [OperationContract]
        DataSet GetAllSemicheckDefect();

        /// <summary>
        /// 查询半成品缺陷位
        /// </summary>
        [OperationContract]
        DataSet GetAllScdefectPosition();

        /// <summary>
        /// 编辑半成品缺陷信息
        /// </summary>
        [OperationContract]
        int SaveSemicheckDefect(DataTable dataDefectData);

        /// <summary>
        /// 编辑半成品缺陷位置
        /// </summary>
        [OperationContract]
        int SaveScdefectPosition(DataTable dataDefectPositionData);

        /// <summary>
        /// 半成品类型
        /// </summary>
        [OperationContract]
        DataSet GetSemiCheckType();

        /// <summary>
        /// 查询内部组织信息
        /// </summary>
        [OperationContract]
        DataSet GetAllTecDepInfo();

        /// <summary>
        /// Saves internal organization rows from a DataTable; GetAllTecDepInfo is the matching
        /// read.
        /// </summary>
        [OperationContract]
        int SaveTecDepData(DataTable datatData);

        /// <summary>
        /// A transfer is written from a TecDepEntity, and GetTransfer reads with the same entity
        /// type. GetTransferInfo and GetTransferEditInfo each look one up by PTID.
        /// </summary>
        [OperationContract]
        int SaveTransfer(TecDepEntity tecDepEntity);

        /// <summary>
        /// 查询内部组织调动
        /// </summary>
        [OperationContract]
        DataSet GetTransfer(TecDepEntity tecDepEntity);

        [OperationContract]
        DataSet GetTransferInfo(int PTID);

        /// <summary>
        /// 获取内部转移信息
        /// </summary>
        [OperationContract]
        DataSet GetTransferEditInfo(int PTID);

        /// <summary>
        /// 条码打印单元请求
        /// </summary>
        [OperationContract]
        ServiceResultEntity DoBarCodePrint(ClientRequestEntity cre);

        /// <summary>
        /// 获取SAP物料信息
        /// </summary>
        [OperationContract]
        ServiceResultEntity DoRequest(ClientRequestEntity cre);
    }
}
