// Stands in for the analysis engine: the comparison of a newer issues set with an older one.
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;
using NDepend.Core.Analysis;
using NDepend.Issue;

namespace NDepend.Core.IssueImpl
{
    /// <summary>
    /// An issue is in both sets when the other set has an issue of the rule of the same name on
    /// the element that the compare context matches with its own; rules and gates are matched by
    /// name.
    /// </summary>
    public sealed class IssuesSetDiff : IIssuesSetDiff
    {
        private readonly CompareContext m_CompareContext;
        private readonly HashSet<IIssue> m_Added;
        private readonly HashSet<IIssue> m_Fixed;

        public IssuesSetDiff(IIssuesSet newerIssuesSet, IIssuesSet olderIssuesSet, CompareContext compareContext)
        {
            NewerIssuesSet = newerIssuesSet;
            OlderIssuesSet = olderIssuesSet;
            m_CompareContext = compareContext;
            var older = new HashSet<(string, ICodeElement)>(olderIssuesSet.AllIssues.Select(issue => (issue.Rule.Name, issue.CodeElement)));
            var newer = new HashSet<(string, ICodeElement)>(newerIssuesSet.AllIssues.Select(issue => (issue.Rule.Name, compareContext.OlderVersion(issue.CodeElement))));
            m_Added = new HashSet<IIssue>(newerIssuesSet.AllIssues.Where(issue => !older.Contains((issue.Rule.Name, compareContext.OlderVersion(issue.CodeElement)))));
            m_Fixed = new HashSet<IIssue>(olderIssuesSet.AllIssues.Where(issue => !newer.Contains((issue.Rule.Name, issue.CodeElement))));
        }

        public IIssuesSet NewerIssuesSet { get; }
        public IIssuesSet OlderIssuesSet { get; }
        public IEnumerable<IIssue> AllIssuesAdded { get { return NewerIssuesSet.AllIssues.Where(m_Added.Contains); } }
        public IEnumerable<IIssue> AllIssuesFixed { get { return OlderIssuesSet.AllIssues.Where(m_Fixed.Contains); } }

        /// <summary>The added issues on the element of the newer code base or in it.</summary>
        public IEnumerable<IIssue> IssuesAdded(ICodeElement codeElement)
        {
            return NewerIssuesSet.AllIssuesIn(codeElement).Where(m_Added.Contains);
        }

        /// <summary>The fixed issues on the older version of the element or in it.</summary>
        public IEnumerable<IIssue> IssuesFixed(ICodeElement codeElement)
        {
            ICodeElement older = m_CompareContext.OlderVersion(codeElement);
            return older == null ? Enumerable.Empty<IIssue>() : OlderIssuesSet.AllIssuesIn(older).Where(m_Fixed.Contains);
        }

        public bool WasAdded(IIssue issue) { return m_Added.Contains(issue); }
        public bool WasFixed(IIssue issue) { return m_Fixed.Contains(issue); }
        public bool IsPresentInBothIssuesSet(IRule rule) { return OlderIssuesSet.AllRules.Any(older => older.Name == rule.Name); }
        public bool IsPresentInBothIssuesSet(IQualityGate qualityGate) { return OlderVersion(qualityGate) != null; }
        public bool WasNotViolatedAndIsViolated(IRule rule) { return NewerIssuesSet.IsViolated(rule) && !WasViolated(rule); }
        public bool IsNotViolatedAnymore(IRule rule) { return !NewerIssuesSet.IsViolated(rule) && WasViolated(rule); }
        public IQualityGate OlderVersion(IQualityGate qualityGate) { return OlderIssuesSet.AllQualityGates.FirstOrDefault(older => older.Name == qualityGate.Name); }

        private bool WasViolated(IRule rule) { return OlderIssuesSet.AllRules.Where(older => older.Name == rule.Name).Any(OlderIssuesSet.IsViolated); }
    }
}
