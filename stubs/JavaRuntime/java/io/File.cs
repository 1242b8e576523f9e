// Stand-in for java.io.File: a path on the local file system.
namespace java.io
{
    public class File : java.lang.Object
    {
        private readonly string path;

        public File(string path)
        {
            this.path = path;
        }

        public virtual bool exists() => System.IO.File.Exists(path) || System.IO.Directory.Exists(path);
        public virtual bool isDirectory() => System.IO.Directory.Exists(path);
        /// <summary>
        /// Also resolves ".." segments, unlike Java's getAbsolutePath.
        /// </summary>
        public virtual string getAbsolutePath() => System.IO.Path.GetFullPath(path);
        public virtual string getName() => System.IO.Path.GetFileName(path);
    }
}
