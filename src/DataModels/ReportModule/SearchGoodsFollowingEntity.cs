namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    public class SearchGoodsFollowingEntity
    {
    }
}
