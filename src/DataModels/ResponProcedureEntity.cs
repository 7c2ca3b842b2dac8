/*
 * Carries only an integer procedure ID, with no code or name.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 报废的责任工序
    /// </summary>
    public class ResponProcedureEntity
    {
        public int ProcedureID { get; set; }
    }
}
