/*
 * Builds a tree of QueryResultRow objects under a given root, placing each result row beneath
 * parent rows for its project ("assembly"), namespace, type and member, or beneath a rule-category
 * row. Each SetParents method resets the id counter and the lookup tables, turns every input into
 * a row and passes it to a Populate method that finds or creates its parents. Rows are numbered
 * from 1 by one shared counter. m_parentIds and m_categoriesIds map an element or a category name
 * to its row id so each parent is made once. m_rowsById turns a stored parent id back into the row
 * that receives children.
 */
using System;
using System.Collections.Generic;
using NDepend.DataProviders.CQlinq;
using IxlaVel;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using IxlaVel.Helpers;
using NDepend.Issue;
using NDepend.TechnicalDebt;
using NDepend.DataProviders.CQlinq.Model;

namespace NDepend.DataProviders.CQlinq.GridAdapter
{
    public class RowsParentHierarchyBuilder
    {
        /// <summary>
        /// Receives project ("assembly"), rule-category and unhandled ("nottreated") rows as direct
        /// children. The SetParents methods clear only the builder's own tables and never this
        /// list, so building twice on the same root adds another set of top-level rows.
        /// </summary>
        private QueryResultRow m_root;
        /// <summary>
        /// Last id handed out. It starts at 0 and is incremented before use, so real rows get ids
        /// from 1 and an Id of 0 marks a row that was never numbered; the Id == 0 and Id &gt; 0
        /// checks below rely on that.
        /// </summary>
        private uint m_id = 0;

        /// <summary>
        /// Maps a project, namespace, type or member to the id of the row that stands for it as a
        /// parent. A later row under the same element looks the id up here instead of creating a
        /// duplicate parent row. Rows whose own element is a type, namespace or project are
        /// registered too, so later children hang under them.
        /// </summary>
        Dictionary<ICodeElement, uint> m_parentIds = new Dictionary<ICodeElement, uint>();
        /// <summary>
        /// Same role as m_parentIds for rule rows: one category row per distinct rule.Category
        /// string, compared with the default case-sensitive ordinal string equality.
        /// </summary>
        Dictionary<string, uint> m_categoriesIds = new Dictionary<string, uint>();
        /// <summary>
        /// Holds every row numbered by SetRowId, keyed by its id. The ParentClassId,
        /// ParentNamespaceId, ParentProjectId and ParentMemberId values stored on rows are looked
        /// up here to find the row that gets a child. Looking up an id that was never numbered
        /// throws KeyNotFoundException.
        /// </summary>
        Dictionary<uint, QueryResultRow> m_rowsById = new Dictionary<uint, QueryResultRow>();

        /// <summary>
        /// The root is held by reference, so the tree built by the SetParents calls is read back
        /// through the caller's own root object.
        /// </summary>
        public RowsParentHierarchyBuilder(QueryResultRow root)
        {
            m_root = root;
        }

        /// <summary>
        /// Gives the row the next id and registers it in m_rowsById. Calling it on a row that is
        /// already numbered gives it a second id, so the Populate methods for code elements and
        /// issues check Id == 0 first.
        /// </summary>
        private void SetRowId(ref QueryResultRow row)
        {
            m_id++;
            row.Id = m_id;
            m_rowsById[m_id] = row;
        }

        /// <summary>
        /// Resets only the counter; every caller also clears the three dictionaries so that ids
        /// from an earlier build cannot be looked up again.
        /// </summary>
        private void ResetRowId()
        {
            m_id = 0;
        }

