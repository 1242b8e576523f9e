/*
 * Holds a rule's query text and description as two plain settable strings, with no validation and
 * null until assigned.
 */
namespace NDepend.DataProviders.CQlinq.Model
{
    public class RuleDefinition

    {


        private string m_query;

        public string Query
        {
            get { return m_query; }
            set { m_query = value; }
        }

        private string m_description;

        public string Description
        {
            get { return m_description; }
            set { m_description = value;}
        }

    }
}
