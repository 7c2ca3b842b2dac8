/*
 * Returns a kiln car check: a status code and message, then the car and its kiln.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 窑车检查结果；Status 0 可用, 1 窑车不存在, 2 窑车已装, 3 窑车为空; GoodsNum 车上产品数
    /// </summary>
    public class CheckKilnCarResultEntity
    {
        public int Status { get; set; }
        public string Message { get; set; }
        public int KilnCarID { get; set; }
        public string KilnCarCode { get; set; }
        public string KilnCarName { get; set; }
        public int KilnID { get; set; }
        public string KilnName { get; set; }
        /// <summary>
        /// Non-nullable, so the count reads 0 when unset.
        /// </summary>
        public int GoodsNum { get; set; }
    }
}
