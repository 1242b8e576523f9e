// Stands in for the analysis engine: project nodes, which hold the types, and the project as a
// platform analysis delivers it (project file, version, source files). A project's
// level is 0 when it uses no other project, else one more than the highest level it uses, and null
// in or above a dependency cycle.
using System;
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;
using Mono.Cecil.Cil;
using NDepend.Core.CodeModelImpl;
using NDepend.Helpers.SourceCode;
using NDepend.Path;

namespace NDepend.Core.CodeModelImpl
{
    public abstract class NodeProject : NodeBase, ICppProject
    {
        public readonly List<NodeType> ListOfChildrenType = new List<NodeType>();
        /// <summary>Built by the engine from the type names after the analysis.</summary>
        internal readonly List<NodeNamespace> m_Namespaces = new List<NodeNamespace>();

        /// <summary>Every type of the project, nested ones included: the platform attaches each
        /// type to its project directly.</summary>
        public IList<NodeType> ListOfAllChildrenType { get { return ListOfChildrenType; } }

        public bool IsFrameworkProject { get { return Has(BooleanAttributes2.IsFrameworkProject); } }

        internal override uint? LinesOfCode { get { return SumOf(ListOfChildrenType.Select(type => type.LinesOfCode)); } }
        public override IEnumerable<ISourceDecl> SourceDecls { get { return ListOfChildrenType.SelectMany(type => type.SourceDecls); } }
        public IEnumerable<ICodeElement> DirectChildren { get { return m_Namespaces; } }
        public IEnumerable<INamespace> ChildNamespaces { get { return m_Namespaces; } }
        public IEnumerable<IType> ChildTypes { get { return ListOfChildrenType; } }
        public uint NbNamespaces { get { return (uint)m_Namespaces.Count; } }
        public uint NbTypes { get { return (uint)ListOfChildrenType.Count; } }
        public uint NbMethods { get { return (uint)ListOfChildrenType.Sum(type => (long)type.NbMethods); } }
        public uint NbFields { get { return (uint)ListOfChildrenType.Sum(type => (long)type.NbFields); } }
        public uint NbTypesUsingMe { get { return (uint)ListOfChildrenType.SelectMany(type => type.TypesUsingMe).Where(type => type.m_Parent != this).Distinct().Count(); } }
        public uint NbTypesUsed { get { return (uint)ListOfChildrenType.SelectMany(type => type.TypesUsed).Where(type => type.m_Parent != this).Distinct().Count(); } }
        public uint? ProjectLevel { get { return Level(new HashSet<NodeProject>()); } }

        private uint? Level(HashSet<NodeProject> path)
        {
            if (!path.Add(this))
                return null;
            var levels = ListOfChildrenType.SelectMany(type => type.TypesUsed).Select(type => type.m_Parent as NodeProject)
                .Where(project => project != null && project != this).Distinct().Select(project => project.Level(path)).ToList();
            path.Remove(this);
            return levels.Contains(null) ? null : levels.Count == 0 ? 0 : levels.Max() + 1;
        }
    }
}

namespace NDepend.Core.CodeModelImpl.PlatformAnalysis
{
    public abstract class NodeProjectForAnalysis : NodeProject
    {
        private IAbsoluteFilePath m_ProjectFilePath;

        public IList<SourceFile> SourceFiles;

        public IAbsoluteFilePath ProjectFilePath { get { return m_ProjectFilePath; } }
        public bool IsFramework { get { return IsFrameworkProject; } }

        public void SetProjectFilePath(IAbsoluteFilePath path) { m_ProjectFilePath = path; }
        // The hash, version, language and source flag that the platform sets are read by nothing here.
        public void SetMainModuleFileHash(uint hash) { }
        public void SetVersion(Version version) { }
        public void SetLanguageType(DocumentLanguage language) { }
        public void SetSourceFound(bool found) { }
    }
}
