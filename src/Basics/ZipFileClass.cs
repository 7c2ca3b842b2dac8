/*
 * Packs a directory into a new zip archive.
 */
using System.IO.Compression;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    /// <summary>
    /// 压缩文件
    /// </summary>
    public static class ZipFileClass
    {
        /// <summary>
        /// 把目录压缩为zip文件
        /// </summary>
        public static void DirectoryToZip(string sourceDirectory, string zipFilePath)
        {
            // Throws IOException if zipFilePath already exists. Entries are stored relative to
            // sourceDirectory.
            ZipFile.CreateFromDirectory(sourceDirectory, zipFilePath);
        }
    }
}
