/*
 * Holds one staff administrative reward or penalty record.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.HRModule
{
    /// <summary>
    /// 员工行政记录（奖为正、罚为负）
    /// </summary>
    public class HRAdminRAPEntity
    {
        public int RAPID { get; set; }
        public int StaffID { get; set; }
        public DateTime RAPDate { get; set; }
        public string RAPContent { get; set; }
        /// <summary>
        /// The sign gives the kind: for example, 50 is a reward and -50 is a penalty of the same
        /// size.
        /// </summary>
        public decimal Amount { get; set; }
        public DateTime OPTimeStamp { get; set; }
    }
}
