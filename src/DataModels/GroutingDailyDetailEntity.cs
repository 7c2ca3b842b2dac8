namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 注浆日报明细（一件一行）；修改时为 null 的不改
    /// </summary>
    public class GroutingDailyDetailEntity
    {
        public int GroutingDailyDetailID { get; set; }
        public int GroutingLineDetailID { get; set; }
        /// <summary>
        /// 模套编号（空时取模位上的）
        /// </summary>
        public string MouldCode { get; set; }
        public int? GoodsID { get; set; }
        public string BarCode { get; set; }
        /// <summary>
        /// 成型工号（空时取日报的）
        /// </summary>
        public string GroutingUserCode { get; set; }
        /// <summary>
        /// 模号数：该模套当天第几次注浆
        /// </summary>
        public int? GroutingNum { get; set; }
        /// <summary>
        /// '0' 未注浆 '1' 已注浆（新增时默认 '1'）
        /// </summary>
        public string GroutingFlag { get; set; }
    }
}
