/*
 * Turns the quality gates in an issues set into a one-table grid plus HTML descriptions.
 * GetQualityGatesData first builds the results through GetQualityGates, which writes one row per
 * gate with its status and value. When a diff holds an older version of that gate, the row also
 * gets a trend and the baseline value and status. GetQualityGatesData then fills the definitions
 * dictionary from each gate's query text. The parameterless GetQualityGates returns the fixed
 * header tree that is passed to GridRowsBuilder to produce the definitions list.
 */
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.GridAdapter;
using NDepend.DataProviders.CQlinq.Model;
using NDepend.DataProviders.Providers.QualityGates.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using NDepend.Issue;
using NDepend.Project;
using NDepend.CodeModel;
using NDepend.TechnicalDebt;
using NDepend.CodeQuery;
using NDepend.Helpers;

namespace NDepend.DataProviders.Providers.QualityGates
{
    public class QualityGatesProvider
    {
        /// <summary>
        /// Codes written to the Trend column. OK or KO tells whether the change is good or bad
        /// under the gate's MoreIsBad flag, and Up or Down tells only the direction.
        /// </summary>
        private const String TRENDVAL_NO_TREND = "NoTrend";
        private const String TRENDVAL_UP_OK = "UpOK";
        private const String TRENDVAL_UP_KO = "UpKO";
        private const String TRENDVAL_DOWN_OK = "DownOK";
        private const String TRENDVAL_DOWN_KO = "DownKO";
        private const String TRENDVAL_NO_CHANGE = "NoChange";

        /// <summary>
        /// Returns an unnamed root group holding a Quality Gates group with one leaf, all gates.
        /// That leaf's Name equals the Name given to the result table in GetQualityGates.
        /// </summary>
        public static QueryItem GetQualityGates()
        {
            QueryItem rootGroup = new QueryItem();
            rootGroup.Type = "group";
            rootGroup.IsGroup = true;

            QueryItem gatesGroup = new QueryItem();
            gatesGroup.Type = "passgate";
            gatesGroup.Name = "Quality Gates";
            QueryItem item = new QueryItem();
            item.Name = "all gates";
            item.Type = "passgate";
            gatesGroup.Childrens.Add(item);
            rootGroup.Childrens.Add(gatesGroup);

            return rootGroup;
        }

        /// <summary>
        /// Adds one RuleDefinition for each gate whose query text yields a name; gates with no name
        /// are skipped. The definition keeps the raw query and an HTML description built as the
        /// rule name, then the description if present, then the how-to-fix text if present. Indexer
        /// assignment means a later gate with the same name replaces the earlier entry.
        /// </summary>
        private static void PopulateQualityGatesQueries(IIssuesSet issuesSet, QualityGatesData qualityGatesData)
        {
            foreach (IQualityGate qualityGate in issuesSet.AllQualityGates)
            {
                RuleDefinition qualityGateDefinition = new RuleDefinition();
                String qualityGateName;
                if (NDepend.CodeQuery.ExtensionMethodsQuery.TryGetQueryName(qualityGate.QueryString, out qualityGateName))
                {
                    String description = "<i>Rule Name:&nbsp;&nbsp; </i><b>" + qualityGateName + "</b><br/>";
                    qualityGateDefinition.Query = qualityGate.QueryString;
                    // Add howtofix
                    String queryHowToFix;
                    bool hasQueryHowToFix = NDepend.CodeQuery.ExtensionMethodsQuery.TryGetRuleHowToFix(qualityGate.QueryString, StringFormattingKind.Html, out queryHowToFix);
                    // Add description
                    String queryDescription;
                    bool hasQueryDescription = NDepend.CodeQuery.ExtensionMethodsQuery.TryGetQueryDescription(qualityGate.QueryString, NDepend.Helpers.StringFormattingKind.Html, out queryDescription);
                    if (hasQueryDescription)
                        description = description + "<i>Rule Description:</i><br/>" + queryDescription + "<br/><br/>";

                    if (hasQueryHowToFix)
                        description = description + "<i>How to fix violations:</i><br/>" + queryHowToFix;

                    qualityGateDefinition.Description = description;
                    qualityGatesData.QualityGatesQueriesDefinitions[qualityGateName] = qualityGateDefinition;
                }
            }
        }

