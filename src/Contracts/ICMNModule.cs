/*
 * Declares a WCF service contract with one operation, Test, which takes nothing and returns a
 * string.
 */
using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// CMNModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ICMNModule
    {
        [OperationContract]
        string Test();
    }
}
