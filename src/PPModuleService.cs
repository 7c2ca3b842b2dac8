/*
 * Exposes the production-planning operations as a WCF service in which every method forwards its
 * arguments unchanged to the static PPModuleLogic method of the same name. The call is wrapped in
 * a lambda that is handed, together with this instance, to ServiceInvoker.Invoke, and the method
 * returns whatever Invoke returns. The operations form one group of plan type and goods searches,
 * then three parallel groups for yearly, monthly and daily plans, each with Ver, Copy, Search,
 * VerSearch, Insert, Update and Delete plus goods-level Search, Insert, Update and Delete.
 * InstanceContextMode.PerCall makes WCF build a fresh instance for every request, so nothing on
 * the instance carries over between calls. UseSynchronizationContext = false keeps calls off any
 * captured synchronization context, and ConfigurationName ties the class to the "PPModuleService"
 * entry in the service configuration.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.Service.PPModuleService;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// PP模块服务类
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, ConfigurationName = "PPModuleService", UseSynchronizationContext = false)]
    public class PPModuleService : ServicesBase, IPPModule
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PPModuleService()
        {
        }
        #endregion

        #region IPPModule 成员
        /// <summary>
        /// The lambda captures seqName, so PPModuleLogic.Seq receives exactly the string the client
        /// sent, and a null or empty name is forwarded rather than rejected here.
        /// </summary>
        public int Seq(string seqName)
        {
            // The body runs inside a lambda rather than directly so that ServiceInvoker.Invoke
            // controls how the call is executed. Passing this gives Invoke the calling service
            // instance, and the int Invoke returns becomes the method's result.
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.Seq(seqName);
            });
        }

        /// <summary>
        /// The cre = null default only matters to callers compiling against this class directly.
        /// Whatever request arrives, including null, is handed to PPModuleLogic.PlanTypeSearch
        /// without inspection, so any validation of the request must live in the logic layer.
        /// </summary>
        public ServiceResultEntity PlanTypeSearch(ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanTypeSearch(cre);
            });
        }

        /// <summary>
        /// Same pass-through as PlanTypeSearch, aimed at the goods search; the ServiceResultEntity
        /// built by PPModuleLogic comes back untouched.
        /// </summary>
        public ServiceResultEntity PlanGoodsSearch(ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanGoodsSearch(cre);
            });
        }

        /// <summary>
        /// Returns the int produced by PPModuleLogic.PlanYearVer for the given plan type id. No
        /// range check happens here, so zero or negative ids reach the logic layer as given.
        /// </summary>
        public int PlanYearVer(int planTypeId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearVer(planTypeId);
            });
        }

        /// <summary>
        /// Unlike PlanYearVer, this is keyed by a plan id rather than a plan type id; its int
        /// result comes straight from PPModuleLogic.PlanYearCopy.
        /// </summary>
        public int PlanYearCopy(int planId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearCopy(planId);
            });
        }

        /// <summary>
        /// From here on, the signatures spell out Brisalin.IBOSS.PRD.WCF.DataModels in full. That
        /// is the namespace imported by the using directive at the top, so these are the same
        /// request and result types that PlanTypeSearch uses.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearVerSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearVerSearch(cre);
            });
        }

        /// <summary>
        /// Insert, update and delete each receive only the whole client request entity. Which
        /// records they affect is decided inside PPModuleLogic from cre, since no separate id
        /// parameter exists at this level.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearInsert(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearUpdate(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearDelete(cre);
            });
        }

        /// <summary>
        /// The goods-level operations for yearly plans mirror the plan-level ones one for one, each
        /// forwarding cre to the logic method of the same name.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearGoodsSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearGoodsInsert(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearGoodsUpdate(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanYearGoodsDelete(cre);
            });
        }

        /// <summary>
        /// The monthly group repeats the yearly pattern exactly: Ver takes a plan type id, Copy
        /// takes a plan id, and both return the logic layer's int unchanged.
        /// </summary>
        public int PlanMonthVer(int planTypeId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthVer(planTypeId);
            });
        }

        public int PlanMonthCopy(int planId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthCopy(planId);
            });
        }

        /// <summary>
        /// Each service method implements an IPPModule member and calls the PPModuleLogic method of
        /// the same name. Renaming or re-typing one therefore means changing the contract and the
        /// logic method to match.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthVerSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthVerSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthInsert(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthUpdate(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthDelete(cre);
            });
        }

        /// <summary>
        /// Monthly goods operations follow the same one-to-one forwarding as the yearly goods
        /// block, with no extra checks on cre.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthGoodsSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthGoodsInsert(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthGoodsUpdate(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanMonthGoodsDelete(cre);
            });
        }

        /// <summary>
        /// The daily group is the third copy of the same pattern. Supporting another plan period
        /// would mean another full block of forwards plus the contract members they implement.
        /// </summary>
        public int PlanDayVer(int planTypeId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayVer(planTypeId);
            });
        }

        public int PlanDayCopy(int planId)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayCopy(planId);
            });
        }

        /// <summary>
        /// A daily search with a null cre reaches PPModuleLogic.PlanDaySearch as null; how an empty
        /// request is treated is decided there.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDaySearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDaySearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayVerSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayVerSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayInsert(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayUpdate(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayDelete(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayGoodsSearch(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayGoodsInsert(cre);
            });
        }

        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayGoodsUpdate(cre);
            });
        }

        /// <summary>
        /// Like every method in the class, this adds no logic of its own. Its behaviour on empty,
        /// invalid or failing requests is entirely that of PPModuleLogic and ServiceInvoker.Invoke.
        /// </summary>
        public Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PPModuleLogic.PlanDayGoodsDelete(cre);
            });
        }
        #endregion
    }
}
