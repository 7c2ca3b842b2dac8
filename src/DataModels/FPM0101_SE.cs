/*
 * Holds the production monthly report conditions. All three fields are nullable, so each one can
 * be left unset.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 生产月报条件：期间（一般为一个月）与工序（空的不限）
    /// </summary>
    public class FPM0101_SE
    {
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? ProcedureID { get; set; }
    }
}
