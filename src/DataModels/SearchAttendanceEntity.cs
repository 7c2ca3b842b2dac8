namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 考勤查询条件
    /// </summary>
    public class SearchAttendanceEntity : HRSearchEntity
    {
    }
}
