namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 行政记录查询条件
    /// </summary>
    public class SearchAdminRAPEntity : HRSearchEntity
    {
    }
}
