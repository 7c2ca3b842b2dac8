/*
 * Holds grouting daily report search conditions. Every field is either nullable or a string, so a
 * query can leave out any of them.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 注浆日报（FPM2105 查询条件，为 null 的不用）
    /// </summary>
    public class GroutingDailyEntity
    {
        public int? GroutingDailyID { get; set; }
        public int? GroutingLineID { get; set; }
        public DateTime? GroutingDate { get; set; }
        public string GroutingUserCode { get; set; }
        public int? GoodsID { get; set; }
        public string BarCode { get; set; }
        /// <summary>
        /// '0' 未注浆 '1' 已注浆
        /// </summary>
        public string GroutingFlag { get; set; }
    }
}
