// Stands in for the analysis engine: the issues of one code base with their debt totals, and the
// debt formatter. Fixed: a man-day is 8 hours; the breaking point is the debt over the annual
// interest, in years of 365 days, and zero without interest; developing one line of code takes 15
// minutes; the debt ratio is the debt in percent of that effort, and the debt rating is A up to 5%,
// B up to 10%, C up to 20%, D up to 50% and E above.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NDepend.CodeModel;
using NDepend.Issue;
using NDepend.TechnicalDebt;

namespace NDepend.Core.IssueImpl
{
    public sealed class IssuesSet : IIssuesSet
    {
        public IssuesSet(ICodeBase codeBase, IEnumerable<IIssue> issues, IEnumerable<IRule> rules, IEnumerable<IQualityGate> qualityGates)
        {
            CodeBase = codeBase;
            AllIssues = issues.ToList();
            AllRules = rules.ToList();
            AllQualityGates = qualityGates.ToList();
        }

        public ICodeBase CodeBase { get; }
        public IDebtFormatter DebtFormatter { get; } = new DebtFormatter();
        public IEnumerable<IIssue> AllIssues { get; }
        public IEnumerable<IRule> AllRules { get; }
        public IEnumerable<IQualityGate> AllQualityGates { get; }
        public Debt AllDebt { get { return DebtOf(AllIssues); } }
        public AnnualInterest AllAnnualInterest { get { return AnnualInterestOf(AllIssues); } }
        public TimeSpan AllBreakingPoint { get { return BreakingPointOf(AllIssues); } }

        public bool IsViolated(IRule rule) { return AllIssues.Any(issue => issue.Rule == rule); }

        /// <summary>The issues on the element or on the elements that it holds.</summary>
        public IEnumerable<IIssue> AllIssuesIn(ICodeElement codeElement)
        {
            return codeElement is ICodeBase ? AllIssues : AllIssues.Where(issue => issue.CodeElement == codeElement || issue.CodeElement.Parents.Contains(codeElement));
        }

        public Debt AllDebtIn(ICodeElement codeElement) { return DebtOf(AllIssuesIn(codeElement)); }
        public Debt AllDebtIn(string ruleCategory) { return DebtOf(InCategory(ruleCategory)); }
        public AnnualInterest AllAnnualInterestIn(ICodeElement codeElement) { return AnnualInterestOf(AllIssuesIn(codeElement)); }
        public AnnualInterest AllAnnualInterestIn(string ruleCategory) { return AnnualInterestOf(InCategory(ruleCategory)); }
        public TimeSpan AllBreakingPointIn(ICodeElement codeElement) { return BreakingPointOf(AllIssuesIn(codeElement)); }
        public TimeSpan AllBreakingPointIn(string ruleCategory) { return BreakingPointOf(InCategory(ruleCategory)); }
        public DebtRating? DebtRating(ICodeElement codeElement) { return IssueImpl.DebtFormatter.RatingOf(DebtRatio(codeElement)); }

        /// <summary>Null where the element's lines of code are not known, or none.</summary>
        public double? DebtRatio(ICodeElement codeElement)
        {
            Debt? effort = IssueImpl.DebtFormatter.EffortOf(codeElement);
            return effort == null || effort.Value.Value == TimeSpan.Zero ? null : 100 * (AllDebtIn(codeElement).Value / effort.Value.Value);
        }

        private IEnumerable<IIssue> InCategory(string ruleCategory) { return AllIssues.Where(issue => issue.Rule.Category == ruleCategory); }
        private static Debt DebtOf(IEnumerable<IIssue> issues) { return new Debt(TimeSpan.FromTicks(issues.Sum(issue => issue.Debt.Value.Ticks))); }
        private static AnnualInterest AnnualInterestOf(IEnumerable<IIssue> issues) { return new AnnualInterest(TimeSpan.FromTicks(issues.Sum(issue => issue.AnnualInterest.Value.Ticks))); }

        internal static TimeSpan BreakingPointOf(IEnumerable<IIssue> issues)
        {
            TimeSpan annualInterest = AnnualInterestOf(issues).Value;
            return annualInterest == TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromDays(365 * (DebtOf(issues).Value / annualInterest));
        }
    }

    /// <summary>Spans of time in man-days, shown as "2.5 man-days".</summary>
    public sealed class DebtFormatter : IDebtFormatter
    {
        const double MINUTES_PER_LINE_OF_CODE = 15;
        static readonly double[] RATING_UPPER_BOUNDS = { 5, 10, 20, 50 };

        public string ToString(Debt debt) { return ToString(debt.Value); }
        public string ToString(AnnualInterest annualInterest) { return ToString(annualInterest.Value); }
        public string ToString(TimeSpan timeSpan) { return ToManDay(timeSpan).ToString("0.##", CultureInfo.InvariantCulture) + " man-days"; }
        public double ToManDay(Debt debt) { return ToManDay(debt.Value); }
        public double ToManDay(AnnualInterest annualInterest) { return ToManDay(annualInterest.Value); }
        public double ToManDay(TimeSpan timeSpan) { return timeSpan.TotalHours / 8; }
        public Debt? EffortToDevelop(ICodeBase codeBase) { return EffortOf(codeBase); }

        /// <summary>The debt to take off to reach the upper bound of the next better rating; null at A.</summary>
        public Debt? CostToReachBetterRating(Debt debt, ICodeBase codeBase)
        {
            Debt? effort = EffortOf(codeBase);
            DebtRating? rating = effort == null || effort.Value.Value == TimeSpan.Zero ? null : RatingOf(100 * (debt.Value / effort.Value.Value));
            return rating == null || rating == DebtRating.A ? null : new Debt(debt.Value - effort.Value.Value * (RATING_UPPER_BOUNDS[(int)rating - 1] / 100));
        }

        internal static Debt? EffortOf(ICodeElement codeElement)
        {
            uint? linesOfCode = (codeElement as ICodeContainer)?.NbLinesOfCode;
            return linesOfCode == null ? null : new Debt(TimeSpan.FromMinutes(linesOfCode.Value * MINUTES_PER_LINE_OF_CODE));
        }

        internal static DebtRating? RatingOf(double? debtRatio)
        {
            return debtRatio == null ? null : (DebtRating)RATING_UPPER_BOUNDS.Count(bound => debtRatio > bound);
        }
    }
}
