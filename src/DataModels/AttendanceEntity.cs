namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 生产考勤（0 为新增；查询时大于 0 才用）
    /// </summary>
    public class AttendanceEntity : TATDocumentEntity
    {
        public int AttendanceID { get; set; }
    }
}
