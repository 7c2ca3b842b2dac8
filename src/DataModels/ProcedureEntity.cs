/*
 * Holds one procedure, the goods that may pass it and its operators.
 */
using System.Collections.Generic;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 工序：主表，明细（可过的品名）与操作人
    /// </summary>
    public class ProcedureEntity
    {
        public int ProcedureID { get; set; }
        public string ProcedureCode { get; set; }
        public string ProcedureName { get; set; }
        /// <summary>
        /// Ordering number used for display.
        /// </summary>
        public int DisplayNo { get; set; }
        /// <summary>工序模型：0 普通, 1 装窑车, 2 卸窑车, 3 成品</summary>
        public int ModelType { get; set; }
        /// <summary>
        /// Optional link to a production line.
        /// </summary>
        public int? ProductionLineID { get; set; }
        public int? ValueFlag { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// IDs of the goods allowed through this procedure.
        /// </summary>
        public List<int> GoodsIDs { get; set; }
        /// <summary>
        /// IDs of this procedure's operators.
        /// </summary>
        public List<int> UserIDs { get; set; }
    }
}
