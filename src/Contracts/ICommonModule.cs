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
        /// <param name="pSettingType">系统参数类型</param>
        /// <returns>系统参数</returns>
        [OperationContract]
        DataSet GetSysSettingBySettingType(string pSettingType);

        /// <summary>
        /// 获取当前账户日期
        /// </summary>
        /// <returns>当前账户日期</returns>
        [OperationContract]
        DateTime GetAccountDate();

        /// <summary>
        /// 获取ID与工号绑定数据
        /// </summary>
        /// <returns>ID与工号绑定数据</returns>
        [OperationContract]
        DataSet GetMSTPostInfo();

        /// <summary>
        /// 根据字典类型获取字典数据
        /// </summary>
        /// <param name="dicType">字典类型</param>
        /// <returns>字典数据</returns>
        [OperationContract]
        DataTable GetDataDictionaryByType(string dicType);

        /// <summary>
        /// 根据模板名称获取模板内容
        /// </summary>
        /// <param name="pFileName">模板文件名称</param>
        /// <returns>模板内容实体类</returns>
        [OperationContract]
        DataModels.TempletFileEntity GetTempletFileContentByUrl(string pFileName);

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="module">模块</param>
        /// <param name="dateTime">文件创建时间</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileByte">文件流</param>
        /// <returns>返回文件路径</returns>
        [OperationContract]
        string UpLoadFile(string module, DateTime dateTime, string fileType, byte[] fileByte);

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>文件流</returns>
        [OperationContract]
        byte[] DownloadFile(string filePath);

        /// <summary>
        /// 请求数据
        /// </summary>
        /// <param name="cre">客户端请求实体类</param>
        /// <returns>服务端请求实体类</returns>
        [OperationContract]
        DataModels.ServiceResultEntity DoRequest(DataModels.ClientRequestEntity cre);
    }
}
