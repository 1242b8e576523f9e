// Stands in for the analysis engine: public helpers.
namespace NDepend.Helpers
{
    public interface IReadOnlyList<T> : System.Collections.Generic.IEnumerable<T>
    {
    }

    /// <summary>
    /// The form that header texts are returned in; HTML is another spelling of Html.
    /// </summary>
    public enum StringFormattingKind
    {
        Html,
        HTML = Html
    }
}
