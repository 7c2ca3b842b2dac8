namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 罚款单（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class DefectFineEntity : TATDocumentEntity
    {
        public int DefectFineID { get; set; }
    }
}
