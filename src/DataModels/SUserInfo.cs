/*
 * Caller identity passed into the service logic, which filters by AccountID and records UserID as
 * creator, approver or auditor.
 */
namespace Brisalin.IBOSS.PRD.Service.DataModels
{
    /// <summary>
    /// 当前用户信息（登录验证通过后得到）
    /// </summary>
    public class SUserInfo
    {
        public int AccountID { get; set; }
        public string AccountCode { get; set; }
        public int UserID { get; set; }
        public string UserCode { get; set; }
        /// <summary>
        /// 备注（登录时为服务器名）
        /// </summary>
        public string Remarks { get; set; }
    }
}
