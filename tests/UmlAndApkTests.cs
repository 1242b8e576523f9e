using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.DataProviders;
using NDepend.Path;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/apk/greeter.apk: `smali assemble -o classes.dex data/apk/Greeter.smali` (Debian's
    // libsmali-java) then `zip -X data/apk/greeter.apk classes.dex`, in tests/.
    [Collection("Analysis")]
    public class UmlAndApkTests
    {
        private static PlatformAnalysisOutput Analyse(string input)
        {
            string folder = Path.Combine(Path.GetTempPath(), "UmlAndApkTests-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            var pIn = new PlatformAnalysisInput
            {
                ApplicationProjectsSimpleName = new[] { Path.Combine(AppContext.BaseDirectory, "data", input) },
                OutputFolder = Path.Combine(folder, "out").ToAbsoluteDirectoryPath()
            };
            try
            {
                return new JavaProviderImpl().Go(pIn);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // The UML check's issues are on the Externals project, in a file that is not there.
        [Fact]
        public void TheUmlModelsDifferencesFromTheCodeAreIssues()
        {
            string output = Path.Combine(Path.GetTempPath(), "UmlAndApkTests-" + Guid.NewGuid());
            try
            {
                Assert.Equal(0, Program.Main(new[] { output, Path.Combine(AppContext.BaseDirectory, "data", "java", "sample.jar"), "--uml", Path.Combine(AppContext.BaseDirectory, "data", "uml", "design.xmi") }));

                JToken rules = JObject.Parse(File.ReadAllText(Path.Combine(output, "rules.json")))["RulesResults"];
                Assert.Equal(new[] { "UML Validation", "MissingTypesInCode", "MissingMethodsInCode", "MissingInheritencesInCode" }, rules["QueriesDef"].Select(q => (string)q["Name"]));
                Assert.Equal(new[]
                {
                    "Externals: sample.Figure Type from UML, not found in code.",
                    "Externals: sample.Circle:resize method from UML, not found in code.",
                    "Externals: sample.Circle does not derive from sample.Figure as specified in UML",
                }, rules["Results"].SelectMany(r => r["Rows"]).Select(r => r["Values"][0] + ": " + r["Values"][1]));
                Assert.Equal(3, XElement.Load(Path.Combine(output, "issues-Externals.xml")).Descendants("Issue").Count());
            }
            finally
            {
                Directory.Delete(output, true);
            }
        }

        [Fact]
        public void AnApkIsTurnedIntoAJarAndAnalysed()
        {
            PlatformAnalysisOutput output = Analyse("apk/greeter.apk");

            NodeType greeter = output.Projects.SelectMany(p => p.ListOfChildrenType).Single(t => t.FullName == "apk.Greeter");
            Assert.Contains(greeter.ListOfChildren, m => m.m_Name == "greet()");
        }
    }
}
