// Stands in for the analysis engine's path library: absolute file and folder paths kept as given,
// with '/' and '\' both taken as separators.
namespace NDepend.Path
{
    public interface IAbsoluteFilePath
    {
        /// <summary>With its dot, e.g. ".jar"; empty when the name has none.</summary>
        string FileExtension { get; }
        string FileName { get; }
        string FileNameWithoutExtension { get; }
        IAbsoluteDirectoryPath ParentDirectoryPath { get; }
    }

    public interface IAbsoluteDirectoryPath
    {
        IAbsoluteFilePath GetChildFileWithName(string fileName);
    }

    public static class PathHelpers
    {
        /// <summary>
        /// Any string is taken as it stands, here and in ToAbsoluteDirectoryPath, with no check;
        /// NDepend.Path instead throws an ArgumentException for a string that is not a valid
        /// absolute path.
        /// </summary>
        public static IAbsoluteFilePath ToAbsoluteFilePath(this string path)
        {
            return new AbsolutePath(path);
        }

        public static IAbsoluteDirectoryPath ToAbsoluteDirectoryPath(this string path)
        {
            return new AbsolutePath(path);
        }

        private sealed class AbsolutePath : IAbsoluteFilePath, IAbsoluteDirectoryPath
        {
            private readonly string m_Path;

            internal AbsolutePath(string path)
            {
                m_Path = path;
            }

            private int LastSeparator { get { return m_Path.LastIndexOfAny(new[] { '/', '\\' }); } }

            public string FileName { get { return m_Path.Substring(LastSeparator + 1); } }

            public string FileExtension
            {
                get
                {
                    int dot = FileName.LastIndexOf('.');
                    return dot < 0 ? "" : FileName.Substring(dot);
                }
            }

            public string FileNameWithoutExtension
            {
                get { return FileName.Substring(0, FileName.Length - FileExtension.Length); }
            }

            public IAbsoluteDirectoryPath ParentDirectoryPath
            {
                get { return new AbsolutePath(m_Path.Substring(0, System.Math.Max(LastSeparator, 0))); }
            }

            public IAbsoluteFilePath GetChildFileWithName(string fileName)
            {
                return new AbsolutePath(System.IO.Path.Combine(m_Path, fileName));
            }

            public override string ToString()
            {
                return m_Path;
            }
        }
    }
}
