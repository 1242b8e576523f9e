// Stands in for the analysis engine: the names that code query texts use. Fixed: the breaking
// point of a rule's issues is their debt over their annual interest, in years of 365 days, and
// zero when they have no interest.
using System;
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.IssueImpl;
using NDepend.Issue;
using DebtValue = NDepend.TechnicalDebt.Debt;
using AnnualInterestValue = NDepend.TechnicalDebt.AnnualInterest;
using DebtRatingValue = NDepend.TechnicalDebt.DebtRating;

namespace NDepend.Core.CodeQueryImpl
{
    /// <summary>
    /// The base of every compiled query: the domain names, read from the execution context of
    /// the query that runs. Without a just-my-code view JustMyCode is the application; without
    /// an issues set diff there is no baseline issue.
    /// </summary>
    public abstract class QueryBase
    {
        [ThreadStatic]
        internal static QueryExecutionContext Current;

        public abstract QuerySuccessResult Run();

        protected static QuerySuccessResult Result(double? value) => new QuerySuccessResult(value);
        protected static QuerySuccessResult Result<T>(IEnumerable<T> items) => new QuerySuccessResult(typeof(T), items.Cast<object>());

        public ICodeBase codeBase => Current.CodeBase;
        public ICodeBaseView Application => Current.CodeBase.Application;
        public ICodeBaseView ThirdParty => Current.CodeBase.ThirdParty;
        public ICodeBaseView JustMyCode => Current.JustMyCode ?? Current.CodeBase.Application;
        public IEnumerable<IIssue> Issues => Current.IssuesSet.AllIssues;
        public IEnumerable<IIssue> IssuesInBaseline => Current.IssuesSetDiff?.OlderIssuesSet.AllIssues ?? Enumerable.Empty<IIssue>();
        public IEnumerable<IRule> Rules => Current.IssuesSet.AllRules;
        public IEnumerable<ImportedIssue> ImportedIssues => ((CodeBase)Current.CodeBase).ImportedIssues;

        internal static IIssuesSet IssuesSet => Current.IssuesSet;
        internal static IIssuesSetDiff IssuesSetDiff => Current.IssuesSetDiff;
    }

    /// <summary>
    /// What query texts call on elements, issues, rules and numbers; issue figures come from the
    /// execution context's issues set and diff. A rule's issues are matched by rule name, so that
    /// the baseline's issues of a rule are found too.
    /// </summary>
    public static class QueryExtensions
    {
        public static DebtValue AllDebt(this ICodeElement codeElement) => QueryBase.IssuesSet.AllDebtIn(codeElement);
        public static AnnualInterestValue AllAnnualInterest(this ICodeElement codeElement) => QueryBase.IssuesSet.AllAnnualInterestIn(codeElement);
        public static TimeSpan AllBreakingPoint(this ICodeElement codeElement) => QueryBase.IssuesSet.AllBreakingPointIn(codeElement);
        public static IEnumerable<IIssue> AllIssues(this ICodeElement codeElement) => QueryBase.IssuesSet.AllIssuesIn(codeElement);
        public static DebtRatingValue? DebtRating(this ICodeElement codeElement) => QueryBase.IssuesSet.DebtRating(codeElement);
        public static double? DebtRatio(this ICodeElement codeElement) => QueryBase.IssuesSet.DebtRatio(codeElement);

        public static bool WasAdded(this IIssue issue) => QueryBase.IssuesSetDiff != null && QueryBase.IssuesSetDiff.WasAdded(issue);
        public static bool WasFixed(this IIssue issue) => QueryBase.IssuesSetDiff != null && QueryBase.IssuesSetDiff.WasFixed(issue);

        public static bool IsViolated(this IRule rule) => QueryBase.IssuesSet.IsViolated(rule);
        public static IEnumerable<IIssue> Issues(this IRule rule) => Of(QueryBase.IssuesSet.AllIssues, rule);
        public static IEnumerable<IIssue> IssuesAdded(this IRule rule) => Of(QueryBase.IssuesSetDiff?.AllIssuesAdded, rule);
        public static IEnumerable<IIssue> IssuesFixed(this IRule rule) => Of(QueryBase.IssuesSetDiff?.AllIssuesFixed, rule);
        public static DebtValue Debt(this IRule rule) => new DebtValue(Sum(rule.Issues().Select(i => i.Debt.Value)));
        public static AnnualInterestValue AnnualInterest(this IRule rule) => new AnnualInterestValue(Sum(rule.Issues().Select(i => i.AnnualInterest.Value)));

        public static TimeSpan BreakingPoint(this IRule rule)
        {
            var annualInterest = rule.AnnualInterest().Value;
            return annualInterest == TimeSpan.Zero ? TimeSpan.Zero : TimeSpan.FromDays(365 * (rule.Debt().Value / annualInterest));
        }

        /// <summary>The rule's debt less that of its issues in the baseline.</summary>
        public static DebtValue DebtDiff(this IRule rule)
        {
            var older = Of(QueryBase.IssuesSetDiff?.OlderIssuesSet.AllIssues, rule);
            return new DebtValue(rule.Debt().Value - Sum(older.Select(i => i.Debt.Value)));
        }

        public static TimeSpan ToMinutes(this int minutes) => TimeSpan.FromMinutes(minutes);

        static IEnumerable<IIssue> Of(IEnumerable<IIssue> issues, IRule rule) => (issues ?? Enumerable.Empty<IIssue>()).Where(i => i.Rule.Name == rule.Name);
        static TimeSpan Sum(IEnumerable<TimeSpan> spans) => TimeSpan.FromTicks(spans.Sum(span => span.Ticks));
    }
}
