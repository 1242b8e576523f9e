using System;
using System.IO;
using System.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using Xunit;

namespace Tests
{
    // data/projects: mixed/ is an Eclipse workspace holding an Eclipse project (calc) and a Maven
    // parent (shop) with two modules; intellij/ and netbeans/ hold one project each, and ipr/ an
    // .ipr without .idea that names a module whose .iml is missing and the project library that its
    // other module uses. Each source type has a field of type sample.Shape, from
    // data/java/sample.jar, or for the modules from m2/ (a Maven repository holding a copy of that
    // jar).
    [Collection("Analysis")]
    public class ProjectFilesTests
    {
        private static readonly string Projects = Path.Combine(AppContext.BaseDirectory, "data", "projects");

        private static PlatformAnalysisOutput Analyse(string input)
        {
            string repository = Environment.GetEnvironmentVariable("M2_REPO");
            Environment.SetEnvironmentVariable("M2_REPO", Path.Combine(Projects, "m2"));
            try
            {
                return Run.Platform(input);
            }
            finally
            {
                Environment.SetEnvironmentVariable("M2_REPO", repository);
            }
        }

        // Each project (name=source type) has its type from source, and sample.Shape in the jar.
        [Theory]
        [InlineData("mixed/calc/.project", "sample", "calc=calc.Calc")]
        // An Eclipse workspace: its metadata names the projects.
        [InlineData("mixed", "sample", "calc=calc.Calc")]
        [InlineData("mixed/shop/pom.xml", "sample-1.0", "core=shop.core.Cart", "web=shop.web.Page")]
        [InlineData("intellij/tools.ipr", "sample", "tools=tools.Tool")]
        [InlineData("intellij/.idea/workspace.xml", "sample", "tools=tools.Tool")]
        [InlineData("ipr/store.ipr", "sample", "shelf=shelf.Shelf")]
        // A module given alone finds its project's libraries in the .ipr one folder up.
        [InlineData("ipr/shelf/shelf.iml", "sample", "shelf=shelf.Shelf")]
        [InlineData("netbeans/nbproject/project.properties", "sample", "report=report.Report")]
        public void AProjectFileGivesItsProjectsWithTheirSourcesAndLibraries(string file, string jar, params string[] projects)
        {
            PlatformAnalysisOutput output = Analyse(Path.Combine(Projects, file));

            foreach (string[] project in projects.Select(p => p.Split('=')))
            {
                NodeType type = output.Projects.Single(p => p.m_Name == project[0]).ListOfChildrenType.Single(t => t.FullName == project[1]);
                NodeField shape = type.ListOfChildren.OfType<NodeField>().Single();
                Assert.Equal("sample.Shape", shape.IsOfType.FullName);
                Assert.Contains(shape.IsOfType, output.Projects.Single(p => p.m_Name == jar).ListOfChildrenType);
            }
        }

        [Fact]
        public void AFolderGivesItsEclipseAndMavenProjects()
        {
            PlatformAnalysisOutput output = Analyse("Directory:" + Path.Combine(Projects, "mixed"));

            foreach (string[] project in new[] { "calc=calc.Calc", "core=shop.core.Cart", "web=shop.web.Page" }.Select(p => p.Split('=')))
            {
                NodeType type = output.Projects.Single(p => p.m_Name == project[0]).ListOfChildrenType.Single(t => t.FullName == project[1]);
                // The projects' libraries are found: sample.Shape is in a jar, not in Externals.
                var shape = type.ListOfChildren.OfType<NodeField>().Single().IsOfType;
                Assert.Contains(output.Projects, p => p.m_Name?.StartsWith("sample") == true && p.ListOfChildrenType.Contains(shape));
            }
            // The Eclipse project's libraries come from its own .classpath.
            Assert.Equal(new[] { Path.Combine(AppContext.BaseDirectory, "data", "java") },
                JavaProviderImpl.GetProjectDescriptions(Path.Combine(Projects, "mixed")).Single(d => d.FullPath.EndsWith("calc")).Libs);
        }
    }
}
