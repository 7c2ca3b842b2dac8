/*
 * Routes a generic client request to one of the Landetra data operations by matching its NameSpace
 * and Name strings. It converts Request, and for some cases a property, the first data table or
 * the caller's user ID, into the arguments that operation expects. Each matched call runs through
 * ServiceInvoker.Invoke, which raises the doing, done and exception events and wraps any failure
 * in a new exception. The service is per-call, so every request gets a fresh instance, and the
 * ServicesBase constructor authenticates the caller before DoRequest runs. The write operations
 * read UserID from the SUserInfo that constructor stored.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Data.SqlClient;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Service.SAPLandetraDataService;
namespace Brisalin.IBOSS.PRD.WCF.Services
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(ConfigurationName = "SAPDataService", InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SAPDataService : ServicesBase, ISAPData
    {
        public ServiceResultEntity DoRequest(ClientRequestEntity cre)
        {
            try
            {
                // Any other namespace, or any Name not matched below, falls through to the null
                // return at the end; all comparisons are exact and case-sensitive.
                if ("Landetra" == cre.NameSpace)
                {
                    if ("GetLastDateByCode" == cre.Name)
                    {
                        // Appending an empty string turns a null Request into an empty string and
                        // any other value into its ToString() text.
                        string dataCode = cre.Request + "";

                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.GetLastDateByCode(dataCode));

                    }
                    else if ("GetWorkData60" == cre.Name)
                    {
                        // The unboxing cast needs Request to hold a DateTime; anything else throws
                        // here, before Invoke, so no service events fire and the outer catch just
                        // rethrows.
                        DateTime date = (DateTime)cre.Request;
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.GetWorkData60(date));
                    }
                    else if ("SetWorkData60" == cre.Name)
                    {
                        DateTime date = (DateTime)cre.Request;
                        // cre.Data.Tables[0] and SUserInfo.UserID are read only when the lambda
                        // runs inside Invoke, so a missing table or absent user info fails through
                        // the invoker's exception path.
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.SetWorkData60(date, cre.Data.Tables[0], SUserInfo.UserID));
                    }
                    else if ("GetDataLog" == cre.Name)
                    {
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.GetDataLog(cre));
                    }
                    else if ("GetWorkDataByDataLog" == cre.Name)
                    {
                        // Convert.ToInt32 accepts numbers or numeric strings, e.g. the string "42"
                        // gives 42; a null Request gives 0.
                        int logid = Convert.ToInt32(cre.Request);
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.GetWorkDataByDataLog(logid));
                    }
                    else if ("GetWorkDataSPSumByDate" == cre.Name)
                    {
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.GetWorkDataSPSumByDate(cre));
                    }
                    else if ("GetFinishedProductByDataLog" == cre.Name)
                    {
                        int logid = Convert.ToInt32(cre.Request);
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.GetFinishedProductByDataLog(logid));
                    }
                    else if ("SetWorkData10_50" == cre.Name)
                    {
                        DateTime date = (DateTime)cre.Request;
                        // The data code comes from the Properties dictionary because Request
                        // already carries the date in this case.
                        string datacode = cre.Properties["datacode"] + "";
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.SetWorkData10_50(date, datacode, SUserInfo.UserID));
                    }
                    else if ("SetFP6001" == cre.Name)
                    {
                        DateTime date = (DateTime)cre.Request;
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.SetFP6001(date, SUserInfo.UserID));
                    }
                    else if ("SetFP6002" == cre.Name)
                    {
                        DateTime date = (DateTime)cre.Request;
                        return ServiceInvoker.Invoke<ServiceResultEntity>(this, () => SAPDataLogic.SetFP6002(date, SUserInfo.UserID));
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
