/*
 * Stores one reading as a current Kind and Value beside an OldKind and OldValue, plus a StartLine;
 * ElementInfo creates one per instance. Each accessor only reads or writes its field, so nothing
 * here compares the current and old values or derives one from the other.
 */
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CodeLinesSummary
    {
        string m_kind;     
        string m_oldkind;   
        double m_value;
        double m_oldvalue;
        /// <summary>
        /// StartLine is unsigned and defaults to 0; an int must be cast explicitly before
        /// assigning, so a negative value cannot be stored without conversion.
        /// </summary>
        uint m_startLine;

        public string Kind
        {
            get
            {
                return m_kind;
            }
            set
            {
                m_kind = value;
            }
        }
        public string OldKind
        {
            get
            {
                return m_oldkind;
            }
            set
            {
                m_oldkind = value;
            }
        }
        public double Value
        {
            get
            {
                return m_value;
            }
            set
            {

                m_value = value;
            }
        }
        public double OldValue
        {
            get
            {
                return m_oldvalue;
            }
            set
            {

                m_oldvalue = value;
            }
        }
        public uint StartLine
        {
            get
            {
                return m_startLine;
            }
            set
            {
                m_startLine = value;
            }
        }
    }
}