        /// <summary>
        /// Builds one row per record from the whole record, then places it by its first cell,
        /// record[0], so grouping follows only that cell's kind. issueSet and queryName reach only
        /// rule cells, where they feed the category row; compareContext drives the added, changed
        /// or removed status of the parent rows.
        /// </summary>
        public void SetParents(NDepend.Helpers.IReadOnlyList<RecordBase> records, IIssuesSet issueSet, IIssuesSetDiff issueSetDiff, IDebtFormatter debtFormatter, string queryName, ICompareContext comparecontext)
        {
            // With a clean counter and empty tables, ids restart at 1 and no parent row from an
            // earlier build is reused.
            ResetRowId();
            m_rowsById.Clear();
            m_parentIds.Clear();
            m_categoriesIds.Clear();

            foreach (RecordBase record in records)
            {
                QueryResultRow row = RecordHelper.GetRowFromRecord(record, debtFormatter, comparecontext, issueSetDiff);

                // PopulateRowParents numbers the row itself, whatever Id GetRowFromRecord left on
                // it.
                PopulateRowParents(record[0], issueSet, comparecontext, ref row, queryName);
            }
        }

        /// <summary>
        /// Only issues whose ReferenceRecord is Issue become rows; the others are skipped. Each row
        /// is built from the issue's record with no compare context, takes its status from the
        /// issue diff, and is then placed under the parents of the issue's code element using
        /// compareContext.
        /// </summary>
        public void SetParentsForIssues(List<IIssue> issues, IDebtFormatter debtFormatter, IIssuesSetDiff issueSetDiff, ICompareContext comparecontext)
        {
            ResetRowId();
            m_rowsById.Clear();
            m_parentIds.Clear();
            m_categoriesIds.Clear();

            foreach (var issue in issues)
            {
                if (issue.ReferenceRecord == IssueReferenceRecord.Issue)
                {
                    // This is a direct cast, so a record of another runtime type throws
                    // InvalidCastException here.
                    QueryResultRow row = RecordHelper.GetRowFromRecord((RecordBase)issue.Record, debtFormatter, null, issueSetDiff);
                    row.Status = RecordHelper.GetRowStatus(issue, issueSetDiff);
                    PopulateRowParentsForCodeElement(issue.CodeElement, comparecontext, ref row);
                }
            }
        }

        /// <summary>
        /// Builds each issue row by hand rather than from a record: kind "issue", status from
        /// issuesSetDiff, the severity name, then three values in fixed order (rule name, debt,
        /// annual interest) formatted by debtFormatter. Each row is then placed at the deepest
        /// level its code element reaches through PopulateRowParentsForIssue.
        /// </summary>
        public void SetParentsForSubResultIssues(IEnumerable<IIssue> issues, IDebtFormatter debtFormatter, IIssuesSetDiff issuesSetDiff, ICompareContext compareContext)
        {
            ResetRowId();
            m_rowsById.Clear();
            m_parentIds.Clear();
            m_categoriesIds.Clear();

            foreach (var issue in issues)
            {
                if (issue.ReferenceRecord == IssueReferenceRecord.Issue)
                {
                    QueryResultRow row = new QueryResultRow();

                    // Numbering before placement gives the issue a lower id than any parent
                    // created for it, and PopulateRowParentsForIssue skips renumbering because Id
                    // is no longer 0. Example: the first issue on member M of a new type T gets 1,
                    // then M gets 2, T 3, the namespace 4 and the project 5.
                    SetRowId(ref row);

                    row.Kind = "issue";
                    row.Status = RecordHelper.GetRowStatus(issue, issuesSetDiff);
                    row.Severity = issue.Severity.ToString();
                    row.Values.Add(issue.Rule.Name);
                    row.Values.Add(debtFormatter.ToString((TimeSpan)issue.Debt));
                    row.Values.Add(debtFormatter.ToString((TimeSpan)issue.AnnualInterest));
                    
                    PopulateRowParentsForIssue(issue, compareContext, ref row);
                }
            }
        }

