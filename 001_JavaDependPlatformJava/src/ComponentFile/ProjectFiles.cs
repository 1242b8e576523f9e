using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace JavaDepend.Platform.Java.ComponentFile
{
    /// <summary>
    /// Helpers shared by the project-file readers: folder lists and Java .properties files.
    /// </summary>
    internal static class ProjectFiles
    {
        /// <summary>
        /// Adds a source folder once, and only when it exists, since the source analysis lists
        /// the .java files of every folder it is given.
        /// </summary>
        internal static void AddSourceFolder(List<String> sources, String folder)
        {
            folder = Path.GetFullPath(folder);
            if (Directory.Exists(folder) && !sources.Contains(folder))
                sources.Add(folder);
        }

        /// <summary>
        /// Libs hold folders, whose top-level jars are searched, so a jar adds its folder and a
        /// class folder adds itself.
        /// </summary>
        internal static void AddLibFolder(List<String> libs, String lib)
        {
            String folder = Path.GetFullPath(lib);
            if (!Directory.Exists(folder))
                folder = Path.GetDirectoryName(folder);
            if (!libs.Contains(folder))
                libs.Add(folder);
        }

        /// <summary>
        /// Reads a Java .properties file: '#' and '!' comments, '=' or ':' after the key,
        /// lines continued by a trailing backslash, and backslash escapes.
        /// </summary>
        internal static Dictionary<String, String> ReadProperties(String file)
        {
            Dictionary<String, String> properties = new Dictionary<String, String>();
            String line = "";
            foreach (String raw in File.ReadAllLines(file))
            {
                line += raw.TrimStart();
                // An odd count of trailing backslashes leaves the last one unpaired: it joins
                // the next line.
                if ((line.Length - line.TrimEnd('\\').Length) % 2 == 1)
                {
                    line = line.Substring(0, line.Length - 1);
                    continue;
                }
                int separator = line.IndexOfAny(new char[] { '=', ':' });
                if (separator > 0 && !line.StartsWith("#") && !line.StartsWith("!"))
                    properties[line.Substring(0, separator).Trim()] = Unescape(line.Substring(separator + 1).Trim());
                line = "";
            }
            return properties;
        }

        /// <summary>
        /// Replaces each ${name} that the properties define, following references inside the
        /// values. Unknown names stay as they are.
        /// </summary>
        internal static String Resolve(String text, Dictionary<String, String> properties)
        {
            if (text == null)
                return null;
            return Regex.Replace(text, @"\$\{([^}]+)\}", m => properties.ContainsKey(m.Groups[1].Value) ? Resolve(properties[m.Groups[1].Value], properties) : m.Value);
        }

        private static String Unescape(String value)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 5 < value.Length && value[i + 1] == 'u')
                {
                    builder.Append((char)int.Parse(value.Substring(i + 2, 4), NumberStyles.HexNumber));
                    i += 5;
                    continue;
                }
                if (value[i] == '\\' && i + 1 < value.Length)
                    i++;
                builder.Append(value[i]);
            }
            return builder.ToString();
        }
    }
}
