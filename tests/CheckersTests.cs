using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.DataProviders;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/checkers: the Eclipse project app has two source folders: src/checkers/Tidy.java has an
    // unused import on line 3 (CheckStyle) and more/checkers/Catcher.java an empty catch block on
    // line 8 (PMD) and the complex grade(int) under a false-positive marker. pair.jar holds
    // checkers.Pair, made from pair/checkers/Pair.java (`javac --release 8 -g -d out` then `jar cf`),
    // whose equals comes without hashCode (FindBugs) and whose parse has an empty catch block on line 21.
    [Collection("Analysis")]
    public class CheckersTests
    {
        private static readonly string Checkers = Path.Combine(AppContext.BaseDirectory, "data", "checkers");
        private static readonly string Tidy = Path.Combine(Checkers, "app", "src", "checkers", "Tidy.java");
        private static readonly string Catcher = Path.Combine(Checkers, "app", "more", "checkers", "Catcher.java");
        private static readonly string Pair = Path.Combine(Checkers, "pair", "checkers", "Pair.java");

        [Fact]
        public void EachOptionsFindingsAreIssuesOfTheOutputsAndASecondRunReusesTheCheckStyleReports()
        {
            string output = Path.Combine(Path.GetTempPath(), "CheckersTests-" + Guid.NewGuid());
            var args = new List<string> { output, Path.Combine(Checkers, "app", ".project"), Path.Combine(Checkers, "pair.jar"),
                Path.Combine(AppContext.BaseDirectory, "data", "rules", "rules.jar"), "--dir", Path.Combine(Checkers, "pair"), "--checkstyle" };
            Func<string, JObject> file = name => JObject.Parse(File.ReadAllText(Path.Combine(output, name)));
            try
            {
                Assert.Equal(0, Program.Main(args.Concat(new[] { "--pmd", "--findbugs" }).ToArray()));

                // Each tool is a group of the rules met, beside the code rules; a row is named after
                // the issue's method, else its project.
                JToken rules = file("rules.json")["RulesResults"];
                Assert.Equal(new[] { "Code Rules", "Avoid huge types", "Avoid complex methods", "Pmd", "EmptyCatchBlock", "CheckStyle", "imports.UnusedImportsCheck", "FindBugs", "HE_EQUALS_NO_HASHCODE" },
                    rules["QueriesDef"].Select(q => (string)q["Name"]));
                Func<string, string> rows = rule => string.Join(", ", rules["Results"].Single(r => (string)r["Name"] == rule)["Rows"].Where(r => !(bool)r["p"]).Select(r => (string)r["Values"][0]));
                Assert.Equal("parse(String), parse(String,String)", rows("EmptyCatchBlock"));
                Assert.Equal("app", rows("imports.UnusedImportsCheck"));
                Assert.Equal("equals(Object)", rows("HE_EQUALS_NO_HASHCODE"));
                // The marker above grade(int) drops its issue of the rule it names.
                Assert.Equal("discount(int,boolean,boolean)", rows("Avoid complex methods"));

                JToken medium = file("issues.json")["IssuesReults"]["Results"].Single(r => (string)r["Name"] == "Medium issues");
                Assert.Equal(4, medium["Rows"].Count(r => (string)r["k"] == "issue"));
                Assert.Equal(5, (int)file("dashboard.json")["RulesSummary"]["AllIssues"]);
                Assert.Contains("1 critical violated, 4 violated, 1 ok", File.ReadAllText(Path.Combine(output, "buildsummary.html")));

                // At the finding's file and line; FindBugs' file, relative to the jar's folder, is not
                // there, so the issue is at its method, whose source the jar's --dir finds.
                Func<string, IEnumerable<(string, string, string)>> issues = project => XElement.Load(Path.Combine(output, "issues-" + project + ".xml")).Descendants("Issue")
                    .Select(i => ((string)i.Attribute("Name"), (string)i.Attribute("Path"), (string)i.Attribute("Line")));
                Assert.Equal(new[] { ("EmptyCatchBlock", Catcher, "8"), ("imports.UnusedImportsCheck", Tidy, "3") }, issues("app"));
                Assert.Equal(new[] { ("EmptyCatchBlock", Pair, "21"), ("HE_EQUALS_NO_HASHCODE", Pair, "14") }, issues("pair"));

                // The CheckStyle report of an unchanged file is not written again (named with '\' on
                // Windows: on Linux, a file of Plugins); without their options PMD and FindBugs find nothing.
                string report = Path.Combine(output, "analysis", "Plugins", "CheckStyle\\" + Tools.HashWithMD5(Tidy.ToLower()) + ".xml");
                DateTime written = File.GetLastWriteTimeUtc(report);
                Assert.Equal(0, Program.Main(args.ToArray()));
                Assert.Equal(written, File.GetLastWriteTimeUtc(report));
                Assert.Equal(new[] { "Code Rules", "Avoid huge types", "Avoid complex methods", "CheckStyle", "imports.UnusedImportsCheck" },
                    file("rules.json")["RulesResults"]["QueriesDef"].Select(q => (string)q["Name"]));
            }
            finally
            {
                Directory.Delete(output, true);
            }
        }

        [Fact]
        public void ParseSourceFilesWithPMDWritesAReportPerFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CheckersTests-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            JavaSourceAnalyzer analyzer = new JavaSourceAnalyzer(new PlatformAnalysisInput.Excludes(new string[0])) { m_productdir = AppContext.BaseDirectory };
            try
            {
                analyzer.ParseSourceFilesWithPMD(Path.Combine(folder, "PMD"), "customrules.xml", new List<string> { Catcher, Tidy });

                // Each report is named by the MD5 of the lower-cased path, after a '\' (Windows): on
                // Linux, a file beside the folder given.
                string Report(string file) => File.ReadAllText(Path.Combine(folder, "PMD\\" + Tools.HashWithMD5(file.ToLower()) + ".xml"));
                Assert.Contains("beginline=\"8\"", Report(Catcher));
                Assert.DoesNotContain("<violation", Report(Tidy));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
