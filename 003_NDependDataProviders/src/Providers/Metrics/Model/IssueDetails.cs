/*
 * Describes one issue: its text, a line number, a severity string, two flags for added and fixed,
 * and debt and annual interest kept as strings. Each property is a bare field accessor.
 */
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class IssueDetails
    {
        string m_description;
        /// <summary>
        /// Line is a signed int that defaults to 0; no check keeps it positive.
        /// </summary>
        int m_line;
        string m_severity;
        /// <summary>
        /// IsAdded and IsFixed are independent booleans that both start false, and nothing stops
        /// both being true at once.
        /// </summary>
        bool m_isAdded;
        bool m_isFixed;
        /// <summary>
        /// Debt and AnnualInterest are strings here, unlike the double Debt and AnnualInterest in
        /// IssuesSummary, so any arithmetic on them needs parsing first.
        /// </summary>
        string m_debt;
        string m_annualInterest;

        public string Description
        {
            get
            {
                return m_description;

            }
            set
            {
                m_description= value;
            }


        }
        public int Line
        {
            get
            {
                return m_line;

            }
            set
            {
                m_line = value;
            }
        }
        public string Severity
        {
            get
            {
                return m_severity;

            }
            set
            {
                m_severity = value;
            }

        }

        public bool IsAdded
        {
            get
            {
                return m_isAdded;

            }
            set
            {
                m_isAdded = value;
            }
        }
        public bool IsFixed
        {
            get
            {
                return m_isFixed;

            }
            set
            {
                m_isFixed = value;
            }
        }
        public string Debt
        {
            get
            {
                return m_debt;

            }
            set
            {
                m_debt = value;
            }
        }
        public string AnnualInterest
        {
            get
            {
                return m_annualInterest;

            }
            set
            {
                m_annualInterest = value;
            }
        }
    }
}
