/*
 * Returns a procedure and operator check: a status and message, the procedure found, and the
 * user's ID, code and name.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 工序与操作人检查结果；Status 0 可操作, 1 工序不存在, 2 用户不存在, 3 不是该工序的操作人
    /// </summary>
    public class CheckProcedureUserResult
    {
        public int Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Whole procedure object rather than an ID, and it may be null when not set.
        /// </summary>
        public ProcedureEntity Procedure { get; set; }
        public int UserID { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
    }
}
