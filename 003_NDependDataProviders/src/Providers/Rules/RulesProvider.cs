/*
 * Turns an issues set into per-rule grid results and a filtered rule tree for display.
 * GetRulesData drives it: GetRulesResult groups issues by rule, builds one QueryResult per rule
 * with issues through GetRuleResult, adds an empty result for each remaining rule, and records
 * each rule's status in m_queriesStatus. That status map and the collected rule names then feed
 * RulesQueriesBuilderForGrid and GridRowsBuilder.PopulateRowsStatus, which produce the query rows,
 * and PopulateRulesQueries adds HTML rule descriptions. The instance carries state between these
 * steps, so GetRulesResult must run before the status map is read.
 */
using System;
using System.Collections.Generic;
using IxlaVel;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.Helpers;
using NDepend.Issue;
using NDepend.Project;
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.GridAdapter;
using NDepend.DataProviders.CQlinq.Model;
using NDepend.DataProviders.Providers.Rules.Model;

namespace NDepend.DataProviders.Providers.Rules
{
    public class RulesProvider
    {
        QueriesExecutor m_queriesExecutor = new QueriesExecutor();
        /// <summary>
        /// Scratch root for the issue hierarchy of a single rule. GetRulesResult replaces it with a
        /// new row before each GetRuleResult call, so each rule's hierarchy starts from an empty
        /// root.
        /// </summary>
        QueryResultRow m_root = new QueryResultRow();
        /// <summary>
        /// Maps rule name to status text: "critical" or "violation" for rules with issues, "rule"
        /// for rules without. This class only adds or overwrites entries and never removes them, so
        /// a reused provider keeps statuses from earlier calls.
        /// </summary>
        Dictionary<string,string> m_queriesStatus = new Dictionary<string,string>();
        
        /// <summary>
        /// Returns the provider's own dictionary, not a copy, so callers see later updates and
        /// their changes affect this provider.
        /// </summary>
        public Dictionary<string, string> GetQueriesStatus()
        {
            return m_queriesStatus;
        }
        /// <summary>
        /// Critical rules get "critical" and all others get "violation". Any earlier entry under
        /// the same name is overwritten.
        /// </summary>
        public void SetQueryStatus(NDepend.Issue.IRule rule)
        {
            
            if(rule.IsCritical)
            {
                m_queriesStatus[rule.Name] = "critical";
            }
            else
            {
                m_queriesStatus[rule.Name] = "violation";
            }
        }

        
        /// <summary>
        /// Builds the QueryResult for one rule from its issues. The rule must be a key of
        /// issuesByRule, or the indexer throws KeyNotFoundException; GetRulesResult only passes its
        /// keys. Columns come from the issues, then RowsParentHierarchyBuilder hangs the issues
        /// under m_root and GridRowsBuilder flattens them back into rows. With no issues, the
        /// result has only its name.
        /// </summary>
        private QueryResult GetRuleResult (IRule rule,IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ICompareContext comparecontext, Dictionary<IRule, List<IIssue>> issuesByRule)
        {
            QueryResult result  = new QueryResult();
            // Records the status as a side effect. GetRulesResult relies on this to tell rules
            // with issues from rules without.
            SetQueryStatus(rule);
            result.Name = rule.Name;
            var ruleIssues = issuesByRule[rule];
            
            if(ruleIssues.Count > 0)
            {
                // Only the first issue's column names are copied. For example, with three issues
                // the columns are added once, from issue one, and the counter just runs on for the
                // rest.
                int i = 0;
                foreach (var issue in ruleIssues)
                {
                    if(i ==0)
                    {
                        foreach (var col in issue.ColumnsNames)
                        {
                            result.Columns.Add(col);
                        }
                    }
                    i++;
                }


                // The builder works on the shared m_root, which the caller has just reset for this
                // rule. The debt formatter, diff and compare context are passed through to it.
                RowsParentHierarchyBuilder hb = new RowsParentHierarchyBuilder(m_root);
                hb.SetParentsForIssues(ruleIssues, issuesSet.DebtFormatter, issuesSetDiff, comparecontext);
                
                List<QueryResultRow> rows = new List<QueryResultRow>();
                GridRowsBuilder gb = new GridRowsBuilder();

                // Walks the hierarchy under m_root and appends the rows to the list passed by ref.
                gb.GetRowsForGrid(m_root,ref rows);

                result.Rows.AddRange(rows);
                
            }
            return result;
        }

