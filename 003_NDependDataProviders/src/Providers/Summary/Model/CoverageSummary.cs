/*
 * Stores coverage figures for the current analysis and for a baseline, or an error text explaining
 * why coverage is absent. The percentage and covered counts are float while the not-covered counts
 * are double. Fields left unset by SummaryProvider keep zero.
 */
namespace NDepend.DataProviders.Providers.Summary.Model
{
    public class CoverageSummary  
    {

        /// <summary>
        /// Stays null while coverage data is present and LOC is known.
        /// </summary>
        private string m_Error;
        private float m_percentCoverage;
        private float m_nbLinesOfCodeCovered;
        /// <summary>
        /// Copied straight from the code base's own not-covered count.
        /// </summary>
        private double m_nbLinesOfCodeNotCovered;
        /// <summary>
        /// Derived rather than read: total LOC minus covered minus not-covered lines. For example,
        /// 1000 - 600 - 300 = 100 lines counted in neither group.
        /// </summary>
        private double m_nbLinesOfCodeUnCovered;
        private float m_oldpercentCoverage;
        private float m_oldnbLinesOfCodeCovered;
        private double m_oldnbLinesOfCodeNotCovered;
        private double m_oldnbLinesOfCodeUnCovered;

        public string Error
        {
            get { return m_Error; }
            set { m_Error = value; }
        }

        #region Covered

        public float PercentCoverage
        {
            get { return m_percentCoverage; }
            set { m_percentCoverage = value; }
        }

        public float NbLinesOfCodeCovered
        {
            get { return m_nbLinesOfCodeCovered; }
            set { m_nbLinesOfCodeCovered = value; }
        }

        public double NbLinesOfCodeNotCovered
        {
            get { return m_nbLinesOfCodeNotCovered; }
            set { m_nbLinesOfCodeNotCovered = value; }
        }
        public double NbLinesOfCodeUnCovered
        {
            get { return m_nbLinesOfCodeUnCovered; }
            set { m_nbLinesOfCodeUnCovered = value; }
        }

        #endregion

        #region OldCovered

        /// <summary>
        /// Filled only when a baseline code base is supplied, and then only when that baseline
        /// reports coverage available.
        /// </summary>
        public float OldPercentCoverage
        {
            get { return m_oldpercentCoverage; }
            set { m_oldpercentCoverage = value; }
        }

        public float OldNbLinesOfCodeCovered
        {
            get { return m_oldnbLinesOfCodeCovered; }
            set { m_oldnbLinesOfCodeCovered = value; }
        }

        public double OldNbLinesOfCodeNotCovered
        {
            get { return m_oldnbLinesOfCodeNotCovered; }
            set { m_oldnbLinesOfCodeNotCovered = value; }
        }
        public double OldNbLinesOfCodeUnCovered
        {
            get { return m_oldnbLinesOfCodeUnCovered; }
            set { m_oldnbLinesOfCodeUnCovered = value; }
        }
        #endregion
    }
}
