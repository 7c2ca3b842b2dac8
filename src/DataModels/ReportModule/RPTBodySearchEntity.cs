using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    /// <summary>
    /// 坯体、干燥窑报表的查询条件：日期区间（含结束日）、报表工序、产品编码前缀；空为不限
    /// </summary>
    public class RPTBodySearchEntity
    {
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? RptProcedureID { get; set; }
        public string GoodsCode { get; set; }
    }
}
