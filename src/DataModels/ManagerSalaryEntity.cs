namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 经理奖金（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class ManagerSalaryEntity : TATDocumentEntity
    {
        public int ManagerSalaryID { get; set; }
    }
}
