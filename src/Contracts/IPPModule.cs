/*
 * Declares a WCF contract for plans at three levels (year, month and day), each with the same set
 * of operations. Each level has an int-returning Ver and Copy pair, a search and a version search,
 * and insert, update and delete for the plan and for its goods. Seq stands apart as a call keyed
 * by name that returns an int. Every ServiceResultEntity operation takes one ClientRequestEntity,
 * so filters and row data travel inside that object rather than as typed parameters.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// PPModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IPPModule
    {
        /// <summary>
        /// Returns a bare int with no result wrapper, so any status has to be carried by the value
        /// itself or by a fault.
        /// </summary>
        [OperationContract]
        int Seq(string seqName);

        /// <summary>
        /// The = null default only helps callers compiled directly against this interface. WCF
        /// metadata carries no default values, so proxies generated from it must pass the argument
        /// explicitly.
        /// </summary>
        [OperationContract]
        ServiceResultEntity PlanTypeSearch(ClientRequestEntity cre = null);

        [OperationContract]
        ServiceResultEntity PlanGoodsSearch(ClientRequestEntity cre = null);

        /// <summary>
        /// Takes a plan type ID, while Copy below takes a plan ID, and both return an int without a
        /// ServiceResultEntity wrapper. The month and day groups repeat this pair with the same
        /// signatures.
        /// </summary>
        [OperationContract]
        int PlanYearVer(int planTypeId);

        [OperationContract]
        int PlanYearCopy(int planId);

        /// <summary>
        /// The fully qualified type names are the same types the using directive already brings in,
        /// and the longer form does not change the contract.
        /// </summary>
        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearVerSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        /// <summary>
        /// Insert, update and delete share the search signature, so what each one writes depends on
        /// the contents of the ClientRequestEntity, not on the shape of the method.
        /// </summary>
        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        /// <summary>
        /// The goods operations repeat the plan's search, insert, update and delete set for goods,
        /// again through a single ClientRequestEntity.
        /// </summary>
        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanYearGoodsDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        /// <summary>
        /// The month operations match the year group one for one. WCF keys each operation by its
        /// method name and a contract cannot hold two operations with the same name, so the Year,
        /// Month and Day prefixes are what keep these otherwise identical signatures apart.
        /// </summary>
        [OperationContract]
        int PlanMonthVer(int planTypeId);

        [OperationContract]
        int PlanMonthCopy(int planId);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthVerSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanMonthGoodsDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        /// <summary>
        /// The day operations form the third copy of the same set. A change to one group's
        /// signatures is not reflected in the other two, so all three have to be edited together to
        /// stay alike.
        /// </summary>
        [OperationContract]
        int PlanDayVer(int planTypeId);

        [OperationContract]
        int PlanDayCopy(int planId);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDaySearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayVerSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsSearch(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsInsert(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsUpdate(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);

        [OperationContract]
        Brisalin.IBOSS.PRD.WCF.DataModels.ServiceResultEntity PlanDayGoodsDelete(Brisalin.IBOSS.PRD.WCF.DataModels.ClientRequestEntity cre = null);
    }
}
