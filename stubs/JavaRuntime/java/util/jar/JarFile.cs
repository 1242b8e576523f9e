// Stand-in for java.util.jar: a jar read as the zip archive that it is.
using System.Collections.Generic;
using System.IO.Compression;

namespace java.util.jar
{
    public class JarEntry : java.lang.Object
    {
        internal readonly ZipArchiveEntry entry;

        internal JarEntry(ZipArchiveEntry entry)
        {
            this.entry = entry;
        }

        public virtual string getName() => entry.FullName;
        public virtual bool isDirectory() => entry.FullName.EndsWith("/");
    }

    public class JarFile : java.lang.Object
    {
        private readonly ZipArchive archive;

        /// <summary>
        /// Unlike java.util.jar.JarFile, which also reads the manifest and checks signed entries by
        /// default, this stub only opens the zip and turns open failures into java.io.IOException.
        /// </summary>
        public JarFile(string name)
        {
            try
            {
                archive = ZipFile.OpenRead(name);
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.IO.InvalidDataException || e is System.UnauthorizedAccessException)
            {
                throw new java.io.IOException(e.Message);
            }
        }

        public virtual Enumeration entries()
        {
            var entries = new List<object>();
            foreach (ZipArchiveEntry entry in archive.Entries)
                entries.Add(new JarEntry(entry));
            return new ListOf(entries);
        }

        /// <summary>The entry's bytes, read out of the archive at once.</summary>
        public virtual java.io.InputStream getInputStream(JarEntry entry)
        {
            var bytes = new System.IO.MemoryStream();
            using (var stream = entry.entry.Open())
                stream.CopyTo(bytes);
            bytes.Position = 0;
            return new EntryInputStream(bytes);
        }

        public virtual void close()
        {
            archive.Dispose();
        }

        private sealed class EntryInputStream : java.io.InputStream
        {
            internal EntryInputStream(System.IO.Stream stream) : base(stream)
            {
            }
        }
    }
}
