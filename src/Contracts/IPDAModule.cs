/*
 * Exposes handheld-terminal operations as a WCF REST service that answers in JSON. Every operation
 * takes accountCode, userCode, userPassword and sessionKey first, then its own values. All
 * operations except BindDefectImageGet return ActionResult; that one returns a Stream, which WCF
 * writes out raw, so its JSON ResponseFormat does not shape the bytes. Each UriTemplate
 * placeholder must name a parameter, or WCF fails when the service opens. With Bare body style, at
 * most one parameter may sit outside the template and come from the body. Several operations, such
 * as AddCancelLoadCar and GetMissedStaffByUserID, share a name and trailing parameters with
 * IPMModule operations.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels.PMModule;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// 手持终端服务（REST/JSON）：…Get 与 DoActionGet 为 GET（参数在查询串中），其余为 POST：简单参数与报废的两个实体（JSON）在查询串中，jsonData 或实体列表为 JSON 正文
    /// </summary>
    [ServiceContract]
    public interface IPDAModule
    {
        /// <summary>
        /// 获取单条出炉信息
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetProductionDataByIDGet(string accountCode, string userCode, string userPassword, string sessionKey, int productionDataID);

        /// <summary>
        /// With WebGet and no UriTemplate, WCF's default template is the method name followed by a
        /// query string holding every parameter by name. A call therefore passes all five values,
        /// for instance productionDataID=15, in the query string. A value such as 15a is not an
        /// integer, so it fails query-string conversion before the operation runs.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult DeleteProductionDataByIDGet(string accountCode, string userCode, string userPassword, string sessionKey,int productionDataID);

        /// <summary>
        /// 完成工序
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetCompleteProcedureIDGet(string accountCode, string userCode, string userPassword, string sessionKey, string barcode);

        /// <summary>
        /// 获取图片路径流
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        Stream BindDefectImageGet(string accountCode, string userCode, string userPassword, string sessionKey, string imagePath);

        /// <summary>
        /// 根据责任工序获取责任人
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetDutyStaffByUserJobsIDGet(string accountCode, string userCode, string userPassword, string sessionKey, int jobs, int userid);

        /// <summary>
        /// 报废工序验证
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult ScrapProductChackGet(string accountCode, string userCode, string userPassword, string sessionKey, string barCode);

        /// <summary>
        /// 在线生产和出炉信息
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetInProductionAndProductionDataGet(string accountCode, string userCode, string userPassword, string sessionKey, string barCode);

        /// <summary>
        /// 根据UserID获取人事信息
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult SearchHrStaffInfoGet(string accountCode, string userCode, string userPassword, string sessionKey, int userId);

        /// <summary>
        /// 提交报废产品
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AddScrapProductGet?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&SProductEntity={SProductEntity}&RProcedureEntity={RProcedureEntity}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult AddScrapProductGet(string accountCode, string userCode, string userPassword, string sessionKey, ScrapProductEntity SProductEntity, ResponProcedureEntity RProcedureEntity, ScrapResponsibleEntity[] SResponsibleList);

        /// <summary>
        /// 执行模具盘点
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult UpdateMouldCheckedGet(string accountCode, string userCode, string userPassword, string sessionKey, int CheckedID, string BarCode);

        /// <summary>
        /// 获取模具盘点信息
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetUpdateMouldCheckedInfoGet(string accountCode, string userCode, string userPassword, string sessionKey, int checkedID);

        /// <summary>
        /// This is the GET form of DoAction. Under the default WebGet template, module, action and
        /// jsonData all travel in the query string, so the JSON text must be URL-encoded and its
        /// size is bounded by the URL length. DoAction instead takes jsonData as the raw JSON body.
        /// Both return ActionResult, and the contract does not tie any module or action value to a
        /// particular handler.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ActionResult DoActionGet(string accountCode, string userCode, string userPassword, string sessionKey, string module, string action, string jsonData);

        /// <summary>
        /// 手持终端请求（POST）：按模块与动作处理 jsonData
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "DoAction?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&module={module}&action={action}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult DoAction(string accountCode, string userCode, string userPassword, string sessionKey, string module, string action, string jsonData);

        /// <summary>
        /// 取消装车
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AddCancelLoadCar?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&procedureID={procedureID}&barcode={barcode}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult AddCancelLoadCar(string accountCode, string userCode, string userPassword, string sessionKey, int procedureID, string barcode);

        /// <summary>
        /// 根据条码查询胶粘车间有无此条码
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetGroutingProducttByBarCode?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&barcode={barcode}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetGroutingProducttByBarCode(string accountCode, string userCode, string userPassword, string sessionKey, string barcode);

        /// <summary>
        /// 撤单查询单据
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetAllJobsByUserID?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&UserID={UserID}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetAllJobsByUserID(string accountCode, string userCode, string userPassword, string sessionKey, int UserID);

        /// <summary>
        /// 任职查询值勤人
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetDutyStaffByUserID?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&jobs={jobs}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetDutyStaffByUserID(string accountCode, string userCode, string userPassword, string sessionKey, int jobs);

        /// <summary>
        /// 查询任职应到勤人
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetMissedStaffByUserID?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&userid={userid}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetMissedStaffByUserID(string accountCode, string userCode, string userPassword, string sessionKey, int userid);

        /// <summary>
        /// 全部查询员工
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SearchUserData?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&IsWorker={IsWorker}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult SearchUserData(string accountCode, string userCode, string userPassword, string sessionKey, byte IsWorker);

        /// <summary>
        /// 根据字典值，和字典类型查询数据
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetDictionaryData?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&Pvalue={Pvalue}&dictionaryType={dictionaryType}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetDictionaryData(string accountCode, string userCode, string userPassword, string sessionKey, byte Pvalue, string dictionaryType);

        /// <summary>
        /// Only the four session values appear in the UriTemplate, so under Bare body style
        /// semiTestEntitys is read from the request body as a bare JSON array, not wrapped in an
        /// object named after the parameter. Adding a second parameter outside the template would
        /// make WCF reject the operation. IPMModule.AddSemiTest takes the same array type but
        /// returns a string rather than ActionResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "AddSemiTest?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult AddSemiTest(string accountCode, string userCode, string userPassword, string sessionKey, SemiTestEntity[] semiTestEntitys);

        /// <summary>
        /// Every parameter, valueFlag included, is bound from the query string, so the POST body
        /// carries nothing. valueFlag is converted to int before the call, so a value such as 1.5
        /// fails conversion and never reaches the operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "SerachGoods?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&valueFlag={valueFlag}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult SerachGoods(string accountCode, string userCode, string userPassword, string sessionKey,int valueFlag);

        /// <summary>
        /// 获取生产数据
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "GetProductionData?accountCode={accountCode}&userCode={userCode}&userPassword={userPassword}&sessionKey={sessionKey}&ProcedureID={ProcedureID}&BarCode={BarCode}", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        ActionResult GetProductionData(string accountCode, string userCode, string userPassword, string sessionKey, int ProcedureID, string BarCode);
    }
}
