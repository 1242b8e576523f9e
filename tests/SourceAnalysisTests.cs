/*
 * Checks the Java provider's source analysis in two ways. The first test runs the provider through
 * Run.Platform over a source folder and a jar, then reads the resulting in-memory project tree:
 * types, base class, interfaces, field types, source positions, javancss line and complexity
 * counts, and a false-positive marker issue. The second test calls JavaSourceAnalyzer.ParseFiles
 * directly, after setting the static JavaProviderImpl.s_pIn, and checks the XML that it writes for
 * each file into a temporary folder. Both tests read fixtures from the data folder beside the test
 * binaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Path;
using Xunit;

namespace Tests
{
    // data/sources: a source folder of two packages, and three files to exclude: one by its path,
    // one by a regex and one in an excluded folder.
    [Collection("Analysis")]
    public class SourceAnalysisTests
    {
        /// <summary>
        /// Resolved from the test binaries' folder rather than the current directory, because
        /// StartTests changes the current directory while it runs.
        /// </summary>
        private static readonly string Data = Path.Combine(AppContext.BaseDirectory, "data");
        private static readonly string Sources = Path.Combine(Data, "sources");

        /// <summary>
        /// The name includes the parameter list, such as "available()" or "count(String[])". Single
        /// throws when no method or more than one method matches, so a wrong signature fails the
        /// test at this point.
        /// </summary>
        private static NodeMethod Method(NodeType type, string name)
        {
            return type.ListOfChildren.OfType<NodeMethod>().Single(m => m.m_Name == name);
        }

        /// <summary>
        /// Only the first source declaration is read, so a node with none makes the index throw.
        /// The result pairs the file's full path with its begin line.
        /// </summary>
        private static (string File, uint Line) Position(NodeBase node)
        {
            var position = node.ListOfSourceFileDecl[0];
            return (position.SourceFile.FullPath.ToString(), position.BeginLine);
        }

        [Fact]
        public void AnalysingASourceFolderGivesItsTypesMembersMetricsAndFalsePositives()
        {
            // These are the folders that the expected positions of Item, available(), count and
            // the marker issue are built from.
            string model = Path.Combine(Sources, "shop", "model"), app = Path.Combine(Sources, "shop", "app");
            // Each exclusion carries its kind as a prefix: "File:" takes an absolute path,
            // "Regex:" is matched against file paths ending in Draft.java, and "Folder:" drops
            // everything under shop/legacy.
            var input = new PlatformAnalysisInput
            {
                // The jar's types have their sources looked up in data/java.
                ApplicationProjectsSimpleName = new[] { "Directory:" + Sources, Path.Combine(Data, "java", "sample.jar") },
                DirsWhereToFindProjects = new List<IAbsoluteDirectoryPath> { Path.Combine(Data, "java").ToAbsoluteDirectoryPath() },
                Excludedes = new PlatformAnalysisInput.Excludes(new[] { "File:" + Path.Combine(app, "Generated.java"), @"Regex:Draft\.java$", "Folder:" + Path.Combine(Sources, "shop", "legacy") })
            };
            // Run.Platform deletes its output folder once the provider returns, but the returned
            // model stays in memory, so the assertions below still work.
            PlatformAnalysisOutput output = Run.Platform(input, pIn => new JavaProviderImpl().Go(pIn));

            // The project made from "Directory:" plus the sources folder takes the folder's last
            // segment, "sources", as its name.
            NodeProjectForAnalysis shop = output.Projects.Single(p => p.m_Name == "sources");
            // Ordinal order puts "__Violations" first, since '_' sorts before lower-case letters.
            // Generated, Draft and the legacy types are absent because all three are excluded.
            Assert.Equal(new[] { "__Violations.__ExternalIssues", "shop.app.Main", "shop.model.Item", "shop.model.Priced" },
                shop.ListOfChildrenType.Select(t => t.FullName).OrderBy(n => n, StringComparer.Ordinal));
            NodeType item = shop.ListOfChildrenType.Single(t => t.m_Name == "Item"), main = shop.ListOfChildrenType.Single(t => t.m_Name == "Main");
            Assert.Equal("shop.model.Priced", item.BaseClass.FullName);
            Assert.Equal("java.lang.Comparable", Assert.Single(item.ListOfInterfacesImplemented).FullName);
            // The field's type is recorded as java.util.List, with no type arguments.
            Assert.Equal("java.util.List", item.ListOfChildren.OfType<NodeField>().Single(f => f.m_Name == "tags").IsOfType.FullName);
            // The literal is 8u because BeginLine is a uint, and the tuples only compare equal
            // when their element types match.
            Assert.Equal((Path.Combine(model, "Item.java"), 8u), Position(item));
            // javancss: 6 comment lines in Item and 1 in Priced, counted once in the project.
            Assert.Equal((6u, 7u), (item.NbLinesOfComment, shop.NbLinesOfComment));

            // javancss: available() has 4 statements after its declaration, and if and || over 1.
            NodeMethod available = Method(item, "available()"), count = Method(main, "count(String[])");
            Assert.Equal((Path.Combine(model, "Item.java"), 20u), Position(available));
            Assert.Equal((4u, 3, 1u), (available.NbLinesOfCode, available.CC, available.NbLinesOfComment));
            Assert.Equal((Path.Combine(app, "Main.java"), 6u), Position(count));
            // CC is compared as an int, while the line counts are uints.
            Assert.Equal((10u, 5), (count.NbLinesOfCode, count.CC));

            // The marker on line 11 covers the comment below it up to the code on line 13.
            NodeBase issue = Assert.Single(shop.ListOfChildrenType.Single(t => t.m_Name == "__ExternalIssues").ListOfChildren);
            Assert.Equal("FalsePositives||FieldsOnlySet:11:13|0||||", issue.m_Name);
            Assert.Equal((Path.Combine(model, "Item.java"), 11u), Position(issue));

            // A jar's type whose source is found in the search folders gets javancss metrics too.
            NodeType circle = output.Projects.Single(p => p.m_Name == "sample").ListOfChildrenType.Single(t => t.FullName == "sample.Circle");
            NodeMethod countDown = Method(circle, "countDown(int)");
            // The source path comes from DirsWhereToFindProjects (data/java), not from the sources
            // folder.
            Assert.Equal((Path.Combine(Data, "java", "sample", "Circle.java"), 36u), Position(countDown));
            Assert.Equal((7u, 3), (countDown.NbLinesOfCode, countDown.CC));
        }

        [Fact]
        public void ParseFilesWritesTheXmlOfEachFile()
        {
            // A new GUID per run keeps this folder apart from any other run's output.
            string folder = Path.Combine(Path.GetTempPath(), "SourceAnalysisTests-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            string item = Path.Combine(Sources, "shop", "model", "Item.java"), main = Path.Combine(Sources, "shop", "app", "Main.java");
            // Being static, this input stays set for any later code in the same process that reads
            // it.
            JavaProviderImpl.s_pIn = new PlatformAnalysisInput();
            NodeAssemblyAnalyzed project = new NodeAssemblyAnalyzed("directory:" + Sources);
            // CurrentPath and the last argument of ParseFiles both point at the temporary folder,
            // so the XML files land where the assertions look.
            JavaSourceAnalyzer analyzer = new JavaSourceAnalyzer(new PlatformAnalysisInput.Excludes(new string[0])) { CurrentPath = folder, m_productdir = AppContext.BaseDirectory };
            try
            {
                analyzer.ParseFiles(new List<SourceDesc> { new SourceDesc(item, project), new SourceDesc(main, project) }, 1, folder);

                // One XML per file, named by the MD5 of its lower-cased path; the control file is gone.
                Assert.Equal(new[] { item, main }.Select(f => Tools.HashWithMD5(f.ToLower()) + ".xml").OrderBy(n => n),
                    Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
                // The root element's "name" attribute is the class's simple name, so each XML file
                // can be matched back to its source.
                Assert.Equal("Item", XDocument.Load(Path.Combine(folder, Tools.HashWithMD5(item.ToLower()) + ".xml")).Root.Attribute("name").Value);
                Assert.Equal("Main", XDocument.Load(Path.Combine(folder, Tools.HashWithMD5(main.ToLower()) + ".xml")).Root.Attribute("name").Value);
            }
            finally
            {
                // The delete is recursive and runs even when an assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
