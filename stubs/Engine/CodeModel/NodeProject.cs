// Stands in for the analysis engine: project nodes, which hold the types, and the project as a
// platform analysis delivers it (project file, hash, version, language, source files).
using System;
using System.Collections.Generic;
using Mono.Cecil.Cil;
using NDepend.Core.CodeModelImpl;
using NDepend.Helpers.SourceCode;
using NDepend.Path;

namespace NDepend.Core.CodeModelImpl
{
    public abstract class NodeProject : NodeBase
    {
        public readonly List<NodeType> ListOfChildrenType = new List<NodeType>();

        /// <summary>Every type of the project, nested ones included: the platform attaches each
        /// type to its project directly.</summary>
        public IList<NodeType> ListOfAllChildrenType { get { return ListOfChildrenType; } }

        public bool IsFrameworkProject { get { return Has(BooleanAttributes2.IsFrameworkProject); } }
    }
}

namespace NDepend.Core.CodeModelImpl.PlatformAnalysis
{
    public abstract class NodeProjectForAnalysis : NodeProject
    {
        private IAbsoluteFilePath m_ProjectFilePath;
        private uint m_MainModuleFileHash;
        private Version m_Version;
        private DocumentLanguage m_LanguageType;
        private bool m_SourceFound;

        public IList<SourceFile> SourceFiles;

        public IAbsoluteFilePath ProjectFilePath { get { return m_ProjectFilePath; } }
        public uint MainModuleFileHash { get { return m_MainModuleFileHash; } }
        public Version Version { get { return m_Version; } }
        public DocumentLanguage LanguageType { get { return m_LanguageType; } }
        public bool SourceFound { get { return m_SourceFound; } }
        public bool IsFramework { get { return IsFrameworkProject; } }

        public void SetProjectFilePath(IAbsoluteFilePath path) { m_ProjectFilePath = path; }
        public void SetMainModuleFileHash(uint hash) { m_MainModuleFileHash = hash; }
        public void SetVersion(Version version) { m_Version = version; }
        public void SetLanguageType(DocumentLanguage language) { m_LanguageType = language; }
        public void SetSourceFound(bool found) { m_SourceFound = found; }
    }
}
