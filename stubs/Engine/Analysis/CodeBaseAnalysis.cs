// Stands in for the analysis engine: the analysis step. It hands the input to the platform, builds
// the namespaces from the type full names and makes a code base of the projects, with the project
// whose rules are the code rules that the platform found in the analysed code, and the issues set
// of those rules.
using System.Collections.Generic;
using System.Linq;
using NDepend.Attributes;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.CodeQueryImpl.InternalAPI;
using NDepend.Core.IssueImpl;
using NDepend.Platform;
using NDepend.Project;

namespace NDepend.Core.Analysis
{
    /// <summary>
    /// Analyses with one platform; its links and code model helpers serve the engine.
    /// </summary>
    public sealed class CodeBaseAnalysis
    {
        private readonly IPlatformAnalysis m_Platform;

        public CodeBaseAnalysis(IPlatformAnalysis platform, IPlatformLinks platformLinks, IPlatformCodeModelHelpers platformCodeModelHelpers)
        {
            m_Platform = platform;
            PlatformLinks = platformLinks;
            PlatformCodeModelHelpers = platformCodeModelHelpers;
        }

        public IPlatformLinks PlatformLinks { get; }
        /// <summary>Tells the elements of two analyses that may be the same.</summary>
        public IPlatformCodeModelHelpers PlatformCodeModelHelpers { get; }

        /// <summary>
        /// The project's rules run on the code base into the issues set.
        /// </summary>
        public AnalysisResult Go(PlatformAnalysisInput input)
        {
            PlatformAnalysisOutput output = m_Platform.Go(input);
            foreach (NodeProject project in output.Projects)
                foreach (var types in project.ListOfChildrenType.GroupBy(type => type.FullName.Substring(0, System.Math.Max(type.FullName.LastIndexOf('.'), 0))))
                    project.m_Namespaces.Add(new NodeNamespace(types.Key, project, types));
            var codeBase = new CodeBase(output.Projects);
            var ruleGroups = new[] { (AnalysedProject.CODE_RULES, (IEnumerable<CodeRuleAttribute>)output.CodeRules.Keys) }.Concat(codeBase.ImportedIssues.GroupBy(issue => issue.Tool)
                .Select(tool => (tool.Key, tool.Select(issue => issue.Rule).Distinct().Select(rule => new CodeRuleAttribute(ImportedIssue.RuleQuery(tool.Key, rule)) { Active = true })))).ToList();
            var analysedProject = new AnalysedProject(ruleGroups);
            DefaultQueriesHelper.ProjectQueries = analysedProject.RootParent.AllQueriesRecursive.ToList();
            return new AnalysisResult(codeBase, analysedProject, RulesEvaluation.Evaluate(codeBase, ruleGroups));
        }
    }

    public sealed class AnalysisResult
    {
        public readonly CodeBase CodeBase;
        public readonly AnalysedProject Project;
        public readonly IssuesSet IssuesSet;

        internal AnalysisResult(CodeBase codeBase, AnalysedProject project, IssuesSet issuesSet)
        {
            CodeBase = codeBase;
            Project = project;
            IssuesSet = issuesSet;
        }
    }

    /// <summary>
    /// The project of an analysis: its rules are the code rules found in the code, in one group
    /// named like the exporter's CODE_RULES_TITLE, and beside it a group per imported tool with a
    /// rule per rule name met; just my code is the application.
    /// </summary>
    public sealed class AnalysedProject : IProject, IProjectCodeQueries, ICodeQueriesSet
    {
        internal const string CODE_RULES = "Code Rules";

        internal AnalysedProject(IEnumerable<(string Category, IEnumerable<CodeRuleAttribute> Rules)> ruleGroups)
        {
            RootParent = new QueryGroup("", new IQuery[0], ruleGroups.Select(group =>
                (IGroup)new QueryGroup(group.Category, group.Rules.Select(rule => (IQuery)new Query(rule.QueryString)).ToList(), new IGroup[0])).ToList());
        }

        public IProjectCodeQueries CodeQueries { get { return this; } }
        public ICodeQueriesSet CodeQueriesSet { get { return this; } }
        public IGroupOfGroups RootParent { get; }

        public ICodeQueriesSet GetRulesInProjectFileAndInRuleFiles()
        {
            return this;
        }

        public ICodeBaseView ComputeJustMyCode(ICodeBase codeBase)
        {
            return codeBase.Application;
        }
    }

    internal sealed class QueryGroup : IGroup
    {
        internal QueryGroup(string name, IEnumerable<IQuery> childQueries, IEnumerable<IGroup> childGroups)
        {
            Name = name;
            ChildQueries = childQueries;
            ChildGroups = childGroups;
        }

        public string Name { get; }
        public IEnumerable<IQuery> ChildQueries { get; }
        public IEnumerable<IGroup> ChildGroups { get; }
        public IEnumerable<IQuery> AllQueriesRecursive { get { return ChildQueries.Concat(ChildGroups.SelectMany(group => group.AllQueriesRecursive)); } }
    }

    internal sealed record Query(string QueryString) : IQuery;
}
