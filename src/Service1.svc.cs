/*
 * Exposes four WCF service classes whose operations mostly wrap a logic-layer call in a lambda and
 * pass it, with the service instance, to ServiceInvoker.Invoke, so the work itself happens in the
 * logic and data classes. All four are per-call, so each request gets a fresh instance, and no
 * instance field is shared between requests. CommonModuleService.DoRequest dispatches on the
 * request's NameSpace and then its Name to SystemModuleLogic, SystemModuleDAL or HRModuleDAL. An
 * unmatched pair yields null. LANVIVEXService covers the server check, login, logout and client
 * upgrades, and operations that act for a signed-in user pass the SUserInfo inherited from
 * ServicesBase.
 */
using System;
using System.Data;
using System.Reflection;
using System.Diagnostics;
using Brisalin.IBOSS.PRD.Service.CommonModuleLogic;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.Service.SystemModuleLogic;
using Brisalin.IBOSS.PRD.Service.ReportModuleLogic;
using Brisalin.IBOSS.PRD.Service.HRModuleLogic;
using Brisalin.IBOSS.PRD.Basics.Library;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    /// <summary>
    /// Allowed lets the service run with or without ASP.NET compatibility mode. PerCall creates a
    /// new instance for every call, so Multiple concurrency never has two calls sharing one
    /// instance. Turning off the synchronization context keeps operations from being marshaled onto
    /// a captured context.
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceBehavior(ConfigurationName = "CMNModuleService", InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class CMNModuleService : ServicesBase, Contracts.ICMNModule
    {
        /// <summary>
        /// Adds nothing beyond the ServicesBase constructor.
        /// </summary>
        public CMNModuleService()
            : base()
        {
        }
        #region 测试
        public string Test()
        {
            // Always returns null and does no work.
            return null;
        }
        #endregion

    }

    /// <summary>
    /// 公共模块服务
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceBehavior(ConfigurationName = "CommonModuleService", InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class CommonModuleService : ServicesBase, Contracts.ICommonModule
    {
        public CommonModuleService()
            : base()
        {
        }

        /// <summary>
        /// 根据系统参数类型获取系统参数
        /// </summary>
        /// <param name="pSettingType">系统参数类型</param>
        /// <returns>系统参数</returns>
        public DataSet GetSysSettingBySettingType(string pSettingType)
        {
            // Passes the setting type first and the caller's SUserInfo second, so the returned
            // DataSet comes from the logic layer for that user.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.GetSysSettingBySettingType(pSettingType, SUserInfo));
        }

        /// <summary>
        /// 获取当前账户日期
        /// </summary>
        /// <returns>当前账户日期</returns>
        public DateTime GetAccountDate()
        {
            // The account date comes entirely from the logic layer for the current SUserInfo, not
            // from the server clock here.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.GetAccountDate(SUserInfo));
        }

        /// <summary>
        /// 获取ID与工号绑定数据
        /// </summary>
        /// <returns>ID与工号绑定数据</returns>
        public DataSet GetMSTPostInfo()
        {
            // Only SUserInfo is forwarded, so the result depends on the caller's identity alone.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.GetMSTPostInfo(SUserInfo));
        }

        /// <summary>
        /// 根据字典类型获取字典数据
        /// </summary>
        /// <param name="dicType">字典类型</param>
        /// <returns>字典数据</returns>
        public DataTable GetDataDictionaryByType(string dicType)
        {
            // The argument order is reversed compared with GetSysSettingBySettingType: SUserInfo
            // comes first and the dictionary type second.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.GetDataDictionaryByType(SUserInfo, dicType));
        }

        /// <summary>
        /// 根据模板名称获取模板内容
        /// </summary>
        /// <param name="pFileName">模板文件名称</param>
        /// <returns>模板内容实体类</returns>
        public DataModels.TempletFileEntity GetTempletFileContentByUrl(string pFileName)
        {
            // No SUserInfo is passed, so the template lookup depends only on the given file name.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.GetTempletFileContentByUrl(pFileName));
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="module">模块</param>
        /// <param name="dateTime">文件创建时间</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="fileByte">文件流</param>
        /// <returns>返回文件路径</returns>
        public string UpLoadFile(string module, DateTime dateTime, string fileType, byte[] fileByte)
        {
            // The module, creation time, type and raw bytes are forwarded unchanged. The returned
            // path is whatever the logic layer produces, and no user info is attached.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.UpLoadFile(module, dateTime, fileType, fileByte));
        }
        
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>文件流</returns>
        public byte[] DownloadFile(string filePath)
        {
            // The path string goes straight to the logic layer, and the bytes it returns are sent
            // back as the response.
            return ServiceInvoker.Invoke(this, () => CommonModuleLogic.DownloadFile(filePath));
        }

        #region 系统模块
        /// <summary>
        /// 请求数据
        /// </summary>
        /// <param name="cre">客户端请求实体类</param>
        /// <returns>服务端请求实体类</returns>
        public DataModels.ServiceResultEntity DoRequest(DataModels.ClientRequestEntity cre)
        {
            // Left unassigned here. Every branch below assigns it, so the compiler's
            // definite-assignment check guarantees a value at the single return.
            DataModels.ServiceResultEntity result;
            // A null cre makes the first NameSpace read throw. That exception, like any from an
            // Invoke call, leaves through the catch below.
            try
            {
                // 系统模块
                if ("MST0412" == cre.NameSpace)
                {
                    // Matching uses C# string equality, which is ordinal and case-sensitive. For
                    // example, "getBarcodePrinter" misses every branch and ends with a null
                    // result.
                    if (cre.Name == "GetBarcodePrinter")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetBarcodePrinter(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetAllBarcodePrinter")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllBarcodePrinter(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetBarcodePrinter")
                    {
                        // The client-facing name "SetBarcodePrinter" maps to SaveBarcodePrinter,
                        // so the request name and the logic method name differ.
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveBarcodePrinter(cre, SUserInfo));
                    }
                    else
                    {
                        // An unknown Name inside a known namespace returns null, just like an
                        // unknown namespace. The caller cannot tell the two cases apart.
                        result = null;
                    }
                }
                else if ("MST0413" == cre.NameSpace)
                {
                    if (cre.Name == "GetPLC")
                    {
                        // Each printer and PLC read or save gets the whole request entity, so the
                        // logic method reads its own parameters out of cre.
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetPLC(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetAllPLC")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllPLC(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetPLC")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SavePLC(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                else if ("MST0414" == cre.NameSpace)
                {
                    // Both the "Mould" and "Mold" spellings are accepted for each supplier
                    // operation, and each pair routes to the same method.
                    if (cre.Name == "GetMouldMaterialSuppliers" || cre.Name == "GetMoldMaterialSuppliers")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMouldMaterialSuppliers(cre, SUserInfo));
                    }
                    else if (cre.Name == "GetAllMouldMaterialSuppliers" || cre.Name == "GetAllMoldMaterialSuppliers")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetAllMouldMaterialSuppliers(cre, SUserInfo));
                    }
                    else if (cre.Name == "SaveMouldMaterialSuppliers" || cre.Name == "SaveMoldMaterialSuppliers")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SaveMouldMaterialSuppliers(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                else if ("MST05" == cre.NameSpace)
                {
                    if (cre.Name == "SetGoodsToProcedure")
                    {
                        // This branch calls SystemModuleDAL directly rather than a
                        // SystemModuleLogic method.
                        result = ServiceInvoker.Invoke(this, () => SystemModuleDAL.SetGoodsToProcedure(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                else if ("MST040101" == cre.NameSpace)
                {
                    if (cre.Name == "GetData")
                    {
                        // The generic names "GetData" and "SetData" only mean something inside the
                        // MST040101 namespace. The same Name under another namespace gets no
                        // match.
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetMST040101(cre, SUserInfo));
                    }
                    else if (cre.Name == "SetData")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.SetMST040101(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                else if ("SYS02" == cre.NameSpace)
                {
                    if (cre.Name == "GetSYS0211")
                    {
                        // SYS02 supports only GetSYS0211. Any other Name under it returns null.
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetSYS0211(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                else if ("HR001" == cre.NameSpace)
                {
                    if (cre.Name == "StaffTurnover")
                    {
                        // Both HR operations route to HRModuleDAL, one for the turnover query and
                        // one for the import.
                        result = ServiceInvoker.Invoke(this, () => HRModuleDAL.StaffTurnover(cre, SUserInfo));
                    }
                    else if (cre.Name == "ImportStaffTurnover")
                    {
                        result = ServiceInvoker.Invoke(this, () => HRModuleDAL.ImportStaffTurnover(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                //F_Goods 商品信息
                else if (cre.NameSpace == "F_Goods")
                {
                    // Each F_ namespace below exposes exactly one read operation, and each has its
                    // own else branch that returns null.
                    if (cre.Name == "GetGoods")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoods(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                //F_GoodsType 商品资料种类
                else if (cre.NameSpace == "F_GoodsType")
                {
                    if (cre.Name == "GetGoodsType")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGoodsType(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                //F_Organization 网点部门资料
                else if (cre.NameSpace == "F_Organization")
                {
                    if (cre.Name == "GetOrganization")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetOrganization(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                //F_User 用户资料
                else if (cre.NameSpace == "F_User")
                {
                    if (cre.Name == "GetUser")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetUser(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                //F_GMouldType 模具种类
                else if (cre.NameSpace == "F_GMouldType")
                {
                    if (cre.Name == "GetGMouldType")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGMouldType(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                //F_GroutingLine 灌胶机台资料
                else if (cre.NameSpace == "F_GroutingLine")
                {
                    if (cre.Name == "GetGroutingLine")
                    {
                        result = ServiceInvoker.Invoke(this, () => SystemModuleLogic.GetGroutingLine(cre, SUserInfo));
                    }
                    else
                    {
                        result = null;
                    }
                }
                else
                {
                    // A namespace outside the list is not treated as an error; the caller simply
                    // receives null.
                    result = null;
                }
            }
            catch (Exception ex)
            {
                // Every exception raised in the dispatch or inside an Invoke call is thrown again
                // from here to the WCF caller.
                throw ex;
            }
            // This is the single exit for every branch, so result is always either a logic-layer
            // value or null.
            return result;
        }
        #endregion
    }

    /// <summary>
    /// 登录
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
    [System.ServiceModel.ServiceBehavior(ConfigurationName = "LANVIVEXService", InstanceContextMode = System.ServiceModel.InstanceContextMode.PerCall, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class LANVIVEXService : ServicesBase, Contracts.ILANVIVEX
    {
        /// <summary>
        /// Adds nothing beyond the ServicesBase constructor.
        /// </summary>
        public LANVIVEXService()
            : base()
        {
        }
        /// <summary>
        /// 获取IBOSS服务器状态.
        /// </summary>
        /// <returns></returns>
        public bool GetServiceState()
        {
            // Returns a constant and checks nothing, so a successful call only shows that the
            // service answered.
            return true;
        }

        /// <summary>
        /// 进行登录.
        /// </summary>
        /// <param name="requestEntity">登录请求.</param>
        /// <returns></returns>
        public DataModels.LoginResultEntity DoLogin(DataModels.LoginRequestEntity requestEntity)
        {
            // Passes the request with the literal "0" and no SUserInfo, so any user-scoped
            // handling happens inside LANVIVEXLogic.DoLogin.
            DataModels.LoginResultEntity result =
                ServiceInvoker.Invoke(this, () => LANVIVEXLogic.DoLogin(requestEntity, "0"));
            // Replaces whatever Remarks the logic layer set on the current user with the
            // ServerName value from the WCFSetting section of the INI file. This line requires
            // both result and its CurrentUserEntity to be non-null.
            result.CurrentUserEntity.Remarks = INIUtility.Instance().ReadIniData("WCFSetting", "ServerName");
            return result;
        }

        /// <summary>
        /// 进行登录.
        /// </summary>
        /// <param name="requestEntity">登录请求.</param>
        /// <returns></returns>
        public DataModels.LoginResultEntity DoLoginRefresh(DataModels.LoginRequestEntity requestEntity)
        {
            // Differs from DoLogin: it passes "3" instead of "0" and does not stamp the server
            // name into Remarks.
            return ServiceInvoker.Invoke(this, () => LANVIVEXLogic.DoLoginRefresh(requestEntity, "3"));
        }

        /// <summary>
        /// 登出.
        /// </summary>
        /// <param name="userID">用户ID.</param>
        public void Logout(int userID)
        {
            // Forwards the user ID, the literal "1" and the caller's SUserInfo. Nothing is
            // returned to the client.
            ServiceInvoker.Invoke(this, () => LANVIVEXLogic.Logout(userID, "1", SUserInfo));
        }

        /// <summary>
        /// 根据程序集版本是否一致判断是否需要更新.
        /// </summary>
        /// <param name="version">程序集版本.</param>
        /// <returns>需要更新的时候返回更新文件 不需要更新的时候返回null.</returns>
        public DataModels.NeedUpgradeResultEntity IsNeedUpgrade(string version)
        {
            // 获得正在执行的程序集的全路径信息
            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // 获得Dll版本
            string dllVersion = myFileVersionInfo.FileVersion;

            // The server version is read on every call from the executing assembly's file. It is
            // the Win32 FileVersion string, which can differ from the assembly version. The
            // client's string and this value are handed unchanged to LANVIVEXLogic.IsNeedUpgrade,
            // which decides whether an upgrade is needed.
            return ServiceInvoker.Invoke(this, () => LANVIVEXLogic.IsNeedUpgrade(version, dllVersion));
        }

        /// <summary>
        /// 下载更新文件.
        /// </summary>
        /// <param name="flag">标识.</param>
        /// <returns>更新文件.</returns>
        public byte[] DownloadUpgradeFile(string flag)
        {
            // The flag is forwarded unchanged, and the returned bytes are sent back as they are.
            return ServiceInvoker.Invoke(this, () => LANVIVEXLogic.DownloadUpgradeFile(flag));
        }
    }
}
