namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPC0601 人员班次查询条件（为 null 的不用）
    /// </summary>
    public class FPC0601_SE
    {
        public string UserCode { get; set; }
        public string UserName { get; set; }
    }
}
