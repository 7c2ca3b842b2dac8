/*
 * Holds the daily report detail lookup: barcode, mould code and an optional grouting date range,
 * each usable on its own.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 按条码、模套编号查日报明细（为 null 的不用）
    /// </summary>
    public class GetBarCodeEntity
    {
        public string BarCode { get; set; }
        public string MouldCode { get; set; }
        public DateTime? GroutingDateStart { get; set; }
        public DateTime? GroutingDateEnd { get; set; }
    }
}
