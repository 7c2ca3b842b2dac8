/*
 * Serves the public client with three kinds of work. IsNeedUpgrade compares a client version
 * string with the version held in the INI file, DownloadUpgradeFile packs the configured upgrade
 * directory with ZipFileClass.DirectoryToZip and returns the package bytes, and three data methods
 * forward to PublicModuleLogic through ServiceInvoker.Invoke. Both upgrade methods catch any
 * exception, log it at FATAL priority and rethrow it, so callers still see the failure. The only
 * shared state is a static lock that serialises building and reading the upgrade package across
 * the per-call instances.
 */
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.Service.PublicModuleService;
using Brisalin.IBOSS.PRD.WCF.Contracts;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// 公共模块服务类
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed), System.ServiceModel.ServiceBehaviorAttribute(InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, ConfigurationName = "PublicModuleService", UseSynchronizationContext = false)]
    public class PublicModuleService : IPublicModule
    {
        /// <summary>
        /// This is static because each request gets its own service instance, so an instance field
        /// would give every call a separate lock and no exclusion.
        /// </summary>
        private static object _downloadUpgradeFileLock = new object();

        /// <summary>
        /// 是否需要升级
        /// </summary> 
        public NeedUpgradeResultEntity IsNeedUpgrade(string version)
        {
            try
            {
                // The server version is read from the INI file on every call rather than held in
                // this class.
                string serverVersion = INIUtility.Instance().ReadIniData("VersionSetting", "PublicClientVersion");
                NeedUpgradeResultEntity needUpgradeResultEntity = new NeedUpgradeResultEntity();
                needUpgradeResultEntity.ServerVersion = serverVersion;
                // These defaults mean no upgrade, and they stand whenever either version string
                // lacks exactly four dot-separated parts.
                needUpgradeResultEntity.UpgradeState = false;
                needUpgradeResultEntity.GradeInfo = "";

                string[] clientParts = version.Split('.');
                string[] serverParts = serverVersion.Split('.');
                if (clientParts != null && serverParts != null && clientParts.Length == 4 && serverParts.Length == 4)
                {
                    for (int i = 0; i < clientParts.Length; i++)
                    {
                        if (Convert.ToInt32(serverParts[i]) > Convert.ToInt32(clientParts[i]))
                        {
                            needUpgradeResultEntity.UpgradeState = true;
                            break;
                        }
                        else if (Convert.ToInt32(serverParts[i]) < Convert.ToInt32(clientParts[i]))
                        {
                            break;
                        }
                    }
                }

                return needUpgradeResultEntity;
            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.FATAL, this.ToString(), MethodBase.GetCurrentMethod().Name, ex.ToString(), LocalPath.LogExePath);
                throw ex;
            }
        }

        /// <summary>
        /// 下载升级文件
        /// </summary>
        public byte[] DownloadUpgradeFile()
        {
            try
            {
                string filePath = INIUtility.Instance().ReadIniData("PathSetting", "UpgradePublicDownLoadPath");
                // Plain string concatenation, so the INI value must be relative to the application
                // base directory and carry any separator it needs.
                string targetLocalPath = AppDomain.CurrentDomain.BaseDirectory + filePath;
                byte[] result = null;
                // The lock covers directory creation, packaging and reading together, so
                // concurrent requests don't both build the package or read it while it is being
                // written.
                lock (_downloadUpgradeFileLock)
                {
                    if (!Directory.Exists(targetLocalPath))
                    {
                        Directory.CreateDirectory(targetLocalPath);
                    }

                    string zipfile = targetLocalPath + "-UpgradePublic.up";
                    // The package is built only when absent, so later changes to the directory's
                    // contents are not repackaged until the file is removed.
                    if (!File.Exists(zipfile))
                    {
                        ZipFileClass.DirectoryToZip(targetLocalPath, zipfile);
                    }

                    // This is checked again because packaging may not have produced the file; in
                    // that case null is returned.
                    if (File.Exists(zipfile))
                    {
                        using (FileStream fs = new FileStream(zipfile, FileMode.Open, FileAccess.Read))
                        {
                            BinaryReader br = new BinaryReader(fs);
                            // The whole package is read into one array, sized by casting the
                            // stream length to int.
                            result = br.ReadBytes((int)fs.Length);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                OutputLog.TraceLog(LogPriority.FATAL, this.ToString(), MethodBase.GetCurrentMethod().Name, ex.ToString(), LocalPath.LogExePath);
                throw ex;
            }
        }

        /// <summary>
        /// 获取成品入库录入单初始化数据
        /// </summary>
        /// <param name="usercode">工号</param>
        /// <param name="date">日期</param>
        /// <returns>ServiceResultEntity</returns>
        public ServiceResultEntity GetFP00002Data(int accountID, string usercode, DateTime date)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // accountID is passed through alongside usercode and date, although the doc
                // comment above lists only the latter two.
                return PublicModuleLogic.GetFP00002Data(accountID, usercode, date);
            });
        }

        public ServiceResultEntity GetRptProcedureModule(int accountID)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                return PublicModuleLogic.GetRptProcedureModule(accountID);
            });
        }

        public ServiceResultEntity GetRptSourceProcedureModule(int accountid, int? RptProcedureID)
        {
            return ServiceInvoker.Invoke(this, () =>
            {
                // The nullable RptProcedureID is forwarded as is, so a null reaches
                // PublicModuleLogic unchanged.
                return PublicModuleLogic.GetRptSourceProcedureModule(accountid, RptProcedureID);
            });
        }
    }
}
