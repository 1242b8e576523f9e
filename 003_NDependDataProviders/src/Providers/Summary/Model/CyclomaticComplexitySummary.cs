/*
 * Keeps the maximum and average cyclomatic complexity for the current and baseline code bases. It
 * also keeps a kind label that SummaryProvider sets only when complexity values are present.
 */
namespace NDepend.DataProviders.Providers.Summary.Model
{
    public class CyclomaticComplexitySummary 
    {
        private string m_kind;
        private string m_oldkind;

        /// <summary>
        /// Set to "LOC" only when at least one application method has a complexity above 1.
        /// Otherwise it stays null, although MaxCC and AvgCC are still filled.
        /// </summary>
        public string Kind
        {
            get { return m_kind; }
            set { m_kind = value; }
        }

        public string OldKind
        {
            get { return m_oldkind; }
            set { m_oldkind = value; }
        }
        private float m_maxCC;
        private float m_avgCC;
        private float m_oldmaxCC;
        private float m_oldavgCC;


        /// <summary>
        /// Zero when no method carries a complexity value.
        /// </summary>
        public float MaxCC
        {
            get { return m_maxCC; }
            set { m_maxCC = value; }
        }


        public float AvgCC
        {
            get { return m_avgCC; }
            set { m_avgCC = value; }
        }

        public float OldMaxCC
        {
            get { return m_oldmaxCC; }
            set { m_oldmaxCC = value; }
        }

        public float OldAvgCC
        {
            get { return m_oldavgCC; }
            set { m_oldavgCC = value; }
        }

    }
}
