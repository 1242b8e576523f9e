/*
 * Produces an HTML build summary by reading a template file and replacing its $(...) placeholders
 * with figures from the dashboard's rules summary and with the hub link.
 */
using System.Reflection;

using NDepend.DataProviders.Providers.Summary.Model;

namespace NDepend.DataProviders.Providers.BuildSummary;

public static class BuildSummaryProvider
{
    public static string GetBuildSummary(DashboardSummary summary, string hubLink)
    {
        // The template is looked up beside the entry assembly, so it must ship in that folder;
        // ReadAllText throws if it is missing.
        string exeDir = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

        string result = System.IO.File.ReadAllText(exeDir + "/summarytemplate.html");

        // When the percent is zero, $(debtpercent) is cleared.
        if (summary.RulesSummary.DebtPercent != 0)
        {
            // For example, a DebtPercent of 12 becomes "Debt Percent:<b>12%</b>".
            result = result.Replace("$(debtpercent)", "Debt Percent:<b>" + summary.RulesSummary.DebtPercent + "%</b>");
        }
        else
        {
            result = result.Replace("$(debtpercent)", "");
        }

        result = result.Replace("$(debtrating)", summary.RulesSummary.DebtRank);

        // Only rank A blanks the effort text and the better-rating slot. For any other rank the
        // effort text reads, say, "3d effort to reach " followed by the rating RatingHelper
        // returns as the next better one.
        if (summary.RulesSummary.DebtRank != "A")
        {
            result = result.Replace("$(effort)", summary.RulesSummary.CostToReachBetterRatting + " effort to reach ");
            result = result.Replace("$(betterdebtrating)", IxlaVel.Helpers.RatingHelper.GetBetterRating(summary.RulesSummary.DebtRank));
        }
        else
        {
            result = result.Replace("$(effort)", "");
            result = result.Replace("$(betterdebtrating)", "");
        }

        result = result.Replace("$(color1)", IxlaVel.Helpers.RatingHelper.GetColorRating(summary.RulesSummary.DebtRank));
        // color2 is computed from the better rating even for rank A, where the better-rating text
        // itself is blank.
        result = result.Replace("$(color2)", IxlaVel.Helpers.RatingHelper.GetColorRating(IxlaVel.Helpers.RatingHelper.GetBetterRating(summary.RulesSummary.DebtRank)));

        result = result.Replace("$(failgates)", summary.RulesSummary.NbFailGates.ToString());
        result = result.Replace("$(warngates)", summary.RulesSummary.NBWarnGates.ToString());
        result = result.Replace("$(passgates)", summary.RulesSummary.NBPassGates.ToString());
        result = result.Replace("$(criticalrules)", summary.RulesSummary.NbExecutedCriticalViolations.ToString());
        // Violated rules count critical and non-critical violations together, so 2 critical plus 5
        // others shows 7.
        result = result.Replace("$(violatedrules)", (summary.RulesSummary.NbExecutedCriticalViolations + summary.RulesSummary.NbExecutedViolations).ToString());
        result = result.Replace("$(okrules)", summary.RulesSummary.NbExecutedRulesOK.ToString());
        result = result.Replace("$(blockerissues)", summary.RulesSummary.NbBlocker.ToString());
        result = result.Replace("$(criticalissues)", summary.RulesSummary.NbCritical.ToString());
        result = result.Replace("$(majorissues)", summary.RulesSummary.NBMajor.ToString());
        result = result.Replace("$(minorissues)", summary.RulesSummary.NbMinor.ToString());
        result = result.Replace("$(infoissues)", summary.RulesSummary.NbInfo.ToString());

        // Each Replace swaps every occurrence of its placeholder, so a token may appear several
        // times in the template.
        result = result.Replace("$(hub)", hubLink);


        return result;
    }
}
