// Stands in for the analysis engine: the public project API.
using NDepend.CodeQuery;

namespace NDepend.Project
{
    public interface IProject
    {
        IProjectCodeQueries CodeQueries { get; }
        ICodeQueriesSet GetRulesInProjectFileAndInRuleFiles();
    }

    public interface IProjectCodeQueries
    {
        ICodeQueriesSet CodeQueriesSet { get; }
    }
}
