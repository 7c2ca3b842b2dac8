/*
 * Describes one uploaded goods image by its file name and stored path.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 货物的图片：上传后的文件
    /// </summary>
    public class GoodsImageEntity
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
