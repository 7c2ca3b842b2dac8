namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    public class RPT080103_SE
    {
    }
}
