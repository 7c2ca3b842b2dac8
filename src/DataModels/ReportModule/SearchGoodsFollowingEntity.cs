/*
 * Holds a single barcode string and no other search condition.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.ReportModule
{
    /// <summary>
    /// 产品追踪的条件：条码
    /// </summary>
    public class SearchGoodsFollowingEntity
    {
        public string BarCode { get; set; }
    }
}
