/*
 * Gives the Log folder under the program's base directory.
 */
using System;
using System.IO;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    /// <summary>
    /// 本地路径
    /// </summary>
    public static class LocalPath
    {
        /// <summary>
        /// 日志目录（以分隔符结尾）
        /// </summary>
        public static string LogExePath
        {
            // Built on each access. The trailing separator lets callers append a file name
            // directly; the folder itself is created by OutputLog.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log") + Path.DirectorySeparatorChar; }
        }
    }
}
