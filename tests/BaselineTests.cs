using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/baseline/v1/store.jar and v2/store.jar: in data/baseline/<v>, `javac --release 8 -g -d out
    // store/*.java ../../java/jarchitect/cqlinq/CQLinqConstraint.java` then `jar cf store.jar -C out .`.
    // v2 simplifies Pricing.discount (its critical issue is fixed), adds the complex Cart.ship (a
    // new issue) whose lambda renames that of add, and removes Legacy; the gate "Methods in the
    // application" goes from 15 (fail) to 14 (warn).
    [Collection("Analysis")]
    public class BaselineTests
    {
        private static string Data(string version)
        {
            return Path.Combine(AppContext.BaseDirectory, "data", "baseline", version, "store.jar");
        }

        private static (string, string) Row(JToken row)
        {
            return ((string)row["Values"][0], (string)row["t"]);
        }

        [Fact]
        public void TheStartComparesTheInputWithTheBaseline()
        {
            DateTime before = DateTime.UtcNow;
            var files = Run.Start(Data("v2"), "--baseline", Data("v1"));
            Func<string, JObject> file = name => JObject.Parse(files[name]);

            // Added, changed, unchanged, and the renamed lambda that the platform matches.
            var methods = file("metrics.json")["Results"].Single(r => (string)r["Name"] == "Methods")["Rows"].Select(Row);
            Assert.Equal(new[] { ("Cart", "C"), ("Cart()", ""), ("ship(int,boolean,boolean)", "A"), ("add(int)", ""), ("lambda$add$1(int,int)", ""), ("lambda$ship$0(int)", "A"),
                ("Pricing", "C"), ("Pricing()", ""), ("discount(int,boolean,boolean)", "C"), ("total(int,int)", "") }, methods.SkipWhile(r => r.Item1 != "Cart"));

            JToken issues = file("issues.json")["IssuesReults"]["Results"];
            Func<string, IEnumerable<(string, string)>> issueRows = name => issues.Single(r => (string)r["Name"] == name)["Rows"].Select(Row).Skip(2);
            Assert.Equal(new[] { ("Cart", "C"), ("ship(int,boolean,boolean)", "A"), ("Avoid complex methods", "A") }, issueRows("Critical issues added since baseline"));
            Assert.Equal(new[] { ("Pricing", "C"), ("discount(int,boolean,boolean)", "C"), ("Avoid complex methods", "R") }, issueRows("All issues fixed since baseline"));

            // The removed type is one type less; the failing gate is fixed.
            JObject dashboard = file("dashboard.json");
            Assert.InRange(((DateTime)dashboard["BaseLineDate"]).ToUniversalTime(), before, DateTime.UtcNow);
            Assert.Equal(new[] { 4, 5, 12, 14 }, new[] { "NbTypes", "OldNbTypes", "NbMethods", "OldNbMethods" }.Select(name => (int)dashboard["TypesSummary"][name]));
            Assert.Equal(new[] { 1, 1, 1, 1, 1 }, new[] { "AllIssuesadded", "AllIssuesfixed", "NbCriticalAdded", "NbCriticalFixed", "NbFailGatesFixed" }.Select(name => (int)dashboard["RulesSummary"][name]));

            JToken gate = file("qualitygates.json")["QualityGatesResults"]["Results"].Single()["Rows"].Single();
            Assert.Equal(new[] { "Methods in the application", "Warn", "DownOK", "15 methods", "Fail", "14 methods" }, gate["Values"].Values<string>());

            // Old against new; the new method has no baseline element, and still its complexity.
            JToken pricing = file("codemetrics-store.json")["ChildsMetrics"]["store"]["ChildsMetrics"]["store.Pricing"];
            Assert.Equal((2, 4), ((int)pricing["ChildsMetrics"]["store.Pricing.discount(int,boolean,boolean)"]["Metrics"]["CyclomaticComplexitySummary"]["CC"],
                (int)pricing["ChildsMetrics"]["store.Pricing.discount(int,boolean,boolean)"]["Metrics"]["CyclomaticComplexitySummary"]["OldCC"]));
            Assert.Equal((0.0, 20 / 480.0, 1), ((double)pricing["Metrics"]["RulesSummary"]["Debt"], (double)pricing["Metrics"]["RulesSummary"]["OldDebt"], (int)pricing["Metrics"]["RulesSummary"]["AllIssuesfixed"]));
            JToken ship = file("codemetrics-store.json")["ChildsMetrics"]["store"]["ChildsMetrics"]["store.Cart"]["ChildsMetrics"]["store.Cart.ship(int,boolean,boolean)"]["Metrics"];
            Assert.Equal((4, 0, 1), ((int)ship["CyclomaticComplexitySummary"]["CC"], (int)ship["CyclomaticComplexitySummary"]["OldCC"], (int)ship["RulesSummary"]["AllIssuesadded"]));
            // 20 minutes of debt at 2 minutes a year break even in 10 years.
            Assert.Equal("10y", (string)ship["RulesSummary"]["FormattedBreakingPoint"]);
            Assert.Equal(("ship(int,boolean,boolean)", "A"), Row(file("rules.json")["RulesResults"]["Results"].Single(r => (string)r["Name"] == "Avoid complex methods")["Rows"].Last()));
        }
    }
}
