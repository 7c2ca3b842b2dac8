/*
 * A property bag of staff search filters; StaffID and IsManager are not nullable, so when unset
 * they read 0 and false.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.HRModule
{
    /// <summary>
    /// 员工查询条件
    /// </summary>
    public class SearchStaffEntity
    {
        /// <summary>
        /// 查找上下级时的员工
        /// </summary>
        public int StaffID { get; set; }
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int? OrganizationID { get; set; }
        /// <summary>
        /// Nullable, so a missing status stays distinct from status 0.
        /// </summary>
        public int? StaffStatus { get; set; }
        public int? RecordType { get; set; }
        /// <summary>
        /// true 查上级，false 查下级
        /// </summary>
        public bool IsManager { get; set; }
    }
}
