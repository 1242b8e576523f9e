using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Path;
using Xunit;

namespace Tests
{
    // data/checkers: the Eclipse project app has two source folders: src/checkers/Tidy.java has an
    // unused import on line 3 (CheckStyle) and more/checkers/Catcher.java an empty catch block on
    // line 8 (PMD). pair.jar holds checkers.Pair, made from checkers/Pair.java, whose equals on
    // line 15 comes without hashCode (FindBugs).
    [Collection("Analysis")]
    public class CheckersTests
    {
        private static readonly string Checkers = Path.Combine(AppContext.BaseDirectory, "data", "checkers");
        private static readonly string Tidy = Path.Combine(Checkers, "app", "src", "checkers", "Tidy.java");
        private static readonly string Catcher = Path.Combine(Checkers, "app", "more", "checkers", "Catcher.java");

        private static List<(string Issue, string File, uint Line)> Issues(string output, PlatformAnalysisOptions options)
        {
            var input = new PlatformAnalysisInput
            {
                ApplicationProjectsSimpleName = new[] { Path.Combine(Checkers, "app", ".project"), Path.Combine(Checkers, "pair.jar") },
                Options = options,
                OutputFolder = output.ToAbsoluteDirectoryPath()
            };
            return new JavaProviderImpl().Go(input).Projects
                .SelectMany(p => p.ListOfChildrenType.Where(t => t.m_Name == "__ExternalIssues").SelectMany(t => t.ListOfChildren)
                    .Select(i => (p.m_Name + ": " + i.m_Name, i.ListOfSourceFileDecl[0].SourceFile.FullPath.ToString(), i.ListOfSourceFileDecl[0].BeginLine)))
                .OrderBy(i => i.Item1, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void EachOptionImportsItsCheckersIssuesAndASecondRunReusesTheCheckStyleReports()
        {
            string folder = Path.Combine(Path.GetTempPath(), "CheckersTests-" + Guid.NewGuid()), output = Path.Combine(folder, "out");
            Directory.CreateDirectory(output);
            try
            {
                Assert.Empty(Issues(output, PlatformAnalysisOptions.None));

                var all = PlatformAnalysisOptions.RunPMD | PlatformAnalysisOptions.RunCheckStyle | PlatformAnalysisOptions.RunFindBugs;
                var expected = new[]
                {
                    ("app: CheckStyle|imports|imports.UnusedImportsCheck|0|Unused import - java.util.List.|||", Tidy, 3u),
                    ("app: Pmd|Error Prone|EmptyCatchBlock|3|Avoid empty catch blocks|checkers|Catcher|parse", Catcher, 8u),
                    // The report's relative source path is joined to its SrcDir.
                    ("pair: FindBugs|BAD_PRACTICE|HE_EQUALS_NO_HASHCODE|2|Class defines equals() but not hashCode()|checkers|Pair|equals",
                        Path.Combine(Checkers, "checkers", "Pair.java"), 15u)
                };
                Assert.Equal(expected, Issues(output, all));

                // The CheckStyle report of an unchanged file is not written again (named with '\' on
                // Windows: on Linux, a file of Plugins).
                string report = Path.Combine(output, "Plugins", "CheckStyle\\" + Tools.HashWithMD5(Tidy.ToLower()) + ".xml");
                DateTime written = File.GetLastWriteTimeUtc(report);
                Assert.Equal(expected, Issues(output, all));
                Assert.Equal(written, File.GetLastWriteTimeUtc(report));
            }
            finally
            {
                Directory.Delete(folder, true);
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
