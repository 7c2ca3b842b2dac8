/*
 * Holds the in-production search conditions.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 在产品（PM2108）查询条件：工序ID（逗号分隔）、产品编码前缀、最后完成时间区间；空为不限
    /// </summary>
    public class RPT010401_SE
    {
        /// <summary>
        /// Comma-separated text: for example, "3,7" selects procedures 3 and 7.
        /// </summary>
        public string ProcedureIDs { get; set; }
        public string GoodsCode { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
