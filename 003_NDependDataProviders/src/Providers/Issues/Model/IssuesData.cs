/*
 * Bundles a query-results container with rule definitions keyed by string. IssuesReults is null
 * until assigned, while the dictionary exists from construction.
 */
using NDepend.DataProviders.CQlinq.Model;

namespace NDepend.DataProviders.Providers.Issues.Model;

public class IssuesData
{
    Queries m_issuesReults;
    public Queries IssuesReults
    {
        get { return m_issuesReults; }
        set { m_issuesReults = value; }
    }

    readonly Dictionary<string, RuleDefinition> m_issuesRulesDefinitions = new();
    public Dictionary<string, RuleDefinition> IssuesRulesDefinitions
    {
        get { return m_issuesRulesDefinitions; }
    }
}
