// Stands in for the analysis engine: source files and positions in them, as the platform declares
// them for its code elements during an analysis.
using Mono.Cecil.Cil;
using NDepend.CodeModel;
using NDepend.Path;

namespace NDepend.Helpers.SourceCode
{
    public class SourceFile : ISourceFile
    {
        public uint Id;
        public readonly IAbsoluteFilePath FullPath;

        public SourceFile(IAbsoluteFilePath fullPath)
        {
            FullPath = fullPath;
        }

        public string FilePathString { get { return FullPath.ToString(); } }
    }

    public interface IPositionInSourceFile
    {
        SourceFile SourceFile { get; }
    }

    /// <summary>A code element's lines in a source file; it is declared at its first line.</summary>
    public class PositionInSourceFile : IPositionInSourceFile, ISourceDecl
    {
        public readonly uint BeginLine;

        public PositionInSourceFile(SourceFile sourceFile, uint beginLine, uint endLine)
        {
            SourceFileImpl = sourceFile;
            BeginLine = beginLine;
        }

        public SourceFile SourceFileImpl { get; }
        public SourceFile SourceFile { get { return SourceFileImpl; } }
        ISourceFile ISourceDecl.SourceFile { get { return SourceFileImpl; } }
        public uint Line { get { return BeginLine; } }
    }
}

namespace NDepend.Helpers.SourceCode.DuringAnalysis
{
    public class SourceFileAnalyzed : SourceFile
    {
        public SourceFileAnalyzed(IAbsoluteFilePath fullPath, DocumentLanguage language) : base(fullPath)
        {
        }
    }

    public static class AssemblyHashComputer
    {
        /// <summary>The first four bytes of the file's SHA-1; 0 for a missing file.</summary>
        public static uint Go(IAbsoluteFilePath path)
        {
            if (path == null || !System.IO.File.Exists(path.ToString()))
                return 0;
            using (var stream = System.IO.File.OpenRead(path.ToString()))
                return System.BitConverter.ToUInt32(System.Security.Cryptography.SHA1.HashData(stream), 0);
        }
    }
}
