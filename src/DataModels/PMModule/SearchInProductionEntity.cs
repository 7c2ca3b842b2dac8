/*
 * Holds in-production search conditions: barcode, goods code, an optional procedure and a date
 * range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 在产品查询条件（空的不限）
    /// </summary>
    public class SearchInProductionEntity
    {
        public string BarCode { get; set; }
        public string GoodsCode { get; set; }
        public int? ProcedureID { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
