/*
 * Turns query records into grid rows: a record's first cell becomes the row's name, kind and
 * change status, and each later cell becomes display text. Cells that hold a collection of code
 * elements or issues also get a nested result. RowsParentHierarchyBuilder hangs rows under a blank
 * root, and GridRowsBuilder then flattens that root's descendants. Change status comes from a
 * compare context for code elements or from an issue set diff for issues, and is empty when that
 * source is null. Durations are written as formatted text plus raw seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NDepend.DataProviders.CQlinq.Model;
using NDepend.CodeModel;
using IxlaVel.Helpers;
using NDepend.Issue;
using NDepend.CodeQuery;
using NDepend.TechnicalDebt;

namespace NDepend.DataProviders.CQlinq.GridAdapter
{
    static class RecordHelper
    {

        /// <summary>
        /// The nested result has a single column whose header carries the count, so three elements
        /// give "3 elements". The blank root row is not included in the rows; only its descendants
        /// are.
        /// </summary>
        static QueryResult GetSubResultForCodeElements(IEnumerable<ICodeElement> elements, ICompareContext compareContext )
        {
            var subResult = new QueryResult();

            subResult.Columns.Add(elements.Count().ToString() + " elements");

            var rootRow = new QueryResultRow();

            var rowsBuilder = new RowsParentHierarchyBuilder(rootRow);
            rowsBuilder.SetParentsForCodeElements(elements, compareContext);

            var rowsForGrid = new List<QueryResultRow>();
            var gridRowsBuilder = new GridRowsBuilder();
            gridRowsBuilder.GetRowsForGrid(rootRow, ref rowsForGrid);

            subResult.Rows.AddRange(rowsForGrid);
            return subResult;
        }

        /// <summary>
        /// Same shape as the code-element version but with three columns, so the issue rows built
        /// below are expected to carry a name, a debt and an annual interest value.
        /// </summary>
        static QueryResult GetSubResultForIssues(IEnumerable<IIssue> issues, IDebtFormatter debtFormatter, IIssuesSetDiff issuesSetDiff, ICompareContext compareContext )
        {
            var subResult = new QueryResult();

            subResult.Columns.Add( issues.Count().ToString() + " issues");
            subResult.Columns.Add("Debt");
            subResult.Columns.Add("Annual Interest");
        
            var rootRow = new QueryResultRow();

            var rowsBuilder = new RowsParentHierarchyBuilder(rootRow);
            rowsBuilder.SetParentsForSubResultIssues(issues, debtFormatter, issuesSetDiff, compareContext);
            
            var rowsForGrid = new List<QueryResultRow>();
            var gridRowsBuilder =new GridRowsBuilder();
            gridRowsBuilder.GetRowsForGrid(rootRow, ref rowsForGrid);

            subResult.Rows.AddRange(rowsForGrid);
            return subResult;
        }

        /// <summary>
        /// Each interface check is independent, so kind and the single name value come from
        /// whichever checks match. An element matching none of them leaves Values empty and Kind
        /// unset, though Status is still filled in.
        /// </summary>
        internal static QueryResultRow GetRowForCodeElement(ICodeElement codeElement, ICompareContext compareContext)
        {
            var row = new QueryResultRow();

            row.Status = GetRowStatus(codeElement, compareContext);

            if (codeElement is IType)
            {
                row.Kind = "type";
                row.Values.Add(codeElement.Name);
            }
            if (codeElement is IMethod)
            {
                row.Kind = "method";
                row.Values.Add(codeElement.Name);
            }
            if (codeElement is ICppProject)
            {
                row.Kind = "project";
                row.Values.Add(codeElement.Name);
            }
            if (codeElement is INamespace)
            {
                row.Kind = "namespace";
                row.Values.Add(codeElement.Name);
            }
            if (codeElement is IField)
            {
                row.Kind = "field";
                row.Values.Add(codeElement.Name);
            }

            return row;
        }

        /// <summary>
        /// Formats every record cell after the first. subResult is non-null only for collection
        /// cells (methods, fields, types, projects, namespaces, issues, members), where the text is
        /// a count such as "5 methods" and the nested grid lists the items.
        /// </summary>
        static string FormatNonFirstCellContent(RecordCellValue recordCellValue, IDebtFormatter debtFormatter, IIssuesSetDiff issuesSetDiff, ICompareContext compareContext, out QueryResult subResult)
        {
            subResult = null;

            // A null cell yields an empty string and no nested result, so none of the casts below
            // run on null.
            if (recordCellValue.m_UntypedValue == null)
                return "";

            if (recordCellValue.m_RecordCellType == RecordCellType.METHODS)
            {
                subResult = GetSubResultForCodeElements(recordCellValue.m_UntypedValue as IEnumerable<IMethod>, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<IMethod>).Count().ToString() + " methods";
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.FIELDS)
            {
                subResult = GetSubResultForCodeElements(recordCellValue.m_UntypedValue as IEnumerable<IField>, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<IField>).Count().ToString() + " fields";
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.TYPES)
            {
                subResult = GetSubResultForCodeElements(recordCellValue.m_UntypedValue as IEnumerable<IType>, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<IType>).Count().ToString() + " types";
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.PROJECTS)
            {
                subResult = GetSubResultForCodeElements(recordCellValue.m_UntypedValue as IEnumerable<ICppProject>, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<ICppProject>).Count().ToString() + " projects";
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.NAMESPACES)
            {
                subResult = GetSubResultForCodeElements(recordCellValue.m_UntypedValue as IEnumerable<INamespace>, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<INamespace>).Count().ToString() + " namespaces";
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.ISSUES)
            {
                subResult = GetSubResultForIssues(recordCellValue.m_UntypedValue as IEnumerable<IIssue>, debtFormatter, issuesSetDiff, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<IIssue>).Count().ToString() + "  issues";
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.MEMBERS)
            {
                subResult = GetSubResultForCodeElements(recordCellValue.m_UntypedValue as IEnumerable<IMember>, compareContext);
                return (recordCellValue.m_UntypedValue as IEnumerable<IMember>).Count().ToString() + "  members";
            }

            // Single code-element cells show only the element's name, with no status or nested
            // result.
            if (recordCellValue.m_RecordCellType == RecordCellType.METHOD ||
                 recordCellValue.m_RecordCellType == RecordCellType.FIELD ||
                 recordCellValue.m_RecordCellType == RecordCellType.TYPE ||
                 recordCellValue.m_RecordCellType == RecordCellType.NAMESPACE ||
                 recordCellValue.m_RecordCellType == RecordCellType.ELEMENT)
            {
                return (recordCellValue.m_UntypedValue as ICodeElement).Name;
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.ASSEMBLY)
            {
                return (recordCellValue.m_UntypedValue as ICodeElement).Name;
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.DEBT)
            {
                 // Duration cells carry both forms in one string, "fts:" plus the formatter's
                 // text, then "_ts:" plus total seconds. That lets a consumer show the text and
                 // sort on the number; a value of 90 seconds ends in "_ts:90".
                 return "fts:"+debtFormatter.ToString(   (Debt)recordCellValue.m_UntypedValue )+"_ts:"+((Debt)recordCellValue.m_UntypedValue).Value.TotalSeconds.ToString();

            }

            if (recordCellValue.m_RecordCellType == RecordCellType.ANNUALINTEREST)
            {
                return "fts:"+debtFormatter.ToString(   (AnnualInterest)recordCellValue.m_UntypedValue)+"_ts:"+((AnnualInterest)recordCellValue.m_UntypedValue).Value.TotalSeconds.ToString();
            }

            if (recordCellValue.m_RecordCellType == RecordCellType.AGE)
            {
                // Age uses DateHelper for the readable part instead of the debt formatter, with
                // the same "fts:…_ts:…" layout.
                return "fts:" + DateHelper.CustomToString((TimeSpan)recordCellValue.m_UntypedValue ) + "_ts:" + ((TimeSpan)recordCellValue.m_UntypedValue).TotalSeconds.ToString();
            }

            // Any other cell type falls back to the value's own ToString().
            return recordCellValue.m_UntypedValue != null ? recordCellValue.m_UntypedValue.ToString() : "N\\A";
        }

        /// <summary>
        /// Issue status: "A" when the diff reports the issue as added, "R" when it reports it as
        /// fixed, otherwise empty. A null diff means there is no comparison, so the status is
        /// always empty.
        /// </summary>
        internal static string GetRowStatus(IIssue issue, IIssuesSetDiff issuesSetDiff)
        {
            if (issuesSetDiff == null)
                return "";
            if (issuesSetDiff.WasAdded(issue))
                return "A";
            if (issuesSetDiff.WasFixed(issue))
                return "R";
            return "";
        }

        /// <summary>
        /// Checks run in order, so an element reported both added and changed gets "A"; precedence
        /// is added, then removed ("R"), then changed ("C"). A null context gives an empty status.
        /// </summary>
        internal static string GetRowStatus(ICodeElement element, ICompareContext comparecontext)
        {
            if (comparecontext == null)
                return "";
            if (comparecontext.WasAdded(element))
                return "A";
            if (comparecontext.WasRemoved(element))
                return "R";
            if (comparecontext.WasChanged(element))
                return "C";
            return "";
        }

        /// <summary>
        /// Maps the first cell's type to the row kind string. Anything not listed becomes
        /// "nottreated", and members or imported issues that match none of their checks get an
        /// empty kind.
        /// </summary>
        static string GetKind(NDepend.CodeQuery.RecordCellValue recordCellValue)
        {
            string kind = "";
            if (recordCellValue.m_RecordCellType == RecordCellType.METHOD)
                kind = "method";
            else if (recordCellValue.m_RecordCellType == RecordCellType.IMPORTEDISSUE)
            {
                var issue = recordCellValue.m_UntypedValue as NDepend.CodeModel.IImportedIssue;
                // An imported issue takes the kind of its most specific related element: method
                // first, then class, then project.
                if (issue.RelatedMethod != null)
                    kind = "method";
                else if (issue.RelatedClass != null)
                    kind = "type";
                else if (issue.RelatedProject != null)
                    kind = "project";
                else
                    kind = "";

            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.MEMBER)
            {
                var value = recordCellValue.m_UntypedValue as IMember;
                // Flags are tested in this order, so a member with more than one flag set takes
                // the first match, with project checked before field, method, type and namespace.
                if (value.IsProject)
                    kind = "project";
                else if (value.IsField)
                    kind = "field";
                else if (value.IsMethod)
                    kind = "method";
                else if (value.IsType)
                    kind = "type";
                else if (value.IsNamespace)
                    kind = "namespace";
                else
                    kind = "";
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.FIELD)
                kind = "field";
            else if (recordCellValue.m_RecordCellType == RecordCellType.TYPE)
                kind = "type";
            else if (recordCellValue.m_RecordCellType == RecordCellType.ELEMENT ||
                recordCellValue.m_RecordCellType == RecordCellType.ELEMENTPARENT ||
                recordCellValue.m_RecordCellType == RecordCellType.CODEMEMBERPARENT)
                kind = "element";
            else if (recordCellValue.m_RecordCellType == RecordCellType.NAMESPACE)
                kind = "namespace";
            else if (recordCellValue.m_RecordCellType == RecordCellType.ISSUE)
                kind = "issue";
            else if (recordCellValue.m_RecordCellType == RecordCellType.RULE)
                kind = "rule";
            else if (recordCellValue.m_RecordCellType == RecordCellType.ASSEMBLY)
                kind = "assembly";
            else
                kind = "nottreated";
            return kind;

        }

        /// <summary>
        /// Returns the first cell's display name and sets kind and status through out parameters.
        /// Every branch assigns status before returning, because the out contract requires it.
        /// </summary>
        static string GetCellContent(NDepend.CodeQuery.RecordCellValue recordCellValue, ICompareContext comparecontext, IIssuesSetDiff issueSetDiff, out string kind, out string status)
        {

            // An empty first cell still produces a row, with kind "type", no status and an empty
            // name.
            if (recordCellValue.m_UntypedValue == null)
            {
                kind = "type";
                status = "";
                return string.Empty;
            }

            // Kind is worked out separately from the name below, so the two switches must stay in
            // step when a new cell type is added.
            kind = GetKind(recordCellValue);


            if (recordCellValue.m_RecordCellType == RecordCellType.METHOD)
            {
                var value = recordCellValue.m_UntypedValue as IMethod;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.IMPORTEDISSUE)
            {
                // Uses the same method, class, project order as GetKind, so the name and status
                // come from the element that decided the kind. With none of the three set, the
                // cell shows "nottreated".
                var value = recordCellValue.m_UntypedValue as IImportedIssue;
                if (value.RelatedMethod != null)
                {
                    var realvalue = value.RelatedMethod as IMethod;
                    status = GetRowStatus(realvalue, comparecontext);
                    return realvalue.Name;
                }
                else if (value.RelatedClass != null)
                {
                    var realvalue = value.RelatedClass as IType;
                    status = GetRowStatus(realvalue, comparecontext);
                    return realvalue.Name;
                }
                else if (value.RelatedProject != null)
                {
                    var realvalue = value.RelatedProject as ICppProject;
                    status = GetRowStatus(realvalue, comparecontext);
                    return realvalue.Name;
                }
                else
                    status = "";
                return "nottreated";
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.MEMBER)
            {
                var value = recordCellValue.m_UntypedValue as IMember;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.FIELD)
            {
                var value = recordCellValue.m_UntypedValue as IField;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.TYPE)
            {
                var value = recordCellValue.m_UntypedValue as IType;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.ELEMENT)
            {
                var value = recordCellValue.m_UntypedValue as ICodeElement;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.ELEMENTPARENT)
            {
                var value = recordCellValue.m_UntypedValue as ICodeElementParent;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.CODEMEMBERPARENT)
            {
                // Code containers get no change status, since the compare context is never asked
                // about them.
                var value = recordCellValue.m_UntypedValue as ICodeContainer;
                status = "";
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.NAMESPACE)
            {
                var value = recordCellValue.m_UntypedValue as INamespace;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.ISSUE)
            {
                // An issue row is named after its rule, and its status comes from the issue set
                // diff, not from the compare context.
                var value = recordCellValue.m_UntypedValue as IIssue;
                status = GetRowStatus(value, issueSetDiff);
                return value.Rule.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.RULE)
            {
                var value = recordCellValue.m_UntypedValue as IRule;
                status = "";
                return value.Name;
            }
            else if (recordCellValue.m_RecordCellType == RecordCellType.ASSEMBLY)
            {
                var value = recordCellValue.m_UntypedValue as ICppProject;
                status = GetRowStatus(value, comparecontext);
                return value.Name;
            }
            else
            {
                status = "";
                return "nottreated";
            }

        }

        /// <summary>
        /// Builds one grid row from a record. Cell 0 gives the name, kind and status, and cells 1
        /// to RecordArity-1 are appended as formatted values in order, so Values[i] lines up with
        /// record[i].
        /// </summary>
        internal static QueryResultRow GetRowFromRecord(RecordBase record, IDebtFormatter debtFormatter, ICompareContext comparecontext, IIssuesSetDiff issueSetDiff)
        {
            var row = new QueryResultRow();
            string kind;
            string status;
            
            row.Values.Add(GetCellContent(record[0], comparecontext, issueSetDiff, out kind, out status));
            row.Kind = kind;
            row.Status = status;
            // A record with arity 1 yields a row with just the name value and no SubResults
            // entries.
            for (int i = 1; i < record.RecordArity; i++)
            {
                QueryResult subResult;
                var cell = FormatNonFirstCellContent(record[i], debtFormatter, issueSetDiff, comparecontext, out subResult);

                row.Values.Add(cell);

                // Nested results are keyed by the cell's column index and stored even when null,
                // so every column past the first has an entry.
                row.SubResults[i] = subResult;
            }
            return row;
        }
    }
}
