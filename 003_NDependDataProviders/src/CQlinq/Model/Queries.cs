/*
 * Pairs query definitions with query results in two lists that exist from construction and are
 * filled through their getters.
 */
namespace NDepend.DataProviders.CQlinq.Model;

public class Queries
{
    readonly List<QueryItem> m_queriesdef = new List<QueryItem>();
	public List<QueryItem> QueriesDef
	{
        get { return m_queriesdef; }
	}

    readonly List<QueryResult> m_results = new List<QueryResult>();
    public List<QueryResult> Results
    {
        get { return m_results; }
    }
}
