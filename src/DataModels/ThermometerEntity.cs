/*
 * Row and query condition in one: ThermometerID is a plain int, while KilnID and ValueFlag are
 * nullable so a query may leave them out.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 温度计（TP_MST_Thermometer）：保存时为一行，查询时为条件（空的不作条件）
    /// </summary>
    public class ThermometerEntity
    {
        public int ThermometerID { get; set; }
        public string ThermometerCode { get; set; }
        public string ThermometerName { get; set; }
        /// <summary>
        /// 所在的窑炉
        /// </summary>
        public int? KilnID { get; set; }
        public int? ValueFlag { get; set; }
        public string Remarks { get; set; }
    }
}
