/*
 * Builds the source text of code queries over issues, types and rules as strings. Each query opens
 * with a // <Name> comment line that names it, followed by from, where, orderby and select
 * clauses. The per-severity issue queries append a description block in which the $$ tag becomes a
 * comment line explaining that severity. The all-severities variants replace the tag with nothing.
 * The returned strings are plain text; nothing here compiles or checks them.
 */
namespace NDepend.DataProviders.Providers.Issues;

static class IssuesQueryGenerator
{
    const string SELECT_EXPR_WITHOUT_SEVERITY = @"
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint }";

    const string SELECT_EXPR_WITH_SEVERITY = @"
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint, i.Severity }";

    const string ORDER_BY_BREAKING_POINT_ASC = @"
orderby i.BreakingPoint";

    // A reserved tag to replace by the actual debt description
    const string DEBT_DESCRIPTION_TAG = "$$";

    /// <summary>
    /// Every line of this verbatim string is a query comment, so the block travels inside the query
    /// text without changing what it selects. Each newline and leading // must stay, otherwise
    /// description text would become part of the query code.
    /// </summary>
    static readonly string DEBT_DESCRIPTION = @"

//<Description>$$
// **Debt**: Estimated effort to fix the issue.
//
// **Annual Interest**: Estimated annual cost to let the issue unfixed.
//
// **Breaking Point**: Estimated point in time from now, when letting the 
// issue unfixed cost as much as fixing the issue.
// A low value indicates an easy-to-fix issue with high annual interest.
// This value can be used to prioritize issues fix, to significantly 
// reduce interest with minimum effort.
// This is why this query order issues by ascending breaking-point,
// issues with high *Return-On-Investment* are shown first.
//
// **Double-click an issue** to edit its rule and
// select the issue in the rule result. This way
// you can view all information concerning the issue.
//
// More documentation:  http://docs.example/Doc_TechnicalDebt
//</Description>";

    /// <summary>
    /// Any value not matched below, including Low itself, falls to the default branch and gets the
    /// Low text.
    /// </summary>
    static string GetDescription(this NDepend.TechnicalDebt.Severity severity)
    {
        switch(severity)
        {
            default:
                return "Issues with a Low severity level represents small improvements, ways to make the code looks more elegant.";
            case NDepend.TechnicalDebt.Severity.Medium:
                return "Issues with a Medium severity level are warnings that if not fixed, won't have a significant impact on development.";
            case NDepend.TechnicalDebt.Severity.High:
                return "Issues with a High severity level should be fixed quickly, but can wait until the next scheduled interval.";
            case NDepend.TechnicalDebt.Severity.Critical:
                return "Issues with a Critical severity level shouldn't move to production. It still can for business imperative needs purposes, but at worth it must be fixed during the next iterations.";
            case NDepend.TechnicalDebt.Severity.Blocker:
                return "Issues with a Blocker severity level cannot move to production, it must be fixed.";
        }
    }

    /// <summary>
    /// The returned names are pasted after "Severity." in the where clause, so they must match the
    /// query language's Severity members. As above, every unlisted value maps to "Low".
    /// </summary>
    static string GetString(this NDepend.TechnicalDebt.Severity severity)
    {
        switch (severity)
        {
            default: return "Low";
            case NDepend.TechnicalDebt.Severity.Medium: return "Medium";
            case NDepend.TechnicalDebt.Severity.High: return "High";
            case NDepend.TechnicalDebt.Severity.Critical: return "Critical";
            case NDepend.TechnicalDebt.Severity.Blocker: return "Blocker";
        }
    }

    internal static string GetQueryToMatchIssues(NDepend.TechnicalDebt.Severity severity)
    {
        // With Severity.High, for example, the query is named "High issues", filters on i.Severity
        // == Severity.High, and puts the High description on its own line after the <Description>
        // tag.
        var severityString = severity.GetString();
        // The leading line break and trailing "//" make the inserted sentence a separate comment
        // line, followed by an empty comment line before the generic text.
        var severityDescription = "\r\n// "+severity.GetDescription()+"\r\n//";

        return @"// <Name>" + severityString + @" issues</Name>
from i in Issues
where i.Severity == Severity." + severityString + @"
orderby i.BreakingPoint
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint }" + 
DEBT_DESCRIPTION.Replace(DEBT_DESCRIPTION_TAG, severityDescription);
    }

    /// <summary>
    /// Same shape as GetQueryToMatchIssues, with i.WasAdded() added so only issues introduced since
    /// the baseline remain.
    /// </summary>
    internal static string GetQueryToMatchIssuesAdded(NDepend.TechnicalDebt.Severity severity)
    {
        var severityString = severity.GetString();
        var severityDescription = "\r\n// " + severity.GetDescription() + "\r\n//";

        return @"// <Name>" + severityString + @" issues added since baseline</Name>
from i in Issues
where i.WasAdded() && i.Severity == Severity." + severityString + @"
orderby i.BreakingPoint
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint }" +
DEBT_DESCRIPTION.Replace(DEBT_DESCRIPTION_TAG, severityDescription);
    }

    /// <summary>
    /// Reads from IssuesInBaseline rather than Issues and keeps those for which WasFixed() holds,
    /// so the rows describe issues present in the baseline.
    /// </summary>
    internal static string GetQueryToMatchIssuesFixed(NDepend.TechnicalDebt.Severity severity)
    {
        var severityString = severity.GetString();
        var severityDescription = "\r\n// " + severity.GetDescription() + "\r\n//";

        return @"// <Name>" + severityString + @" issues fixed since baseline</Name>
from i in IssuesInBaseline
where i.WasFixed() && i.Severity == Severity." + severityString + @"
orderby i.BreakingPoint
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint }" +
DEBT_DESCRIPTION.Replace(DEBT_DESCRIPTION_TAG, severityDescription);
    }

    /// <summary>
    /// This query spans all severities, so the select adds i.Severity as a column. The per-severity
    /// queries omit it because its value would be the same on every row.
    /// </summary>
    internal static string GetQueryToMatchAllIssuesAdded()
    {
        return @"// <Name>All issues added since baseline</Name>
from i in Issues
where i.WasAdded()
orderby i.BreakingPoint
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint, i.Severity }" +
DEBT_DESCRIPTION.Replace(DEBT_DESCRIPTION_TAG, "");
    }

    /// <summary>
    /// Baseline counterpart of GetQueryToMatchAllIssuesAdded: lists fixed issues of every severity
    /// along with their severity column.
    /// </summary>
    internal static string GetQueryToMatchAllIssuesFixed()
    {
        return @"// <Name>All issues fixed since baseline</Name>
from i in IssuesInBaseline
where i.WasFixed()
orderby i.BreakingPoint
select new { i, i.Debt, i.AnnualInterest, i.BreakingPoint, i.Severity }" +
DEBT_DESCRIPTION.Replace(DEBT_DESCRIPTION_TAG, "");
    }

    /// <summary>
    /// Lists types in JustMyCode whose combined type and member debt and annual interest are both
    /// above zero, largest total debt in minutes first. The indentation inside the verbatim string
    /// becomes part of the query text.
    /// </summary>
    internal static string GetTypesHotSpotsQuery()
    {
        return @"// <Name>Types Hot Spots</Name>
                                        from t in JustMyCode.Types
                                        where t.AllDebt() > Debt.Zero && 
                                              t.AllAnnualInterest() > AnnualInterest.Zero
                                        orderby t.AllDebt().Value.TotalMinutes descending
                                        select new { t, 
                                           Debt = t.AllDebt(),
                                           Issues = t.AllIssues(), // AllIssues = {types issues} union {members issues}
                                           AnnualInterest = t.AllAnnualInterest(),
                                           BreakingPoint = t.AllBreakingPoint(),
                                           t.NbLinesOfCode,
                                           // t.PercentageCoverage,  to uncomment if coverage data is imported
                                           DebtRating = t.DebtRating(), 
                                           DebtRatio = t.DebtRatio() 
                                        }";
    }

    /// <summary>
    /// Keeps types with a positive breaking point and more than 30 minutes of debt, smallest
    /// breaking point first. A type with 60 minutes of debt and a 2-day breaking point therefore
    /// ranks ahead of one with a 10-day breaking point.
    /// </summary>
    internal static string GetTypestoFixPriorityQuery()
    {
        return @"// <Name>Types to Fix Priority</Name>
                                            from t in JustMyCode.Types
                                            where t.AllBreakingPoint() > TimeSpan.Zero &&
                                                  t.AllDebt().Value > 30.ToMinutes()
                                            orderby t.AllBreakingPoint().TotalMinutes ascending
                                            select new { t, 
                                               BreakingPoint = t.AllBreakingPoint(),
                                               Debt = t.AllDebt(),
                                               AnnualInterest = t.AllAnnualInterest(),
                                               Issues = t.AllIssues(),
                                               t.NbLinesOfCode,
                                               // t.PercentageCoverage,  to uncomment if coverage data is imported
                                               DebtRating = t.DebtRating(), 
                                               DebtRatio = t.DebtRatio() 
                                            }";
    }

    /// <summary>
    /// Lists every issue with a positive breaking point, soonest first, along with the code element
    /// each issue sits on.
    /// </summary>
    internal static string GetIssuestoFixPriorityQuery()
    {
        return @"// <Name>Issues to Fix Priority</Name>
                                    from i in Issues
                                    where i.BreakingPoint > TimeSpan.Zero
                                    orderby i.BreakingPoint.TotalMinutes ascending
                                    select new { i, 
                                       Debt = i.Debt,
                                       AnnualInterest = i.AnnualInterest,
                                       BreakingPoint = i.BreakingPoint,
                                       CodeElement = i.CodeElement
                                    }";
    }

    /// <summary>
    /// Lists only violated rules, most debt first, with their issues, debt, interest, breaking
    /// point and category.
    /// </summary>
    internal static string GetDebtandIssuesperRuleQuery()
    {
        return @"// <Name>Debt and Issues per Rule</Name>
                                        from r in Rules
                                        where r.IsViolated()
                                        orderby r.Debt().Value descending
                                        select new { 
                                           r, 
                                           Issues = r.Issues(), 
                                           Debt = r.Debt(), 
                                           AnnualInterest = r.AnnualInterest(), 
                                           BreakingPoint = r.BreakingPoint(),
                                           Category = r.Category
                                        }";
    }

    /// <summary>
    /// Lists violated rules with at least one issue added since the baseline, largest debt change
    /// first, showing added and fixed issues next to the totals.
    /// </summary>
    internal static string GetNewDebtandIssuesperRuleQuery()
    {
        return @"// <Name>New Debt and Issues per Rule</Name>
                                from r in Rules
                                where r.IsViolated() && r.IssuesAdded().Count() > 0
                                orderby r.DebtDiff().Value descending
                                select new { 
                                   r, 
                                   IssuesAdded = r.IssuesAdded(),
                                   IssuesFixed = r.IssuesFixed(),
                                   Issues = r.Issues(), 
                                   Debt = r.Debt(), 
                                   DebtDiff = r.DebtDiff(),
                                   Category = r.Category
                                }";
    }

}
