/*
 * Holds one semi-finished inspection row for saving, and a barcode and time range for searching.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 半成品检验：保存时一行一个缺陷（无缺陷的行即合格），同条码的行为一次检验；查询时用 BarCode 与时间段
    /// </summary>
    public class SemiCheckEntity
    {
        public string BarCode { get; set; }
        /// <summary>1 检验，2 复检</summary>
        public int SemiCheckType { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// A saved row with this unset records no defect, so that row marks the piece as passed.
        /// </summary>
        public int? SemiCheckDefectID { get; set; }
        public int? ScDefectPositionID { get; set; }
        public int? DefectProcedureID { get; set; }
        /// <summary>
        /// A defect can name who caused it by user ID, by staff ID or by both.
        /// </summary>
        public int? DefectUserID { get; set; }
        public int? DefectStaffID { get; set; }
        /// <summary>
        /// Search bounds only.
        /// </summary>
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
    }
}