        /// <summary>
        /// Results are built before definitions. Each step reads the issues set on its own, so
        /// neither step uses the other's output.
        /// </summary>
        public QualityGatesData GetQualityGatesData(IProject project, IIssuesSet issuesSet, IIssuesSetDiff issueSetDiff, ICompareContext comparecontext)
        {
            QualityGatesData data = new QualityGatesData();
            data.QualityGatesResults = GetQualityGates(project, issuesSet, issueSetDiff, comparecontext);
            PopulateQualityGatesQueries(issuesSet, data);
            return data;
        }

        /// <summary>
        /// GetQualityGates appends row values in this same order, six per row, so a cell lines up
        /// with its column only while both orders agree.
        /// </summary>
        private static void AddColumnsToResult(QueryResult queryResult)
        {
            queryResult.Columns.Add("Name");
            queryResult.Columns.Add("Status");
            queryResult.Columns.Add("Trend");
            queryResult.Columns.Add("Baseline Value");
            queryResult.Columns.Add("Baseline Status");
            queryResult.Columns.Add("Value");
        }

        public Queries GetQualityGates(IProject project, IIssuesSet issuesSet, IIssuesSetDiff issueSetDiff, ICompareContext comparecontext)
        {
            List<QueryItem> queriesData = new List<QueryItem>();
            List<QueryResult> queryResults = new List<QueryResult>();

            // With no gates no result table is added, but the header definitions are still
            // produced below.
            if (issuesSet.AllQualityGates.Count() > 0)
            {
                List<QueryResultRow> qualityGateRows = new List<QueryResultRow>();
                QueryResult queryResultQualityGates = new QueryResult();
                queryResultQualityGates.Name = "all gates";
                AddColumnsToResult(queryResultQualityGates);

                // Row ids run from 0 in the enumeration order of AllQualityGates.
                uint i = 0;
                IIssuesSet olderIssuesSet = null;
                if (issueSetDiff != null) olderIssuesSet = issueSetDiff.OlderIssuesSet;

                foreach (var qualityGate in issuesSet.AllQualityGates)
                {
                    QueryResultRow resultRow = new QueryResultRow();
                    resultRow.Kind = "gate";
                    resultRow.Id = i;
                    resultRow.Values.Add(qualityGate.Name);
                    resultRow.Values.Add(qualityGate.Status.ToString());
                    // No trend is shown when there is no diff or the diff has no older version of
                    // this gate. Empty strings stand in for the two baseline cells so the row
                    // still has six values.
                    if (issueSetDiff == null || (issueSetDiff != null && issueSetDiff.OlderVersion(qualityGate) == null))
                    {
                        resultRow.Values.Add(TRENDVAL_NO_TREND);
                        resultRow.Values.Add("");
                        resultRow.Values.Add("");
                    }
                    else
                    {
                        IQualityGate olderVersion = issueSetDiff.OlderVersion(qualityGate);

                        String trendValue;
                        // Example: older value 10 and current value 12 give UpKO when MoreIsBad is
                        // true and UpOK when it is false. Older value 12 and current value 10 with
                        // MoreIsBad true give DownOK. Equal values give NoChange.
                        if (olderVersion.Value < qualityGate.Value)
                            trendValue = qualityGate.MoreIsBad ? TRENDVAL_UP_KO : TRENDVAL_UP_OK;
                        else if (olderVersion.Value > qualityGate.Value)
                            trendValue = qualityGate.MoreIsBad ? TRENDVAL_DOWN_OK : TRENDVAL_DOWN_KO;
                        else
                            trendValue = TRENDVAL_NO_CHANGE;

                        resultRow.Values.Add(trendValue);
                        resultRow.Values.Add(olderVersion.ValueString);
                        resultRow.Values.Add(olderVersion.Status.ToString());
                    }

                    resultRow.Values.Add(qualityGate.ValueString);
                    qualityGateRows.Add(resultRow);
                    i++;
                }

                queryResultQualityGates.Rows.AddRange(qualityGateRows);
                queryResults.Add(queryResultQualityGates);
            }

            GridRowsBuilder gridRowsBuilder = new GridRowsBuilder();
            // The header tree is rebuilt on each call. The status dictionary passed here is empty,
            // so PopulateRowsStatus gets no per-query statuses from this provider.
            gridRowsBuilder.PopulateRowsStatus(GetQualityGates(), new Dictionary<string, string>(), ref queriesData, true);

            Queries queries = new Queries();
            queries.QueriesDef.AddRange(queriesData);
            queries.Results.AddRange(queryResults);

            return queries;
        }

    }
}
