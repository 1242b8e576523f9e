/*
 * Serializes as a <Project> element with a Name attribute and an <Issues> wrapper holding one
 * <Issue> element per entry.
 */
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Issues.Model;

[XmlRoot("Project")]
[XmlInclude(typeof(Issue))]
public class IssueList
{
    [XmlAttribute(DataType = "string", AttributeName = "Name")]
    public string Listname { get; set; }

    [XmlArray("Issues")]
    [XmlArrayItem("Issue")]
    public List<Issue> Issues = new List<Issue>();

    /// <summary>
    /// XmlSerializer needs this parameterless constructor.
    /// </summary>
    public IssueList() { }
    public IssueList(string name) => Listname = name;

    public void AddIssue(Issue issue)
    {
        Issues.Add(issue);
    }
}
