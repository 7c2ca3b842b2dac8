/*
 * Handles every request from the PDA scanners: DoAction checks the caller with DoPDACheck, parses
 * the JSON payload into a string-keyed dictionary, then chooses a branch by the module and action
 * strings. Each branch passes the values on to report, production, mould, quality, PLC or rework
 * logic classes. It then turns the ServiceResultEntity, DataTable, DataSet or integer code that
 * comes back into the shared ActionResult, with tables or datasets serialized to JSON in Result
 * and text in Message. The object returned by DoPDACheck is reused as the response and preset to
 * the failure code 999, so a branch only raises it to SUCCESS when its call works. Any exception
 * from parsing, a missing key or the called logic is logged with the module, action and payload,
 * and becomes an ERROR status with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System.Reflection;
using System.Data;
using Brisalin.IBOSS.PRD.Service.PDAModuleLogic;
using Brisalin.IBOSS.PRD.Service.SystemModuleLogic;
using Brisalin.IBOSS.PRD.Service.PMModuleService;
using Brisalin.IBOSS.PRD.Service.CommonModuleLogic;
using Brisalin.IBOSS.PRD.Service.PCModuleService;
using Brisalin.IBOSS.PRD.Service.ReportModuleLogic;
using Brisalin.IBOSS.PRD.Service.SmartDeviceService;
using Brisalin.IBOSS.PRD.Service.HRModuleLogic;
using PCModuleLogicDAL = Brisalin.IBOSS.PRD.Service.PCModuleLogic.PCModuleLogicDAL;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public partial class PDAModuleService : Contracts.IPDAModule
    {
        /// <summary>
        /// Single entry point for all scanner functions. module selects a functional area, action
        /// selects an operation inside it, and jsonData carries the arguments. Usually jsonData is
        /// a JSON object, but several SemiRework actions expect a bare number or the raw text
        /// itself. The method returns the ActionResult produced by DoPDACheck with Status set to
        /// SUCCESS, 999 or ERROR. The one exception is an unknown action in the QASpotCheck module,
        /// which returns null.
        /// </summary>
        public ActionResult DoAction(string accountCode, string userCode, string userPassword, string sessionKey,
            string module, string action, string jsonData)
        {
            // Declared outside the try so the catch block can write the error status into the same
            // object the branches use.
            ActionResult result = null;

            try
            {
                // Credentials and the session key are checked before any payload is read. A
                // non-success status from this check is returned unchanged, so no logic call runs
                // for a rejected caller.
                result = this.DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (result.Status != (int)EnumResult.EnumResultType.SUCCESS)
                    return result;
                // From here on, 999 is the default failure code. Each branch either raises it to
                // SUCCESS or leaves it. A module or action name that matches nothing therefore
                // reaches the final return with 999 and no message.
                result.Status = 999;

                Dictionary<string, object> data = null;
                // The payload is parsed only when its first character is '{'. A bare number such
                // as "42", an empty string, or text with a leading space leaves data null.
                // Branches that index data then throw and end in the catch block with ERROR. The
                // SemiRework actions that read jsonData directly still work with such input.
                if (!string.IsNullOrEmpty(jsonData) && jsonData[0] == '{')
                {
                    data = JsonHelper.FromJson<Dictionary<string, object>>(jsonData);
                }
                // 报表模块
                if (module == "Report")
                {
                    // Monthly grouting settlement summary. CurrentMonth chooses the month: 1 means
                    // the month of the server clock, and any other integer means the month before
                    // it.
                    if (action == "GetGroutingSettlementInfo")
                    {
                        DateTime date = DateTime.Now;
                        // Truncating to day 1 makes AddMonths below give the first day of the
                        // previous month. For example, on day 15 of month M this gives day 1 of M,
                        // and CurrentMonth 0 moves it to day 1 of M-1. In January, AddMonths(-1)
                        // rolls back to December of the year before.
                        date = new DateTime(date.Year, date.Month, 1);
                        // CurrentMonth is required. A missing key throws KeyNotFoundException, and
                        // a non-numeric value throws FormatException; both end in the catch block.
                        int currentMonth = Convert.ToInt32(data["CurrentMonth"]);
                        if (currentMonth != 1)
                            date = date.AddMonths(-1);
                        // sUserInfo, the user context of this service instance, is passed to most
                        // logic calls in this method.
                        ServiceResultEntity srEntity = PDAModuleLogic.GetGroutingSettlementInfo(sUserInfo, date);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            // Only the first table of the returned DataSet is sent here. The
                            // detail action below serializes the whole DataSet.
                            result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }
                    
                    // Uses the same month selection as the summary action above, narrowed further
                    // by a goods code and a single day.
                    if (action == "GetGroutingSettlementDetail")
                    {
                        DateTime date = DateTime.Now;
                        date = new DateTime(date.Year, date.Month, 1);
                        int currentMonth = Convert.ToInt32(data["CurrentMonth"]);
                        if (currentMonth != 1)
                            date = date.AddMonths(-1);
                        // GoodsCode and DetailDate are both required keys. ToString on a JSON null
                        // value would throw, and the exception ends in the catch block.
                        string goodsCode = data["GoodsCode"].ToString();
                        string detailDate = data["DetailDate"].ToString();
                        DateTime? detailDay = null;
                        // The totals row of the client's grid carries the literal 合计 (total)
                        // instead of a date. That row passes a null day to the logic call. Any
                        // other text goes through DateTime.Parse using the server's current
                        // culture.
                        if (detailDate != "合计")
                            detailDay = DateTime.Parse(detailDate);
                        ServiceResultEntity srEntity = PDAModuleLogic.GetGroutingSettlementDetail(sUserInfo, date, goodsCode, detailDay);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // Finished-product handover totals for one date. The date text is parsed with
                    // the server culture. goodscode reaches the report only when it arrived as a
                    // JSON string, because the as cast yields null for a number or any other
                    // non-string value.
                    if (action == "GetFinishedProductHandoverSum")
                    {
                        DateTime handoverDate = DateTime.Parse(data["date"].ToString());
                        ServiceResultEntity srEntity = ReportModuleLogic.GetRPT0030112NPDAData(handoverDate, data["goodscode"] as string, sUserInfo);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data);
                        }
                        else if (srEntity.Status==Constant.ServiceResultStatus.NoResult)
                        {
                            // "NoResult" is not an error here. The scanner gets Status 0 with
                            // Result left empty, meaning no data for that date.
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // SemiReworkDate is optional. Without it, the server date formatted as
                    // yyyy-MM-dd is used, and the value is always passed on as text, not as a
                    // DateTime. data must still be non-null, so the client has to send at least an
                    // empty JSON object.
                    if (action == "GetSemiReworkDayCount")
                    {
                        var semiReworkDate = DateTime.Now.ToString("yyyy-MM-dd");
                        if (data.ContainsKey("SemiReworkDate"))
                            semiReworkDate = data["SemiReworkDate"].ToString();
                        var srEntity = ReportModuleLogic.GetSemiReworkDayCount(sUserInfo,semiReworkDate);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }
                }
                // 模具管理
                else if (module == "PC_Mould")
                {
                    // Loads the initial data for adding a mould by calling the FPC1002 loader with
                    // MouldID fixed at 0. No payload field is read, so this action works even when
                    // data is null.
                    if (action == "GetMouldAddInit")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldID"] = 0;
                        ServiceResultEntity srEntity = PCModuleLogic.GetFPC1002LoadData(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // Validates a goods code for a mould. Success needs both a successful call and
                    // at least one row in the first table. In every other case the scanner gets
                    // 999 and the fixed message 无效产品型号 (invalid product model), whatever the logic
                    // itself reported.
                    if (action == "CheckGoodsCodeOnMould")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["GoodsCode"] = data["GoodsCode"];
                        ServiceResultEntity srEntity = PCModuleLogic.GetFPC1002GoodsData(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success
                            && srEntity.Data.Tables[0].Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "无效产品型号";
                        }
                        return result;
                    }

                    // Looks up a production user code. A null table and an empty table are treated
                    // alike: 999 with the message 无效生产工号 (invalid production work number).
                    if (action == "CheckUserCodeOnMould")
                    {
                        DataTable dt = PDAModuleLogic.GetUserCodeOnMould(sUserInfo, data["UserCode"].ToString());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(dt);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "无效生产工号";
                        }
                        return result;
                    }

                    // Add and edit share one path. Every payload key is copied into the request
                    // properties under its own name, so the set of fields sent by the client is
                    // exactly what SetFPC1002Data receives.
                    if (action == "SetMouldAdd" || action == "SetMouldEdit")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        foreach (string key in data.Keys)
                        {
                            if (key == "ProductionDate")
                            {
                                //带了时区信息，需要将时间转换为本地时间
                                clientRequestEntity.Properties.Add(key, Convert.ToDateTime(data[key]));
                            }
                            else
                                clientRequestEntity.Properties.Add(key, data[key]);
                        }
                        // On failure, OtherStatus goes into Result so the client can tell failure
                        // kinds apart by number, and Message carries the logic's text. On success
                        // only the status is returned.
                        ServiceResultEntity srEntity = PCModuleLogic.SetFPC1002Data(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // Fetches an existing mould by its barcode for editing. A null or empty table
                    // gives 999 with 无效模具条码 (invalid mould barcode).
                    if (action == "GetMouldEditInfo")
                    {
                        DataTable dt = PDAModuleLogic.GetMouldEditInfo(sUserInfo, data["MouldBarcode"].ToString());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(dt);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "无效模具条码";
                        }
                        return result;
                    }

                    // Initial data for a mould operation screen. The requested MouldOperationType
                    // is passed through unchanged, and only the first table is returned.
                    if (action == "GetMouldOperationInit")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldOperationType"] = data["MouldOperationType"];
                        ServiceResultEntity srEntity = PCModuleLogic.GetFPC1004LoadData(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // Checks a scanned mould against the operation the user is about to perform.
                    // On failure, Result holds a code: -1 when no mould has this barcode, and -2
                    // when the mould exists but its MouldStatus does not permit the operation.
                    // Message names the barcode and, for -2, also the status name read from the
                    // row.
                    if (action == "CheckMouldBarcode")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldBarcode"] = data["MouldBarcode"];
                        ServiceResultEntity srEntity = PCModuleLogic.GetMouldData(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            if (srEntity.Data.Tables[0].Rows.Count == 0)
                            {
                                result.Status = 999;
                                result.Result = -1;
                                result.Message = "模具【" + data["MouldBarcode"] + "】不存在";
                                return result;
                            }
                            // Allowed MouldStatus per operation type: 2 (报损, scrap) needs 1 or 3;
                            // 3 (undo scrap) needs 4; 4 (领用, issue) needs 1; 5 (回收, return) needs
                            // 3. For example, type 4 on a mould with status 3 fails with -2. Only
                            // the first row is read if several rows match the barcode.
                            int mouldOperationType = Convert.ToInt32(data["MouldOperationType"]);
                            int mouldStatus = Convert.ToInt32(srEntity.Data.Tables[0].Rows[0]["MouldStatus"]);
                            string mouldStatusName = srEntity.Data.Tables[0].Rows[0]["MouldStatusName"].ToString();
                            if (mouldOperationType == 2)
                            {
                                if (mouldStatus == 1 || mouldStatus == 3)
                                {
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                    return result;
                                }
                                else
                                {
                                    result.Status = 999;
                                    result.Result = -2;
                                    result.Message = "模具【" + data["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行报损操作";
                                    return result;
                                }
                            }
                            else if (mouldOperationType == 3)
                            {
                                if (mouldStatus == 4)
                                {
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                    return result;
                                }
                                else
                                {
                                    result.Status = 999;
                                    result.Result = -2;
                                    result.Message = "模具【" + data["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行撤销报损操作";
                                    return result;
                                }
                            }
                            else if (mouldOperationType == 4)
                            {
                                if (mouldStatus == 1)
                                {
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                    return result;
                                }
                                else
                                {
                                    result.Status = 999;
                                    result.Result = -2;
                                    result.Message = "模具【" + data["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行领用操作";
                                    return result;
                                }
                            }
                            else if (mouldOperationType == 5)
                            {
                                if (mouldStatus == 3)
                                {
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                    return result;
                                }
                                else
                                {
                                    result.Status = 999;
                                    result.Result = -2;
                                    result.Message = "模具【" + data["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行回收操作";
                                    return result;
                                }
                            }
                            else if (mouldOperationType == -1)
                            {
                                // Type -1 (change model) is the only check by exclusion: every
                                // status passes except 4, which is the status that undo-scrap
                                // requires.
                                if (mouldStatus != 4)
                                {
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                    return result;
                                }
                                else
                                {
                                    result.Status = 999;
                                    result.Result = -2;
                                    result.Message = "模具【" + data["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行变更型号操作";
                                    return result;
                                }
                            }
                            else if (mouldOperationType == -2)
                            {
                                // Type -2 does no status check at all; it only requires that the
                                // barcode exists.
                                result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                return result;
                            }
                        }
                    }

                    // Applies one operation to several moulds at once. On failure the scanner gets
                    // 999 with neither a message nor a code from the logic.
                    if (action == "SetMouldOperation")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        // The text form of MouldIDs is parsed as a JSON int array and joined with
                        // commas. For example "[3,7,9]" becomes "3,7,9" before it reaches
                        // SetFPC1004Data.
                        clientRequestEntity.Properties["MouldIDs"] = string.Join(",", JsonHelper.FromJson<int[]>(data["MouldIDs"].ToString()));
                        clientRequestEntity.Properties["MouldOperationType"] = data["MouldOperationType"];
                        clientRequestEntity.Properties["Remarks"] = data["Remarks"];
                        // Extra fields depend on the operation type. Type -1 adds the target
                        // GoodsID and GoodsCode. Type 2 adds ScrapReason and stores the client's
                        // ScrapRemarks under the property ScrapResponsibility. Any other type
                        // sends only IDs, type and remarks.
                        int mouldOperationType = Convert.ToInt32(data["MouldOperationType"]);
                        if (mouldOperationType == -1)
                        {
                            clientRequestEntity.Properties["GoodsID"] = data["GoodsID"];
                            clientRequestEntity.Properties["GoodsCode"] = data["GoodsCode"];
                        }
                        else if (mouldOperationType == 2)
                        {
                            clientRequestEntity.Properties["ScrapReason"] = data["ScrapReason"];
                            clientRequestEntity.Properties["ScrapResponsibility"] = data["ScrapRemarks"];
                        }
                        ServiceResultEntity srEntity = PCModuleLogic.SetFPC1004Data(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }

                    // Replaces a mould's barcode. MouldID, the old barcode, the new one and the
                    // remarks are all required keys. On failure, OtherStatus is exposed in Result.
                    if (action == "ChangedMouldBarcode")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldID"] = data["MouldID"];
                        clientRequestEntity.Properties["MouldBarcode"] = data["MouldBarcode"];
                        clientRequestEntity.Properties["NewMouldBarcode"] = data["NewMouldBarcode"];
                        clientRequestEntity.Properties["Remarks"] = data["Remarks"];
                        ServiceResultEntity srEntity = PCModuleLogic.SetFPC1003Data(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // Mould history report by barcode. Every non-success from the report, whatever
                    // its cause, reaches the scanner as 此模具条码不存在 (this mould barcode does not
                    // exist).
                    if (action == "GetMoldTracking")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldBarcode"] = data["MouldBarcode"];
                        ServiceResultEntity srEntity = ReportModuleLogic.GetRPT020105Data(clientRequestEntity, this.sUserInfo);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "此模具条码不存在";
                        }
                        return result;
                    }
                }
                else if (module == "PC_GroutingLineMould")
                {
                    // Always reports SUCCESS. Result stays null when the query returns no table or
                    // no rows, so the client must read an empty Result as an empty list. No
                    // payload is read.
                    if (action == "GetGMouldStatusRight")
                    {
                        DataTable dataTable = PDAModuleLogic.GetGMouldStatusRight(sUserInfo);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            result.Result = JsonHelper.ToJson(dataTable);
                        }
                        return result;
                    }

                    // A grouting line can be addressed by its numeric GroutingLineID or by its
                    // GroutingLineCode. The ID takes precedence when both keys are present, and
                    // the code is then passed as null.
                    if (action == "GetGroutingLineMould")
                    {
                        int? lineID = null;
                        string lineCode = null;
                        if (data.ContainsKey("GroutingLineID"))
                        {
                            lineID = Convert.ToInt32(data["GroutingLineID"]);
                        }
                        else
                        {
                            // Concatenating with "" turns a JSON null into an empty string instead
                            // of throwing. The key itself must still exist.
                            lineCode = data["GroutingLineCode"] + "";
                        }
                        // A null DataSet is the only failure signal checked here. Per the message,
                        // it means the line does not exist or is disabled. Any non-null DataSet is
                        // serialized whole.
                        DataSet ds = PDAModuleLogic.GetGroutingLineMould(sUserInfo, lineCode, lineID);
                        if (ds == null)
                        {
                            result.Status = 999;
                            result.Message = "成型线【" + lineCode + "】不存在或是停用状态";
                        }
                        else
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(ds);
                        }
                        return result;
                    }

                    // Calls the same FPC1004 loader as the PC_Mould action of the same name, but
                    // with the operation type fixed at 2 and no payload read.
                    if (action == "GetMouldOperationInit")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldOperationType"] = 2; // 报损
                        ServiceResultEntity srEntity = PCModuleLogic.GetFPC1004LoadData(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    // Settings of group 6 are returned as one JSON object that maps settingcode to
                    // settingvalue. Two rows with the same settingcode make Dictionary.Add throw,
                    // which ends in the catch block. An empty result gives 999 with no message.
                    if (action == "GetGroutingMouldOperationInit")
                    {
                        DataTable dataTable = PDAModuleLogic.GetGroutingMouldOperationInit(sUserInfo, 6); // 模具报损原因
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            Dictionary<string, string> dict = new Dictionary<string, string>();
                            foreach (DataRow row in dataTable.Rows)
                            {
                                dict.Add(row["settingcode"].ToString(), row["settingvalue"].ToString());
                            }
                            result.Result = JsonHelper.ToJson(dict);
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }

                    // Line-side version of the mould check, with its own operation type 6 that,
                    // like scrap in PC_Mould, accepts status 1 or 3. Failure codes are -1 for an
                    // unknown barcode, -2 for a wrong status and -3 for a goods mismatch. Any
                    // other operation type is not handled in this branch.
                    if (action == "CheckMouldBarcode")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["MouldBarcode"] = data["MouldBarcode"];
                        ServiceResultEntity srEntity = PCModuleLogic.GetMouldData(sUserInfo, clientRequestEntity);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            if (srEntity.Data.Tables[0].Rows.Count == 0)
                            {
                                result.Status = 999;
                                result.Result = -1;
                                result.Message = "模具【" + data["MouldBarcode"] + "】不存在";
                                return result;
                            }
                            int mouldOperationType = Convert.ToInt32(data["MouldOperationType"]);
                            int mouldStatus = Convert.ToInt32(srEntity.Data.Tables[0].Rows[0]["MouldStatus"]);
                            string mouldStatusName = srEntity.Data.Tables[0].Rows[0]["MouldStatusName"].ToString();
                            if (mouldOperationType == 6)
                            {
                                if (mouldStatus == 1 || mouldStatus == 3)
                                {
                                    // 判断所选模具型号，模具编码与成型线上的产品型号，模具编码
                                    if (data.ContainsKey("GoodsID"))
                                    {
                                        // 必须产品对应才会做报损操作
                                        if (srEntity.Data.Tables[0].Rows[0]["GoodsID"] + "" != data["GoodsID"] + "")
                                        {
                                            // Reached when the row's GoodsID and the payload's
                                            // GoodsID differ as text. Both sides are appended to
                                            // "", so a number 12 and a string "12" compare equal,
                                            // and a DBNull in the row compares as an empty string.
                                            result.Status = 999;
                                            result.Result = -3;
                                            result.Message = "模具【" + data["MouldBarcode"] + "】的产品型号为【" + srEntity.Data.Tables[0].Rows[0]["GoodsCode"] + "】与当前不一致";
                                            return result;
                                        }
                                    }
                                    
                                    // The goods comparison runs only when the client sends
                                    // GoodsID. Without that key, any mould in status 1 or 3
                                    // passes.
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                                    return result;
                                }
                                else
                                {
                                    result.Status = 999;
                                    result.Result = -2;
                                    result.Message = "模具【" + data["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行报损操作";
                                    return result;
                                }
                            }
                        }
                    }

                    // Batch stop of positions on one grouting line. The payload combines
                    // line-level fields with a Details entry listing the positions. These are
                    // merged into one flat DataTable with a row per position, and the line fields
                    // are repeated on every row.
                    if (action == "StopGroutingLineDetail")
                    {
                        // Unlike most branches, this one checks for a missing payload or a missing
                        // Details key first and answers 参数错误 (parameter error), instead of letting
                        // the lookup throw.
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // Details is JSON text nested inside the payload. Its text form is parsed
                        // into an array of dictionaries, one per position. An empty array produces
                        // a table with no rows, which is still passed to the data layer.
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        // Rows.Add below fills columns by position, not by name. Adding, removing
                        // or reordering a column here must be matched in the Rows.Add argument
                        // list, or values land in the wrong columns or fail type conversion.
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");

                        // The line ID, line code and line timestamp are read once before the loop
                        // and copied into every row. All three keys are required.
                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            // MouldID is optional for each position. A missing key and a value of
                            // 0 both become null, which Rows.Add stores as an empty cell. So
                            // {"MouldID":0} and an item without the key give the same row, while
                            // 15 is stored as 15.
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            // The client's GLineDetailID goes into the GroutingLineDetailID column
                            // and GLineDetailCode into GroutingMouldCode. Any other key missing
                            // from an item throws KeyNotFoundException, and OPTimeStamp must
                            // convert to a DateTime.
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts, item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"]
                                );
                        }

                        // The data layer answers with an integer, and only a value above 0 counts
                        // as success. Any other value is returned in Result together with the
                        // fixed message 成型线状态已被更改，请刷新成型线数据 (line state changed, refresh the line
                        // data).
                        int res = PCModuleLogicDAL.StopGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Same payload checks, table layout and result rule as StopGroutingLineDetail;
                    // only the data-layer call differs. A change to the table shape has to be
                    // repeated in each of these copies.
                    if (action == "StartGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts, item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"]
                                );
                        }

                        // A value above 0 means success; any other value is sent back in Result
                        // with the refresh message.
                        int res = PCModuleLogicDAL.StartGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Identical to the start action above except that it calls
                    // RepairStartGroutingLineDetail; the nine-column layout and the integer result
                    // rule are the same.
                    if (action == "RepairStartGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts, item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"]
                                );
                        }

                        // Same rule as the other nine-column actions: above 0 succeeds, and
                        // anything else is echoed in Result.
                        int res = PCModuleLogicDAL.RepairStartGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Identical to the repair-start action except for the data-layer call
                    // RepairEndGroutingLineDetail.
                    if (action == "RepairEndGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts, item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"]
                                );
                        }

                        // Above 0 succeeds; 0 or a negative value is returned to the scanner in
                        // Result with the refresh message.
                        int res = PCModuleLogicDAL.RepairEndGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Extends the nine-column layout with MouldOutputNo, MouldStatus, ScrapReason
                    // and ScrapResponsibility. The last three come from the line-level payload, so
                    // every position in one request gets the same status and scrap values.
                    // MouldOutputNo is read from each item.
                    if (action == "ChangeGMouldStartGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("MouldStatus", typeof(int));
                        detailTable.Columns.Add("ScrapReason", typeof(int));
                        detailTable.Columns.Add("ScrapResponsibility");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(data["MouldStatus"]);
                        // ScrapReason is required and must convert to an integer even when no
                        // scrap is meant. A value of 0 or below is stored as an empty cell in the
                        // loop below.
                        int scrapReason = Convert.ToInt32(data["ScrapReason"]);
                        string scrapRemarks = data["ScrapRemarks"] + "";

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            // Only a positive scrapReason is stored: 0 or -1 give an empty cell,
                            // and 7 gives 7. The (object) cast gives both branches of the
                            // conditional a common type. ScrapResponsibility receives the
                            // line-level ScrapRemarks text.
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                mouldStatus,
                                scrapReason <= 0 ? null : (object)scrapReason,
                                scrapRemarks
                                );
                        }

                        // Returns an integer like the nine-column actions: above 0 is success, and
                        // anything else goes back in Result with the refresh message.
                        int res = PCModuleLogicDAL.ChangeGMouldStartGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Same thirteen-column layout and line-level status and scrap values as
                    // ChangeGMouldStartGroutingLineDetail; only the data-layer call differs.
                    if (action == "UpdateLineStartGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("MouldStatus", typeof(int));
                        detailTable.Columns.Add("ScrapReason", typeof(int));
                        detailTable.Columns.Add("ScrapResponsibility");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(data["MouldStatus"]);
                        int scrapReason = Convert.ToInt32(data["ScrapReason"]);
                        string scrapRemarks = data["ScrapRemarks"] + "";

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                mouldStatus,
                                scrapReason <= 0 ? null : (object)scrapReason,
                                scrapRemarks
                                );
                        }

                        // Above 0 succeeds; other values are echoed in Result.
                        int res = PCModuleLogicDAL.UpdateLineStartGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Same thirteen-column table as the two actions above.
                    if (action == "UpdateAllLineStartGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("MouldStatus", typeof(int));
                        detailTable.Columns.Add("ScrapReason", typeof(int));
                        detailTable.Columns.Add("ScrapResponsibility");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(data["MouldStatus"]);
                        int scrapReason = Convert.ToInt32(data["ScrapReason"]);
                        string scrapRemarks = data["ScrapRemarks"] + "";

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                mouldStatus,
                                scrapReason <= 0 ? null : (object)scrapReason,
                                scrapRemarks
                                );
                        }

                        // This variant also passes the line ID and line timestamp as separate
                        // arguments beside the table. The result rule is unchanged.
                        int res = PCModuleLogicDAL.UpdateAllLineStartGroutingLineDetail(detailTable, lineid, lineopts, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Thirteen-column layout again, shared with the change-mould and update-line
                    // start actions, ending in UnloadGroutingLineDetail.
                    if (action == "UnloadGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("MouldStatus", typeof(int));
                        detailTable.Columns.Add("ScrapReason", typeof(int));
                        detailTable.Columns.Add("ScrapResponsibility");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(data["MouldStatus"]);
                        int scrapReason = Convert.ToInt32(data["ScrapReason"]);
                        string scrapRemarks = data["ScrapRemarks"] + "";

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                mouldStatus,
                                scrapReason <= 0 ? null : (object)scrapReason,
                                scrapRemarks
                                );
                        }

                        // Above 0 succeeds; anything else is returned in Result with the refresh
                        // message.
                        int res = PCModuleLogicDAL.UnloadGroutingLineDetail(detailTable, this.sUserInfo);
                        if (res > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = res;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }

                    // Uses a wider layout that adds goods, standard and actual grouting counts,
                    // and a remarks column named RreasonRemarks filled from each item's
                    // DetailRemarks. The data layer returns a ServiceResultEntity here instead of
                    // an integer, and failures are mapped from its OtherStatus.
                    if (action == "ChangeGMouldEndGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RreasonRemarks");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("GoodsID", typeof(int));
                        detailTable.Columns.Add("GoodsCode");
                        detailTable.Columns.Add("StandardGroutingCount", typeof(int));
                        detailTable.Columns.Add("GroutingCount", typeof(int));
                        detailTable.Columns.Add("MouldSource");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            // MouldSource is derived, not sent by the client: "1" when the item
                            // has a non-zero MouldID and "0" otherwise. For example, MouldID 0
                            // gives an empty MouldID cell and MouldSource "0".
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["DetailRemarks"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                item["GoodsID"],
                                item["GoodsCode"],
                                item["StandardGroutingCount"],
                                item["GroutingCount"],
                                mouldId == null ? "0" : "1"
                                );
                        }

                        // Success is judged by the entity status rather than a row count.
                        ServiceResultEntity sre = PCModuleLogicDAL.ChangeGMouldEndGroutingLineDetail(detailTable, this.sUserInfo);
                        if (sre.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            // OtherStatus -100 passes the data layer's own message through, with
                            // Result -100. Every other failure becomes -500 with the fixed refresh
                            // message, so the data layer's text is not shown in that case.
                            if (sre.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = -100;
                                result.Message = sre.Message;
                                return result;
                            }
                            else
                            {
                                result.Status = 999;
                                result.Result = -500;
                                result.Message = "成型线状态已被更改，请刷新成型线数据";
                                return result;
                            }
                        }
                        return result;
                    }

                    // Same sixteen-column layout and the same -100 / -500 mapping as
                    // ChangeGMouldEndGroutingLineDetail; only the data-layer call differs.
                    if (action == "UpdateLineEndGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("RreasonRemarks");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("GoodsID", typeof(int));
                        detailTable.Columns.Add("GoodsCode");
                        detailTable.Columns.Add("StandardGroutingCount", typeof(int));
                        detailTable.Columns.Add("GroutingCount", typeof(int));
                        detailTable.Columns.Add("MouldSource");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["DetailRemarks"],
                                item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]),
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                item["GoodsID"],
                                item["GoodsCode"],
                                item["StandardGroutingCount"],
                                item["GroutingCount"],
                                mouldId == null ? "0" : "1"
                                );
                        }

                        // The second argument of this data-layer call is fixed at 0.
                        ServiceResultEntity sre = PCModuleLogicDAL.UpdateLineEndGroutingLineDetail(detailTable,0, this.sUserInfo);
                        if (sre.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            if (sre.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = -100;
                                result.Message = sre.Message;
                                return result;
                            }
                            else
                            {
                                result.Status = 999;
                                result.Result = -500;
                                result.Message = "成型线状态已被更改，请刷新成型线数据";
                                return result;
                            }
                        }
                        return result;
                    }

                    // Differs from the two end actions above. Its remarks column is named Remarks,
                    // and it has no OPTimeStamp column, so the items' OPTimeStamp values are never
                    // read. The failure mapping is the same -100 / -500 scheme.
                    if (action == "UpdateAllLineEndGroutingLineDetail")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("Remarks");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("GoodsID", typeof(int));
                        detailTable.Columns.Add("GoodsCode");
                        detailTable.Columns.Add("StandardGroutingCount", typeof(int));
                        detailTable.Columns.Add("GroutingCount", typeof(int));
                        detailTable.Columns.Add("MouldSource");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            // Fifteen values for fifteen columns. There is no timestamp between
                            // RecordRemarks and MouldID, unlike the end actions above, so the
                            // positional order here must match this table and not theirs.
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                item["GLineDetailID"],
                                item["GLineDetailCode"],
                                item["DetailRemarks"],
                                item["RecordRemarks"],
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                item["GoodsID"],
                                item["GoodsCode"],
                                item["StandardGroutingCount"],
                                item["GroutingCount"],
                                mouldId == null ? "0" : "1"
                                );
                        }

                        // The line ID and timestamp are passed as separate arguments, and the
                        // second argument is null.
                        ServiceResultEntity sre = PCModuleLogicDAL.UpdateAllLineEndGroutingLineDetail(detailTable,null, lineid,lineopts, this.sUserInfo);
                        if (sre.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            if (sre.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = -100;
                                result.Message = sre.Message;
                                return result;
                            }
                            else
                            {
                                result.Status = 999;
                                result.Result = -500;
                                result.Message = "成型线状态已被更改，请刷新成型线数据";
                                return result;
                            }
                        }
                        return result;
                    }

                    // Adds moulds to a line, using the wider layout with both a Remarks column and
                    // an OPTimeStamp column. Failure codes -2 and -100 pass the data layer's code
                    // and message through. Anything else becomes -500 with the refresh message.
                    if (action == "UpdateGroutingLine_AddMould")
                    {
                        if (data == null || !data.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        var details = JsonHelper.FromJson<Dictionary<string, object>[]>(data["Details"].ToString());
                        DataTable detailTable = new DataTable();
                        detailTable.Columns.Add("GroutingLineID", typeof(int));
                        detailTable.Columns.Add("GroutingLineCode");
                        detailTable.Columns.Add("LineOPTimeStamp", typeof(DateTime));

                        detailTable.Columns.Add("GroutingLineDetailID", typeof(int));
                        detailTable.Columns.Add("GroutingMouldCode");
                        detailTable.Columns.Add("Remarks");
                        detailTable.Columns.Add("RecordRemarks");
                        detailTable.Columns.Add("OPTimeStamp", typeof(DateTime));
                        detailTable.Columns.Add("MouldID", typeof(int));
                        detailTable.Columns.Add("MouldCode");
                        detailTable.Columns.Add("MouldOutputNo", typeof(int));
                        detailTable.Columns.Add("GoodsID", typeof(int));
                        detailTable.Columns.Add("GoodsCode");
                        detailTable.Columns.Add("StandardGroutingCount", typeof(int));
                        detailTable.Columns.Add("GroutingCount", typeof(int));
                        detailTable.Columns.Add("MouldSource");

                        int lineid = Convert.ToInt32(data["GroutingLineID"]);
                        string linecode = data["GroutingLineCode"] + "";
                        DateTime lineopts = Convert.ToDateTime(data["LineOPTimeStamp"]);

                        foreach (var item in details)
                        {
                            int? mouldId = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                mouldId = Convert.ToInt32(item["MouldID"]);
                                if (mouldId == 0)
                                    mouldId = null;
                            }
                            // GLineDetailID is converted early because it also controls the
                            // timestamp. A position with ID 0 or below stores an empty
                            // OPTimeStamp, and its OPTimeStamp key is not read at all. A position
                            // with ID 12 must supply an OPTimeStamp that converts to a DateTime.
                            int glineDetailId = Convert.ToInt32(item["GLineDetailID"]);
                            detailTable.Rows.Add(lineid,
                                linecode,
                                lineopts,
                                glineDetailId,
                                item["GLineDetailCode"],
                                item["DetailRemarks"],
                                item["RecordRemarks"],
                                glineDetailId > 0
                                ?Convert.ToDateTime(item["OPTimeStamp"])
                                :(DateTime?)null,
                                mouldId,
                                item["MouldCode"],
                                item["MouldOutputNo"],
                                item["GoodsID"],
                                item["GoodsCode"],
                                item["StandardGroutingCount"],
                                item["GroutingCount"],
                                mouldId == null ? "0" : "1"
                                );
                        }

                        // The line ID, code and timestamp go to the data layer both as arguments
                        // and inside every table row.
                        ServiceResultEntity sre = PCModuleLogicDAL.UpdateGroutingLine_AddMould(lineid,linecode,lineopts, detailTable, this.sUserInfo);
                        if (sre.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            // Only these two codes reach the client unchanged. The check order
                            // does not matter, since both branches copy OtherStatus into Result.
                            if (sre.OtherStatus == -2 || sre.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = sre.OtherStatus;
                                result.Message = sre.Message;
                                return result;
                            }
                            else
                            {
                                result.Status = 999;
                                result.Result = -500;
                                result.Message = "成型线状态已被更改，请刷新成型线数据";
                                return result;
                            }
                        }
                        return result;
                    }
                }
                // 成品交车-修改
                else if (module == "FinishedLoadingCar")
                {
                    // Loads loading-car settings for one goods item. They are returned as a single
                    // JSON object built on the request's own Properties, so the sent GoodsID is
                    // echoed back beside the settings.
                    if (action == "GetSetting")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.Properties["GoodsID"] = data["GoodsID"];
                        ServiceResultEntity sre = PMModuleLogic.GetFinishedLoadingCarSetting(sUserInfo, clientRequestEntity);
                        if (sre.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            foreach (DataRow row in sre.Data.Tables[0].Rows)
                            {
                                // Only the three setting codes S_PM_011, S_PM_012 and S_PM_013 are
                                // copied; rows with any other code are ignored. A code with no row
                                // is simply missing from the JSON.
                                if (row["settingcode"].ToString() == "S_PM_011")
                                    clientRequestEntity.Properties["S_PM_011"] = row["settingvalue"];
                                else if (row["settingcode"].ToString() == "S_PM_012")
                                    clientRequestEntity.Properties["S_PM_012"] = row["settingvalue"];
                                else if (row["settingcode"].ToString() == "S_PM_013")
                                    clientRequestEntity.Properties["S_PM_013"] = row["settingvalue"];
                            }
                            // PlatelitNum comes from the logic's Result value, not from a settings
                            // row.
                            clientRequestEntity.Properties["PlatelitNum"] = sre.Result;
                            result.Result = JsonHelper.ToJson(clientRequestEntity.Properties);
                        }
                        else
                        {
                            result.Status = 999;
                            // A failed call gives 999 with an empty message and no detail from the
                            // logic.
                            result.Message = "";
                        }
                        return result;
                    }
                }
                //注浆报损交坯
                else if (module == "GroutingScrapProduct")
                {
                    // Looks up the grouting record behind a barcode before a scrap or handover.
                    // NameSpace and Name carry the module and action names into the request. The
                    // actions of this module do not return inside their branches; control reaches
                    // the final return after the if-chain.
                    if ("GetGroutingDailyDetail".Equals(action))
                    {
                        // 获取注浆日报详情
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.NameSpace = module;
                        clientRequestEntity.Name = action;
                        // The guard tests jsonData, not data. A non-empty payload that does not
                        // start with '{' leaves data null, and the BarCode lookup throws into the
                        // catch block.
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            clientRequestEntity.Properties["BarCode"] = data["BarCode"];
                        }

                        ServiceResultEntity serviceResultEntity = PMModuleLogic.GetGroutingDailyDetail(clientRequestEntity, sUserInfo);

                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        // A null entity, a null DataSet, no tables and no rows all give the same
                        // 999 message saying no product information was found and asking whether
                        // the product has been grouted.
                        if (null == serviceResultEntity || null == serviceResultEntity.Data
                                || 0 == serviceResultEntity.Data.Tables.Count
                                || 0 == serviceResultEntity.Data.Tables[0].Rows.Count)
                        {
                            result.Message = "未查询到该产品信息，请确认该产品是否已经进行注浆!";
                            result.Status = 999;
                        }  
                        else
                        {
                            DataRow row = serviceResultEntity.Data.Tables[0].Rows[0];
                            // The three flag checks are not exclusive. Each match overwrites
                            // Message, so when several apply the scanner sees the last one:
                            // scrapped over delivered over not grouted. The cells must hold
                            // strings, because "0".Equals on an integer cell is false.
                            if ("0".Equals(row["GroutingFlag"]))
                            {
                                result.Message = "该产品还未进行注浆!";
                                result.Status = 999;
                            }
                            if ("1".Equals(row["DeliverFlag"]))
                            {
                                result.Message = "该产品已经交坯!";
                                result.Status = 999;
                            }
                            if ("1".Equals(row["ScrapFlag"]))
                            {
                                result.Message = "该产品已经报损!";
                                result.Status = 999;
                            }
 
                            // The record table is serialized into Result in every case, including
                            // when a flag set Status to 999.
                            result.Result = JsonHelper.ToJson(serviceResultEntity.Data.Tables[0]);
                        } 
                    }
                    else if ("GetScrapReasonData".Equals(action))
                    {
                        // 获取报损原因-注浆报损交坯
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.NameSpace = module;
                        clientRequestEntity.Name = action;

                        // Status is set to SUCCESS without looking at the logic's status, and the
                        // first table is serialized directly.
                        ServiceResultEntity serviceResultEntity = SystemModuleLogic.GetScrapReasonData(clientRequestEntity, sUserInfo);

                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        result.Result = JsonHelper.ToJson(serviceResultEntity.Data.Tables[0]);
                    }
                    else if ("SaveGroutingScrapProduct".Equals(action))
                    {
                        // 注浆报损交坯-保存
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.NameSpace = module;
                        clientRequestEntity.Name = action;

                        // The payload carries two tables as JSON text. Table holds a header row
                        // whose fields are copied one by one into the request properties, and
                        // Table1 is attached as the request's DataSet. If jsonData is empty or
                        // Table has no rows, the request reaches the logic with only NameSpace and
                        // Name set.
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            DataTable dt =
                                JsonHelper.FromJson<DataTable>(data["Table"] + "");
                            DataTable dt1 =
                                JsonHelper.FromJson<DataTable>(data["Table1"] + "");
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                DataRow row = dt.Rows[0];
                                // Every listed column must exist in the deserialized Table. A
                                // missing column makes the DataRow indexer throw
                                // ArgumentException, which ends in the catch block. Only the first
                                // row is read.
                                clientRequestEntity.Properties["BarCode"] = row["BarCode"];
                                clientRequestEntity.Properties["GoodsID"] = row["GoodsID"];
                                clientRequestEntity.Properties["GoodsCode"] = row["GoodsCode"];
                                clientRequestEntity.Properties["GoodsName"] = row["GoodsName"];
                                clientRequestEntity.Properties["GroutingDailyID"] = row["GroutingDailyID"];
                                clientRequestEntity.Properties["GroutingDailyDetailID"] = row["GroutingDailyDetailID"];
                                clientRequestEntity.Properties["GroutingDate"] = row["GroutingDate"];
                                clientRequestEntity.Properties["GroutingLineID"] = row["GroutingLineID"];
                                clientRequestEntity.Properties["GroutingLineCode"] = row["GroutingLineCode"];
                                clientRequestEntity.Properties["GroutingLineName"] = row["GroutingLineName"];
                                clientRequestEntity.Properties["GMouldTypeID"] = row["GMouldTypeID"];
                                clientRequestEntity.Properties["GroutingLineDetailID"] = row["GroutingLineDetailID"];
                                clientRequestEntity.Properties["GroutingMouldCode"] = row["GroutingMouldCode"];
                                clientRequestEntity.Properties["MouldCode"] = row["MouldCode"];
                                clientRequestEntity.Properties["GroutingUserID"] = row["GroutingUserID"];
                                clientRequestEntity.Properties["GroutingUserCode"] = row["GroutingUserCode"];
                                clientRequestEntity.Properties["GroutingNum"] = row["GroutingNum"];
                                clientRequestEntity.Properties["ScrapType"] = row["ScrapType"];
                                clientRequestEntity.Properties["ScrapDate"] = row["ScrapDate"];
                                clientRequestEntity.Properties["ScrapRreasonID"] = row["ScrapRreasonID"];
                                clientRequestEntity.Properties["ResponUserID"] = row["ResponUserID"];
                                clientRequestEntity.Properties["ResponUserCode"] = row["ResponUserCode"];
                                clientRequestEntity.Properties["Remarks"] = row["Remarks"];
                                clientRequestEntity.Properties["AuditStatus"] = row["AuditStatus"]; 
                                // A new DataSet is created to hold Table1. Table1 was deserialized
                                // on its own, so it belongs to no other DataSet and can be added.
                                clientRequestEntity.Data = new DataSet();
                                clientRequestEntity.Data.Tables.Add(dt1);
                            }
                        }

                        ServiceResultEntity serviceResultEntity =
                            PMModuleLogic.SaveGroutingScrapProduct(clientRequestEntity, sUserInfo);
                        if (serviceResultEntity.Status == Constant.ServiceResultStatus.Success)
                        {

                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            // On success, Result carries the logic's raw Result value rather than
                            // JSON text.
                            result.Result = serviceResultEntity.Result;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = serviceResultEntity.OtherStatus;
                            result.Message = serviceResultEntity.Message;
                        }
                    }
                    else if ("GetGroutingScrapProduct".Equals(action))
                    {
                        // 获取注浆报损交坯信息
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.NameSpace = module;
                        clientRequestEntity.Name = action;
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            clientRequestEntity.Properties["BarCode"] = data["BarCode"];
                        }

                        // The first table is serialized and SUCCESS is set without checking the
                        // logic's status.
                        ServiceResultEntity serviceResultEntity = PMModuleLogic.GetGroutingScrapProduct(clientRequestEntity, sUserInfo);
                        result.Result = JsonHelper.ToJson(serviceResultEntity.Data.Tables[0]);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                    }
                    else if ("ReverseGroutingScrapProduct".Equals(action))
                    {
                        //  栽注报损交坯-撤销
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.NameSpace = module;
                        clientRequestEntity.Name = action;
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            clientRequestEntity.Properties["BarCode"] = data["BarCode"];
                        }

                        // Undoes the scrap record of one barcode. On failure, OtherStatus and the
                        // logic's message are returned.
                        ServiceResultEntity serviceResultEntity = PMModuleLogic.ReverseGroutingScrapProduct(clientRequestEntity, sUserInfo);
                        if (serviceResultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = serviceResultEntity.Result;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = serviceResultEntity.OtherStatus;
                            result.Message = serviceResultEntity.Message;
                        }
                    }
                }
                else if (module == "ProductSuspend")
                {
                    // Lists the procedures offered for suspending products. No payload is read.
                    if (action == "GetSuspendProcedure")
                    {
                        ServiceResultEntity srEntity = PMModuleLogic.GetSuspendProcedure(this.sUserInfo);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    if (action == "CheckSuspendBarcode")
                    {
                        // Appending "" maps a JSON null to an empty string, but a missing barcode
                        // key still throws.
                        ServiceResultEntity srEntity = PMModuleLogic.CheckSuspendBarcode(this.sUserInfo, data["barcode"] + "");
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    if (action == "SaveSuspendProduct")
                    {
                        // Both ID lists arrive as JSON array text such as "[101,102]" and are
                        // parsed into int arrays. remarks may be null and is then sent as an empty
                        // string.
                        int[] groutingDailyDetailIds = JsonHelper.FromJson<int[]>(data["groutingdailydetailids"] + "");
                        int[] procedureIds = JsonHelper.FromJson<int[]>(data["procedureids"] + "");
                        ServiceResultEntity srEntity = PMModuleLogic.SaveSuspendProduct(this.sUserInfo, procedureIds, groutingDailyDetailIds, data["remarks"] + "");
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    if (action == "DeleteSuspendProduct")
                    {
                        int[] groutingDailyDetailIds = JsonHelper.FromJson<int[]>(data["groutingdailydetailids"] + "");
                        int[] procedureIds = JsonHelper.FromJson<int[]>(data["procedureids"] + "");
                        ServiceResultEntity srEntity = PMModuleLogic.DeleteSuspendProduct(this.sUserInfo, procedureIds, groutingDailyDetailIds);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    if (action == "GetSuspendProduct")
                    {
                        ServiceResultEntity srEntity = PMModuleLogic.GetSuspendProduct(this.sUserInfo, data["barcode"] + "");
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            // A successful query with no rows is still reported as failure, with
                            // 此条码没有可撤销的挂起信息 (this barcode has no suspension that can be undone).
                            if (srEntity.Data.Tables[0].Rows.Count == 0)
                            {
                                result.Status = 999;
                                result.Message = "此条码没有可撤销的挂起信息";
                            }
                            else
                            {
                                result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                result.Result = JsonHelper.ToJson(srEntity.Data.Tables[0]);
                            }
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }
                }
                else if (module == "QASpotCheck")
                {
                    // Copies every payload key into the request properties, running the call
                    // through ServiceInvoker.Invoke with this service. A null or empty payload
                    // sends a request with only NameSpace and Name.
                    if (action == "GetAllQASpotCheck")
                    {
                        ClientRequestEntity clientRequestEntity = new ClientRequestEntity();
                        clientRequestEntity.NameSpace = module;
                        clientRequestEntity.Name = action;
                        if (data != null && data.Count > 0)
                        {
                            foreach (string key in data.Keys)
                            {
                                // Keys that start with checktime are parsed in exact yyyy-MM-dd
                                // form with the current culture. A month or day written without
                                // its leading zero does not match the format and throws into the
                                // catch block.
                                if (key.StartsWith("checktime"))
                                {
                                    clientRequestEntity.Properties.Add(key,
                                                DateTime.ParseExact(data[key] + "", "yyyy-MM-dd", null));
                                }
                                else
                                    clientRequestEntity.Properties.Add(key, data[key]);
                            }
                        }

                        ServiceResultEntity serviceResultEntity = ServiceInvoker.Invoke(this,
                                () => PMModuleLogic.GetAllQASpotCheck(sUserInfo, clientRequestEntity));
                        if (serviceResultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(serviceResultEntity.Data.Tables[0]);
                        }
                        else if (serviceResultEntity.Status == Constant.ServiceResultStatus.NoResult)
                        {
                            // An empty search is a success with Result left null, so the client
                            // can show an empty list.
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResultEntity.Message;
                        }
                        return result;
                    }
                    else if (action == "AutoSaveQASpotCheck")
                    {
                        // Missing values become empty strings through + "", but both keys must be
                        // present.
                        string barcode = data["barcode"] + "";
                        string remarks = data["remarks"] + "";

                        ServiceResultEntity serviceResultEntity = ServiceInvoker.Invoke(this,
                                () => PMModuleLogic.AutoSaveQASpotCheck(sUserInfo, barcode, remarks));
                        if (serviceResultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(serviceResultEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResultEntity.Message;
                        }
                        return result;
                    }
                    else if (action == "CheckQASpotCheck")
                    {
                        // Passes the raw jsonData text to the logic instead of the parsed
                        // dictionary.
                        ServiceResultEntity serviceResultEntity = ServiceInvoker.Invoke(this,
                                () => PMModuleLogic.CheckQASpotCheck(sUserInfo, jsonData));
                        if (serviceResultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(serviceResultEntity.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResultEntity.Message;
                        }
                        return result;
                    }
                    else if (action == "SaveQASpotCheck")
                    {
                        // CheckTime is replaced inside the dictionary by a DateTime parsed in
                        // exact yyyy-MM-dd HH:mm:ss form before the whole dictionary is handed
                        // over. The other values stay as deserialized.
                        data["CheckTime"] = DateTime.ParseExact(data["CheckTime"] + "", "yyyy-MM-dd HH:mm:ss", null);

                        ServiceResultEntity serviceResultEntity = ServiceInvoker.Invoke(this,
                                () => PMModuleLogic.SaveQASpotCheck(sUserInfo, data));
                        if (serviceResultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResultEntity.Message;
                        }
                        return result;
                    }
                    else
                    {
                        // Unlike every other module, an unrecognised action here returns null
                        // instead of the preset 999 result.
                        return null;
                    }
                    
                }
                else if (module == "FinishedProduct")
                {
                    // Fetches a barcode for finished handover, passing 2 as the third argument;
                    // GetHandoveredBarcode below passes 1. A negative Result marks failure and
                    // returns OtherStatus. A null Result converts to 0 and counts as success.
                    // Message is passed through either way, so text can accompany a success.
                    if (action == "GetFinishedBarcode")
                    {
                        string barcode = data["barcode"].ToString();
                        var re = Service.PMModuleLogic.PMModuleLogic.FinishedHandoverBarcode(barcode, this.sUserInfo, 2);
                        if(Convert.ToInt32(re.Result) < 0)
                        {
                            result.Status = 999;
                            result.Result = re.OtherStatus;
                            result.Message = re.Message;
                        }
                        else
                        {
                            result.Result = JsonHelper.ToJson(re.Data);
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Message = re.Message;
                        }
                        return result;
                    }
                    if (action == "GetHandoveredBarcode")
                    {
                        string barcode = data["barcode"].ToString();
                        var re = Service.PMModuleLogic.PMModuleLogic.FinishedHandoverBarcode(barcode,this.sUserInfo, 1);
                        if (Convert.ToInt32(re.Result) < 0)
                        {
                            result.Status = 999;
                            result.Result = re.OtherStatus;
                            result.Message = re.Message;
                        }
                        else
                        {
                            result.Result = JsonHelper.ToJson(re.Data);
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Message = re.Message;
                        }
                        return result;
                    }
                    // barcodes is one comma-separated string: "A1,A2" gives two barcodes, and an
                    // empty string gives one empty barcode because Split keeps it. Spaces are not
                    // trimmed. Only a negative row count is failure, so zero updated rows still
                    // returns SUCCESS.
                    if (action == "SetFinishedLogo")
                    {
                        int logoid = Convert.ToInt32(data["logoid"]);
                        string[] barcodes = data["barcodes"].ToString().Split(',');
                        var updatedRows = Service.PMModuleLogic.PMModuleLogicDAL.SetFinishedLogo(barcodes, logoid, this.sUserInfo);
                        if (updatedRows < 0)
                        {
                            result.Status = 999;
                        }
                        else
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        return result;
                    }
                    // Same splitting and result rule as SetFinishedLogo, with an order ID in place
                    // of a logo ID.
                    if (action == "SetHandoveredOrder")
                    {
                        int orderID = Convert.ToInt32(data["orderID"]);
                        string[] barcodes = data["barcodes"].ToString().Split(',');
                        var updatedRows = Service.PMModuleLogic.PMModuleLogicDAL.SetHandoveredOrder(barcodes, orderID, this.sUserInfo);
                        if (updatedRows < 0)
                        {
                            result.Status = 999;
                        }
                        else
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        return result;
                    }
                }
                else if (module == "FinishedProductTamper")
                {
                    // Serializes the logic's Result value, not its Data, into the response.
                    if (action == "GetDefectData")
                    {
                        var barcode = data["barcode"].ToString();
                        var srEntity = PDAModuleLogic.GetDefectData(barcode, this.sUserInfo);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Result);
                            result.Message = srEntity.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }

                    if (action == "SaveDefectData")
                    {
                        // ProductionDataEntity arrives as JSON text nested in the payload and is
                        // deserialized into the typed entity before saving. Only the logic's
                        // message is returned.
                        ProductionDataEntity productionData = JsonHelper.FromJson<ProductionDataEntity>(data["ProductionDataEntity"] + "");
                        var srEntity = PDAModuleLogic.SaveDefectData(productionData, this.sUserInfo);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Message = srEntity.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }
                    if (action == "GetDutyProcedureByBarCodeForTamper")
                    {
                        string barcode = data["barcode"] + "";
                        // defectid goes through int.Parse on its text form. A JSON null becomes an
                        // empty string and throws FormatException into the catch block. Only the
                        // account ID of the user context is passed on.
                        int defectId = int.Parse(data["defectid"] + "");
                        var srEntity = PDAModuleLogic.GetDutyProcedureByBarCodeForTamper(barcode, defectId, this.sUserInfo.AccountID);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Data);
                            result.Message = srEntity.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }
                }
                else if (module == "WaterEffect")
                {
                    // Same result mapping as GetDefectData: the serialized Result on success, and
                    // OtherStatus on failure.
                    if (action == "GetGoodsByBarCode")
                    {
                        var barcode = data["barcode"].ToString();
                        var srEntity = PDAModuleLogic.GetGoodsByBarCode(barcode, this.sUserInfo);
                        if (srEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = JsonHelper.ToJson(srEntity.Result);
                            result.Message = srEntity.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = srEntity.OtherStatus;
                            result.Message = srEntity.Message;
                        }
                        return result;
                    }
                }
                else if (module == "SeatCoverType")
                {
                    // PLC code 0 is success. Any other code is returned in Result and mapped to a
                    // message in the switch below.
                    if (action == "SendGoodsCodeToPLC")
                    {
                        var barcode = data["barcode"].ToString();
                        var plcResult = PLCModuleLogic.SendGoodsCodeToPLCBySeatCover(barcode, this.sUserInfo);
                        if (plcResult == 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = plcResult;
                            // Codes 1 and 2 give 无效条码 (invalid barcode); 3, no cover-plate code
                            // set for the product model; 4, no PLC parameters for the current
                            // user; 5, incomplete PLC parameters; any other code, PLC
                            // communication error.
                            switch (plcResult)
                            {
                                case 1:
                                case 2:
                                    result.Message = "无效条码";
                                    break;
                                case 3:
                                    result.Message = "此产品型号没有设置盖板标识码";
                                    break;
                                case 4:
                                    result.Message = "当前用户没有设置PLC参数";
                                    break;
                                case 5:
                                    result.Message = "PLC参数设置不全";
                                    break;
                                default:
                                    result.Message = "PLC通信异常";
                                    break;
                            }
                        }
                        return result;
                    }
                }
                // MES-2162 盖板产品id号， 上传自研 PLC 输送线， 自动选择对应晶圆
                else if (module == "PDA_FUN_PLC")
                {
                    // Same code scheme as SendGoodsCodeToPLC, except that code 3 here also means a
                    // PLC communication error, like the default case.
                    if (action == "SendBarcodeToPLCServer")
                    {
                        var barcode = data["barcode"].ToString();
                        var plcResult = PLCModuleLogic.SendBarcodeToPLCServer(barcode, this.sUserInfo);
                        if (plcResult == 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = plcResult;
                            switch (plcResult)
                            {
                                case 1:
                                case 2:
                                    result.Message = "无效条码";
                                    break;
                                case 3:
                                    result.Message = "PLC通信异常";
                                    break;
                                case 4:
                                    result.Message = "当前用户没有设置PLC参数";
                                    break;
                                case 5:
                                    result.Message = "PLC参数设置不全";
                                    break;
                                default:
                                    result.Message = "PLC通信异常";
                                    break;
                            }
                        }
                        return result;
                    }
                }
                else if (module == "SemiRework")
                {
                    // Takes the raw jsonData text, not the parsed dictionary. Result holds the
                    // integer code serialized as JSON, such as "-1" or "3"; a negative code means
                    // failure. Message is passed through either way.
                    if (action == "CheckSemiReworkBarcode")
                    {
                        var re = PMModuleLogic.CheckSemiReworkBarcode(jsonData);
                        // The conversion runs before any status is chosen, so a Result that does
                        // not convert to an integer throws into the catch block.
                        result.Result = JsonHelper.ToJson(Convert.ToInt32(re.Result));
                        if (Convert.ToInt32(re.Result) < 0)
                        {
                            result.Status = 999;
                        }
                        else
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        result.Message = re.Message;
                        return result;
                    }
                    // Both procedure lookups return the logic's DataSet as JSON with SUCCESS and
                    // no status check. Only this one also receives the user context.
                    if (action == "GetSemiReworkProcedure")
                    {
                        var re = PMModuleLogic.GetSemiReworkProcedure(jsonData, this.sUserInfo);
                        result.Result = JsonHelper.ToJson(re.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    if (action == "GetSemiReworkPassProcedure")
                    {
                        var re = PMModuleLogic.GetSemiReworkPassProcedure(jsonData);
                        result.Result = JsonHelper.ToJson(re.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    // jsonData must be a bare integer such as "57", which Convert.ToInt32 parses
                    // directly. A JSON object here throws FormatException. The same holds for
                    // GetSemiReworkDefectStaffByUserID below.
                    if (action == "GetSemiReworkDefectStaffByProductionDataID")
                    {
                        var productionDataID = Convert.ToInt32(jsonData);
                        var re = PMModuleLogic.GetSemiReworkDefectStaffByProductionDataID(productionDataID);
                        result.Result = JsonHelper.ToJson(re.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    if (action == "GetSemiReworkDefectStaffByUserID")
                    {
                        var userId = Convert.ToInt32(jsonData);
                        var re = PMModuleLogic.GetSemiReworkDefectStaffByUserID(userId);
                        result.Result = JsonHelper.ToJson(re.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    // The entity arrives as JSON text under SemiReworkEntity. Result and Message
                    // are copied before the status is chosen, so the client gets them even on
                    // failure. Only a Result above 0 counts as success; EditSemiRework and
                    // CancelSemiRework below follow the same pattern.
                    if (action == "AddSemiRework")
                    {
                        var semiReworkEntity = JsonHelper.FromJson<SemiReworkEntity>(data["SemiReworkEntity"] + "");
                        var re = PMModuleLogic.AddSemiRework(semiReworkEntity, this.sUserInfo);
                        result.Result = re.Result;
                        result.Message = re.Message;
                        if (Convert.ToInt32(re.Result) > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    if (action == "EditSemiRework")
                    {
                        var semiReworkEntity = JsonHelper.FromJson<SemiReworkEntity>(data["SemiReworkEntity"] + "");
                        var re = PMModuleLogic.EditSemiRework(semiReworkEntity, this.sUserInfo);
                        result.Result = re.Result;
                        result.Message = re.Message;
                        if (Convert.ToInt32(re.Result) > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    if (action == "CancelSemiRework")
                    {
                        var semiReworkEntity = JsonHelper.FromJson<SemiReworkEntity>(data["SemiReworkEntity"] + "");
                        var re = PMModuleLogic.CancelSemiRework(semiReworkEntity, this.sUserInfo);
                        result.Result = re.Result;
                        result.Message = re.Message;
                        if (Convert.ToInt32(re.Result) > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    // Rebuilds a SemiReworkEntity from three tables of the returned DataSet: table
                    // 0 the header, table 1 its defects, and table 2 the responsible staff of
                    // every defect. jsonData must be a bare integer ID.
                    if (action == "GetSemiReworkByID")
                    {
                        var semiReworkID = Convert.ToInt32(jsonData);
                        var re = PMModuleLogic.GetSemiReworkByID(semiReworkID, this.sUserInfo.UserCode);
                        // All three tables must exist; a missing one makes the DataTableCollection
                        // indexer throw into the catch block.
                        var semiReworkDT = re.Data.Tables[0];
                        var semiReworkDefectDT = re.Data.Tables[1];
                        var semiReworkDefectRPSDT = re.Data.Tables[2];
                        if (semiReworkDT.Rows.Count == 0)
                        {
                            result.Status = 999;
                            result.Message = "半检返修信息不存在";
                            return result;
                        }
                        // Only the first header row is used, and ReworkProcedureID must not be
                        // DBNull for Convert.ToInt32.
                        var semiReworkEntity = new SemiReworkEntity();
                        semiReworkEntity.SemiReworkID = semiReworkID;
                        semiReworkEntity.BarCode = semiReworkDT.Rows[0]["BarCode"] + "";
                        semiReworkEntity.ReworkProcedureID = Convert.ToInt32(semiReworkDT.Rows[0]["ReworkProcedureID"]);
                        semiReworkEntity.Remarks = semiReworkDT.Rows[0]["Remarks"] + "";
                        semiReworkEntity.SemiReworkDefects = new List<SemiReworkDefectEntity>();
                        foreach (DataRow row in semiReworkDefectDT.Rows)
                        {
                            var semiReworkDefectEntity = new SemiReworkDefectEntity();
                            // Each defect is added to the list before its fields are set. This
                            // works because the list holds the reference to the same object.
                            semiReworkEntity.SemiReworkDefects.Add(semiReworkDefectEntity);

                            semiReworkDefectEntity.SemiReworkDefectID = Convert.ToInt32(row["SemiReworkDefectID"]);
                            semiReworkDefectEntity.SemiReworkID = semiReworkID;
                            semiReworkDefectEntity.DefectID = Convert.ToInt32(row["DefectID"]);
                            semiReworkDefectEntity.DefectCode = row["DefectCode"] + "";
                            semiReworkDefectEntity.DefectName = row["DefectName"] + "";
                            semiReworkDefectEntity.DefectPositionID = Convert.ToInt32(row["DefectPositionID"]);
                            semiReworkDefectEntity.DefectPositionCode = row["DefectPositionCode"] + "";
                            semiReworkDefectEntity.DefectPositionName = row["DefectPositionName"] + "";
                            semiReworkDefectEntity.ScrapResponFlag = row["ScrapResponFlag"] + "";
                            // The two defect source columns go through Utility.ToNullableInt32, so
                            // they may be empty. The other integer columns use Convert.ToInt32,
                            // which throws on DBNull.
                            semiReworkDefectEntity.DefectProductionDataID = Utility.ToNullableInt32(row["DefectProductionDataID"]);
                            semiReworkDefectEntity.DefectProcedureID = Utility.ToNullableInt32(row["DefectProcedureID"]);
                            semiReworkDefectEntity.DefectProcedureCode = row["DefectProcedureCode"] + "";
                            semiReworkDefectEntity.DefectProcedureName = row["DefectProcedureName"] + "";
                            semiReworkDefectEntity.Remarks = row["Remarks"] + "";
                            semiReworkDefectEntity.DefectUserID = Convert.ToInt32(row["DefectUserID"]);
                            semiReworkDefectEntity.DefectUserCode = row["DefectUserCode"] + "";
                            semiReworkDefectEntity.DefectUserName = row["DefectUserName"] + "";
                            semiReworkDefectEntity.DefectResponsibles = new List<SemiReworkRPSEntity>();
                            semiReworkDefectEntity.ValueFlag = Convert.ToInt32(row["ValueFlag"]);

                            // Responsible staff are matched with DataTable.Select on
                            // SemiReworkDefectID. The filter is built from an integer, so no
                            // quoting is needed: defect 8 gives SemiReworkDefectID=8. A defect
                            // without matches keeps an empty DefectResponsibles list.
                            var responsibleRows = semiReworkDefectRPSDT.Select("SemiReworkDefectID=" + semiReworkDefectEntity.SemiReworkDefectID);
                            if (responsibleRows.Length == 0)
                            {
                                continue;
                            }
                            foreach (DataRow responsibleRow in responsibleRows)
                            {
                                var semiReworkRPSEntity = new SemiReworkRPSEntity();
                                semiReworkDefectEntity.DefectResponsibles.Add(semiReworkRPSEntity);

                                semiReworkRPSEntity.SemiReworkDefectID = Convert.ToInt32(responsibleRow["SemiReworkDefectID"]);
                                semiReworkRPSEntity.StaffID = Convert.ToInt32(responsibleRow["StaffID"]);
                                semiReworkRPSEntity.StaffName = responsibleRow["StaffName"] + "";
                                semiReworkRPSEntity.StaffCode = responsibleRow["StaffCode"] + "";
                                semiReworkRPSEntity.SemiReworkID = Convert.ToInt32(responsibleRow["SemiReworkID"]);
                                semiReworkRPSEntity.UserID = Convert.ToInt32(responsibleRow["UserID"]);
                                semiReworkRPSEntity.UserCode = responsibleRow["UserCode"] + "";
                                semiReworkRPSEntity.UJobsID = Convert.ToInt32(responsibleRow["UJobsID"]);
                                semiReworkRPSEntity.SJobsID = Convert.ToInt32(responsibleRow["SJobsID"]);
                            }
                        }
                        // The header table goes out as JSON in Message and the assembled entity in
                        // Result, so the client has to read both fields.
                        result.Message = JsonHelper.ToJson(semiReworkDT);
                        result.Result = JsonHelper.ToJson(semiReworkEntity);

                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                }
                // Reached when no branch returned. The GroutingScrapProduct actions finish here
                // with the status they set. An unknown module or action finishes here with the
                // preset 999 and no message.
                return result;
            }
            catch (Exception Ex)
            {
                // The log entry joins the method name, the serialized user context, module, action
                // and raw payload, with the exception text as detail, so the log holds the
                // complete request that failed.
                OutputLog.TraceLog(LogPriority.Error, this.ToString(),
                    MethodBase.GetCurrentMethod().Name + Environment.NewLine +
                    JsonHelper.ToJson(this.sUserInfo) + Environment.NewLine + " module:" + module + " action:" + action + " json:" + jsonData, Ex.ToString(), LocalPath.LogExePath);
                // Any exception, including missing keys, unparsable numbers or dates, and errors
                // from the logic layer, ends with ERROR and the shared constant message. The
                // exception text itself is not sent to the scanner.
                result.Status = (int)EnumResult.EnumResultType.ERROR;
                result.Message = Constant.PDA_RESULT_EXCEPTION;
                return result;
            }
        }
    }
}
