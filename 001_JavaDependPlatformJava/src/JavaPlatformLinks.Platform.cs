/*
 * Supplies the platform's fixed web addresses and a few code-query texts through IPlatformLinks.
 * Most members are getters that return constant strings, and several members share one value; for
 * instance, the debt-metric members all point to the same incomplete-debt section.
 * QualityGatesEvolutionQuery and PackageDependencyCycleRule look up a default query by name in the
 * default CQLinq group and return its text, while PackageDependencyCycleQuery returns an inline
 * query. The license methods format an id into a query string, and TransformMetricDefinitionUrl
 * rewrites metric documentation addresses and metric names.
 */
using System;
using System.Collections.Generic;
using NDepend.Base;
using NDepend.CodeQuery;
using NDepend.Core.CodeQueryImpl.InternalAPI;
using NDepend.Platform;

namespace JavaDepend.Platform.Java
{
    internal class JavaPlatformLinks : IPlatformLinks
    {
        public string ProductUrl
        {
            get { return "http://www.codetool.example"; }
        }

        public string SupportEmail
        {
            get { return "support@codetool.example"; }
        }

        public string SalesEmail
        {
            get { return "sales@codetool.example"; }
        }

        public string ProductEULA
        {
            get { return "http://www.codetool.example/EULA.aspx"; }
        }

        /// <summary>
        /// Concatenates the number into the page name, so version 5 gives a page name ending in V5;
        /// the number is not range-checked.
        /// </summary>
        public string MajorVersionWhatsNewUrl(int newMajorVersion)
        {
            return "http://www.codetool.example/ProductV" + newMajorVersion + ".aspx";
        }

        public string CollectErrorLogPage
        {
            get { return "http://www.codetool.example/ErrorLog.aspx"; }
        }

        public string RealeaseNotes
        {
            get { return "http://www.codetool.example/ReleaseNotes.aspx"; }
        }

        public string DownloadPage
        {
            get { return "http://www.codetool.example/ProductDownload.aspx";  }
        }

        public string PurchasePage
        {
            get { return "http://www.codetool.example/Purchase.aspx"; }
        }

        public string ConstraintsExtractedFromCode
        {
            get { return "http://www.codetool.example/ConstraintsExtractedFromCode.aspx"; }
        }

        /// <summary>
        /// This member and the two after it return the same section anchor, so all three cases lead
        /// to one page.
        /// </summary>
        public string DocDebtPDBMissing
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocDebtPDBMissingInBaseline
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocNoCoverageDataOnBaseline
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        /// <summary>
        /// string.Format inserts the id verbatim, so the caller must apply any encoding the id
        /// needs before passing it.
        /// </summary>
        public string GetRenewPageForThisLicenseId(string licenseId)
        {
            return string.Format("http://www.ndepend.com/renew?license={0}", licenseId);
        }

        /// <summary>
        /// The id is inserted the same verbatim way, and the fixed fragment after the parameter
        /// stays at the end of the result.
        /// </summary>
        public string GetDownloadPageForThisLicenseId(string licenseId)
        {
            return string.Format("http://www.ndepend.com/download?licenseid={0}#scroll2pro", licenseId);
        }

        /// <summary>
        /// The parameter is formatted in unchanged; its name says it arrives already encoded.
        /// </summary>
        public string GetManageActivationPageForThisLicenseId(string licenseIdEncoded)
        {
            return string.Format("http://www.ndepend.com/activation?info={0}", licenseIdEncoded);
        }

        /// <summary>
        /// Has the same path and anchor as DocReportingRulesViolation, which uses the other host.
        /// </summary>
        public string ReportingRulesViolation
        {
            get { return "http://www.codetool.example/Doc_CI_Report.aspx#CQLRule"; }
        }

        public string UserVoice
        {
            get { return "http://feedback.codetool.example/"; }
        }

        public string OverviewVideo
        {
            get { return "http://www.codetool.example/features/#overview"; }
        }

        /// <summary>
        /// Returns query text rather than a link, resolved through GetDefaultQueryStringWithName on
        /// every read; nothing is cached in this class.
        /// </summary>
        public string QualityGatesEvolutionQuery
        {
            get { return GetDefaultQueryStringWithName("Quality Gates Evolution"); }
        }

