// Stands in for the analysis engine: the issues that the platform imports from external checkers. The
// platform records each as a field of a project's "__Violations.__ExternalIssues" type, named
// "tool|ruleset|rule|priority|message|package|class|method" and declared at the finding's file and line.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NDepend.CodeModel;
using NDepend.Core.CodeModelImpl;
using NDepend.Issue;

namespace NDepend.Core.IssueImpl
{
    /// <summary>
    /// An imported issue is on the method of the recorded package, class and method names, else on
    /// the class, else on the project that holds it. Its position is the recorded one where that
    /// file exists, else its element's own.
    /// </summary>
    public sealed class ImportedIssue : IImportedIssue
    {
        /// <summary>The tool whose entries are no issues: "rule:start:end" marks the rule's false positives.</summary>
        internal const string FALSE_POSITIVES = "FalsePositives";

        private ImportedIssue(NodeProject project, NodeBase field)
        {
            string[] parts = field.m_Name.Split('|');
            Tool = parts[0];
            Rule = parts[2];
            Message = parts[4];
            RelatedProject = project;
            NodeType type = project.ListOfChildrenType.FirstOrDefault(t => t.FullName == (parts[5] == "" ? parts[6] : parts[5] + "." + parts[6]));
            RelatedClass = type;
            RelatedMethod = type?.ListOfChildren.OfType<NodeMethod>().FirstOrDefault(method => method.SimpleName == parts[7]);
            ISourceDecl recorded = field.SourceDecls.FirstOrDefault();
            SourceDecl = recorded != null && File.Exists(recorded.SourceFile.FilePathString) ? recorded : ((ICodeContainer)CodeElement).SourceDecls.FirstOrDefault();
        }

        public string Tool { get; }
        public string Rule { get; }
        public string Message { get; }
        public IMethod RelatedMethod { get; }
        public IType RelatedClass { get; }
        public ICppProject RelatedProject { get; }
        internal ICodeElement CodeElement { get { return (ICodeElement)RelatedMethod ?? (ICodeElement)RelatedClass ?? RelatedProject; } }
        internal ISourceDecl SourceDecl { get; }

        internal static List<ImportedIssue> Of(IEnumerable<NodeProject> projects)
        {
            return projects.SelectMany(project => project.ListOfChildrenType.Where(type => type.FullName == "__Violations.__ExternalIssues")
                .SelectMany(type => type.ListOfChildren.Select(field => new ImportedIssue(project, field)))).ToList();
        }

        /// <summary>The query of a rule of an imported tool selects the tool's issues of that rule.</summary>
        internal static string RuleQuery(string tool, string rule)
        {
            return "// <Name>" + rule + "</Name>\nwarnif count > 0\nfrom i in ImportedIssues where i.Tool == \"" + tool + "\" && i.Rule == \"" + rule + "\" select new { i, i.Message }";
        }

        /// <summary>A false-positive entry drops the issues of its rule positioned in its file between its lines.</summary>
        internal bool Drops(IIssue issue)
        {
            string[] entry = Rule.Split(':');
            return issue.Rule.Name == entry[0] && issue.SourceDecl != null && issue.SourceDecl.SourceFile.FilePathString == SourceDecl.SourceFile.FilePathString
                && issue.SourceDecl.Line >= uint.Parse(entry[1]) && issue.SourceDecl.Line <= uint.Parse(entry[2]);
        }
    }
}
