// Stands in for the analysis engine: the public API of rules, issues and quality gates.
using System;
using System.Collections.Generic;
using NDepend.CodeModel;
using NDepend.CodeQuery;
using NDepend.TechnicalDebt;

namespace NDepend.Issue
{
    public interface IRule
    {
        string Name { get; }
        string Category { get; }
        bool IsCritical { get; }
    }

    /// <summary>
    /// What an issue's record stands for; Issue: the record is the rule's result row of the issue.
    /// </summary>
    public enum IssueReferenceRecord
    {
        Issue
    }

    public interface IIssue
    {
        IRule Rule { get; }
        ICodeElement CodeElement { get; }
        ISourceDecl SourceDecl { get; }
        Severity Severity { get; }
        Debt Debt { get; }
        AnnualInterest AnnualInterest { get; }
        TimeSpan BreakingPoint { get; }
        IssueReferenceRecord ReferenceRecord { get; }
        RecordBase Record { get; }
        IEnumerable<string> ColumnsNames { get; }
    }

    public enum QualityGateStatus
    {
        Pass,
        Warn,
        Fail
    }

    public interface IQualityGate
    {
        string Name { get; }
        string QueryString { get; }
        QualityGateStatus Status { get; }
        double Value { get; }
        string ValueString { get; }
        bool MoreIsBad { get; }
        bool Pass { get; }
        bool Warn { get; }
        bool Fail { get; }
    }

    /// <summary>
    /// The issues, rules and quality gates computed on one code base, with their debt totals.
    /// </summary>
    public interface IIssuesSet
    {
        ICodeBase CodeBase { get; }
        IDebtFormatter DebtFormatter { get; }
        IEnumerable<IIssue> AllIssues { get; }
        IEnumerable<IRule> AllRules { get; }
        IEnumerable<IQualityGate> AllQualityGates { get; }
        Debt AllDebt { get; }
        AnnualInterest AllAnnualInterest { get; }
        TimeSpan AllBreakingPoint { get; }
        bool IsViolated(IRule rule);
        IEnumerable<IIssue> AllIssuesIn(ICodeElement codeElement);
        Debt AllDebtIn(ICodeElement codeElement);
        Debt AllDebtIn(string ruleCategory);
        AnnualInterest AllAnnualInterestIn(ICodeElement codeElement);
        AnnualInterest AllAnnualInterestIn(string ruleCategory);
        TimeSpan AllBreakingPointIn(ICodeElement codeElement);
        TimeSpan AllBreakingPointIn(string ruleCategory);
        DebtRating? DebtRating(ICodeElement codeElement);
        /// <summary>The element's debt in percent of the estimated effort to develop it.</summary>
        double? DebtRatio(ICodeElement codeElement);
    }

    /// <summary>
    /// Compares the issues set of a newer code base with that of an older one.
    /// </summary>
    public interface IIssuesSetDiff
    {
        IIssuesSet NewerIssuesSet { get; }
        IIssuesSet OlderIssuesSet { get; }
        IEnumerable<IIssue> AllIssuesAdded { get; }
        IEnumerable<IIssue> AllIssuesFixed { get; }
        IEnumerable<IIssue> IssuesAdded(ICodeElement codeElement);
        IEnumerable<IIssue> IssuesFixed(ICodeElement codeElement);
        bool WasAdded(IIssue issue);
        bool WasFixed(IIssue issue);
        bool IsPresentInBothIssuesSet(IRule rule);
        bool IsPresentInBothIssuesSet(IQualityGate qualityGate);
        bool WasNotViolatedAndIsViolated(IRule rule);
        bool IsNotViolatedAnymore(IRule rule);
        /// <summary>The gate in the older set, or null when it is not there.</summary>
        IQualityGate OlderVersion(IQualityGate qualityGate);
    }
}
