/*
 * Authenticates the caller when a WCF service instance is built. It reads the operation name from
 * the incoming Action header and lets a fixed set of login, upgrade and state operations through
 * without checks. For any other operation it reads a LoginUserInfo header, validates it and stores
 * the resulting user permissions in SUserInfo. Derived services read SUserInfo in their
 * operations, and it stays null whenever there is no operation context or the operation is exempt.
 */
using System;
using System.ServiceModel;
using Brisalin.IBOSS.PRD.WCF.DataModels;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public class ServicesBase
    {
        #region 构造函数
        public ServicesBase()
        {
            // Outside a WCF operation, for example when the class is constructed directly, there
            // is no context, so no check is made.
            OperationContext context = OperationContext.Current;
            if (context == null)
                return;

            string action = context.IncomingMessageHeaders.Action;
            if (action == null)
                throw new Exception("Action is null");

            // Keeps the text after the last slash, e.g. "ISAPData/DoRequest" becomes "DoRequest";
            // with no slash, LastIndexOf gives -1 and the whole action is kept.
            action = action.Substring(action.LastIndexOf("/") + 1);
            if ("DoLogin".Equals(action)
               ||
               "IsNeedUpgrade".Equals(action)
               || "GetUpgradeInfo".Equals(action)
               || "DownloadUpgradeFile".Equals(action)
               || "LoadUpgradeInfo".Equals(action)
               || "DownloadSetUpFile".Equals(action)
               || "GetServiceState".Equals(action)
               )
                return;

            try
            {
                LoginRequestEntity loginInfo = GetHeaderValue<LoginRequestEntity>("LoginUserInfo");

                SUserInfo sui; //用户权限信息
                string authResult = LANVIVEXLogic.AuthenticateRepeatLogin(loginInfo, out sui);
                // Result codes "1", "2" and "3" become exceptions whose messages
                // ServiceInvoker.HandleException singles out; any other result accepts the user.
                if ("1".Equals(authResult))
                    throw new Exception("LoginInfoError");
                if ("2".Equals(authResult))
                    throw new Exception("RepeatLogin");
                if ("3".Equals(authResult))
                    throw new Exception("LicInfoError");

                this.SUserInfo = sui;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 获取Header中的属性
        private T GetHeaderValue<T>(string name)
        {
            // When the header is missing this returns default(T), which is null for a class, and
            // that null is passed on to the authentication call.
            int i = OperationContext.Current.IncomingMessageHeaders.FindHeader(name, "http://www.pelvinor.com");
            if (i > -1)
                return OperationContext.Current.IncomingMessageHeaders.GetHeader<T>(i);
            return default(T);
        }
        #endregion

        #region 属性
        public SUserInfo SUserInfo
        {
            get;
            private set;
        }
        #endregion
    }
}
