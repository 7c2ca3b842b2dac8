/*
 * Appends timestamped entries to one log file per local day, named yyyyMMdd.log, under the given
 * directory.
 */
using System;
using System.IO;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogPriority
    {
        Warn,
        ERR,
        ERROR,
        Error,
        FATAL
    }

    /// <summary>
    /// 输出日志：每天一个文件
    /// </summary>
    public static class OutputLog
    {
        /// <summary>
        /// Serializes writers within this process so entries from concurrent requests don't
        /// interleave.
        /// </summary>
        private static readonly object fileLock = new object();

        public static void TraceLog(LogPriority priority, string source, string title, string message, string logDirectory)
        {
            lock (fileLock)
            {
                Directory.CreateDirectory(logDirectory);
                // Each entry is "time [Level] source title", a newline, the message and another
                // newline. The level prints as its member name.
                File.AppendAllText(Path.Combine(logDirectory, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2} {3}{4}{5}{4}", DateTime.Now, priority, source, title, Environment.NewLine, message));
            }
        }
    }
}
