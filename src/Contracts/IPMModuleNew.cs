/*
 * Defines a WCF service contract whose operations all return a ServiceResultEntity. Get operations
 * take a filter entity, an ID or string keys, and the Set operations send a DataSet or plain
 * strings. HandleRequest is a single generic entry that takes a ClientRequestEntity instead of
 * typed parameters.
 */
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// PMModuleServiceNew 的服务契约
    /// </summary>
    [ServiceContract]
    public interface IPMModuleNew
    {
        [OperationContract]
        ServiceResultEntity GetFPM0101IData();

        [OperationContract]
        ServiceResultEntity GetFPM0101SData(FPM0101_SE se);

        [OperationContract]
        ServiceResultEntity GetFPM0101NSData(string ids);

        /// <summary>
        /// Both arguments may be null: DateTime? lets a caller leave out the date, and groutingIDs
        /// arrives as one string rather than a list.
        /// </summary>
        [OperationContract]
        ServiceResultEntity GetFPM0102_GroutingLine(DateTime? groutingDate, string groutingIDs);

        [OperationContract]
        ServiceResultEntity GetFPM0102IData(int groutingDailyID);

        [OperationContract]
        ServiceResultEntity GetFPM0104SData(FPM0104_SE se);

        /// <summary>
        /// The DataSet travels as XML together with its schema, so client and service have to agree
        /// on its table and column names.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SetFPM0102Data(DateTime? groutingDate, DataSet groutingInfo);

        [OperationContract]
        ServiceResultEntity GetFPM0105SData(FPM0104_SE se);

        [OperationContract]
        ServiceResultEntity GetFPM0103Data(int groutingDailyID);

        [OperationContract]
        ServiceResultEntity SetFPM0103Data(DataSet groutingInfo);

        [OperationContract]
        ServiceResultEntity GetFPM0202SData(FPM0202_SE se);

        [OperationContract]
        ServiceResultEntity GetFPM0203NSData(string barcode);

        [OperationContract]
        ServiceResultEntity GetFPM0203SData(FPM0203_SE se);

        /// <summary>
        /// Parameters are matched by name in the message body. Renaming any of these five strings
        /// changes the wire contract, even though C# callers that pass them by position still
        /// compile.
        /// </summary>
        [OperationContract]
        ServiceResultEntity SetFPM0201Data(string barcode,string newBarcode,string remarks,string groutingUserCode,string goodsCode);

        /// <summary>
        /// 生产管理模块的请求对外处理入口
        /// </summary>
        [OperationContract]
        ServiceResultEntity HandleRequest(ClientRequestEntity cre);
    }
}
