/*
 * Holds one piecework rule, which links a pay plan to a procedure.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.PAMModule
{
    /// <summary>
    /// 计件制度：工资方案在哪道工序计件；也是查询条件（为空的条件不用）
    /// </summary>
    public class PieceworkEntity
    {
        /// <summary>
        /// 0 为新增
        /// </summary>
        public int PieceTacticsID { get; set; }
        public string PieceTacticsName { get; set; }
        public int? PayPlanID { get; set; }
        public int? ProcedureID { get; set; }
        /// <summary>
        /// Starts at 1, so a new rule is saved with flag 1 unless the caller changes it.
        /// </summary>
        public int ValueFlag { get; set; } = 1;
        public string Remarks { get; set; }
    }
}
