namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    public class ScrapResponsibleEntity
    {
    }
}