        /// <summary>
        /// Produces one QueryResult per rule and, through issuesRules, the names of all rules in
        /// AllRules. Results for rules with issues come first, in the grouping dictionary's
        /// enumeration order, then an empty result for each rule that has no status yet. Example:
        /// AllRules A, B, C, with two issues on A and one issue on critical rule C, gives A
        /// ("violation"), C ("critical"), then B ("rule") with four default columns, and
        /// issuesRules {A, B, C}.
        /// </summary>
        public List<QueryResult> GetRulesResult(IProject project, IIssuesSet issuesSet, IIssuesSetDiff issueSetDiff, ICompareContext comparecontext, out HashSet<string> issuesRules)
        {
            issuesRules = new HashSet<string>();
            List<QueryResult> results = new List<QueryResult>();

            Dictionary<IRule, List<IIssue>> issuesByRule= new Dictionary<IRule, List<IIssue>>();
            
            // Groups issues by their rule object. A list is created only when a rule's first issue
            // arrives, so every list in issuesByRule has at least one issue.
            foreach (var issue in issuesSet.AllIssues)
            {
                if(!issuesByRule.ContainsKey(issue.Rule))
                {
                    issuesByRule[issue.Rule] = new List<IIssue>();
                }
                issuesByRule[issue.Rule].Add(issue);
            }
            
            foreach(var rule in issuesSet.AllRules)
            {
                issuesRules.Add(rule.Name);
            }

            
            foreach (var rule in issuesByRule.Keys)
            {
                // Fresh root per rule, so GetRuleResult builds each rule's hierarchy from an empty
                // row.
                m_root = new QueryResultRow();
                var result  = GetRuleResult(rule,issuesSet,issueSetDiff,comparecontext,issuesByRule);
                results.Add(result);
            }


            foreach(var rule in issuesSet.AllRules)
            {
                
                // A rule with no status got no GetRuleResult call, because it has no issues. It
                // gets status "rule" and a result with fixed column headers and no rows. A name
                // already present from an earlier call is skipped as well.
                if (!m_queriesStatus.ContainsKey(rule.Name))
                {
                    m_queriesStatus[rule.Name] = "rule";
                    var result = new QueryResult();
                    result.Name = rule.Name;
                    result.Columns.Add("Code Element");
                    result.Columns.Add("Severity");
                    result.Columns.Add("Debt");
                    result.Columns.Add("Annual Interest");
                    results.Add(result);
                }
                // The HashSet ignores names already added by the earlier loop over AllRules.
                issuesRules.Add(rule.Name);
            }

            return results; 
        }

        /// <summary>
        /// Builds a RuleDefinition for each query in the project's rule tree whose name is in
        /// issuesRules. It stores the query text and an HTML description under the rule name. If
        /// two queries share a name, the later one in AllQueriesRecursive order overwrites the
        /// earlier one.
        /// </summary>
        private static void PopulateRulesQueries(IProject project, HashSet<string> issuesRules, RulesData rulesData)
        {
            Dictionary <string, RuleDefinition> rulesQueries = new Dictionary<string,RuleDefinition>();

            var rootrulegroup = project.GetRulesInProjectFileAndInRuleFiles().RootParent;
            
            foreach (IQuery query in rootrulegroup.AllQueriesRecursive)
            {
                RuleDefinition ruledef = new RuleDefinition();
                string ruleName;
                // Queries without a readable name, or with a name outside issuesRules, are
                // skipped, and the RuleDefinition created above is discarded.
                if (query.QueryString.TryGetQueryName (out ruleName) && issuesRules.Contains (ruleName)) {
                    // The description always starts with the bold rule name. The description and
                    // how-to-fix sections follow only when present, in that order, and both are
                    // requested as HTML.
                    var desc = $"<i>Rule Name:&nbsp;&nbsp; </i><b>" + ruleName + "</b><br/>";
                  
                    ruledef.Query = query.QueryString;

                    bool hasHowToFix = query.QueryString.TryGetRuleHowToFix (StringFormattingKind.Html, out string howToFix);
                    bool hasQueryDesc = query.QueryString.TryGetQueryDescription (StringFormattingKind.Html, out string queryDescription);

                    if (hasQueryDesc)
                    {
                        desc += "<i>Rule Description:</i><br/>" + queryDescription + "<br/><br/>";
                    }

                    if (hasHowToFix)
                    {
                        desc += "<i>How to fix violations:</i><br/>" + howToFix;
                    }
                    ruledef.Description = desc;
                    rulesData.RulesDefinitions[ruleName] = ruledef;
                }


            }
        }

        /// <summary>
        /// Combines per-rule results, the filtered rule tree with statuses, and HTML rule
        /// definitions into one RulesData. Order matters: GetRulesResult fills m_queriesStatus and
        /// the rule-name set that the later steps read.
        /// </summary>
        public RulesData GetRulesData(IProject project, IIssuesSet issuesSet, IIssuesSetDiff issueSetDiff, ICompareContext comparecontext)
        {
            RulesData rulesData = new RulesData();

            var rootrulegroup = project.GetRulesInProjectFileAndInRuleFiles().RootParent;
           

            HashSet<string> rules;
            List<QueryResult> rulesResults = GetRulesResult(project, issuesSet, issueSetDiff, comparecontext, out rules);

            RulesQueriesBuilderForGrid rb = new RulesQueriesBuilderForGrid();
            // Builds a group and query tree limited to names in rules; RulesQueriesBuilderForGrid
            // drops trend metrics and empty groups.
            QueryItem ruleQueries = rb.GetProjectRulesQueries(project, rootrulegroup, rules);

            List<QueryItem> rows = new List<QueryItem>();
            var queriesDescriptions = rootrulegroup.AllQueriesRecursive;
            Dictionary<string, IQuery> queries = new Dictionary<string, IQuery>();
            

            foreach (var query in queriesDescriptions)
            {
                queries[query.QueryString] = query;
            }

            
            GridRowsBuilder gb = new GridRowsBuilder();
            // Turns the tree into rows, together with the statuses that GetRulesResult recorded.
            gb.PopulateRowsStatus(ruleQueries,GetQueriesStatus(), ref rows,true);
            Queries queriesObj = new Queries();
            queriesObj.QueriesDef.AddRange(rows);
            queriesObj.Results.AddRange(rulesResults);
            rulesData.RulesResults = queriesObj;
            
            // Uses the same name set, so definitions are added only for rules that also appear in
            // the results.
            PopulateRulesQueries(project, rules, rulesData);
            
            return rulesData;
        }


    }
}
