namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 工序奖惩单（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class ProgressEntity : TATDocumentEntity
    {
        public int ProgressID { get; set; }
    }
}
