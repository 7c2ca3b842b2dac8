/*
 * Holds one team row to be saved.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// FPC0402 班组（保存用）
    /// </summary>
    public class FPC0402_SE
    {
        public int TeamID { get; set; }
        public string TeamCode { get; set; }
        public string TeamName { get; set; }
        /// <summary>
        /// Starts at 1, so a team saved without setting the flag gets value 1.
        /// </summary>
        public int ValueFlag { get; set; } = 1;
        public string Remarks { get; set; }
    }
}
