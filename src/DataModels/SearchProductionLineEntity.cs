namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 产线与工序的查询条件（为 null 的条件不用）
    /// </summary>
    public class SearchProductionLineEntity
    {
        public int? ProductionLineID { get; set; }
        /// <summary>
        /// 编码前缀
        /// </summary>
        public string ProductionLineCode { get; set; }
        /// <summary>
        /// 名称包含
        /// </summary>
        public string ProductionLineName { get; set; }
        public int? ValueFlag { get; set; }
    }
}
