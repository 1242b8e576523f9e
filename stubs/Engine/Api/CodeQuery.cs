// Stands in for the analysis engine: the public code query API.
using System.Collections.Generic;
using NDepend.CodeModel;
using NDepend.Issue;

namespace NDepend.CodeQuery
{
    public interface IQuery
    {
        string QueryString { get; }
    }

    public interface IGroupOfGroups
    {
        IEnumerable<IGroup> ChildGroups { get; }
        IEnumerable<IQuery> AllQueriesRecursive { get; }
    }

    public interface IGroup : IGroupOfGroups
    {
        string Name { get; }
        IEnumerable<IQuery> ChildQueries { get; }
    }

    /// <summary>
    /// The queries of a project, and the just-my-code view that its just-my-code queries define.
    /// </summary>
    public interface ICodeQueriesSet
    {
        IGroupOfGroups RootParent { get; }
        ICodeBaseView ComputeJustMyCode(ICodeBase codeBase);
    }

    /// <summary>
    /// One query text after compiling; QueryCompiledSuccess is null when it did not compile.
    /// </summary>
    public sealed class QueryCompiled
    {
        public QueryCompiled(string originalQueryString, IQueryCompiledSuccess queryCompiledSuccess)
        {
            OriginalQueryString = originalQueryString;
            QueryCompiledSuccess = queryCompiledSuccess;
        }

        public string OriginalQueryString { get; }
        public IQueryCompiledSuccess QueryCompiledSuccess { get; }
    }

    public interface IQueryCompiledSuccess
    {
        ICodeBase CodeBaseOnWhichToExecute { get; }
        IQueryExecutionResult Execute(QueryExecutionContext context);
    }

    public sealed class QueryExecutionContext
    {
        public QueryExecutionContext(ICodeBase codeBase)
        {
            CodeBase = codeBase;
        }

        public ICodeBase CodeBase { get; }
        public ICodeBaseView JustMyCode { get; set; }
        public IIssuesSet IssuesSet { get; set; }
        public IIssuesSetDiff IssuesSetDiff { get; set; }
    }

    public enum QueryExecutionStatus
    {
        Success,
        Exception
    }

    public interface IQueryExecutionResult
    {
        QueryExecutionStatus Status { get; }
        IQueryExecutionSuccessResult SuccessResult { get; }
    }

    /// <summary>
    /// The records of a query, one per result item; a query that yields one number has a single
    /// scalar result instead.
    /// </summary>
    public interface IQueryExecutionSuccessResult
    {
        IEnumerable<string> ColumnsNames { get; }
        NDepend.Helpers.IReadOnlyList<RecordBase> Records { get; }
        bool IsSingleScalarResult { get; }
        double? SingleScalarValue { get; }
    }

    public abstract class RecordBase
    {
        public abstract int RecordArity { get; }
        public abstract RecordCellValue this[int index] { get; }
    }

    public struct RecordCellValue
    {
        public RecordCellValue(RecordCellType recordCellType, object untypedValue)
        {
            m_RecordCellType = recordCellType;
            m_UntypedValue = untypedValue;
        }

        public readonly RecordCellType m_RecordCellType;
        public readonly object m_UntypedValue;
    }

    /// <summary>
    /// What a record cell holds. The mixed-case names are aliases of upper-case ones (Project of
    /// ASSEMBLY); CodeType has a value of its own.
    /// </summary>
    public enum RecordCellType
    {
        METHOD, FIELD, TYPE, NAMESPACE, ASSEMBLY, MEMBER, ELEMENT, ELEMENTPARENT, CODEMEMBERPARENT,
        ISSUE, RULE, IMPORTEDISSUE,
        METHODS, FIELDS, TYPES, NAMESPACES, PROJECTS, MEMBERS, ISSUES,
        DEBT, ANNUALINTEREST, AGE,
        CodeType,
        /// <summary>Any other value: a number, text, flag, severity or rating.</summary>
        VALUE,
        Member = MEMBER, Type = TYPE, Namespace = NAMESPACE, Issue = ISSUE, Rule = RULE, Project = ASSEMBLY
    }
}
