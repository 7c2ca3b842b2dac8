using System;
using System.Data;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Contracts
{
    /// <summary>
    /// LANVIVEXService 的服务契约
    /// </summary>
    [ServiceContract]
    public interface ILANVIVEX
    {
        /// <summary>
        /// 获取IBOSS服务器状态.
        /// </summary>
        /// <returns></returns>
        [OperationContract]
        bool GetServiceState();

        /// <summary>
        /// 进行登录.
        /// </summary>
        /// <param name="requestEntity">登录请求.</param>
        /// <returns></returns>
        [OperationContract]
        DataModels.LoginResultEntity DoLogin(DataModels.LoginRequestEntity requestEntity);

        /// <summary>
        /// 进行登录.
        /// </summary>
        /// <param name="requestEntity">登录请求.</param>
        /// <returns></returns>
        [OperationContract]
        DataModels.LoginResultEntity DoLoginRefresh(DataModels.LoginRequestEntity requestEntity);

        /// <summary>
        /// 登出.
        /// </summary>
        /// <param name="userID">用户ID.</param>
        [OperationContract]
        void Logout(int userID);

        /// <summary>
        /// 根据程序集版本是否一致判断是否需要更新.
        /// </summary>
        /// <param name="version">程序集版本.</param>
        /// <returns>需要更新的时候返回更新文件 不需要更新的时候返回null.</returns>
        [OperationContract]
        DataModels.NeedUpgradeResultEntity IsNeedUpgrade(string version);

        /// <summary>
        /// 下载更新文件.
        /// </summary>
        /// <param name="flag">标识.</param>
        /// <returns>更新文件.</returns>
        [OperationContract]
        byte[] DownloadUpgradeFile(string flag);
    }
}