        /// <summary>
        /// Turns each code element into a row and files it under its project, namespace and type. A
        /// member row goes beneath its type row, while type, namespace and project elements become
        /// nodes that later children can hang under.
        /// </summary>
        public void SetParentsForCodeElements(IEnumerable<ICodeElement> codeElements, ICompareContext compareContext)
        {
            ResetRowId();
            m_rowsById.Clear();
            m_parentIds.Clear();
            m_categoriesIds.Clear();

            foreach (var codeElement in codeElements)
            {
                QueryResultRow row = RecordHelper.GetRowForCodeElement(codeElement, compareContext);

                PopulateRowParentsForCodeElement(codeElement, compareContext, ref row);
            }
        }


        /// <summary>
        /// Finds or creates the "type" row for parentType and writes its id into both
        /// row.ParentClassId and parentMemberRow.ParentClassId. A new row is numbered, named after
        /// the type and registered. For a known type, the returned row is a fresh one with Id 0
        /// that sits in no table, so callers test Id &gt; 0 before attaching it. Callers link a new
        /// type row to its namespace once ParentNamespaceId is known.
        /// </summary>
        private QueryResultRow SetParentClassRow(IType parentType, ICompareContext compareContext, ref QueryResultRow parentMemberRow, ref QueryResultRow row, bool addrow)
        {
            QueryResultRow parentClassRow = new QueryResultRow();

            parentClassRow.IsParent = true;

            // For example, with two members of type T, the first creates T's row, say with id 2;
            // the second finds 2 here and gets ParentClassId 2 with no new row.
            if (m_parentIds.ContainsKey(parentType))
            {
                row.ParentClassId = m_parentIds[parentType];
                parentMemberRow.ParentClassId = m_parentIds[parentType];
            }
            else
            {
                SetRowId(ref parentClassRow);

                parentClassRow.Kind = "type";
                parentMemberRow.ParentClassId = m_id;

                parentClassRow.Values.Add(parentType.Name);

                row.ParentClassId = m_id;

                m_parentIds[parentType] = m_id;
            }

            // Status is "A" if added, else "C" if changed. The removed check then runs on its own
            // and, if true, overwrites either one with "R". With no compare context, Status keeps
            // whatever a new row starts with.
            if (compareContext != null)
            {
                if (compareContext.WasAdded(parentType))
                {
                    parentClassRow.Status = "A";
                }
                else if (compareContext.WasChanged(parentType))
                {
                    parentClassRow.Status = "C";
                }

                if (compareContext.WasRemoved(parentType))
                {
                    parentClassRow.Status = "R";
                }
            }

            // With addrow the child is appended under the type row found by id.
            // PopulateRowParentsForIssue passes false because an issue goes under its member row,
            // or is inserted at the top of the type row instead.
            if (addrow)
            {
                m_rowsById[row.ParentClassId].Childrens.Add(row);
            }

            return parentClassRow;
        }

        /// <summary>
        /// Finds or creates a "method" row (the kind is "method" for every member), stores its id
        /// in row.ParentMemberId and registers new rows in m_parentIds. Unlike the other Set
        /// methods, it also attaches row to that member row itself.
        /// </summary>
        private QueryResultRow SetParentMemberRow(IMember member, ICompareContext compareContext, ref QueryResultRow row)
        {
            QueryResultRow parentMemberRow = new QueryResultRow();

            parentMemberRow.IsParent = true;

            if (m_parentIds.ContainsKey(member))
            {
                row.ParentMemberId = m_parentIds[member];
            }
            else
            {
                SetRowId(ref parentMemberRow);

                parentMemberRow.Kind = "method";

                parentMemberRow.Values.Add(member.Name);

                row.ParentMemberId = m_id;

                m_parentIds[member] = m_id;
            }

            if (compareContext != null)
            {
                if (compareContext.WasAdded(member))
                {
                    parentMemberRow.Status = "A";
                }
                else if (compareContext.WasChanged(member))
                {
                    parentMemberRow.Status = "C";
                }

                if (compareContext.WasRemoved(member))
                {
                    parentMemberRow.Status = "R";
                }
            }

            // Either branch leaves ParentMemberId at an id of 1 or more, so the row is always
            // appended here. The later Contains check in PopulateRowParentsForIssue then finds it
            // and skips its Insert(0).
            if (row.ParentMemberId > 0)
            {
                m_rowsById[row.ParentMemberId].Childrens.Add(row);
            }

            return parentMemberRow;
        }

