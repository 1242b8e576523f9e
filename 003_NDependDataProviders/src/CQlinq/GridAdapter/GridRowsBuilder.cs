/*
 * Flattens result-row and query-item trees into the ordered lists a grid shows, walking each tree
 * depth first so every child comes right after its parent and before its siblings. For query items
 * it also numbers each node in visit order from a counter kept on the instance. It links each
 * child to its parent with an indent one deeper, and pushes each child's status up to all its
 * ancestors so a group carries the most severe status found below it.
 */
using System;
using System.Collections.Generic;
using NDepend.DataProviders.CQlinq.Model;
using NDepend.CodeModel;

namespace NDepend.DataProviders.CQlinq.GridAdapter
{
    class GridRowsBuilder
    {

        /// <summary>
        /// Next id to hand out, starting at zero for a new builder; it is never reset, so a second
        /// PopulateRowsStatus call on the same instance goes on from where the first stopped.
        /// </summary>
        int m_queryId;

        public GridRowsBuilder()
        {
        }

        /// <summary>
        /// Appends every descendant of parent, but not parent itself, in pre-order; for a root with
        /// children A (child A1) and B the list becomes A, A1, B.
        /// </summary>
        internal void GetRowsForGrid(QueryResultRow parent, ref List<QueryResultRow> rows)
        {
            foreach (var current in parent.Childrens)
            {
                rows.Add(current);
                GetRowsForGrid(current, ref rows);
            }
        }

        internal void PopulateRowsStatus(QueryItem parent, Dictionary<string, string> queriesStatus, ref List<QueryItem> rows, bool setTypes)
        {
            // Numbering here, on entry, gives pre-order ids: root 0, first child 1, its first
            // child 2, and so on; the id written to a child below is the same one it takes here
            // when the recursion reaches it.
            parent.Id = m_queryId;
            m_queryId++;
            foreach (var current in parent.Childrens)
            {
                parent.IsGroup = true;
                current.Id = m_queryId;
                current.Parent = parent;
                current.Indent = parent.Indent + 1;
                if (setTypes)
                {
                    if (queriesStatus.ContainsKey(current.Name))
                    {
                        current.Type = queriesStatus[current.Name];
                        QueryItem ancestor;
                        // Severity order is critical over violation over rule: a critical child
                        // always wins, a violation replaces anything but critical, and a rule
                        // fills in only when neither is set. Every ancestor up to the root gets
                        // the same update and records the child's status key in ChildStatus.
                        for (ancestor = parent; ancestor != null; ancestor = ancestor.Parent)
                        {
                            ancestor.ChildStatus[current.Type] = 1;
                            if (current.Type == "critical")
                            {
                                ancestor.Type = current.Type;
                            }
                            if (current.Type == "violation" && ancestor.Type != "critical")
                            {
                                ancestor.Type = current.Type;
                            }
                            if (current.Type == "rule" && ancestor.Type != "critical" && ancestor.Type != "violation")
                            {
                                ancestor.Type = current.Type;
                            }
                        }
                    }
                }
                rows.Add( current);
                PopulateRowsStatus(current, queriesStatus, ref rows, setTypes);
            }
        }
    }
}
