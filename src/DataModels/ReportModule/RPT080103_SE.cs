/*
 * Stands alone rather than deriving from RPTSearchEntity, so it carries no procedure or user
 * filter.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    /// <summary>
    /// 半成品检验汇总（080103、080104）的条件：检验日期段、商品编码（空的不限）
    /// </summary>
    public class RPT080103_SE
    {
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string GoodsCode { get; set; }
    }
}
