/*
 * Bundles everything known about one element: Kind, Name and Path strings, a list of child
 * CodeElement entries, and one summary object each for code lines, comments, coverage, issues and
 * cyclomatic complexity. CodeMetrics and CodeSummary hold it as their Metrics. Callers fill the
 * nested summaries in place through the getters or replace them through the setters.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class ElementInfo
    {
        string m_Kind;
        string m_Name;

        /// <summary>
        /// Every collection and summary field is created here, so a new ElementInfo can be filled
        /// through chains like info.CoverageSummary.PercentCoverage without null checks; only the
        /// three strings start null.
        /// </summary>
        List<CodeElement> m_childs = new List<CodeElement>();
        CodeLinesSummary m_CodeLinesSummary = new CodeLinesSummary();
        CommentsSummary m_CommentsSummary= new CommentsSummary();
        CoverageSummary m_CoverageSummary= new CoverageSummary();
        /// <summary>
        /// The IssuesSummary instance is exposed under the property name RulesSummary.
        /// </summary>
        IssuesSummary m_RulesSummary = new IssuesSummary();
        CyclomaticComplexitySummary m_CyclomaticComplexitySummary = new CyclomaticComplexitySummary();

        string m_path;

        /// <summary>
        /// The getter hands out the stored list itself, so items a caller adds to the returned list
        /// appear in this object.
        /// </summary>
        public List<CodeElement> Childs
        {
            get
            {
                return m_childs;
            }
            // Setters here store whatever reference they receive, including null, after which
            // chained access through that property throws NullReferenceException.
            set
            {
                m_childs = value;
            }
        }

        public CodeLinesSummary CodeLinesSummary
        {
            get
            {
                return m_CodeLinesSummary;
            }
            set
            {
                m_CodeLinesSummary = value;
            }
        }
        public CommentsSummary CommentsSummary
        {
            get
            {
                return m_CommentsSummary;
            }
            set
            {
                m_CommentsSummary = value;
            }
        }

        public CoverageSummary CoverageSummary
        {
            get
            {
                return m_CoverageSummary;
            }
            set
            {
                m_CoverageSummary = value;
            }
        }
        public CyclomaticComplexitySummary CyclomaticComplexitySummary
        {
            get
            {
                return m_CyclomaticComplexitySummary;
            }
            set
            {
                m_CyclomaticComplexitySummary = value;
            }
        }
        public IssuesSummary RulesSummary
        {
            get
            {
                return m_RulesSummary;
            }
            set
            {
                m_RulesSummary = value;
            }
        }

        public string Path
        {
            get
            {
                return m_path;
            }
            set
            {
                m_path = value;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        public string Kind
        {
            get
            {
                return m_Kind;
            }
            set
            {
                m_Kind = value;
            }
        }
    }
}
