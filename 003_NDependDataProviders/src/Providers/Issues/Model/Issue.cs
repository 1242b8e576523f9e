/*
 * Represents one issue written to XML as an <Issue> element whose five properties become
 * attributes. DebtInMinutes appears under the attribute name "Debt", and Line is written as an
 * unsigned XML integer.
 */
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Issues.Model;

[XmlRoot("Issue")]
public class Issue
{
    string m_Name;
    [XmlAttribute(DataType = "string", AttributeName = "Name")]
    public string Name
    {
        get { return m_Name; }
        set { m_Name = value; }
    }
    string m_Path;
    [XmlAttribute(DataType = "string", AttributeName = "Path")]
    public string Path
    {
        get { return m_Path; }
        set { m_Path = value; }
    }
    uint m_line;
    [XmlAttribute(DataType = "unsignedInt", AttributeName = "Line")]
    public uint Line
    {
        get { return m_line; }
        set { m_line = value; }
    }
    string m_Severity;
    [XmlAttribute(DataType = "string", AttributeName = "Severity")]
    public string Severity
    {
        get { return m_Severity; }
        set { m_Severity = value; }
    }
    /// <summary>
    /// Stored as whole minutes in an int, for example 90 for an hour and a half.
    /// </summary>
    int debtInMinutes;
    [XmlAttribute(DataType = "int", AttributeName = "Debt")]
    public int DebtInMinutes
    {
        get { return debtInMinutes; }
        set { debtInMinutes = value; }
    }
}
