using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.CodeQuery;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.CodeQueryImpl.InternalAPI;
using Xunit;

namespace Tests
{
    public class PlatformTests
    {
        private sealed class Query : IQuery
        {
            public string QueryString { get; set; }
        }

        [Fact]
        public void QueryWordsConvertBothWaysAndUnsupportedOnesAreDropped()
        {
            var words = new CQLWordsConversion();
            Assert.Equal("JarLevel", words.FromOriginalToPlatformSpecific("ProjectLevel"));
            Assert.Null(words.FromOriginalToPlatformSpecific("IsLiteral"));
            Assert.Equal(new[] { "IsFinal", "NbLinesOfCode" }, words.FromOriginalToPlatformSpecific(new List<string> { "IsSealed", "IsDelegate", "NbLinesOfCode" }));
            Assert.Equal("IsObsolete", words.FromPlatformSpecific2Original("IsDeprecated"));
            Assert.Equal("NbLinesOfCode", words.FromPlatformSpecific2Original("NbLinesOfCode"));

            Assert.Equal("\"jar\"", words.AssemblyStringForIntellisense);
            Assert.Equal("\"JNTMF\"", words.KindOfCodeElementSupportedForIntellisense("\"ANTMF\""));
            Assert.Equal("\"type\"", words.KindOfCodeElementSupportedForIntellisense("\"type\""));
            Assert.Equal("CouldBePrivate", words.SearchByVisibilityOptions.Last().Second);
            Assert.Equal("IsImmutable AND !IsReadOnly", words.SearchByFieldMutabilityOptions.Last().Second);
            Assert.Equal(new[] { "are immutable", "are mutable" }, words.SearchByTypeMutabilityOptions.Select(o => o.First));
        }

        [Fact]
        public void LinksTakeTheDefaultQueriesOfTheProjectAndRewriteMetricUrls()
        {
            var links = new JavaPlatformLinks();
            Assert.Equal("http://www.codetool.example/ProductV3.aspx", links.MajorVersionWhatsNewUrl(3));
            Assert.EndsWith("/renew?license=L1", links.GetRenewPageForThisLicenseId("L1"));
            Assert.Equal("http://www.codetool.example/Doc_CI_TeamCity.aspx", links.DocBuildProcessIntegration.Last().Second);
            Assert.StartsWith("// <Name>Avoid namespaces dependency cycles</Name>", links.PackageDependencyCycleQuery);

            IList<IQuery> saved = DefaultQueriesHelper.ProjectQueries;
            var cycles = new Query { QueryString = "// <Name>Avoid packages dependency cycles</Name>\nwarnif count > 0 from n in Packages select n" };
            var gates = new Query { QueryString = "// <Name>Quality Gates Evolution</Name>\nfrom qg in QualityGates select qg" };
            DefaultQueriesHelper.ProjectQueries = new List<IQuery> { new Query { QueryString = "// <Name>Other</Name>" }, cycles, gates };
            try
            {
                Assert.Equal(cycles.QueryString, links.PackageDependencyCycleRule);
                Assert.Equal(gates.QueryString, links.QualityGatesEvolutionQuery);
            }
            finally
            {
                DefaultQueriesHelper.ProjectQueries = saved;
            }

            Assert.Equal("http://www.legacytool.example/Metrics.aspx#ByteCodeCC", links.TransformMetricDefinitionUrl("http://www.codetool.example/Metrics.aspx#ILCC"));
            Assert.Equal("http://www.legacytool.example/Metrics.aspx#NbByteCodeInstructions", links.TransformMetricDefinitionUrl("http://www.codetool.example/Metrics.aspx#NbBCInstructions"));
            Assert.Equal("http://other.example/doc#ByteCodeNestingDepth", links.TransformMetricDefinitionUrl("http://Other.example/Doc#BCNestingDepth"));
        }

        [Fact]
        public void UpdaterFindsTheLocalJarAndTheLastJarLinkOfAPage()
        {
            Assert.Equal(Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..")), Path.GetDirectoryName(JavaProviderUpdater.LocalJavaProviderJar));
            Assert.EndsWith("-java-xmlinterop.jar", JavaProviderUpdater.LocalJavaProviderJar);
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
            Assert.Null(output);
        }
    }

    // The types read JavaProviderImpl.s_pIn for their ids.
    [Collection("Analysis")]
    public class PlatformCodeModelTests
    {
        private const int ACC_SYNTHETIC = 0x1000;

        private static NodeTypeAnalyzed Type(string fullName, int access)
        {
            var type = new NodeTypeAnalyzed(fullName, "");
            type.SetNatureAttributes(access);
            return type;
        }

        private static NodeMethodAnalyzed SyntheticMethod(NodeTypeAnalyzed type, string name)
        {
            var method = new NodeMethodAnalyzed(type, name) { m_Parent = type };
            method.SetBooleanAttribute(BooleanAttributes1.IsGeneratedByCompiler);
            return method;
        }

        [Fact]
        public void OnlyGeneratedNamesThatDifferByTheirGeneratedPartsMatch()
        {
            JavaProviderImpl.s_pIn = new PlatformAnalysisInput();
            var helpers = new DotNetPlatformCodeModelHelpers();
            Assert.Equal(10, helpers.NbILInstPerLineOfCode);

            NodeTypeAnalyzed outer1 = Type("p.Outer", 0), outer2 = Type("p.Outer", 0);
            Assert.True(helpers.ArePotentiallyEquivalentCodeElements(SyntheticMethod(outer1, "lambda$main$0()"), SyntheticMethod(outer2, "lambda$main$1()")));
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(SyntheticMethod(outer1, "lambda$run$0()"), SyntheticMethod(outer2, "lambda$main$0()")));
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(outer1, SyntheticMethod(outer2, "lambda$main$0()")));

            Assert.True(helpers.ArePotentiallyEquivalentCodeElements(Type("p.Outer$1", ACC_SYNTHETIC), Type("p.Outer$2", ACC_SYNTHETIC)));
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(Type("p.Outer$1", 0), Type("p.Outer$2", 0)));
            NodeTypeAnalyzed inner1 = Type("p.Outer$1$a", ACC_SYNTHETIC), inner2 = Type("p.Outer$2$b", ACC_SYNTHETIC);
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(inner1, inner2));
            // Members match only within matching types.
            Assert.False(helpers.ArePotentiallyEquivalentCodeElements(SyntheticMethod(inner1, "access$000()"), SyntheticMethod(inner2, "access$000()")));
        }
    }
}
