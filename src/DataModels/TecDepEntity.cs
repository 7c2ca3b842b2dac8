using System;
using System.Collections.Generic;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 内部组织调动：保存的调动，也是查询条件（为 null 的条件不用）
    /// </summary>
    public class TecDepEntity
    {
        /// <summary>
        /// 调动ID，0 为新增
        /// </summary>
        public int PTID { get; set; }
        /// <summary>
        /// 调入的内部组织
        /// </summary>
        public int? TecDepID { get; set; }
        public DateTime TransferDate { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 调动的员工
        /// </summary>
        public List<int> StaffIDs { get; set; }
        /// <summary>
        /// 查询的调动日期范围
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
