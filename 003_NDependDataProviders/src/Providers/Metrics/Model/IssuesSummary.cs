/*
 * Collects issue, quality gate, rule and debt figures for one element. Most counters come in
 * triples of a total, an Added count and a Fixed count; debt, effort, interest and breaking point
 * come as a double beside an Old double and, for some, a preformatted string. Every property only
 * reads or writes its own field, so no total is derived from its parts and no string is formatted
 * from its number; whatever fills an instance must keep related fields consistent.
 */
namespace NDepend.DataProviders.Providers.Metrics.Model
{
    public class IssuesSummary
    {
        /// <summary>
        /// AllIssues, AllIssuesadded and AllIssuesfixed are stored, not summed; setting NbBlocker
        /// to 2 and NbCritical to 3 leaves AllIssues at 0 until it is set to 5 separately.
        /// </summary>
        int m_allIssues, m_allIssuesadded, m_allIssuesfixed;
        /// <summary>
        /// Each severity has its own total, Added and Fixed field; all start at 0 and accept any
        /// int, negatives included, since the setters do no checks.
        /// </summary>
        int m_nbBlocker, m_nbBlockerAdded, m_nbBlockerFixed;
        int m_nbCritical, m_nbCriticalAdded, m_nbCriticalFixed;
        int m_nbMajor, m_nbMajorAdded, m_nbMajorFixed;
        int m_nbMinor, m_nbMinorAdded, m_nbMinorFixed;
        int m_nbInfo, m_nbInfoAdded, m_nbInfoFixed;

        /// <summary>
        /// Fail gates declare total, Added and Fixed together, while the warn and pass totals sit
        /// on a separate line below their Added and Fixed fields.
        /// </summary>
        int m_nbFailGates, m_nbFailGatesAdded, m_nbFailGatesFixed;
        int m_nbWarnGatesAdded, m_nbWarnGatesFixed;
        int m_nbPassGatesAdded, m_nbPassGatesFixed;

        int m_nbWarnGates, m_nbPassGates;
        /// <summary>
        /// Executed violation and critical violation counts follow the same total, Added and Fixed
        /// triple; NbExecutedRulesOK has no Added or Fixed partner.
        /// </summary>
        int m_nbExecutedViolations, m_nbExecutedViolationsAdded, m_nbExecutedViolationsFixed;
        int m_nbExecutedCriticalViolations, m_nbExecutedCriticalViolationsAdded, m_nbExecutedCriticalViolationsFixed;
        int m_nbExecutedRulesOK;
        /// <summary>
        /// DebtPercent and OldDebtPercent are doubles with no bound, so nothing here limits them to
        /// a 0 to 100 range.
        /// </summary>
        double m_olddebtPercent;
        double m_debtPercent;
        string m_debtRank;
        /// <summary>
        /// Formatted strings are kept apart from their doubles: assigning Effort 4.5 leaves
        /// FormattedEffort null or at its previous text until it is set too.
        /// </summary>
        string m_formattedEffort;
        double m_effort, m_oldeffort, m_debt, m_olddebt;
        string m_formattedDebt;
        string m_formattedAnnualInterest;
        string m_formattedBreakingPoint;
        /// <summary>
        /// AnnualInterest and BreakingPoint each pair with an Old double and a Formatted string,
        /// all set independently.
        /// </summary>
        double m_annualInterest, m_oldannualInterest;
        double m_breakingPoint, m_oldbreakingPoint;
        string m_costToReachBetterRatting;
        /// <summary>
        /// These two strings start empty, unlike the other string fields here, which read null
        /// until assigned.
        /// </summary>
        string m_coverageDebtError = "";
        string m_debtNoSourceCode = "";

