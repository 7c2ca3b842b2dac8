namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    public class FPM0101_SE
    {
    }
}
