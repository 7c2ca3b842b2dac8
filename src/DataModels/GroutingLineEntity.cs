/*
 * Holds one forming line, used both for saving and as search conditions.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 生产工段（成型线）；查询时为 null 的条件不用
    /// </summary>
    public class GroutingLineEntity
    {
        /// <summary>
        /// Plain int, so an unset ID reads 0.
        /// </summary>
        public int GroutingLineID { get; set; }
        public string GroutingLineCode { get; set; }
        public string GroutingLineName { get; set; }
        public int? GMouldTypeID { get; set; }
        /// <summary>
        /// Nullable, so a search can skip the flag while a save can still set it.
        /// </summary>
        public int? ValueFlag { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 线的并发戳（LineOPTimeStamp）；给出时须与库中相同
        /// </summary>
        public DateTime? OPTimeStamp { get; set; }
    }
}
