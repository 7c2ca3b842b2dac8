namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    public class FPM0202_SE
    {
    }
}
