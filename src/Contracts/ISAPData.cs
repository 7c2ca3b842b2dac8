/*
 * Declares a WCF service contract with a single operation taking a ClientRequestEntity and
 * returning a ServiceResultEntity.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// SAPDataService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ISAPData
    {
        [OperationContract]
        ServiceResultEntity DoRequest(ClientRequestEntity cre);
    }
}
