/*
 * Declares a WCF contract whose calls pass account and user identifiers as explicit arguments: an
 * upgrade check by version string, a download of the upgrade file, and lookups keyed by account.
 */
using System;
using System.ServiceModel;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// 公共模块（无需登录）
    /// </summary>
    [ServiceContract]
    public interface IPublicModule
    {
        [OperationContract]
        NeedUpgradeResultEntity IsNeedUpgrade(string version);

        /// <summary>
        /// The whole file comes back as one byte array in a single message, so its size is bounded
        /// by the binding's message size limits.
        /// </summary>
        [OperationContract]
        byte[] DownloadUpgradeFile();

        [OperationContract]
        ServiceResultEntity GetFP00002Data(int accountID, string usercode, DateTime date);

        [OperationContract]
        ServiceResultEntity GetRptProcedureModule(int accountID);

        [OperationContract]
        ServiceResultEntity GetRptSourceProcedureModule(int accountid, int? RptProcedureID);
    }
}
