namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    public class RPT010401_SE
    {
    }
}
