/*
 * Holds fixed message strings and two status enums.
 */
namespace Brisalin.IBOSS.PRD.Basics.BaseResources
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Constant
    {
        public const string PDA_RESULT_EXCEPTION = "系统异常，请联系管理员";

        public const string PDA_RESULT_UNKNOWN_ERR = "未知错误";

        public const string PDA_RESULT_ALLOW_ERR = "没有符合条件的数据";

        /// <summary>
        /// 服务结果状态
        /// </summary>
        public enum ServiceResultStatus
        {
            /// <summary>
            /// The values are explicit, so the numbers stay the same if members are reordered.
            /// </summary>
            Success = 0,
            NoResult = 1,
            Unexist = 2,
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        public enum AuditStatus
        {
            /// <summary>
            /// No member is 0, so default(AuditStatus) is neither Approved nor Rejected.
            /// </summary>
            Approved = 1,
            Rejected = 2,
        }
    }
}
