/*
 * Holds finished product search conditions: barcode, goods code, order, handover state and a date
 * range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 成品查询条件（空的不限）；HandoverFlag 0 未交接、1 已交接
    /// </summary>
    public class SearchFinishedProductEntity
    {
        public string BarCode { get; set; }
        public string GoodsCode { get; set; }
        public int? OrderID { get; set; }
        /// <summary>
        /// Left null, the search covers both handover states.
        /// </summary>
        public int? HandoverFlag { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