        /// <summary>
        /// Severity totals NbBlocker, NbCritical, NBMajor, NbMinor and NbInfo are independent;
        /// changing one never updates AllIssues.
        /// </summary>
        public int NbBlocker
        {
            get
            {
                return m_nbBlocker;
            }
            set
            {
                m_nbBlocker = value;
            }
        }
        public int NbCritical
        {
            get
            {
                return m_nbCritical;
            }
            set
            {
                m_nbCritical = value;
            }
        }
        /// <summary>
        /// The property is spelled NBMajor while its field is m_nbMajor; code that binds by
        /// property name must use the NBMajor spelling.
        /// </summary>
        public int NBMajor
        {
            get
            {
                return m_nbMajor;
            }
            set
            {
                m_nbMajor = value;
            }
        }
        public int NbMinor
        {
            get
            {
                return m_nbMinor;
            }
            set
            {
                m_nbMinor = value;
            }
        }
        public int NbInfo
        {
            get
            {
                return m_nbInfo;
            }
            set
            {
                m_nbInfo = value;
            }
        }
        public int NbFailGates
        {
            get
            {
                return m_nbFailGates;
            }
            set
            {
                m_nbFailGates = value;
            }
        }
        /// <summary>
        /// NBWarnGates and NBPassGates also use the capital NB spelling, unlike NbFailGates.
        /// </summary>
        public int NBWarnGates
        {
            get
            {
                return m_nbWarnGates;
            }
            set
            {
                m_nbWarnGates = value;
            }
        }
        public int NBPassGates
        {
            get
            {
                return m_nbPassGates;
            }
            set
            {
                m_nbPassGates = value;
            }
        }
        /// <summary>
        /// NbExecutedViolations and NbExecutedCriticalViolations are separate counts; nothing keeps
        /// the critical count at or below the other.
        /// </summary>
        public int NbExecutedViolations
        {
            get
            {
                return m_nbExecutedViolations;
            }
            set
            {
                m_nbExecutedViolations = value;
            }
        }
        public int NbExecutedCriticalViolations
        {
            get
            {
                return m_nbExecutedCriticalViolations;
            }
            set
            {
                m_nbExecutedCriticalViolations = value;
            }
        }
        /// <summary>
        /// NbExecutedRulesOK has no Old, Added or Fixed variant, so only its current value is kept.
        /// </summary>
        public int NbExecutedRulesOK
        {
            get
            {
                return m_nbExecutedRulesOK;
            }
            set
            {
                m_nbExecutedRulesOK = value;
            }
        }
        public double OldDebtPercent
        {
            get
            {
                return m_olddebtPercent;
            }
            set
            {
                m_olddebtPercent = value;
            }
        }
        public double DebtPercent
        {
            get
            {
                return m_debtPercent;
            }
            set
            {
                m_debtPercent = value;
            }
        }
        /// <summary>
        /// DebtRank is free text; no mapping from DebtPercent to a rank happens in this class.
        /// </summary>
        public string DebtRank
        {
            get
            {
                return m_debtRank;
            }
            set
            {
                m_debtRank = value;
            }
        }
        public string FormattedEffort
        {
            get
            {
                return m_formattedEffort;
            }
            set
            {
                m_formattedEffort = value;
            }
        }
        /// <summary>
        /// Effort and OldEffort are raw doubles kept beside FormattedEffort; this class fixes no
        /// unit for them.
        /// </summary>
        public double Effort
        {
            get
            {
                return m_effort;
            }
            set
            {
                m_effort = value;
            }
        }
        public double OldEffort
        {
            get
            {
                return m_oldeffort;
            }
            set
            {
                m_oldeffort = value;
            }
        }
        /// <summary>
        /// Debt and OldDebt are independent doubles, so a change between them is worked out by the
        /// caller, for example Debt 12.5 minus OldDebt 10 gives 2.5.
        /// </summary>
        public double Debt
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
        public double OldDebt
        {
            get
            {
                return m_olddebt;
            }
            set
            {
                m_olddebt = value;
            }
        }
        /// <summary>
        /// FormattedDebt, FormattedAnnualInterest and FormattedBreakingPoint read null until
        /// assigned, so display code should expect null on a fresh instance.
        /// </summary>
        public string FormattedDebt
        {
            get
            {
                return m_formattedDebt;
            }
            set
            {
                m_formattedDebt = value;
            }
        }
        public string FormattedAnnualInterest
        {
            get
            {
                return m_formattedAnnualInterest;
            }
            set
            {
                m_formattedAnnualInterest = value;
            }
        }
        public string FormattedBreakingPoint
        {
            get
            {
                return m_formattedBreakingPoint;
            }
            set
            {
                m_formattedBreakingPoint = value;
            }
        }
        public double AnnualInterest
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
        public double OldAnnualInterest
        {
            get
            {
                return m_oldannualInterest;
            }
            set
            {
                m_oldannualInterest = value;
            }
        }
        /// <summary>
        /// BreakingPoint and OldBreakingPoint accept any double, including 0, negatives, NaN or
        /// infinity, without checks.
        /// </summary>
        public double BreakingPoint
        {
            get
            {
                return m_breakingPoint;
            }
            set
            {
                m_breakingPoint = value;
            }
        }
        public double OldBreakingPoint
        {
            get
            {
                return m_oldbreakingPoint;
            }
            set
            {
                m_oldbreakingPoint = value;
            }
        }
        /// <summary>
        /// CostToReachBetterRatting is stored as a string with no numeric counterpart in this
        /// class.
        /// </summary>
        public string CostToReachBetterRatting
        {
            get
            {
                return m_costToReachBetterRatting;
            }
            set
            {
                m_costToReachBetterRatting = value;
            }
        }
        /// <summary>
        /// Both properties read an empty string on a fresh instance and can be set to null, after
        /// which they read null.
        /// </summary>
        public string CoverageDebtError
        {
            get
            {
                return m_coverageDebtError;
            }
            set
            {
                m_coverageDebtError = value;
            }
        }
        public string DebtNoSourceCode
        {
            get
            {
                return m_debtNoSourceCode;
            }
            set
            {
                m_debtNoSourceCode = value;
            }
        }

