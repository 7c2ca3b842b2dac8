/*
 * Holds the online record search: a nullable creation time range plus barcode, goods code and
 * grouting user code strings.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPM0202 上线记录查询条件（为 null 的不用；日期起止含当天）
    /// </summary>
    public class FPM0202_SE
    {
        public DateTime? CreateTimeBegin { get; set; }
        public DateTime? CreateTimeEnd { get; set; }
        public string BarCode { get; set; }
        public string GoodsCode { get; set; }
        public string GroutingUserCode { get; set; }
    }
}
