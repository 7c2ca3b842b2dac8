/*
 * StaffID is a plain int and always present, while the user and both job IDs are nullable and may
 * be absent.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 报废责任人：员工及其所属用户（工号）、用户职务、员工职务；修改时原列表按 ScrapResponsibleID 删除
    /// </summary>
    public class ScrapResponsibleEntity
    {
        public int ScrapResponsibleID { get; set; }
        public int StaffID { get; set; }
        public int? UserID { get; set; }
        public int? UJobsID { get; set; }
        public int? SJobsID { get; set; }
    }
}
