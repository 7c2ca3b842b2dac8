/*
 * Holds one brushing defect statement for a user, a procedure and a period.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 刷坯不良统计单：工号 UserID 在工序 ProcedureID、期间 BeginDate～EndDate 的刷坯数与不良数；RAPAmount 奖为正、罚为负
    /// </summary>
    public class PMProgressRAPEntity
    {
        public int RAPID { get; set; }
        public DateTime RAPDate { get; set; }
        public int UserID { get; set; }
        public int ProcedureID { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so every statement has a full period.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Signed: for example, 30 is a reward and -30 is a penalty.
        /// </summary>
        public decimal RAPAmount { get; set; }
        public string Remarks { get; set; }
        public DateTime OPTimeStamp { get; set; }
    }
}
