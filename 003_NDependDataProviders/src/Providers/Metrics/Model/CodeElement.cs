/*
 * Plain mutable holder for three strings describing one code element, a kind, a full name and a
 * short name; ElementInfo keeps a list of these as its Childs.
 */
using System.Xml.Serialization;

namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CodeElement
    {
        string m_kind;
        string m_fullName;
        string m_Name;
        /// <summary>
        /// The empty constructor sets nothing, so all three strings read null until their setters
        /// are called.
        /// </summary>
        public CodeElement()
        {

        
        }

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
        public string FullName
        {
            get
            {
                return m_fullName;
            }
            set
            {
                m_fullName = value;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
    }
}
