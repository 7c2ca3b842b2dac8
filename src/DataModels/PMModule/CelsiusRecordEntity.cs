/*
 * Holds one kiln temperature reading for saving, and a kiln, thermometer and time range for
 * searching.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 窑炉温度记录（TP_PM_CelsiusRecord）：保存时为一行，查询时 KilnID、ThermometerID、RecordTimeStart/End 为条件
    /// </summary>
    public class CelsiusRecordEntity
    {
        public int RecordID { get; set; }
        public DateTime RecordTime { get; set; }
        public int? ThermometerID { get; set; }
        /// <summary>
        /// Nullable decimal reading in degrees Celsius.
        /// </summary>
        public decimal? Celsius { get; set; }
        public string Remarks { get; set; }
        public int? KilnID { get; set; }
        /// <summary>
        /// Search bounds only; a save uses RecordTime instead.
        /// </summary>
        public DateTime? RecordTimeStart { get; set; }
        public DateTime? RecordTimeEnd { get; set; }
    }
}
