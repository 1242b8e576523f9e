/*
 * Records complexity values for one element: a Kind label, a float maximum and average, and an
 * unsigned CC count, each with an Old counterpart. Nothing here computes the average or maximum;
 * callers set each figure directly.
 */
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CyclomaticComplexitySummary
    {
        string m_kind;
        string m_oldkind;

        /// <summary>
        /// MaxCC and AvgCC are float, so an average such as 7 divided by 3 is held as about
        /// 2.3333333, roughly seven significant digits.
        /// </summary>
        float m_maxCC;
        float m_avgCC;
        float m_oldmaxCC;
        float m_oldavgCC;
        /// <summary>
        /// CC and OldCC are uint, so they start at 0 and cannot hold negatives; converting an int
        /// such as -1 needs an explicit cast, which in unchecked code wraps to 4294967295.
        /// </summary>
        uint m_CC;
        uint m_oldCC;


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
        public float MaxCC
        {
            get
            {
                return m_maxCC;
            }
            set
            {
                m_maxCC = value;
            }
        }
        public float AvgCC
        {
            get
            {
                return m_avgCC;
            }
            set
            {
                m_avgCC = value;
            }
        }
        public float OldMaxCC
        {
            get
            {
                return m_oldmaxCC;
            }
            set
            {

                m_oldmaxCC = value;
            }
        }
        public float OldAvgCC
        {
            get
            {
                return m_oldavgCC;
            }
            set
            {
                m_oldavgCC = value;
            }
        }
        public uint CC
        {
            get
            {
                return m_CC;
            }
            set
            {
                m_CC = value;
            }
        }
        public uint OldCC
        {
            get
            {
                return m_oldCC;
            }
            set
            {
                m_oldCC = value;
            }
        }
    }
}
