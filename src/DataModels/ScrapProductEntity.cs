/*
 * Used both as a scrap record to save and as a query filter; the nullable members are the optional
 * query conditions, while SPId identifies the record.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 报废品：登记、修改、审核用；查询时 BarCode、GoodsCode 按前缀，AuditStatus（0 未审核、1 已审核）与报废日期区间为空时不限
    /// </summary>
    public class ScrapProductEntity
    {
        public int SPId { get; set; }
        public string BarCode { get; set; }
        public string GoodsCode { get; set; }
        public int? AuditStatus { get; set; }
        public DateTime? ScrapDateBegin { get; set; }
        public DateTime? ScrapDateEnd { get; set; }
        public string Remarks { get; set; }
    }
}
