/*
 * Exposes PDA service operations that cancel a load-car record, save semi-finished product tests,
 * and look up barcodes, jobs, staff, users, dictionary entries, goods and production data. Every
 * operation runs in the same order: DoPDACheck checks the account, user, password and session key,
 * and any non-success result goes back to the caller unchanged. Only after that does the operation
 * run its logic call through ServiceInvoker.Invoke, and all of them except the barcode lookup pass
 * the shared sUserInfo member. Queries serialize a returned table to JSON in ActionResult.Result,
 * and the two write operations serialize the returned string. Any exception is logged under the
 * calling method's name and reported as ERROR with a generic message constant.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.Basics.BaseResources;
using Brisalin.IBOSS.PRD.Service.PDAModuleLogic;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Constant = Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;
using Brisalin.IBOSS.PRD.Service.PMModuleLogic;
using System.Data.SqlClient;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public partial class PDAModuleService : IPDAModule
    {

        #region 取消装车
        /// <summary>
        /// 取消装车
        /// </summary>
        /// <param name="procedureID"></param>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public ActionResult AddCancelLoadCar(string accountCode, string userCode, string userPassword, string sessionKey, int procedureID, string barcode)
        {
            // Created before the try block so the catch has an object to fill if DoPDACheck itself
            // throws. On the normal path this object is replaced by the result the check returns.
            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);

                // The check result becomes the response object, so a failed check returns its own
                // status and message without reaching the data layer. sUserInfo is only read after
                // this point.
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;
                // Cancelling goes through PMModuleLogicDAL rather than PDAModuleLogic, with the
                // procedure ID, the barcode and sUserInfo. The string it returns is the only
                // payload the client gets.
                string AddCancelLoadCarInfo = ServiceInvoker.Invoke<string>(this, delegate ()
                {
                    return PMModuleLogicDAL.AddCancelLoadCar(procedureID, barcode, sUserInfo);
                });
                // A null return is turned into an empty string, so the serializer always receives
                // a string and never null.
                if (AddCancelLoadCarInfo == null) AddCancelLoadCarInfo = "";
                ar.Result = JsonHelper.ToJson(AddCancelLoadCarInfo);
                // SUCCESS is set whenever the call returns without throwing, whatever the string
                // contains. The text is left for the client to interpret.
                ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
            }
            catch (Exception ex)
            {
                // The logged method name comes from reflection, so this entry names
                // AddCancelLoadCar. The client gets only the generic exception constant, never the
                // exception text.
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;
        }

        #endregion


        /// <summary>
        /// 根据条码查询胶粘车间有无此条码
        /// </summary>
        /// <param name="barcode"></param>
        /// <returns></returns>
        public ActionResult GetGroutingProducttByBarCode(string accountCode, string userCode, string userPassword, string sessionKey, string barcode)
        {
            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);

                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;

                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate ()
                {
                    // This lookup takes only the barcode. It is the one operation here that does
                    // not pass sUserInfo to the logic layer.
                    return PDAModuleLogic.GetGroutingProducttByBarCode(barcode);
                });
                // A null DataSet and a DataSet with no tables both go to the 999 branch. A first
                // table with zero rows still passes this test and returns SUCCESS with that table
                // serialized.
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Only the first table is serialized; any further tables in the DataSet are
                    // dropped.
                    ar.Result = JsonHelper.ToJson(ds.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    // 999 is a bare number, not an EnumResultType member. Clients must compare
                    // against that literal to tell a missing result apart from ERROR.
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;
        }



        #region 撤单查询单据
        /// <summary>
        /// 撤单查询单据
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public ActionResult GetAllJobsByUserID(string accountCode, string userCode, string userPassword, string sessionKey, int UserID)
        {

            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;

                //返回结果
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate ()
                {
                    // The UserID sent by the PDA and the sUserInfo set up for this service are
                    // both handed to the logic layer. UserID is not compared against the checked
                    // user here.
                    return PDAModuleLogic.GetAllJobsByUserID(UserID, sUserInfo);
                });
                // Same rule as the other DataSet queries: null or tableless gives 999, while an
                // empty first table is still SUCCESS.
                if (ds != null && ds.Tables.Count > 0)
                {
                    ar.Result = JsonHelper.ToJson(ds.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;

        }

        #endregion

        #region 任职查询值勤人
        /// <summary>
        /// 任职查询值勤人
        /// </summary>
        /// <param name="jobs"></param>
        /// <returns></returns>
        public ActionResult GetDutyStaffByUserID(string accountCode, string userCode, string userPassword, string sessionKey, int jobs)
        {

            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;

                //返回结果
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate ()
                {
                    // The integer jobs value is passed straight through with sUserInfo. No range
                    // or existence check is made here.
                    return PDAModuleLogic.GetDutyStaffByUserID(jobs,sUserInfo);
                });
                // An empty first table serializes as a successful empty result. Only a null or
                // tableless DataSet produces the 999 status.
                if (ds != null && ds.Tables.Count > 0)
                {
                    ar.Result = JsonHelper.ToJson(ds.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;

        }

        #endregion

        #region 查询应到勤人
        /// <summary>
        /// 查询任职应到勤人
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public ActionResult GetMissedStaffByUserID(string accountCode, string userCode, string userPassword, string sessionKey, int userid)
        {

            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;

                //返回结果
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate ()
                {
                    // The userid argument goes to the logic layer unchanged, alongside sUserInfo.
                    return PDAModuleLogic.GetMissedStaffByUserID(userid, sUserInfo);
                });
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Only the first table of the DataSet is returned to the PDA.
                    ar.Result = JsonHelper.ToJson(ds.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;

        }

        #endregion

        #region 全部查询员工
        /// <summary>
        /// 全部查询员工
        /// </summary>
        /// <param name="IsWorker"></param>
        /// <returns></returns>
        public ActionResult SearchUserData(string accountCode, string userCode, string userPassword, string sessionKey, byte IsWorker)
        {

            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;
                // Only IsWorker comes from the caller. Every other property of the request entity
                // keeps whatever the SUserEntity constructor gives it.
                SUserEntity requestEntity = new SUserEntity();
                requestEntity.IsWorker = IsWorker;
                //返回结果
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate ()
                {
                    // The entity is captured by the delegate, so it must be fully set before
                    // Invoke runs the call.
                    return PDAModuleLogic.SearchUserData(requestEntity, sUserInfo);
                });
                // A null or tableless DataSet gives 999 with the unknown-error message. Any table,
                // even an empty one, gives SUCCESS.
                if (ds != null && ds.Tables.Count > 0)
                {
                    ar.Result = JsonHelper.ToJson(ds.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;

        }

        #endregion

        #region 根据字典值，和字典类型查询数据
        /// <summary>
        /// 根据字典值，和字典类型查询数据
        /// </summary>
        /// <param name="Pvalue"></param>
        /// <param name="dictionaryType"></param>
        /// <returns></returns>
        public ActionResult GetDictionaryData(string accountCode, string userCode, string userPassword, string sessionKey, byte Pvalue, string dictionaryType)
        {

            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;

                //返回结果
                DataSet ds = ServiceInvoker.Invoke<DataSet>(this, delegate ()
                {
                    // Pvalue is a byte, so the PDA can only send values from 0 to 255. A value
                    // outside that range fails when the request is read, before this method runs.
                    return PDAModuleLogic.GetDictionaryData(Pvalue, dictionaryType, sUserInfo);
                });
                if (ds != null && ds.Tables.Count > 0)
                {
                    // The first table of the dictionary query becomes the JSON result.
                    ar.Result = JsonHelper.ToJson(ds.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;

        }

        #endregion

        #region 半成品检测
        /// <summary>
        /// Saves a batch of semi-finished product test entries in one call and returns the logic
        /// layer's message string to the PDA.
        /// </summary>
        public ActionResult AddSemiTest( string accountCode, string userCode, string userPassword, string sessionKey, SemiTestEntity[] semiTestEntitys)
        {
            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;
                // The whole array goes to PMModuleLogicDAL in a single call. A null or empty array
                // is passed through without any check here.
                string AddSemiTestOutInfo = ServiceInvoker.Invoke<string>(this, delegate()
                {
                    return PMModuleLogicDAL.AddSemiTest(semiTestEntitys, sUserInfo);
                });
                // As with cancelling, a null message becomes an empty string before serialization.
                if (AddSemiTestOutInfo == null) AddSemiTestOutInfo = "";
                ar.Result = JsonHelper.ToJson(AddSemiTestOutInfo);
                // SUCCESS only means the call did not throw. Whether each entry was accepted can
                // only be read from the returned string.
                ar.Status = (int)EnumResult.EnumResultType.SUCCESS;

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;
        }
        #endregion

        #region 获产品类型
        /// <summary>
        /// Looks up goods filtered by a caller-supplied flag and returns the first result table.
        /// </summary>
        public ActionResult SerachGoods(string accountCode, string userCode, string userPassword, string sessionKey,int valueFlag)
        {
            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;
                // Only ValueFlag is set from the request. The other GoodsEntity properties keep
                // their defaults.
                var goodsEntity = new GoodsEntity(){
                    ValueFlag = valueFlag
                };

                DataSet dsSerachGoods = ServiceInvoker.Invoke<DataSet>(this, delegate()
                {
                    // The argument order here is user info first, then the entity, which is the
                    // reverse of the other logic calls in this class.
                    return PDAModuleLogic.SerachGoods(sUserInfo, goodsEntity);
                });
                // The same null or tableless test as the other DataSet queries decides between
                // SUCCESS and 999.
                if (dsSerachGoods != null && dsSerachGoods.Tables.Count > 0)
                {
                    ar.Result = JsonHelper.ToJson(dsSerachGoods.Tables[0]);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    ar.Message = Constant.PDA_RESULT_UNKNOWN_ERR;
                }

            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            return ar;
        }
        #endregion

        #region 获取生产数据
        /// <summary>
        /// 获取生产数据
        /// </summary>
        /// <param name="accountCode"></param>
        /// <param name="userCode"></param>
        /// <param name="userPassword"></param>
        /// <param name="sessionKey"></param>
        /// <param name="ProcedureID"></param>
        /// <param name="BarCode"></param>
        /// <returns></returns>
        public ActionResult GetProductionData(string accountCode, string userCode, string userPassword, string sessionKey, int ProcedureID, string BarCode)
        {
            ActionResult ar = new ActionResult();
            try
            {
                ar = DoPDACheck(accountCode, userCode, userPassword, sessionKey);
                if (ar.Status != (int)EnumResult.EnumResultType.SUCCESS) return ar;

                // ProcedureID and BarCode are wrapped into a search entity, so the logic layer
                // receives both as one request.
                SearchProductionDataEntity searchEntity = new SearchProductionDataEntity()
                {
                    ProcedureID = ProcedureID,
                    BarCode = BarCode
                };
                //返回结果
                DataTable dtGetProductionData = ServiceInvoker.Invoke<DataTable>(this, delegate ()
                {
                    // This logic call returns a DataTable directly rather than a DataSet, so no
                    // table index is needed.
                    return PDAModuleLogic.GetProductionData(searchEntity, sUserInfo);
                });
                // Unlike the DataSet queries, this test checks rows. For example, a barcode that
                // yields zero rows for the given procedure gets 999 with PDA_RESULT_ALLOW_ERR
                // instead of an empty SUCCESS.
                if (dtGetProductionData != null && dtGetProductionData.Rows.Count > 0)
                {
                    // The whole table is serialized, so every row the logic layer returned reaches
                    // the PDA.
                    ar.Result = JsonHelper.ToJson(dtGetProductionData);
                    ar.Status = (int)EnumResult.EnumResultType.SUCCESS;
                }
                else
                {
                    ar.Status = 999;
                    // This is the only operation that reports the ALLOW_ERR message. The other
                    // queries use the unknown-error constant for their 999 case.
                    ar.Message = Constant.PDA_RESULT_ALLOW_ERR;
                }

            }
            catch (Exception ex)
            {
                // Exceptions from the check, the logic call or serialization all end up here and
                // are logged under GetProductionData.
                OutputLog.TraceLog(LogPriority.ERR, this.ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                           ex.ToString(), LocalPath.LogExePath);
                ar.Status = (int)EnumResult.EnumResultType.ERROR;
                ar.Message = Constant.PDA_RESULT_EXCEPTION;
            }
            // The caller always gets an ActionResult back. Failures are reported through Status
            // and Message, never by rethrowing.
            return ar;
        }
        #endregion

    }
}
