/*
 * Checks a handheld terminal's account, user, password and session key through
 * LANVIVEXLogic.AuthenticateUser and turns its string code into an ActionResult. The user it finds
 * is kept in sUserInfo for the operation that made the call.
 */
using Brisalin.IBOSS.PRD.Service.DataModels;
using Brisalin.IBOSS.PRD.Service.LANVIVEXLogic;
using Brisalin.IBOSS.PRD.WCF.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public partial class PDAModuleService
    {
        /// <summary>
        /// 通过 DoPDACheck 的手持终端用户
        /// </summary>
        private SUserInfo sUserInfo;

        /// <summary>
        /// 手持终端的用户检查：账套、用户、密码与会话（DoLogin 所得的 SessionKey）。
        /// 通过时 Status 0 并记下 sUserInfo；否则 Status 1 登录信息错误、2 已在别处重新登录
        /// </summary>
        private ActionResult DoPDACheck(string accountCode, string userCode, string userPassword, string sessionKey)
        {
            // The out argument writes straight into the sUserInfo field, so every check replaces
            // the user that the previous check stored, whatever the result.
            string result = LANVIVEXLogic.AuthenticateUser(new LoginRequestEntity
            {
                AccountCode = accountCode, UserCode = userCode, Password = userPassword, SessionKey = sessionKey
            }, out sUserInfo);
            // Status is the parsed code itself, so a code such as "0" keeps its number with a null
            // Message; a result that is not an integer makes int.Parse throw.
            return new ActionResult { Status = int.Parse(result), Message = result == "1" ? "LoginInfoError" : result == "2" ? "RepeatLogin" : null };
        }
    }
}
