namespace Brisalin.IBOSS.PRD.WCF.DataModels.PMModule
{
    /// <summary>
    /// 生产管理保存结果：影响行数、新增的 ID；未保存时 AffectRow 为 0，Message 说明原因
    /// </summary>
    public class PMResultEntity
    {
        public int AffectRow { get; set; }
        public int ID { get; set; }
        public string Message { get; set; }
    }
}
