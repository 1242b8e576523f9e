/*
 * Compiles a batch of code query strings and runs each against a code base with just-my-code and
 * issue data attached. It turns each outcome into either tabular results or scalar metrics.
 * ExecuteQueries and ExecuteMetrics compile every string, then pass each compiled query to
 * TryGetQueryResult or TryGetMetricResult. For tables, the field m_root is replaced by a fresh row
 * before each query. RowsParentHierarchyBuilder then hangs the records under that row, and
 * GridRowsBuilder flattens the tree into the result's Rows.
 */
using NDepend.DataProviders.CQlinq.Model;
using NDepend.DataProviders.CQlinq.GridAdapter;

using IxlaVel;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using IxlaVel.Helpers;
using NDepend.Issue;
using NDepend.Project;
using NDepend.TechnicalDebt;

namespace NDepend.DataProviders.CQlinq;

public class QueriesExecutor
{
    /// <summary>
    /// GetQueriesStatus returns this same instance, not a copy, so changes made by callers are
    /// visible here.
    /// </summary>
    readonly Dictionary<string, string> m_queriesStatus = new ();

    public Dictionary<string, string> GetQueriesStatus()
    {
        return m_queriesStatus;
    }

    /// <summary>
    /// Returns false when the query did not compile (null success) or did not execute successfully.
    /// On success it appends the column names and flattened rows to queryResult and returns true.
    /// The context gets JustMyCode and the issue sets only when they are non-null, and
    /// IssuesSetDiff is attached only together with IssuesSet.
    /// </summary>
    bool TryGetQueryResult(IQueryCompiledSuccess queryCompiledSuccess, ICodeBaseView justMyCode, ICompareContext compareContext, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ref QueryResult queryResult)
    {
        IDebtFormatter debtFormatter = issuesSet.DebtFormatter;

        if (queryCompiledSuccess != null)
        {
            var executionContext = new QueryExecutionContext(queryCompiledSuccess.CodeBaseOnWhichToExecute);

            if (justMyCode != null)
                executionContext.JustMyCode = justMyCode;

            if (issuesSet != null)
            {
                executionContext.IssuesSet = issuesSet;
                if (issuesSetDiff != null)
                    executionContext.IssuesSetDiff = issuesSetDiff;
            }

            var executionResult = queryCompiledSuccess.Execute(executionContext);
            if (executionResult.Status == QueryExecutionStatus.Success)
            {
                var success = executionResult.SuccessResult;

                foreach (var columnname in success.ColumnsNames)
                    queryResult.Columns.Add(columnname);

                // Order matters: SetParents fills the tree under m_root first, and only then can
                // GetRowsForGrid walk it.
                RowsParentHierarchyBuilder rowsBuilder = new RowsParentHierarchyBuilder(m_root);
                rowsBuilder.SetParents(success.Records, issuesSet, issuesSetDiff, debtFormatter, queryResult.Name, compareContext);

                var rowsList = new List<QueryResultRow>();
                GridRowsBuilder gridRowsBuilder = new GridRowsBuilder();
                gridRowsBuilder.GetRowsForGrid(m_root, ref rowsList);
                queryResult.Rows.AddRange(rowsList);

                return true;
            }
        }
        return false;
    }

    QueryResultRow m_root = new QueryResultRow();

