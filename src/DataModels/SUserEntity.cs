/*
 * Serves both as the user data to save and as a search filter, so the optional conditions are
 * nullable or reference types.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 用户：新增、修改时为用户数据；查询时为条件（编码、名称为部分匹配，null 的条件不用）
    /// </summary>
    public class SUserEntity
    {
        public int UserID { get; set; }
        public string UserCode { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// 初始密码（仅新增时用）
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 工号（账套内不重复）
        /// </summary>
        public string WorkCode { get; set; }
        /// <summary>
        /// Nullable, like IsWorker, ValueFlag and PLCID, so a search can leave it unset; UserID is
        /// a plain int and cannot be left out this way.
        /// </summary>
        public int? OrganizationID { get; set; }
        public int? IsWorker { get; set; }
        public int? ValueFlag { get; set; }
        public string Remarks { get; set; }
        /// <summary>
        /// 用户的 PLC（TP_MST_PLC）
        /// </summary>
        public int? PLCID { get; set; }
    }
}
