/*
 * Exposes the ISystemModule WCF contract for system master data and administration: login refresh,
 * organizations, users and their rights, goods and goods types, kilns and kiln cars, jobs, posts,
 * defects, thermometers, reports, logos, internal transfers and label printing. Nearly every
 * operation forwards straight to a lower layer. Most reads go to SystemModuleLogic and most saves
 * go to SystemModuleDAL, usually wrapped in ServiceInvoker.Invoke with this instance and the
 * inherited SUserInfo value. A few methods create their own SystemModuleLogic object and call it
 * without ServiceInvoker. DoBarCodePrint and DoRequest are generic entry points that choose the
 * target call by matching the request's NameSpace and Name strings, and the class keeps no fields,
 * so operations share no state here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.SystemModuleLogic;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.Service.CommonModuleLogic;
using System.Data.SqlClient;
namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// AspNetCompatibilityRequirements set to Allowed lets the service be hosted whether or not
    /// ASP.NET compatibility mode is switched on. ServiceBehavior ties this class to the
    /// configuration entry named SystemModuleService. PerCall makes WCF build a new instance for
    /// every call, so ConcurrencyMode.Multiple never has two calls sharing one instance.
    /// UseSynchronizationContext false keeps calls from being marshalled onto a captured
    /// synchronization context.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]//需要加
    [ServiceBehavior(ConfigurationName = "SystemModuleService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SystemModuleService : ServicesBase, ISystemModule
    {
        /// <summary>
        /// Under PerCall mode, WCF runs this parameterless constructor once for each incoming call.
        /// It does no work of its own beyond the ServicesBase constructor.
        /// </summary>
        public SystemModuleService()
        {
        }
        #region 登录
        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="requestEntity">requestEntity</param>
        /// <returns>返回DATASET</returns>
        public DataSet DoLoginRefresh(LoginRequestEntity requestEntity)
        {
            // Passes the login request together with the fixed string "0" as the second argument,
            // so the client cannot choose that value. Unlike most operations here, it does not
            // pass SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.DoLoginRefresh(requestEntity,"0"));
        }
        #endregion
        #region 组织机构
        public int SaveOrganizationData(OrganizationEntity requestEntity)
        {
            // Saves by calling SystemModuleDAL.SaveOrganization directly, not through the logic
            // layer. Only the entity is passed, with no SUserInfo. The int from the invoke call is
            // returned to the client as the save result.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveOrganization(requestEntity));
        }

        public DataSet SearchOrganizationData(OrganizationEntity requestEntity)
        {
            try
            {
                // Builds a fresh SystemModuleLogic object for this one call and calls it directly.
                // This call does not go through ServiceInvoker.Invoke as most operations in this
                // class do.
                Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic systemModuleLogic = new Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic();
                return systemModuleLogic.SearchOrganizationData(requestEntity);
                
            }
            catch (Exception ex)
            {
                // The catch only rethrows the caught exception object. It neither logs nor wraps
                // it, so the caller sees the same exception type that SystemModuleLogic raised.
                throw ex;
            }
        }

        public DataSet GetOrganizationData(OrganizationEntity requestEntity)
        {
            try
            {
                // Calls the same SearchOrganizationData method as the search operation above,
                // passing the same entity. The two operations therefore return the same result for
                // the same input and data.
                Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic systemModuleLogic = new Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic();
                return systemModuleLogic.SearchOrganizationData(requestEntity);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetOrganizationrRowData(int OrganizationID)
        {
            try
            {
                Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic systemModuleLogic = new Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic();
                // Looks up one organization by its int id through a new SystemModuleLogic
                // instance. Like the two methods above, it uses no ServiceInvoker and passes no
                // SUserInfo.
                return systemModuleLogic.GetOrganizationRowData(OrganizationID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 职位
        public DataTable SelectJobsData(string ValueFlag)
        {
            return null;
        }

        public int InsertJobsData(DataTable jobData)
        {
            return 0;
        }
        #endregion

        #region 职能
        public DataSet SelectOrganizationData(OrganizationEntity organization)
        {
            return null;
        }

        #endregion

        #region 用户
        /// <summary>
        /// 取得符合条件的用户
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public DataTable SelectUserData(SUserEntity user)
        {
            return null;
        }
        /// <summary>
        /// 根据条件获取组织树
        /// </summary>
        /// <param name="valueFlag">有效性</param>
        /// <param name="leafFlag">叶子标记</param>
        /// <returns></returns>
        public DataTable GetOrganization(int valueFlag, int leafFlag)
        {
            // Passes SUserInfo first, then the valueFlag and leafFlag ints exactly as received.
            // Neither flag is range-checked in this method.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetOrganization(SUserInfo,valueFlag, leafFlag));
        }
        /// <summary>
        /// 获取流程模式类型
        /// </summary>
        /// <returns></returns>
        public DataTable GetSYSProcessModelType()
        {
            try
            {
                // Takes no arguments and passes no SUserInfo. Like the organization lookups, it
                // creates its own SystemModuleLogic object instead of going through
                // ServiceInvoker.
                Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic systemModuleLogic = new Brisalin.IBOSS.PRD.Service.SystemModuleLogic.SystemModuleLogic();
                return systemModuleLogic.GetSYSProcessModelType();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 货物类型与货物
        public DataSet SerachGoods(GoodsEntity goodsEntity)
        {
            // The operation name SerachGoods is part of ISystemModule as spelled, so renaming it
            // here alone would break the interface implementation. SUserInfo is passed ahead of
            // the filter entity.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.SerachGoods(SUserInfo,goodsEntity));
        }
        public int AddGoods(GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            
            // Sends the goods entity together with its image list and attachment list in a single
            // SystemModuleLogic.AddGoods call. A null list is passed on as null, since nothing
            // here checks the lists.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.AddGoods(SUserInfo,goodsEntity, imgList,attList));
        }
        public int UpdateGoods(GoodsEntity goodsEntity, List<GoodsImageEntity> imgList, List<GoodsAttachmentEntity> attList)
        {
            // Mirrors AddGoods, passing the same four arguments in the same order to
            // SystemModuleLogic.UpdateGoods instead.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.UpdateGoods(SUserInfo,goodsEntity, imgList,attList));
        }
        public DataSet GetImageByGoodsId(int goodsId)
        {
            // Fetches images for one goods id. The id is not validated here, so zero or negative
            // values reach the logic layer as given.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetImageByGoodsId(SUserInfo, goodsId));
        }
        #endregion

        /// <summary>
        /// 获取产线
        /// </summary>
        /// <param name="productionLineEntity"></param>
        /// <returns></returns>
        public DataSet GetProductionLine(SearchProductionLineEntity productionLineEntity)
        {
            // Unlike most calls, this one passes the search entity first and SUserInfo last. The
            // argument order follows each target method's signature, so check it whenever
            // parameters are added.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetProductionLine(productionLineEntity, SUserInfo));
        }
        /// <summary>
        /// 获取工序
        /// </summary>
        /// <param name="productionLineEntity"></param>
        /// <returns></returns>
        public DataSet GetProdureList(SearchProductionLineEntity productionLineEntity)
        {
            // Uses the same SearchProductionLineEntity filter type as GetProductionLine but calls
            // GetProdureList. The method name is spelled as the logic class declares it.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetProdureList(productionLineEntity,SUserInfo));
        }
        #region 货物类型
        public DataTable GetGoodsType(int valueFlag, int leafFlag)
        {
            // Takes the same flag pair as GetOrganization but routes it to
            // SystemModuleLogic.GetGoodsType. SUserInfo goes first and both ints pass through
            // untouched.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsType(SUserInfo,valueFlag, leafFlag));
        }
        #endregion

        #region 数据字典
        /// <summary>
        /// 通过数据字典类型获取数据字典数据
        /// </summary>
        /// <param name="dicType"></param>
        /// <param name="valueFlag"></param>
        /// <returns></returns>
        public DataTable GetDataDictionaryByType(string dicType, int valueFlag)
        {
            // This is the one call in the class that goes to CommonModuleLogic rather than
            // SystemModuleLogic. dicType and valueFlag are forwarded after SUserInfo.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.GetDataDictionaryByType(SUserInfo,dicType, valueFlag));
        }

        #endregion

        public DataSet GetKilnData(byte Pvalue)
        {
            try
            {
                // Fetches kiln rows filtered by the byte Pvalue. The surrounding try/catch only
                // rethrows, so an exception from Invoke reaches the caller as the same object.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetKilnData(SUserInfo,Pvalue));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllKilntInfo()
        {
            try
            {
                // Takes no filter and returns all kiln info for SUserInfo. The name keeps the
                // spelling GetAllKilntInfo used by the logic class.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllKilntInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int SaveKilnData(DataTable datatKilnData)
        {
            try
            {
                // Saves the edited kiln DataTable through SystemModuleDAL, with SUserInfo first
                // and the table second. This method does not inspect the returned int.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveKilnData(SUserInfo,datatKilnData));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetGoodsLevelData(byte pValue)
        {
            try
            {
                // Goods level reads follow the same byte-filter pattern as the kiln reads, with
                // SUserInfo placed ahead of pValue.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsLevelData(SUserInfo,pValue));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int SaveGoodsLevelData(DataTable datatGoodsLevelData)
        {
            try
            {
                // The table comes before SUserInfo here, the reverse of the order in SaveKilnData.
                // The DAL result is returned without being checked.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveGoodsLevelData(datatGoodsLevelData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetKilnCarData(byte pValue, string kilnID)
        {
            try
            {
                // Filters kiln cars by the byte pValue and by kilnID, which is a string passed as
                // is. A null or empty kilnID is not rejected here.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetKilnCarData(SUserInfo,pValue, kilnID));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllKilnCarInfo()
        {
            try
            {
                // Returns every kiln car for SUserInfo. There is no filter argument.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllKilnCarInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int SaveKilnCarData(DataTable datatKilnCarData)
        {
            try
            {
                // Sends the whole kiln car DataTable to the DAL in one call. This method does not
                // look at row states or row counts.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveKilnCarData(SUserInfo,datatKilnCarData));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetDictionaryData(byte Pvalue, string dictionaryType)
        {
            try
            {
                // Dictionary rows are filtered by Pvalue and the dictionaryType string. Here
                // SUserInfo comes last, unlike the kiln calls.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetDictionaryData(Pvalue, dictionaryType,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllDataDictionaryInfo()
        {
            try
            {
                // Returns all data dictionary entries for SUserInfo, with no filter.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDataDictionaryInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int SaveDictionaryData(DataTable dataDictionaryData)
        {
            try
            {
                // Saves the dictionary DataTable with SUserInfo first and the table second. No
                // rows are checked in this method.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDictionaryData(SUserInfo,dataDictionaryData));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetDataDictionaryTreeData()
        {
            try
            {
                // Builds the dictionary tree without passing SUserInfo, so the logic method
                // receives no caller context from this layer.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetDataDictionaryTreeData());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetSystemData()
        {
            try
            {
                // Reads the system setting data for SUserInfo. It takes no other argument.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetSystemData(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetSystemSettingDataByCode(string settingcode)
        {
            try
            {
                // Looks up settings by the settingcode string, with SUserInfo placed after it. The
                // code is not trimmed or validated here.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetSystemSettingDataByCode(settingcode,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int SaveSystemData(DataTable datatSystemData)
        {
            try
            {
                // Saves the settings DataTable, passing the table first and SUserInfo second, and
                // returns the DAL's int.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveSystemData(datatSystemData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region 职位
        public DataSet GetJobsData(byte Pvalue)
        {
            try
            {
                // Reads jobs filtered by the byte Pvalue, with SUserInfo last.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetJobsData(Pvalue,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllJobsInfo()
        {
            try
            {
                // Returns all jobs for SUserInfo. It is separate from GetJobs further down, which
                // calls a different logic method.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllJobsInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 编辑职位信息
        /// </summary>
        /// <param name="datatJobsData"></param>
        /// <returns></returns>
        public int SavetJobsData(DataTable datatJobsData)
        {
            try
            {
                // The name SavetJobsData is used both here and in SystemModuleDAL. The table and
                // SUserInfo go in that order.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SavetJobsData(datatJobsData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 布署员工信息
        public DataSet GetDeploystaffData(int userID)
        {
            try
            {
                // Reads the staff deployment data for one userID, with SUserInfo passed after it.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetDeploystaffData(userID, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int SaveDeploystaffData(int userID, DataTable dataDeploystaffData)
        {
            try
            {
                // Passes userID, the deployment table and SUserInfo to the DAL in that order. Rows
                // in the table are not compared against userID here.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDeploystaffData(userID, dataDeploystaffData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 订单制定计划获取业务员和职位下拉框
        public DataSet GetWorker()
        {
            // Takes no argument of its own and passes only SUserInfo to
            // SystemModuleLogic.GetWorker.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetWorker(SUserInfo));
        }
        public DataSet GetJobs()
        {
            // Calls SystemModuleLogic.GetJobs, which is not the same method as the GetAllJobsInfo
            // call above, though both receive only SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetJobs(SUserInfo));
        }
        #endregion

        #region 用户管理
        /// <summary>
        /// 查询用户
        /// </summary>
        /// <param name="requestEntity"></param>
        /// <returns></returns>
        public DataSet SearchUserData(SUserEntity requestEntity)
        {
            // Searches users, passing the filter entity first and SUserInfo second.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.SearchUserData(requestEntity,SUserInfo));
        }

        /// <summary>
        ///获取是人员的用户
        /// </summary>
        /// <param name="requestEntity"></param>
        /// <returns></returns>
        public DataSet GetUserIsWorker(SUserEntity requestEntity)
        {
            // Uses the same SUserEntity filter type as SearchUserData but calls GetUserIsWorker
            // instead.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserIsWorker(requestEntity,SUserInfo));
        }


        /// <summary>
        /// 判断用户是否已存在
        /// </summary>
        /// <param name="usercode"></param>
        /// <returns></returns>
        public DataSet IsExistsUserCode(string usercode)
        {
            // The answer comes back as a DataSet, not a bool. The caller has to read its rows to
            // learn whether usercode is taken.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.IsExistsUserCode(usercode,SUserInfo));
        }

        /// <summary>
        /// 判断工号是否重复
        /// </summary>
        /// <param name="workcode"></param>
        /// <returns></returns>
        public DataSet IsExistWorkCode(string workcode)
        {
            // Like IsExistsUserCode, the answer is a DataSet for the caller to read. Note that the
            // two names are spelled differently, IsExists and IsExist.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.IsExistWorkCode(workcode, SUserInfo));
        }

        /// <summary>
        /// 修改用户信息
        /// </summary>
        /// <param name="requestEntity"></param>
        /// <returns></returns>
        public int EditUserInfo(SUserEntity requestEntity)
        {
            // Sends edits straight to SystemModuleDAL.EditUserInfo with SUserInfo, skipping the
            // logic layer. The int result is not inspected here.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.EditUserInfo(requestEntity,SUserInfo));
        }

        /// <summary>
        /// 新增用户信息
        /// </summary>
        /// <param name="requestEntity"></param>
        /// <returns></returns>
        public int AddUserInfo(SUserEntity requestEntity)
        {
            // Adds a user through the DAL with the same argument pair as EditUserInfo. Existence
            // checks such as IsExistsUserCode are separate operations and are not called from
            // here.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.AddUserInfo(requestEntity,SUserInfo));
        }

        /// <summary>
        /// 根据用户ID获取对应的数据
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataSet GetUserRowData(int UserID)
        {
            // Passes only UserID to the logic layer, without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserRowData(UserID));
        }
        #endregion

        #region 岗位
        public DataSet GetDefect()
        {
            // Reads defects for SUserInfo. It takes no filter argument and no byte flag, unlike
            // GetDefectData.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetDefect(SUserInfo));
        }

        public DataSet GetPostData(byte Pvalue)
        {
            try
            {
                // Reads posts filtered by the byte Pvalue, with SUserInfo last.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetPostData(Pvalue,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllPostInfo()
        {
            try
            {
                // Returns all post information for SUserInfo, with no filter.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllPostInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑岗位信息
        /// </summary>
        /// <param name="datatPostData"></param>
        /// <returns></returns>
        public int SavePostData(DataTable datatPostData)
        {
            try
            {
                // Saves post rows through the DAL, passing the table first and SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SavePostData(datatPostData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion


        #region 缺陷
        public DataSet GetDefectData(byte Pvalue)
        {
            try
            {
                // Reads defects filtered by the byte Pvalue, with SUserInfo last.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetDefectData(Pvalue,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int SaveDefectData(DataTable dataDefectData)
        {
            try
            {
                // Saves defect rows through SystemModuleDAL, table first, and returns its int
                // without checking it.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDefectData(dataDefectData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetAllDefectInfo()
        {
            try
            {
                // Returns all defect information for SUserInfo, with no filter.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion


        #region 模具类型维护
        public DataSet GetGMouldTypeData(byte Pvalue)
        {
            try
            {
                // Reads mould types filtered by the byte Pvalue, with SUserInfo last.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGMouldTypeData(Pvalue,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllGMouldTypeInfo()
        {
            try
            {
                // Returns all mould type rows for SUserInfo, with no filter.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllGMouldTypeInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑模具类型维护信息
        /// </summary>
        /// <param name="datatGMouldTypeData"></param>
        /// <returns></returns>
        public int SavetGMouldTypeData(DataTable datatGMouldTypeData)
        {
            try
            {
                // The name SavetGMouldTypeData is used both here and in the DAL. The table goes
                // first and SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SavetGMouldTypeData(datatGMouldTypeData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 模具类型
        public DataSet GetGMouldType()
        {
            // This is separate from GetAllGMouldTypeInfo. It calls SystemModuleLogic.GetGMouldType
            // and passes SUserInfo as its only argument.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGMouldType(SUserInfo));
        }
        #endregion


        #region 缺陷位置
        public DataSet GetDefectPositionData(byte pValue)
        {
            try
            {
                // Reads defect positions filtered by the byte pValue, with SUserInfo last.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetDefectPositionData(pValue,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetAllDefectPositionInfo()
        {
            try
            {
                // Returns all defect positions for SUserInfo, with no filter.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectPositionInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int SaveDefectPositionsData(DataTable dataDefectPositionData)
        {
            try
            {
                // The DAL method name is the plural SaveDefectPositionsData. The table is passed
                // first and SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDefectPositionsData(dataDefectPositionData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 温度计维护
        public DataSet GetThermometer(ThermometerEntity thermometerEntity)
        {
            try
            {
                // Searches thermometers, using the entity as the filter and SUserInfo as the
                // second argument.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetThermometer(thermometerEntity,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int AddThermometerEntity(ThermometerEntity thermometerEntity)
        {
            try
            {
                // Adds one thermometer built from the entity through the DAL, returning the DAL's
                // int.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.AddThermometerEntity(thermometerEntity,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑温度计维护信息
        /// </summary>
        /// <param name="thermometerEntity"></param>
        /// <returns></returns>
        public int UpdateThermometerEntity(ThermometerEntity thermometerEntity)
        {
            try
            {
                // Updates with the same entity type and the same argument order as
                // AddThermometerEntity, but calls UpdateThermometerEntity.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.UpdateThermometerEntity(thermometerEntity,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region 组织编码

        public string GetOrganizationCode(string v_parentOrganizationCode)
        {
            try
            {
                // Returns a string from SystemModuleLogic.GetOrganizationCode for the given
                // v_parentOrganizationCode. The parent code is passed unchanged, and SUserInfo
                // comes after it.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetOrganizationCode(v_parentOrganizationCode,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 货物类型维护和材质维护
        public DataSet GetGoodsTypeData(byte pValue)
        {
            try
            {
                // Reads goods types filtered by the byte pValue, with SUserInfo last.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsTypeData(pValue,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public DataSet GetGoodsTyperData(byte pValue, string typeCode)
        {
            try
            {
                // GetGoodsTyperData, with an r, is a different method from GetGoodsTypeData above.
                // It also takes the typeCode string.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsTyperData(pValue, typeCode,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public int SaveGoodsTypeData(DataTable dataGoodsTypeData)
        {
            try
            {
                // Saves goods type rows through the DAL, passing the table first and SUserInfo
                // second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveGoodsTypeData(dataGoodsTypeData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据货物类型维护获取相关信息
        /// </summary>
        /// <param name="GoodsTypeID"></param>
        /// <returns></returns>
        public DataSet GetGoodsTypeIDData(int GoodsTypeID)
        {
            try
            {
                // Here SUserInfo comes first and the GoodsTypeID second, the opposite of the
                // neighbouring goods type calls.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsTypeIDData(SUserInfo,GoodsTypeID));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        } 
        #endregion

        /// <summary>
        /// 根据userID获取用户权限
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public DataSet GetUserRightData(int userID)
        {
            try
            {
                // Reads rights for one userID, with SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserRightData(userID, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存用户权限
        /// </summary>
        /// <param name="userRightData"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public int SaveUserRight(DataSet userRightData, int userID)
        {
            try
            {
                // Forwards the whole rights DataSet and userID in the contract's order, with
                // SUserInfo appended at the end.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveUserRight(userRightData, userID, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据用戶id获取功能权限信息
        /// </summary>
        /// <param name="userID">用户id</param>
        /// <returns>功能权限列表</returns>
        public DataSet GetUserFunctionRightInfo(int userID)
        {
            try
            {
                // Reads function rights for userID, with SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserFunctionRightInfo(userID, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetUserFunctionRightTwoInfo(int userID)
        {
            try
            {
                // Same arguments as GetUserFunctionRightInfo, but it calls the separate
                // GetUserFunctionRightTwoInfo method.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserFunctionRightTwoInfo(userID, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据功能编号获取可已授权的用户列表
        /// </summary>
        /// <param name="functionCode">功能编号</param>
        /// <returns>用户列表</returns>
        public DataSet GetFunctionUsers(string functionCode)
        {
            try
            {
                // The functionCode string is passed without checks, and SUserInfo follows it.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetFunctionUsers(functionCode, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        } 

        /// <summary>
        /// 保存用户功能权限
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="licenseType"></param>
        /// <param name="userRightData"></param>
        /// <returns></returns>
        public FunRightResultEntity SaveUserFunctionRightData(int userID, int licenseType, DataSet userRightData)
        {
            try
            {
                // Reorders the arguments: the contract takes userID, licenseType and
                // userRightData, while SystemModuleDAL.SaveUserFunctionRight receives
                // userRightData, userID, licenseType and SUserInfo. The result is a
                // FunRightResultEntity rather than an int.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveUserFunctionRight(userRightData, userID, licenseType, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public FunRightResultEntity SaveUserFunctionTwoRightData(int userID, int licenseType, DataSet userRightData, DataSet userRightTwoData)
        {
            try
            {
                // Uses the same reordering as SaveUserFunctionRightData, but SUserInfo sits before
                // the second DataSet, userRightTwoData, which is passed last.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveUserFunctionTwoRight(userRightData, userID, licenseType, SUserInfo, userRightTwoData));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取用户的权限信息
        /// </summary>
        /// <param name="PurviewType"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataSet GetUserPurview(int PurviewType, int UserID)
        {
            try
            {
                // No SUserInfo is passed. PurviewType and UserID go through in the contract's
                // order.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserPurview(PurviewType, UserID));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改用户状态为可用
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public int UnlockUserStatus(int UserID)
        {
            try
            {
                // Unlocks one user by UserID through the DAL, with SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.UnlockUserStatus(UserID,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 保存用户密码
        /// </summary>
        /// <param name="userPassWord"></param>
        /// <param name="userCode"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        public string SaveUserPassWord(string userPassWord, string userCode, string userName)
        {
            // Forwards the password, code and name strings as received, with no processing in this
            // method, and returns the string from the DAL.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveUserPassWord(userPassWord, userCode, userName,SUserInfo));
        }

        /// <summary>
        /// 获取账号类型信息
        /// </summary>
        /// <param name="pValue"></param>
        /// <returns></returns>
        public DataSet GetAccountInfo(bool pValue)
        {
            // Passes the bool pValue on its own, without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAccountInfo(pValue));
        }
        /// <summary>
        /// 保存账号类型信息
        /// </summary>
        /// <param name="accountData"></param>
        /// <param name="defaultPassword"></param>
        /// <returns></returns>
        public int SaveAccountData(DataTable accountData, string defaultPassword)
        {
            // Passes the account table, the defaultPassword string and SUserInfo to the DAL in
            // that order.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveAccountData(accountData, defaultPassword,SUserInfo));
        }

        public DataSet GetGoodsLevelDataById(int? GoodsLevelTypeID, int? GoodsLevelID)
        {
            // Both ids are nullable, and a null is forwarded as null rather than replaced with a
            // default value.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsLevelDataById(GoodsLevelTypeID, GoodsLevelID,SUserInfo));
        }

        public DataSet GetGoodsLevel(int type)
        {
            // Passes the int type and then SUserInfo to SystemModuleLogic.GetGoodsLevel.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsLevel(type,SUserInfo));
        }

        public DataSet GetStaffByUserId(int UserId)
        {
            // Looks up staff by UserId only, without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetStaffByUserId(UserId));
        }

        public DataSet GetJobByUserId(int UserId)
        {
            // Looks up the job by UserId only, without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetJobByUserId(UserId));
        }
        public int AddUserStaff(int UserId, DataTable StaffTable)
        {
            // Sends UserId, the staff table and SUserInfo to SystemModuleDAL.AddUserStaff in that
            // order.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.AddUserStaff(UserId, StaffTable,SUserInfo));
        }
        public DataSet GetUserStaffByUserId(int UserId)
        {
            // Reads user staff rows by UserId, again without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUserStaffByUserId(UserId));
        }
        public DataSet GetAllAccountInfo()
        {
            // Takes no argument and passes no SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllAccountInfo());
        }

        public DataSet GetAllGoodsTypeData()
        {
            // Returns all goods type data for SUserInfo, with no filter.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllGoodsTypeData(SUserInfo));
        }
        public DataSet GetAuditStatus()
        {
            // Reads audit statuses without any argument, SUserInfo included.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAuditStatus());
        }

        public int CheckGoodsTypeToUpdate(string GoodsTypeCode)
        {
            // Returns an int from the logic layer for the given GoodsTypeCode. No SUserInfo is
            // passed, and the code is not validated here.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.CheckGoodsTypeToUpdate(GoodsTypeCode));
        }

        public DataSet GetAttachmentByGoodsId(int goodsId)
        {
            // Reads attachments for one goods id, without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAttachmentByGoodsId(goodsId));
        }

        public int AddAttachment(List<GoodsAttachmentEntity> AttList, int mainId)
        {
            // Writes through SystemModuleLogic rather than SystemModuleDAL. It passes the
            // attachment list, the mainId and SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.AddAttachment(AttList, mainId,SUserInfo));
        }

        public int UpdateAttachment(List<GoodsAttachmentEntity> AttList, int mainId)
        {
            // Uses the same arguments as AddAttachment, also routed through the logic layer.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.UpdateAttachment(AttList, mainId,SUserInfo));
        }
        public DataSet GetAllJobsByUserID(int UserID)
        {
            // Reads every job for one UserID, with SUserInfo second.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllJobsByUserID(UserID,SUserInfo));
        }

        public DataSet GetJobsPriceType()
        {
            // Takes no arguments and passes no SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetJobsPriceType());
        }



        /// <summary>
        /// 新增报表
        /// </summary>
        /// <param name="rptProcedureEntity"></param>
        /// <param name="dsSourse"></param>
        /// <returns></returns>
        public int AddRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse)
        {
            // Passes the report entity, the dsSourse DataSet and SUserInfo to the DAL.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.AddRptProcedure(rptProcedureEntity, dsSourse,SUserInfo));
        }

        /// <summary>
        /// 修改报表
        /// </summary>
        /// <param name="rptProcedureEntity"></param>
        /// <param name="dsSourse"></param>
        /// <returns></returns>
        public int UpdateRptProcedure(RptProcedureEntity rptProcedureEntity, DataSet dsSourse)
        {
            // Uses the same three arguments as AddRptProcedure, but calls UpdateRptProcedure.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.UpdateRptProcedure(rptProcedureEntity, dsSourse,SUserInfo));
        }

        /// <summary>
        /// 停用报表
        /// </summary>
        /// <param name="rptProcedureEntity"></param>
        /// <returns></returns>
        public int StopRptProcedure(RptProcedureEntity rptProcedureEntity)
        {
            // Needs only the entity and SUserInfo; no data set is sent.
            return ServiceInvoker.Invoke(this, () => SystemModuleDAL.StopRptProcedure(rptProcedureEntity,SUserInfo));
        }

        /// <summary>
        /// 获取查询报表模块列表
        /// </summary>
        /// <param name="rptProcedureEntity"></param>
        /// <returns></returns>
        public DataSet GetRptProcedureModule(RptProcedureEntity rptProcedureEntity)
        {
            // Reads report modules using the entity as the filter, with SUserInfo second.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetRptProcedureModule(rptProcedureEntity,SUserInfo));
        }
        /// <summary>
        /// 通过报表ID获取报表信息
        /// </summary>
        /// <param name="rptProcedureId"></param>
        /// <returns></returns>
        public DataSet GetRptProcedureIdByProcedureInfo(int rptProcedureId)
        {
            // Reads one report by rptProcedureId, without SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetRptProcedureIdByProcedureInfo(rptProcedureId));
        }

        public string GetServerPath()
        {
            // Returns the string from SystemModuleLogic.GetServerPath. It takes no argument and
            // passes no SUserInfo.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetServerPath());

        }

        #region 缺陷类型
        /// <summary>
        /// 查詢缺陷类型
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllDefectTypeInfo()
        {
            // Returns all defect types for SUserInfo. Unlike the save below, it has no try/catch.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectTypeInfo(SUserInfo));
        }
        /// <summary>
        /// 保存缺陷类型
        /// </summary>
        /// <param name="dataDefectData"></param>
        /// <returns></returns>
        public int SaveDefectTypeData(DataTable dataDefectData)
        {
            try
            {
                // Saves defect type rows through the DAL, table first, and returns the DAL's int.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDefectTypeData(dataDefectData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// 查询结算周期
        /// </summary>
        /// <returns></returns>
        public DataSet GetSettlementTime()
        {
            // Reads settlement periods for SUserInfo. It takes no other argument.
            return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetSettlementTime(SUserInfo));
        }

        /// <summary>
        /// 从文本读取功能权限
        /// </summary>
        /// <returns>功能权限列表</returns>
        public DataSet GetFunctionRight()
        {
            try
            {
                // Calls SystemModuleLogic.GetFunctionRight with SUserInfo as its only argument.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetFunctionRight(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取所有可已授权的用户列表
        /// </summary>
        /// <returns>用户列表</returns>
        public DataSet GetFunctionUsersList()
        {
            try
            {
                // Returns the user list for function rights, passing only SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetFunctionUsersList(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetFunctionUsersTwoList()
        {
            try
            {
                // Calls the separate GetFunctionUsersTwoList method, also with SUserInfo only.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetFunctionUsersTwoList(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存用户功能权限
        /// </summary>
        /// <param name="userRightData">用户功能权限数据集</param>
        /// <returns>FunRightResultEntity</returns>
        public FunRightResultEntity SaveUserFunctionRightList(DataTable userRightData)
        {
            try
            {
                // Saves a single DataTable of function rights and returns a FunRightResultEntity
                // from the DAL.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveUserFunctionRightList(userRightData, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取用户信息及其权限
        /// </summary>
        /// <returns>用户信息及其权限</returns>
        public DataSet GetFunctionUserPurviewList()
        {
            try
            {
                // Reads users together with their purview for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetFunctionUserPurviewList(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存用户权限
        /// </summary>
        /// <returns>result</returns>
        public int SaveUserRightList(DataTable userRightData)
        {
            try
            {
                // Unlike SaveUserRight, which takes a DataSet and a userID, this save takes one
                // DataTable and SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveUserRightList(userRightData, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 公司标识
        /// </summary>
        /// <returns>公司标识</returns>
        public DataSet GetAllLogoInfo()
        {
            try
            {
                // Returns every logo row for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllLogoInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///查询公司标识
        /// </summary>
        /// <returns>公司标识</returns>
        public DataSet GetLogoInfo()
        {
            try
            {
                // Calls GetLogoInfo, which is a different logic method from GetAllLogoInfo, with
                // the same single argument.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetLogoInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 保存公司标识信息
        /// </summary>
        /// <param name="datatLogoData"></param>
        /// <returns></returns>
        public int SaveLogoData(DataTable datatLogoData)
        {
            try
            {
                // Saves logo rows through the DAL, passing the table first and SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveLogoData(datatLogoData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询缺陷罚分
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllDefectFine()
        {
            try
            {
                // Reads all defect fine rows for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectFine(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 编辑缺陷罚分信息
        /// </summary>
        /// <param name="dataDefectFineData"></param>
        /// <returns></returns>
        public int SaveDefectFineData(DataTable dataDefectFineData)
        {
            try
            {
                // Saves defect fine rows through the DAL, table first.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDefectFineData(dataDefectFineData,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取缺陷扣分
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllDefectDeduction()
        {
            try
            {
                // Reads all defect deduction rows for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectDeduction(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存缺陷扣分
        /// </summary>
        /// <param name="dataDefectDeduction"></param>
        /// <returns></returns>
        public int SaveDefectDeduction(DataTable dataDefectDeduction)
        {
            try
            {
                // Saves defect deduction rows through the DAL, table first.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveDefectDeduction(dataDefectDeduction,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询关联组信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllDefectFineRelation()
        {
            try
            {
                // Reads the fine relation groups for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectFineRelation(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询关联组信息（扣分)
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllDefectDeductionRelation()
        {
            try
            {
                // Reads the deduction relation groups for SUserInfo, the counterpart of
                // GetAllDefectFineRelation.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllDefectDeductionRelation(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑缺陷
        /// </summary>
        /// <param name="dataDefectFineRelation"></param>
        /// <param name="dataDefectDeductionRelation"></param>
        /// <returns></returns>
        public int SaveDefectRelation(DataTable dataDefectFineRelation,DataTable dataDefectDeductionRelation)
        {
            try
            {
                // Sends both relation tables, fine first and deduction second, in a single DAL
                // call, followed by SUserInfo.
                return ServiceInvoker.Invoke(this, ()=> SystemModuleDAL.SaveDefectRelation(dataDefectFineRelation, dataDefectDeductionRelation,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询半成品缺陷
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllSemicheckDefect()
        {
            try
            {
                // Reads semi-finished check defects for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllSemicheckDefect(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询半成品缺陷位
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllScdefectPosition()
        {
            try
            {
                // Reads semi-finished defect positions for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllScdefectPosition(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑半成品缺陷信息
        /// </summary>
        /// <param name="dataDefectData"></param>
        /// <returns></returns>
        public int SaveSemicheckDefect(DataTable dataDefectData)
        {
            try
            {
                // Saves semi-finished defect rows through the DAL, table first.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveSemicheckDefect(dataDefectData, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 编辑半成品缺陷位置
        /// </summary>
        /// <param name="dataDefectPositionData"></param>
        /// <returns></returns>
        public int SaveScdefectPosition(DataTable dataDefectPositionData)
        {
            try
            {
                // Saves semi-finished defect positions through the DAL, table first.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveScdefectPosition(dataDefectPositionData, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 半成品类型
        /// </summary>
        /// <returns></returns>
        public DataSet GetSemiCheckType()
        {
            try
            {
                // Takes no argument and passes no SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetSemiCheckType());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 查询内部组织信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllTecDepInfo()
        {
            try
            {
                // Reads internal organization info for SUserInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllTecDepInfo(SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int SaveTecDepData(DataTable datatData)
        {
            try
            {
                // Here SUserInfo is passed before the table, unlike most save calls in this class.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveTecDepData(SUserInfo,datatData));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int SaveTransfer(TecDepEntity tecDepEntity)
        {
            try
            {
                // Saves one transfer from the TecDepEntity, with SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveTransfer(tecDepEntity,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 查询内部组织调动
        /// </summary>
        /// <returns></returns>
        public DataSet GetTransfer(TecDepEntity tecDepEntity)
        {
            try
            {
                // Searches transfers using the entity as the filter, with SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetTransfer(tecDepEntity, SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public DataSet GetTransferInfo(int PTID)
        {
            try
            {
                // Reads one transfer by PTID, with SUserInfo second.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetTransferInfo(PTID,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取内部转移信息
        /// </summary>
        /// <param name="PTID"></param>
        /// <returns></returns>
        public DataSet GetTransferEditInfo(int PTID)
        {
            try
            {
                // Takes the same PTID as GetTransferInfo but calls GetTransferEditInfo.
                return ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetTransferEditInfo(PTID,SUserInfo));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region 标签打印相关

         /// <summary>
        /// 条码打印单元请求
        /// </summary>
        /// <param name="cre"></param>
        /// <returns></returns>
        public ServiceResultEntity DoBarCodePrint(ClientRequestEntity cre)
        {
            // The local result is assigned on every path inside the try, because each if/else
            // chain below ends in an else that sets it to null. That is what lets the return after
            // the try read it.
            ServiceResultEntity result;
            try
            {
                #region 采购订单入库单条码发行
                // Dispatch works on two levels: NameSpace picks the group and Name picks the call.
                // Both tests use string ==, which is an ordinal, case-sensitive comparison, so
                // "invoicelayout" would fall through to a null result. A null cre throws a
                // NullReferenceException here, which the outer catch rethrows.
                if (cre.NameSpace == "InvoiceLayout")
                {
                    // Each InvoiceLayout branch passes the whole request and SUserInfo to the
                    // SystemModuleLogic method whose name equals cre.Name. Adding an operation
                    // means adding both the string test and the matching call.
                    if (cre.Name == "GetBarCodePrintLayoutList")
                    {
                        //查询标签发行模板
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetBarCodePrintLayoutList(cre, SUserInfo));
                    }
                    else if (cre.Name == "IsExistBarCodePrintLayout")
                    {
                        //判断标签发行模板是否存在
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.IsExistBarCodePrintLayout(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetBarCodePrintItem")
                    {
                        //获取标签发行项目
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetBarCodePrintItem(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetBarCodePrintLayout")
                    {
                        //获取标签发行模板
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetBarCodePrintLayout(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveAddBarCodePrintLayoutData")
                    {
                        //新增标签发行模板数据
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveAddBarCodePrintLayoutData(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveEditBarCodePrintLayoutData")
                    {
                        //编辑标签发行模板数据
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveEditBarCodePrintLayoutData(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetBarCodePrintLayoutInfo")
                    {
                        //查询标签发行模板信息
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetBarCodePrintLayoutInfo(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveEditBarCodePrintLayoutInfo")
                    {
                        //编辑标签发行模板信息
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveEditBarCodePrintLayoutInfo(cre, SUserInfo));
                    }
                    else if (cre.Name == "DeleteBarCodePrintLayout")
                    {
                        //删除标签发行模板
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.DeleteBarCodePrintLayout(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetBarCodePrintDATA")
                    {
                        //获取条码打印数据
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetBarCodePrintDATA(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetBarCodePrintLog")
                    {
                        //更新条码打印次数并写日志
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SetBarCodePrintLog(cre, SUserInfo));
                    }
                    else
                    { result = null; }
                }
                #endregion

                #region 模具台账标签发行
                else if (cre.NameSpace == "MouldLableLayout")
                {
                    // Uses the same pattern as InvoiceLayout with eleven mould label names. Each
                    // one maps to the SystemModuleLogic method of the same name, and an unmatched
                    // Name yields null.
                    if (cre.Name == "GetMouldLablePrintLayoutList")
                    {
                        //查询模具标签发行模板
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMouldLablePrintLayoutList(cre, SUserInfo));
                    }
                    else if (cre.Name == "IsExistMouldLablePrintLayout")
                    {
                        //判断模具标签发行模板是否存在
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.IsExistMouldLablePrintLayout(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetMouldLablePrintItem")
                    {
                        //获取模具标签发行项目
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMouldLablePrintItem(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetMouldLablePrintLayout")
                    {
                        //获取模具标签发行模板
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMouldLablePrintLayout(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveAddMouldLablePrintLayoutData")
                    {
                        //新增模具标签发行模板数据
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveAddMouldLablePrintLayoutData(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveEditMouldLablePrintLayoutData")
                    {
                        //编辑模具标签发行模板数据
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveEditMouldLablePrintLayoutData(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetMouldLablePrintLayoutInfo")
                    {
                        //查询模具标签发行模板信息
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMouldLablePrintLayoutInfo(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveEditMouldLablePrintLayoutInfo")
                    {
                        //编辑模具标签发行模板信息
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveEditMouldLablePrintLayoutInfo(cre, SUserInfo));
                    }
                    else if (cre.Name == "DeleteMouldLablePrintLayout")
                    {
                        //删除模具标签发行模板
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.DeleteMouldLablePrintLayout(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetMouldLablePrintDATA")
                    {
                        //获取模具条码打印数据
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMouldLablePrintDATA(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetMouldLablePrintLog")
                    {
                        //更新模具条码打印次数并写日志
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SetMouldLablePrintLog(cre, SUserInfo));
                    }
                    else
                    { result = null; }
                }
                #endregion

                #region 班组维护
                else if (cre.NameSpace == "MST_WorkerGroup")
                {
                    // Three worker group names are handled, each passing the request and SUserInfo
                    // on. Any other Name returns null.
                    if (cre.Name == "GetWorkerGroupList")
                    {
                        //查询班组管理列表
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetWorkerGroupList(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetWorkerGroupValueFlag")
                    {
                        //班组维护-设置有效性
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SetWorkerGroupValueFlag(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetWorkerGroup")
                    {
                        //班组维护-新增班组
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SetWorkerGroup(cre, SUserInfo));
                    }
                    else
                    { result = null; }
                }
                #endregion

                #region 报废原因管理
                else if (cre.NameSpace == "MST_ScrapReason")
                {
                    // The get branch passes the whole request to SystemModuleLogic. The save
                    // branch instead calls SystemModuleDAL with only cre.Data.Tables[0], so any
                    // further tables in the request are ignored. That table is read inside the
                    // lambda, so a missing Data or an empty Tables collection fails while Invoke
                    // runs.
                    if (cre.Name == "GetScrapReasonData")
                    {
                        //查询报废原因
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetScrapReasonData(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveScrapReasonData")
                    {
                        //保存报废原因
                        result = ServiceInvoker.Invoke(this, () => SystemModuleDAL.SaveScrapReasonData(cre.Data.Tables[0], SUserInfo));
                    }
                    else
                    { result = null; }
                }
                #endregion

                else
                { result = null; }
            }
            catch (Exception err)
            {
                // The catch rethrows the caught object unchanged. It does not convert failures
                // into a ServiceResultEntity.
                throw err;
            }
            // A null here means NameSpace or Name matched no branch. The caller cannot tell that
            // apart from a logic method that itself returned null.
            return result;
        }

        #region << 获取SAP物料信息 >>

        /// <summary>
        /// 获取SAP物料信息
        /// </summary>
        /// <param name="cre"></param>
        /// <returns></returns>
        public ServiceResultEntity DoRequest(ClientRequestEntity cre)
        {
            // Like DoBarCodePrint, every path through the if/else below assigns result before it
            // is returned.
            ServiceResultEntity result;
            try
            {
                // Only the MST_Goods namespace is handled. With the literal on the left, == still
                // compares the same way, and a null cre throws when NameSpace is read.
                if ("MST_Goods" == cre.NameSpace)
                {
                    // The int cast of cre.Request runs inside the lambda, so a request whose value
                    // cannot be cast to int fails during the Invoke call.
                    if(cre.Name == "GetGoodsSAP"){
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsSAP(SUserInfo, (int) cre.Request));
                    }
                    else if (cre.Name == "GetGoodsSAPByEdit"){
                        // Same cast and argument order as GetGoodsSAP, with SUserInfo first and
                        // the int second, but it calls GetGoodsSAPByEdit.
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsSAPByEdit(SUserInfo, (int)cre.Request));
                    }
                    else{
                        // Any other Name within MST_Goods yields null rather than an error.
                        result = null;
                    }
                }
                else{
                    // Any NameSpace other than MST_Goods yields null as well.
                    result = null;
                }
            }
            catch (Exception e)
            {

                // Rethrows the same exception object with no extra handling.
                throw e;
            }
            // Returns the logic layer's result, or null when no branch matched.
            return result;
        }

        #endregion


        #endregion
    }
}