    /// <summary>
    /// Select the columns and rows to display for the queries
    /// </summary>
    public List<QueryResult> ExecuteQueries(IProject project, List<string> allqueries, Dictionary<string, IQuery> dicoQueries, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ICompareContext compareContext)
    {

        IDebtFormatter debtFormatter = issuesSet.DebtFormatter;
        ICodeBase codeBase = issuesSet.CodeBase;

        List<QueryResult> results = new List<QueryResult>();

        // With a compare context the queries compile against it, otherwise against the issues
        // set's code base. The just-my-code view is computed once and shared by every query in the
        // batch.
        var allQueriesCompiled = compareContext != null ? allqueries.CompileMany(compareContext) : allqueries.CompileMany(codeBase);
        var justMyCode = project.CodeQueries.CodeQueriesSet.ComputeJustMyCode(codeBase);
         // Build result set for rules queries
        foreach (var queryCompiled in allQueriesCompiled)
        {
            // A fresh root per query keeps one query's row tree from mixing with the next.
            m_root = new QueryResultRow();

            QueryResult queryresult = new QueryResult();

            if (dicoQueries != null && dicoQueries.ContainsKey(queryCompiled.OriginalQueryString))
            {
                IQuery iquery = dicoQueries[queryCompiled.OriginalQueryString];
            }

            // If no name is found in the source, Name stays null.
            if (queryCompiled.OriginalQueryString.TryGetQueryName(out var name))
            {
                queryresult.Name = name;
            }

            var queryCompiledSuccess = queryCompiled.QueryCompiledSuccess;
            // Queries that fail to compile or execute are left out, so results can hold fewer
            // entries than allqueries and positions need not match.
            if (TryGetQueryResult(queryCompiledSuccess, justMyCode, compareContext, issuesSet, issuesSetDiff, ref queryresult))
                results.Add(queryresult);
        }

        return results;
    }

    /// <summary>
    /// Only a successful single-scalar result that has a value yields a metric. A table result, a
    /// null scalar, a compile failure or an execution failure all return false and leave Value
    /// unassigned.
    /// </summary>
    bool TryGetMetricResult(IQueryCompiledSuccess queryCompiledSuccess, ICodeBaseView justMyCode, ICompareContext compareContext, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ref Providers.Metrics.Model.Metric metricResult)
    {
        IDebtFormatter debtFormatter = issuesSet.DebtFormatter;

        if (queryCompiledSuccess != null)
        {
            var executionContext = new QueryExecutionContext(queryCompiledSuccess.CodeBaseOnWhichToExecute);

            if (justMyCode != null)
                executionContext.JustMyCode = justMyCode;

            if (issuesSet != null)
            {
                executionContext.IssuesSet = issuesSet;
                if (issuesSetDiff != null)
                    executionContext.IssuesSetDiff = issuesSetDiff;
            }

            var executionResult = queryCompiledSuccess.Execute(executionContext);
            if (executionResult.Status == QueryExecutionStatus.Success)
            {
                var success = executionResult.SuccessResult;

                if (executionResult.SuccessResult.IsSingleScalarResult)
                {
                    if (executionResult.SuccessResult.SingleScalarValue.HasValue)
                    {
                        metricResult.Value = executionResult.SuccessResult.SingleScalarValue.Value;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Works like ExecuteQueries but keeps only queries that reduce to one scalar number, collected
    /// into a MetricList. A query without a name still adds a metric, with a null name, when its
    /// scalar is present.
    /// </summary>
    public Providers.Metrics.Model.MetricList ExecuteMetrics(IProject project, List<string> allqueries, Dictionary<string, IQuery> dicoQueries, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ICompareContext compareContext)
    {
        IDebtFormatter debtFormatter = issuesSet.DebtFormatter;
        ICodeBase codeBase = issuesSet.CodeBase;
        Providers.Metrics.Model.MetricList results = new Providers.Metrics.Model.MetricList();

        var allQueriesCompiled = compareContext != null ? allqueries.CompileMany(compareContext) : allqueries.CompileMany(codeBase);
        var justMyCode = project.CodeQueries.CodeQueriesSet.ComputeJustMyCode(codeBase);
        // Build result set for rules queries
        foreach (var queryCompiled in allQueriesCompiled)
        {
            m_root = new QueryResultRow();

            var metric= new Providers.Metrics.Model.Metric();

            if (dicoQueries != null && dicoQueries.ContainsKey(queryCompiled.OriginalQueryString))
            {
                IQuery iquery = dicoQueries[queryCompiled.OriginalQueryString];
            }

            if (queryCompiled.OriginalQueryString.TryGetQueryName(out var name))
            {
                metric.Name= name;
            }

            var queryCompiledSuccess = queryCompiled.QueryCompiledSuccess;
            if (TryGetMetricResult(queryCompiledSuccess, justMyCode, compareContext, issuesSet, issuesSetDiff, ref metric))
                results.AddMetric(metric);
        }

        return results;
    }

 }
