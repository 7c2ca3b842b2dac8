/*
 * Holds one goods row and also serves as its search conditions, so the same fields act as saved
 * values and as filters.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 货物；查询时为条件（编码、名称为模糊条件，类型含下级类型，ValueFlag 0/1 以外为全部）
    /// </summary>
    public class GoodsEntity
    {
        public int GoodsID { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
        /// <summary>
        /// The only nullable filter here, so a search can leave the goods type unset.
        /// </summary>
        public int? GoodsTypeID { get; set; }
        public string GoodsSpecification { get; set; }
        /// <summary>
        /// SAP物料号
        /// </summary>
        public string MaterialCode { get; set; }
        /// <summary>
        /// Not nullable, so a search always carries a value and an unset flag reads 0.
        /// </summary>
        public int ValueFlag { get; set; }
        public string Remarks { get; set; }
    }
}
