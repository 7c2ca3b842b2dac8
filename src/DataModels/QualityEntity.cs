namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 品质奖罚单（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class QualityEntity : TATDocumentEntity
    {
        public int QualityID { get; set; }
    }
}
