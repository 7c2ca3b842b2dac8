/*
 * Holds one quality audit rule of a pay plan.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule
{
    /// <summary>
    /// 品质稽核：工资方案的计件产品到达基准工序（如检验合格）时，每件加 UnitAmount（可为负）
    /// </summary>
    public class QualityASS
    {
        /// <summary>
        /// null 或 0 为新增
        /// </summary>
        public int? QualityASSTacticsID { get; set; }
        public string QualityTacticsName { get; set; }
        public int? PayPlanID { get; set; }
        public int? QualityBaseProcedureID { get; set; }
        /// <summary>
        /// Added once per piece: for example, 20 pieces at -0.5 give -10 in total.
        /// </summary>
        public decimal UnitAmount { get; set; }
        /// <summary>
        /// Defaults to 1 for new rules.
        /// </summary>
        public int ValueFlag { get; set; } = 1;
        public string Remarks { get; set; }
    }
}
