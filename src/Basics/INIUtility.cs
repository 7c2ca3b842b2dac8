/*
 * Looks up a key within a section of Setting.ini in the program's base directory, through one
 * shared instance.
 */
using System;
using System.IO;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    /// <summary>
    /// 读取配置文件 Setting.ini（程序目录下）
    /// </summary>
    public class INIUtility
    {
        private static readonly INIUtility instance = new INIUtility(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.ini"));
        private readonly string filePath;

        private INIUtility(string filePath)
        {
            this.filePath = filePath;
        }

        public static INIUtility Instance()
        {
            return instance;
        }

        /// <summary>
        /// 读取节中的键值，没有时返回null
        /// </summary>
        public string ReadIniData(string section, string key)
        {
            string current = null;
            // The file is read again on every call, so edits are seen at once; a missing file
            // throws FileNotFoundException.
            foreach (string raw in File.ReadAllLines(filePath))
            {
                string line = raw.Trim();
                int i = line.IndexOf('=');
                // Keys before the first [section] have no section and never match. Example: under
                // "[WCFSetting]", the line " port = 8080 " answers ReadIniData("wcfsetting",
                // "Port") with "8080". A value keeps any further = signs.
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = line.Substring(1, line.Length - 2).Trim();
                else if (i > 0 && section.Equals(current, StringComparison.OrdinalIgnoreCase)
                    && key.Equals(line.Substring(0, i).Trim(), StringComparison.OrdinalIgnoreCase))
                    return line.Substring(i + 1).Trim();
            }
            return null;
        }
    }
}
