// Stands in for the analysis engine: the services a platform offers to the engine (query words,
// links, code model helpers). The engine calls only the code model helpers, to compare analyses.
using NDepend.CodeModel;

namespace NDepend.Platform
{
    public interface ICodeQueryWordsConversion
    {
    }

    public interface IPlatformLinks
    {
    }

    public interface IPlatformCodeModelHelpers
    {
        bool ArePotentiallyEquivalentCodeElements(ICodeElement codeElementA, ICodeElement codeElementB);
    }
}

namespace NDepend.Base
{
    public class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
        }
    }
}
