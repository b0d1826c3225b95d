/*
 * Reads and writes single key=value settings in an INI file, loading the whole file from disk on
 * every call. Read and Write share Find, one scan that gives both the key's line within the named
 * section and the place where a new key would go. Write replaces that line, inserts after the
 * section's last key, or appends a new section and key at the end. It then rewrites every line as
 * UTF-8 without a byte order mark.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RackAssistant
{
    /// <summary>
    /// INI 配置文件读写：[section] 与 key=value，名称不分大小写
    /// </summary>
    public static class Ini
    {
        public static string Read(string section, string key, string defaultValue, string file)
        {
            var lines = Load(file);
            var at = Find(lines, section, key, out _);
            // Only the first '=' splits the line, so reading key a from the line "a=b=c" gives
            // "b=c".
            return at < 0 ? defaultValue : lines[at].Substring(lines[at].IndexOf('=') + 1).Trim();
        }
        public static void Write(string section, string key, string value, string file)
        {
            var lines = Load(file);
            var at = Find(lines, section, key, out int end);
            if (at >= 0)
                lines[at] = key + "=" + value;
            else if (end >= 0)
                lines.Insert(end, key + "=" + value);
            else
                lines.AddRange(new[] { "[" + section + "]", key + "=" + value });
            File.WriteAllLines(file, lines, new UTF8Encoding(false));
        }
        static List<string> Load(string file)
        {
            // A missing file loads as no lines, so Read gives the default and Write creates the
            // file.
            return new List<string>(File.Exists(file) ? File.ReadAllLines(file, new UTF8Encoding(false)) : new string[0]);
        }
        /// <summary>
        /// 返回节中该键所在的行，没有则 -1；end 为节中最后一个键之后的行，没有该节则 -1
        /// </summary>
        static int Find(List<string> lines, string section, string key, out int end)
        {
            end = -1;
            var inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        end = i + 1;
                }
                else if (inSection && line.Contains("="))
                {
                    if (string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        return i;
                    // end moves only past key lines, so blank and comment lines after the
                    // section's last key stay below an inserted key.
                    end = i + 1;
                }
            }
            return -1;
        }
    }
}
