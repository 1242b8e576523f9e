// Stands in for the analysis engine: the default code queries, which are the queries that the
// current project holds, and the lookup of a query by the name in its "// <Name>" header.
using System.Collections.Generic;
using NDepend.CodeQuery;

namespace NDepend.Core.CodeQueryImpl.InternalAPI
{
    public static class DefaultQueriesHelper
    {
        /// <summary>Set by the engine to the queries of the project it works on.</summary>
        public static IList<IQuery> ProjectQueries = new List<IQuery>();

        public static IList<IQuery> GetDefaultCQLinqCodeQueries()
        {
            return ProjectQueries;
        }
    }

    public static class QueriesHelper
    {
        public static bool TryGetQueryWithName(IEnumerable<IQuery> queries, string name, out IQuery query)
        {
            foreach (IQuery candidate in queries)
            {
                if (candidate.QueryString != null && candidate.QueryString.TryGetQueryName(out string candidateName) && candidateName == name)
                {
                    query = candidate;
                    return true;
                }
            }
            query = null;
            return false;
        }
    }
}
