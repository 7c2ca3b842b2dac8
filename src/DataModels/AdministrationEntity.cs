namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 行政管理单（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class AdministrationEntity : TATDocumentEntity
    {
        public int AdministrationID { get; set; }
    }
}
