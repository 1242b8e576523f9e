// Stands in for the analysis engine: the fast string hash that tells whether a text (a source
// file, a method body) changed between two analyses.
namespace NDepend.Core.CodeModelComparison
{
    public static class StringHashing
    {
        /// <summary>FNV-1a over the UTF-16 code units.</summary>
        public static uint Get4BytesHashCodeFast(this string text)
        {
            uint hash = 2166136261;
            foreach (char c in text)
                hash = (hash ^ c) * 16777619;
            return hash;
        }
    }
}
