/*
 * Holds comment figures as float pairs, a current value and an Old value, next to an Error string;
 * all accessors are plain field reads and writes with no checks.
 */
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CommentsSummary
    {
        /// <summary>
        /// Error starts as an empty string rather than null, so reading it on a fresh instance
        /// returns a string that callers can compare without a null test.
        /// </summary>
        string m_Error = "";
        /// <summary>
        /// The float fields default to 0 and accept any value, including negatives or a percentage
        /// above 100.
        /// </summary>
        float m_percentComments;
        float m_nbComments;

        float m_oldpercentComments;
        float m_oldnbComments;



        public string Error
        {
            get
            {

                return m_Error;
            }
            set
            {
                m_Error = value;
            }
        }
        public float PercentComments
        {
            get
            {
                return m_percentComments;
            }
            set
            {
                m_percentComments = value;
            }
        }
        public float NbComments
        {
            get
            {
                return m_nbComments;
            }
            set
            {
                m_nbComments = value;
            }
        }
        public float OldPercentComments
        {
            get
            {
                return m_oldpercentComments;
            }
            set
            {
                m_oldpercentComments = value;
            }
        }
        public float OldNbComments
        {
            get
            {
                return m_oldnbComments;
            }
            set
            {

                m_oldnbComments = value;
            }
        }


    }
}
