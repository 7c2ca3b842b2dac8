/*
 * Holds a semi test header together with its detail lines.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 半检单及其明细；查询时用 ProcedureID、AuditStatus、BeginDate、EndDate（空的不限）
    /// </summary>
    public class SemiTestEntity
    {
        public int? ProcedureID { get; set; }
        /// <summary>
        /// Optional test date.
        /// </summary>
        public DateTime? SemiTestDate { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Nullable int, so a search can skip the audit state.
        /// </summary>
        public int? AuditStatus { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Array of detail lines, which may be null.
        /// </summary>
        public SemiTestDetailEntity[] SemiTestDetails { get; set; }
    }
}
