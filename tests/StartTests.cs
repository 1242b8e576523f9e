/*
 * Runs the start end to end (Program.Main through Run.Start) and checks the JSON files it writes:
 * first on the sample jar, then on a source folder with relative exclusions. The second test
 * changes the process's current directory and restores it in finally. Sharing the "Analysis"
 * collection keeps it from running alongside the other analysis tests.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    [Collection("Analysis")]
    public class StartTests
    {
        [Fact]
        public void TheStartWritesTheDashboardAndTheCodeMetricsTreeOfAJar()
        {
            var files = Run.Start(Path.Combine(AppContext.BaseDirectory, "data", "java", "sample.jar"));

            JToken counts = JObject.Parse(files["dashboard.json"])["TypesSummary"];
            // Each count is read by name from TypesSummary and cast to int; the order of the names
            // fixes the order of the expected array.
            Assert.Equal(new[] { 1, 3, 6, 16, 4 }, new[] { "NbProjects", "NbNamespaces", "NbTypes", "NbMethods", "NbFields" }.Select(name => (int)counts[name]));
            JObject tree = JObject.Parse(files["codemetrics-sample.json"]);
            // The arrays are compared in the order that they appear in the file.
            Assert.Equal(new[] { "sample", "jarchitect.cqlinq", "__Violations" }, tree["Namespaces"].Values<string>());
            JToken sample = tree["ChildsMetrics"]["sample"];
            Assert.Equal(new[] { "sample.Circle", "sample.Shape", "sample.Circle$Label", "sample.Drawable" }, sample["Types"].Values<string>());
            Assert.Equal(new[] { "sample.Shape.Shape()", "sample.Shape.area()", "sample.Shape.getName()" }, sample["ChildsMetrics"]["sample.Shape"]["Methods"].Values<string>());
        }

        // data/projects/exclude: app/Main.java, app/Draft.java and gen/Gen.java.
        [Fact]
        public void TheStartTakesRelativeFileAndFolderExclusionsFromTheCurrentFolder()
        {
            string current = Directory.GetCurrentDirectory(), projects = Path.Combine(AppContext.BaseDirectory, "data", "projects");
            // Relative exclusion paths are resolved against this folder, so it must be set before
            // the start runs.
            Directory.SetCurrentDirectory(projects);
            try
            {
                // With Draft.java and the gen folder excluded, only app/Main.java is left to
                // analyse.
                JObject tree = JObject.Parse(Run.Start("Directory:" + Path.Combine(projects, "exclude"), "--exclude", "File:exclude/app/Draft.java", "--exclude", "Folder:exclude/gen/")["codemetrics-exclude.json"]);
                Assert.Equal(new[] { "app", "__Violations" }, tree["Namespaces"].Values<string>());
                Assert.Equal(new[] { "app.Main" }, tree["ChildsMetrics"]["app"]["Types"].Values<string>());
            }
            finally
            {
                // The current directory is process-wide, so leaving it changed would alter how
                // later tests resolve relative paths.
                Directory.SetCurrentDirectory(current);
            }
        }
    }
}