        /// <summary>
        /// Loads the default CQLinq query group, finds the query with the given name and returns
        /// its query string. The lookup's boolean result is not checked before foundQuery is read,
        /// so the name must match an existing default query.
        /// </summary>
        static string GetDefaultQueryStringWithName(string name)
        {
            var cqLinqGroupDefault = DefaultQueriesHelper.GetDefaultCQLinqCodeQueries();

            IQuery foundQuery;
            var found = QueriesHelper.TryGetQueryWithName(cqLinqGroupDefault, name, out foundQuery);
            var returnValue = foundQuery.QueryString;
            return returnValue;
        }


        public string DocTreemap
        {
            get { return "http://www.codetool.example/Doc_Treemap.aspx"; }
        }

        public string DocMatrix
        {
            get { return "http://www.codetool.example/Doc_Matrix.aspx"; }
        }

        public string DocGraph
        {
            get { return "http://www.codetool.example/Doc_VS_Arch.aspx"; }
        }

        public string DocCQLinqPerf
        {
            get { return "http://www.codetool.example/Doc_CQLinq_Perf.aspx"; }
        }

        public string DocCQLinqSyntax
        {
            get { return "http://www.codetool.example/Doc_CQLinq_Syntax.aspx"; }
        }

        public string DocTrend
        {
            get { return "http://www.codetool.example/Doc_Trend.aspx"; }
        }

        public string DocMetricsDefinitions
        {
            get { return "http://www.codetool.example/Metrics.aspx"; }
        }

        public string DocProductAPI
        {
            get { return "http://www.codetool.example/API/webframe.html"; }
        }

        public string DocCQLinqFeature
        {
            get { return "http://www.codetool.example/Doc_CQLinq_Features.aspx"; }
        }

        public string DocCQLToCQLinqConversion
        {
            get { return "http://www.codetool.example/Doc_CQLinq_CQL.aspx"; }
        }

        public string DocCQLinqDefaultRules
        {
            get { return "http://www.codetool.example/DefaultRules/webframe.html"; }
        }

        public string DocCriticalRulesAndBuildFailure
        {
            get { return "http://www.codetool.example/Doc_CI_CriticalRule.aspx"; }
        }

        /// <summary>
        /// Builds a new array of four label and address pairs on each read. Each address is made by
        /// concatenating two literals, which gives the same string as a single literal.
        /// </summary>
        public IEnumerable<Pair<string, string>> DocBuildProcessIntegration
        {
            get
            {
                return new Pair<string, string>[]
                       {
                         new Pair<string, string>("Integrate NDepend with TFS", "http://www."+"codetool.example/Doc_CI_TFS.aspx"),
                         new Pair<string, string>("Integrate NDepend with CruiseControl.NET", "http://www."+"codetool.example/Doc_CI_CCNet.aspx"),
                         new Pair<string, string>("Integrate NDepend with FinalBuilder", "http://www."+"codetool.example/Doc_CI_FinalBuilder.aspx"),
                         new Pair<string, string>("Integrate NDepend with TeamCity", "http://www."+"codetool.example/Doc_CI_TeamCity.aspx")
                       };
            }
        }

        public string DocAnalysisDetails
        {
            get { return "http://www.codetool.example/Doc_CI_Details.aspx"; }
        }

        public string DocCodeDiffInUI
        {
            get { return "http://www.codetool.example/Doc_VS_Diff.aspx"; }
        }

        public string DocCodeDiffInReport
        {
            get { return "http://www.codetool.example/Doc_CI_Diff.aspx"; }
        }

        public string DocCoverage
        {
            get { return "http://www.codetool.example/Coverage.aspx"; }
        }

        public string DocSourceFileRebasing
        {
            get { return "http://www.codetool.example/Doc_CI_Rebasing.aspx"; }
        }

        public string DocCustomizeReport
        {
            get { return "http://www.codetool.example/Doc_CI_Report.aspx"; }
        }

        public string DocAnalysisInputs
        {
            get { return "http://www.codetool.example/Doc_CI_Inputs.aspx"; }
        }

        public string DocDebt
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt"; }
        }

        public string DocMaintainability
        {
            get { return "http://www.codetool.example/Doc_Maintainability"; }
        }

        /// <summary>
        /// The members from here through DocBreakingPointMetric, and the two after them, all return
        /// the same incomplete-debt anchor.
        /// </summary>
        public string DocAllIssuesMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocDebtRatingMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocSeverity
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocDebtMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocAnnualInterestMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocAllDebtMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocAllAnnualInterestMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocBreakingPointMetric
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocRuleSetDoesntComputeDebt
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string DocDebtIncompleteBecauseNoCoverageData
        {
            get { return "http://www.codetool.example/Doc_TechnicalDebt#IncompleteDebt"; }
        }

