/*
 * Holds the unfinished product search: an optional goods code prefix and an optional grouting date
 * range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 未完成产品（PM2112）查询条件：产品编码前缀、注浆日期区间；空为不限
    /// </summary>
    public class FPM2112_SE
    {
        public string GoodsCode { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
