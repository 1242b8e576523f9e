using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NDepend.Core.ProjectImpl;
using NDepend.DataProviders;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/plugins: an XML plugin report and a SARIF 1.0 report on files of data/sources, whose
    // path the test puts in place of $SOURCES. Item.java's false-positive marker covers lines 11 to
    // 13, where the XML report has a FieldsOnlySet and an Undocumented finding.
    [Collection("Analysis")]
    public class PluginsAndSonarTests
    {
        [Fact]
        public void PluginReportsGiveIssuesAndSonarGetsTheFileDependencies()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data"), sources = Path.Combine(data, "sources");
            string folder = Path.Combine(Path.GetTempPath(), "PluginsAndSonarTests-" + Guid.NewGuid()), output = Path.Combine(folder, "out");
            Directory.CreateDirectory(folder);
            var args = new[] { output, "Directory:" + sources, "--sonar" }.ToList();
            foreach (string report in new[] { "lint.xml", "lint.json" })
            {
                File.WriteAllText(Path.Combine(folder, report), File.ReadAllText(Path.Combine(data, "plugins", report)).Replace("$SOURCES", sources));
                args.AddRange(new[] { "--plugin-report", Path.Combine(folder, report) });
            }
            JToken rules;
            XElement issues;
            XDocument dependencies;
            try
            {
                Assert.Equal(0, Program.Main(args.ToArray()));
                rules = JObject.Parse(File.ReadAllText(Path.Combine(output, "rules.json")))["RulesResults"];
                issues = XElement.Load(Path.Combine(output, "issues-sources.xml"));
                dependencies = XDocument.Load(Path.Combine(output, "analysis", "SonarResult", "dependencies.xml"));
            }
            finally
            {
                ProjectHelper.IsSonar = false;
                Directory.Delete(folder, true);
            }

            // The marker drops the finding of the rule it names, not the other one.
            Assert.Equal(new[] { "ShopLint violation", "NeverNegative violation", "FieldsOnlySet rule", "Undocumented violation", "SarifLint violation", "NestedConditional violation" },
                rules["QueriesDef"].Select(q => q["Name"] + " " + q["Type"]));
            Assert.Equal(new[] { "sources", "reserved is never negative" }, rules["Results"].Single(r => (string)r["Name"] == "NeverNegative")["Rows"].Single(r => !(bool)r["p"])["Values"].Values<string>());
            string item = Path.Combine(sources, "shop", "model", "Item.java"), main = Path.Combine(sources, "shop", "app", "Main.java");
            Assert.Equal(new[] { ("NeverNegative", item, "22"), ("Undocumented", item, "13"), ("NestedConditional", main, "15") },
                issues.Descendants("Issue").Select(i => ((string)i.Attribute("Name"), (string)i.Attribute("Path"), (string)i.Attribute("Line"))));

            // Item extends Priced. (Source files give no uses from method bodies, so Main's use of Item
            // is no edge.)
            var edges = dependencies.Descendants("Dependencies").SelectMany(d => d.Elements("file").Select(f => (d.Attribute("path").Value, f.Attribute("path").Value)));
            Assert.Contains((item, Path.Combine(sources, "shop", "model", "Priced.java")), edges);
        }
    }
}
