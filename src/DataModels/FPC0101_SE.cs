/*
 * A property bag of four staff filters; the two ids are nullable, so they can stay unset, unlike
 * plain int.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPC0101 职员分类查询条件（为 null 的不用）
    /// </summary>
    public class FPC0101_SE
    {
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int? JobsID { get; set; }
        public int? PostID { get; set; }
    }
}
