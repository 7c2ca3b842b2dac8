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
        [OperationContract]
        bool GetServiceState();

        /// <summary>
        /// 进行登录.
        /// </summary>
        [OperationContract]
        DataModels.LoginResultEntity DoLogin(DataModels.LoginRequestEntity requestEntity);

        /// <summary>
        /// 进行登录.
        /// </summary>
        [OperationContract]
        DataModels.LoginResultEntity DoLoginRefresh(DataModels.LoginRequestEntity requestEntity);

        /// <summary>
        /// 登出.
        /// </summary>
        [OperationContract]
        void Logout(int userID);

        /// <summary>
        /// 根据程序集版本是否一致判断是否需要更新.
        /// </summary>
        [OperationContract]
        DataModels.NeedUpgradeResultEntity IsNeedUpgrade(string version);

        /// <summary>
        /// 下载更新文件.
        /// </summary>
        [OperationContract]
        byte[] DownloadUpgradeFile(string flag);
    }
}
