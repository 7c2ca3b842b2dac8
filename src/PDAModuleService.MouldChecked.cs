/*
 * Handles handheld-terminal requests for a mould stocktake. Both methods first run DoPDACheck on
 * the caller's account, user, password and session key, and return its result unchanged if it is
 * not SUCCESS. After that they call PCModuleLogic through ServiceInvoker with the shared sUserInfo
 * and map the outcome into an ActionResult. Any exception is logged and reported with the generic
 * PDA_RESULT_EXCEPTION message.
 */
using System;
using System.Data;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.PCModuleService;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 移动端模块
    /// </summary>
    public partial class PDAModuleService : IPDAModule
    {
        #region 模具盘点

        /// <summary>
        /// 执行模具盘点
        /// </summary>
        public ActionResult UpdateMouldCheckedGet(string accountCode, string userCode, string userPassword, string sessionKey, int CheckedID, string BarCode)
        {
            ActionResult result = new ActionResult();
            try
            {
                // The ActionResult from DoPDACheck replaces the fresh one, so on success its
                // Status and Message are overwritten below.
                result = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (result.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return result;
                }
                ClientRequestEntity clientRequest = new ClientRequestEntity();
                // The logic layer reads these values by key name, so the keys "CheckedID" and
                // "Barcode" must match what it expects.
                clientRequest.Properties["CheckedID"] = CheckedID;
                clientRequest.Properties["Barcode"] = BarCode;
                ServiceResultEntity response = ServiceInvoker.Invoke(this, () => PCModuleLogic.UpdateMouldChecked(sUserInfo, clientRequest));
                if (response.Status == ServiceResultStatus.Success)
                {
                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                    // The barcode is echoed back so the operator can see which item was counted.
                    result.Message = "产品【" + BarCode + "】盘点成功";                 
                }
                else
                {
                    // A business failure reports status 999 with the logic layer's own message,
                    // which keeps it apart from the ERROR status used for exceptions.
                    result.Status = 999;
                    result.Message = response.Message;
                }
            }
            catch (Exception ex)
            {
                // The full exception text goes only to the log; the caller gets a fixed message
                // instead.
                OutputLog.TraceLog(LogPriority.Error, ToString(), MethodBase.GetCurrentMethod().Name, ex.ToString(), LocalPath.LogExePath);
                result.Status = (int)EnumResult.EnumResultType.ERROR;
                result.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return result;
        }
        /// <summary>
        /// 获取模具盘点信息
        /// </summary>
        public ActionResult GetUpdateMouldCheckedInfoGet(string accountCode, string userCode, string userPassword, string sessionKey, int checkedID)
        {
            ActionResult result = new ActionResult();
            try
            {
                result = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (result.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return result;
                }
                DataSet dataSet = ServiceInvoker.Invoke(this, () => PCModuleLogic.GetUpdateMouldCheckedInfo(checkedID,sUserInfo));
                // The whole DataSet is serialized to JSON in Result, and Message is left as
                // DoPDACheck set it.
                result.Result = JsonHelper.ToJson(dataSet);
                result.Status = (int)EnumResult.EnumResultType.SUCCESS;
            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.Error, ToString(), MethodBase.GetCurrentMethod().Name, ex.ToString(), LocalPath.LogExePath);
                result.Status = (int)EnumResult.EnumResultType.ERROR;
                result.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return result;
        }
        #endregion
    }
}