        /// <summary>
        /// Same find-or-create pattern for the "namespace" row, writing its id to row and
        /// parentClassRow. It attaches nothing, because a new namespace row can only be linked to
        /// its project after SetParentProjectRow has set ParentProjectId.
        /// </summary>
        private QueryResultRow SetParentNamespaceRow(INamespace parentNamespace, ICompareContext compareContext, ref QueryResultRow parentClassRow, ref QueryResultRow row)
        {
            QueryResultRow namespaceRow = new QueryResultRow();

            namespaceRow.IsParent = true;

            if (m_parentIds.ContainsKey(parentNamespace))
            {
                row.ParentNamespaceId = m_parentIds[parentNamespace];
                parentClassRow.ParentNamespaceId = m_parentIds[parentNamespace];
            }
            else
            {
                SetRowId(ref namespaceRow);

                namespaceRow.Kind = "namespace";
                parentClassRow.ParentNamespaceId = m_id;

                namespaceRow.Values.Add(parentNamespace.Name);

                row.ParentNamespaceId = m_id;

                m_parentIds[parentNamespace] = m_id;
            }

            if (compareContext != null)
            {
                if (compareContext.WasAdded(parentNamespace))
                {
                    namespaceRow.Status = "A";
                }
                else if (compareContext.WasChanged(parentNamespace))
                {
                    namespaceRow.Status = "C";
                }

                if (compareContext.WasRemoved(parentNamespace))
                {
                    namespaceRow.Status = "R";
                }
            }

            return namespaceRow;
        }

        /// <summary>
        /// Same pattern for the "assembly" row of a project, writing its id to three rows at once.
        /// New project rows are the only parents attached inside a Set method, straight under
        /// m_root, since they are the top level and need no other id.
        /// </summary>
        private QueryResultRow SetParentProjectRow(ICppProject ParentProject, ICompareContext compareContext, ref QueryResultRow parentNamespaceRow, ref QueryResultRow parentClassRow, ref QueryResultRow row)
        {
            QueryResultRow projectRow = new QueryResultRow();

            projectRow.IsParent = true;

            if (m_parentIds.ContainsKey(ParentProject))
            {
                row.ParentProjectId = m_parentIds[ParentProject];
                parentNamespaceRow.ParentProjectId = m_parentIds[ParentProject];
                parentClassRow.ParentProjectId = m_parentIds[ParentProject];
            }
            else
            {
                SetRowId(ref projectRow);

                projectRow.Kind = "assembly";
                projectRow.Values.Add(ParentProject.Name);

                row.ParentProjectId = m_id;
                parentNamespaceRow.ParentProjectId = m_id;
                parentClassRow.ParentProjectId = m_id;

                m_parentIds[ParentProject] = m_id;

                m_root.Childrens.Add(projectRow);
            }

            if (compareContext != null)
            {
                if (compareContext.WasAdded(ParentProject))
                {
                    projectRow.Status = "A";
                }
                else if (compareContext.WasChanged(ParentProject))
                {
                    projectRow.Status = "C";
                }

                if (compareContext.WasRemoved(ParentProject))
                {
                    projectRow.Status = "R";
                }
            }

            return projectRow;
        }

