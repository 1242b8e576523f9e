/*
 * Builds nested metric snapshots of a code base for reporting, each pairing a current code
 * element's figures with those of a matching baseline element. GetCodeMetricsSummary and
 * GetProjectMetrics are the entry points. The project, namespace and type builders walk direct
 * children recursively and find each baseline counterpart by full name, taking the first match
 * among the baseline parent's children. Every node's figures come from GetElementInfo, which
 * gathers lines of code, issue counts and debt, comment ratio, cyclomatic complexity and coverage.
 * Baseline fields are filled only when a baseline element (and, for issue deltas, an issues diff)
 * is given; otherwise they keep their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxlaVel.Helpers;
using NDepend.CodeModel;
using NDepend.Issue;
using NDepend.TechnicalDebt;
using Newtonsoft.Json;

namespace NDepend.DataProviders.Providers.Metrics.Model
{
    /// <summary>
    /// Has no instance members; all state lives in the result objects each static call creates and
    /// returns.
    /// </summary>
    public class CodeMetricsProvider
    {

        internal const string CODE_RULES_TITLE = "Code Rules";


        static string FailureReason_SomeComponentsWrittenInANonSupportedLanguage {
            get { return "No Comments Found"; }
        }


        static string FailureReason_OneOrSeveralComponentSrcFileInfoNA {
            get { return "N/A because one or several project(s) don't have source file info"; }
        }


        /// <summary>
        /// The summary holds project names and code-base-wide figures only; it does not descend
        /// into projects, so per-project detail needs a GetProjectMetrics call for each project.
        /// </summary>
        internal static CodeSummary GetCodeMetricsSummary(ICodeBase codeBase, ICodeBase oldCodebase, IIssuesSet issueSet, IIssuesSetDiff issueSetDiff) {
            var result = new CodeSummary();

            // Listing projects
            foreach (var project in codeBase.Projects) {
                result.Projects.Add(project.Name);
            }

            // Synthesis
            result.Metrics = GetElementInfo(codeBase, oldCodebase, issueSet, issueSetDiff);
            return result;
        }


        /// <summary>
        /// Project children are handled only when they are namespaces or types; other kinds are
        /// skipped. A namespace whose full name is empty does not become a node: its types are
        /// lifted straight into this project's ChildsMetrics and Types, one level up from where
        /// they sit in the model.
        /// </summary>
        internal static CodeMetrics GetProjectMetrics(ICppProject project, ICppProject oldproject, IIssuesSet issueSet, IIssuesSetDiff issueSetDiff) {
            var result = new CodeMetrics();

            // The project's own figures are set first, then one entry is added per direct child.
            result.Metrics = GetElementInfo(project, oldproject, issueSet, issueSetDiff);


            foreach (var directChildElement in project.DirectChildren) {
                if (directChildElement is INamespace) {
                    INamespace oldChildNamespace = null;
                    // Without a baseline project no namespace is matched.
                    var ChildsNamespaces = oldproject?.ChildNamespaces.WithFullName(directChildElement.FullName) ?? Enumerable.Empty<INamespace>();
                    // The first baseline namespace with the same full name is the counterpart;
                    // when none matches, oldChildNamespace stays null and the child is reported
                    // without baseline values.
                    if (ChildsNamespaces.Count() > 0) {
                        oldChildNamespace = ChildsNamespaces.First();
                    }
                    // Named namespaces become child nodes through GetNamespaceMetrics, which
                    // recurses through any nested namespaces.
                    if (directChildElement.FullName != "") {
                        var currentDetail = GetNamespaceMetrics(directChildElement as INamespace, oldChildNamespace, issueSet, issueSetDiff);
                        result.ChildsMetrics[directChildElement.FullName] = currentDetail;
                        result.Namespaces.Add(directChildElement.FullName);
                    }
                    else {
                        var namespaceElement = directChildElement as INamespace;
                        foreach (var directChildOfChildElement in namespaceElement.DirectChildren) {
                            // Children of the unnamed namespace that are not types are ignored
                            // here.
                            if (directChildOfChildElement is IType) {
                                IType oldChildType = null;
                                if (oldChildNamespace != null) {
                                    var ChildsTypes = oldChildNamespace.ChildTypes.WithFullName(directChildOfChildElement.FullName);
                                    if (ChildsTypes.Count() > 0) {
                                        oldChildType = ChildsTypes.First();
                                    }
                                }
                                var currentDetail = GetTypeMetrics(directChildOfChildElement as IType, oldChildType, issueSet, issueSetDiff);
                                result.ChildsMetrics[directChildOfChildElement.FullName] = currentDetail;
                                result.Types.Add(directChildOfChildElement.FullName);
                            }
                        }
                    }

                }
                else if (directChildElement is IType) {
                    IType oldChildType = null;
                    var ChildsTypes = oldproject?.ChildTypes.WithFullName(directChildElement.FullName) ?? Enumerable.Empty<IType>();
                    if (ChildsTypes.Count() > 0) {
                        oldChildType = ChildsTypes.First();
                    }
                    var currentDetail = GetTypeMetrics(directChildElement as IType, oldChildType, issueSet, issueSetDiff);
                    result.ChildsMetrics[directChildElement.FullName] = currentDetail;
                    result.Types.Add(directChildElement.FullName);
                }
            }

            return result;
        }



        /// <summary>
        /// Gets the namespace metrics.
        /// </summary>
        /// <param name="namespace">The namespace.</param>
        /// <returns></returns>
        internal static CodeMetrics GetNamespaceMetrics(INamespace @namespace, INamespace oldnamespace, IIssuesSet issueSet, IIssuesSetDiff issueSetDiff) {
            // Child namespaces call back into this method and child types go to GetTypeMetrics, so
            // the result tree mirrors the namespace nesting. Each child is stored under its full
            // name in ChildsMetrics and also listed in Namespaces or Types, which keeps the two
            // collections in step.
            var result = new CodeMetrics();

            // Add current namespace info
            result.Metrics = GetElementInfo(@namespace, oldnamespace, issueSet, issueSetDiff);

            foreach (var directChildElement in @namespace.DirectChildren) {
                if (directChildElement is INamespace) {
                    INamespace oldChildNamespace = null;
                    // Lookups happen only inside a matched baseline parent. Once the baseline is
                    // missing at some level, every descendant is built with a null baseline as
                    // well.
                    if (oldnamespace != null) {
                        var ChildsNamespaces = oldnamespace.ChildNamespaces.WithFullName(directChildElement.FullName);
                        if (ChildsNamespaces.Count() > 0) {
                            oldChildNamespace = ChildsNamespaces.First();
                        }
                    }
                    var currentDetail = GetNamespaceMetrics(directChildElement as INamespace, oldChildNamespace, issueSet, issueSetDiff);
                    result.ChildsMetrics[directChildElement.FullName] = currentDetail;
                    result.Namespaces.Add(directChildElement.FullName);

                }
                else if (directChildElement is IType) {
                    IType oldChildType = null;
                    if (oldnamespace != null) {
                        var ChildsTypes = oldnamespace.ChildTypes.WithFullName(directChildElement.FullName);
                        if (ChildsTypes.Count() > 0) {
                            oldChildType = ChildsTypes.First();
                        }
                    }
                    var currentDetail = GetTypeMetrics(directChildElement as IType, oldChildType, issueSet, issueSetDiff);
                    result.ChildsMetrics[directChildElement.FullName] = currentDetail;
                    result.Types.Add(directChildElement.FullName);

                }
            }

            return result;
        }

        /// <summary>
        /// Gets the type metrics.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        internal static CodeMetrics GetTypeMetrics(IType type, IType oldtype, IIssuesSet issueSet, IIssuesSetDiff issueSetDiff) {
            // Types are the leaves of the namespace walk. Only their direct method children get
            // nodes, each holding Metrics and no children of its own; fields, nested types and
            // other members are skipped.
            var result = new CodeMetrics();
            result.Metrics = GetElementInfo(type, oldtype, issueSet, issueSetDiff);

            foreach (var directChildElement in type.DirectChildren) {
                if (directChildElement is IMethod) {
                    // Add current method info
                    ICodeElement oldChildMethod = null;
                    if (oldtype != null) {
                        // A method whose full name does not appear among the baseline type's
                        // methods gets no old values.
                        var ChildsMethods = oldtype.ChildMethods.WithFullName(directChildElement.FullName);
                        if (ChildsMethods.Count() > 0) {
                            oldChildMethod = ChildsMethods.First();
                        }
                    }
                    var currentDetail = new CodeMetrics();
                    currentDetail.Metrics = GetElementInfo(directChildElement, oldChildMethod, issueSet, issueSetDiff);
                    result.ChildsMetrics[directChildElement.FullName] = currentDetail;
                    result.Methods.Add(directChildElement.FullName);
                }

            }

            return result;
        }

        #region Help Methods
        /// <summary>
        /// Gets the element info.
        /// </summary>
        /// <param name="codeElement">The code element.</param>
        /// <returns></returns>
        internal static ElementInfo GetElementInfo(ICodeElement codeElement, ICodeElement oldCodeElement, IIssuesSet issueSet, IIssuesSetDiff issueSetDiff) {
            // codeElement must implement ICodeContainer, because the lines-of-code, comment and
            // coverage builders read the as-cast result without a null check. A baseline element
            // that is not a container just becomes null there and is treated as absent.
            var result = new ElementInfo();
            result.CodeLinesSummary = BuildLocSummary(codeElement as ICodeContainer, oldCodeElement as ICodeContainer);
            result.RulesSummary = PopulateSummaryIssues(issueSet, issueSetDiff, codeElement, oldCodeElement);
            result.CommentsSummary = BuildCommentSummary(codeElement as ICodeContainer, oldCodeElement as ICodeContainer);
            result.CyclomaticComplexitySummary = BuildComplexitySummary(codeElement, oldCodeElement);
            result.CoverageSummary = BuildCoverageSummary(codeElement as ICodeContainer, oldCodeElement as ICodeContainer);
            return result;
        }
        /// <summary>
        /// The value is converted to UTC before formatting, so the round-trip "o" pattern yields an
        /// ISO 8601 string with a Z suffix whatever the local time zone is.
        /// </summary>
        private static string GetFormattedDiffDate(DateTime baselineDate) {
            return baselineDate.ToUniversalTime().ToString("o");
        }


        private static CodeLinesSummary BuildLocSummary(ICodeContainer codeElement, ICodeContainer oldCodeElement) {
            // Both kind labels are the same, so current and baseline values describe one measure.
            // Value keeps its default when the current line count is unknown.
            var locSummary = new CodeLinesSummary();
            locSummary.OldKind = "LOC";
            locSummary.Kind = "LOC";
            if (codeElement.NbLinesOfCode.HasValue) {
                locSummary.Value = codeElement.NbLinesOfCode.Value;
            }
            if (oldCodeElement != null) {
                if (oldCodeElement.NbLinesOfCode.HasValue) {
                    locSummary.OldValue = oldCodeElement.NbLinesOfCode.Value;
                }
            }
            // StartLine comes from the first source declaration only, and only when source file
            // declarations are available for the element.
            if (codeElement.SourceFileDeclAvailable && codeElement.SourceDecls != null) {
                if (codeElement.SourceDecls.Count() > 0) {
                    locSummary.StartLine = codeElement.SourceDecls.First().Line;
                }
            }
            return locSummary;
        }

        /// <summary>
        /// Counts application code only, leaving out compiler-generated types, methods and fields.
        /// Enum values and any field declared in an enumeration type are also left out. Namespaces
        /// and third-party elements are counted without filtering. Baseline counts are computed the
        /// same way, and only when a baseline code base is given.
        /// </summary>
        private static TypesSummay BuildNbClassesSummary(ICodeBase codeBase, ICodeBase oldCodeBase) {
            TypesSummay res = new TypesSummay();
            res.NbTypes = (from t in codeBase.Application.Types where !t.IsGeneratedByCompiler select t).Count();
            res.NbNamespaces = codeBase.Application.Namespaces.Count();
            res.NbMethods = (from m in codeBase.Application.Methods where !m.IsGeneratedByCompiler select m).Count();
            res.NbFields = (from f in codeBase.Application.Fields
                            where !f.IsEnumValue && !f.IsGeneratedByCompiler &&
                                  !f.ParentType.IsEnumeration
                            select f).Count();
            res.NbThirdPartyElements = codeBase.ThirdParty.CodeElements.Count();
            if (oldCodeBase != null) {
                res.OldNbTypes = (from t in oldCodeBase.Application.Types where !t.IsGeneratedByCompiler select t).Count();
                res.OldNbNamespaces = oldCodeBase.Application.Namespaces.Count();
                res.OldNbMethods = (from m in oldCodeBase.Application.Methods where !m.IsGeneratedByCompiler select m).Count();
                res.OldNbFields = (from f in oldCodeBase.Application.Fields
                                   where !f.IsEnumValue && !f.IsGeneratedByCompiler &&
                                         !f.ParentType.IsEnumeration
                                   select f).Count();
                res.OldNbThirdPartyElements = oldCodeBase.ThirdParty.CodeElements.Count();
            }
            return res;
        }

        private static IssuesSummary PopulateSummaryIssues(IIssuesSet issuesSet, IIssuesSetDiff issueSetDiff, ICodeElement codeElement, ICodeElement oldCodeElement) {

            // Each severity count re-runs the same query for the element, so the counts are
            // filtered views of one issue list. AllIssues equals the sum of the five severity
            // counts only when every issue has one of these five severities.
            var debtSummary = new IssuesSummary();
            debtSummary.AllIssues = issuesSet.AllIssuesIn(codeElement).Count();
            debtSummary.NbBlocker = issuesSet.AllIssuesIn(codeElement).Count(r => r.Severity == Severity.Blocker);
            debtSummary.NbCritical = issuesSet.AllIssuesIn(codeElement).Count(r => r.Severity == Severity.Critical);
            debtSummary.NbInfo = issuesSet.AllIssuesIn(codeElement).Count(r => r.Severity == Severity.Info);
            debtSummary.NBMajor = issuesSet.AllIssuesIn(codeElement).Count(r => r.Severity == Severity.Major);
            debtSummary.NbMinor = issuesSet.AllIssuesIn(codeElement).Count(r => r.Severity == Severity.Minor);
            // Without an issues diff, all added and fixed counts keep their default values.
            if (issueSetDiff != null) {
                debtSummary.AllIssuesadded = issueSetDiff.IssuesAdded(codeElement).Count();
                debtSummary.NbBlockerAdded = issueSetDiff.IssuesAdded(codeElement).Count(r => r.Severity == Severity.Blocker);
                debtSummary.NbCriticalAdded = issueSetDiff.IssuesAdded(codeElement).Count(r => r.Severity == Severity.Critical);
                debtSummary.NbInfoAdded = issueSetDiff.IssuesAdded(codeElement).Count(r => r.Severity == Severity.Info);
                debtSummary.NbMajorAdded = issueSetDiff.IssuesAdded(codeElement).Count(r => r.Severity == Severity.Major);
                debtSummary.NbMinorAdded = issueSetDiff.IssuesAdded(codeElement).Count(r => r.Severity == Severity.Minor);
                debtSummary.AllIssuesfixed = issueSetDiff.IssuesFixed(codeElement).Count();
                debtSummary.NbBlockerFixed = issueSetDiff.IssuesFixed(codeElement).Count(r => r.Severity == Severity.Blocker);
                debtSummary.NbCriticalFixed = issueSetDiff.IssuesFixed(codeElement).Count(r => r.Severity == Severity.Critical);
                debtSummary.NbInfoFixed = issueSetDiff.IssuesFixed(codeElement).Count(r => r.Severity == Severity.Info);
                debtSummary.NbMajorFixed = issueSetDiff.IssuesFixed(codeElement).Count(r => r.Severity == Severity.Major);
                debtSummary.NbMinorFixed = issueSetDiff.IssuesFixed(codeElement).Count(r => r.Severity == Severity.Minor);
            }
            // Debt figures are written into the same summary after the issue counts.
            PopulateDebtData(codeElement, oldCodeElement, issuesSet, issueSetDiff, ref debtSummary);
            return debtSummary;
        }

        private static void PopulateDebtData(ICodeElement codeElement, ICodeElement oldCodeElement, IIssuesSet issuesSet, IIssuesSetDiff issueSetDiff, ref IssuesSummary issuesSummary) {
            issuesSummary.AnnualInterest = issuesSet.DebtFormatter.ToManDay(issuesSet.AllAnnualInterestIn(codeElement));
            if (issueSetDiff != null && oldCodeElement != null) {
                // The baseline interest, debt and breaking point come from the older issues set,
                // queried with the baseline element when there is one. The current formatter
                // converts them so both sides share units.
                issuesSummary.OldAnnualInterest = issuesSet.DebtFormatter.ToManDay(issueSetDiff.OlderIssuesSet.AllAnnualInterestIn(oldCodeElement));
            }
            // Only the current element gets formatted strings; baseline values are stored as
            // man-day numbers alone.
            issuesSummary.FormattedAnnualInterest = issuesSet.DebtFormatter.ToString((TimeSpan)issuesSet.AllAnnualInterestIn(codeElement));
            issuesSummary.Debt = issuesSet.DebtFormatter.ToManDay(issuesSet.AllDebtIn(codeElement));
            if (issueSetDiff != null && oldCodeElement != null) {
                issuesSummary.OldDebt = issuesSet.DebtFormatter.ToManDay(issueSetDiff.OlderIssuesSet.AllDebtIn(oldCodeElement));
                issuesSummary.OldBreakingPoint = issuesSet.DebtFormatter.ToManDay(issueSetDiff.OlderIssuesSet.AllBreakingPointIn(oldCodeElement));
            }
            // The breaking point is read once and used twice, as man-days and as a short rough
            // description from DateHelper.
            var breakingPoint = issuesSet.AllBreakingPointIn(codeElement);
            issuesSummary.BreakingPoint = issuesSet.DebtFormatter.ToManDay(breakingPoint);
            issuesSummary.FormattedBreakingPoint = DateHelper.GetRoughTimeSpanDescriptionShortUnit(breakingPoint);
            issuesSummary.FormattedDebt = issuesSet.DebtFormatter.ToString((TimeSpan)issuesSet.AllDebtIn(codeElement));
            // "A" is the fallback rank when DebtRating returns null for this element; otherwise
            // the rating's text replaces it.
            issuesSummary.DebtRank = "A";
            var rating = issuesSet.DebtRating(codeElement);
            if (rating != null) {
                issuesSummary.DebtRank = rating.ToString();
            }
        }

        private static CommentsSummary BuildCommentSummary(ICodeContainer codeBase, ICodeContainer oldCodeBase) {
            var commentsSummary = new CommentsSummary();
            // Both the comment and the code line counts must be known; if either is missing,
            // neither the percentage nor the comment count is set.
            if (codeBase.NbLinesOfComment.HasValue) {
                if (codeBase.NbLinesOfCode.HasValue) {
                    // The lambdas ignore their argument and read codeBase directly. The first
                    // supplies lines of code as valueA and the second supplies comment lines as
                    // valueB, so the result is comments over code plus comments.
                    var percentComments = ComputePercentageValue(codeBase, (codeBaseTmp) => codeBase.NbLinesOfCode.Value, (codeBaseTmp) => codeBase.NbLinesOfComment.Value);
                    if (percentComments.HasValue) {
                        if (percentComments != null) {
                            commentsSummary.PercentComments = percentComments.Value;
                        }
                    }
                    var nbComments = (float?)codeBase.NbLinesOfComment.Value;
                    if (nbComments.HasValue) {
                        if (nbComments != null) {
                            commentsSummary.NbComments = nbComments.Value;
                        }
                    }
                }
            }
            // Baseline comment figures follow the same rules, using only the baseline container.
            if (oldCodeBase != null) {
                if (oldCodeBase.NbLinesOfComment.HasValue) {
                    if (oldCodeBase.NbLinesOfCode.HasValue) {
                        var percentComments = ComputePercentageValue(oldCodeBase, (codeBaseTmp) => oldCodeBase.NbLinesOfCode.Value, (codeBaseTmp) => oldCodeBase.NbLinesOfComment.Value);
                        if (percentComments.HasValue) {
                            if (percentComments != null) {
                                commentsSummary.OldPercentComments = percentComments.Value;
                            }
                        }
                        var nbComments = (float?)oldCodeBase.NbLinesOfComment.Value;
                        if (nbComments.HasValue) {
                            if (nbComments != null) {
                                commentsSummary.OldNbComments = nbComments.Value;
                            }
                        }
                    }
                }
            }
            return commentsSummary;
        }

        private static CyclomaticComplexitySummary BuildComplexitySummary(ICodeElement codeElement, ICodeElement oldCodeElement) {
            // Elements that are neither methods nor types, such as namespaces and projects, return
            // this summary with CC and OldCC left at their defaults.
            var cyclomaticComplexitySummary = new CyclomaticComplexitySummary();
            // Complexity is filled for methods and types; OldCC only when the baseline element of
            // the same kind has a complexity.
            if (codeElement is IMethod) {
                if (((IMethod)codeElement).CyclomaticComplexity != null) {
                    if (((IMethod)codeElement).CyclomaticComplexity.HasValue) {
                        cyclomaticComplexitySummary.CC = ((IMethod)codeElement).CyclomaticComplexity.Value;
                        // The baseline is tested through an as-cast, so a missing baseline or one
                        // of another kind leaves OldCC unset.
                        if ((oldCodeElement as IMethod)?.CyclomaticComplexity != null) {
                            cyclomaticComplexitySummary.OldCC = ((IMethod)oldCodeElement).CyclomaticComplexity.Value;
                        }
                    }
                }
            }
            if (codeElement is IType) {
                if (((IType)codeElement).CyclomaticComplexity != null) {
                    if (((IType)codeElement).CyclomaticComplexity.HasValue) {
                        cyclomaticComplexitySummary.CC = ((IType)codeElement).CyclomaticComplexity.Value;
                        if ((oldCodeElement as IType)?.CyclomaticComplexity != null) {
                            cyclomaticComplexitySummary.OldCC = ((IType)oldCodeElement).CyclomaticComplexity.Value;
                        }
                    }
                }
            }
            return cyclomaticComplexitySummary;
        }
        /// <summary>
        /// Computes the percentage value.
        /// </summary>
        /// <param name="codeBase">The code base.</param>
        /// <param name="funcA">The func A.</param>
        /// <param name="funcB">The func B.</param>
        /// <returns></returns>
        private static float? ComputePercentageValue(ICodeContainer codeBase, Func<ICodeContainer, float?> funcA, Func<ICodeContainer, float?> funcB) {
            // Reads both values from the one container and hands them to the arithmetic overload
            // below.
            float? valueA = funcA(codeBase);
            float? valueB = funcB(codeBase);
            return ComputePercentageValue(valueA, valueB);
        }


        /// <summary>
        /// Computes the percentage value.
        /// </summary>
        /// <param name="valueA">The value A.</param>
        /// <param name="valueB">The value B.</param>
        /// <returns></returns>
        static float? ComputePercentageValue(float? valueA, float? valueB) {
            // Returns valueB as a percentage of valueA plus valueB. For example, 80 code lines and
            // 20 comment lines give 20 / 100 * 100 = 20. Null inputs or a zero total return null
            // instead of dividing by zero.
            if (valueA == null || valueB == null) {
                return null;
            }
            // Can't be null
            float totalValue = valueA.Value + valueB.Value;
            if (totalValue == 0) {
                return null;
            }
            return valueB / totalValue * 100;
        }

        #region COVERAGE
        static CoverageSummary BuildCoverageSummary(ICodeContainer codeBase, ICodeContainer oldCodeBase) {
            // When coverage is unavailable, the error is recorded but population still runs; each
            // value there is guarded by CoverageDataAvailable, so percentages and line counts stay
            // unset. When coverage exists but the line count is unknown, the method returns early
            // and no baseline coverage is filled either.
            var coverageSummary = new CoverageSummary();
            var coverageAvailable = codeBase.CoverageDataAvailable;
            if (!coverageAvailable) {
                coverageSummary.Error = "No Coverage Data Available";
            }
            else if (codeBase.NbLinesOfCode == null) {
                coverageSummary.Error = "Some PDB Files are missing";
                return coverageSummary;
            }
            PopulateCurrentCoverageData(codeBase, ref coverageSummary);
            if (oldCodeBase != null) {
                PopulateOldCoverageData(oldCodeBase, ref coverageSummary);
            }
            return coverageSummary;
        }

        static void PopulateCurrentCoverageData(ICodeContainer codeBase,
                                               ref CoverageSummary coverageSummary) {
            // The 0 to 100 check drops impossible values. With zero lines of code the division
            // yields NaN (0/0) or positive infinity, both fail the test, and PercentCoverage keeps
            // its default.
            var percentageData = GetPercentageCoverage(codeBase);
            if (percentageData != null) {
                if (percentageData >= 0 && percentageData <= 100) {
                    coverageSummary.PercentCoverage = percentageData.Value;
                }
            }
            
            // The immediately invoked lambda yields null when coverage is unavailable. Otherwise
            // it reads NbLinesOfCodeCovered.Value, which requires the count to be present whenever
            // coverage data is.
            var nbLinesOfCodeCovered = ((Func<float?>)(() => codeBase.CoverageDataAvailable ? (float)codeBase.NbLinesOfCodeCovered.Value : default(float?)))();
            if (nbLinesOfCodeCovered.HasValue) {
                if (nbLinesOfCodeCovered != null) {
                    coverageSummary.NbLinesOfCodeCovered = nbLinesOfCodeCovered.Value;
                }
            }
            
            var nbLinesOfCodeNotCovered = ((Func<float?>)(() => codeBase.CoverageDataAvailable ? (float)codeBase.NbLinesOfCodeNotCovered.Value : default(float?)))();
            if (nbLinesOfCodeNotCovered.HasValue) {
                if (nbLinesOfCodeNotCovered != null) {
                    coverageSummary.NbLinesOfCodeNotCovered = nbLinesOfCodeNotCovered.Value;
                }
            }
            // Computes the lines counted neither as covered nor as not covered. For example, 120
            // lines of code with 30 covered and 80 not covered leave 10.
            if (codeBase.NbLinesOfCode != null) {
                if (codeBase.NbLinesOfCodeCovered != null) {
                    if (codeBase.NbLinesOfCodeNotCovered != null) {
                        var nbLinesOfCodeUnCovered = ((Func<double?>)(() => codeBase.CoverageDataAvailable ? (double)(codeBase.NbLinesOfCode.Value - codeBase.NbLinesOfCodeCovered.Value - codeBase.NbLinesOfCodeNotCovered.Value) : default(double?)))();
                        if (nbLinesOfCodeUnCovered.HasValue) {
                            if (nbLinesOfCodeUnCovered != null) {
                                coverageSummary.NbLinesOfCodeUnCovered = nbLinesOfCodeUnCovered.Value;
                            }
                        }
                    }
                }
            }
        }

        static void PopulateOldCoverageData(ICodeContainer oldCodeBase, ref CoverageSummary coverageSummary) {
            // Mirrors the current-coverage steps for the baseline container, writing the Old
            // fields and applying the same 0 to 100 filter.
            var percentageData = GetPercentageCoverage(oldCodeBase);
            if (percentageData != null) {
                if (percentageData >= 0 && percentageData <= 100) {
                    coverageSummary.OldPercentCoverage = percentageData.Value;
                }
            }
            // The conditional is written inline here rather than wrapped in a lambda; it gives the
            // same null-when-unavailable value.
            float? nbLinesOfCodeCovered = oldCodeBase.CoverageDataAvailable ? (float)oldCodeBase.NbLinesOfCodeCovered.Value : default(float?);
            if (nbLinesOfCodeCovered != null) {
                coverageSummary.OldNbLinesOfCodeCovered = nbLinesOfCodeCovered.Value;
            }
            float? nbLinesOfCodeNotCovered = ((Func<float?>)(() => oldCodeBase.CoverageDataAvailable ? (float)oldCodeBase.NbLinesOfCodeNotCovered.Value : default(float?)))();
            if (nbLinesOfCodeNotCovered.HasValue) {
                if (nbLinesOfCodeNotCovered != null) {
                    coverageSummary.OldNbLinesOfCodeNotCovered = nbLinesOfCodeNotCovered.Value;
                }
            }
            // Same subtraction as for the current element, for example 200 - 150 - 40 = 10
            // unlisted baseline lines.
            if (oldCodeBase.NbLinesOfCode != null) {
                if (oldCodeBase.NbLinesOfCodeCovered != null) {
                    if (oldCodeBase.NbLinesOfCodeNotCovered != null) {
                        var nbLinesOfCodeUnCovered = ((Func<double?>)(() => oldCodeBase.CoverageDataAvailable ? (double)(oldCodeBase.NbLinesOfCode.Value - oldCodeBase.NbLinesOfCodeCovered.Value - oldCodeBase.NbLinesOfCodeNotCovered.Value) : default(double?)))();
                        if (nbLinesOfCodeUnCovered != null) {
                            coverageSummary.OldNbLinesOfCodeUnCovered = nbLinesOfCodeUnCovered.Value;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Gets the percentage coverage.
        /// </summary>
        /// <param name="codeElement">The code element.</param>
        /// <returns></returns>
        static float? GetPercentageCoverage(ICodeContainer codeElement) {
            // Coverage is covered lines over lines of code, so 30 of 120 gives 25. The
            // non-short-circuit & evaluates both null checks. Null is returned when either count
            // is missing or coverage data is absent.
            float? linesCovered = codeElement.CoverageDataAvailable ? (float?)codeElement.NbLinesOfCodeCovered : null;
            float? nbLinesOfCode = (float?)codeElement.NbLinesOfCode;
            if (!(linesCovered != null & nbLinesOfCode != null)) {
                return null;
            }
            return linesCovered.GetValueOrDefault() / nbLinesOfCode.GetValueOrDefault() * 100;
        }
        #endregion
        


        /// <summary>
        /// Determines whether cyclomatic complexity is available.
        /// </summary>
        /// <param name="codeBase">The code base.</param>
        /// <returns></returns>
        static bool CCAvailable(ICodeBase codeBase) {
            // True when at least one application method has complexity above 1; if every method
            // has complexity 1 or unknown, the result is false.
            return codeBase.Application.Methods.FirstOrDefault(m => m.CyclomaticComplexity > 1) != null;
        }

        /// <summary>
        /// Gets the maximum cc.
        /// </summary>
        /// <param name="codeBase">The code base.</param>
        /// <returns></returns>
        static float GetMaxCC(ICodeBase codeBase) {
            // Max over nullable values skips nulls and returns null for an empty or all-null
            // sequence; that case is mapped to 0.
            var cc = codeBase.Methods.Max(m => m.CyclomaticComplexity);
            if (cc == null) {
                return 0;
            } else {
                return cc.Value;
            }
        }

        /// <summary>
        /// Gets the average cc.
        /// </summary>
        /// <param name="codeBase">The code base.</param>
        /// <returns></returns>
        static float GetAvgCC(ICodeBase codeBase) {
            // Only methods with a positive complexity are averaged, since a null complexity fails
            // the comparison. For example, complexities 2, 4 and unknown give 3. With no such
            // methods the nullable Average returns null, mapped to 0.
            var avg = codeBase.Methods.Where(m => m.CyclomaticComplexity > 0).Average(m => (int?)m.CyclomaticComplexity);
            if (avg == null) {
                return 0;
            } else {
                return (float)avg.Value;
            }
        }

        /// <summary>
        /// Determines whether [is coverage available] [the specified code element].
        /// </summary>
        /// <param name="codeElement">The code element.</param>
        /// <returns>
        /// 	<c>true</c> if [is coverage available] [the specified code element]; otherwise, <c>false</c>.
        /// </returns>
        static bool IsCoverageAvailable(ICodeElement codeElement) {
            // Reads the flag of the element's parent code base rather than the element itself, so
            // it answers for the whole analysis.
            return codeElement.ParentCodeBase.CoverageDataAvailable;
        }
        #endregion
    }
}