        /// <summary>
        /// The Added and Fixed properties for each severity begin here, after the debt properties,
        /// though their fields are declared next to the totals above.
        /// </summary>
        public int NbBlockerAdded
        {
            get
            {
                return m_nbBlockerAdded;
            }
            set
            {
                m_nbBlockerAdded = value;
            }
        }
        public int NbBlockerFixed
        {
            get
            {
                return m_nbBlockerFixed;
            }
            set
            {
                m_nbBlockerFixed = value;
            }
        }
        /// <summary>
        /// NbCriticalAdded and NbCriticalFixed pair with NbCritical in the same way as the blocker
        /// counts pair with NbBlocker.
        /// </summary>
        public int NbCriticalAdded
        {
            get
            {
                return m_nbCriticalAdded;
            }
            set
            {
                m_nbCriticalAdded = value;
            }
        }
        public int NbCriticalFixed
        {
            get
            {
                return m_nbCriticalFixed;
            }
            set
            {
                m_nbCriticalFixed = value;
            }
        }
        public int NbMajorAdded
        {
            get
            {
                return m_nbMajorAdded;
            }
            set
            {
                m_nbMajorAdded = value;
            }
        }
        public int NbMajorFixed
        {
            get
            {
                return m_nbMajorFixed;
            }
            set
            {
                m_nbMajorFixed = value;
            }
        }
        public int NbMinorAdded
        {
            get
            {
                return m_nbMinorAdded;
            }
            set
            {
                m_nbMinorAdded = value;
            }
        }
        public int NbMinorFixed
        {
            get
            {
                return m_nbMinorFixed;
            }
            set
            {
                m_nbMinorFixed = value;
            }
        }
        public int NbInfoAdded
        {
            get
            {
                return m_nbInfoAdded;
            }
            set
            {
                m_nbInfoAdded = value;
            }
        }
        /// <summary>
        /// NbInfoFixed is the last per-severity counter; five severities times total, Added and
        /// Fixed give fifteen severity fields.
        /// </summary>
        public int NbInfoFixed
        {
            get
            {
                return m_nbInfoFixed;
            }
            set
            {
                m_nbInfoFixed = value;
            }
        }


        /// <summary>
        /// All three AllIssues properties keep the lowercase added and fixed suffixes in their
        /// names.
        /// </summary>
        public int AllIssues
        {
            get
            {
                return m_allIssues;
            }
            set
            {
                m_allIssues = value;
            }
        }
        public int AllIssuesadded
        {
            get
            {
                return m_allIssuesadded;
            }
            set
            {
                m_allIssuesadded = value;
            }
        }
        public int AllIssuesfixed
        {
            get
            {
                return m_allIssuesfixed;
            }
            set
            {
                m_allIssuesfixed = value;
            }
        }
        /// <summary>
        /// Gate Added and Fixed counts are independent of the gate totals; setting NbFailGatesAdded
        /// to 1 leaves NbFailGates unchanged.
        /// </summary>
        public int NbFailGatesAdded
        {
            get
            {
                return m_nbFailGatesAdded;
            }
            set
            {
                m_nbFailGatesAdded = value;
            }
        }
        public int NbFailGatesFixed
        {
            get
            {
                return m_nbFailGatesFixed;
            }
            set
            {
                m_nbFailGatesFixed = value;
            }
        }
        public int NbWarnGatesAdded
        {
            get
            {
                return m_nbWarnGatesAdded;
            }
            set
            {
                m_nbWarnGatesAdded = value;
            }
        }
        public int NbWarnGatesFixed
        {
            get
            {
                return m_nbWarnGatesFixed;
            }
            set
            {
                m_nbWarnGatesFixed = value;
            }
        }
        public int NbPassGatesAdded
        {
            get
            {
                return m_nbPassGatesAdded;
            }
            set
            {
                m_nbPassGatesAdded = value;
            }
        }
        public int NbPassGatesFixed
        {
            get
            {
                return m_nbPassGatesFixed;
            }
            set
            {
                m_nbPassGatesFixed = value;
            }
        }
        /// <summary>
        /// Executed violation Added and Fixed counts likewise change only their own fields.
        /// </summary>
        public int NbExecutedViolationsAdded
        {
            get
            {
                return m_nbExecutedViolationsAdded;
            }
            set
            {
                m_nbExecutedViolationsAdded = value;
            }
        }
        public int NbExecutedViolationsFixed
        {
            get
            {
                return m_nbExecutedViolationsFixed;
            }
            set
            {
                m_nbExecutedViolationsFixed = value;
            }
        }
        /// <summary>
        /// NbExecutedCriticalViolationsAdded and its Fixed partner close the class; like every
        /// counter here they default to 0.
        /// </summary>
        public int NbExecutedCriticalViolationsAdded
        {
            get
            {
                return m_nbExecutedCriticalViolationsAdded;
            }
            set
            {
                m_nbExecutedCriticalViolationsAdded = value;
            }
        }
        public int NbExecutedCriticalViolationsFixed
        {
            get
            {
                return m_nbExecutedCriticalViolationsFixed;
            }
            set
            {
                m_nbExecutedCriticalViolationsFixed = value;
            }
        }


    }
}
