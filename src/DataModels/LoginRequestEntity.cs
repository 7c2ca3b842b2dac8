/*
 * Holds the account code, user code and password for signing in, plus the session key that later
 * calls carry.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 登录请求：登录时的参数，也是每次调用的消息头 LoginUserInfo
    /// </summary>
    public class LoginRequestEntity
    {
        public string AccountCode { get; set; }
        public string UserCode { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// 登录时得到的会话标识
        /// </summary>
        public string SessionKey { get; set; }
    }
}
