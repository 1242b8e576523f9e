using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java;
using NDepend.Attributes;
using NDepend.Core.Analysis;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.IssueImpl;
using NDepend.DataProviders.CQlinq.GridAdapter;
using NDepend.DataProviders.Providers.Issues;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/rules/rules.jar: `javac --release 8 -g -d out data/rules/shop/*.java
    // data/java/jarchitect/cqlinq/CQLinqConstraint.java` then `jar cf data/rules/rules.jar -C out .`,
    // in tests/. Its critical rule "Avoid complex methods" matches Pricing.discount, "Avoid huge types"
    // matches nothing, and its gate "Methods in the application" fails at 14 methods.
    [Collection("Analysis")]
    public class RulesTests
    {
        private static string Data(params string[] path)
        {
            return Path.Combine(new[] { AppContext.BaseDirectory, "data" }.Concat(path).ToArray());
        }

        [Fact]
        public void TheStartWritesTheIssuesRulesGatesAndBuildSummaryOfAJarWithRules()
        {
            var files = Run.Start(Data("rules", "rules.jar"), "--hub", "<a href=\"http://hub.example/7\">hub</a>");

            JToken critical = JObject.Parse(files["issues.json"])["IssuesReults"]["Results"].Single(r => (string)r["Name"] == "Critical issues");
            Assert.Equal(new[] { "rules", "shop", "Pricing", "discount(int,boolean,boolean)", "Avoid complex methods" }, critical["Rows"].Select(r => (string)r["Values"][0]));

            JToken rules = JObject.Parse(files["rules.json"])["RulesResults"];
            Assert.Equal(new[] { "Code Rules critical", "Avoid huge types rule", "Avoid complex methods critical" }, rules["QueriesDef"].Select(q => q["Name"] + " " + q["Type"]));
            Assert.Equal(new[] { "discount(int,boolean,boolean)", "4", "fts:20min_ts:1200", "Critical" }, rules["Results"].Single(r => (string)r["Name"] == "Avoid complex methods")["Rows"].Last()["Values"].Values<string>());
            Assert.Empty(rules["Results"].Single(r => (string)r["Name"] == "Avoid huge types")["Rows"]);
            JToken discount = JObject.Parse(files["codemetrics-rules.json"])["ChildsMetrics"]["shop"]["ChildsMetrics"]["shop.Pricing"]["ChildsMetrics"]["shop.Pricing.discount(int,boolean,boolean)"];
            Assert.Equal("10y", (string)discount["Metrics"]["RulesSummary"]["FormattedBreakingPoint"]);

            JToken gate = JObject.Parse(files["qualitygates.json"])["QualityGatesResults"]["Results"].Single()["Rows"].Single();
            Assert.Equal(new[] { "Methods in the application", "Fail", "NoTrend", "", "", "14 methods" }, gate["Values"].Values<string>());

            string html = files["buildsummary.html"];
            foreach (string figures in new[] { "1 failed, 0 warned, 0 passed", "1 critical violated, 1 violated, 1 ok", "0 blocker, 1 critical, 0 major, 0 minor, 0 info", "<a href=\"http://hub.example/7\">hub</a>" })
                Assert.Contains(figures, html);
        }

        // sample.jar's one rule annotation has no "<Name>" header, so it gives no rule.
        [Fact]
        public void WithNoRuleTheBuildSummaryRendersWithZeros()
        {
            string html = Run.Start(Data("java", "sample.jar"))["buildsummary.html"];

            Assert.DoesNotContain("$(", html);
            Assert.Contains("0 failed, 0 warned, 0 passed", html);
            Assert.Contains("0 critical violated, 0 violated, 0 ok", html);
        }

        // With the sources' folder to search, the matched method has its position in Pricing.java.
        [Fact]
        public void WithTheSourcesTheProjectListsItsIssuesAndTheDebtIsRated()
        {
            var files = Run.Start(Data("rules", "rules.jar"), "--dir", Data("rules"));

            var issue = System.Xml.Linq.XElement.Parse(files["issues-rules.xml"]).Descendants("Issue").Single();
            Assert.Equal(new[] { "Avoid complex methods", Data("rules", "shop", "Pricing.java"), "8", "Critical", "20" },
                new[] { "Name", "Path", "Line", "Severity", "Debt" }.Select(name => (string)issue.Attribute(name)));

            // 12 lines take 180 minutes to develop: 20 minutes of debt are 11.11% (C).
            JToken summary = JObject.Parse(files["dashboard.json"])["RulesSummary"];
            Assert.Equal((11.11, "C"), ((double)summary["DebtPercent"], (string)summary["DebtRank"]));
        }

        /// <summary>
        /// Gates over the value 1 that warn, pass or fail (W, P, F); rules over the projects,
        /// violated or not (v, o), critical in capitals.
        /// </summary>
        private static IssuesSet Evaluate(CodeBase codeBase, string gates, string rules)
        {
            var thresholds = new Dictionary<char, string> { { 'W', "warnif value > 0" }, { 'P', "failif value > 5" }, { 'F', "failif value > 0" } };
            var gateQueries = gates.Select((status, i) => new CodeRuleAttribute("// <Name>G" + i + "</Name>\n// <QualityGate></QualityGate>\n" + thresholds[status] + "\n1") { Active = true });
            var ruleQueries = rules.Select((rule, i) => new CodeRuleAttribute("// <Name>R" + i + "</Name>\nwarnif count " + (char.ToLower(rule) == 'v' ? "> 0" : "< 0") + "\nApplication.Projects")
            {
                Active = true,
                IsCriticalRule = char.IsUpper(rule)
            });
            return RulesEvaluation.Evaluate(codeBase, new[] { ("Code Rules", gateQueries.Concat(ruleQueries)) });
        }

        [Fact]
        public void SinceABaselineGatesAndNonCriticalRulesCountWhatTheirNamesSay()
        {
            AnalysisResult analysis = Run.Platform(new PlatformAnalysisInput { ApplicationProjectsSimpleName = new[] { Data("rules", "rules.jar") } },
                input => new CodeBaseAnalysis(new JavaProviderImpl(), new JavaPlatformLinks(), new DotNetPlatformCodeModelHelpers()).Go(input));
            // Gates warn then pass, pass then fail, pass then warn; rules become violated, then stop.
            IssuesSet newer = Evaluate(analysis.CodeBase, "PFW", "vVoO");
            IssuesSet older = Evaluate(analysis.CodeBase, "WPP", "oOvV");

            var summary = new IssuesProvider().GetIssuesSummary(analysis.Project, analysis.CodeBase, newer, new IssuesSetDiff(newer, older, new CompareContext(analysis.CodeBase, analysis.CodeBase, new DotNetPlatformCodeModelHelpers())));

            Assert.Equal((1, 1, 2), (summary.NbWarnGatesFixed, summary.NbPassGatesAdded, summary.NbPassGatesFixed));
            Assert.Equal((1, 1, 1, 1), (summary.NbExecutedViolationsAdded, summary.NbExecutedViolationsFixed, summary.NbExecutedCriticalViolationsAdded, summary.NbExecutedCriticalViolationsFixed));
            // Without an issues set the issues grid lists its queries with no issue.
            var issuesGrid = new IssuesProvider().GetIssuesData(analysis.Project, analysis.CodeBase, newer.DebtFormatter, null, null, null).IssuesReults;
            Assert.Contains(issuesGrid.QueriesDef, q => q.Name == "Critical issues");
            Assert.All(issuesGrid.QueriesDef, q => Assert.Equal(0, q.NbRows));
            // An issue on a project is an assembly row.
            Assert.Equal("assembly", RecordHelper.GetRowFromRecord(newer.AllIssues.First().Record, newer.DebtFormatter, null, null).Kind);
        }
    }
}