        public string GettingStarted
        {
            get { return "http://www.codetool.example/GettingStarted.aspx"; }
        }

        public string ProductFeatures
        {
            get { return "http://www.codetool.example/Features.aspx"; }
        }

        public string WhiteBooksPage
        {
            get { return "http://www.codetool.example/WhiteBooks.aspx"; }
        }

        /// <summary>
        /// Returns the same address as ConstraintsExtractedFromCode.
        /// </summary>
        public string CodeRulesExtractedFromCode
        {
            get { return "http://www.codetool.example/ConstraintsExtractedFromCode.aspx"; }
        }

        public string MostRecentVersionXml
        {
            get { return "http://www.codetool.example/MostRecentVersion.xml"; }
        }

        public string CollectRunInfoPage
        {
            get { return "http://www.codetool.example/CollectRunInfo.aspx"; }
        }

        public string BuildOnTopUrl1
        {
            get { return "http://www.ikvm.net/"; }
        }

        /// <summary>
        /// Has the same path and anchor as DocFocusOnRecentRulesViolations, which uses the other
        /// host.
        /// </summary>
        public string FocusOnRecentRulesViolations
        {
            get { return "http://www.codetool.example/Doc_CI_Report.aspx#FocusOnRecentViolations"; }
        }

        /// <summary>
        /// Returns a whole CQLinq rule as a verbatim string, so its double-slash lines are part of
        /// the query text, not C# comments. It keeps only projects whose
        /// ContainsPackageDependencyCycle is set and true and only child packages whose Level is
        /// null. A per-project HashSet stops a package already placed in a cycle from being
        /// reported again as a suspect.
        /// </summary>
        public string PackageDependencyCycleQuery
        {
            get
            {
                return 
@"// <Name>Avoid namespaces dependency cycles</Name>
warnif count > 0
// This query lists all application namespaces dependency cyles.
// Each row shows a different cycle, prefixed with a namespace entangled in the cycle.
//
// To browse a cycle on the dependency graph or the dependency matrix, just right click
// a cycle cell and export namespaces matched to the dependency graph or matrix!
//
// In the matrix, dependency cycles are represented with red squares and black cells.
// To browse easily dependency cycles, the Matrix comes with the option:
//   --> Display Direct and Indirect Dependencies
//
// Read our white books relative to partitionning code, 
// to know more about namespaces dependency cycles, and why avoiding them 
// is a simple but efficient solution to architecture well your code base.
// http://www.codetool.example/WhiteBooks.aspx


// Optimization: restreint application assemblies set
// If some namespaces are mutually dependent
//  - They must be declared in the same assembly
//  - The parent assembly must ContainsPackageDependencyCycle
from assembly in Application.Projects
                 .Where(a => a.ContainsPackageDependencyCycle != null && 
                             a.ContainsPackageDependencyCycle.Value)

// Optimization: restreint namespaces set
// A namespace involved in a cycle necessarily have a null Level.
let namespacesSuspect = assembly.ChildPackages.Where(n => n.Level == null)

// hashset is used to avoid iterating again on namespaces already caught in a cycle.
let hashset = new HashSet<IPackage>()


from suspect in namespacesSuspect
   // By commenting this line, the query matches all namespaces involved in a cycle.
   where !hashset.Contains(suspect)

   // Define 2 code metrics
   // - Packages depth of is using indirectly the suspect namespace.
   // - Packages depth of is used by the suspect namespace indirectly.
   // Note: for direct usage the depth is equal to 1.
   let namespacesUserDepth = namespacesSuspect.DepthOfIsUsing(suspect)
   let namespacesUsedDepth = namespacesSuspect.DepthOfIsUsedBy(suspect)

   // Select PACKAGES that are both using and used by namespaceSuspect
   let usersAndUsed = from n in namespacesSuspect where 
                         namespacesUserDepth[n] > 0 && 
                         namespacesUsedDepth[n] > 0 
                      select n

   where usersAndUsed.Count() > 0

   // Here we've found namespace(s) both using and used by the suspect namespace.
   // A cycle involving the suspect namespace is found!
   let cycle = usersAndUsed.Concat(new[] { suspect  })

   // Fill hashset with namespaces in the cycle.
   // .ToArray() is needed to force the iterating process.
   let unused1 = (from n in cycle let unused2 = hashset.Add(n) select n).ToArray()

select new { suspect, cycle }
";
            }
        }

