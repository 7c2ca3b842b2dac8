/*
 * Holds the in-inspection record search: a nullable validity flag and a creation time window.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 在检记录查询条件：有效标识（1 有效，0 作废），建立时间段
    /// </summary>
    public class InCheckedEntity
    {
        public int? ValueFlag { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
    }
}
