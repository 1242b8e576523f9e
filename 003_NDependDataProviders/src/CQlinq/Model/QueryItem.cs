/*
 * Describes one node in a tree of query entries: id, row count, indent level, name, a type tag and
 * per-status child counts keyed by string, with internal parent and child links.
 */
namespace NDepend.DataProviders.CQlinq.Model;

public class QueryItem
{
    int m_id;
	public int Id
	{
		get { return m_id; }
        set { m_id=value; }
	}

    int m_nbRows;
    public int NbRows
    {
        get { return m_nbRows; }
        set { m_nbRows = value; }
    }

    bool m_isGroup;
	public bool IsGroup
	{
		get { return m_isGroup; }
        set { m_isGroup = value; }
	}

    List<QueryItem> m_childGroups = new List<QueryItem>();
    QueryItem m_parent;
    /// <summary>
    /// Setting Parent does not add this item to the parent's Childrens, so the caller must set both
    /// links.
    /// </summary>
    internal QueryItem Parent
    {
        get { return m_parent; }
        set { m_parent = value; }
    }

    /// <summary>
    /// An item with no parent reports 0, which is also what a child of an item whose Id is 0
    /// reports.
    /// </summary>
    public int ParentId
    {
        get
        {
            if (m_parent != null)
                return m_parent.Id;
            return 0;
        }
    }

    int m_indent;
    public int Indent
    {
        get { return m_indent; }
        set { m_indent = value; }
    }

    string m_name;
	public string Name
	{
		get { return m_name; }
        set { m_name = value; }
	}

    internal List<QueryItem> Childrens
    {
        get { return m_childGroups; }
    }

    /// <summary>
    /// Holds "normal" until assigned.
    /// </summary>
    string m_type = "normal";
    public string Type
    {
        get { return m_type; }
        set { m_type = value; }
    }

    Dictionary<string, int> m_childStatus = new Dictionary<string, int>();
	public Dictionary<string,int> ChildStatus
	{
		get { return m_childStatus; }
	}
}
