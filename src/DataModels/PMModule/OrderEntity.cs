using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 订单（OrderID 为 0 时新增）；查询时按 OrderNo（包含）与 OrderFlag（0 未完结，1 完结）
    /// </summary>
    public class OrderEntity
    {
        public int OrderID { get; set; }
        public string OrderNo { get; set; }
        public DateTime? OrderDate { get; set; }
        public int? OrderFlag { get; set; }
        public string Remarks { get; set; }
    }
}
