/*
 * Holds one semi test detail line, one piece per line, and the same fields also act as search
 * filters.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 半检明细：一件一行，DefectID 空为合格；查询时用 BarCode、DefectID、BeginDate、EndDate（空的不限）
    /// </summary>
    public class SemiTestDetailEntity
    {
        public string BarCode { get; set; }
        public int? DefectID { get; set; }
        /// <summary>
        /// Optional duty user for the piece.
        /// </summary>
        public int? DutyUserID { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// Search bounds, which are ignored when null.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
