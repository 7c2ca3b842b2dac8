/*
 * Describes one uploaded goods attachment by its file name and stored path.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 货物的附件：上传后的文件
    /// </summary>
    public class GoodsAttachmentEntity
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
