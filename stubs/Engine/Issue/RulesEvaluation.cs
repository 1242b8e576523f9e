// Stands in for the analysis engine: runs the project's code rules and quality gates into an issues
// set. Fixed defaults, for what a rule's query does not select: severity Medium, debt 10 minutes
// and annual interest 2 minutes per issue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using NDepend.Attributes;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeQueryImpl;
using NDepend.Issue;
using NDepend.TechnicalDebt;

namespace NDepend.Core.IssueImpl
{
    public static class RulesEvaluation
    {
        static readonly Severity DEFAULT_SEVERITY = Severity.Medium;
        static readonly TimeSpan DEFAULT_DEBT = TimeSpan.FromMinutes(10);
        static readonly TimeSpan DEFAULT_ANNUAL_INTEREST = TimeSpan.FromMinutes(2);

        /// <summary>
        /// Compiles the active rules' texts once and runs each over the application. A query with a
        /// "// &lt;QualityGate&gt;unit&lt;/QualityGate&gt;" header is a gate over its scalar (or
        /// its count of records), checked against its failif/warnif thresholds ("value &gt; 10");
        /// another query with a warnif condition ("count &gt; 0") is a rule of its group's category,
        /// and when the condition holds each record is an issue on its first cell's element, or on
        /// the element of its imported issue, at that issue's position. Queries without a
        /// "// &lt;Name&gt;" header, that do not compile or that throw are left out, and so are the
        /// issues that a false-positive entry of the code base marks.
        /// </summary>
        public static IssuesSet Evaluate(CodeBase codeBase, IEnumerable<(string Category, IEnumerable<CodeRuleAttribute> Rules)> groups)
        {
            var activeRules = groups.SelectMany(group => group.Rules.Where(rule => rule.Active).Select(rule => (group.Category, Rule: rule))).ToList();
            var compiledQueries = activeRules.Select(rule => rule.Rule.QueryString).CompileMany(codeBase).ToList();
            var issues = new List<IIssue>();
            var rules = new List<IRule>();
            var qualityGates = new List<IQualityGate>();
            for (int i = 0; i < activeRules.Count; i++)
            {
                var query = (CompiledQuery)compiledQueries[i].QueryCompiledSuccess;
                string queryString = activeRules[i].Rule.QueryString;
                if (query == null || !queryString.TryGetQueryName(out string name))
                    continue;
                var result = query.Execute(new QueryExecutionContext(codeBase) { JustMyCode = codeBase.Application });
                if (result.Status != QueryExecutionStatus.Success)
                    continue;
                var records = result.SuccessResult.Records.ToList();
                double value = result.SuccessResult.IsSingleScalarResult ? result.SuccessResult.SingleScalarValue ?? 0 : records.Count;
                var gateHeader = Regex.Match(queryString, "<QualityGate>(.*?)</QualityGate>");
                if (gateHeader.Success)
                {
                    qualityGates.Add(new QualityGate(name, queryString, value, gateHeader.Groups[1].Value.Trim(), query.WarnIf, query.FailIf));
                }
                else if (query.WarnIf != null)
                {
                    var rule = new Rule(name, activeRules[i].Category, activeRules[i].Rule.IsCriticalRule);
                    rules.Add(rule);
                    if (Holds(query.WarnIf, value))
                        foreach (var record in records)
                            if (record[0].m_UntypedValue is ICodeElement codeElement)
                                issues.Add(new Issue(rule, codeElement, (codeElement as ICodeContainer)?.SourceDecls.FirstOrDefault(), record, result.SuccessResult.ColumnsNames));
                            else if (record[0].m_UntypedValue is ImportedIssue imported)
                                issues.Add(new Issue(rule, imported.CodeElement, imported.SourceDecl, record, result.SuccessResult.ColumnsNames));
                }
            }
            issues.RemoveAll(issue => codeBase.FalsePositives.Any(falsePositive => falsePositive.Drops(issue)));
            return new IssuesSet(codeBase, issues, rules, qualityGates);
        }

