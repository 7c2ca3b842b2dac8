namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    public class FPM0104_SE
    {
    }
}
