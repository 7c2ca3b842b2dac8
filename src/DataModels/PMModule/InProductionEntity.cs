/*
 * Identifies one in-production item by its barcode alone.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 在产品（一个在产条码）
    /// </summary>
    public class InProductionEntity
    {
        public string BarCode { get; set; }
    }
}
