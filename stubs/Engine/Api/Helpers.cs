// Stands in for the analysis engine: public helpers.
namespace NDepend.Helpers
{
    public interface IReadOnlyList<T> : System.Collections.Generic.IEnumerable<T>
    {
    }
}
