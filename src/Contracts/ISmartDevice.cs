/*
 * Declares a WCF contract for device clients with a string test call and two operations that
 * record a barcode for a procedure ID, passing account code, user code and password on every call.
 */
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// SmartDeviceService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ISmartDevice
    {
        [OperationContract]
        string Test(string message);

        /// <summary>
        /// A void operation is still request-reply unless marked IsOneWay, so the client waits for
        /// the reply and receives any fault.
        /// </summary>
        [OperationContract]
        void AddWorkPiece(string accountCode, string userCode, string userPassword, int procedureID, string barcode);

        /// <summary>
        /// 新增原材料（自定义扫描信息）
        /// </summary>
        [OperationContract]
        string AddWorkPieceByStatus(string accountCode, string userCode, string userPassword, int procedureID, string barcode, string remarks);
    }
}
