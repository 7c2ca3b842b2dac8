/*
 * Holds production data search conditions: barcode, procedure, user, goods code and an optional
 * date range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 生产数据查询条件（空的不限）
    /// </summary>
    public class SearchProductionDataEntity
    {
        public string BarCode { get; set; }
        public int? ProcedureID { get; set; }
        public int? UserID { get; set; }
        public string GoodsCode { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
