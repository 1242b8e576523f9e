// Stands in for the analysis engine: the public code query API.
namespace NDepend.CodeQuery
{
    public interface IQuery
    {
        string QueryString { get; }
    }
}