        /// <summary>
        /// Places a row for a code element. A member row goes under its type, a type or namespace
        /// row becomes a node under its namespace or project, and a project row goes under the
        /// root. Parents are made in the order type, namespace, project, and the links between them
        /// are added only afterwards, once every parent id has been written.
        /// </summary>
        private void PopulateRowParentsForCodeElement(ICodeElement codeElement, ICompareContext compareContext, ref QueryResultRow row)
        {
            QueryResultRow parentClassRow = null;
            QueryResultRow parentMemberRow = null;
            QueryResultRow namespaceRow = null;
            QueryResultRow projectRow = null;

            // Rows from PopulateRowParents are already numbered; rows from GetRowForCodeElement or
            // GetRowFromRecord are numbered here if still 0.
            if (row.Id == 0)
            {
                SetRowId(ref row);
            }

            // A null element leaves the row numbered and in m_rowsById but attached to nothing, so
            // it does not appear under the root.
            if (codeElement == null)
            {
                return;
            }

            if (codeElement.IsMember)
            {
                // SET UP THE ROWS
                IMember m = codeElement as IMember;


                // This member row only receives the type's ParentClassId and is never numbered or
                // attached; the row itself is placed directly under the type because addrow is
                // true.
                parentMemberRow = new QueryResultRow();

                // SET STATUS
                parentMemberRow.Status = RecordHelper.GetRowStatus(m, compareContext);

                // SET UPP PARENT CLASS ROW
                parentClassRow = SetParentClassRow(m.ParentType, compareContext, ref parentMemberRow, ref row, true);

                // SET UP PARENT NAMESPACE ROW
                namespaceRow = SetParentNamespaceRow(m.ParentNamespace, compareContext, ref parentClassRow, ref row);

                // GET PARENT PROJECT ROW
                projectRow = SetParentProjectRow(m.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                // The type row is linked to its namespace, and the namespace to its project, only
                // when they were created for this row (Id > 0). Reused parents already hang in the
                // tree, and Contains stops a second link.
                if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(parentClassRow) && parentClassRow.Id > 0)
                {
                    m_rowsById[row.ParentNamespaceId].Childrens.Add(parentClassRow);
                }

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                {
                    m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                }
            }
            else if (codeElement.IsType)
            {
                IType t = codeElement as IType;
                // This is a scratch row. It only receives the namespace and project ids written by
                // the calls below and is never attached.
                parentClassRow = new QueryResultRow();

                // SET STATUS
                parentClassRow.Status = RecordHelper.GetRowStatus(t, compareContext);

                namespaceRow = SetParentNamespaceRow(t.ParentNamespace, compareContext, ref parentClassRow, ref row);
                projectRow = SetParentProjectRow(t.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                // For a type element, the element's own row is the type node under the namespace,
                // and the parent row of its members.
                if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(row))
                {
                    m_rowsById[row.ParentNamespaceId].Childrens.Add(row);
                }
                // If t already has a type row from an earlier member, this moves the mapping so
                // later members attach to this row, while the earlier type row stays in the tree.
                m_parentIds[t] = row.Id;

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                {
                    m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                }
            }
            else if (codeElement.IsNamespace)
            {
                INamespace n = codeElement as INamespace;

                // Both scratch rows only take ids from SetParentProjectRow; the namespace
                // element's own row serves as the namespace node.
                parentClassRow = new QueryResultRow();
                namespaceRow = new QueryResultRow();

                // SET STATUS
                namespaceRow.Status = RecordHelper.GetRowStatus(n, compareContext);

                projectRow = SetParentProjectRow(n.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(row))
                {
                    m_rowsById[row.ParentProjectId].Childrens.Add(row);
                }
                // Registering the row makes later types and members in n hang under it; an earlier
                // parent row for n stays where it was.
                m_parentIds[n] = row.Id;
            }
            else if (codeElement.IsProject)
            {
                ICppProject p = codeElement as ICppProject;

                row.Kind = "assembly";

                // SET STATUS
                row.Status = RecordHelper.GetRowStatus(p, compareContext);

                // This needs the row to be the last one numbered, so that m_id equals row.Id. That
                // holds whenever the Id == 0 check above or PopulateRowParents numbered it.
                m_parentIds[p] = m_id;

                // There is no Contains check here, so two rows for the same project both appear
                // under the root.
                m_root.Childrens.Add(row);
            }
        }

