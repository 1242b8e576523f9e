using System;
using System.IO;
using System.Linq;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using Xunit;

namespace Tests
{
    // data/slips/*.jar, in tests/: `javac --release 8 -g -d out $(find data/slips data/java/jarchitect -name '*.java')`,
    // `jar cf data/slips/slips-anon.jar -C out 'slips/Slips$1.class'`, that class removed, `jar cf data/slips/slips.jar -C out .`
    // The anonymous class's jar comes first, so it is read before its outer class.
    [Collection("Analysis")]
    public class BytecodeSlipsTests
    {
        private static readonly Lazy<PlatformAnalysisOutput> s_Output = new Lazy<PlatformAnalysisOutput>(() =>
            Run.Platform(new[] { "slips-anon.jar", "slips.jar" }.Select(j => Path.Combine(AppContext.BaseDirectory, "data", "slips", j)).ToArray()));

        private static NodeType Type(string fullName)
        {
            return s_Output.Value.Projects.SelectMany(p => p.ListOfChildrenType).Single(t => t.FullName == fullName);
        }

        private static T Member<T>(string name) where T : NodeBase
        {
            return Type("slips.Slips").ListOfChildren.OfType<T>().Single(m => m.m_Name == name);
        }

        [Fact]
        public void TypesGetTheirTypeArgumentsFieldSizesRulesAndAnonymousFlag()
        {
            NodeType slips = Type("slips.Slips");
            Assert.Contains(Type("slips.Payload"), slips.m_NodesThatIUse);
            // long 8, byte 1, boolean 1, a reference 4; the static field takes no room.
            Assert.Equal(14u, slips.SizeOfInst);
            Assert.Equal(new[] { "first slips.Slips", "on a field slips.Slips.items", "on a method slips.Slips.deep(int,int)", "second slips.Slips" },
                s_Output.Value.CodeRules.Select(r => r.Key.QueryString + " " + r.Value.FullName).OrderBy(s => s, StringComparer.Ordinal));
            Assert.True(Type("slips.Slips$1").IsNestedType);
            Assert.False(slips.IsNestedType);
        }

        [Fact]
        public void MethodsGetTheirHashDeepestNestingAndAccessorFlags()
        {
            NodeMethod deep = Member<NodeMethod>("deep(int,int)"), getCount = Member<NodeMethod>("getCount()");
            Assert.Equal(deep.ILHash, Member<NodeMethod>("twin(int,int)").ILHash);
            Assert.NotEqual(deep.ILHash, getCount.ILHash);
            Assert.Equal(2, deep.BCNestingDepth);
            Assert.Equal(1, Member<NodeMethod>("loop(int)").BCNestingDepth);
            Assert.True(getCount.IsPropertyGetter);
            Assert.True(Member<NodeMethod>("isOpenNow()").IsPropertyGetter);
            Assert.True(Member<NodeMethod>("setCount(long)").IsPropertySetter);
        }

        // javancss counts the declaration, so no source gives ncss 0: the metric is handed in.
        [Fact]
        public void NoStatementsGiveNoLinesOfCode()
        {
            var slips = (NodeTypeAnalyzed)Type("slips.Slips");
            slips.handleSourceFile("/slips/Slips.java", slips.GetAssemblyParent());
            var twin = Member<NodeMethodAnalyzed>("twin(int,int)");
            twin.SetSourceMetrics(new javancss.FunctionMetric(), slips.GetAssemblyParent());
            Assert.Equal(0u, twin.NbLinesOfCode);
        }
    }
}
