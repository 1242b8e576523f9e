/*
 * Holds one lines-of-code reading for the current analysis next to the same figures for a
 * baseline. Every property is a plain read/write wrapper over its field, with no checks.
 */
namespace NDepend.DataProviders.Providers.Summary.Model
{
    public class CodeLinesSummary 
    {
        private string m_kind;
        private string m_oldkind;
        private double m_value;
        private double m_notMyCode;
        private double m_oldvalue;
        private double m_oldnotMyCode;

        public string Kind
        {
            get { return m_kind; }
            set { m_kind = value; }
        }

        /// <summary>
        /// SummaryProvider sets OldKind to "LOC" only when a baseline exists and reports LOC as
        /// available. Otherwise it stays null, and OldValue and OldNotMyCode keep their default of
        /// zero.
        /// </summary>
        public string OldKind
        {
            get { return m_oldkind; }
            set { m_oldkind = value; }
        }
        public double Value
        {
            get { return m_value; }
            set { m_value = value; }
        }
        public double NotMyCode
        {
            get { return m_notMyCode; }
            set { m_notMyCode = value; }
        }
        public double OldValue
        {
            get { return m_oldvalue; }
            set { m_oldvalue = value; }
        }
        public double OldNotMyCode
        {
            get { return m_oldnotMyCode; }
            set { m_oldnotMyCode = value; }
        }

    }
}
