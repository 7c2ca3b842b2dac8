/*
 * Exposes production-management operations as a per-call WCF service, where each incoming call
 * gets a fresh instance and no state is kept between requests. Each typed method forwards its
 * arguments, with this.SUserInfo in front, to a static logic method wrapped in
 * ServiceInvoker.Invoke. HandleRequest is a generic entry point: it picks a handler by the
 * request's NameSpace and then by its Name, and sometimes first turns request properties or table
 * rows into typed arguments. Combinations it does not recognise return null rather than an error
 * result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using BL = Brisalin.IBOSS.PRD.Service;
using PMLogic = Brisalin.IBOSS.PRD.Service.PMModuleService.PMModuleLogic;
using PMModuleLogic = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogic;
using PMModuleLogicDAL = Brisalin.IBOSS.PRD.Service.PMModuleLogic.PMModuleLogicDAL;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 生产管理模块的Service类
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode=AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(
            ConfigurationName= "PMModuleServiceNew"
            , InstanceContextMode = InstanceContextMode.PerCall
            , ConcurrencyMode = ConcurrencyMode.Multiple   //允许多个事物来访问该服务类
            , UseSynchronizationContext = false)]
    public class PMModuleServiceNew:ServicesBase, IPMModuleNew
    {
        /// <summary>
        /// Because instancing is PerCall, WCF runs this constructor once per request, so anything
        /// added here costs time on every call.
        /// </summary>
        public PMModuleServiceNew()
        {
        }


        #region 饼干上下玻璃板管理
        public ServiceResultEntity GetFPM0101IData()
        {
            // Every method in this class passes this.SUserInfo as the first or second argument, so
            // the logic layer always gets the caller's user context without the client sending it.
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0101IData(this.SUserInfo));
        }
        public ServiceResultEntity GetFPM0101SData(FPM0101_SE se)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0101SData(this.SUserInfo, se));
        }
        public ServiceResultEntity GetFPM0101NSData(string ids)
        {
            // Goes to the GetFPM0101SData overload that takes a string of ids rather than the
            // search entity, so the N-suffixed operation shares a logic name with GetFPM0101SData
            // but not its overload.
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0101SData(this.SUserInfo, ids));
        }
        #endregion


        #region 部品注浆数据查询
        public ServiceResultEntity GetFPM0102_GroutingLine(DateTime? groutingDate, string groutingIDs)
        {
            // The nullable date and the id string are passed on unchanged, so null handling is
            // left entirely to the logic method.
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0102_GroutingLine(this.SUserInfo, groutingDate, groutingIDs));
        }
        public ServiceResultEntity GetFPM0102IData(int groutingDailyID)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0102IData(this.SUserInfo, groutingDailyID));
        }
        public ServiceResultEntity GetFPM0104SData(FPM0104_SE se)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0104SData(this.SUserInfo, se));
        }
        public ServiceResultEntity SetFPM0102Data(DateTime? groutingDate, DataSet groutingInfo)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.SetFPM0102Data(this.SUserInfo, groutingDate, groutingInfo));
        }
        /// <summary>
        /// Takes the same FPM0104_SE search entity as GetFPM0104SData, so a change to that type
        /// affects both queries.
        /// </summary>
        public ServiceResultEntity GetFPM0105SData(FPM0104_SE se)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0105SData(this.SUserInfo, se));
        }
        public ServiceResultEntity GetFPM0103Data(int groutingDailyID)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0103Data(this.SUserInfo, groutingDailyID));
        }
        public ServiceResultEntity SetFPM0103Data(DataSet groutingInfo)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.SetFPM0103Data(this.SUserInfo, groutingInfo));
        }
        #endregion


        #region 生坯/背板上线管理
        public ServiceResultEntity GetFPM0202SData(FPM0202_SE se)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0202SData(this.SUserInfo, se));
        }
        public ServiceResultEntity GetFPM0203NSData(string barcode)
        {
            // Like GetFPM0101NSData, this calls the string overload of GetFPM0203SData and passes
            // the barcode instead of an FPM0203_SE entity.
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0203SData(this.SUserInfo, barcode));
        }
        public ServiceResultEntity GetFPM0203SData(FPM0203_SE se)
        {
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.GetFPM0203SData(this.SUserInfo, se));
        }
        public ServiceResultEntity SetFPM0201Data(string barcode,string newBarcode,string remarks,string groutingUserCode,string goodsCode)
        {
            // The five strings are forwarded in the same order they arrive, so the contract's
            // parameter order has to match the logic method's.
            return ServiceInvoker.Invoke(this, () => BL.PMModuleService.PMModuleLogic.SetFPM0201Data(this.SUserInfo, barcode, newBarcode, remarks, groutingUserCode, goodsCode));
        }
        #endregion

        #region 模块接口入口
        /// <summary>
        /// 生产管理模块的请求对外处理入口
        /// </summary>
        /// <param name="cre"></param>
        /// <returns></returns>
        public ServiceResultEntity HandleRequest(ClientRequestEntity cre)
        {
            // Argument parsing in some branches runs before ServiceInvoker.Invoke is reached, so
            // conversion errors there surface through this try block instead of being wrapped into
            // a result entity.
            try
            {
                // Dispatch takes two levels: NameSpace chooses a module area and Name chooses the
                // action inside it. For example, NameSpace "GBChecked" with Name "UpdateGBChecked"
                // reaches PMLogic.UpdateGBChecked.
                switch (cre.NameSpace)
                {
                    case "ProductionData":
                        // Only GetProductionData_8 is handled here, and any other name gets null.
                        switch (cre.Name)
                        {
                            case "GetProductionData_8":
                                //预留查询方法：查询生产信息
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetProductionData8(this.SUserInfo, cre));
                            default:
                                return null;
                        }
                    case "GBChecked":
                        switch (cre.Name)
                        {
                            // The GBChecked handlers all take (SUserInfo, cre) and read their own
                            // arguments from the request entity.
                            case "seachbox_GetList":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetGBCheckedList(this.SUserInfo, cre));
                            case "UpdateGBChecked":
                                return ServiceInvoker.Invoke(this, () => PMLogic.UpdateGBChecked(this.SUserInfo, cre));
                            case "GetGBCheckedInfoForUpdate":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetGBCheckedInfoForUpdate(this.SUserInfo, cre));
                            case "SaveGBChecked"://新增
                                return ServiceInvoker.Invoke(this, () => PMLogic.SaveGBChecked(this.SUserInfo, cre));
                            case "DisableGBChecked":
                                return ServiceInvoker.Invoke(this, () => PMLogic.DisableGBChecked(this.SUserInfo, cre));
                            case "GetAllGBCheckList":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetAllGBCheckList(this.SUserInfo, cre));
                            case "GetAllGBCheckDetail":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetAllGBCheckDetail(this.SUserInfo, cre));
                            case "SaveClearGBChecked":
                                return ServiceInvoker.Invoke(this, () => PMLogic.SaveClearGBChecked(this.SUserInfo, cre));
                            case "GBCheckBarcodes":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GBCheckBarcodes(this.SUserInfo, cre));
                            default:
                                return null;
                        }
                    case "InChecked":
                        // This inner switch has no default section, so an unknown name breaks out
                        // and falls through to the final return null after the outer switch.
                        switch (cre.Name)
                        {
                            case "CheckBarcodes":
                                return ServiceInvoker.Invoke(this, () => PMLogic.CheckBarcodes(this.SUserInfo, cre));
                        }
                        break;
                    #region 产品入窑
                    case "FinishedLoadingCar":
                        switch (cre.Name)
                        {
                            case "GetSetting":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetFinishedLoadingCarSetting(this.SUserInfo, cre));
                            default:
                                return null;
                        }
                    #endregion
                    #region 注浆报废
                    case "GroutingScrapProduct":
                        // The logic methods in this area take the request first and the user
                        // second, unlike most of the other branches.
                        switch (cre.Name)
                        {
                            case "GetGroutingDailyDetail":

                                return ServiceInvoker.Invoke(this, () => PMLogic.GetGroutingDailyDetail(cre, this.SUserInfo));
                            case "GetGroutingScrapProduct":

                                return ServiceInvoker.Invoke(this, () => PMLogic.GetGroutingScrapProduct(cre, this.SUserInfo));
                            case "SaveGroutingScrapProduct":
                                return ServiceInvoker.Invoke(this, () => PMLogic.SaveGroutingScrapProduct(cre, this.SUserInfo));
                            case "AuditGroutingScrapProduct":
                                return ServiceInvoker.Invoke(this, () => PMLogic.AuditGroutingScrapProduct(cre, this.SUserInfo));
                            case "ReverseGroutingScrapProduct":
                                return ServiceInvoker.Invoke(this, () => PMLogic.ReverseGroutingScrapProduct(cre, this.SUserInfo));
                            case "SaveScrapKm":
                                return ServiceInvoker.Invoke(this, () => PMLogic.SaveScrapKm(cre, this.SUserInfo));
                            default:
                                return null;
                        }
                    #endregion
                    #region 产品暂停
                    case "ProductSuspend":
                        // As with InChecked, an unmatched name breaks out to the final return
                        // null.
                        switch (cre.Name)
                        {
                            case "GetAllSuspendProduct":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetAllSuspendProduct(this.SUserInfo, cre));
                        }
                        break;
                    #endregion
                    #region 制品追踪
                    case "F_PM_3002":
                        switch (cre.Name)
                        {
                            case "GetSuspendProcedure":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetSuspendProcedure(this.SUserInfo));
                            case "CheckSuspendBarcode":
                                // Appending "" turns a missing or null Barcode value into an empty
                                // string and any other object into its ToString text.
                                return ServiceInvoker.Invoke(this, () => PMLogic.CheckSuspendBarcode(this.SUserInfo, cre.Properties["Barcode"] + ""));
                            case "GetSuspendProduct":
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetSuspendProduct(this.SUserInfo, cre.Properties["Barcode"] + ""));
                            case "SaveSuspendProduct":
                                // All sections of one switch share a single declaration scope,
                                // which is why the delete branch below uses the separate names
                                // dgids and dpids.
                                List<int> gids = new List<int>();
                                List<int> pids = new List<int>();
                                // Only the first table of cre.Data is read. Each row must carry a
                                // groutingdailydetailid that Convert.ToInt32 can parse, and a
                                // DBNull value there throws.
                                foreach (DataRow row in cre.Data.Tables[0].Rows)
                                {
                                    gids.Add(Convert.ToInt32(row["groutingdailydetailid"]));
                                }
                                // ProcedureIDS is a comma-separated list, so "3,5" becomes [3, 5].
                                // A missing value gives "", which splits to one empty string, and
                                // Convert.ToInt32 throws a FormatException on it.
                                string[] ids = (cre.Properties["ProcedureIDS"] + "").Split(',');
                                foreach (string item in ids)
                                {
                                    pids.Add(Convert.ToInt32(item));
                                }
                                // The procedure ids and the grouting detail ids are separate lists
                                // with no pairing between them, and each list is passed as an
                                // array along with the Remarks text.
                                return ServiceInvoker.Invoke(this, () => PMLogic.SaveSuspendProduct(this.SUserInfo, pids.ToArray(), gids.ToArray(), cre.Properties["Remarks"] + ""));
                            case "DeleteSuspendProduct":
                                List<int> dgids = new List<int>();
                                List<int> dpids = new List<int>();
                                // Each row supplies both ids, so dpids[i] and dgids[i] always come
                                // from the same row and the two arrays stay the same length.
                                foreach (DataRow row in cre.Data.Tables[0].Rows)
                                {
                                    dgids.Add(Convert.ToInt32(row["groutingdailydetailid"]));
                                    dpids.Add(Convert.ToInt32(row["SuspendProcedureID"]));
                                }
                                return ServiceInvoker.Invoke(this, () => PMLogic.DeleteSuspendProduct(this.SUserInfo, dpids.ToArray(), dgids.ToArray()));
                        }
                        break;
                    #endregion
                    #region QA抽检
                    case "QASpotCheck":
                        switch (cre.Name)
                        {
                            case "GetAllQASpotCheck":
                                // The list request is handled by the PC-specific logic method
                                // GetAllQASpotCheckForPC.
                                return ServiceInvoker.Invoke(this, () => PMLogic.GetAllQASpotCheckForPC(this.SUserInfo, cre));
                            case "CheckQASpotCheck":
                                // This uses cre.Request rather than a named property, so the
                                // client has to put the value to check in the request field
                                // itself.
                                return ServiceInvoker.Invoke(this, () => PMLogic.CheckQASpotCheck(this.SUserInfo, cre.Request + ""));
                            case "SaveQASpotCheck":
                                // The whole Properties collection is handed over, so the logic
                                // method decides which keys it needs.
                                return ServiceInvoker.Invoke(this, () => PMLogic.SaveQASpotCheck(this.SUserInfo, cre.Properties));

                            default:
                                return null;
                        }
                    #endregion
                    #region 窑炉管理
                    case "F_PM_2405":
                        switch (cre.Name)
                        {
                            case "FinishedHandoverBarcode":
                                // HandoverFlag is read as text and then parsed as an integer, so a
                                // missing flag gives "" and throws before ServiceInvoker runs.
                                string barcode = cre.Properties["Barcode"] + "";
                                int handoverFlag = Convert.ToInt32(cre.Properties["HandoverFlag"] + "");
                                return ServiceInvoker.Invoke(this, () => PMModuleLogic.FinishedHandoverBarcode(barcode, this.SUserInfo, handoverFlag));
                            case "SetFinishedLogo":
                                // Unlike the other branches, this one builds its own result
                                // entity: Invoke<int> returns the integer from SetFinishedLogo,
                                // and only that value is set in Result.
                                ServiceResultEntity res = new ServiceResultEntity();
                                // Barcodes are split on commas without trimming, so "A1,B2" gives
                                // ["A1", "B2"] and "A1, B2" keeps the leading space on the second
                                // code.
                                string[] barcodes = (cre.Properties["Barcodes"] + "").Split(',');
                                int logoID = Convert.ToInt32(cre.Properties["LogoID"] + "");
                                res.Result = ServiceInvoker.Invoke<int>(this, () => PMModuleLogicDAL.SetFinishedLogo(barcodes, logoID, this.SUserInfo));
                                return res;
                            default:
                                return null;
                        }
                    #endregion
                    #region 订单入窑
                    case "F_PM_2406":
                        switch (cre.Name)
                        {
                            case "FinishedHandoverBarcode":
                                // Declaring barcode again is allowed here because this inner
                                // switch is a separate block from the one under F_PM_2405.
                                string barcode = cre.Properties["Barcode"] + "";
                                int handoverFlag = Convert.ToInt32(cre.Properties["HandoverFlag"] + "");
                                return ServiceInvoker.Invoke(this, () => PMModuleLogic.FinishedHandoverBarcode(barcode, this.SUserInfo, handoverFlag));
                            // Follows the same pattern as SetFinishedLogo, with OrderID parsed as
                            // an integer and the integer result of SetHandoveredOrder placed in
                            // Result.
                            case "SetHandoveredOrder":
                                ServiceResultEntity res = new ServiceResultEntity();
                                string[] barcodes = (cre.Properties["Barcodes"] + "").Split(',');
                                int orderID = Convert.ToInt32(cre.Properties["OrderID"] + "");
                                res.Result = ServiceInvoker.Invoke<int>(this, () => PMModuleLogicDAL.SetHandoveredOrder(barcodes, orderID, this.SUserInfo));
                                return res;
                            default:
                                return null;
                        }
                    #endregion
                    #region 半成品返修
                    case "PM_SemiRework":
                        // Every request in this namespace gets null, whatever its Name.
                        return null;
                    #endregion
                    default:
                        return null;
                }
                // Only the InChecked, ProductSuspend and F_PM_3002 branches reach this line, each
                // when its Name is not matched.
                return null;
            }
            catch (Exception ex)
            {
                // Any exception caught here, whether from argument conversion or from a handler,
                // is rethrown to the WCF layer and is not turned into a result entity.
                throw ex;
            }
        }
        #endregion
    }
}
