// Stand-in for commons-io's FileUtils: the files of a folder tree.
using System.Collections.Generic;
using System.IO;

namespace org.apache.commons.io
{
    public static class FileUtils
    {
        /// <summary>The files (java.io.File) under the folder, in its subfolders too when
        /// recursive. extensions is null, for all files: the only form the code uses.</summary>
        public static java.util.Iterator iterateFiles(java.io.File directory, string[] extensions, bool recursive)
        {
            var files = new List<object>();
            var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            foreach (string file in Directory.EnumerateFiles(directory.getAbsolutePath(), "*", option))
                files.Add(new java.io.File(file));
            return new java.util.ListOf(files);
        }
    }
}
