/*
 * Serves handheld (PDA) requests about production output, defects, scrapping and staff. Each
 * operation except the image one first validates the caller with DoPDACheck. It then makes one
 * call into PDAModuleLogic or PMModuleLogic through ServiceInvoker and wraps the outcome in an
 * ActionResult whose Result is usually a JSON string. Status follows one scheme: SUCCESS after a
 * completed call, 999 with Constant.PDA_RESULT_UNKNOWN_ERR when an expected DataSet is null or has
 * no tables, and ERROR with Constant.PDA_RESULT_EXCEPTION after an exception logged through
 * OutputLog. The single-record lookup rebuilds a nested object tree from five related tables
 * before serializing it.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data;
using System.Reflection;
using System.ServiceModel.Activation;

using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.Service.PDAModuleLogic;
using Brisalin.IBOSS.PRD.Service.PMModuleLogic;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public partial class PDAModuleService : IPDAModule
    {
        /// <summary>
        /// 获取单条出炉信息
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="productionDataID">出炉信息ID</param>
        /// <returns></returns>
        public ActionResult GetProductionDataByIDGet(string accountCode, string userCode, string userPassword, string sessionKey, int productionDataID)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                // The check's ActionResult replaces the fresh one. A non-SUCCESS status goes back
                // to the caller unchanged. On success, the later assignments write onto the object
                // the check returned, so any field not set afterwards keeps the check's value.
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                // Once table 0 has rows, the code indexes five tables by position. Table 0 holds
                // production rows and table 1 holds defects keyed by BarCode. Tables 2, 3 and 4
                // hold responsible staff, images and missed-check staff, each keyed by
                // ProductionDefectID. If fewer tables come back, an index exception ends in the
                // catch branch with ERROR.
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate { return PDAModuleLogic.GetProductionDataByID(productionDataID); });
                // Outer container that is serialized as the Result. Its list is created only when
                // the first row is added, so an empty table 0 produces a container whose
                // PDAProductionData stays null.
                PDAProductionDataResult mpdr = new PDAProductionDataResult();
                if (ds != null && ds.Tables.Count > 0)
                {
                    // When table 0 has no rows, the loop is skipped and the method still reports
                    // SUCCESS with the empty container, not the 999 status.
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                        {
                            PDAProductionDataResult pdr = new PDAProductionDataResult();
                            pdr.BarCode = ds.Tables[0].Rows[i]["BarCode"].ToString();
                            // This empty-string test is the pattern for nullable columns.
                            // DBNull.Value.ToString() returns "", so a null GoodsID skips the
                            // conversion and the property keeps its default value.
                            if (ds.Tables[0].Rows[i]["GoodsID"].ToString() != "")
                            {
                                pdr.GoodsID = Convert.ToInt32(ds.Tables[0].Rows[i]["GoodsID"].ToString());
                            }
                            pdr.GoodsCode = ds.Tables[0].Rows[i]["GoodsCode"].ToString();
                            pdr.GoodsName = ds.Tables[0].Rows[i]["GoodsName"].ToString();
                            if (ds.Tables[0].Rows[i]["DefectFlagID"].ToString() != "")
                            {
                                pdr.DefectFlagID = Convert.ToInt32(ds.Tables[0].Rows[i]["DefectFlagID"].ToString());
                            }
                            if (ds.Tables[0].Rows[i]["ReworkProcedureID"].ToString() != "")
                            {
                                pdr.ReworkProcedureID = Convert.ToInt32(ds.Tables[0].Rows[i]["ReworkProcedureID"].ToString());
                            }
                            pdr.Remarks = ds.Tables[0].Rows[i]["Remarks"].ToString();
                            if (ds.Tables[0].Rows[i]["UserID"].ToString() != "")
                            {
                                pdr.UserID = Convert.ToInt32(ds.Tables[0].Rows[i]["UserID"].ToString());
                            }
                            if (ds.Tables[0].Rows[i]["GoodsLevelTypeID"].ToString() != "")
                            {
                                pdr.GoodsLevelTypeID = Convert.ToInt32(ds.Tables[0].Rows[i]["GoodsLevelTypeID"].ToString());
                            }
                            pdr.UserCode = ds.Tables[0].Rows[i]["UserCode"].ToString();
                            pdr.UserName = ds.Tables[0].Rows[i]["UserName"].ToString();
                            // These two flags are converted without the empty-string guard. A
                            // DBNull value makes Convert.ToInt32 throw, and the whole request then
                            // returns ERROR through the catch branch.
                            pdr.SpecialRepairflag = Convert.ToInt32(ds.Tables[0].Rows[i]["SpecialRepairflag"]);
                            pdr.IsReFire = Convert.ToInt32(ds.Tables[0].Rows[i]["IsReFire"]);
                            pdr.KilnCarCode = ds.Tables[0].Rows[i]["KilnCarCode"].ToString();
                            pdr.KilnCode = ds.Tables[0].Rows[i]["KilnCode"].ToString();
                            // The lowercase "logoid" still finds the column because
                            // DataColumnCollection lookups ignore case when the name is
                            // unambiguous. The same guard decides whether LogoCode and LogoName
                            // are copied, so a null LogoID leaves all three logo fields unset.
                            if (ds.Tables[0].Rows[i]["logoid"].ToString() != "")
                            {
                                pdr.LogoID = Convert.ToInt32(ds.Tables[0].Rows[i]["logoid"]);
                                pdr.LogoCode = ds.Tables[0].Rows[i]["LogoCode"].ToString();
                                pdr.LogoName = ds.Tables[0].Rows[i]["LogoName"].ToString();
                            }
                            // CreateTime is read as required. CheckTime is guarded below because
                            // it may be null for a record that has not been checked.
                            pdr.CreateTime = Convert.ToDateTime(ds.Tables[0].Rows[i]["CreateTime"]);
                            if (ds.Tables[0].Rows[i]["CheckTime"].ToString() != "")
                            {
                                pdr.CheckTime = Convert.ToDateTime(ds.Tables[0].Rows[i]["CheckTime"].ToString());
                            }
                            // The same DefaultView of table 1 is reused for every production row,
                            // and its RowFilter is overwritten each time. ToTable copies the
                            // filtered rows into a separate table, so the inner loop is not
                            // affected when the next iteration changes the filter. Example:
                            // BarCode A1 gives the filter BarCode='A1' and only that barcode's
                            // defect rows.
                            DataView dv = ds.Tables[1].DefaultView;
                            dv.RowFilter = "BarCode='" + ds.Tables[0].Rows[i]["BarCode"].ToString() + "'";
                            DataTable dtDefect = dv.ToTable();
                            for (int j = 0; j < dtDefect.Rows.Count; j++)
                            {
                                PDADefectResult pdef = new PDADefectResult();
                                pdef.SpecialDefect = dtDefect.Rows[j]["SpecialDefect"].ToString();
                                // The deduction is parsed from its string form. An empty value
                                // would throw a FormatException and end the request in the catch
                                // branch.
                                pdef.DefectDeductionNum = Convert.ToDecimal(dtDefect.Rows[j]["DefectDeductionNum"].ToString());
                                if (dtDefect.Rows[j]["ProductionDefectID"].ToString() != "")
                                {
                                    pdef.ProductionDefectID = Convert.ToInt32(dtDefect.Rows[j]["ProductionDefectID"].ToString());
                                }
                                pdef.BarCode = dtDefect.Rows[j]["BarCode"].ToString();
                                if (dtDefect.Rows[j]["DefectID"].ToString() != "")
                                {
                                    pdef.DefectID = Convert.ToInt32(dtDefect.Rows[j]["DefectID"].ToString());
                                }
                                pdef.DefectName = dtDefect.Rows[j]["DefectName"].ToString();
                                pdef.DefectCode = dtDefect.Rows[j]["DefectCode"].ToString();
                                if (dtDefect.Rows[j]["DefectPositionID"].ToString() != "")
                                {
                                    pdef.DefectPositionID = Convert.ToInt32(dtDefect.Rows[j]["DefectPositionID"].ToString());
                                }
                                pdef.DefectPositionName = dtDefect.Rows[j]["DefectPositionName"].ToString();
                                pdef.DefectPositionCode = dtDefect.Rows[j]["DefectPositionCode"].ToString();

                                if (dtDefect.Rows[j]["DefectProcedureID"].ToString() != "")
                                {
                                    pdef.DefectProcedureID = Convert.ToInt32(dtDefect.Rows[j]["DefectProcedureID"].ToString());
                                }
                                pdef.DefectProcedureName = dtDefect.Rows[j]["DefectProcedureName"].ToString();
                                pdef.DefectProcedureCode = dtDefect.Rows[j]["DefectProcedureCode"].ToString();

                                if (dtDefect.Rows[j]["DefectUserID"].ToString() != "")
                                {
                                    pdef.DefectUserID = Convert.ToInt32(dtDefect.Rows[j]["DefectUserID"].ToString());
                                }
                                pdef.DefectUserName = dtDefect.Rows[j]["DefectUserName"].ToString();
                                pdef.DefectUserCode = dtDefect.Rows[j]["DefectUserCode"].ToString();
                                if (dtDefect.Rows[j]["Jobs"].ToString() != "")
                                {
                                    pdef.Jobs = Convert.ToInt32(dtDefect.Rows[j]["Jobs"].ToString());
                                }

                                if (dtDefect.Rows[j]["MissedUserID"].ToString() != "")
                                {
                                    pdef.MissedUserID = Convert.ToInt32(dtDefect.Rows[j]["MissedUserID"].ToString());
                                }
                                pdef.MissedUserCode = dtDefect.Rows[j]["MissedUserCode"].ToString();
                                pdef.MissedUserName = dtDefect.Rows[j]["MissedUserName"].ToString();

                                pdef.JobsText = dtDefect.Rows[j]["JobsText"].ToString();
                                pdef.DefectRemarks = dtDefect.Rows[j]["DefectRemarks"].ToString();
                                if (dtDefect.Rows[j]["ProductionDataID"].ToString() != "")
                                {
                                    pdef.ProductionDataID = Convert.ToInt32(dtDefect.Rows[j]["ProductionDataID"].ToString());
                                }
                                if (dtDefect.Rows[j]["DefectProductionDataID"].ToString() != "")
                                {
                                    pdef.DefectProductionDataID = Convert.ToInt32(dtDefect.Rows[j]["DefectProductionDataID"].ToString());
                                }
                                if (dtDefect.Rows[j]["DefectFineID"].ToString() != "")
                                {
                                    pdef.DefectFineID = Convert.ToInt32(dtDefect.Rows[j]["DefectFineID"].ToString());
                                }
                                pdef.DefectFineValue = dtDefect.Rows[j]["DefectFineValue"].ToString();
                                // The defect's CheckTime is converted without a guard, unlike the
                                // production row's CheckTime.
                                pdef.CheckTime = Convert.ToDateTime(dtDefect.Rows[j]["CheckTime"]);
                                // DataTable.Select builds its expression from the raw
                                // ProductionDefectID. Example: a value of 15 gives
                                // "ProductionDefectID=15" and returns every matching
                                // responsible-staff row from table 2. An empty array means the
                                // defect keeps no responsible entries.
                                DataRow[] drdr = ds.Tables[2].Select("ProductionDefectID=" + dtDefect.Rows[j]["ProductionDefectID"]);
                                if (drdr.Length > 0)
                                {
                                    foreach (var dr in drdr)
                                    {
                                        PDADefectResponsibleResult pdr1 = new PDADefectResponsibleResult();
                                        if (dr["ProductionDefectID"].ToString() != "")
                                        {
                                            pdr1.ProductionDefectID = Convert.ToInt32(dr["ProductionDefectID"]);
                                        }
                                        if (dr["StaffID"].ToString() != "")
                                        {
                                            pdr1.StaffID = Convert.ToInt32(dr["StaffID"]);
                                        }
                                        pdr1.StaffCode = dr["StaffCode"].ToString();

                                        pdr1.StaffName = dr["StaffName"].ToString();
                                        if (dr["StaffStatus"].ToString() != "")
                                        {
                                            pdr1.StaffStatus = Convert.ToInt32(dr["StaffStatus"]);
                                        }

                                        if (dr["UJobsID"].ToString() != "")
                                        {
                                            pdr1.UJobsID = Convert.ToInt32(dr["UJobsID"]);
                                        }
                                        if (dr["SJobsID"].ToString() != "")
                                        {
                                            pdr1.SJobsID = Convert.ToInt32(dr["SJobsID"]);
                                        }
                                        // The code adds to PDADefectResponsibles without creating
                                        // it, so a new PDADefectResult must already hold that
                                        // list.
                                        pdef.PDADefectResponsibles.Add(pdr1);
                                    }
                                }
                                // Missed-check staff come from table 4, which has the same column
                                // shape as table 2, but they are copied into a separate result
                                // type and list.
                                DataRow[] drdr2 = ds.Tables[4].Select("ProductionDefectID=" + dtDefect.Rows[j]["ProductionDefectID"]);
                                if (drdr2.Length > 0)
                                {
                                    foreach (var dr in drdr2)
                                    {
                                        PDADefectMissedResponsibleResult pdr1 = new PDADefectMissedResponsibleResult();
                                        if (dr["ProductionDefectID"].ToString() != "")
                                        {
                                            pdr1.ProductionDefectID = Convert.ToInt32(dr["ProductionDefectID"]);
                                        }
                                        if (dr["StaffID"].ToString() != "")
                                        {
                                            pdr1.StaffID = Convert.ToInt32(dr["StaffID"]);
                                        }
                                        pdr1.StaffCode = dr["StaffCode"].ToString();

                                        pdr1.StaffName = dr["StaffName"].ToString();
                                        if (dr["StaffStatus"].ToString() != "")
                                        {
                                            pdr1.StaffStatus = Convert.ToInt32(dr["StaffStatus"]);
                                        }

                                        if (dr["UJobsID"].ToString() != "")
                                        {
                                            pdr1.UJobsID = Convert.ToInt32(dr["UJobsID"]);
                                        }
                                        if (dr["SJobsID"].ToString() != "")
                                        {
                                            pdr1.SJobsID = Convert.ToInt32(dr["SJobsID"]);
                                        }
                                        pdef.PDADefectMissedResponsibles.Add(pdr1);
                                    }
                                }
                                // Table 3 supplies image rows for the defect. Only the defect ID
                                // and the thumbnail and full image paths are carried over.
                                DataRow[] drpc = ds.Tables[3].Select("ProductionDefectID=" + dtDefect.Rows[j]["ProductionDefectID"]);
                                if (drpc.Length > 0)
                                {
                                    foreach (var dr in drpc)
                                    {
                                        PDADefectImageResult pdr1 = new PDADefectImageResult();
                                        if (dr["ProductionDefectID"].ToString() != "")
                                        {
                                            pdr1.ProductionDefectID = Convert.ToInt32(dr["ProductionDefectID"]);
                                        }
                                        pdr1.Thumbnailpath = dr["Thumbnailpath"].ToString();
                                        pdr1.Imagepath = dr["Imagepath"].ToString();
                                        pdef.PDADefectImageResults.Add(pdr1);
                                    }
                                }
                                // Each defect is attached to its production row only after its
                                // responsible, missed-responsible and image lists are filled.
                                pdr.PDADefects.Add(pdef);
                            }
                            // The list is created lazily on the first row. This is why an empty
                            // table 0 leaves it null in the serialized output.
                            if (mpdr.PDAProductionData == null)
                            {
                                mpdr.PDAProductionData = new List<PDAProductionDataResult>();
                            }
                            mpdr.PDAProductionData.Add(pdr);
                        }
                    }
                    // The whole container, including nested defects, staff and images, is
                    // serialized into one JSON string.
                    actionResult.Result = JsonHelper.ToJson(mpdr);
                    actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    // A null DataSet, or one with no tables, is reported with the numeric status
                    // 999 rather than the ERROR enum value, so clients can tell "no data structure
                    // returned" apart from an exception.
                    actionResult.Status = 999;
                    actionResult.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }
            }
            catch (Exception e)
            {
                // The exception text is logged under this instance's string form and the method
                // name taken by reflection. The caller receives only the generic exception
                // message.
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        public ActionResult DeleteProductionDataByIDGet(string accountCode, string userCode, string userPassword, string sessionKey,int productionDataID)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                // The deletion goes through PMModuleLogic, not PDAModuleLogic. The returned count
                // is serialized as is, so a count of 0 still yields SUCCESS, and the client must
                // read Result to see whether anything was deleted.
                int deletedRows = ServiceInvoker.Invoke<int>(this, delegate { return PMModuleLogic.DeleteProductionDataByID(productionDataID); });
                actionResult.Result = JsonHelper.ToJson(deletedRows);
                actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        /// <summary>
        /// 完成工序
        /// </summary>
        /// <param name="barcode">产品条码</param>
        /// <returns></returns>
        public ActionResult GetCompleteProcedureIDGet(string accountCode, string userCode, string userPassword, string sessionKey, string barcode)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                // The procedure ID found for the barcode is returned as a JSON number. Whatever
                // value the logic call produces, including 0, is reported with SUCCESS.
                int procedureID = ServiceInvoker.Invoke<int>(this, delegate { return PMModuleLogic.GetCompleteProcedureID(barcode); });
                actionResult.Result = JsonHelper.ToJson(procedureID);
                actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        /// <summary>
        /// 获取图片路径流
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="imagePath">图片路径</param>
        /// <returns></returns>
        public Stream BindDefectImageGet(string accountCode, string userCode, string userPassword, string sessionKey, string imagePath)
        {
            try
            {
                // This method returns a raw Stream instead of an ActionResult and does not call
                // DoPDACheck, so the credential parameters are not used here. An exception is
                // logged and the caller receives null, not an error status.
                return ServiceInvoker.Invoke<Stream>(this, delegate { return PDAModuleLogic.BindDefectImage(imagePath); });
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                return null;
            }
        }
        /// <summary>
        /// 根据责任工序获取责任人
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="jobs">责任工序ID</param>
        /// <param name="userid">用户ID</param>
        /// <returns></returns>
        public ActionResult GetDutyStaffByUserJobsIDGet(string accountCode, string userCode, string userPassword, string sessionKey, int jobs, int userid)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                // Passes the responsible-procedure ID, this class's sUserInfo member and the
                // requested user ID. Only the first table of the result is serialized.
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate { return PDAModuleLogic.GetDutyStaffByUserJobsID(jobs, sUserInfo, userid); });
                if (ds != null && ds.Tables.Count > 0)
                {
                    actionResult.Result = JsonHelper.ToJson(ds.Tables[0]);
                    actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    actionResult.Status = 999;
                    actionResult.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        /// <summary>
        /// 报废工序验证
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="barCode">产品条码</param>
        /// <returns></returns>
        public ActionResult ScrapProductChackGet(string accountCode, string userCode, string userPassword, string sessionKey, string barCode)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                // The logic call returns a colon-separated string. Example: "0:text" sets Result
                // to "0" and Message to "text". "a:b:c" keeps only "b" as the Message, and a
                // string without a colon leaves Message as set before. A null result throws on
                // Split and ends in the catch branch.
                string result = ServiceInvoker.Invoke<string>(this, delegate { return PDAModuleLogic.ScrapProductChack(barCode, sUserInfo); });
                string[] results = result.Split(':');
                actionResult.Result = results[0];
                if (results.Length > 1)
                {
                    actionResult.Message = results[1];
                }
                // SUCCESS here only means the check ran. The check's outcome itself is carried in
                // Result and Message.
                actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        /// <summary>
        /// 在线生产和出炉信息
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="barCode">条码</param>
        /// <returns></returns>
        public ActionResult GetInProductionAndProductionDataGet(string accountCode, string userCode, string userPassword, string sessionKey, string barCode)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate { return PDAModuleLogic.GetInProductionAndProductionData(barCode, sUserInfo); });
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Unlike the other lookups, this one serializes the whole DataSet, so every
                    // table returned for the barcode reaches the client.
                    actionResult.Result = JsonHelper.ToJson(ds);
                    actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    actionResult.Status = 999;
                    actionResult.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        /// <summary>
        /// 根据UserID获取人事信息
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="userId">用户ID</param>
        /// <returns></returns>
        public ActionResult SearchHrStaffInfoGet(string accountCode, string userCode, string userPassword, string sessionKey, int userId)
        {
            ActionResult actionResult = new ActionResult();
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate { return PDAModuleLogic.SearchHrStaffInfo(userId, sUserInfo); });
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Only table 0 of the staff lookup is serialized. Any further tables in the
                    // DataSet are dropped.
                    actionResult.Result = JsonHelper.ToJson(ds.Tables[0]);
                    actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    actionResult.Status = 999;
                    actionResult.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return actionResult;
        }
        /// <summary>
        /// 提交报废产品
        /// </summary>
        /// <param name="accountCode">账套编码</param>
        /// <param name="userCode">用户编码</param>
        /// <param name="userPassword">用户密码</param>
        /// <param name="sessionKey">SessionKey</param>
        /// <param name="SProductEntity">报废实体</param>
        /// <param name="RProcedureEntity">责任工序</param>
        /// <param name="SResponsibleList">报废责任人</param>
        /// <returns></returns>
        public ActionResult AddScrapProductGet(string accountCode, string userCode, string userPassword, string sessionKey, ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, ScrapResponsibleEntity[] SResponsibleList)
        {
            ActionResult actionResult = new ActionResult();
            // The responsible-staff list is checked before the try block and before DoPDACheck. A
            // null or empty list returns status 999 with the message meaning no responsible person
            // was selected, without validating the caller or touching the logic layer.
            if (SResponsibleList == null || SResponsibleList.Length == 0)
            {
                actionResult.Status = 999;
                actionResult.Message = "没有选择责任人";
                return actionResult;
            }
            try
            {
                actionResult = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (actionResult.Status != (int)EnumResult.EnumResultType.SUCCESS)
                {
                    return actionResult;
                }
                // The scrap entity, responsible procedure, responsible staff and this class's
                // sUserInfo member are handed over in one call. The integer it returns is
                // serialized as is, and no value of it changes the SUCCESS status.
                int result = ServiceInvoker.Invoke<int>(this, delegate { return PDAModuleLogic.AddScrapProduct(SProductEntity, RProcedureEntity, SResponsibleList, sUserInfo); });
                actionResult.Result = JsonHelper.ToJson(result);
                actionResult.Status = (int)EnumResult.EnumResultType.SUCCESS;
            }
            catch (Exception e)
            {
                OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, e.ToString(), LocalPath.LogExePath);
                actionResult.Status = (int)EnumResult.EnumResultType.ERROR;
                actionResult.Message = Constant.PDA_RESULT_EXCEPTION;
                // After a failure, the account code, user code and each input entity are logged as
                // JSON to help reproduce the call. This logging has its own try so that a
                // serialization error is only logged and never replaces the ERROR result already
                // prepared.
                try
                {
                    OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, "accountCode:" + accountCode + "#userCode:" + userCode, LocalPath.LogExePath);
                    string strSP = JsonHelper.ToJson(SProductEntity);
                    OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, "SProductEntity:" + strSP, LocalPath.LogExePath);
                    string strRP = JsonHelper.ToJson(RProcedureEntity);
                    OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, "RProcedureEntity:" + strRP, LocalPath.LogExePath);
                    string strSR = JsonHelper.ToJson(SResponsibleList);
                    OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, "SResponsibleList:" + strSR, LocalPath.LogExePath);
                }
                catch (Exception e1)
                {
                    OutputLog.TraceLog(LogPriority.ERROR, this.ToString(), MethodBase.GetCurrentMethod().Name, "参数输入异常：" + e1.Message, LocalPath.LogExePath);
                }
            }
            return actionResult;
        }
    }
}
