/*
 * Checks the Java platform adapters in isolation. These cover query words converted between
 * original and Java-specific names, rewritten metric definition URLs, the updater's local jar path
 * and its parsing of a download page, and an incremental analysis that asks for a full one. A
 * second class builds analysed types and methods flagged as compiler-generated by hand, then
 * checks which pairs the code-model helpers treat as potentially equivalent. It shares the
 * Analysis collection, so xUnit does not run it in parallel with the other analysis tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using Xunit;

namespace Tests
{
    public class PlatformTests
    {
        [Fact]
        public void QueryWordsConvertBothWaysAndUnsupportedOnesAreDropped()
        {
            var words = new CQLWordsConversion();
            Assert.Equal("JarLevel", words.FromOriginalToPlatformSpecific("ProjectLevel"));
            // A word with no Java counterpart maps to null; in the list form such words are
            // dropped, while words the same on both sides pass through unchanged.
            Assert.Null(words.FromOriginalToPlatformSpecific("IsLiteral"));
            Assert.Equal(new[] { "IsFinal", "NbLinesOfCode" }, words.FromOriginalToPlatformSpecific(new List<string> { "IsSealed", "IsDelegate", "NbLinesOfCode" }));
            Assert.Equal("IsObsolete", words.FromPlatformSpecific2Original("IsDeprecated"));
            Assert.Equal("NbLinesOfCode", words.FromPlatformSpecific2Original("NbLinesOfCode"));
            // The quoted kinds string is rewritten, while a quoted word such as "type" comes back
            // as given.
            Assert.Equal("\"JNTMF\"", words.KindOfCodeElementSupportedForIntellisense("\"ANTMF\""));
            Assert.Equal("\"type\"", words.KindOfCodeElementSupportedForIntellisense("\"type\""));
        }

        [Fact]
        public void LinksRewriteMetricDefinitionUrls()
        {
            var links = new JavaPlatformLinks();
            Assert.Equal("http://www.legacytool.example/Metrics.aspx#ByteCodeCC", links.TransformMetricDefinitionUrl("http://www.codetool.example/Metrics.aspx#ILCC"));
            Assert.Equal("http://www.legacytool.example/Metrics.aspx#NbByteCodeInstructions", links.TransformMetricDefinitionUrl("http://www.codetool.example/Metrics.aspx#NbBCInstructions"));
            // Besides the renamed metric in the fragment, the rest of the URL comes back
            // lower-cased, and an unknown host is kept.
            Assert.Equal("http://other.example/doc#ByteCodeNestingDepth", links.TransformMetricDefinitionUrl("http://Other.example/Doc#BCNestingDepth"));
        }

        [Fact]
        public void UpdaterFindsTheLocalJarAndTheLastJarLinkOfAPage()
        {
            Assert.Equal(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..")), Path.GetDirectoryName(JavaProviderUpdater.LocalJavaProviderJar));
            Assert.EndsWith("-java-xmlinterop.jar", JavaProviderUpdater.LocalJavaProviderJar);
            // Of the relative links ending in -jar-with-dependencies.jar, the last on the page is
            // returned; the parent link and the .pom link are ignored.
            Assert.Equal("x-2-jar-with-dependencies.jar", JavaProviderUpdater.ParseUpdateHmltToFindLastUpdate(
                "<a href=\"../\">up</a><a href=\"./x-1-jar-with-dependencies.jar\">1</a><a href=\"./x-2-jar-with-dependencies.jar\">2</a><a href=\"./x-2.pom\">pom</a>"));
            // Only relative ./ links are seen.
            Assert.Null(JavaProviderUpdater.ParseUpdateHmltToFindLastUpdate(
                "<a href=\"./x-2.jar\">jar</a><a href=\"http://forge.example/x-3-jar-with-dependencies.jar\">3</a>"));
        }

        [Fact]
        public void IncrementalAnalysisAsksForAFullOne()
        {
            PlatformIncrementalAnalysisOutput output;
            Assert.Equal(PlatformIncrementalAnalysisResultCode.UseFullAnalysis, new JavaProviderImpl().GoIncremental(new PlatformIncrementalAnalysisInput(), out output));
            // The out value is null alongside the result code, so a caller has nothing to read and
            // must run a full analysis.
            Assert.Null(output);
        }
    }

    // The types read JavaProviderImpl.s_pIn for their ids.
    [Collection("Analysis")]
    public class PlatformCodeModelTests
    {
        /// <summary>
        /// The synthetic bit of class-file access flags, passed to SetNatureAttributes.
        /// </summary>
        private const int ACC_SYNTHETIC = 0x1000;

        private static NodeTypeAnalyzed Type(string fullName, int access)
        {
            var type = new NodeTypeAnalyzed(fullName, "");
            type.SetNatureAttributes(access);
            return type;
        }

        private static NodeMethodAnalyzed SyntheticMethod(NodeTypeAnalyzed type, string name)
        {
            // The parent is set explicitly because members are compared through their declaring
            // types.
            var method = new NodeMethodAnalyzed(type, name) { m_Parent = type };
            method.SetBooleanAttribute(BooleanAttributes1.IsGeneratedByCompiler);
            return method;
        }

        [Fact]
        public void OnlyGeneratedNamesThatDifferByTheirGeneratedPartsMatch()
        {
            // A fresh input replaces whatever an earlier test left in this static field.
            JavaProviderImpl.s_pIn = new PlatformAnalysisInput();
            var helpers = new DotNetPlatformCodeModelHelpers();

            NodeTypeAnalyzed outer1 = Type("p.Outer", 0), outer2 = Type("p.Outer", 0);
            // Generated lambda names differing only in the trailing counter match; a different
            // enclosing method name does not, nor does a type against a method.
            Assert.True(helpers.ArePotentiallyEquivalentCodeElements(SyntheticMethod(outer1, "lambda$main$0()"), SyntheticMethod(outer2, "lambda$main$1()")));
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(SyntheticMethod(outer1, "lambda$run$0()"), SyntheticMethod(outer2, "lambda$main$0()")));
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(outer1, SyntheticMethod(outer2, "lambda$main$0()")));

            // Numbered types match only when flagged synthetic; nested synthetic ones whose last
            // names differ do not.
            Assert.True(helpers.ArePotentiallyEquivalentCodeElements(Type("p.Outer$1", ACC_SYNTHETIC), Type("p.Outer$2", ACC_SYNTHETIC)));
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(Type("p.Outer$1", 0), Type("p.Outer$2", 0)));
            NodeTypeAnalyzed inner1 = Type("p.Outer$1$a", ACC_SYNTHETIC), inner2 = Type("p.Outer$2$b", ACC_SYNTHETIC);
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(inner1, inner2));
            // Members match only within matching types.
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(SyntheticMethod(inner1, "access$000()"), SyntheticMethod(inner2, "access$000()")));
        }
    }
}
