/*
 * Holds the green body search: a nullable grouting date range, an optional line ID, and barcode
 * and goods code strings.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPM0203 生坯查询条件（为 null 的不用；日期起止含当天）
    /// </summary>
    public class FPM0203_SE
    {
        public DateTime? GroutingDateBegin { get; set; }
        public DateTime? GroutingDateEnd { get; set; }
        public int? GroutingLineID { get; set; }
        public string BarCode { get; set; }
        public string GoodsCode { get; set; }
    }
}
