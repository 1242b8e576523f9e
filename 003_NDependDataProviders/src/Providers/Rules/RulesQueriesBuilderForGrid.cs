/*
 * Recursively converts a rule group hierarchy into a QueryItem tree. The tree keeps only queries
 * whose names are in the given set, drops trend metrics, and drops any group left without
 * children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeQuery;
using IxlaVel.Helpers;
using NDepend.Project;
using NDepend.Shared.Collections.ImmArray;
using NDepend.DataProviders.CQlinq;
using NDepend.DataProviders.CQlinq.Model;

namespace NDepend.DataProviders.Providers.Rules
{
    internal class RulesQueriesBuilderForGrid
    {
        internal QueryItem GetProjectRulesQueries(IProject project,IGroupOfGroups parentGroup,HashSet<string> issuesRules)
        {
            QueryItem item = new QueryItem();
            item.Type = "group";
            if (parentGroup is IGroup)
            {   
                item.Name = (parentGroup as IGroup).Name;
            }
            foreach (IGroup group in parentGroup.ChildGroups)
            {
                var gitem = GetProjectRulesQueries(project, group, issuesRules);
                // Pruning works bottom-up: a subgroup whose own subgroups were all pruned, and
                // which kept no query, is dropped too.
                if (gitem.Childrens.Count > 0)
                {
                    item.Childrens.Add(gitem);
                }

            }
            if (parentGroup is IGroup)
            {
                foreach (IQuery query in (parentGroup as IGroup).ChildQueries)
                {
                    QueryItem qitem = new QueryItem();
                    if (query.QueryString.TryGetQueryName(out string queryName))
                    {
                        qitem.Name = queryName;
                    }
                    // Kept queries follow the kept subgroups in Childrens. For example, group G
                    // with an empty subgroup S and a matching query Q1 yields G with the single
                    // child Q1.
                    if (!query.QueryString.IsTrendMetric() && issuesRules.Contains(queryName))
                    {
                        item.Childrens.Add(qitem);
                    }

                }
            }
            return item;
        }
    }
}
