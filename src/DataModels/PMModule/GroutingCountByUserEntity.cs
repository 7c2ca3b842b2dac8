/*
 * Holds the forming count search: a grouting user code, an optional line and a grouting date
 * range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 成型数量查询条件（为 null 的不用）
    /// </summary>
    public class GroutingCountByUserEntity
    {
        public string GroutingUserCode { get; set; }
        public int? GroutingLineID { get; set; }
        public DateTime? GroutingDateStart { get; set; }
        public DateTime? GroutingDateEnd { get; set; }
    }
}
