namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPC0401 职员职位查询条件（为 null 的不用）
    /// </summary>
    public class FPC0401_SE
    {
        public string StaffCode { get; set; }
        public string StaffName { get; set; }
        public int? JobsID { get; set; }
    }
}
