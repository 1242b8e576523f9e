/*
 * Keeps coverage figures in two parallel sets, the current ones and their Old counterparts, plus
 * an Error string. Percent and covered-line values are float while the two not-covered line values
 * are double, so a caller copying between them may need casts. Every property is a direct field
 * accessor, so no percentage is computed from the line counts.
 */
using System.Xml.Serialization;
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class CoverageSummary
    {
        /// <summary>
        /// Unlike CommentsSummary, Error has no initializer and reads null until set.
        /// </summary>
        string m_Error;
        float m_percentCoverage;
        /// <summary>
        /// A float stores whole numbers exactly only up to 16777216; assigning 16777217 stores
        /// 16777216.
        /// </summary>
        float m_nbLinesOfCodeCovered;
        /// <summary>
        /// NbLinesOfCodeNotCovered and NbLinesOfCodeUnCovered are separate fields; setting one
        /// leaves the other unchanged.
        /// </summary>
        double m_nbLinesOfCodeNotCovered;
        double m_nbLinesOfCodeUnCovered;
        float m_oldpercentCoverage;
        float m_oldnbLinesOfCodeCovered;
        double m_oldnbLinesOfCodeNotCovered;
        double m_oldnbLinesOfCodeUnCovered;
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
        public float PercentCoverage
        {
            get
            {
                return m_percentCoverage;
            }
            set
            {

                m_percentCoverage = value;
            }
        }
        public float NbLinesOfCodeCovered
        {
            get
            {
                return m_nbLinesOfCodeCovered;
            }
            set
            {
                m_nbLinesOfCodeCovered = value;
            }
        }
        public double NbLinesOfCodeNotCovered
        {
            get
            {
                return m_nbLinesOfCodeNotCovered;
            }
            set
            {
                m_nbLinesOfCodeNotCovered = value;
            }
        }
        public double NbLinesOfCodeUnCovered
        {
            get
            {
                return m_nbLinesOfCodeUnCovered;
            }
            set
            {
                m_nbLinesOfCodeUnCovered = value;
            }
        }

        /// <summary>
        /// The Old properties mirror the types of their current counterparts one for one, float for
        /// float and double for double.
        /// </summary>
        public float OldPercentCoverage
        {
            get
            {
                return m_oldpercentCoverage;
            }
            set
            {

                m_oldpercentCoverage = value;
            }
        }
        public float OldNbLinesOfCodeCovered
        {
            get
            {
                return m_oldnbLinesOfCodeCovered;
            }
            set
            {
                m_oldnbLinesOfCodeCovered = value;
            }
        }
        public double OldNbLinesOfCodeNotCovered
        {
            get
            {
                return m_oldnbLinesOfCodeNotCovered;
            }
            set
            {
                m_oldnbLinesOfCodeNotCovered = value;
            }
        }
        public double OldNbLinesOfCodeUnCovered
        {
            get
            {
                return m_oldnbLinesOfCodeUnCovered;
            }
            set
            {
                m_oldnbLinesOfCodeUnCovered = value;
            }
        }
    }
}
