/*
 * Plain data holders for a dashboard summary. DashboardSummary groups a project name, comparison
 * identifiers and several sub-summaries; IssuesSummary holds issue, gate, violation and debt
 * figures; TypesSummay holds code element counts. None of the classes computes, validates or links
 * its values, and every property is a direct getter and setter over its own field. Values that
 * come in pairs, such as a current count and its Old, Added or Fixed variant, are stored
 * independently, so whoever fills them must keep them consistent. Sub-summary objects start as
 * fresh instances, while strings start null except two in IssuesSummary that start empty.
 */
using System;

namespace NDepend.DataProviders.Providers.Summary.Model
{
    /// <summary>
    /// Root object of the summary. Each sub-summary property is non-null after construction, but
    /// every setter accepts null, so readers can rely on that only while nobody has assigned null.
    /// </summary>
    public class DashboardSummary
    {

        /// <summary>
        /// Null until assigned.
        /// </summary>
        private string m_projectName;

        public string ProjectName
        {
            get
            {
                return m_projectName;
            }
            set
            {
                m_projectName = value;
            }
        }

        /// <summary>
        /// Created with the summary, so callers can set counts on TypesSummary without creating it
        /// first.
        /// </summary>
        private TypesSummay m_TypesSummary = new TypesSummay();

        public TypesSummay TypesSummary
        {
            get
            {
                return m_TypesSummary;
            }
            set
            {
                m_TypesSummary = value;
            }
        }

        /// <summary>
        /// Like the other sub-summaries, created with the DashboardSummary; assigning through the
        /// setter replaces this instance.
        /// </summary>
        private CodeLinesSummary m_CodeLinesSummary = new CodeLinesSummary();


        public CodeLinesSummary CodeLinesSummary
        {
            get
            {
                return m_CodeLinesSummary;
            }
            set
            {
                m_CodeLinesSummary = value;
            }
        }

        private CommentsSummary m_CommentsSummary = new CommentsSummary();


        public CommentsSummary  CommentsSummary
        {
            get
            {
                return m_CommentsSummary;
            }
            set
            {
                m_CommentsSummary = value;
            }
        }
        
        
        
        private CoverageSummary m_CoverageSummary = new CoverageSummary();

        public CoverageSummary  CoverageSummary
        {
            get
            {
                return m_CoverageSummary;
            }
            set
            {
                m_CoverageSummary = value;
            }
        }
        /// <summary>
        /// Backs RulesSummary. Its type is IssuesSummary, so issue, gate and debt figures are
        /// reached through the RulesSummary property.
        /// </summary>
        private IssuesSummary m_RulesSummary = new IssuesSummary();

        public IssuesSummary RulesSummary
        {
            get
            {
                return m_RulesSummary;
            }
            set
            {
                m_RulesSummary = value;
            }
        }

        private CyclomaticComplexitySummary m_CyclomaticComplexitySummary = new CyclomaticComplexitySummary();

        public CyclomaticComplexitySummary CyclomaticComplexitySummary
        {
            get
            {
                return m_CyclomaticComplexitySummary;
            }
            set
            {
                m_CyclomaticComplexitySummary = value;
            }
        }
        /// <summary>
        /// BaseLineDate reads and writes this field. It holds a string, so any formatting happens
        /// before assignment and no date check is done here.
        /// </summary>
        private string m_formattedDiffDate;
        public string BaseLineDate
        {
            get
            {
                return m_formattedDiffDate;
            }
            set
            {
                m_formattedDiffDate = value;
            }
        }

        /// <summary>
        /// Stored as given and null until set.
        /// </summary>
        private string m_CompareBuildId;

        public string CompareBuildId
        {
            get
            {
                return m_CompareBuildId;
            }
            set
            {
                m_CompareBuildId = value;
            }
        }
    }

