// Stands in for the analysis engine: compiles code query texts as C# with Roslyn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using NDepend.CodeModel;
using NDepend.CodeQuery;

namespace NDepend.Core.CodeQueryImpl
{
    /// <summary>
    /// Each query text becomes one class deriving from QueryBase, in a syntax tree of its own: its
    /// comment lines and its warnif/failif lines are taken off, each word goes through
    /// WordConversion, and what is left is the expression that Run returns. All texts of one call
    /// are compiled together; the trees that hold errors are dropped and the rest compiled again.
    /// </summary>
    public static class QueryCompiler
    {
        /// <summary>
        /// Turns a platform word into the query language's own (the platform's
        /// ICodeQueryWordsConversion.FromPlatformSpecific2Original); the start sets it.
        /// </summary>
        public static Func<string, string> WordConversion = word => word;

        const string HEADER = "using System; using System.Collections.Generic; using System.Linq; " +
            "using NDepend.CodeModel; using NDepend.Issue; using NDepend.TechnicalDebt; using NDepend.Core.CodeQueryImpl;\n";

        static readonly Lazy<List<MetadataReference>> s_references = new Lazy<List<MetadataReference>>(() =>
            ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(System.IO.Path.PathSeparator)
                .Where(path => System.IO.Path.GetFileName(path).StartsWith("System.") || System.IO.Path.GetFileName(path) == "netstandard.dll")
                .Append(typeof(QueryBase).Assembly.Location)
                .Select(path => (MetadataReference)MetadataReference.CreateFromFile(path)).ToList());

        static int s_compilationCount;

        public static List<QueryCompiled> CompileMany(IEnumerable<string> queryStrings, ICodeBase codeBase)
        {
            var texts = queryStrings.ToList();
            var warnIfs = new string[texts.Count];
            var failIfs = new string[texts.Count];
            var trees = texts.Select((text, i) => CSharpSyntaxTree.ParseText(ToCSharp(text, "Query" + i, out warnIfs[i], out failIfs[i]))).ToList();

            var compiledTrees = trees.ToList();
            Assembly assembly = null;
            while (compiledTrees.Count > 0)
            {
                var compilation = CSharpCompilation.Create("Queries" + ++s_compilationCount, compiledTrees, s_references.Value,
                    new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
                var stream = new MemoryStream();
                var emitResult = compilation.Emit(stream);
                if (emitResult.Success)
                {
                    assembly = Assembly.Load(stream.ToArray());
                    break;
                }
                var treesWithErrors = emitResult.Diagnostics.Where(d => d.Severity == DiagnosticSeverity.Error).Select(d => d.Location.SourceTree).ToList();
                if (treesWithErrors.Contains(null))
                    break;
                compiledTrees.RemoveAll(treesWithErrors.Contains);
            }

            return texts.Select((text, i) => new QueryCompiled(text, assembly != null && compiledTrees.Contains(trees[i])
                ? new CompiledQuery(assembly.GetType("Query" + i), codeBase, warnIfs[i], failIfs[i])
                : null)).ToList();
        }

        /// <summary>
        /// "// &lt;Name&gt;Big types&lt;/Name&gt;\nwarnif count > 0\nfrom t in Application.Types where t.IsFinal select t"
        /// becomes "public sealed class Query0 : QueryBase { public override QuerySuccessResult Run() { return Result(\n
        /// from t in Application.Types where t.IsSealed select t\n); } }", with warnIf "count > 0".
        /// </summary>
        static string ToCSharp(string queryString, string className, out string warnIf, out string failIf)
        {
            warnIf = null;
            failIf = null;
            var body = new StringBuilder();
            foreach (var line in queryString.Split('\n'))
            {
                var trimmed = line.Trim();
                if (trimmed.StartsWith("//"))
                    continue;
                if (trimmed.StartsWith("warnif "))
                    warnIf = trimmed.Substring(7).Trim();
                else if (trimmed.StartsWith("failif "))
                    failIf = trimmed.Substring(7).Trim();
                else
                    body.Append(line).Append('\n');
            }

            var code = new StringBuilder(HEADER);
            code.Append("public sealed class ").Append(className).Append(" : QueryBase { public override QuerySuccessResult Run() { return Result(\n");
            foreach (var token in SyntaxFactory.ParseTokens(body.ToString()))
            {
                if (token.IsKind(SyntaxKind.IdentifierToken))
                    code.Append(token.LeadingTrivia.ToFullString()).Append(WordConversion(token.Text)).Append(token.TrailingTrivia.ToFullString());
                else
                    code.Append(token.ToFullString());
            }
            return code.Append("\n); } }\n").ToString();
        }
    }
}
