/*
 * Covers two inputs. The start runs with a UML model beside sample.jar, and each difference
 * between model and code must appear as a rule result and as an issue on Externals. An APK run
 * through Run.Platform must yield its Greeter type.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    // data/apk/greeter.apk: `smali assemble -o classes.dex data/apk/Greeter.smali` (Debian's
    // libsmali-java) then `zip -X data/apk/greeter.apk classes.dex`, in tests/.
    [Collection("Analysis")]
    public class UmlAndApkTests
    {
        // The UML check's issues are on the Externals project, in a file that is not there.
        [Fact]
        public void TheUmlModelsDifferencesFromTheCodeAreIssues()
        {
            var files = Run.Start(Path.Combine(AppContext.BaseDirectory, "data", "java", "sample.jar"), "--uml", Path.Combine(AppContext.BaseDirectory, "data", "uml", "design.xmi"));

            JToken rules = JObject.Parse(files["rules.json"])["RulesResults"];
            // The first query listed is the group "UML Validation", followed by one query per kind
            // of difference.
            Assert.Equal(new[] { "UML Validation", "MissingTypesInCode", "MissingMethodsInCode", "MissingInheritencesInCode" }, rules["QueriesDef"].Select(q => (string)q["Name"]));
            Assert.Equal(new[]
            {
                "Externals: sample.Figure Type from UML, not found in code.",
                "Externals: sample.Circle:resize method from UML, not found in code.",
                "Externals: sample.Circle does not derive from sample.Figure as specified in UML",
            }, rules["Results"].SelectMany(r => r["Rows"]).Select(r => r["Values"][0] + ": " + r["Values"][1]));
            // The issues file for Externals holds the same three differences as the rule rows.
            Assert.Equal(3, XElement.Parse(files["issues-Externals.xml"]).Descendants("Issue").Count());
        }

        [Fact]
        public void AnApkIsTurnedIntoAJarAndAnalysed()
        {
            PlatformAnalysisOutput output = Run.Platform(Path.Combine(AppContext.BaseDirectory, "data", "apk", "greeter.apk"));

            // The type is searched across every project, so the test does not depend on the
            // project's name.
            NodeType greeter = output.Projects.SelectMany(p => p.ListOfChildrenType).Single(t => t.FullName == "apk.Greeter");
            Assert.Contains(greeter.ListOfChildren, m => m.m_Name == "greet()");
        }
    }
}
