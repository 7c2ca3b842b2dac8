/*
 * Static helpers for shared services: file storage under folders named in Setting.ini, the
 * database's current date, and account-scoped lookups of staff posts, system settings and
 * dictionary entries. Folder builds each file path from the application base directory plus an INI
 * value, so DownloadFile expects exactly the relative path that UpLoadFile returned. Queries go
 * through DbHelper with ? placeholders bound in the order the arguments are given.
 */
using System;
using System.Data;
using System.IO;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.CommonModuleLogic
{
    /// <summary>
    /// 公共模块：系统参数、字典、模板与文件
    /// </summary>
    public static class CommonModuleLogic
    {
        /// <summary>
        /// Setting.ini [PathSetting] 中指定的、程序目录下的文件夹
        /// </summary>
        private static string Folder(string setting)
        {
            // Joined by plain string concatenation, not Path.Combine, so the INI value is appended
            // directly after BaseDirectory.
            return AppDomain.CurrentDomain.BaseDirectory + INIUtility.Instance().ReadIniData("PathSetting", setting);
        }

        /// <summary>
        /// 下载文件：filePath 为 UpLoadFile 返回的路径
        /// </summary>
        public static byte[] DownloadFile(string filePath)
        {
            // filePath has the form module\yyyyMMdd\name.ext and is resolved under the upload
            // folder; a missing file makes File.ReadAllBytes throw.
            return File.ReadAllBytes(Path.Combine(Folder("UpLoadFilePath"), filePath));
        }

        /// <summary>
        /// 当前账户日期：数据库服务器的日期
        /// </summary>
        public static DateTime GetAccountDate(SUserInfo sUserInfo)
        {
            // The date comes from the database's curdate(), not the service host's clock;
            // sUserInfo plays no part in the query.
            return Convert.ToDateTime(DbHelper.ExecuteScalar("select curdate()"));
        }

        /// <summary>
        /// ID与工号绑定数据：账套中在职员工的ID、工号及其岗位
        /// </summary>
        public static DataSet GetMSTPostInfo(SUserInfo sUserInfo)
        {
            // The left join keeps staff with no post, whose PostCode and PostName come back null;
            // only rows with ValueFlag = 1 are returned.
            return DbHelper.GetDataSet("select s.StaffID, s.StaffCode, s.StaffName, s.PostID, p.PostCode, p.PostName from TP_HR_Staff s " +
                "left join TP_MST_Post p on p.PostID = s.PostID where s.AccountID = ? and s.ValueFlag = 1 order by s.StaffCode", sUserInfo.AccountID);
        }

        /// <summary>
        /// 账套中某类型的系统参数
        /// </summary>
        public static DataSet GetSysSettingBySettingType(string pSettingType, SUserInfo sUserInfo)
        {
            return DbHelper.GetDataSet("select SettingCode, SettingName, SettingValue from TP_MST_SystemSetting " +
                "where AccountID = ? and SettingType = ? order by SettingCode", sUserInfo.AccountID, pSettingType);
        }

        /// <summary>
        /// 模板文件夹（[PathSetting] TempletFilePath）中的模板，不存在时为null
        /// </summary>
        public static TempletFileEntity GetTempletFileContentByUrl(string pFileName)
        {
            // Returns null instead of throwing when the template is absent, so callers must check
            // the result.
            string path = Path.Combine(Folder("TempletFilePath"), pFileName);
            return File.Exists(path) ? new TempletFileEntity { FileName = pFileName, FileContent = File.ReadAllBytes(path) } : null;
        }

        /// <summary>
        /// 上传文件：存到 [PathSetting] UpLoadFilePath 下的 模块/日期 文件夹，返回相对该文件夹的路径
        /// </summary>
        public static string UpLoadFile(string module, DateTime dateTime, string fileType, byte[] fileByte)
        {
            // A fresh GUID in N format names the file, so repeated uploads on one day get distinct
            // names; fileType goes after a dot, so "pdf" gives name.pdf while ".pdf" would give
            // name..pdf.
            string path = Path.Combine(module, dateTime.ToString("yyyyMMdd"), Guid.NewGuid().ToString("N") + "." + fileType);
            string fullPath = Path.Combine(Folder("UpLoadFilePath"), path);
            // Creates the module and date folders when they are missing; folders that already
            // exist are left as they are.
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            File.WriteAllBytes(fullPath, fileByte);
            // Returns the relative path, which DownloadFile later resolves against the same upload
            // folder.
            return path;
        }

        /// <summary>
        /// 账套中某类型的字典数据：valueFlag 为 0、1 时按有效性（默认 1），大于 1 时全部
        /// </summary>
        public static DataTable GetDataDictionaryByType(SUserInfo sUserInfo, string dicType, int valueFlag = 1)
        {
            // valueFlag is bound twice: above 1 the first test passes and every entry of the type
            // returns; otherwise ValueFlag must equal it, so 0 gives only the invalid entries.
            // Only the first table is returned.
            return DbHelper.GetDataSet("select DictionaryID, DictionaryValue, DisplayNo from TP_MST_DataDictionary " +
                "where AccountID = ? and DictionaryType = ? and (? > 1 or ValueFlag = ?) order by DisplayNo, DictionaryID", sUserInfo.AccountID, dicType, valueFlag, valueFlag).Tables[0];
        }
    }
}