        /// <summary>
        /// "count &gt; 0", "value &gt;= 10": the word stands for the value; what follows the number
        /// is left. A condition that does not read so never holds.
        /// </summary>
        static Match Condition(string condition)
        {
            return Regex.Match(condition ?? "", @"^\w+\s*(>=|<=|==|!=|>|<)\s*(-?[0-9.]+)");
        }

        static bool Holds(string condition, double value)
        {
            var match = Condition(condition);
            if (!match.Success)
                return false;
            double threshold = double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            switch (match.Groups[1].Value)
            {
                case ">": return value > threshold;
                case ">=": return value >= threshold;
                case "<": return value < threshold;
                case "<=": return value <= threshold;
                case "==": return value == threshold;
                default: return value != threshold;
            }
        }

        sealed class Rule : IRule
        {
            internal Rule(string name, string category, bool isCritical)
            {
                Name = name;
                Category = category;
                IsCritical = isCritical;
            }

            public string Name { get; }
            public string Category { get; }
            public bool IsCritical { get; }
        }

        /// <summary>
        /// Severity, Debt and AnnualInterest come from the record's columns of those names when it
        /// has them.
        /// </summary>
        sealed class Issue : IIssue
        {
            internal Issue(IRule rule, ICodeElement codeElement, ISourceDecl sourceDecl, RecordBase record, IEnumerable<string> columnsNames)
            {
                Rule = rule;
                CodeElement = codeElement;
                SourceDecl = sourceDecl;
                Record = record;
                ColumnsNames = columnsNames;
                var columns = columnsNames.ToList();
                object Cell(string column) { int index = columns.IndexOf(column); return index < 0 ? null : record[index].m_UntypedValue; }
                Severity = Cell("Severity") is Severity severity ? severity : DEFAULT_SEVERITY;
                Debt = new Debt(Span(Cell("Debt")) ?? DEFAULT_DEBT);
                AnnualInterest = new AnnualInterest(Span(Cell("AnnualInterest")) ?? DEFAULT_ANNUAL_INTEREST);
            }

            static TimeSpan? Span(object value)
            {
                switch (value)
                {
                    case Debt debt: return debt.Value;
                    case AnnualInterest annualInterest: return annualInterest.Value;
                    case TimeSpan timeSpan: return timeSpan;
                    default: return null;
                }
            }

            public IRule Rule { get; }
            public ICodeElement CodeElement { get; }
            public ISourceDecl SourceDecl { get; }
            public Severity Severity { get; }
            public Debt Debt { get; }
            public AnnualInterest AnnualInterest { get; }
            public TimeSpan BreakingPoint { get { return IssuesSet.BreakingPointOf(new IIssue[] { this }); } }
            public IssueReferenceRecord ReferenceRecord { get { return IssueReferenceRecord.Issue; } }
            public RecordBase Record { get; }
            public IEnumerable<string> ColumnsNames { get; }
        }

        /// <summary>
        /// Fails when its failif condition holds, else warns when its warnif condition holds; more
        /// is bad when its threshold is an upper bound.
        /// </summary>
        sealed class QualityGate : IQualityGate
        {
            internal QualityGate(string name, string queryString, double value, string unit, string warnIf, string failIf)
            {
                Name = name;
                QueryString = queryString;
                Value = value;
                ValueString = (value.ToString("0.##", CultureInfo.InvariantCulture) + " " + unit).Trim();
                MoreIsBad = Condition(failIf ?? warnIf).Groups[1].Value.StartsWith(">");
                Status = Holds(failIf, value) ? QualityGateStatus.Fail : Holds(warnIf, value) ? QualityGateStatus.Warn : QualityGateStatus.Pass;
            }

            public string Name { get; }
            public string QueryString { get; }
            public QualityGateStatus Status { get; }
            public double Value { get; }
            public string ValueString { get; }
            public bool MoreIsBad { get; }
            public bool Pass { get { return Status == QualityGateStatus.Pass; } }
            public bool Warn { get { return Status == QualityGateStatus.Warn; } }
            public bool Fail { get { return Status == QualityGateStatus.Fail; } }
        }
    }
}
