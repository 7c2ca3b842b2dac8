namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    public class InCheckedEntity
    {
    }
}