        /// <summary>
        /// Unlike PackageDependencyCycleQuery, this fetches a default query by name instead of
        /// inline text, and reads QueryString without checking the lookup result, so that default
        /// query must exist.
        /// </summary>
        public string PackageDependencyCycleRule
        {
            get
            {
                var cqLinqGroupDefault = DefaultQueriesHelper.GetDefaultCQLinqCodeQueries();

                IQuery foundQuery;
                var found = QueriesHelper.TryGetQueryWithName(cqLinqGroupDefault, "Avoid packages dependency cycles", out foundQuery);
                var returnValue = foundQuery.QueryString;
                return returnValue;
            }
        }

        #region ScreenCast

        public string ScreencastGettingStartedLink
        {
            get { return "http://s3.amazonaws.com/NDependOnlineDemos/GettingStarted_viewlet_swf.html"; }
        }

        public string ScreencastVisualProductBasicsLink
        {
            get { return "http://s3.amazonaws.com/NDependOnlineDemos/VisualNDependBasics_viewlet_swf.html"; }
        }

        public string ScreencastBuildAProjectAndAnalyzeItLink
        {
            get { return "http://s3.amazonaws.com/NDependOnlineDemos/GettingStartedProject_viewlet_swf.html"; }
        }

        /// <summary>
        /// This member and CollectAndCheckRunInfoPage return an empty string rather than null, so
        /// callers receive a non-null value.
        /// </summary>
        public string ConversionTrackingUrl
        {
            get { return ""; }
        }

        public string CollectAndCheckRunInfoPage
        {
            get { return ""; }
        }

        /// <summary>
        /// These four integration members use absolute addresses on their own host, separate from
        /// the pairs returned by DocBuildProcessIntegration.
        /// </summary>
        public string DocTFSIntegration
        {
            get { return "http://www.ndepend.com/docs/tfs-integration-ndepend/"; }
        }

        public string DocTeamCityIntegration
        {
            get { return "http://www.ndepend.com/docs/teamcity-integration-ndepend/"; }
        }

        public string DocSonaQubeIntegration
        {
            get { return "http://www.ndepend.com/docs/sonarqube-integration-ndepend/"; }
        }

        public string DocFinalBuilderIntegration
        {
            get { return "http://www.ndepend.com/docs/finalbuilder-integration-ndepend/"; }
        }

        /// <summary>
        /// This member and the three after it use a second host in place of the one most members
        /// use.
        /// </summary>
        public string SampleReportPage
        {
            get { return "http://www.sistertool.example/buildprocess"; }
        }

        public string DocAdvancedSearch
        {
            get { return "http://www.sistertool.example/Doc_VS_Search"; }
        }

        public string DocFocusOnRecentRulesViolations
        {
            get { return "http://www.sistertool.example/Doc_CI_Report.aspx#FocusOnRecentViolations"; }
        }

        public string DocReportingRulesViolation
        {
            get { return "http://www.sistertool.example/Doc_CI_Report.aspx#CQLRule"; }
        }


        #endregion

        /// <summary>
        /// Lowercases the whole input first, then applies four case-insensitive replacements in
        /// order. Text outside the replaced parts therefore stays lowercase, while each replacement
        /// inserts its own casing; for example, a fragment #ILCC becomes #ilcc after lowering and
        /// then #ByteCodeCC.
        /// </summary>
        public string TransformMetricDefinitionUrl(string metricDefinitionUrl)
        {
            // After this line the input is all lowercase, so the mixed-case host pattern below
            // matches only because the comparison ignores case.
            metricDefinitionUrl = metricDefinitionUrl.ToLower();
            metricDefinitionUrl =
                metricDefinitionUrl.Replace("http://www.codetool.example/metrics.aspx", "http://www.legacytool.example/Metrics.aspx", StringComparison.OrdinalIgnoreCase);
            
            //some metrics defn have "NbILInst" corresponding to ndepend but we have byte code even if we keep IL concept for fetching and css class matter
            metricDefinitionUrl =
                metricDefinitionUrl.Replace("NbBCInstructions", "NbByteCodeInstructions", StringComparison.OrdinalIgnoreCase);
            // None of these renames produces text that another one matches, so their order does
            // not change the result.
            metricDefinitionUrl =
                metricDefinitionUrl.Replace("ILCC", "ByteCodeCC", StringComparison.OrdinalIgnoreCase);
            metricDefinitionUrl =
                metricDefinitionUrl.Replace("BCNestingDepth", "ByteCodeNestingDepth", StringComparison.OrdinalIgnoreCase);

            return metricDefinitionUrl;
        }

        public string EditionsComparison
        {
            get { return "http://www.codetool.example/Editions.aspx"; }
        }
    }
}