        /// <summary>
        /// Groups rule rows under one "category" row per distinct category name, created the first
        /// time that name appears and attached to the root. A category becomes "critical" as soon
        /// as any critical rule joins it, whether that rule is the first one or a later one.
        /// </summary>
        private void PopulateRowParentsForRule(IRule rule, IIssuesSet issueSet, ref QueryResultRow row, string queryName)
        {
            QueryResultRow parentCategoryRow = new QueryResultRow();

            parentCategoryRow.IsParent = true;

            if (m_categoriesIds.ContainsKey(rule.Category))
            {
                row.ParentClassId = m_categoriesIds[rule.Category];
                if (rule.IsCritical)
                {
                    m_rowsById[row.ParentClassId].Severity = "critical";
                }
            }
            else
            {
                SetRowId(ref parentCategoryRow);

                parentCategoryRow.Kind = "category";

                parentCategoryRow.Values.Add(rule.Category);

                // Only for the query with exactly this title does the category row get four more
                // values: a blank cell, then the category's total debt, annual interest and
                // breaking point, taken from issueSet and formatted by its own formatter. issueSet
                // is read nowhere else.
                if (queryName == "Debt and Issues per Rule")
                {
                    parentCategoryRow.Values.Add("");
                    parentCategoryRow.Values.Add(issueSet.DebtFormatter.ToString((TimeSpan)issueSet.AllDebtIn(rule.Category)));
                    parentCategoryRow.Values.Add(issueSet.DebtFormatter.ToString((TimeSpan)issueSet.AllAnnualInterestIn(rule.Category)));
                    parentCategoryRow.Values.Add(issueSet.DebtFormatter.ToString(issueSet.AllBreakingPointIn(rule.Category)));
                }

                if (rule.IsCritical)
                {
                    parentCategoryRow.Severity = "critical";
                }
                else if (parentCategoryRow.Severity != "critical")
                {
                    parentCategoryRow.Severity = "violation";
                }

                row.ParentClassId = m_id;

                m_categoriesIds[rule.Category] = m_id;
            }

            // The rule row is appended in both branches, so rule order inside a category follows
            // record order.
            m_rowsById[row.ParentClassId].Childrens.Add(row);

            // Contains keeps the category from being added to the root once per rule, so a
            // category is added only on its first rule.
            if (!m_root.Childrens.Contains(m_rowsById[row.ParentClassId]))
            {
                m_root.Childrens.Add(m_rowsById[row.ParentClassId]);
            }
        }

