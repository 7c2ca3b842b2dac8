/*
 * Holds one production data row: a barcode's product, procedure and user, with an optional grade,
 * kiln car and logo.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 生产数据（TP_PM_ProductionData 一行）；ProductionType 0 正常、1 半修、2 干修、3 次品、4 精修、5 回收
    /// </summary>
    public class ProductionDataEntity
    {
        public int ProductionDataID { get; set; }
        public string BarCode { get; set; }
        public int GoodsID { get; set; }
        public int ProcedureID { get; set; }
        public int UserID { get; set; }
        public int? GoodsLevelID { get; set; }
        /// <summary>
        /// Optional kiln car the piece was on.
        /// </summary>
        public int? KilnCarID { get; set; }
        public int? LogoID { get; set; }
        /// <summary>
        /// Plain int, so an unset type reads 0, which is the normal type.
        /// </summary>
        public int ProductionType { get; set; }
        public string Remarks { get; set; }
    }
}
