/*
 * Checks account code, user code and password against TP_MST_User and TP_MST_Account, then issues
 * and stores a session key for each user. Later calls are validated by comparing the client's key
 * with the stored one, so a new login elsewhere makes older keys fail. Login and logout write
 * TP_SYS_LoginLog in the same command as the session change. Separately, the class compares client
 * and server version strings and serves a cached zip of an upgrade directory under a lock.
 */
using System;
using System.Data;
using System.IO;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.DataAccess;
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.Service.LANVIVEXLogic
{
    /// <summary>
    /// 登录、会话与升级
    /// </summary>
    public class LANVIVEXLogic
    {
        /// <summary>
        /// Serializes building and reading of upgrade packages, so one call does not read a package
        /// another call is still writing.
        /// </summary>
        private static readonly object upgradeLock = new object();

        /// <summary>
        /// 按账套编码、用户编码和密码查找有效、未锁定且账套有效的用户，找不到时返回null
        /// </summary>
        private static DataRow FindUser(LoginRequestEntity request)
        {
            if (request == null)
                return null;
            DataTable user = DbHelper.GetDataSet(
                "select u.UserID, u.UserCode, u.SessionKey, a.AccountID, a.AccountCode from TP_MST_User u " +
                "join TP_MST_Account a on a.AccountID = u.AccountID where a.AccountCode = ? and u.UserCode = ? and u.Password = ? " +
                "and u.ValueFlag = 1 and u.IsLocked = 0 and a.ValueFlag = 1",
                request.AccountCode, request.UserCode, request.Password).Tables[0];
            // No match and more than one match both give null, so credentials matching two rows
            // cannot log in.
            return user.Rows.Count == 1 ? user.Rows[0] : null;
        }

        private static SUserInfo ToUserInfo(DataRow user)
        {
            // + "" turns DBNull into an empty string for the code fields. The IDs must be non-null
            // for Convert.ToInt32.
            return new SUserInfo
            {
                AccountID = Convert.ToInt32(user["AccountID"]),
                AccountCode = user["AccountCode"] + "",
                UserID = Convert.ToInt32(user["UserID"]),
                UserCode = user["UserCode"] + ""
            };
        }

        /// <summary>
        /// 验证用户并记录登录；newSession 时发新的会话标识，替换该用户原来的
        /// </summary>
        private static LoginResultEntity Login(LoginRequestEntity requestEntity, string loginType, bool newSession)
        {
            DataRow user = FindUser(requestEntity);
            if (user == null)
                throw new Exception("LoginInfoError");
            SUserInfo userInfo = ToUserInfo(user);
            // A new key is 32 hex digits without dashes. A refresh keeps the stored key; if none
            // is stored, it becomes an empty string and is written back as such.
            string sessionKey = newSession ? Guid.NewGuid().ToString("N") : user["SessionKey"] + "";
            // Parameter order: key and UserID for the update, then UserID, loginType and key for
            // the log row.
            DbHelper.ExecuteNonQuery("update TP_MST_User set SessionKey = ? where UserID = ?;" +
                "insert into TP_SYS_LoginLog (UserID, LoginType, SessionKey) values (?, ?, ?)",
                sessionKey, userInfo.UserID, userInfo.UserID, loginType, sessionKey);
            return new LoginResultEntity { CurrentUserEntity = userInfo, SessionKey = sessionKey };
        }

        /// <summary>
        /// 登录
        /// </summary>
        public static LoginResultEntity DoLogin(LoginRequestEntity requestEntity, string loginType)
        {
            // Replaces the stored key, so clients still holding the old key get "2" from
            // AuthenticateUser.
            return Login(requestEntity, loginType, true);
        }

        /// <summary>
        /// 重新取登录信息，会话不变
        /// </summary>
        public static LoginResultEntity DoLoginRefresh(LoginRequestEntity requestEntity, string loginType)
        {
            return Login(requestEntity, loginType, false);
        }

        /// <summary>
        /// 登出：清除该用户的会话
        /// </summary>
        public static bool Logout(int userID, string loginType, SUserInfo sUserInfo)
        {
            // The log insert selects from TP_MST_User, so nothing is logged when the user is not
            // in the caller's account. Returns true when the command reports any affected row.
            return DbHelper.ExecuteNonQuery("update TP_MST_User set SessionKey = null where UserID = ? and AccountID = ?;" +
                "insert into TP_SYS_LoginLog (UserID, LoginType) select UserID, ? from TP_MST_User where UserID = ? and AccountID = ?",
                userID, sUserInfo.AccountID, loginType, userID, sUserInfo.AccountID) > 0;
        }

        /// <summary>
        /// 验证每次调用的登录信息：1 登录信息错误，2 已在别处重新登录，3 许可证无效，0 通过
        /// </summary>
        public static string AuthenticateRepeatLogin(LoginRequestEntity loginInfo, out SUserInfo sUserInfo)
        {
            string result = AuthenticateUser(loginInfo, out sUserInfo);
            // The license is checked only after the user passes. On failure sUserInfo is cleared,
            // so a "3" result never carries a user.
            if (result == "0" && !LicenseServer.IsLicensed(loginInfo.AccountCode))
            {
                sUserInfo = null;
                return "3";
            }
            return result;
        }

        /// <summary>
        /// 验证账套、用户、密码与当前会话：1 登录信息错误，2 已在别处重新登录，0 通过（手持终端的检查）
        /// </summary>
        public static string AuthenticateUser(LoginRequestEntity loginInfo, out SUserInfo sUserInfo)
        {
            sUserInfo = null;
            DataRow user = FindUser(loginInfo);
            if (user == null)
                return "1";
            // A stored null becomes "", so after logout any non-empty client key gives "2". A null
            // client key never equals and also gives "2".
            if (!(user["SessionKey"] + "").Equals(loginInfo.SessionKey))
                return "2";
            sUserInfo = ToUserInfo(user);
            return "0";
        }

        /// <summary>
        /// 客户端版本与服务程序集版本不一致时需要升级
        /// </summary>
        public static NeedUpgradeResultEntity IsNeedUpgrade(string version, string dllVersion)
        {
            // Plain string inequality: any difference, such as "1.0" against "1.0.0", asks for an
            // upgrade, not only an older client.
            return new NeedUpgradeResultEntity { ServerVersion = dllVersion, UpgradeState = version != dllVersion, GradeInfo = "" };
        }

        /// <summary>
        /// 下载升级文件：把 [PathSetting] UpgradeDownLoadPath 下名为 flag 的目录打包一次，返回包的内容
        /// </summary>
        public static byte[] DownloadUpgradeFile(string flag)
        {
            // Path.GetFileName keeps only the last segment of flag, so "x/y" resolves to folder y
            // under the configured path.
            string directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + INIUtility.Instance().ReadIniData("PathSetting", "UpgradeDownLoadPath"), Path.GetFileName(flag));
            string zipFile = directory + ".up";
            lock (upgradeLock)
            {
                // The package is built only once. Later calls return the existing .up file even if
                // the directory changed since. Returns null when neither the package nor the
                // directory exists.
                if (!File.Exists(zipFile) && Directory.Exists(directory))
                    ZipFileClass.DirectoryToZip(directory, zipFile);
                return File.Exists(zipFile) ? File.ReadAllBytes(zipFile) : null;
            }
        }
    }
}