    /// <summary>
    /// Flat bag of issue counts per severity, gate counts, executed-rule figures and debt values.
    /// Counts with an Added and a Fixed twin keep three separate fields. For example, AllIssues,
    /// AllIssuesadded and AllIssuesfixed are each set on their own, and nothing here checks that
    /// they agree.
    /// </summary>
    public class IssuesSummary
    {
        /// <summary>
        /// All int fields start at 0, so a count that is never set reads as zero rather than as
        /// missing.
        /// </summary>
        private int m_allIssues;
        private int m_allIssuesadded;
        private int m_allIssuesfixed;
        private int m_nbBlocker;
        private int m_nbBlockerAdded;
        private int m_nbBlockerFixed;
        private int m_nbCritical;
        private int m_nbCriticalAdded;
        private int m_nbCriticalFixed;
        private int m_nbMajor;
        private int m_nbMajorAdded;
        private int m_nbMajorFixed;
        private int m_nbMinor;
        private int m_nbMinorAdded;
        private int m_nbMinorFixed;
        private int m_nbInfo;
        private int m_nbInfoAdded;
        private int m_nbInfoFixed;
        private int m_nbFailGates;
        private int m_nbFailGatesAdded;
        private int m_nbFailGatesFixed;
        private int m_nbWarnGatesAdded;
        private int m_nbWarnGatesFixed;
        private int m_nbPassGatesAdded;
        private int m_nbPassGatesFixed;
        private int m_nbWarnGates;
        private int m_nbPassGates;
        private int m_nbExecutedViolations;
        private int m_nbExecutedViolationsAdded;
        private int m_nbExecutedViolationsFixed;
        private int m_nbExecutedCriticalViolations;
        private int m_nbExecutedCriticalViolationsAdded;
        private int m_nbExecutedCriticalViolationsFixed;
        /// <summary>
        /// m_nbExecutedRulesOK is the only executed-rule count without Added or Fixed counterparts.
        /// </summary>
        private int m_nbExecutedRulesOK;
        /// <summary>
        /// The double fields start at 0.0. Each current value has an old counterpart, such as
        /// m_debt and m_olddebt, held separately with no stored difference.
        /// </summary>
        private double m_olddebtPercent;
        private double m_debtPercent;
        /// <summary>
        /// String fields here start null, apart from the two initialized below.
        /// </summary>
        private string m_debtRank;
        private string m_formattedEffort;
        private double m_effort;
        private double m_oldeffort;
        private double m_debt;
        private double m_olddebt;
        private string m_formattedDebt;
        private string m_formattedAnnualInterest;
        private string m_formattedBreakingPoint;
        private double m_annualInterest;
        private double m_oldannualInterest;
        private double m_breakingPoint;
        private double m_oldbreakingPoint;


        /// <summary>
        /// These two start as empty strings, so until a setter assigns null they can be read
        /// without a null check, unlike the other strings.
        /// </summary>
        private string m_coverageDebtError = "";
        private string m_debtNoSourceCode = "";

        /// <summary>
        /// No range check: negative values are stored as given.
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
        /// Backed by m_nbMajor; its Added and Fixed twins are NbMajorAdded and NbMajorFixed.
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

        /// <summary>
        /// Gate counts are NbFailGates, NBWarnGates and NBPassGates, each with Added and Fixed
        /// variants declared further down.
        /// </summary>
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
        /// Its Added and Fixed variants are NbExecutedViolationsAdded and
        /// NbExecutedViolationsFixed; the three are independent values.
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
        /// A single value, with no Added, Fixed or old variant.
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

