namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 基本工资（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class BasicSalaryEntity : TATDocumentEntity
    {
        public int BasicSalaryID { get; set; }
    }
}
