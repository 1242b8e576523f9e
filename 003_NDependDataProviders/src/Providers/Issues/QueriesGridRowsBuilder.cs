/*
 * Builds the fixed tree of grid rows for the issue queries: a root group holding five groups, in
 * the order added since baseline, fix priority, fixed since baseline, all issues, and debt per
 * rule. Each group holds leaf items named after queries, typed by AddQuery.
 */
using System;
using System.Collections.Generic;
using IxlaVel;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.Project;
using NDepend.DataProviders.CQlinq.Model;

namespace NDepend.DataProviders.Providers.Issues
{
	internal class QueriesGridRowsBuilder
	{
		/// <summary>
		/// Leaves are typed by exact, case-sensitive name: "Types Hot Spots" becomes hot, "Debt and
		/// Issues per Rule" becomes debtbyrule, and every other name becomes query, so "New Debt
		/// and Issues per Rule" is a plain query.
		/// </summary>
		private static void AddQuery(QueryItem pRootGroup, string name)
		{
			var qItem = new QueryItem();
			qItem.Name = name;

			if (name == "Types Hot Spots")
			{
				qItem.Type = "hot";
			}
			else if (name == "Debt and Issues per Rule")
			{
				qItem.Type = "debtbyrule";
			}
			else
			{
				qItem.Type = "query";
			}

			pRootGroup.Childrens.Add(qItem);
		}

		internal static QueryItem GetQueriesGridRows(IProject project)
		{
			var retValue = new QueryItem();
			retValue.Type = "group";
			retValue.Name = "root";

			var IssuesAddedGroup = new QueryItem();
			IssuesAddedGroup.Name = "Issues added since baseline";
			IssuesAddedGroup.Type = "group";
			retValue.Childrens.Add(IssuesAddedGroup);

			foreach (var query in GetAddedIssuesNames())
			{
				AddQuery(IssuesAddedGroup, query);
			}

			var FixPriorityGroup = new QueryItem();
			FixPriorityGroup.Name = "Fix priority";
			FixPriorityGroup.Type = "group";
			retValue.Childrens.Add(FixPriorityGroup);

			AddQuery(FixPriorityGroup, "Types Hot Spots");
			AddQuery(FixPriorityGroup, "Types to Fix Priority");
			AddQuery(FixPriorityGroup, "Issues to Fix Priority");

			var IssuesFixedGroup = new QueryItem();
			IssuesFixedGroup.Name = "Issues fixed since baseline";
			IssuesFixedGroup.Type = "group";
			retValue.Childrens.Add(IssuesFixedGroup);

			foreach (var query in GetFixedIssuesNames())
			{
				AddQuery(IssuesFixedGroup, query);
			}

			var AllIssues = new QueryItem();
			AllIssues.Name = "All Issues";
			AllIssues.Type = "group";
			retValue.Childrens.Add(AllIssues);

			AddQuery(AllIssues, "Blocker issues");
			AddQuery(AllIssues, "Critical issues");
			AddQuery(AllIssues, "High issues");
			AddQuery(AllIssues, "Medium issues");
			AddQuery(AllIssues, "Low issues");

			var DebtAndIssuesPerRule = new QueryItem();
			DebtAndIssuesPerRule.Name = "Debt and issues per rule";
			DebtAndIssuesPerRule.Type = "group";
			retValue.Childrens.Add(DebtAndIssuesPerRule);

			// The group above differs in case from this leaf and is typed group directly, so only
			// this leaf gets the debtbyrule type.
			AddQuery(DebtAndIssuesPerRule, "Debt and Issues per Rule");
			AddQuery(DebtAndIssuesPerRule, "New Debt and Issues per Rule");

			return retValue;
		}

		/// <summary>
		/// Six names: all issues first, then Blocker, Critical, High, Medium and Low, the same
		/// severity order used when the queries are generated.
		/// </summary>
		private static List<string> GetAddedIssuesNames()
		{
			var addedIssues = new List<string>();
			addedIssues.Add("All issues added since baseline");
			addedIssues.Add("Blocker issues added since baseline");
			addedIssues.Add("Critical issues added since baseline");
			addedIssues.Add("High issues added since baseline");
			addedIssues.Add("Medium issues added since baseline");
			addedIssues.Add("Low issues added since baseline");
			return addedIssues;
		}

		private static List<string> GetFixedIssuesNames()
		{
			var fixedIssues = new List<string>();
			fixedIssues.Add("All issues fixed since baseline");
			fixedIssues.Add("Blocker issues fixed since baseline");
			fixedIssues.Add("Critical issues fixed since baseline");
			fixedIssues.Add("High issues fixed since baseline");
			fixedIssues.Add("Medium issues fixed since baseline");
			fixedIssues.Add("Low issues fixed since baseline");

			return fixedIssues;
		}
	}
}
