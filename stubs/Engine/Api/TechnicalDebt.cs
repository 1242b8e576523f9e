// Stands in for the analysis engine: the public technical debt API.
using System;
using NDepend.CodeModel;

namespace NDepend.TechnicalDebt
{
    /// <summary>
    /// Info, Minor and Major are other spellings of Low, Medium and High.
    /// </summary>
    public enum Severity
    {
        Low,
        Medium,
        High,
        Critical,
        Blocker,
        Info = Low,
        Minor = Medium,
        Major = High
    }

    public enum DebtRating
    {
        A,
        B,
        C,
        D,
        E
    }

    /// <summary>
    /// The estimated effort to fix issues.
    /// </summary>
    public struct Debt
    {
        public Debt(TimeSpan value)
        {
            Value = value;
        }

        public TimeSpan Value { get; }

        public static explicit operator TimeSpan(Debt debt)
        {
            return debt.Value;
        }

        public static Debt Zero
        {
            get { return new Debt(TimeSpan.Zero); }
        }

        public static bool operator >(Debt left, Debt right)
        {
            return left.Value > right.Value;
        }

        public static bool operator <(Debt left, Debt right)
        {
            return left.Value < right.Value;
        }
    }

    /// <summary>
    /// The estimated cost per year of leaving issues unfixed.
    /// </summary>
    public struct AnnualInterest
    {
        public AnnualInterest(TimeSpan value)
        {
            Value = value;
        }

        public TimeSpan Value { get; }

        public static explicit operator TimeSpan(AnnualInterest annualInterest)
        {
            return annualInterest.Value;
        }

        public static AnnualInterest Zero
        {
            get { return new AnnualInterest(TimeSpan.Zero); }
        }

        public static bool operator >(AnnualInterest left, AnnualInterest right)
        {
            return left.Value > right.Value;
        }

        public static bool operator <(AnnualInterest left, AnnualInterest right)
        {
            return left.Value < right.Value;
        }
    }

    /// <summary>
    /// Turns debt, interest and spans of time into text and man-days.
    /// </summary>
    public interface IDebtFormatter
    {
        string ToString(Debt debt);
        string ToString(AnnualInterest annualInterest);
        string ToString(TimeSpan timeSpan);
        double ToManDay(Debt debt);
        double ToManDay(AnnualInterest annualInterest);
        double ToManDay(TimeSpan timeSpan);
        Debt? EffortToDevelop(ICodeBase codeBase);
        Debt? CostToReachBetterRating(Debt debt, ICodeBase codeBase);
    }
}