        /// <summary>
        /// Places an issue row at the deepest level its code element has: under a member row for a
        /// member, or directly under the type, namespace or project row otherwise. Parents are
        /// created or reused in the order member, type, namespace, project, then linked bottom-up
        /// once every id is known. In the type, namespace and project branches the issue is
        /// inserted at position 0, ahead of children already there.
        /// </summary>
        private void PopulateRowParentsForIssue(IIssue issue, ICompareContext compareContext, ref QueryResultRow row)
        {
            QueryResultRow parentClassRow = null;
            QueryResultRow parentMemberRow = null;
            QueryResultRow namespaceRow = null;
            QueryResultRow projectRow = null;

            if (row.Id == 0)
            {
                SetRowId(ref row);
            }

            // A null element leaves the issue row numbered but attached to nothing.
            if (issue.CodeElement == null)
            {
                return;
            }
            else if (issue.CodeElement.IsMember)
            {
                // SET UP THE ROWS
                IMember m = issue.CodeElement as IMember;

                parentMemberRow = SetParentMemberRow(m, compareContext, ref row);

                // addrow is false because the issue row already sits under the member row and must
                // not also be appended under the type.
                parentClassRow = SetParentClassRow(m.ParentType, compareContext, ref parentMemberRow, ref row, false);

                namespaceRow = SetParentNamespaceRow(m.ParentNamespace, compareContext, ref parentClassRow, ref row);

                projectRow = SetParentProjectRow(m.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                // The member row is linked to its type only if it was newly created; the same rule
                // applies to the type-to-namespace and namespace-to-project links below.
                if (!m_rowsById[row.ParentClassId].Childrens.Contains(parentMemberRow) && parentMemberRow.Id > 0)
                {
                    m_rowsById[row.ParentClassId].Childrens.Add(parentMemberRow);
                }

                if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(parentClassRow) && parentClassRow.Id > 0)
                {
                    m_rowsById[row.ParentNamespaceId].Childrens.Add(parentClassRow);
                }

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                {
                    m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                }

                if (!m_rowsById[row.ParentMemberId].Childrens.Contains(row))
                {
                    m_rowsById[row.ParentMemberId].Childrens.Insert(0, row);
                }
            }
            else if (issue.CodeElement.IsType)
            {
                IType t = issue.CodeElement as IType;

                // Passing row twice makes the type's id land in row.ParentClassId, so the issue
                // can be inserted under the type row itself. For a known type, the returned row
                // has Id 0 and is not relinked below.
                parentClassRow = SetParentClassRow(t, compareContext, ref row, ref row, false);

                namespaceRow = SetParentNamespaceRow(t.ParentNamespace, compareContext, ref parentClassRow, ref row);

                projectRow = SetParentProjectRow(t.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(parentClassRow) && parentClassRow.Id > 0)
                {
                    m_rowsById[row.ParentNamespaceId].Childrens.Add(parentClassRow);
                }

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                {
                    m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                }

                if (!m_rowsById[row.ParentClassId].Childrens.Contains(row))
                {
                    m_rowsById[row.ParentClassId].Childrens.Insert(0, row);
                }
            }
            else if (issue.CodeElement.IsNamespace)
            {
                INamespace n = issue.CodeElement as INamespace;

                // This scratch row only receives the project id, since a namespace issue has no
                // type level.
                parentClassRow = new QueryResultRow();

                // Passing row for both targets makes row.ParentNamespaceId point to the namespace
                // row that will hold the issue.
                namespaceRow = SetParentNamespaceRow(n, compareContext, ref row, ref row);

                projectRow = SetParentProjectRow(n.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                {
                    m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                }

                if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(row))
                {
                    m_rowsById[row.ParentNamespaceId].Childrens.Insert(0, row);
                }
            }
            else if (issue.CodeElement.IsProject)
            {
                ICppProject p = issue.CodeElement as ICppProject;

                // With row passed for all three targets, only row.ParentProjectId matters. It
                // names the project row, created under the root if new, that the issue is inserted
                // into.
                projectRow = SetParentProjectRow(p, compareContext, ref row, ref row, ref row);

                if (!m_rowsById[row.ParentProjectId].Childrens.Contains(row))
                {
                    m_rowsById[row.ParentProjectId].Childrens.Insert(0, row);
                }
            }
        }

