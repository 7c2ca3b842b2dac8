/*
 * Holds three nullable IDs; a client sets only the ones it needs and leaves the rest null.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 生产考勤详情：查询条件（为 null 的不用），编辑时为所编辑的考勤与工种
    /// </summary>
    public class AttendanceDetailEntity
    {
        public int? AttendanceID { get; set; }
        public int? JobsID { get; set; }
        public int? StaffID { get; set; }
    }
}
