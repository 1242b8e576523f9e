using System;
using System.IO;
using System.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Path;
using Xunit;

namespace Tests
{
    // data/apk/greeter.apk: `smali assemble -o classes.dex data/apk/Greeter.smali` (Debian's
    // libsmali-java) then `zip -X data/apk/greeter.apk classes.dex`, in tests/.
    [Collection("Analysis")]
    public class UmlAndApkTests
    {
        private static PlatformAnalysisOutput Analyse(string input, string umlFile = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "UmlAndApkTests-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            var pIn = new PlatformAnalysisInput
            {
                ApplicationProjectsSimpleName = new[] { Path.Combine(AppContext.BaseDirectory, "data", input) },
                OutputFolder = Path.Combine(folder, "out").ToAbsoluteDirectoryPath()
            };
            if (umlFile != null)
                pIn.UMLSettings.UMLFiles.Add(Path.Combine(AppContext.BaseDirectory, "data", umlFile).ToAbsoluteFilePath());
            try
            {
                return new JavaProviderImpl().Go(pIn);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheUmlModelsDifferencesFromTheCodeAreIssues()
        {
            PlatformAnalysisOutput output = Analyse("java/sample.jar", "uml/design.xmi");

            var issues = output.Projects.SelectMany(p => p.ListOfChildrenType).Where(t => t.FullName == "__Violations.__ExternalIssues")
                .SelectMany(t => t.ListOfChildren).Select(f => f.m_Name).Where(n => n.StartsWith("UML Validation|"));
            Assert.Equal(new[]
            {
                "UML Validation|UML Structure|MissingTypesInCode|1|sample.Figure Type from UML, not found in code.|||",
                "UML Validation|UML Structure|MissingMethodsInCode|1|sample.Circle:resize method from UML, not found in code.|||",
                "UML Validation|UML Structure|MissingInheritencesInCode|1|sample.Circle does not derive from sample.Figure as specified in UML|||",
            }, issues);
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
