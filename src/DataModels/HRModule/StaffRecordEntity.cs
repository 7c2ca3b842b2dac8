using System;

namespace Brisalin.IBOSS.PRD.WCF.DataModels.HRModule
{
    /// <summary>
    /// 员工异动
    /// </summary>
    public class StaffRecordEntity
    {
        public int StaffRecordID { get; set; }
        public int StaffID { get; set; }
        /// <summary>
        /// 0 一般，1 工种，2 岗位，3 部门，4 离职，5 转正
        /// </summary>
        public int RecordType { get; set; }
        /// <summary>
        /// 目标工种、岗位或部门
        /// </summary>
        public int? TargetID { get; set; }
        public DateTime RecordDate { get; set; }
        public string Remarks { get; set; }
        public DateTime OPTimeStamp { get; set; }
    }
}
