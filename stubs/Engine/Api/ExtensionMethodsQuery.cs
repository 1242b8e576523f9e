// Stands in for the analysis engine: reading query headers and compiling query texts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using NDepend.CodeModel;
using NDepend.Core.CodeQueryImpl;
using NDepend.Helpers;

namespace NDepend.CodeQuery
{
    /// <summary>
    /// A query text starts with header comments: "// &lt;Name&gt;...&lt;/Name&gt;", then blocks
    /// such as "//&lt;Description&gt;" ... "//&lt;/Description&gt;" and "//&lt;HowToFix&gt;" ...
    /// "//&lt;/HowToFix&gt;" spread over comment lines.
    /// </summary>
    public static class ExtensionMethodsQuery
    {
        public static bool TryGetQueryName(this string queryString, out string name)
        {
            name = TryGetTagText(queryString, "Name")?.Trim();
            return name != null;
        }

        public static bool TryGetQueryDescription(this string queryString, StringFormattingKind kind, out string description)
        {
            description = ToHtml(TryGetTagText(queryString, "Description"));
            return description != null;
        }

        public static bool TryGetRuleHowToFix(this string queryString, StringFormattingKind kind, out string howToFix)
        {
            howToFix = ToHtml(TryGetTagText(queryString, "HowToFix"));
            return howToFix != null;
        }

        public static IEnumerable<QueryCompiled> CompileMany(this IEnumerable<string> queryStrings, ICodeBase codeBase)
        {
            return QueryCompiler.CompileMany(queryStrings, codeBase);
        }

        /// <summary>
        /// The queries run on the newer code base; the baseline comes in through the execution
        /// context's issues set diff.
        /// </summary>
        public static IEnumerable<QueryCompiled> CompileMany(this IEnumerable<string> queryStrings, ICompareContext compareContext)
        {
            return QueryCompiler.CompileMany(queryStrings, compareContext.NewerCodeBase);
        }

        static string TryGetTagText(string queryString, string tag)
        {
            int start = queryString.IndexOf("<" + tag + ">", StringComparison.Ordinal);
            if (start < 0)
                return null;
            start += tag.Length + 2;
            int end = queryString.IndexOf("</" + tag + ">", start, StringComparison.Ordinal);
            return end < 0 ? null : queryString.Substring(start, end - start);
        }

        /// <summary>
        /// Html is the only kind asked for: the comment lines lose their "//", are encoded and joined
        /// with line breaks, blank lines at both ends dropped.
        /// </summary>
        static string ToHtml(string commentText)
        {
            if (commentText == null)
                return null;
            var lines = commentText.Split('\n').Select(line => line.Trim().TrimStart('/').Trim()).ToList();
            while (lines.Count > 0 && lines[0].Length == 0)
                lines.RemoveAt(0);
            while (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
                lines.RemoveAt(lines.Count - 1);
            return string.Join("<br/>", lines.Select(WebUtility.HtmlEncode));
        }
    }
}
