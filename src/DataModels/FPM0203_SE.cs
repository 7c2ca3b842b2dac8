namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    public class FPM0203_SE
    {
    }
}
