namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 组织机构：保存的内容，也是查询条件（查询时为 null 的条件不用）；保存与查询都不带会话，账套由 AccountID 指定
    /// </summary>
    public class OrganizationEntity
    {
        public int AccountID { get; set; }
        /// <summary>
        /// 0 为新增
        /// </summary>
        public int OrganizationID { get; set; }
        /// <summary>
        /// 上级编码加三位序号（GetOrganizationCode）；查询时按前缀
        /// </summary>
        public string OrganizationCode { get; set; }
        public string OrganizationName { get; set; }
        public int? ValueFlag { get; set; }
        public string Remarks { get; set; }
    }
}
