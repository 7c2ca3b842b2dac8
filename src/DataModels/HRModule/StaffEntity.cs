/*
 * Holds one staff member, with optional organization, job, post and superior links and a base
 * salary.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.HRModule
{
    /// <summary>
    /// 员工
    /// </summary>
    public class StaffEntity
    {
        public int StaffID { get; set; }
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int? OrganizationID { get; set; }
        public int? JobsID { get; set; }
        public int? PostID { get; set; }
        /// <summary>
        /// Nullable, so a staff member need not have a superior.
        /// </summary>
        public int? SuperiorID { get; set; }
        /// <summary>
        /// Non-nullable, so an unset salary reads 0.
        /// </summary>
        public decimal BasicSalary { get; set; }
        public string Remarks { get; set; }
    }
}
