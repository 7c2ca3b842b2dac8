/*
 * Adds no fields; searches with exactly the inherited RPTSearchEntity conditions.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    public class RPT010103_SE : RPTSearchEntity
    {
    }
}
