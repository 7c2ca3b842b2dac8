namespace Brisalin.IBOSS.PRD.Basics.BaseResources
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// 服务结果状态
        /// </summary>
        public enum ServiceResultStatus
        {
            Success = 0,
            NoResult = 1,
            Unexist = 2,
        }

        /// <summary>
        /// 审核状态
        /// </summary>
        public enum AuditStatus
        {
            Approved = 1,
            Rejected = 2,
        }
    }
}
