namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 保存功能权限的结果
    /// </summary>
    public class FunRightResultEntity
    {
        /// <summary>
        /// 写入的功能权限行数
        /// </summary>
        public int Result { get; set; }
    }
}
