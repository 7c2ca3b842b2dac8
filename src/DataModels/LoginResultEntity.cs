/*
 * Returns the signed-in user's info together with the session key issued at login.
 */
using Brisalin.IBOSS.PRD.Service.DataModels;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 登录结果
    /// </summary>
    public class LoginResultEntity
    {
        public SUserInfo CurrentUserEntity { get; set; }
        public string SessionKey { get; set; }
    }
}
