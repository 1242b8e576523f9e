/*
 * Analyses a small jar in two ways. The start run writes a metrics JSON grid and a trend-metrics
 * XML. Each grid row is rebuilt into a chain of names through its parent ids, and its ancestors
 * and selected cells are checked. The second test analyses the jar through the platform with Java
 * query words converted and runs several queries. It checks that a query that does not compile is
 * left out while the others give the expected rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java;
using NDepend.Core.Analysis;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.CodeQueryImpl;
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/metrics/metrics.jar: `javac --release 8 -g -sourcepath ../java -d out metrics/*.java` then
    // `jar cf metrics.jar -C out metrics`, in tests/data/metrics.
    [Collection("Analysis")]
    public class MetricsTests
    {
        private static readonly string s_Jar = Path.Combine(AppContext.BaseDirectory, "data", "metrics", "metrics.jar");

        // A non-parent row's name, then the names of its type, namespace and project rows.
        private static string[] Chain(IEnumerable<JToken> rows, JToken row)
        {
            // Returns the name of the row whose Id equals the id stored under key; an id of 0 or
            // one with no row gives null. For the add(int) row this yields Counter, metrics and
            // metrics.
            string Name(string key) => (string)rows.SingleOrDefault(r => (int)r["Id"] == (int)row[key] && (int)row[key] != 0)?["Values"][0];
            return new[] { (string)row["Values"][0], Name("s"), Name("n"), Name("r") };
        }

        [Fact]
        public void TheStartWritesTheMetricsGridAndTheTrendMetricsOfAJar()
        {
            var files = Run.Start(s_Jar);

            var results = JObject.Parse(files["metrics.json"])["Results"].ToDictionary(r => (string)r["Name"]);
            // Rows marked p are parent rows and are skipped; every other row becomes its name
            // followed by its type, namespace and project names.
            string[][] Rows(string result) => results[result]["Rows"].Where(r => !(bool)r["p"]).Select(r => Chain(results[result]["Rows"], r)).ToArray();
            // Finds the column's position by name in the result's Columns list and reads that
            // index from the named non-parent row's Values.
            string Cell(string result, string name, string column) => (string)results[result]["Rows"]
                .Single(r => !(bool)r["p"] && (string)r["Values"][0] == name)["Values"][results[result]["Columns"].Values<string>().ToList().IndexOf(column)];

            Assert.Equal(new[] { new[] { "metrics", null, null, null } }, Rows("Projects"));
            Assert.Equal(new[] { new[] { "metrics", null, null, "metrics" }, new[] { "__Violations", null, null, "metrics" } }, Rows("Namespaces"));
            // Type rows have no type ancestor, so their second entry is null; the violations
            // namespace and type are reported with the jar's own.
            Assert.Equal(new[] { new[] { "Report", null, "metrics", "metrics" }, new[] { "Counter", null, "metrics", "metrics" }, new[] { "__ExternalIssues", null, "__Violations", "metrics" } }, Rows("Types"));
            Assert.Equal(new[] { "Report()", "print(Counter)", "Counter()", "add(int)", "get()" }, Rows("Methods").Select(r => r[0]));
            Assert.Equal(new[] { "add(int)", "Counter", "metrics", "metrics" }, Rows("Methods")[3]);
            Assert.Equal("3", Cell("Methods", "add(int)", "CyclomaticComplexity"));
            Assert.Equal("3", Cell("Types", "Counter", "NbMethods"));
            // The project's 5 is Report's two methods plus Counter's three listed above.
            Assert.Equal("5", Cell("Projects", "metrics", "NbMethods"));

            XElement metric = XDocument.Parse(files["trendmetrics.xml"]).Descendants("Metric").Single();
            Assert.Equal(new[] { "Total complexity", "7" }, new[] { (string)metric.Attribute("Name"), (string)metric.Attribute("Value") });
        }

        [Fact]
        public void AQueryWithASyntaxErrorIsDroppedWhileJavaWordsAndPlainQueriesRun()
        {
            // WordConversion is static, so this setting stays for later queries in the process; it
            // maps Java words such as IsDeprecated back to the original names before compiling.
            QueryCompiler.WordConversion = new CQLWordsConversion().FromPlatformSpecific2Original;
            AnalysisResult analysis = Run.Platform(new PlatformAnalysisInput { ApplicationProjectsSimpleName = new[] { s_Jar } },
                input => new CodeBaseAnalysis(new JavaProviderImpl(), new JavaPlatformLinks(), new DotNetPlatformCodeModelHelpers()).Go(input));

            // Each query string is run against the analysed project and its issue set.
            List<QueryResult> results = new QueriesExecutor().ExecuteQueries(analysis.Project, new List<string>
            {
                "// <Name>Broken</Name>\nfrom t in Application.Types where select t",
                "// <Name>Final types</Name>\nfrom t in Application.Types where t.IsFinal select new { t, Level = t.ParentProject.JarLevel }",
                "// <Name>Complex methods</Name>\nfrom m in JustMyCode.Methods where m.CyclomaticComplexity > 1 select new { m, m.CyclomaticComplexity }",
                "// <Name>Deprecated</Name>\nfrom f in Application.Fields where f.IsDeprecated select f",
                "// <Name>Annotations</Name>\nfrom t in Application.Types.Concat(ThirdParty.Types) where t.IsAnnotationClass select new { t, t.IsInTierJar, t.ParentProject.IsTierJar }",
                "// <Name>Elements</Name>\nfrom e in Application.Namespaces.Where(n => n.Name == \"metrics\").Cast<ICodeElement>().Concat(Application.Types.Where(t => t.Name == \"Counter\"))" +
                    ".Concat(Application.Methods.Where(m => m.ParentType.Name == \"Counter\")) select new { e, Members = e is IType ? new IMember[] { (IType)e }.Concat(((IType)e).ChildMethods) : null }",
            }, null, analysis.IssuesSet, null, null);

            // Broken has an empty where clause, yields no result, so the indices below start at
            // Final types.
            Assert.Equal(new[] { "Final types", "Complex methods", "Deprecated", "Annotations", "Elements" }, results.Select(r => r.Name));
            // Counter's project level shows as 1 in the second column.
            Assert.Equal(new[] { "Counter", "1" }, results[0].Rows.Single(r => !r.IsParent).Values);
            Assert.Equal(new[] { "add(int)", "3" }, results[1].Rows.Single(r => !r.IsParent).Values);
            Assert.Equal(new[] { "width" }, results[2].Rows.Single(r => !r.IsParent).Values);
            // The annotation types, java.lang.Deprecated and the rule annotation's, are not in the jar: third-party types.
            Assert.Equal(new[] { "Deprecated,True,True", "CQLinqConstraint,True,True" }, results[3].Rows.Where(r => !r.IsParent).Select(r => string.Join(",", r.Values)));
            // A namespace or type listed before its children is their parent row, in the records and in a cell's list.
            Assert.Equal(new[] { "metrics", "metrics", "Counter", "Counter()", "add(int)", "get()" }, results[4].Rows.Select(r => r.Values[0]));
            // Members is the second column, so SubResults[1] is the Counter row's list, whose
            // rows, parent rows included, match the records above.
            Assert.Equal(new[] { "metrics", "metrics", "Counter", "Counter()", "add(int)", "get()" }, results[4].Rows.Single(r => r.Values[0] == "Counter").SubResults[1].Rows.Select(r => r.Values[0]));
        }
    }
}
