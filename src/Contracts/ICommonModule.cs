using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// CommonModuleService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ICommonModule
    {
        /// <summary>
        /// 根据系统参数类型获取系统参数
        /// </summary>
        [OperationContract]
        DataSet GetSysSettingBySettingType(string pSettingType);

        /// <summary>
        /// 获取当前账户日期
        /// </summary>
        [OperationContract]
        DateTime GetAccountDate();

        /// <summary>
        /// 获取ID与工号绑定数据
        /// </summary>
        [OperationContract]
        DataSet GetMSTPostInfo();

        /// <summary>
        /// 根据字典类型获取字典数据
        /// </summary>
        [OperationContract]
        DataTable GetDataDictionaryByType(string dicType);

        /// <summary>
        /// 根据模板名称获取模板内容
        /// </summary>
        [OperationContract]
        DataModels.TempletFileEntity GetTempletFileContentByUrl(string pFileName);

        /// <summary>
        /// 上传文件
        /// </summary>
        [OperationContract]
        string UpLoadFile(string module, DateTime dateTime, string fileType, byte[] fileByte);

        /// <summary>
        /// 下载文件
        /// </summary>
        [OperationContract]
        byte[] DownloadFile(string filePath);

        /// <summary>
        /// 请求数据
        /// </summary>
        [OperationContract]
        DataModels.ServiceResultEntity DoRequest(DataModels.ClientRequestEntity cre);
    }
}
