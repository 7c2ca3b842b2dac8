namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 服务常量
    /// </summary>
    public class WCFConstant
    {
        /// <summary>
        /// 画面模式：新增或编辑
        /// </summary>
        public enum FormMode
        {
            Add,
            Edit,
        }
    }
}
