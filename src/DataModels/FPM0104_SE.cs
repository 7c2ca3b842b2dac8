/*
 * Holds the grouting search conditions shared by two screens. The dates and the line ID are
 * nullable, and the three strings may be null.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPM0104/FPM0105 部品注浆查询条件（为 null 的不用；日期起止含当天）
    /// </summary>
    public class FPM0104_SE
    {
        public DateTime? GroutingDateBegin { get; set; }
        public DateTime? GroutingDateEnd { get; set; }
        public int? GroutingLineID { get; set; }
        public string GoodsCode { get; set; }
        public string GroutingUserCode { get; set; }
    }
}
