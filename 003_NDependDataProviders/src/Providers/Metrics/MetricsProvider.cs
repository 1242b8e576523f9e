/*
 * Produces the data for a metrics grid over four levels of code elements in JustMyCode: projects,
 * namespaces, types and methods. GetMetricsData builds a fixed header tree and one CQLinq query
 * string per level. It runs those queries through a QueriesExecutor, then has GridRowsBuilder
 * combine that executor's query statuses with the header tree, and wraps the definitions and
 * results in a Queries object. GetAllMetrics is a separate path: it gathers the project's rule
 * queries that TrendHelper accepts as trend metrics and passes them to the executor's metric
 * runner. Each call creates its own executor, and no state is kept between calls.
 */
using NDepend.CodeModel;
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.GridAdapter;
using NDepend.DataProviders.CQlinq.Model;
using NDepend.DataProviders.Providers.Metrics.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;
using NDepend.Project;
using NDepend.TechnicalDebt;
using NDepend.Issue;
using IxlaVel.Helpers;

namespace NDepend.DataProviders.Providers.Metrics
{
    class MetricsProvider
    {
        /// <summary>
        /// Builds the header tree root &gt; Code Elements &gt; four leaves. The leaf Names
        /// Projects, Namespaces, Types and Methods are the same strings as the &lt;Name&gt; tags in
        /// the queries built by the ICodeBase overload, and the leaves are added in the same order
        /// as those queries.
        /// </summary>
        private static QueryItem GetMetricsQueries(IProject project)
        {
            QueryItem metrics = new QueryItem();
            metrics.Type = "group";
            metrics.Name = "root";
            QueryItem codeElements = new QueryItem();
            codeElements.Type = "code";
            codeElements.Name = "Code Elements";
            metrics.Childrens.Add(codeElements);

            QueryItem projectMetrics = new QueryItem();
            projectMetrics.Name = "Projects";
            projectMetrics.Type = "assembly";
            codeElements.Childrens.Add(projectMetrics);
            QueryItem namespaceMetrics = new QueryItem();
            namespaceMetrics.Name = "Namespaces";
            namespaceMetrics.Type = "namespace";
            codeElements.Childrens.Add(namespaceMetrics);
            QueryItem typeMetrics = new QueryItem();
            typeMetrics.Name = "Types";
            typeMetrics.Type = "type";
            codeElements.Childrens.Add(typeMetrics);
            QueryItem methodMetrics = new QueryItem();
            methodMetrics.Name = "Methods";
            methodMetrics.Type = "method";
            codeElements.Childrens.Add(methodMetrics);

            return metrics;
        }

        /// <summary>
        /// Returns four CQLinq query strings in the order projects, namespaces, types, methods.
        /// Each query selects the element itself, its debt and annual interest, and size, coupling
        /// or complexity metrics. For each level a base query is written first. When CodeBaseHelper
        /// reports coverage for the code base, the base query is replaced by a variant that also
        /// selects PercentageCoverage, NbLinesOfCodeCovered and NbLinesOfCodeNotCovered.
        /// </summary>
        private static List<String> GetMetricsQueries(ICodeBase codeBase)
        {
            List<String> queries = new List<string>();
            // The leading line with the <Name> tag is inside the verbatim string, so it is part of
            // the query text and carries the query name.
            String projectsQuery = @"// <Name>Projects</Name>
                                        from a in JustMyCode.Projects
                                        select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,
                                        a.NbLinesOfComment,a.NbNamespaces,a.NbTypes,
                                        a.NbMethods,a.NbFields,a.NbTypesUsingMe,a.NbTypesUsed }";

            if (CodeBaseHelper.CoverageAvailable(codeBase))
            {
                projectsQuery = @"// <Name>Projects</Name>
                                        from a in JustMyCode.Projects
                                        select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,a.PercentageCoverage,
                                        a.NbLinesOfCodeCovered,a.NbLinesOfCodeNotCovered,
                                        a.NbLinesOfComment,a.NbNamespaces,a.NbTypes,
                                        a.NbMethods,a.NbFields,a.NbTypesUsingMe,a.NbTypesUsed }";

            }


