/*
 * Holds one administrative audit amount per staff member and day. The same type also carries the
 * search filters.
 */
using System;
using static Brisalin.IBOSS.PRD.Basics.BaseResources.Constant;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule
{
    /// <summary>
    /// 行政稽核：员工某日的奖（正）罚（负）金额；也是查询条件（为 null 的条件不用）
    /// </summary>
    public class AdminEXAEntity
    {
        public int? StaffID { get; set; }
        public string StaffName { get; set; }
        public DateTime? EXADate { get; set; }
        /// <summary>
        /// Not nullable, so an unset amount reads 0.
        /// </summary>
        public decimal Amount { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 查询的稽核日期范围与审核状态
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Uses the AuditStatus enum from the imported constants, and null leaves the status out of
        /// the search.
        /// </summary>
        public AuditStatus? AuditStatus { get; set; }
    }
}
