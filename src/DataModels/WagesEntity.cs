namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 计件工资（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class WagesEntity : TATDocumentEntity
    {
        public int WagesID { get; set; }
    }
}
