namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 每日餐查询条件
    /// </summary>
    public class SearchDailyMealEntity : HRSearchEntity
    {
    }
}
