/*
 * Serves device clients that send their credentials with each call instead of in a login header.
 * The class does not derive from ServicesBase, so each operation checks the account, user and
 * password itself through SmartDeviceLogic.CheckUserCode. The returned user row is reused as the
 * parameter table for PMModuleLogicDAL.AddWorkPiece, with barcode (and remarks) columns added,
 * alongside a user info built from that row. Errors never reach the client as faults: AddWorkPiece
 * only logs them, while AddWorkPieceByStatus logs them and returns a short status code.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Data.SqlClient;
using System.Data;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.Service.SAPLandetraDataService;
using Brisalin.IBOSS.PRD.Service.SmartDeviceService;
using Brisalin.IBOSS.PRD.Service.PMModuleLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.Service.DataModels;
namespace Brisalin.IBOSS.PRD.WCF.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "SmartDeviceService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SmartDeviceService : ISmartDevice
    {
        /// <summary>
        /// Echo check, e.g. "ping" returns "ping is ok".
        /// </summary>
        public string Test(string message)
        {
            return message + " is ok";
        }

        public void AddWorkPiece(string accountCode, string userCode, string userPassword, int procedureID, string barcode)
        {
            try
            {
                DataTable dtuserinfo = SmartDeviceLogic.CheckUserCode(accountCode, userCode, userPassword);
                // A null user table ends the call after a warning in the SmartDevice log
                // subfolder; the password is not written to the log.
                if (dtuserinfo == null)
                {
                    OutputLog.TraceLog(LogPriority.Warn, this.ToString(),
                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                        " userInfo is null " + Environment.NewLine + " accountCode:" + accountCode + " userCode:" + userCode + " procedureID:" + procedureID + " barcode:" + barcode
                        , LocalPath.LogExePath + @"SmartDevice\");
                    return;
                }

                SUserInfo userinfo = new SUserInfo();
                // Only row 0 is used; an empty table throws here and lands in the catch below.
                userinfo.AccountID = Convert.ToInt32(dtuserinfo.Rows[0]["AccountID"]);
                userinfo.AccountCode = accountCode;
                userinfo.UserID = Convert.ToInt32(dtuserinfo.Rows[0]["userid"]);
                userinfo.UserCode = userCode;

                DataTable parms = dtuserinfo;
                // The columns are added to the user table itself, so the account and user fields
                // already in that row travel with the barcode as one parameter row.
                parms.Columns.Add("LogoID");
                parms.Columns.Add("BarCode");

                parms.Rows[0]["BarCode"] = barcode;
                ProcedureEntity pe = null;
                DataTable dt = PMModuleLogicDAL.AddWorkPiece(procedureID,
                              parms , userinfo, ref pe);

                // A non-blank out_errMsg in the first result row is logged as a warning with the
                // whole result as JSON, and the method still returns normally.
                if ((dt != null) && (dt.Rows.Count > 0) && (!string.IsNullOrWhiteSpace(dt.Rows[0]["out_errMsg"].ToString())))
                {
                    OutputLog.TraceLog(LogPriority.Warn, this.ToString(),
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                        + Environment.NewLine + " accountCode:" + accountCode + " userCode:" + userCode + " procedureID:" + procedureID + " barcode:" + barcode,
                        JsonHelper.ToJson(dt),
                        LocalPath.LogExePath + @"SmartDevice\");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged to the base log path rather than the SmartDevice
                // subfolder, then swallowed.
                OutputLog.TraceLog(LogPriority.Error, this.ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                    + Environment.NewLine + " accountCode:" + accountCode + " userCode:" + userCode + " procedureID:" + procedureID + " barcode:" + barcode,
                    ex.ToString(),
                    LocalPath.LogExePath);
            }
        }


        /// <summary>
        /// 新增原材料（自定义扫描信息）
        /// </summary>
        /// <param name="accountCode">账套</param>
        /// <param name="userCode">用户</param>
        /// <param name="userPassword">密码</param>
        /// <param name="procedureID">工序ID</param>
        /// <param name="barcode">条码</param>
        /// <returns></returns>
        public string AddWorkPieceByStatus(string accountCode, string userCode, string userPassword, int procedureID, string barcode, string remarks)
        {
            try
            {
                DataTable dtuserinfo = SmartDeviceLogic.CheckUserCode(accountCode, userCode, userPassword);
                if (dtuserinfo == null)
                {
                    OutputLog.TraceLog(LogPriority.Warn, this.ToString(),
                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                        " userInfo is null " + Environment.NewLine + " accountCode:" + accountCode + " userCode:" + userCode + " procedureID:" + procedureID + " barcode:" + barcode
                        , LocalPath.LogExePath + @"SmartDevice\");
                    // EU-01 is returned when the user lookup gives no table.
                    return "EU-01";
                }

                SUserInfo userinfo = new SUserInfo();
                userinfo.AccountID = Convert.ToInt32(dtuserinfo.Rows[0]["AccountID"]);
                userinfo.AccountCode = accountCode;
                userinfo.UserID = Convert.ToInt32(dtuserinfo.Rows[0]["userid"]);
                userinfo.UserCode = userCode;

                DataTable parms = dtuserinfo;
                parms.Columns.Add("LogoID");
                parms.Columns.Add("BarCode");
                // This builds the same parameter row as AddWorkPiece, plus a Remarks column that
                // holds the caller's text.
                parms.Columns.Add("Remarks");
                parms.Rows[0]["BarCode"] = barcode;
                parms.Rows[0]["Remarks"] = remarks;
                ProcedureEntity pe = null;
                DataTable dt = PMModuleLogicDAL.AddWorkPiece(procedureID,
                              parms, userinfo, ref pe);

                // err is null when there is no result table or it has no rows, and that case leads
                // to "OK" below.
                string err = ((dt != null) && (dt.Rows.Count > 0)) ? dt.Rows[0]["out_errMsg"].ToString() : null;
                if ((dt != null) && (dt.Rows.Count > 0) && (!string.IsNullOrWhiteSpace(err)))
                {
                    OutputLog.TraceLog(LogPriority.Warn, this.ToString(),
                        System.Reflection.MethodBase.GetCurrentMethod().Name
                        + Environment.NewLine + " accountCode:" + accountCode + " userCode:" + userCode + " procedureID:" + procedureID + " barcode:" + barcode,
                        JsonHelper.ToJson(dt),
                        LocalPath.LogExePath + @"SmartDevice\");
                    // The message is matched against two fixed texts: one starting with the first
                    // gives EP-01, one containing the second gives EP-02, and any other error
                    // gives EP-00.
                    if (err.StartsWith("无效条码"))
                    { return "EP-01"; }
                    else if (err.Contains("不能到达该工序"))
                    { return "EP-02"; }
                    else { return "EP-00"; }

                }
                return "OK";
            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.Error, this.ToString(),
                    System.Reflection.MethodBase.GetCurrentMethod().Name
                    + Environment.NewLine + " accountCode:" + accountCode + " userCode:" + userCode + " procedureID:" + procedureID + " barcode:" + barcode,
                    ex.ToString(),
                    LocalPath.LogExePath);
                // Any exception, including one from an empty user table or a failed lookup, yields
                // EE after logging.
                return "EE";
            }
        }

    }
}
