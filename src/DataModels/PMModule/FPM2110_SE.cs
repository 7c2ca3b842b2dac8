/*
 * Holds the in-production consumption search: an optional goods code prefix and an optional
 * completion date range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 在产品消耗（PM2110）查询条件：产品编码前缀、最后完成时间区间；空为不限
    /// </summary>
    public class FPM2110_SE
    {
        public string GoodsCode { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
