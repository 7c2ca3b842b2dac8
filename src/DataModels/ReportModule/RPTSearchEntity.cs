/*
 * Base class for the numbered RPT search conditions, none of which adds a field, so any change
 * here changes all of them.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    /// <summary>
    /// 报表的查询条件：日期区间（含结束日）、报表工序、产品编码前缀、工号；空为不限
    /// </summary>
    public class RPTSearchEntity
    {
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? RptProcedureID { get; set; }
        public string GoodsCode { get; set; }
        public string UserCode { get; set; }
    }
}
