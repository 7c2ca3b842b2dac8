/*
 * Holds brushing defect statement search conditions: user code, procedure, approval state and a
 * date range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 刷坯不良统计单查询条件（空的不限）
    /// </summary>
    public class SearchProgressRAPEntity
    {
        public string UserCode { get; set; }
        public int? ProcedureID { get; set; }
        public int? ApprovalState { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
