using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 工资类单据（罚款单、基本工资、生产考勤、计件工资、奖罚单、行政管理单、经理奖金）的表头，也是查询条件（为 null 的条件不用）
    /// </summary>
    public class TATDocumentEntity
    {
        /// <summary>
        /// 单号；查询时按前缀
        /// </summary>
        public string DocumentCode { get; set; }
        /// <summary>
        /// 单据日期；考勤、计件工资按其所在月份
        /// </summary>
        public DateTime? DocumentDate { get; set; }
        /// <summary>
        /// 0 新建（可修改、审核），1 已审核，2 已终止；仅查询用
        /// </summary>
        public int? DocumentStatus { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 查询：单据日期起止
        /// </summary>
        public DateTime? DateBegin { get; set; }
        public DateTime? DateEnd { get; set; }
    }
}
