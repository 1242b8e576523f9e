using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.ProjectImpl;
using NDepend.Path;
using Xunit;

namespace Tests
{
    // data/plugins: an XML plugin report and a SARIF 1.0 report on files of data/sources, whose
    // path the test puts in place of $SOURCES.
    [Collection("Analysis")]
    public class PluginsAndSonarTests
    {
        [Fact]
        public void PluginReportsGiveIssuesAndSonarGetsTheFileDependencies()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "data"), sources = Path.Combine(data, "sources");
            string folder = Path.Combine(Path.GetTempPath(), "PluginsAndSonarTests-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            var reports = new List<string>();
            foreach (string report in new[] { "lint.xml", "lint.json" })
            {
                reports.Add(Path.Combine(folder, report));
                File.WriteAllText(reports.Last(), File.ReadAllText(Path.Combine(data, "plugins", report)).Replace("$SOURCES", sources));
            }
            var input = new PlatformAnalysisInput
            {
                ApplicationProjectsSimpleName = new[] { "Directory:" + sources },
                ExportedPlugins = reports,
                OutputFolder = Path.Combine(folder, "out").ToAbsoluteDirectoryPath()
            };
            PlatformAnalysisOutput output;
            XDocument dependencies;
            ProjectHelper.IsSonar = true;
            try
            {
                output = new JavaProviderImpl().Go(input);
                dependencies = XDocument.Load(Path.Combine(folder, "out", "SonarResult", "dependencies.xml"));
            }
            finally
            {
                ProjectHelper.IsSonar = false;
                Directory.Delete(folder, true);
            }

            var issues = output.Projects.Single(p => p.m_Name == "sources").ListOfChildrenType.Single(t => t.m_Name == "__ExternalIssues")
                .ListOfChildren.Select(i => (i.m_Name, i.ListOfSourceFileDecl[0].SourceFile.FullPath.ToString(), i.ListOfSourceFileDecl[0].BeginLine));
            string item = Path.Combine(sources, "shop", "model", "Item.java"), main = Path.Combine(sources, "shop", "app", "Main.java");
            Assert.Contains(("ShopLint|Design|NeverNegative|2|reserved is never negative|||", item, 22u), issues);
            Assert.Contains(("SarifLint||NestedConditional|0|Avoid conditional expressions in switch cases.|||", main, 15u), issues);

            // Item extends Priced. (Source files give no uses from method bodies, so Main's use of Item
            // is no edge.)
            var edges = dependencies.Descendants("Dependencies").SelectMany(d => d.Elements("file").Select(f => (d.Attribute("path").Value, f.Attribute("path").Value)));
            Assert.Contains((item, Path.Combine(sources, "shop", "model", "Priced.java")), edges);
        }
    }
}
