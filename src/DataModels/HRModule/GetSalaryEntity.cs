/*
 * Holds one salary settlement run: a required begin and end date, an optional organization and
 * remarks.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.HRModule
{
    /// <summary>
    /// 工资结算的期间与条件
    /// </summary>
    public class GetSalaryEntity
    {
        public int MainId { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Null leaves the organization unset.
        /// </summary>
        public int? OrganizationID { get; set; }
        public string Remarks { get; set; }
    }
}
