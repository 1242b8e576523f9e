/*
 * Holds one executed query's name, column names and rows; Columns and Rows are created with the
 * object, and QueriesExecutor appends to them.
 */
namespace NDepend.DataProviders.CQlinq.Model;

public class QueryResult
{
    bool m_isScalar;
    public bool IsScalar
    {
        get { return m_isScalar; }
        set { m_isScalar = value; }
    }

    string m_name;
    public string Name
    {
        get { return m_name; }
        set { m_name = value; }
    }

    List<string> m_columns = new List<string>();
    public List<string> Columns
    {
        get { return m_columns; }
    }

    List<QueryResultRow> m_rows = new List<QueryResultRow>();
    public List<QueryResultRow> Rows
    {
        get { return m_rows; }
    }
}
