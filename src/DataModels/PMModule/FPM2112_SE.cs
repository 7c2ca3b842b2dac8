namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    public class FPM2112_SE
    {
    }
}
