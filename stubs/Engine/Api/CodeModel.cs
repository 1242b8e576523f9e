// Stands in for the analysis engine: the public code model API.
namespace NDepend.CodeModel
{
    public interface ICodeElement
    {
    }
}
