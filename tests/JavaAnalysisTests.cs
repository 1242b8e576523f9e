/*
 * Runs the platform analysis on the sample jar and checks the resulting code model. It covers the
 * sample project's types, inheritance and interfaces, fields and methods looked up by
 * signature-style names, the use and write links between them, bytecode metrics of one method, and
 * the single code rule found. The second test hides the bundled java launcher so the analysis has
 * to read the jar in process. It puts the launcher back in a finally block so later tests still
 * find it.
 */
using System;
using System.IO;
using System.Linq;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using Xunit;

namespace Tests
{
    // data/java/sample.jar: `javac --release 8 -g -d out $(find data/java -name '*.java')` then
    // `jar cf data/java/sample.jar -C out .`, in tests/.
    [Collection("Analysis")]
    public class JavaAnalysisTests
    {
        private static PlatformAnalysisOutput Analyse()
        {
            return Run.Platform(Path.Combine(AppContext.BaseDirectory, "data", "java", "sample.jar"));
        }

        /// <summary>
        /// Searches the types of every project, not only the sample one; Single throws if the name
        /// is absent or appears twice, so a duplicated type fails the test.
        /// </summary>
        private static NodeType Type(PlatformAnalysisOutput output, string fullName)
        {
            return output.Projects.SelectMany(p => p.ListOfChildrenType).Single(t => t.FullName == fullName);
        }

        /// <summary>
        /// Methods are matched with their parameter list as part of m_Name, as in
        /// "setRadius(double)", while fields match by bare name.
        /// </summary>
        private static T Member<T>(NodeType type, string name) where T : NodeBase
        {
            return type.ListOfChildren.OfType<T>().Single(m => m.m_Name == name);
        }

        /// <summary>
        /// A node whose use list was never filled has m_NodesThatIUse null, which counts as using
        /// nothing.
        /// </summary>
        private static bool Uses(NodeBase user, NodeBase used)
        {
            return user.m_NodesThatIUse != null && user.m_NodesThatIUse.Contains(used);
        }

        [Fact]
        public void AnalysingAJarGivesItsTypesMembersLinksMetricsAndRule()
        {
            PlatformAnalysisOutput output = Analyse();

            NodeProjectForAnalysis sample = output.Projects.Single(p => p.m_Name == "sample");
            // Ordinal order puts "__" before lower-case letters and "sample.Circle" before its
            // nested "sample.Circle$Label"; the violations type and the rule annotation type are
            // listed alongside the sample's own types.
            Assert.Equal(new[] { "__Violations.__ExternalIssues", "jarchitect.cqlinq.CQLinqConstraint", "sample.Circle", "sample.Circle$Label", "sample.Drawable", "sample.Shape" },
                sample.ListOfChildrenType.Select(t => t.FullName).OrderBy(n => n, StringComparer.Ordinal));
            NodeType circle = Type(output, "sample.Circle"), shape = Type(output, "sample.Shape"), label = Type(output, "sample.Circle$Label");
            Assert.Same(shape, circle.BaseClass);
            Assert.Equal(2, circle.DepthOfInheritance);
            Assert.Equal("sample.Drawable", Assert.Single(circle.ListOfInterfacesImplemented).FullName);
            Assert.True(Uses(circle, label));

            NodeField radius = Member<NodeField>(circle, "radius"), labels = Member<NodeField>(circle, "labels");
            Assert.Equal("double", radius.IsOfType.FullName);
            Assert.Equal("java.util.List", labels.IsOfType.FullName);
            NodeMethod area = Member<NodeMethod>(circle, "area()"), draw = Member<NodeMethod>(circle, "draw()");
            NodeMethod setRadius = Member<NodeMethod>(circle, "setRadius(double)"), ctor = Member<NodeMethod>(circle, "Circle(double)");
            Assert.True(Uses(area, radius));
            // Ordinal order sorts "Circle(double)" before "setRadius(double)", so the constructor
            // comes first.
            Assert.Equal(new NodeMethod[] { ctor, setRadius }, radius.ListOfMethodsThatWriteMe.OrderBy(m => m.m_Name));
            // Calls reach the first declaration up the base classes: the inherited getName() and
            // the abstract area() that Circle overrides.
            Assert.True(Uses(draw, Member<NodeMethod>(shape, "getName()")));
            Assert.True(Uses(draw, Member<NodeMethod>(shape, "area()")));
            Assert.True(Uses(draw, Member<NodeField>(label, "text")));
            // A call into the Java library is linked to an external method named with the erased
            // parameter type Object.
            Assert.Contains(draw.m_NodesThatIUse, n => n.FullName == "java.util.List.add(Object)");

            NodeMethod countDown = Member<NodeMethod>(circle, "countDown(int)");
            Assert.Equal(10u, countDown.NbILInst);
            Assert.Equal(3, countDown.ILCC);
            Assert.Equal(1, countDown.NbVariables);
            Assert.Equal(2, countDown.BCNestingDepth);

            // CodeRules holds exactly one entry: the rule as key and, as value, the type it is
            // attached to.
            var rule = Assert.Single(output.CodeRules);
            Assert.Same(circle, rule.Value);
            Assert.Equal("warnif count > 0 from t in Types where t.NbMethods > 20 select t", rule.Key.QueryString);
            Assert.True(rule.Key.IsCriticalRule);
        }

        [Fact]
        public void WithoutTheJarExtractorTheJarIsReadInProcess()
        {
            string launcher = Path.Combine(AppContext.BaseDirectory, "SourceAnalyzer", "jre", "bin", "java.exe");
            Assert.True(File.Exists(launcher));
            // With no java.exe at the expected path the analysis must read the jar in process; the
            // finally block restores the file even when an assertion fails.
            File.Move(launcher, launcher + ".away");
            try
            {
                PlatformAnalysisOutput output = Analyse();
                NodeType circle = Type(output, "sample.Circle");
                Assert.Same(Type(output, "sample.Shape"), circle.BaseClass);
                Assert.Equal(3, Member<NodeMethod>(circle, "countDown(int)").ILCC);
            }
            finally
            {
                File.Move(launcher + ".away", launcher);
            }
        }
    }
}
