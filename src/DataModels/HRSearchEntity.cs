/*
 * Holds HR search conditions: staff code or name, an optional organization and an optional date
 * range.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 人事按员工与期间的查询条件（考勤、行政记录、每日餐）
    /// </summary>
    public class HRSearchEntity
    {
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int? OrganizationID { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
