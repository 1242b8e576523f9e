// Stands in for the analysis engine: a compiled code query, how it runs and the records it gives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.Issue;
using NDepend.TechnicalDebt;

namespace NDepend.Core.CodeQueryImpl
{
    /// <summary>
    /// A query that compiled. WarnIf and FailIf keep the conditions of its warnif/failif lines
    /// ("count > 0"), null when it has none.
    /// </summary>
    public sealed class CompiledQuery : IQueryCompiledSuccess
    {
        readonly Type m_queryType;

        internal CompiledQuery(Type queryType, ICodeBase codeBase, string warnIf, string failIf)
        {
            m_queryType = queryType;
            CodeBaseOnWhichToExecute = codeBase;
            WarnIf = warnIf;
            FailIf = failIf;
        }

        public ICodeBase CodeBaseOnWhichToExecute { get; }
        public string WarnIf { get; }
        public string FailIf { get; }

        /// <summary>
        /// The context is the ambient one while the query runs and its records are read; a query
        /// that throws gives the Exception status.
        /// </summary>
        public IQueryExecutionResult Execute(QueryExecutionContext context)
        {
            var previous = QueryBase.Current;
            QueryBase.Current = context;
            try
            {
                return new QueryExecutionResult(QueryExecutionStatus.Success, ((QueryBase)Activator.CreateInstance(m_queryType)).Run());
            }
            catch (Exception)
            {
                return new QueryExecutionResult(QueryExecutionStatus.Exception, null);
            }
            finally
            {
                QueryBase.Current = previous;
            }
        }
    }

    sealed class QueryExecutionResult : IQueryExecutionResult
    {
        internal QueryExecutionResult(QueryExecutionStatus status, IQueryExecutionSuccessResult successResult)
        {
            Status = status;
            SuccessResult = successResult;
        }

        public QueryExecutionStatus Status { get; }
        public IQueryExecutionSuccessResult SuccessResult { get; }
    }

    /// <summary>
    /// A single scalar, or one record per result item: the columns of an anonymous type are its
    /// property names, a plain item has one column named after its type.
    /// </summary>
    public sealed class QuerySuccessResult : IQueryExecutionSuccessResult
    {
        internal QuerySuccessResult(double? singleScalarValue)
        {
            IsSingleScalarResult = true;
            SingleScalarValue = singleScalarValue;
            ColumnsNames = new string[0];
            Records = new RecordList(new List<RecordBase>());
        }

        internal QuerySuccessResult(Type itemType, IEnumerable<object> items)
        {
            var anonymous = itemType.IsDefined(typeof(CompilerGeneratedAttribute), false) && itemType.Name.Contains("AnonymousType");
            var properties = anonymous ? itemType.GetProperties() : null;
            ColumnsNames = anonymous ? properties.Select(p => p.Name).ToArray() : new[] { itemType.Name };
            Records = new RecordList(items.Select(item => (RecordBase)new Record(anonymous
                ? properties.Select((p, i) => ToCell(p.GetValue(item), i == 0)).ToArray()
                : new[] { ToCell(item, true) })).ToList());
        }

        public IEnumerable<string> ColumnsNames { get; }
        public NDepend.Helpers.IReadOnlyList<RecordBase> Records { get; }
        public bool IsSingleScalarResult { get; }
        public double? SingleScalarValue { get; }

        /// <summary>
        /// Methods and fields are MEMBER in the first cell, so that their rows nest under their
        /// type, and METHOD/FIELD elsewhere, so that the cell shows the name. Sequences are read
        /// into arrays here, while the context is still there.
        /// </summary>
        static RecordCellValue ToCell(object value, bool first)
        {
            switch (value)
            {
                case IIssue _: return new RecordCellValue(RecordCellType.ISSUE, value);
                case IRule _: return new RecordCellValue(RecordCellType.RULE, value);
                case IImportedIssue _: return new RecordCellValue(RecordCellType.IMPORTEDISSUE, value);
                case IType _: return new RecordCellValue(RecordCellType.TYPE, value);
                case IMethod _: return new RecordCellValue(first ? RecordCellType.MEMBER : RecordCellType.METHOD, value);
                case IField _: return new RecordCellValue(first ? RecordCellType.MEMBER : RecordCellType.FIELD, value);
                case INamespace _: return new RecordCellValue(RecordCellType.NAMESPACE, value);
                case ICppProject _: return new RecordCellValue(RecordCellType.ASSEMBLY, value);
                case ICodeElement _: return new RecordCellValue(RecordCellType.ELEMENT, value);
                case Debt _: return new RecordCellValue(RecordCellType.DEBT, value);
                case AnnualInterest _: return new RecordCellValue(RecordCellType.ANNUALINTEREST, value);
                case TimeSpan _: return new RecordCellValue(RecordCellType.AGE, value);
                case IEnumerable<IIssue> issues: return new RecordCellValue(RecordCellType.ISSUES, issues.ToArray());
                case IEnumerable<IType> types: return new RecordCellValue(RecordCellType.TYPES, types.ToArray());
                case IEnumerable<IMethod> methods: return new RecordCellValue(RecordCellType.METHODS, methods.ToArray());
                case IEnumerable<IField> fields: return new RecordCellValue(RecordCellType.FIELDS, fields.ToArray());
                case IEnumerable<IMember> members: return new RecordCellValue(RecordCellType.MEMBERS, members.ToArray());
                case IEnumerable<INamespace> namespaces: return new RecordCellValue(RecordCellType.NAMESPACES, namespaces.ToArray());
                case IEnumerable<ICppProject> projects: return new RecordCellValue(RecordCellType.PROJECTS, projects.ToArray());
                default: return new RecordCellValue(RecordCellType.VALUE, value);
            }
        }
    }

    sealed class Record : RecordBase
    {
        readonly RecordCellValue[] m_cells;

        internal Record(RecordCellValue[] cells)
        {
            m_cells = cells;
        }

        public override int RecordArity => m_cells.Length;
        public override RecordCellValue this[int index] => m_cells[index];
    }

    sealed class RecordList : NDepend.Helpers.IReadOnlyList<RecordBase>
    {
        readonly List<RecordBase> m_records;

        internal RecordList(List<RecordBase> records)
        {
            m_records = records;
        }

        public IEnumerator<RecordBase> GetEnumerator() => m_records.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => m_records.GetEnumerator();
    }
}
