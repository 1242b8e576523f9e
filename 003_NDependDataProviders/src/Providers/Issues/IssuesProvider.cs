/*
 * Turns an NDepend issues set, and optionally its diff against a baseline, into report models.
 * GetIssues groups every issue that has a source location under the project that owns its code
 * element. GetIssuesData builds a fixed list of issue queries, runs them through QueriesExecutor,
 * pairs their results with the grid tree from QueriesGridRowsBuilder and attaches HTML rule
 * definitions. GetIssuesSummary fills one IssuesSummary with per-severity counts, gate and rule
 * changes and debt figures. The class holds no fields, so its public methods share no state and
 * can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxlaVel;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using IxlaVel.Helpers;
using NDepend.Helpers;
using NDepend.Issue;
using NDepend.Project;
using NDepend.TechnicalDebt;
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.GridAdapter;
using NDepend.DataProviders.CQlinq.Model;
using NDepend.DataProviders.Providers.Summary.Model;

namespace NDepend.DataProviders.Providers.Issues
{
	public class IssuesProvider
	{
		/// <summary>
		/// Returns three query texts for one severity in a fixed order: all matching issues, issues
		/// added since baseline, then issues fixed since baseline; PopulateIssuesQueries appends
		/// these triples severity by severity, so this order sets their place in the combined list.
		/// </summary>
		private static List<string> GetQueriesForSeverity(Severity severity)
		{
			var retValue = new List<string>();

			var query = IssuesQueryGenerator.GetQueryToMatchIssues(severity);
			retValue.Add(query);

			var queryIssuesAdded = IssuesQueryGenerator.GetQueryToMatchIssuesAdded(severity);
			retValue.Add(queryIssuesAdded);

			var queryIssuesFixed = IssuesQueryGenerator.GetQueryToMatchIssuesFixed(severity);
			retValue.Add(queryIssuesFixed);

			return retValue;
		}

		/// <summary>
		/// Returns the name of the element when it is a project, else of the first parent flagged as
		/// a project, or an empty string when none is, which callers treat as "no project".
		/// </summary>
		private string GetElementProject(ICodeElement codeElement)
		{
			foreach (var parent in codeElement.Parents.Prepend(codeElement))
			{
				if (parent.IsProject)
				{
					return parent.Name;
				}
			}

			return string.Empty;
		}

		public Dictionary<string, Model.IssueList> GetIssues(IIssuesSet issuesSet)
		{
			// Keyed by project name; a project's entry is created on its first qualifying issue,
			// so projects with no located issue are absent and an empty issues set yields an empty
			// dictionary.
			var retValue = new Dictionary<string, Model.IssueList>();

			foreach (var issue in issuesSet.AllIssues)
			{
				// Issues lacking a code element, a source declaration or a source file are
				// skipped, since each entry needs a file path and a line.
				if (issue.CodeElement != null && issue.SourceDecl != null && issue.SourceDecl.SourceFile != null)
				{
					try
					{
						var elementProject = GetElementProject(issue.CodeElement);
						// Elements with no project among themselves or their parents are dropped
						// without any message.
						if (elementProject != string.Empty)
						{
							if (!retValue.ContainsKey(elementProject))
							{
								retValue[elementProject] = new Model.IssueList(elementProject);
							}

							var prjIssues = retValue[elementProject];

							var addedIssue = new Model.Issue();
							addedIssue.Name = issue.Rule.Name;
							addedIssue.Line = issue.SourceDecl.Line;
							addedIssue.Path = issue.SourceDecl.SourceFile.FilePathString;
							addedIssue.Severity = issue.Severity.ToString();

							// Truncates the debt to whole minutes but lifts any nonzero sub-minute
							// debt to 1: 45 s gives 0.75 min, cast to 0, then raised to 1; 90 s
							// gives 1.5, cast to 1; exactly 0 s stays 0.
							int debtMinutes = (int)issue.Debt.Value.TotalMinutes;
							if (debtMinutes == 0 && (int)issue.Debt.Value.TotalSeconds > 0)
							{
								debtMinutes = 1;
							}

							addedIssue.DebtInMinutes = debtMinutes;

							prjIssues.AddIssue(addedIssue);
						}
					}
					catch (Exception e)
					{
						// A failure on one issue is written to standard error and only that issue
						// is skipped; if it happens after the project entry was created, that
						// entry stays in the result, possibly empty.
						Console.Error.WriteLine("An issue is left out of its project's issues: " + e.Message);
					}
				}
			}

			return retValue;
		}

		public Model.IssuesData GetIssuesData(IProject project, ICodeBase codeBase, IDebtFormatter debtFormatter, IIssuesSet? issuesSet, IIssuesSetDiff? issuesSetDiff, ICompareContext? compareContext)
		{
			var issuesData = new Model.IssuesData();
			// The same list drives both execution and the rule definitions, so both see the same
			// queries in the same order.
			var issuesQueries = PopulateIssuesQueries();

			issuesData.IssuesReults = IssuesProvider.GetIssuesResults(project, issuesQueries, codeBase, issuesSet, issuesSetDiff, compareContext);
			// Runs after the results are built and adds one HTML definition per named query to
			// IssuesRulesDefinitions.
			PopulateIssuesQueriesDefinitions(issuesQueries, issuesData);

			return issuesData;
		}

		private static void PopulateIssuesQueriesDefinitions(List<string> issuesQueries, Model.IssuesData issuesData)
		{
			foreach (var issuesQuery in issuesQueries)
			{
				var ruleDefinition = new RuleDefinition();

				string ruleName;
				// Queries with no readable name get no definition; a later query with the same
				// name as an earlier one replaces its entry.
				if (issuesQuery.TryGetQueryName(out ruleName))
				{
					// The description is built as the rule name, then the rule description, then
					// the how-to-fix text, each of the last two only when found; a rule with only
					// how-to-fix text gets its name line followed directly by that text.
					var descriptionHTML = string.Format("<i>Rule Name:&nbsp;&nbsp; </i><b>{0}</b><br/>", ruleName);

					ruleDefinition.Query = issuesQuery;

					string howToFixHTML;
					var howToFixFound = issuesQuery.TryGetRuleHowToFix(StringFormattingKind.HTML, out howToFixHTML);

					string ruleDescriptionHTML;
					var ruleDescriptionFound = issuesQuery.TryGetQueryDescription(StringFormattingKind.HTML, out ruleDescriptionHTML);
					if (ruleDescriptionFound)
					{
						descriptionHTML += string.Format("<i>Rule Description:</i><br/>{0}<br/><br/>", ruleDescriptionHTML);
					}
					if (howToFixFound)
					{
						descriptionHTML += string.Format("<i>How to fix violations:</i><br/>{0}", howToFixHTML);
					}

					ruleDefinition.Description = descriptionHTML;
					issuesData.IssuesRulesDefinitions[ruleName] = ruleDefinition;
				}
			}
		}

		private static List<string> PopulateIssuesQueries()
		{
			var issuesQueries = new List<string>();
			var typeHotSpotsQuery = IssuesQueryGenerator.GetTypesHotSpotsQuery();
			var typesToFixQuery = IssuesQueryGenerator.GetTypestoFixPriorityQuery();
			var issueToFixQuery = IssuesQueryGenerator.GetIssuestoFixPriorityQuery();
			var debtPerRuleQuery = IssuesQueryGenerator.GetDebtandIssuesperRuleQuery();
			var newDebtPerRuleQuery = IssuesQueryGenerator.GetNewDebtandIssuesperRuleQuery();

			// Final order: all added, all fixed, the three fix-priority queries, the two per-rule
			// queries, then match/added/fixed for Blocker, Critical, High, Medium and Low, giving
			// 22 queries.
			var queryIssuesAdded = IssuesQueryGenerator.GetQueryToMatchAllIssuesAdded();
			issuesQueries.Add(queryIssuesAdded);
			var queryIssuesFixed = IssuesQueryGenerator.GetQueryToMatchAllIssuesFixed();
			issuesQueries.Add(queryIssuesFixed);

			issuesQueries.Add(typeHotSpotsQuery);
			issuesQueries.Add(typesToFixQuery);
			issuesQueries.Add(issueToFixQuery);
			issuesQueries.Add(debtPerRuleQuery);
			issuesQueries.Add(newDebtPerRuleQuery);

			issuesQueries.AddRange(GetQueriesForSeverity(Severity.Blocker));
			issuesQueries.AddRange(GetQueriesForSeverity(Severity.Critical));
			issuesQueries.AddRange(GetQueriesForSeverity(Severity.High));
			issuesQueries.AddRange(GetQueriesForSeverity(Severity.Medium));
			issuesQueries.AddRange(GetQueriesForSeverity(Severity.Low));

			return issuesQueries;
		}

		public static Queries GetIssuesResults(IProject project, List<string> issuesQueries, ICodeBase codeBase, IIssuesSet issuesSet, IIssuesSetDiff issuesSetDiff, ICompareContext? compareContext)
		{
			var debtFormatter = issuesSet?.DebtFormatter;
			// The grid tree is built independently of execution; its item names are what the
			// results are matched against by name further down.
			var queriesGridRows = QueriesGridRowsBuilder.GetQueriesGridRows(project);

			var issuesResults = new List<QueryItem>();

			var rowsBuilder = new GridRowsBuilder();
			var queriesExecutor = new QueriesExecutor();
			// Without an issues set the queries find no issue to run on.
			var issuesQueryResults = issuesSet == null ? new List<QueryResult>() : queriesExecutor.ExecuteQueries(project, issuesQueries, null, issuesSet, issuesSetDiff, compareContext);
			// Fills issuesResults from the grid tree and the executor's query statuses; when no
			// issues set was given, the executor has not run anything before its statuses are
			// read.
			rowsBuilder.PopulateRowsStatus(queriesGridRows, queriesExecutor.GetQueriesStatus(), ref issuesResults, false);

			var queries = new Queries();
			queries.QueriesDef.AddRange(issuesResults);
			queries.Results.AddRange(issuesQueryResults);

			// Each grid item gets its row count from the result of the same name, counting only
			// rows whose IsParent is false; if several results share a name the last one wins, and
			// items with no result of their name are left untouched by this loop.
			for (var i = 0; i < issuesResults.Count; i++)
			{
				var issueResult = issuesResults[i];

				foreach (var issueQueryResult in issuesQueryResults)
				{
					if (issueQueryResult.Name == issueResult.Name)
					{
						issueResult.NbRows = issueQueryResult.Rows.Where(r => !r.IsParent).Count();
					}
				}
			}

			return queries;
		}

		private void PopulateSummaryIssues(IIssuesSet issuesSet, ref IssuesSummary issuesSummary)
		{
			// Severities map onto the summary as Low to NbInfo, Medium to NbMinor and High to
			// NBMajor; rule counts split violated rules by IsCritical, while NbExecutedRulesOK
			// counts every unviolated rule whether critical or not.
			issuesSummary.AllIssues = issuesSet.AllIssues.Count();
			issuesSummary.NbBlocker = issuesSet.AllIssues.Count(r => r.Severity == Severity.Blocker);
			issuesSummary.NbCritical = issuesSet.AllIssues.Count(r => r.Severity == Severity.Critical);
			issuesSummary.NbFailGates = issuesSet.AllQualityGates.Count(qg => qg.Fail);
			issuesSummary.NbInfo = issuesSet.AllIssues.Count(r => r.Severity == Severity.Low);
			issuesSummary.NBMajor = issuesSet.AllIssues.Count(r => r.Severity == Severity.High);
			issuesSummary.NbMinor = issuesSet.AllIssues.Count(r => r.Severity == Severity.Medium);
			issuesSummary.NBPassGates = issuesSet.AllQualityGates.Count(qg => qg.Pass);
			issuesSummary.NbExecutedViolations = issuesSet.AllRules.Count(r => !r.IsCritical && issuesSet.IsViolated(r));
			issuesSummary.NbExecutedCriticalViolations = issuesSet.AllRules.Count(r => r.IsCritical && issuesSet.IsViolated(r));
			issuesSummary.NbExecutedRulesOK = issuesSet.AllRules.Count(r => !issuesSet.IsViolated(r));
			issuesSummary.NBWarnGates = issuesSet.AllQualityGates.Count(qg => qg.Warn);
		}

		private static void PopulateSummaryAddedIssues(IIssuesSetDiff issueSetDiff, ref IssuesSummary issuesSummary)
		{
			// Counts over the diff's added issues, using the same severity-to-field mapping as the
			// current-set counts.
			issuesSummary.AllIssuesadded = issueSetDiff.AllIssuesAdded.Count();
			issuesSummary.NbBlockerAdded = issueSetDiff.AllIssuesAdded.Count(c => c.Severity == Severity.Blocker);
			issuesSummary.NbCriticalAdded = issueSetDiff.AllIssuesAdded.Count(c => c.Severity == Severity.Critical);
			issuesSummary.NbInfoAdded = issueSetDiff.AllIssuesAdded.Count(c => c.Severity == Severity.Low);
			issuesSummary.NbMajorAdded = issueSetDiff.AllIssuesAdded.Count(c => c.Severity == Severity.High);
			issuesSummary.NbMinorAdded = issueSetDiff.AllIssuesAdded.Count(c => c.Severity == Severity.Medium);
		}

		private static void PopulateSummaryFixedIssues(IIssuesSetDiff issueSetDiff, ref IssuesSummary issuesSummary)
		{
			issuesSummary.AllIssuesfixed = issueSetDiff.AllIssuesFixed.Count();
			issuesSummary.NbBlockerFixed = issueSetDiff.AllIssuesFixed.Count(c => c.Severity == Severity.Blocker);
			issuesSummary.NbCriticalFixed = issueSetDiff.AllIssuesFixed.Count(c => c.Severity == Severity.Critical);
			issuesSummary.NbInfoFixed = issueSetDiff.AllIssuesFixed.Count(c => c.Severity == Severity.Low);
			issuesSummary.NbMajorFixed = issueSetDiff.AllIssuesFixed.Count(c => c.Severity == Severity.High);
			issuesSummary.NbMinorFixed = issueSetDiff.AllIssuesFixed.Count(c => c.Severity == Severity.Medium);
		}

		private void PopulateSummaryModifiedGates(IIssuesSetDiff issueSetDiff, ref IssuesSummary issuesSummary)
		{
			// Each count covers only gates present in both sets and compares the newer status with
			// the older one: a gate now Warn that was Pass counts in NbWarnGatesAdded, but one now
			// Warn that was Fail does not count there.
			issuesSummary.NbFailGatesAdded = issueSetDiff.NewerIssuesSet.AllQualityGates.Count(qg => qg.Fail && issueSetDiff.IsPresentInBothIssuesSet(qg) && !issueSetDiff.OlderVersion(qg).Fail);
			issuesSummary.NbFailGatesFixed = issueSetDiff.NewerIssuesSet.AllQualityGates.Count(qg => !qg.Fail && issueSetDiff.IsPresentInBothIssuesSet(qg) && issueSetDiff.OlderVersion(qg).Fail);
			issuesSummary.NbWarnGatesAdded = issueSetDiff.NewerIssuesSet.AllQualityGates.Count(qg => qg.Warn && issueSetDiff.IsPresentInBothIssuesSet(qg) && issueSetDiff.OlderVersion(qg).Pass);
			issuesSummary.NbWarnGatesFixed = issueSetDiff.NewerIssuesSet.AllQualityGates.Count(qg => !qg.Warn && issueSetDiff.IsPresentInBothIssuesSet(qg) && issueSetDiff.OlderVersion(qg).Warn);
			issuesSummary.NbPassGatesAdded = issueSetDiff.NewerIssuesSet.AllQualityGates.Count(qg => qg.Pass && issueSetDiff.IsPresentInBothIssuesSet(qg) && !issueSetDiff.OlderVersion(qg).Pass);
			issuesSummary.NbPassGatesFixed = issueSetDiff.NewerIssuesSet.AllQualityGates.Count(qg => !qg.Pass && issueSetDiff.IsPresentInBothIssuesSet(qg) && issueSetDiff.OlderVersion(qg).Pass);
		}

		private void PopulateSummaryModifiedRules(IIssuesSetDiff issueSetDiff, ref IssuesSummary issuesSummary)
		{
			// Rule changes count only rules present in both sets.
			issuesSummary.NbExecutedCriticalViolationsAdded = issueSetDiff.NewerIssuesSet.AllRules.Count(r => r.IsCritical && issueSetDiff.IsPresentInBothIssuesSet(r) && issueSetDiff.WasNotViolatedAndIsViolated(r));
			issuesSummary.NbExecutedCriticalViolationsFixed = issueSetDiff.NewerIssuesSet.AllRules.Count(r => r.IsCritical && issueSetDiff.IsPresentInBothIssuesSet(r) && issueSetDiff.IsNotViolatedAnymore(r));
			issuesSummary.NbExecutedViolationsAdded = issueSetDiff.NewerIssuesSet.AllRules.Count(r => !r.IsCritical && issueSetDiff.IsPresentInBothIssuesSet(r) && issueSetDiff.WasNotViolatedAndIsViolated(r));
			issuesSummary.NbExecutedViolationsFixed = issueSetDiff.NewerIssuesSet.AllRules.Count(r => !r.IsCritical && issueSetDiff.IsPresentInBothIssuesSet(r) && issueSetDiff.IsNotViolatedAnymore(r));
		}

		private void PopulateSummaryModifiedIssues(IIssuesSetDiff issueSetDiff, ref IssuesSummary issuesSummary)
		{
			// The four helpers write disjoint fields, so their order does not change the outcome.
			PopulateSummaryAddedIssues(issueSetDiff, ref issuesSummary);
			PopulateSummaryFixedIssues(issueSetDiff, ref issuesSummary);
			PopulateSummaryModifiedGates(issueSetDiff, ref issuesSummary);
			PopulateSummaryModifiedRules(issueSetDiff, ref issuesSummary);
		}

		private void PopulateDebtData(ICodeBase codeBase, IIssuesSet issuesSet, IIssuesSetDiff? issueSetDiff, ref IssuesSummary issuesSummary)
		{
			// Debt figures are stored both as man-days from the current set's formatter and as
			// formatted strings; the Old values are set only when a baseline diff is given and
			// otherwise keep their defaults.
			issuesSummary.AnnualInterest = issuesSet.DebtFormatter.ToManDay(issuesSet.AllAnnualInterest);
			if (issueSetDiff != null)
			{
				issuesSummary.OldAnnualInterest = issuesSet.DebtFormatter.ToManDay(issueSetDiff.OlderIssuesSet.AllAnnualInterest);
			}
			issuesSummary.FormattedAnnualInterest = issuesSet.DebtFormatter.ToString(issuesSet.AllAnnualInterest);

			issuesSummary.BreakingPoint = issuesSet.DebtFormatter.ToManDay(issuesSet.AllBreakingPoint);
			issuesSummary.FormattedBreakingPoint = DateHelper.GetRoughTimeSpanDescriptionShortUnit(issuesSet.AllBreakingPoint);

			issuesSummary.Debt = issuesSet.DebtFormatter.ToManDay(issuesSet.AllDebt);
			if (issueSetDiff != null)
			{
				issuesSummary.OldDebt = issuesSet.DebtFormatter.ToManDay(issueSetDiff.OlderIssuesSet.AllDebt);
				issuesSummary.OldBreakingPoint = issuesSet.DebtFormatter.ToManDay(issueSetDiff.OlderIssuesSet.AllBreakingPoint);
			}
			issuesSummary.FormattedDebt = issuesSet.DebtFormatter.ToString(issuesSet.AllDebt);

			// Starts at A and is replaced only when DebtRating returns a value.
			issuesSummary.DebtRank = "A";

			var debtRating = issuesSet.DebtRating(codeBase);

			// Without line counts no development effort can be derived, so Effort, DebtPercent and
			// the Old effort figures stay unset and only the message is recorded.
			if (!codeBase.NbLinesOfCode.HasValue)
			{
				issuesSummary.DebtNoSourceCode = "Percentage Debt and Debt Rating N/A because one or several assembly(s) don't have source file info";
			}
			else
			{
				issuesSummary.Effort = issuesSet.DebtFormatter.ToManDay(issuesSet.DebtFormatter.EffortToDevelop(codeBase).Value);
				issuesSummary.FormattedEffort = issuesSet.DebtFormatter.ToString(issuesSet.DebtFormatter.EffortToDevelop(codeBase).Value);
				// Debt as a percentage of effort, rounded to two decimals: 5 man-days of debt over
				// 200 man-days of effort gives 2.5.
				issuesSummary.DebtPercent = Math.Round(100d * issuesSummary.Debt / issuesSummary.Effort, 2);

				// Old effort is computed only when the older code base also has a line count; it
				// is converted with the older set's formatter.
				if (issueSetDiff != null && issueSetDiff.OlderIssuesSet.CodeBase.NbLinesOfCode != null)
				{
					issuesSummary.OldEffort = issueSetDiff.OlderIssuesSet.DebtFormatter.ToManDay(issuesSet.DebtFormatter.EffortToDevelop(issueSetDiff.OlderIssuesSet.CodeBase).Value);
					issuesSummary.OldDebtPercent = Math.Round(100d * issuesSummary.OldDebt / issuesSummary.OldEffort, 2);
				}
			}

			if (debtRating != null)
			{
				var rating = debtRating.Value;
				issuesSummary.DebtRank = rating.ToString();
				// The cost to reach a better rating is looked up only for ratings other than A,
				// and stays unset when the formatter returns none.
				if (rating != DebtRating.A)
				{
					Debt? costToReachBetterRating = null;
					{
						costToReachBetterRating = issuesSet.DebtFormatter.CostToReachBetterRating(issuesSet.AllDebt, codeBase);
					}

					if (costToReachBetterRating != null)
					{
						issuesSummary.CostToReachBetterRatting = issuesSet.DebtFormatter.ToString(costToReachBetterRating.Value);
					}
				}
			}
		}

		public IssuesSummary GetIssuesSummary(IProject project, ICodeBase codeBase, IIssuesSet issuesSet, IIssuesSetDiff? issueSetDiff)
		{
			var issueSummary = new IssuesSummary();

			// Added, fixed and changed counts exist only when comparing against a baseline.
			if (issueSetDiff != null)
			{
				PopulateSummaryModifiedIssues(issueSetDiff, ref issueSummary);
			}

			var coverageAvailable = CodeBaseHelper.CoverageAvailable(codeBase);
			if (!coverageAvailable)
			{
				// Missing coverage only records a warning; the debt figures below are still
				// computed.
				issueSummary.CoverageDebtError = "The debt is incomplete because no coverage data specified";
			}

			PopulateDebtData(codeBase, issuesSet, issueSetDiff, ref issueSummary);
			PopulateSummaryIssues(issuesSet, ref issueSummary);
			return issueSummary;
		}
	}
}
