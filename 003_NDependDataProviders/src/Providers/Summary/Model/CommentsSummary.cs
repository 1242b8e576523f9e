/*
 * Carries comment metrics for the current and baseline analysis, or an error text when comments
 * could not be measured for the current code base.
 */
namespace NDepend.DataProviders.Providers.Summary.Model
{
    public class CommentsSummary
    {
        /// <summary>
        /// Unlike CoverageSummary.Error, this starts non-null. SummaryProvider overwrites it only
        /// when the current code base has no comment data, and then leaves every numeric field at
        /// zero.
        /// </summary>
        private string m_Error = "";
        private float m_percentComments;
        private float m_nbComments;
        private float m_oldpercentComments;
        private float m_oldnbComments;

        public string Error
        {
            get { return m_Error; }
            set { m_Error = value; }
        }

        /// <summary>
        /// Comment lines as a share of code plus comment lines: 200 comment lines with 800 code
        /// lines gives 200 / 1000 * 100 = 20.
        /// </summary>
        public float PercentComments
        {
            get { return m_percentComments; }
            set { m_percentComments = value; }
        }


        public float NbComments
        {
            get { return m_nbComments; }
            set { m_nbComments = value; }
        }


        public float OldPercentComments
        {
            get { return m_oldpercentComments; }
            set { m_oldpercentComments = value; }
        }


        public float OldNbComments
        {
            get { return m_oldnbComments; }
            set { m_oldnbComments = value; }
        }
    }
}
