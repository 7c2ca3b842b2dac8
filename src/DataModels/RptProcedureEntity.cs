/*
 * Serves as both the row and the filter; the ID is a plain int while ValueFlag is nullable so a
 * query can leave it out.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 报表定义（TP_MST_RptProcedure）：保存时为一行，查询时为条件（空的不作条件）
    /// </summary>
    public class RptProcedureEntity
    {
        public int RptProcedureID { get; set; }
        public string RptProcedureCode { get; set; }
        public string RptProcedureName { get; set; }
        public int? ValueFlag { get; set; }
    }
}
