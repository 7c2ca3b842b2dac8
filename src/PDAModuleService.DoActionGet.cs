/*
 * Authenticates a client request, parses an optional JSON object payload and routes it by the
 * module and action strings to business-logic or data-access calls. The result is an ActionResult,
 * usually with JSON in Result and text in Message. Each branch maps payload keys onto a
 * ClientRequestEntity, a positional DataTable or plain arguments, makes one backend call and turns
 * that call's status into the result's Status. After authentication succeeds, Status is preset to
 * the failure code 999, so any path that assigns nothing reports failure. Every branch reads the
 * sUserInfo member after DoPDACheck has succeeded. Exceptions from any branch are logged together
 * with the request and returned as the ERROR status with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Library = Brisalin.IBOSS.PRD.Basics.Library;
using PDAModuleLogic = Brisalin.IBOSS.PRD.Service.PDAModuleLogic;
using PCModuleLogic = Brisalin.IBOSS.PRD.Service.PCModuleLogic;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public partial class PDAModuleService : IPDAModule
    {
        /// <summary>
        /// The module string picks a region and the action string picks a branch inside it.
        /// jsonData is usually a JSON object, but CheckQASpotCheck and several SemiRework actions
        /// read it raw; for example, GetSemiReworkByID expects a bare number such as 42, which
        /// Convert.ToInt32 reads directly. The returned object is the one DoPDACheck produced, with
        /// its Status, Result and Message overwritten by the branch that handled the request.
        /// </summary>
        public ActionResult DoActionGet(string accountCode, string userCode, string userPassword, string sessionKey, string module, string action, string jsonData)
        {
            // Declared outside the try block so the catch block can fill in and return the same
            // object.
            ActionResult result = null;
            try
            {
                // Authentication must run before any dispatch because every branch below reads
                // sUserInfo. On a non-success status, the check's own result and message go back
                // to the client unchanged.
                result = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (result.Status != (int)EnumResult.EnumResultType.SUCCESS)
                    return result;
                // Overwrites the SUCCESS status that DoPDACheck left. An unknown module, an
                // unknown action, or a branch that only handles some cases therefore reports the
                // failure code 999 instead of success.
                result.Status = 999;

                Dictionary<string, object> dicData = null;
                // Only a payload whose first character is '{' is parsed. A bare number, an array
                // or an empty jsonData leaves dicData null, and any branch that then indexes
                // dicData throws; the catch block turns that into the ERROR status. For example,
                // jsonData "15" stays a plain string for the SemiRework ID lookups.
                if (!string.IsNullOrEmpty(jsonData) && jsonData[0] == '{')
                {
                    // The values are typed object. That is why later branches convert them with
                    // Convert.ToInt32, ToString() or + "" instead of casting them. A missing key
                    // throws KeyNotFoundException at the point where it is indexed.
                    dicData = Library.JsonHelper.FromJson<Dictionary<string, object>>(jsonData);
                }
                #region 报表统计
                if (module == "Report")
                {
                    // Builds the first day of the settlement month. Today is truncated to day 1,
                    // then moved back one month unless CurrentMonth is 1. Example: on any day of
                    // month M, CurrentMonth 1 gives the 1st of M and CurrentMonth 0 gives the 1st
                    // of M-1. In January, AddMonths rolls back into December of the previous year.
                    // A CurrentMonth value that cannot be converted throws and becomes an ERROR
                    // result.
                    if (action == "GetGroutingSettlementInfo")
                    {
                        DateTime nowTime = DateTime.Now;
                        nowTime = new DateTime(nowTime.Year, nowTime.Month, 1);
                        int currentMonth = Convert.ToInt32(dicData["CurrentMonth"]);
                        if (currentMonth != 1)
                            nowTime = nowTime.AddMonths(-1);
                        ServiceResultEntity serviceResult = PDAModuleLogic.PDAModuleLogic.GetGroutingSettlementInfo(sUserInfo, nowTime);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            // Only the first table of the returned DataSet is serialized here,
                            // whereas the detail action below serializes the whole DataSet.
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetGroutingSettlementDetail")
                    {
                        // Applies the same month rule as GetGroutingSettlementInfo. A client that
                        // sends the same CurrentMonth to both actions therefore gets detail for
                        // the month the summary covered.
                        DateTime nowTime = DateTime.Now;
                        nowTime = new DateTime(nowTime.Year, nowTime.Month, 1);
                        int currentMonth = Convert.ToInt32(dicData["CurrentMonth"]);
                        if (currentMonth != 1)
                            nowTime = nowTime.AddMonths(-1);
                        string goodsCode = dicData["GoodsCode"].ToString();
                        string detailDate = dicData["DetailDate"].ToString();
                        DateTime? dtDetailDate = null;
                        // DetailDate is either a date string or the literal 合计 (total). The total
                        // row is sent to the logic layer as a null date. Any other text goes
                        // through DateTime.Parse, which throws FormatException when the text
                        // cannot be parsed.
                        if (detailDate != "合计")
                            dtDetailDate = DateTime.Parse(detailDate);
                        ServiceResultEntity serviceResult = PDAModuleLogic.PDAModuleLogic.GetGroutingSettlementDetail(sUserInfo, nowTime, goodsCode, dtDetailDate);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetFinishedProductHandoverSum")
                    {
                        // DateTime.Parse uses the server's current culture, so the date text must
                        // be in a form that culture accepts. The goodscode value is read with 'as
                        // string', which gives null when the stored value is null or is not a
                        // string; the report call then receives no goods code.
                        DateTime handoverDate = DateTime.Parse(dicData["date"].ToString());
                        ServiceResultEntity serviceResult = Service.ReportModuleLogic.ReportModuleLogic.GetRPT0030112NPDAData(handoverDate, dicData["goodscode"] as string, sUserInfo);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data);
                        }
                        else if (serviceResult.Status == Constant.ServiceResultStatus.NoResult)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetSemiReworkDayCount")
                    {
                        // Defaults to today's date as yyyy-MM-dd text. A SemiReworkDate key in the
                        // payload replaces it with whatever string the client sent, unparsed. This
                        // action needs dicData to exist even when the key is absent.
                        string semiReworkDate = DateTime.Now.ToString("yyyy-MM-dd");
                        if (dicData.ContainsKey("SemiReworkDate"))
                            semiReworkDate = dicData["SemiReworkDate"].ToString();
                        ServiceResultEntity serviceResult = Service.ReportModuleLogic.ReportModuleLogic.GetSemiReworkDayCount(sUserInfo, semiReworkDate);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                }
                #endregion
                #region 模具模块
                else if (module == "PC_Mould")
                {
                    // GetMouldAddInit sends a MouldID of 0 and reads nothing from the payload, so
                    // it also works when dicData is null. The whole DataSet from the FPC1002
                    // loader is serialized.
                    if (action == "GetMouldAddInit")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["MouldID"] = 0;
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.GetFPC1002LoadData(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "CheckGoodsCodeOnMould")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["GoodsCode"] = dicData["GoodsCode"];
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.GetFPC1002GoodsData(sUserInfo, entity);
                        // Success needs both a successful call and at least one row in the first
                        // table. A failed call and a goods code with no match both give the 无效产品型号
                        // (invalid product model) message.
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success && serviceResult.Data.Tables[0].Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "无效产品型号";
                        }
                        return result;
                    }
                    else if (action == "CheckUserCodeOnMould")
                    {
                        // This logic call returns a DataTable directly. A null table and an empty
                        // table both map to the 无效生产工号 (invalid production work number) message.
                        System.Data.DataTable dt = PDAModuleLogic.PDAModuleLogic.GetUserCodeOnMould(sUserInfo, dicData["UserCode"].ToString());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(dt);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "无效生产工号";
                        }
                        return result;
                    }
                    else if (action == "SetMouldAdd" || action == "SetMouldEdit")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        // Every payload key is copied into the request entity, so the client
                        // decides which fields the FPC1002 save receives. Add and edit reach the
                        // same save call, so anything that distinguishes them must come from the
                        // copied keys.
                        foreach (string key in dicData.Keys)
                        {
                            if (key == "ProductionDate")
                            {
                                // ProductionDate is the only key converted before copying.
                                // Convert.ToDateTime throws FormatException on text it cannot
                                // parse, and that becomes an ERROR result.
                                entity.Properties.Add(key, Convert.ToDateTime(dicData[key]));
                            }
                            else
                            {
                                entity.Properties.Add(key, dicData[key]);
                            }
                        }
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.SetFPC1002Data(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            // On failure, OtherStatus travels in Result so the client can tell
                            // failure kinds apart, alongside the service message.
                            result.Result = serviceResult.OtherStatus;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetMouldEditInfo")
                    {
                        // Looks up an existing mould by barcode to fill the edit form. A null
                        // table or an empty table gives the 无效模具条码 (invalid mould barcode)
                        // message.
                        System.Data.DataTable dt = PDAModuleLogic.PDAModuleLogic.GetMouldEditInfo(sUserInfo, dicData["MouldBarcode"].ToString());
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(dt);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "无效模具条码";
                        }
                        return result;
                    }
                    else if (action == "GetMouldOperationInit")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        // The operation type comes from the client here, unlike the
                        // PC_GroutingLineMould version of this action, which fixes it to 2. Only
                        // the first table is returned.
                        entity.Properties["MouldOperationType"] = dicData["MouldOperationType"];
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.GetFPC1004LoadData(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = serviceResult.OtherStatus;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "CheckMouldBarcode")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["MouldBarcode"] = dicData["MouldBarcode"];
                        // Checks a scanned mould against the operation the client is about to
                        // perform. Failure codes in Result: -1 means the barcode was not found, -2
                        // means the mould's status does not allow the operation. If GetMouldData
                        // itself reports failure, nothing here sets Status or Message. The preset
                        // 999 then leaves through the final return with an empty message.
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.GetMouldData(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            if (serviceResult.Data.Tables[0].Rows.Count == 0)
                            {
                                result.Status = 999;
                                result.Result = -1;
                                result.Message = "模具【" + dicData["MouldBarcode"] + "】不存在";
                                return result;
                            }
                            // Both values go through Convert.ToInt32. A missing MouldOperationType
                            // key throws, and a DBNull MouldStatus cell throws
                            // InvalidCastException; the catch block turns either into an ERROR
                            // result.
                            int operationType = Convert.ToInt32(dicData["MouldOperationType"]);
                            int mouldStatus = Convert.ToInt32(serviceResult.Data.Tables[0].Rows[0]["MouldStatus"]);
                            string mouldStatusName = serviceResult.Data.Tables[0].Rows[0]["MouldStatusName"].ToString();
                            // Allowed statuses per operation type: 2 needs status 1 or 3, 3 needs
                            // 4, 4 needs 1, 5 needs 3, -1 needs anything except 4, and -2 accepts
                            // any status. The rejection messages name these operations as scrap,
                            // undo scrap, issue, recovery and change model. Example: type 4 with
                            // MouldStatus 3 fails with Result -2 and a message that quotes
                            // MouldStatusName. A type outside these cases matches nothing and
                            // leaves Status 999 with no message.
                            switch (operationType)
                            {
                                case 2:
                                    if (mouldStatus == 1 || mouldStatus == 3)
                                    {
                                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                        result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    }
                                    else
                                    {
                                        result.Status = 999;
                                        result.Result = -2;
                                        result.Message = "模具【" + dicData["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行报损操作";
                                    }
                                    break;
                                case 3:
                                    if (mouldStatus == 4)
                                    {
                                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                        result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    }
                                    else
                                    {
                                        result.Status = 999;
                                        result.Result = -2;
                                        result.Message = "模具【" + dicData["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行撤销报损操作";
                                    }
                                    break;
                                case 4:
                                    if (mouldStatus == 1)
                                    {
                                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                        result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    }
                                    else
                                    {
                                        result.Status = 999;
                                        result.Result = -2;
                                        result.Message = "模具【" + dicData["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行领用操作";
                                    }
                                    break;
                                case 5:
                                    if (mouldStatus == 3)
                                    {
                                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                        result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    }
                                    else
                                    {
                                        result.Status = 999;
                                        result.Result = -2;
                                        result.Message = "模具【" + dicData["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行回收操作";
                                    }
                                    break;
                                case -1:
                                    if (mouldStatus != 4)
                                    {
                                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                        result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    }
                                    else
                                    {
                                        result.Status = 999;
                                        result.Result = -2;
                                        result.Message = "模具【" + dicData["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行变更型号操作";
                                    }
                                    break;
                                case -2:
                                    // Type -2 accepts the mould in whatever status it is in and
                                    // returns its row as found.
                                    result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                    result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    break;
                            }

                        }
                    }
                    else if (action == "SetMouldOperation")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        // MouldIDs arrives as a JSON array string and is flattened into a
                        // comma-separated list. Example: once deserialized to int[] {3, 7, 12},
                        // string.Join produces "3,7,12". An empty array produces an empty list.
                        entity.Properties["MouldIDs"] = string.Join(",", Library.JsonHelper.FromJson<int[]>(dicData["MouldIDs"].ToString()));
                        entity.Properties["MouldOperationType"] = dicData["MouldOperationType"];
                        entity.Properties["Remarks"] = dicData["Remarks"];
                        // The extra fields depend on the operation type. Type -1 adds the target
                        // goods ID and code. Type 2 adds the scrap reason and a
                        // ScrapResponsibility value, which is filled from the payload's
                        // ScrapRemarks key. Other types send only the IDs, the type and the
                        // remarks. Each extra key must exist in the payload for its type, or the
                        // indexer throws.
                        int optype = Convert.ToInt32(dicData["MouldOperationType"]);
                        if (optype == -1)
                        {
                            entity.Properties["GoodsID"] = dicData["GoodsID"];
                            entity.Properties["GoodsCode"] = dicData["GoodsCode"];
                        }
                        else if (optype == 2)
                        {
                            entity.Properties["ScrapReason"] = dicData["ScrapReason"];
                            entity.Properties["ScrapResponsibility"] = dicData["ScrapRemarks"];
                        }
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.SetFPC1004Data(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            // Failure here sets only the status. Neither Message nor OtherStatus
                            // is passed on, unlike the other mould saves in this region.
                            result.Status = 999;
                        }
                        return result;
                    }
                    else if (action == "ChangedMouldBarcode")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["MouldID"] = dicData["MouldID"];
                        entity.Properties["MouldBarcode"] = dicData["MouldBarcode"];
                        entity.Properties["NewMouldBarcode"] = dicData["NewMouldBarcode"];
                        entity.Properties["Remarks"] = dicData["Remarks"];
                        // A barcode change sends the mould ID together with the old and the new
                        // barcode. Failure forwards OtherStatus in Result and the service message.
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.SetFPC1003Data(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = serviceResult.OtherStatus;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetMoldTracking")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["MouldBarcode"] = dicData["MouldBarcode"];
                        // Any non-success from the tracking report is reported with the fixed
                        // message 此模具条码不存在 (mould barcode does not exist), whatever the service's
                        // actual message was.
                        ServiceResultEntity serviceResult = Service.ReportModuleLogic.ReportModuleLogic.GetRPT020105Data(entity, sUserInfo);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = "此模具条码不存在";
                        }
                        return result;
                    }
                }
                else if (module == "PC_GroutingLineMould")// 成型线上模具模块
                {
                    #region 获取产品状态权限
                    if (action == "GetGMouldStatusRight")
                    {
                        // Reports success even when the rights table is null or empty. Result is
                        // then left unset, so an empty Result means no rows were found, not an
                        // error.
                        System.Data.DataTable dt = PDAModuleLogic.PDAModuleLogic.GetGMouldStatusRight(sUserInfo);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            result.Result = Library.JsonHelper.ToJson(dt);
                        }
                        return result;
                    }
                    #endregion
                    else if (action == "GetGroutingLineMould")
                    {
                        int? intGroutingLineID = null;
                        string groutingLineCode = null;
                        // Lookup by ID wins when GroutingLineID is present; otherwise the line
                        // code is used. string.Format turns a null code value into an empty
                        // string. Exactly one of the two arguments is non-null when the logic call
                        // is made.
                        if (dicData.ContainsKey("GroutingLineID"))
                        {
                            intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        }
                        else
                        {
                            groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        }
                        System.Data.DataSet ds = PDAModuleLogic.PDAModuleLogic.GetGroutingLineMould(sUserInfo, groutingLineCode, intGroutingLineID);

                        // A null DataSet is the only failure signal. When the lookup was by ID,
                        // groutingLineCode is still null here, so the message has nothing between
                        // the brackets.
                        if (ds == null)
                        {
                            result.Status = 999;
                            result.Message = "成型线【" + groutingLineCode + "】不存在或是停用状态";
                            return result;
                        }
                        else
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(ds);
                            return result;
                        }
                    }
                    else if (action == "GetMouldOperationInit")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        // Fixed to operation type 2 whatever the payload contains, so this branch
                        // does not need dicData.
                        entity.Properties["MouldOperationType"] = 2;
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.GetFPC1004LoadData(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = serviceResult.OtherStatus;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetGroutingMouldOperationInit")
                    {
                        // Called with the constant 6. The returned rows are reshaped into a
                        // settingcode-to-settingvalue map, which is serialized as one object.
                        // Example: rows (A, 1) and (B, 0) give the map A→"1", B→"0". A repeated
                        // settingcode makes Dictionary.Add throw ArgumentException, which becomes
                        // an ERROR result. An empty table returns 999 with no message.
                        System.Data.DataTable dt = Service.PDAModuleLogic.PDAModuleLogic.GetGroutingMouldOperationInit(sUserInfo, 6);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            foreach (System.Data.DataRow dr in dt.Rows)
                            {
                                dic.Add(dr["settingcode"].ToString(), dr["settingvalue"].ToString());
                            }
                            result.Result = Library.JsonHelper.ToJson(dic);
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    else if (action == "CheckMouldBarcode")
                    {
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["MouldBarcode"] = dicData["MouldBarcode"];
                        // The line-side mould check handles only operation type 6; any other type
                        // leaves the switch with Status 999 and no message. Failure codes in
                        // Result: -1 not found, -2 status other than 1 or 3, -3 goods mismatch. A
                        // failed GetMouldData call also returns 999 without a message.
                        ServiceResultEntity serviceResult = Service.PCModuleService.PCModuleLogic.GetMouldData(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            if (serviceResult.Data.Tables[0].Rows.Count == 0)
                            {
                                result.Status = 999;
                                result.Result = -1;
                                result.Message = "模具【" + dicData["MouldBarcode"] + "】不存在";
                                return result;
                            }
                            int operationType = Convert.ToInt32(dicData["MouldOperationType"]);
                            int mouldStatus = Convert.ToInt32(serviceResult.Data.Tables[0].Rows[0]["MouldStatus"]);
                            string mouldStatusName = serviceResult.Data.Tables[0].Rows[0]["MouldStatusName"].ToString();
                            switch (operationType)
                            {
                                case 6:
                                    if (mouldStatus == 1 || mouldStatus == 3)
                                    {
                                        if (dicData.ContainsKey("GoodsID"))
                                        {
                                            // The goods check runs only when the client sends a
                                            // GoodsID. Both sides are compared as text, which
                                            // removes differences in numeric type: a row value 15
                                            // stored as int and a payload value 15 stored as long
                                            // both become "15". A DBNull row value becomes an
                                            // empty string and so differs from any ID the client
                                            // sends.
                                            if (serviceResult.Data.Tables[0].Rows[0]["GoodsID"] + "" != dicData["GoodsID"] + "")
                                            {
                                                result.Status = 999;
                                                result.Result = -3;
                                                result.Message = "模具【" + dicData["MouldBarcode"] + "】的产品型号为【" + serviceResult.Data.Tables[0].Rows[0]["GoodsCode"] + "】与当前不一致";
                                                // Returns at once with the mould's own goods code in
                                                // the message, so the client can show which model
                                                // the mould belongs to.
                                                return result;
                                            }
                                        }
                                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                        result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                                    }
                                    else
                                    {
                                        result.Status = 999;
                                        result.Result = -2;
                                        result.Message = "模具【" + dicData["MouldBarcode"] + "】当前状态为【" + mouldStatusName + "】，不能进行报损操作";
                                    }
                                    break;
                            }

                        }
                    }
                    else if (action == "StopGroutingLineDetail")
                    {
                        // Each line-detail action requires a Details entry. A null dicData, which
                        // comes from a non-object payload, or a missing key returns 参数错误
                        // (parameter error) before any table is built.
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // Details is a JSON array string nested inside the payload. It is
                        // deserialized separately into one dictionary per line position.
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        // The data layer receives this table positionally. dt.Rows.Add fills the
                        // columns in the order they are added here, so the column order and the
                        // value order in the Rows.Add call below must stay in step. Columns added
                        // without a type hold strings. A value the typed columns cannot convert
                        // makes Rows.Add throw.
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");

                        // The line-level values are read once and copied onto every detail row, so
                        // each row carries the line ID, the line code and the line's timestamp.
                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            // MouldID is optional per row: an absent key and the value 0 both
                            // become null, and Rows.Add stores null as DBNull. Example: {MouldID:
                            // 0} and {} both leave the MouldID cell empty, while {MouldID: 12}
                            // stores 12.
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            // Mapping by position: GLineDetailID fills GroutingLineDetailID, and
                            // GLineDetailCode fills GroutingMouldCode. Every other item key used
                            // here must exist, or the dictionary indexer throws. OPTimeStamp is
                            // converted explicitly, while GLineDetailID is converted by the typed
                            // int column.
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"]);
                        }


                        // The data layer returns an int, and only a positive value counts as
                        // applied.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.StopGroutingLineDetail(dt, sUserInfo);

                        // Zero or a negative value is returned raw in Result with
                        // 成型线状态已被更改，请刷新成型线数据 (the line's status has changed, refresh the line
                        // data). The client therefore has to reload the line before it retries.
                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "StartGroutingLineDetail")
                    {
                        // StartGroutingLineDetail uses the same payload, the same nine-column
                        // table and the same outcome handling as the stop action. Only the
                        // data-layer call differs.
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"]);
                        }


                        // A positive return is success. Anything else goes back raw in Result with
                        // the refresh-line message.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.StartGroutingLineDetail(dt, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "RepairStartGroutingLineDetail")
                    {
                        // RepairStartGroutingLineDetail uses the same nine-column layout and
                        // validation as the stop and start actions.
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"]);
                        }


                        // Returns the same kind of int outcome as the stop and start actions.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.RepairStartGroutingLineDetail(dt, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "RepairEndGroutingLineDetail")
                    {
                        // RepairEndGroutingLineDetail uses the same nine-column layout and
                        // validation as the stop and start actions.
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"]);
                        }


                        // A positive return means applied. Zero or a negative value is reported
                        // with the refresh-line message.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.RepairEndGroutingLineDetail(dt, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "ChangeGMouldStartGroutingLineDetail")
                    {
                        #region 说明
                        //增加为修改开线,
                        //把模具状态修正为报损，
                        //并添加报损的故障部位功能。
                        #endregion
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        // Extends the nine-column layout with MouldOutputNo, MouldStatus,
                        // ScrapReason and ScrapResponsibility. The last three come from top-level
                        // payload keys and are repeated on every row.
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("MouldStatus", typeof(int));
                        dt.Columns.Add("ScrapReason", typeof(int));
                        dt.Columns.Add("ScrapResponsibility");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        // MouldStatus and ScrapReason are required top-level keys even when no
                        // scrap is being recorded. A missing key throws, and the catch block turns
                        // it into ERROR.
                        int mouldStatus = Convert.ToInt32(dicData["MouldStatus"]);
                        // A ScrapReason of 0 or below is written as null (DBNull) instead of a
                        // number. Example: 0 leaves the cell empty, and 7 stores 7.
                        int scrapReason = Convert.ToInt32(dicData["ScrapReason"]);
                        // ScrapResponsibility is filled from the ScrapRemarks key. string.Format
                        // turns a null value into an empty string.
                        string scrapResponsibility = string.Format("{0}", dicData["ScrapRemarks"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            // MouldOutputNo comes raw from each item and is converted by its typed
                            // int column. An item without that key throws KeyNotFoundException.
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"], item["MouldOutputNo"], mouldStatus, scrapReason <= 0 ? null : (object)scrapReason, scrapResponsibility);
                        }


                        // Applies the line change with the mould status and scrap details attached
                        // to each row. A positive return means success.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.ChangeGMouldStartGroutingLineDetail(dt, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "UpdateLineStartGroutingLineDetail")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // UpdateLineStartGroutingLineDetail uses the same thirteen-column layout
                        // and the same top-level scrap fields as
                        // ChangeGMouldStartGroutingLineDetail.
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("MouldStatus", typeof(int));
                        dt.Columns.Add("ScrapReason", typeof(int));
                        dt.Columns.Add("ScrapResponsibility");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(dicData["MouldStatus"]);
                        int scrapReason = Convert.ToInt32(dicData["ScrapReason"]);
                        string scrapResponsibility = string.Format("{0}", dicData["ScrapRemarks"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"], item["MouldOutputNo"], mouldStatus, scrapReason <= 0 ? null : (object)scrapReason, scrapResponsibility);
                        }


                        // Receives only the table and the user. The line header travels on each
                        // row.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.UpdateLineStartGroutingLineDetail(dt, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "UpdateAllLineStartGroutingLineDetail")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // UpdateAllLineStartGroutingLineDetail uses the same thirteen-column
                        // layout as the other start updates.
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("MouldStatus", typeof(int));
                        dt.Columns.Add("ScrapReason", typeof(int));
                        dt.Columns.Add("ScrapResponsibility");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(dicData["MouldStatus"]);
                        int scrapReason = Convert.ToInt32(dicData["ScrapReason"]);
                        string scrapResponsibility = string.Format("{0}", dicData["ScrapRemarks"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"], item["MouldOutputNo"], mouldStatus, scrapReason <= 0 ? null : (object)scrapReason, scrapResponsibility);
                        }


                        // This variant also receives the line ID and the line timestamp as
                        // separate arguments next to the table.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.UpdateAllLineStartGroutingLineDetail(dt, intGroutingLineID,dtLineOPTimeStamp, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "UnloadGroutingLineDetail")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // UnloadGroutingLineDetail uses the same thirteen-column layout and the
                        // same top-level mould status and scrap fields.
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("MouldStatus", typeof(int));
                        dt.Columns.Add("ScrapReason", typeof(int));
                        dt.Columns.Add("ScrapResponsibility");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);
                        int mouldStatus = Convert.ToInt32(dicData["MouldStatus"]);
                        int scrapReason = Convert.ToInt32(dicData["ScrapReason"]);
                        string scrapResponsibility = string.Format("{0}", dicData["ScrapRemarks"]);
                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["RecordRemarks"], Convert.ToDateTime(item["OPTimeStamp"]),
                                intMouldID, item["MouldCode"], item["MouldOutputNo"], mouldStatus, scrapReason <= 0 ? null : (object)scrapReason, scrapResponsibility);
                        }


                        // Removes moulds from line positions described by the rows. A positive
                        // return means success.
                        int outdata = PCModuleLogic.PCModuleLogicDAL.UnloadGroutingLineDetail(dt, sUserInfo);

                        if (outdata > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = outdata;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "ChangeGMouldEndGroutingLineDetail")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        // The end-of-line actions use a sixteen-column layout. It adds a reason
                        // column named RreasonRemarks, goods data, standard and actual grouting
                        // counts, and MouldSource. By position, the payload key DetailRemarks
                        // fills RreasonRemarks.
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RreasonRemarks");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("GoodsID", typeof(int));
                        dt.Columns.Add("GoodsCode");
                        dt.Columns.Add("StandardGroutingCount", typeof(int));
                        dt.Columns.Add("GroutingCount", typeof(int));
                        dt.Columns.Add("MouldSource");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);

                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            // MouldSource is derived, not sent: "1" when the row has a mould ID
                            // and "0" otherwise. A MouldID of 0 therefore also counts as no mould.
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["DetailRemarks"], item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]), intMouldID, item["MouldCode"],
                                item["MouldOutputNo"], item["GoodsID"], item["GoodsCode"], item["StandardGroutingCount"],
                                item["GroutingCount"], intMouldID.HasValue ? "1" : "0");
                        }


                        // This call returns a ServiceResultEntity instead of an int.
                        ServiceResultEntity outdata = PCModuleLogic.PCModuleLogicDAL.ChangeGMouldEndGroutingLineDetail(dt, sUserInfo);

                        if (outdata.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            // OtherStatus -100 passes the service's own message through with
                            // Result -100. Every other failure is reduced to Result -500 and the
                            // fixed refresh-line message.
                            if (outdata.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = -100;
                                result.Message = outdata.Message;
                                return result;
                            }
                            result.Status = 999;
                            result.Result = -500;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "UpdateLineEndGroutingLineDetail")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // UpdateLineEndGroutingLineDetail uses the same sixteen-column layout as
                        // ChangeGMouldEndGroutingLineDetail.
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("RreasonRemarks");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("GoodsID", typeof(int));
                        dt.Columns.Add("GoodsCode");
                        dt.Columns.Add("StandardGroutingCount", typeof(int));
                        dt.Columns.Add("GroutingCount", typeof(int));
                        dt.Columns.Add("MouldSource");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);

                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["DetailRemarks"], item["RecordRemarks"],
                                Convert.ToDateTime(item["OPTimeStamp"]), intMouldID, item["MouldCode"],
                                item["MouldOutputNo"], item["GoodsID"], item["GoodsCode"], item["StandardGroutingCount"],
                                item["GroutingCount"], intMouldID.HasValue ? "1" : "0");
                        }


                        // The second argument is fixed at 0 here.
                        ServiceResultEntity outdata = PCModuleLogic.PCModuleLogicDAL.UpdateLineEndGroutingLineDetail(dt, 0, sUserInfo);

                        if (outdata.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            // As in the other end-of-line actions, -100 is passed through and
                            // every other failure becomes -500.
                            if (outdata.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = -100;
                                result.Message = outdata.Message;
                                return result;
                            }
                            result.Status = 999;
                            result.Result = -500;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "UpdateAllLineEndGroutingLineDetail")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        // This layout has fifteen columns with no OPTimeStamp, and its reason
                        // column is named Remarks. The Rows.Add call below passes no OPTimeStamp
                        // value either, so the positions stay aligned.
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("Remarks");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("GoodsID", typeof(int));
                        dt.Columns.Add("GoodsCode");
                        dt.Columns.Add("StandardGroutingCount", typeof(int));
                        dt.Columns.Add("GroutingCount", typeof(int));
                        dt.Columns.Add("MouldSource");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);

                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            // By position, DetailRemarks fills Remarks. The value after
                            // RecordRemarks is the mould ID, because this table has no timestamp
                            // column.
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, item["GLineDetailID"],
                                item["GLineDetailCode"], item["DetailRemarks"], item["RecordRemarks"],
                                intMouldID, item["MouldCode"],
                                item["MouldOutputNo"], item["GoodsID"], item["GoodsCode"], item["StandardGroutingCount"],
                                item["GroutingCount"], intMouldID.HasValue ? "1" : "0");
                        }


                        // Passes null as the second argument, together with the line ID and the
                        // line timestamp. Failure handling matches the other end-of-line actions.
                        ServiceResultEntity outdata = PCModuleLogic.PCModuleLogicDAL.UpdateAllLineEndGroutingLineDetail(dt, null, intGroutingLineID, dtLineOPTimeStamp, sUserInfo);

                        if (outdata.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            if (outdata.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = -100;
                                result.Message = outdata.Message;
                                return result;
                            }
                            result.Status = 999;
                            result.Result = -500;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                    else if (action == "UpdateGroutingLine_AddMould")
                    {
                        if (dicData == null || !dicData.ContainsKey("Details"))
                        {
                            result.Status = 999;
                            result.Message = "参数错误";
                            return result;
                        }
                        // UpdateGroutingLine_AddMould uses the sixteen-column end-of-line layout.
                        // Items for positions without an ID may leave out OPTimeStamp.
                        Dictionary<string, object>[] details = Library.JsonHelper.FromJson<Dictionary<string, object>[]>(dicData["Details"].ToString());
                        System.Data.DataTable dt = new System.Data.DataTable();
                        dt.Columns.Add("GroutingLineID", typeof(int));
                        dt.Columns.Add("GroutingLineCode");
                        dt.Columns.Add("LineOPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("GroutingLineDetailID", typeof(int));
                        dt.Columns.Add("GroutingMouldCode");
                        dt.Columns.Add("Remarks");
                        dt.Columns.Add("RecordRemarks");
                        dt.Columns.Add("OPTimeStamp", typeof(DateTime));
                        dt.Columns.Add("MouldID", typeof(int));
                        dt.Columns.Add("MouldCode");
                        dt.Columns.Add("MouldOutputNo", typeof(int));
                        dt.Columns.Add("GoodsID", typeof(int));
                        dt.Columns.Add("GoodsCode");
                        dt.Columns.Add("StandardGroutingCount", typeof(int));
                        dt.Columns.Add("GroutingCount", typeof(int));
                        dt.Columns.Add("MouldSource");

                        int intGroutingLineID = Convert.ToInt32(dicData["GroutingLineID"]);
                        string groutingLineCode = string.Format("{0}", dicData["GroutingLineCode"]);
                        DateTime dtLineOPTimeStamp = Convert.ToDateTime(dicData["LineOPTimeStamp"]);

                        foreach (Dictionary<string, object> item in details)
                        {
                            int? intMouldID = null;
                            if (item.ContainsKey("MouldID"))
                            {
                                intMouldID = Convert.ToInt32(item["MouldID"]);
                                if (intMouldID == 0) intMouldID = null;
                            }
                            // GLineDetailID is converted first because it decides the timestamp
                            // value. A positive ID sends the item's OPTimeStamp, while 0 or below
                            // sends null, so items for new positions need no OPTimeStamp key.
                            // Example: GLineDetailID 0 leaves OPTimeStamp as DBNull, and 35 stores
                            // the parsed timestamp.
                            int intGLineDetailID = Convert.ToInt32(item["GLineDetailID"]);
                            dt.Rows.Add(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, intGLineDetailID,
                                item["GLineDetailCode"], item["DetailRemarks"], item["RecordRemarks"],
                                intGLineDetailID > 0 ? (object)Convert.ToDateTime(item["OPTimeStamp"]) : null, intMouldID, item["MouldCode"],
                                item["MouldOutputNo"], item["GoodsID"], item["GoodsCode"], item["StandardGroutingCount"],
                                item["GroutingCount"], intMouldID.HasValue ? "1" : "0");
                        }


                        // The line header values are passed as separate arguments as well as on
                        // each row.
                        ServiceResultEntity outdata = PCModuleLogic.PCModuleLogicDAL.UpdateGroutingLine_AddMould(intGroutingLineID, groutingLineCode, dtLineOPTimeStamp, dt, sUserInfo);

                        if (outdata.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            // Both -2 and -100 forward the service's code and message. Any other
                            // failure becomes -500 with the refresh-line message.
                            if (outdata.OtherStatus == -2 || outdata.OtherStatus == -100)
                            {
                                result.Status = 999;
                                result.Result = outdata.OtherStatus;
                                result.Message = outdata.Message;
                                return result;
                            }
                            result.Status = 999;
                            result.Result = -500;
                            result.Message = "成型线状态已被更改，请刷新成型线数据";
                            return result;
                        }
                        return result;
                    }
                }
                #endregion
                #region 装车确认
                else if (module == "FinishedLoadingCar")
                {
                    if (action == "GetSetting")
                    {
                        // The request entity is reused as the response bag. After the call, the
                        // serialized Properties also contains the GoodsID that was sent in.
                        ClientRequestEntity entity = new ClientRequestEntity();
                        entity.Properties["GoodsID"] = dicData["GoodsID"];
                        ServiceResultEntity serviceResult = Service.PMModuleService.PMModuleLogic.GetFinishedLoadingCarSetting(sUserInfo, entity);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            // Only the three listed setting codes are copied from the first table.
                            // Rows with other codes are ignored, and a code with no row is left
                            // out of the response.
                            foreach (System.Data.DataRow dr in serviceResult.Data.Tables[0].Rows)
                            {
                                if (dr["settingcode"].ToString() == "S_PM_011")
                                {
                                    entity.Properties["S_PM_011"] = dr["settingvalue"];
                                }
                                else if (dr["settingcode"].ToString() == "S_PM_012")
                                {
                                    entity.Properties["S_PM_012"] = dr["settingvalue"];
                                }
                                else if (dr["settingcode"].ToString() == "S_PM_013")
                                {
                                    entity.Properties["S_PM_013"] = dr["settingvalue"];
                                }
                            }
                            // PlatelitNum comes from the call's Result, not from the settings
                            // table.
                            entity.Properties["PlatelitNum"] = serviceResult.Result;
                            result.Result = Library.JsonHelper.ToJson(entity.Properties);
                        }
                        else
                        {
                            result.Status = 999;
                            // On failure Message is set to an empty string, so Status is the only
                            // failure signal.
                            result.Message = "";
                        }
                        return result;
                    }
                }
                #endregion
                #region 注浆生活产品报损
                else if (module == "GroutingScrapProduct")
                {
                    if ("GetGroutingDailyDetail" == action)
                    {
                        // Actions in this module do not return inside their branch. Each one
                        // continues to the final return at the end of the dispatch.
                        ClientRequestEntity reqEntity = new ClientRequestEntity();
                        reqEntity.NameSpace = module;
                        reqEntity.Name = action;
                        // BarCode is set only when jsonData is not empty. With no payload, the
                        // lookup is called without a barcode.
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            reqEntity.Properties["BarCode"] = dicData["BarCode"];
                        }
                        ServiceResultEntity resultEntity = Service.PMModuleService.PMModuleLogic.GetGroutingDailyDetail(reqEntity, sUserInfo);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        // A null entity, a missing DataSet, no tables or no rows all mean
                        // 未查询到该产品信息 (the product was not found; check whether it has been
                        // grouted).
                        if (resultEntity == null || resultEntity.Data == null || resultEntity.Data.Tables.Count == 0 || resultEntity.Data.Tables[0].Rows.Count == 0)
                        {
                            result.Message = "未查询到该产品信息，请确认该产品是否已经进行注浆!";
                            result.Status = 999;
                        }
                        else
                        {
                            System.Data.DataRow dr = resultEntity.Data.Tables[0].Rows[0];
                            // The three flag checks run in order, and each later match overwrites
                            // Message, so the last failing flag wins. Example: DeliverFlag "1"
                            // together with ScrapFlag "1" reports the already-scrapped message.
                            // string.Equals(object) matches only cells that hold a string. The row
                            // JSON is returned in Result even when a flag fails.
                            if ("0".Equals(dr["GroutingFlag"])) { result.Message = "该产品还未进行注浆!"; result.Status = 999; }
                            if ("1".Equals(dr["DeliverFlag"])) { result.Message = "该产品已经交坯!"; result.Status = 999; }
                            if ("1".Equals(dr["ScrapFlag"])) { result.Message = "该产品已经报损!"; result.Status = 999; }
                            result.Result = Library.JsonHelper.ToJson(resultEntity.Data.Tables[0]);
                        }
                    }
                    else if ("GetScrapReasonData" == action)
                    {
                        ClientRequestEntity reqEntity = new ClientRequestEntity();
                        reqEntity.NameSpace = module;
                        reqEntity.Name = action;
                        ServiceResultEntity resultEntity = Service.SystemModuleLogic.SystemModuleLogic.GetScrapReasonData(reqEntity, sUserInfo);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        // The first table of the returned DataSet is serialized as it is, and
                        // Status is set to success without looking at the call's status.
                        result.Result = Library.JsonHelper.ToJson(resultEntity.Data.Tables[0]);
                    }
                    else if ("SaveGroutingScrapProduct" == action)
                    {
                        ClientRequestEntity reqEntity = new ClientRequestEntity();
                        reqEntity.NameSpace = module;
                        reqEntity.Name = action;
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            // Table and Table1 arrive as JSON strings. + "" turns a null value
                            // into an empty string before deserialization.
                            System.Data.DataTable dtT = Library.JsonHelper.FromJson<System.Data.DataTable>(dicData["Table"] + "");
                            System.Data.DataTable dtT1 = Library.JsonHelper.FromJson<System.Data.DataTable>(dicData["Table1"] + "");
                            // When Table has no rows, the entity carries only NameSpace and Name
                            // into the save call, and Table1 is not attached.
                            if (dtT != null && dtT.Rows.Count > 0)
                            {
                                System.Data.DataRow dr = dtT.Rows[0];
                                // The header properties come from the first row of Table only; any
                                // further rows are ignored.
                                reqEntity.Properties["BarCode"] = dr["BarCode"];
                                reqEntity.Properties["GoodsID"] = dr["GoodsID"];
                                reqEntity.Properties["GoodsCode"] = dr["GoodsCode"];
                                reqEntity.Properties["GoodsName"] = dr["GoodsName"];
                                reqEntity.Properties["GroutingDailyID"] = dr["GroutingDailyID"];
                                reqEntity.Properties["GroutingDailyDetailID"] = dr["GroutingDailyDetailID"];
                                reqEntity.Properties["GroutingDate"] = dr["GroutingDate"];
                                reqEntity.Properties["GroutingLineID"] = dr["GroutingLineID"];
                                reqEntity.Properties["GroutingLineCode"] = dr["GroutingLineCode"];
                                reqEntity.Properties["GroutingLineName"] = dr["GroutingLineName"];
                                reqEntity.Properties["GMouldTypeID"] = dr["GMouldTypeID"];
                                reqEntity.Properties["GroutingLineDetailID"] = dr["GroutingLineDetailID"];
                                reqEntity.Properties["GroutingMouldCode"] = dr["GroutingMouldCode"];
                                reqEntity.Properties["MouldCode"] = dr["MouldCode"];
                                reqEntity.Properties["GroutingUserID"] = dr["GroutingUserID"];
                                reqEntity.Properties["GroutingUserCode"] = dr["GroutingUserCode"];
                                reqEntity.Properties["GroutingNum"] = dr["GroutingNum"];
                                reqEntity.Properties["ScrapType"] = dr["ScrapType"];
                                reqEntity.Properties["ScrapDate"] = dr["ScrapDate"];
                                reqEntity.Properties["ScrapRreasonID"] = dr["ScrapRreasonID"];
                                reqEntity.Properties["ResponUserID"] = dr["ResponUserID"];
                                reqEntity.Properties["ResponUserCode"] = dr["ResponUserCode"];
                                reqEntity.Properties["Remarks"] = dr["Remarks"];
                                reqEntity.Properties["AuditStatus"] = dr["AuditStatus"];
                                // Table1 is carried as the request's DataSet, so the save receives
                                // the header fields as properties and the detail rows as a table.
                                reqEntity.Data = new System.Data.DataSet();
                                reqEntity.Data.Tables.Add(dtT1);
                            }
                        }
                        ServiceResultEntity resultEntity = Service.PMModuleService.PMModuleLogic.SaveGroutingScrapProduct(reqEntity, sUserInfo);
                        // Success returns the service's Result. Failure returns OtherStatus in
                        // Result together with the service message.
                        if (resultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = resultEntity.Result;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = resultEntity.OtherStatus;
                            result.Message = resultEntity.Message;
                        }
                    }
                    else if ("GetGroutingScrapProduct" == action)
                    {
                        ClientRequestEntity reqEntity = new ClientRequestEntity();
                        reqEntity.NameSpace = module;
                        reqEntity.Name = action;
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            reqEntity.Properties["BarCode"] = dicData["BarCode"];
                        }
                        ServiceResultEntity resultEntity = Service.PMModuleService.PMModuleLogic.GetGroutingScrapProduct(reqEntity, sUserInfo);
                        // The first table is serialized without checking the call's status, and
                        // success is always reported.
                        result.Result = Library.JsonHelper.ToJson(resultEntity.Data.Tables[0]);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                    }
                    else if ("ReverseGroutingScrapProduct" == action)
                    {
                        ClientRequestEntity reqEntity = new ClientRequestEntity();
                        reqEntity.NameSpace = module;
                        reqEntity.Name = action;
                        if (!string.IsNullOrEmpty(jsonData))
                        {
                            reqEntity.Properties["BarCode"] = dicData["BarCode"];
                        }
                        // Reverses the scrap record for the barcode. Success and failure are
                        // mapped like the save action above.
                        ServiceResultEntity resultEntity = Service.PMModuleService.PMModuleLogic.ReverseGroutingScrapProduct(reqEntity, sUserInfo);
                        if (resultEntity.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = resultEntity.Result;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = resultEntity.OtherStatus;
                            result.Message = resultEntity.Message;
                        }
                    }
                }
                #endregion
                #region 挂起处理
                else if (module == "ProductSuspend")
                {
                    if (action == "GetSuspendProcedure")
                    {
                        // Suspend handling. Each action in this region returns directly with the
                        // service message on failure.
                        ServiceResultEntity serviceResult = Service.PMModuleService.PMModuleLogic.GetSuspendProcedure(sUserInfo);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "CheckSuspendBarcode")
                    {
                        // string.Format turns a null barcode value into an empty string. A missing
                        // key still throws.
                        string barcode = string.Format("{0}", dicData["barcode"]);
                        ServiceResultEntity serviceResult = Service.PMModuleService.PMModuleLogic.CheckSuspendBarcode(sUserInfo, barcode);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "SaveSuspendProduct")
                    {
                        // Both ID lists arrive as JSON array strings, and string.Format maps a
                        // null value to an empty string before deserialization. The save call
                        // takes the procedure IDs before the detail IDs.
                        int[] groutingdailydetailids = Library.JsonHelper.FromJson<int[]>(string.Format("{0}", dicData["groutingdailydetailids"]));
                        int[] procedureids = Library.JsonHelper.FromJson<int[]>(string.Format("{0}", dicData["procedureids"]));
                        string remarks = string.Format("{0}", dicData["remarks"]);
                        // remarks comes from the payload in the same way. A null value becomes an
                        // empty string.
                        ServiceResultEntity serviceResult = Service.PMModuleService.PMModuleLogic.SaveSuspendProduct(sUserInfo, procedureids, groutingdailydetailids, remarks);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "DeleteSuspendProduct")
                    {
                        // Deletion takes the same two lists as the save, without remarks, in the
                        // same argument order.
                        int[] groutingdailydetailids = Library.JsonHelper.FromJson<int[]>(string.Format("{0}", dicData["groutingdailydetailids"]));
                        int[] procedureids = Library.JsonHelper.FromJson<int[]>(string.Format("{0}", dicData["procedureids"]));

                        ServiceResultEntity serviceResult = Service.PMModuleService.PMModuleLogic.DeleteSuspendProduct(sUserInfo, procedureids, groutingdailydetailids);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetSuspendProduct")
                    {
                        string barcode = string.Format("{0}", dicData["barcode"]);
                        ServiceResultEntity serviceResult = Service.PMModuleService.PMModuleLogic.GetSuspendProduct(sUserInfo, barcode);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            // A successful lookup that returns no rows still counts as a failure
                            // for the client: 此条码没有可撤销的挂起信息 (this barcode has no suspension that
                            // can be revoked).
                            if (serviceResult.Data.Tables[0].Rows.Count == 0)
                            {
                                result.Status = 999;
                                result.Message = "此条码没有可撤销的挂起信息";
                            }
                            else
                            {
                                result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                                result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                            }
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                }
                #endregion
                #region QA修边尖抽检功能
                else if (module == "QASpotCheck")
                {
                    if (action == "GetAllQASpotCheck")
                    {
                        // Every payload key becomes a filter property. A null or empty dicData
                        // sends no filters.
                        ClientRequestEntity reqEntity = new ClientRequestEntity();
                        reqEntity.NameSpace = module;
                        reqEntity.Name = action;
                        if (dicData != null && dicData.Count > 0)
                        {
                            foreach (string key in dicData.Keys)
                            {
                                // Keys that start with "checktime" are parsed strictly as
                                // yyyy-MM-dd with the current culture. A matching value becomes
                                // midnight of that day, and anything else throws FormatException,
                                // which becomes an ERROR result.
                                if (key.StartsWith("checktime"))
                                {
                                    reqEntity.Properties.Add(key, DateTime.ParseExact(dicData[key] + "", "yyyy-MM-dd", null));
                                }
                                else
                                    reqEntity.Properties.Add(key, dicData[key]);
                            }
                        }
                        // The logic call runs through ServiceInvoker.Invoke, which receives this
                        // service instance and a delegate. The ServiceResultEntity it returns is
                        // mapped to Status below.
                        ServiceResultEntity serviceResult = ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                            Service.PMModuleService.PMModuleLogic.GetAllQASpotCheck(sUserInfo, reqEntity));

                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else if (serviceResult.Status == Constant.ServiceResultStatus.NoResult)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "AutoSaveQASpotCheck")
                    {
                        // barcode and remarks must both be present as keys. A null value becomes
                        // an empty string through string.Format.
                        string barcode = string.Format("{0}", dicData["barcode"]);
                        string remarks = string.Format("{0}", dicData["remarks"]);

                        ServiceResultEntity serviceResult = ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                            Service.PMModuleService.PMModuleLogic.AutoSaveQASpotCheck(sUserInfo, barcode, remarks));

                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "CheckQASpotCheck")
                    {
                        // The raw jsonData is handed to the logic layer and dicData is not read,
                        // so this payload does not have to be a JSON object.
                        ServiceResultEntity serviceResult = ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                           Service.PMModuleService.PMModuleLogic.CheckQASpotCheck(sUserInfo, jsonData));

                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(serviceResult.Data.Tables[0]);
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "SaveQASpotCheck")
                    {
                        // CheckTime is replaced in place by a DateTime parsed strictly as
                        // yyyy-MM-dd HH:mm:ss. The whole dictionary, with every other key
                        // unchanged, then goes to the save call.
                        dicData["CheckTime"] = DateTime.ParseExact(dicData["CheckTime"] + "", "yyyy-MM-dd HH:mm:ss", null);
                        ServiceResultEntity serviceResult = ServiceInvoker.Invoke<ServiceResultEntity>(this, () =>
                           Service.PMModuleService.PMModuleLogic.SaveQASpotCheck(sUserInfo, dicData));

                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    return null;
                }
                #endregion
                #region 成正品交接及LOGO设置
                else if (module == "FinishedProduct")
                {
                    if (action == "GetFinishedBarcode")
                    {
                        // GetFinishedBarcode passes 2 as the last argument and
                        // GetHandoveredBarcode passes 1. Apart from that, the two branches are
                        // identical.
                        string barcode = dicData["barcode"].ToString();
                        ServiceResultEntity sResult = Service.PMModuleLogic.PMModuleLogic.FinishedHandoverBarcode(barcode, sUserInfo, 2);
                        // The sign of the service's Result decides the outcome. Convert.ToInt32
                        // maps a null Result to 0, which counts as success. Message is passed on
                        // in both cases, and failure puts OtherStatus in Result.
                        if (Convert.ToInt32(sResult.Result) < 0)
                        {
                            result.Status = 999;
                            result.Result = sResult.OtherStatus;
                            result.Message = sResult.Message;
                        }
                        else
                        {
                            result.Result = Library.JsonHelper.ToJson(sResult.Data);
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Message = sResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetHandoveredBarcode")
                    {
                        string barcode = dicData["barcode"].ToString();
                        ServiceResultEntity sResult = Service.PMModuleLogic.PMModuleLogic.FinishedHandoverBarcode(barcode, sUserInfo, 1);
                        if (Convert.ToInt32(sResult.Result) < 0)
                        {
                            result.Status = 999;
                            result.Result = sResult.OtherStatus;
                            result.Message = sResult.Message;
                        }
                        else
                        {
                            result.Result = Library.JsonHelper.ToJson(sResult.Data);
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Message = sResult.Message;
                        }
                        return result;
                    }
                    else if (action == "SetFinishedLogo")
                    {
                        int logoid = Convert.ToInt32(dicData["logoid"]);
                        // barcodes is a comma-separated string. Example: "B1,B2" splits into "B1"
                        // and "B2". Entries are not trimmed, so "B1, B2" gives " B2" with a
                        // leading space.
                        string[] barcodes = dicData["barcodes"].ToString().Split(',');
                        int updatedRows = Service.PMModuleLogic.PMModuleLogicDAL.SetFinishedLogo(barcodes, logoid, sUserInfo);
                        // A negative row count is the only failure, and it carries no message.
                        // Zero updated rows still counts as success.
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
                    else if (action == "SetHandoveredOrder")
                    {
                        int orderID = Convert.ToInt32(dicData["orderID"]);
                        // Same split rule as SetFinishedLogo. The order ID is converted with
                        // Convert.ToInt32, so non-numeric text throws.
                        string[] barcodes = dicData["barcodes"].ToString().Split(',');
                        int updatedRows = Service.PMModuleLogic.PMModuleLogicDAL.SetHandoveredOrder(barcodes, orderID, sUserInfo);
                        // As with the logo update, only a negative count is treated as failure.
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

                #endregion
                #region 产品整修

                else if (module == "FinishedProductTamper")
                {
                    if (action == "GetDefectData")
                    {
                        string barcode = dicData["barcode"].ToString();
                        ServiceResultEntity sResult = Service.PDAModuleLogic.PDAModuleLogic.GetDefectData(barcode, sUserInfo);
                        if (sResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            // This lookup returns its data in Result, not in Data, and that object
                            // is what gets serialized.
                            result.Result = Library.JsonHelper.ToJson(sResult.Result);
                            result.Message = sResult.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = sResult.OtherStatus;
                            result.Message = sResult.Message;
                        }
                        return result;
                    }
                    else if (action == "SaveDefectData")
                    {
                        // The entity arrives as a nested JSON string under ProductionDataEntity. +
                        // "" turns a null value into an empty string before deserialization.
                        ProductionDataEntity productionDataEntity = Library.JsonHelper.FromJson<ProductionDataEntity>(dicData["ProductionDataEntity"] + "");
                        // Message is passed on on success as well as on failure.
                        ServiceResultEntity serviceResult = Service.PDAModuleLogic.PDAModuleLogic.SaveDefectData(productionDataEntity, sUserInfo);
                        if (serviceResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Message = serviceResult.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Message = serviceResult.Message;
                        }
                        return result;
                    }
                    else if (action == "GetDutyProcedureByBarCodeForTamper")
                    {
                        string barcode = dicData["barcode"] + "";
                        // int.Parse on the concatenated value throws FormatException when defectid
                        // is null or not numeric. The lookup receives only the caller's AccountID,
                        // not the whole user info.
                        int defectid = int.Parse(dicData["defectid"] + "");
                        ServiceResultEntity sResult = Service.PDAModuleLogic.PDAModuleLogic.GetDutyProcedureByBarCodeForTamper(barcode, defectid, sUserInfo.AccountID);
                        if (sResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(sResult.Data);
                            result.Message = sResult.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = sResult.OtherStatus;
                            result.Message = sResult.Message;
                        }
                        return result;
                    }
                }
                #endregion
                #region 水效统计
                else if (module == "WaterEffect")
                {
                    if (action == "GetGoodsByBarCode")
                    {
                        string barcode = dicData["barcode"].ToString();
                        // As with GetDefectData, the serialized payload is the service's Result
                        // object.
                        ServiceResultEntity sResult = Service.PDAModuleLogic.PDAModuleLogic.GetGoodsByBarCode(barcode, sUserInfo);
                        if (sResult.Status == Constant.ServiceResultStatus.Success)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                            result.Result = Library.JsonHelper.ToJson(sResult.Result);
                            result.Message = sResult.Message;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = sResult.OtherStatus;
                            result.Message = sResult.Message;
                        }
                        return result;
                    }
                }
                #endregion
                #region 马桶盖板码检测添加
                else if (module == "SeatCoverType")
                {
                    if (action == "SendGoodsCodeToPLC")
                    {
                        string barcode = dicData["barcode"].ToString();
                        // Zero is the only success.
                        int plcResult = Service.SmartDeviceService.PLCModuleLogic.SendGoodsCodeToPLCBySeatCover(barcode, sUserInfo);
                        if (plcResult == 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                            result.Result = plcResult;
                            // Nonzero codes map to messages: 1 and 2 mean an invalid barcode, 3
                            // means this product model has no seat-cover identification code set,
                            // 4 means the current user has no PLC parameters, 5 means the PLC
                            // parameters are incomplete, and any other code means a PLC
                            // communication error. The raw code goes back in Result.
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
                #endregion
                #region PDA客户端PLC读写服务
                else if (module == "PDA_FUN_PLC")
                {
                    if (action == "SendBarcodeToPLCServer")
                    {
                        string barcode = dicData["barcode"].ToString();
                        // Uses the same code table as SendGoodsCodeToPLC except for 3, which here
                        // reports a PLC communication error.
                        int plcResult = Service.SmartDeviceService.PLCModuleLogic.SendBarcodeToPLCServer(barcode, sUserInfo);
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
                #endregion
                #region 半检返修录入
                else if (module == "SemiRework")
                {
                    if (action == "CheckSemiReworkBarcode")
                    {
                        // This lookup receives the raw jsonData, not dicData. The service's Result
                        // is converted to int before serialization, a negative value marks
                        // failure, and the service message is returned either way.
                        var entity = Service.PMModuleService.PMModuleLogic.CheckSemiReworkBarcode(jsonData);
                        result.Result = Library.JsonHelper.ToJson(Convert.ToInt32(entity.Result));
                        if (Convert.ToInt32(entity.Result) < 0)
                        {
                            result.Status = 999;
                        }
                        else
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        result.Message = entity.Message;
                        return result;
                    }
                    else if (action == "GetSemiReworkProcedure")
                    {
                        // The DataSet is serialized and success is reported without checking the
                        // call's status.
                        var entity = Service.PMModuleService.PMModuleLogic.GetSemiReworkProcedure(jsonData, sUserInfo);
                        result.Result = Library.JsonHelper.ToJson(entity.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    else if (action == "GetSemiReworkPassProcedure")
                    {
                        // Like the previous lookup, this one reads the raw jsonData and reports
                        // success unconditionally.
                        var entity = Service.PMModuleService.PMModuleLogic.GetSemiReworkPassProcedure(jsonData);
                        result.Result = Library.JsonHelper.ToJson(entity.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    else if (action == "GetSemiReworkDefectStaffByProductionDataID")
                    {
                        // jsonData must be a bare integer such as "42". Convert.ToInt32 throws
                        // FormatException on any other text, and a null jsonData gives 0.
                        int productionDataID = Convert.ToInt32(jsonData);
                        var entity = Service.PMModuleService.PMModuleLogic.GetSemiReworkDefectStaffByProductionDataID(productionDataID);
                        result.Result = Library.JsonHelper.ToJson(entity.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    else if (action == "GetSemiReworkDefectStaffByUserID")
                    {
                        // Same bare-integer rule, here for a user ID.
                        int userID = Convert.ToInt32(jsonData);
                        var entity = Service.PMModuleService.PMModuleLogic.GetSemiReworkDefectStaffByUserID(userID);
                        result.Result = Library.JsonHelper.ToJson(entity.Data);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                    else if (action == "AddSemiRework")
                    {
                        // Add, edit and cancel deserialize a nested SemiReworkEntity JSON string.
                        // A Result greater than 0 is success, and 0 or a negative value is
                        // failure. Result and Message are returned in both cases.
                        SemiReworkEntity entity = Library.JsonHelper.FromJson<SemiReworkEntity>(dicData["SemiReworkEntity"] + "");
                        var resultReturn = Service.PMModuleService.PMModuleLogic.AddSemiRework(entity, sUserInfo);
                        result.Result = resultReturn.Result;
                        result.Message = resultReturn.Message;
                        if (Convert.ToInt32(resultReturn.Result) > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    else if (action == "EditSemiRework")
                    {
                        // Uses the same success rule as AddSemiRework.
                        SemiReworkEntity entity = Library.JsonHelper.FromJson<SemiReworkEntity>(dicData["SemiReworkEntity"] + "");
                        var resultReturn = Service.PMModuleService.PMModuleLogic.EditSemiRework(entity, sUserInfo);
                        result.Result = resultReturn.Result;
                        result.Message = resultReturn.Message;
                        if (Convert.ToInt32(resultReturn.Result) > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    else if (action == "CancelSemiRework")
                    {
                        // Uses the same success rule as AddSemiRework.
                        SemiReworkEntity entity = Library.JsonHelper.FromJson<SemiReworkEntity>(dicData["SemiReworkEntity"] + "");
                        var resultReturn = Service.PMModuleService.PMModuleLogic.CancelSemiRework(entity, sUserInfo);
                        result.Result = resultReturn.Result;
                        result.Message = resultReturn.Message;
                        if (Convert.ToInt32(resultReturn.Result) > 0)
                        {
                            result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        }
                        else
                        {
                            result.Status = 999;
                        }
                        return result;
                    }
                    else if (action == "GetSemiReworkByID")
                    {
                        // Builds the complete rework entity from three tables in a fixed order:
                        // header (0), defects (1) and responsible staff (2). Indexing Tables[1] or
                        // Tables[2] throws if the DataSet has fewer tables.
                        int semiReworkID = Convert.ToInt32(jsonData);
                        var entity = Service.PMModuleService.PMModuleLogic.GetSemiReworkByID(semiReworkID, sUserInfo.UserCode);
                        System.Data.DataTable dt = entity.Data.Tables[0];
                        System.Data.DataTable dtDetail = entity.Data.Tables[1];
                        System.Data.DataTable dtRps = entity.Data.Tables[2];
                        if (dt.Rows.Count == 0)
                        {
                            result.Status = 999;
                            result.Message = "半检返修信息不存在";
                            return result;
                        }
                        // The header fields come from the first row only, and the ID is taken from
                        // the request, not from the row.
                        SemiReworkEntity sre = new SemiReworkEntity();
                        sre.SemiReworkID = semiReworkID;
                        sre.BarCode = dt.Rows[0]["BarCode"] + "";
                        sre.ReworkProcedureID = Convert.ToInt32(dt.Rows[0]["ReworkProcedureID"]);
                        sre.Remarks = dt.Rows[0]["Remarks"] + "";
                        sre.SemiReworkDefects = new List<SemiReworkDefectEntity>();
                        foreach (System.Data.DataRow drDetail in dtDetail.Rows)
                        {
                            SemiReworkDefectEntity sda = new SemiReworkDefectEntity();
                            // The defect is added to the list before its fields are filled. The
                            // list holds the same reference, so it sees the filled values.
                            sre.SemiReworkDefects.Add(sda);
                            sda.SemiReworkDefectID = Convert.ToInt32(drDetail["SemiReworkDefectID"]);
                            sda.SemiReworkID = semiReworkID;
                            sda.DefectID = Convert.ToInt32(drDetail["DefectID"]);
                            sda.DefectCode = drDetail["DefectCode"] + "";
                            sda.DefectName = drDetail["DefectName"] + "";
                            sda.DefectPositionID = Convert.ToInt32(drDetail["DefectPositionID"]);
                            sda.DefectPositionCode = drDetail["DefectPositionCode"] + "";
                            sda.DefectPositionName = drDetail["DefectPositionName"] + "";
                            sda.ScrapResponFlag = drDetail["ScrapResponFlag"] + "";
                            // These two columns use Library.Utility.ToNullableInt32 and fill
                            // nullable properties. The remaining int columns use Convert.ToInt32,
                            // which throws InvalidCastException on DBNull.
                            sda.DefectProductionDataID = Library.Utility.ToNullableInt32(drDetail["DefectProductionDataID"]);
                            sda.DefectProcedureID = Library.Utility.ToNullableInt32(drDetail["DefectProcedureID"]);
                            sda.DefectProcedureCode = drDetail["DefectProcedureCode"] + "";
                            sda.DefectProcedureName = drDetail["DefectProcedureName"] + "";
                            sda.Remarks = drDetail["Remarks"] + "";
                            sda.DefectUserID = Convert.ToInt32(drDetail["DefectUserID"]);
                            sda.DefectUserCode = drDetail["DefectUserCode"] + "";
                            sda.DefectUserName = drDetail["DefectUserName"] + "";
                            sda.DefectResponsibles = new List<SemiReworkRPSEntity>();
                            // The list of responsible staff is created before the lookup, so a
                            // defect with no staff rows still serializes with an empty list.
                            sda.ValueFlag = Convert.ToInt32(drDetail["ValueFlag"]);
                            // Staff rows are matched to this defect with a DataTable.Select filter
                            // on SemiReworkDefectID. Example: defect 88 selects the rows where
                            // SemiReworkDefectID=88. With no match, continue moves on to the next
                            // defect.
                            var drRPs = dtRps.Select("SemiReworkDefectID=" + sda.SemiReworkDefectID);
                            if (drRPs.Length == 0)
                            {
                                continue;
                            }
                            else
                            {
                                foreach (System.Data.DataRow dr in drRPs)
                                {
                                    // Each staff row becomes one SemiReworkRPSEntity. All its int
                                    // columns go through Convert.ToInt32, so a DBNull in any of
                                    // them throws.
                                    SemiReworkRPSEntity srp = new SemiReworkRPSEntity();
                                    sda.DefectResponsibles.Add(srp);
                                    srp.SemiReworkDefectID = Convert.ToInt32(dr["SemiReworkDefectID"]);
                                    srp.StaffID = Convert.ToInt32(dr["StaffID"]);
                                    srp.StaffName = dr["StaffName"] + "";
                                    srp.StaffCode = dr["StaffCode"] + "";
                                    srp.SemiReworkID = Convert.ToInt32(dr["SemiReworkID"]);
                                    srp.UserID = Convert.ToInt32(dr["UserID"]);
                                    srp.UserCode = dr["UserCode"] + "";
                                    srp.UJobsID = Convert.ToInt32(dr["UJobsID"]);
                                    srp.SJobsID = Convert.ToInt32(dr["SJobsID"]);
                                }
                            }
                        }
                        // Message carries the serialized header table and Result carries the
                        // assembled entity, so clients of this action read two JSON payloads.
                        result.Message = Library.JsonHelper.ToJson(dt);
                        result.Result = Library.JsonHelper.ToJson(sre);
                        result.Status = (int)EnumResult.EnumResultType.SUCCESS;
                        return result;
                    }
                }
                #endregion
                // Common exit for unknown modules or actions and for branches that do not return
                // by themselves. Status is still 999 unless the branch set it.
                return result;
            }
            catch (Exception ex)
            {
                // Logs the method name, the serialized user info, the module, the action and the
                // raw payload together with the exception text. The client then receives the ERROR
                // status and the fixed exception message.
                Library.OutputLog.TraceLog(Library.LogPriority.ERROR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name + Environment.NewLine + Library.JsonHelper.ToJson(sUserInfo) + Environment.NewLine + " module:" + module + " action:" + action + " json:" + jsonData, ex.ToString(), Library.LocalPath.LogExePath);
                result.Status = (int)EnumResult.EnumResultType.ERROR;
                result.Message = Constant.PDA_RESULT_EXCEPTION;
                return result;
            }
        }
    }
}
