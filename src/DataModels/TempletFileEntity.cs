/*
 * GetTempletFileContentByUrl fills it with the requested name and all of the file's bytes.
 */
namespace Brisalin.IBOSS.PRD.WCF.DataModels
{
    /// <summary>
    /// 模板内容
    /// </summary>
    public class TempletFileEntity
    {
        public string FileName { get; set; }

        public byte[] FileContent { get; set; }
    }
}
