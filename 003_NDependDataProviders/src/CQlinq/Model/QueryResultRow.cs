/*
 * Represents one result row. It carries the ids of its parent class, namespace, project and
 * member, a file id, its column values, nested sub-results keyed by int, and issue kind, status
 * and severity strings. JsonProperty attributes give most properties one-letter JSON names, which
 * keeps serialized rows short.
 */
using Newtonsoft.Json;
using NDepend.DataProviders.Providers.Issues.Model;

namespace NDepend.DataProviders.CQlinq.Model;

public class QueryResultRow 
{
    bool m_isParent;
    [JsonProperty(PropertyName = "p")]
    public bool IsParent
    {
        get { return m_isParent; }
        set { m_isParent = value; }
    }

    uint m_parentClassId;
    [JsonProperty(PropertyName = "s")]
    public uint ParentClassId
    {
        get { return m_parentClassId; }
        set { m_parentClassId = value; }
    }

    uint m_parentNamespaceId;
    [JsonProperty(PropertyName = "n")]
    public uint ParentNamespaceId
    {
        get { return m_parentNamespaceId; }
        set { m_parentNamespaceId = value; }
    }

    uint m_parentProjectId;
    [JsonProperty(PropertyName = "r")]
    public uint ParentProjectId
    {
        get { return m_parentProjectId; }
        set { m_parentProjectId = value; }
    }

    uint m_parentMemberId;
    [JsonProperty(PropertyName = "m")]
    public uint ParentMemberId
    {
        get { return m_parentMemberId; }
        set { m_parentMemberId = value; }
    }

    /// <summary>
    /// Id, Values and SubResults have no JsonProperty attribute, so they serialize under their own
    /// property names.
    /// </summary>
    uint id;
    public uint Id
    {
        get { return id; }
        set { id = value; }
    }

    int m_fileId;
    [JsonProperty(PropertyName = "f")]
    public int FileId
    {
        get { return m_fileId; }
        set { m_fileId = value; }
    }

    List<string> m_values = new List<string>();
    public List<string> Values
    {
        // Contain result Column values
        get { return m_values; }
    }

    /// <summary>
    /// Each sub-result is a full QueryResult with its own columns and rows.
    /// </summary>
    Dictionary<int, QueryResult> m_subResults = new Dictionary<int, QueryResult>();
    public Dictionary<int, QueryResult> SubResults
    {
        get { return m_subResults; }
    }

    string m_kind;
    [JsonProperty(PropertyName = "k")]
    public string Kind
    {
        get { return m_kind; }
        set { m_kind = value; }
    }

    string m_status;
    [JsonProperty(PropertyName = "t")]
    public string Status
    {
        get { return m_status; }
        set { m_status = value; }
    }

    string m_severity;
    [JsonProperty(PropertyName = "v")]
    public string Severity
    {
        get { return m_severity; }
        set { m_severity = value; }
    }

    /// <summary>
    /// Because it is internal and unattributed, Json.NET's default serialization does not write
    /// this list.
    /// </summary>
    List<QueryResultRow> m_childrens = new List<QueryResultRow>();
    internal List<QueryResultRow> Childrens
    {
        get { return m_childrens; }
    }
}