        /// <summary>
        /// Places a record's row by the type of its first cell. Code-element kinds follow the same
        /// parent chain as PopulateRowParentsForCodeElement, issues and rules are delegated, and
        /// any other kind goes straight under the root as "nottreated".
        /// </summary>
        private void PopulateRowParents(RecordCellValue recordCellValue, IIssuesSet issueSet, ICompareContext compareContext, ref QueryResultRow row, string queryName)
        {
            QueryResultRow parentClassRow = null;
            QueryResultRow namespaceRow = null;
            QueryResultRow projectRow = null;

            // This runs unconditionally, so the row gets a fresh id even if GetRowFromRecord set
            // one, and m_id equals row.Id when the Project case registers it.
            SetRowId(ref row);

            switch (recordCellValue.m_RecordCellType)
            {
                // A CodeType cell may hold a member, type, namespace or project, placed by its kind.
                case RecordCellType.CodeType:
                    // The Id == 0 check there sees the id just given and does not renumber the
                    // row.
                    PopulateRowParentsForCodeElement(recordCellValue.m_UntypedValue as ICodeElement, compareContext, ref row);
                    break;
                case RecordCellType.Member:
                    IMember m = recordCellValue.m_UntypedValue as IMember;

                    QueryResultRow parentMemberRow = new QueryResultRow();

                    // The local member row only carries the type id; the row itself is appended
                    // under its type because addrow is true, with no member level between them.
                    parentClassRow = SetParentClassRow(m.ParentType, compareContext, ref parentMemberRow, ref row, true);

                    namespaceRow = SetParentNamespaceRow(m.ParentNamespace, compareContext, ref parentClassRow, ref row);

                    projectRow = SetParentProjectRow(m.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                    // Only newly created parents are linked, as in
                    // PopulateRowParentsForCodeElement.
                    if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(parentClassRow) && parentClassRow.Id > 0)
                    {
                        m_rowsById[row.ParentNamespaceId].Childrens.Add(parentClassRow);
                    }

                    if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                    {
                        m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                    }

                    break;
                case RecordCellType.Type:
                    IType t = recordCellValue.m_UntypedValue as IType;

                    parentClassRow = new QueryResultRow();

                    namespaceRow = SetParentNamespaceRow(t.ParentNamespace, compareContext, ref parentClassRow, ref row);

                    projectRow = SetParentProjectRow(t.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                    if (!m_rowsById[row.ParentNamespaceId].Childrens.Contains(row))
                    {
                        m_rowsById[row.ParentNamespaceId].Childrens.Add(row);
                    }
                    // Later members of t found in m_parentIds use this row as their type row.
                    m_parentIds[t] = row.Id;

                    if (!m_rowsById[row.ParentProjectId].Childrens.Contains(namespaceRow) && namespaceRow.Id > 0)
                    {
                        m_rowsById[row.ParentProjectId].Childrens.Add(namespaceRow);
                    }

                    break;
                case RecordCellType.Namespace:
                    INamespace n = recordCellValue.m_UntypedValue as INamespace;

                    parentClassRow = new QueryResultRow();
                    namespaceRow = new QueryResultRow();

                    projectRow = SetParentProjectRow(n.ParentProject, compareContext, ref namespaceRow, ref parentClassRow, ref row);

                    if (!m_rowsById[row.ParentProjectId].Childrens.Contains(row))
                    {
                        m_rowsById[row.ParentProjectId].Childrens.Add(row);
                    }
                    // Later types and members of n use this row as their namespace row.
                    m_parentIds[n] = row.Id;
                    break;
                case RecordCellType.Issue:
                    IIssue issue = recordCellValue.m_UntypedValue as IIssue;

                    // Kind and severity are set before placement; the issue then goes under the
                    // deepest parent its code element has.
                    row.Kind = "issue";

                    row.Severity = issue.Severity.ToString();

                    PopulateRowParentsForIssue(issue, compareContext, ref row);

                    break;
                case RecordCellType.Rule:
                    IRule rule = recordCellValue.m_UntypedValue as IRule;

                    row.Kind = "rule";

                    // The same IsCritical flag also marks the category row critical in
                    // PopulateRowParentsForRule.
                    if (rule.IsCritical)
                    {
                        row.Severity = "critical";
                    }
                    else
                    {
                        row.Severity = "violation";
                    }

                    row.Kind = "rule";

                    PopulateRowParentsForRule(rule, issueSet, ref row, queryName);

                    break;
                case RecordCellType.Project:
                    ICppProject project = recordCellValue.m_UntypedValue as ICppProject;

                    row.Kind = "assembly";

                    // m_id is row.Id here because nothing has been numbered since the SetRowId
                    // call above, so later namespaces and members of the project reuse this row.
                    m_parentIds[project] = m_id;

                    m_root.Childrens.Add(row);

                    break;
                default:
                    // Cells of any other kind are not grouped but are still shown, as direct
                    // children of the root.
                    row.Kind = "nottreated";
                    m_root.Childrens.Add(row);
                    break;
            }
        }


    }
}