            String namespacesQuery = @"// <Name>Namespaces</Name>
                                        from a in JustMyCode.Namespaces
                                        select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,
                                        a.NbLinesOfComment,a.NbTypes,
                                        a.NbMethods,a.NbFields,a.NbNamespacesUsed,a.NbNamespacesUsingMe }";
            
            // Besides the coverage fields, this namespace variant also selects NbILInstructions,
            // which the base namespace query does not.
            if (CodeBaseHelper.CoverageAvailable(codeBase))
            {
                namespacesQuery = @"// <Name>Namespaces</Name>
                                        from a in JustMyCode.Namespaces
                                        select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,a.NbILInstructions,a.PercentageCoverage,
                                        a.NbLinesOfCodeCovered,a.NbLinesOfCodeNotCovered,
                                        a.NbLinesOfComment,a.NbTypes,
                                        a.NbMethods,a.NbFields,a.NbNamespacesUsed,a.NbNamespacesUsingMe }";
            }

            String typesQuery = @"// <Name>Types</Name>
                                    from a in JustMyCode.Types
                                    select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,
                                    a.NbLinesOfComment,a.CyclomaticComplexity,
                                    a.NbMethods,a.NbFields,a.ABT,a.NbTypesUsingMe,a.NbTypesUsed,a.LCOM,a.LCOMHS}";

            // This type variant selects neither LCOM nor LCOMHS, so with coverage present the type
            // columns differ from the base query by more than the coverage fields.
            if (CodeBaseHelper.CoverageAvailable(codeBase))
            {
                typesQuery = @"// <Name>Types</Name>
                                    from a in JustMyCode.Types
                                    select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,a.PercentageCoverage,
                                    a.NbLinesOfCodeCovered,a.NbLinesOfCodeNotCovered,
                                    a.NbLinesOfComment,a.CyclomaticComplexity,
                                    a.NbMethods,a.NbFields,a.ABT,a.NbTypesUsingMe,a.NbTypesUsed}";
            }

            String methodsQuery = @"// <Name>Methods</Name>
                                    from a in JustMyCode.Methods
                                    select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,
                                    a.NbLinesOfComment,a.CyclomaticComplexity,
                                    a.NbMethodsCalled,
                                    a.NbMethodsCallingMe

                                    }";

            if (CodeBaseHelper.CoverageAvailable(codeBase))
            {
                methodsQuery = @"// <Name>Methods</Name>
                                    from a in JustMyCode.Methods
                                    select new { a,debt=a.AllDebt(),annualInterest=a.AllAnnualInterest(),a.NbLinesOfCode,a.PercentageCoverage,
                                    a.NbLinesOfCodeCovered,a.NbLinesOfCodeNotCovered,
                                    a.NbLinesOfComment,a.CyclomaticComplexity,
                                    a.NbMethodsCalled,
                                    a.NbMethodsCallingMe

                                    }";
            }

            // The order of this list matches the order of the header leaves built by the IProject
            // overload.
            queries.Add(projectsQuery);
            queries.Add(namespacesQuery);
            queries.Add(typesQuery);
            queries.Add(methodsQuery);
            return queries;
        }

        /// <summary>
        /// Returns the header definitions for the four level queries together with the results from
        /// running them. The header tree is built first and the queries are run next. Statuses are
        /// then read from the executor that ran the queries, and PopulateRowsStatus fills
        /// queriesData through its ref parameter.
        /// </summary>
        internal Queries GetMetricsData(IProject project, ICodeBase codeBase, IDebtFormatter debtFormatter, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ICompareContext comparecontext)
        {
            QueryItem metricsHeaders = GetMetricsQueries(project);
            List<QueryItem> queriesData = new List<QueryItem>();

            GridRowsBuilder gridRowsBuilder = new GridRowsBuilder();

            List<String> queries = GetMetricsQueries(codeBase);

            QueriesExecutor queryManager = new QueriesExecutor();
            List<QueryResult> queryResults = queryManager.ExecuteQueries(project, queries, null, issuesSet, issuesSetDiff,comparecontext);

            // queriesData is empty until this call fills it. This provider passes false as the
            // last argument, while QualityGatesProvider passes true.
            gridRowsBuilder.PopulateRowsStatus(metricsHeaders, queryManager.GetQueriesStatus(), ref queriesData, false);

            Queries newqueries = new Queries();
            newqueries.QueriesDef.AddRange(queriesData);
            newqueries.Results.AddRange(queryResults);

            return newqueries;
        }

        /// <summary>
        /// Walks RootParent.AllQueriesRecursive over the rules from the project file and the rule
        /// files, and keeps only the query strings that TrendHelper accepts as trend metrics. If
        /// none qualify, an empty list is still passed to ExecuteMetrics.
        /// </summary>
        internal MetricList GetAllMetrics(IProject project, ICodeBase codeBase, IDebtFormatter debtFormatter, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ICompareContext comparecontext)
        {
            List<String> queries = new List<String>();
            foreach (var query in project.GetRulesInProjectFileAndInRuleFiles().RootParent.AllQueriesRecursive)
            {
                if (TrendHelper.IsTrendMetric(query.QueryString))
                {
                    queries.Add(query.QueryString);
                }
            }

            QueriesExecutor queryManager = new QueriesExecutor();
            return queryManager.ExecuteMetrics(project, queries, null, issuesSet, issuesSetDiff, comparecontext);
        }
    }
}
