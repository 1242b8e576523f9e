// Stands in for the analysis engine: the namespaces that it builds from the type names, and the
// code base that it makes of the analysed projects: the application, and the third-party code of
// the framework projects, with the issues that the projects import. Java packages are flat: a
// namespace holds types, never namespaces.
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;
using NDepend.Core.IssueImpl;

namespace NDepend.Core.CodeModelImpl
{
    public sealed class NodeNamespace : NodeBase, INamespace
    {
        private readonly List<NodeType> m_Types;

        /// <summary>"a.b" for the types "a.b.C" and "a.b.C$D"; "" for types without a package.</summary>
        internal NodeNamespace(string name, NodeProject project, IEnumerable<NodeType> types)
        {
            m_KindOfNode = KindOfNode.BaseSynthesized;
            m_Name = name;
            m_Parent = project;
            m_Types = types.ToList();
            foreach (NodeType type in m_Types)
                type.m_ParentNamespace = this;
            SetNbLinesOfComment((uint)m_Types.Sum(type => type.NbLinesOfComment));
        }

        public override bool IsNamespace { get { return true; } }
        internal override uint? LinesOfCode { get { return SumOf(m_Types.Select(type => type.LinesOfCode)); } }
        public override IEnumerable<ISourceDecl> SourceDecls { get { return m_Types.SelectMany(type => type.SourceDecls); } }

        public ICppProject ParentProject { get { return (NodeProject)m_Parent; } }
        public IEnumerable<ICodeElement> DirectChildren { get { return m_Types; } }
        public IEnumerable<INamespace> ChildNamespaces { get { return new INamespace[0]; } }
        public IEnumerable<IType> ChildTypes { get { return m_Types; } }
        public uint? NbILInstructions { get { return (uint)m_Types.SelectMany(type => type.ListOfChildren.OfType<NodeMethod>()).Sum(method => (long)method.NbILInst); } }
        public uint NbTypes { get { return (uint)m_Types.Count; } }
        public uint NbMethods { get { return (uint)m_Types.Sum(type => (long)type.NbMethods); } }
        public uint NbFields { get { return (uint)m_Types.Sum(type => (long)type.NbFields); } }
        public uint NbNamespacesUsed { get { return (uint)m_Types.SelectMany(type => type.TypesUsed).Select(type => type.m_ParentNamespace).Where(ns => ns != this).Distinct().Count(); } }
        public uint NbNamespacesUsingMe { get { return (uint)m_Types.SelectMany(type => type.TypesUsingMe).Select(type => type.m_ParentNamespace).Where(ns => ns != this).Distinct().Count(); } }
    }

    /// <summary>
    /// The analysed projects; lines of code and comments are those of the application, and
    /// Methods holds the third-party methods too.
    /// </summary>
    public sealed class CodeBase : ICodeBase
    {
        public CodeBase(IEnumerable<NodeProject> projects)
        {
            Projects = projects.ToList();
            Application = new CodeBaseView(Projects.Where(project => !((NodeProject)project).IsFrameworkProject));
            ThirdParty = new CodeBaseView(Projects.Where(project => ((NodeProject)project).IsFrameworkProject));
            foreach (NodeBase node in Application.CodeElements.Concat(ThirdParty.CodeElements))
                node.ParentCodeBase = this;
            var imported = ImportedIssue.Of(Projects.Cast<NodeProject>()).ToLookup(issue => issue.Tool == ImportedIssue.FALSE_POSITIVES);
            ImportedIssues = imported[false].ToList();
            FalsePositives = imported[true].ToList();
        }

        /// <summary>The issues that the projects import from external checkers, and their false-positive entries.</summary>
        public IEnumerable<ImportedIssue> ImportedIssues { get; }
        internal IEnumerable<ImportedIssue> FalsePositives { get; }

        public ICodeBaseView Application { get; }
        public ICodeBaseView ThirdParty { get; }
        public IEnumerable<ICppProject> Projects { get; }
        public IEnumerable<IMethod> Methods { get { return Application.Methods.Concat(ThirdParty.Methods); } }

        public string Name { get { return "CodeBase"; } }
        public string FullName { get { return Name; } }
        public bool IsMember { get { return false; } }
        public bool IsType { get { return false; } }
        public bool IsNamespace { get { return false; } }
        public bool IsProject { get { return false; } }
        public IEnumerable<ICodeElement> Parents { get { return new ICodeElement[0]; } }
        public ICodeBase ParentCodeBase { get { return this; } }

        public uint? NbLinesOfCode { get { return NodeBase.SumOf(Application.Projects.Select(project => project.NbLinesOfCode)); } }
        public uint? NbLinesOfComment { get { return NodeBase.SumOf(Application.Projects.Select(project => project.NbLinesOfComment)); } }
        /// <summary>
        /// Coverage is never available in this stub; NDepend fills these when coverage data has
        /// been imported.
        /// </summary>
        public uint? NbLinesOfCodeCovered { get { return null; } }
        public uint? NbLinesOfCodeNotCovered { get { return null; } }
        public bool CoverageDataAvailable { get { return false; } }
        public double? PercentageCoverage { get { return null; } }
        public bool SourceFileDeclAvailable { get { return SourceDecls.Any(); } }
        public IEnumerable<ISourceDecl> SourceDecls { get { return Application.Projects.SelectMany(project => project.SourceDecls); } }
    }

    internal sealed class CodeBaseView : ICodeBaseView
    {
        internal CodeBaseView(IEnumerable<ICppProject> projects)
        {
            Projects = projects.ToList();
            Namespaces = Projects.SelectMany(project => project.ChildNamespaces).ToList();
            Types = Projects.SelectMany(project => project.ChildTypes).ToList();
            Methods = Types.SelectMany(type => type.ChildMethods).ToList();
            Fields = Types.SelectMany(type => type.DirectChildren.OfType<IField>()).ToList();
        }

        public IEnumerable<ICppProject> Projects { get; }
        public IEnumerable<INamespace> Namespaces { get; }
        public IEnumerable<IType> Types { get; }
        public IEnumerable<IMethod> Methods { get; }
        public IEnumerable<IField> Fields { get; }
        public IEnumerable<ICodeElement> CodeElements { get { return Projects.Concat<ICodeElement>(Namespaces).Concat(Types).Concat(Methods).Concat(Fields); } }
    }
}