        /// <summary>
        /// Pairs with DebtPercent. Both are plain doubles, so setting DebtPercent to 12.5, for
        /// example, leaves OldDebtPercent unchanged.
        /// </summary>
        public double OldDebtPercent{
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
        /// A string, not a number, so no ordering or comparison is done on it here.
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

        /// <summary>
        /// FormattedEffort and Effort are separate fields: setting Effort to 3.5 does not update
        /// FormattedEffort, and setting the string does not change Effort.
        /// </summary>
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
        /// <summary>
        /// Has no formatted counterpart; only the current effort, debt, annual interest and
        /// breaking point have formatted strings.
        /// </summary>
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
        /// Same separation as FormattedEffort: assigning Debt does not refresh this string.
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

        /// <summary>
        /// Null until set, like the other formatted strings.
        /// </summary>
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
        /// Declared apart from the other fields, but behaves the same way: null until set.
        /// </summary>
        private string m_costToReachBetterRatting;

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
        /// Starts as the empty string from m_coverageDebtError, so a reader testing for content
        /// should check for empty as well as null.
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

        /// <summary>
        /// Same empty-string default as CoverageDebtError.
        /// </summary>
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
        /// The Added and Fixed counts per severity follow; each reads and writes its own field.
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
        /// Total issue count, with its own added and fixed fields. It is not derived from the
        /// per-severity counts: NbBlocker 2 and NbCritical 3 do not make AllIssues 5 unless a
        /// caller sets it.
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

        /// <summary>
        /// Int32 is the same type as int, so this property matches its siblings.
        /// </summary>
        public Int32 NbWarnGatesAdded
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
        /// Last pair of the executed-critical counts; NbExecutedCriticalViolations itself is
        /// declared earlier with the other current counts.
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

    /// <summary>
    /// Counts of projects, namespaces, types, methods, fields, source files and third-party
    /// elements, each with an Old counterpart. Every field starts at 0 and is set independently, so
    /// nothing keeps NbTypes consistent with OldNbTypes or with the other counts.
    /// </summary>
    public class TypesSummay
    {
        int m_NbTypes;
        int m_NbProjects;
        int m_NbNamespaces;
        int m_NbMethods;
        int m_NbFields;
        int m_NbSourceFiles;
        int m_NbThirdPartyElements;
        /// <summary>
        /// Declared next to the current counts, but exposed as OldNbThirdPartyElements.
        /// </summary>
        int m_oldNbThirdPartyElements;

        /// <summary>
        /// Old counterparts of the first six counts. For example, OldNbTypes 40 and NbTypes 42 are
        /// stored as given, and any change of 2 is left to the reader to compute.
        /// </summary>
        int m_OldNbTypes;
        int m_OldNbProjects;
        int m_OldNbNamespaces;
        int m_OldNbMethods;
        int m_OldNbFields;
        int m_OldNbSourceFiles;

        public int NbTypes
        {
            get
            {
                return m_NbTypes;
            }
            set
            {
                m_NbTypes = value;
            }
        }


        public int NbProjects
        {
            get
            {
                return m_NbProjects;
            }
            set
            {
                m_NbProjects = value;
            }
        }

        public int NbNamespaces
        {
            get
            {
                return m_NbNamespaces;
            }
            set
            {
                m_NbNamespaces = value;
            }
        }

        public int NbMethods
        {
            get
            {
                return m_NbMethods;
            }
            set
            {
                m_NbMethods = value;
            }
        }
        public int NbFields
        {
            get
            {
                return m_NbFields;
            }
            set
            {
                m_NbFields = value;
            }
        }
        public int NbSourceFiles
        {
            get
            {
                return m_NbSourceFiles;
            }
            set
            {
                m_NbSourceFiles = value;
            }
        }
        /// <summary>
        /// Read and written as a plain int like the rest; setting it does not change NbTypes or any
        /// other count.
        /// </summary>
        public int NbThirdPartyElements
        {
            get
            {
                return m_NbThirdPartyElements;
            }

            set
            {
                m_NbThirdPartyElements = value;
            }
        }

        public int OldNbThirdPartyElements
        {
            get
            {
                return m_oldNbThirdPartyElements;
            }

            set
            {
                m_oldNbThirdPartyElements = value;
            }
        }

        public int OldNbTypes
        {
            get
            {
                return m_OldNbTypes;
            }

            set
            {
                m_OldNbTypes = value;
            }
        }

        public int OldNbProjects
        {
            get
            {
                return m_OldNbProjects;
            }

            set
            {
                m_OldNbProjects = value;
            }
        }

        public int OldNbNamespaces
        {
            get
            {
                return m_OldNbNamespaces;
            }

            set
            {
                m_OldNbNamespaces = value;
            }
        }

        public int OldNbMethods
        {
            get
            {
                return m_OldNbMethods;
            }

            set
            {
                m_OldNbMethods = value;
            }
        }

        public int OldNbFields
        {
            get
            {
                return m_OldNbFields;
            }

            set
            {
                m_OldNbFields = value;
            }
        }

        /// <summary>
        /// Last of the Old counts; like all of them, it reads 0 until assigned.
        /// </summary>
        public int OldNbSourceFiles
        {
            get
            {
                return m_OldNbSourceFiles;
            }

            set
            {
                m_OldNbSourceFiles = value;
            }
        }
    }
}
