/*
 * Builds a DashboardSummary from an analysed code base and an optional baseline code base.
 * GetDashboardSummary calls one builder per metric group: lines of code, element counts, comments,
 * complexity and coverage. Each builder fills a fresh model with current values and, when the
 * baseline is not null, the matching Old values. Values are written only where the code base
 * reports them available. Otherwise the models keep zeros or null kinds, and the comment and
 * coverage builders record an error text. Shared helpers turn nullable counts into percentages,
 * returning null on missing data or a zero total.
 */
using System;
using System.Linq;
using IxlaVel;
using NDepend.CodeModel;
using NDepend.Analysis;
using IxlaVel.Helpers;
using NDepend.Reports;
using NDepend.Project;
using NDepend.DataProviders.Providers.Summary.Model;

namespace NDepend.DataProviders.Providers.Summary
{
    class SummaryProvider
    {
        /// <summary>
        /// Error text for a code base that lacks comment data but still has LOC.
        /// </summary>
        private static string FailureReason_SomeComponentsWrittenInANonSupportedLanguage
        {
            get
            {
                return "No Comments Found";
            }
        }

        /// <summary>
        /// Error text that replaces the one above when LOC is unavailable as well.
        /// </summary>
        private static string FailureReason_OneOrSeveralComponentSrcFileInfoNA
        {
            get
            {
                return "N/A because one or several project(s) don't have source file info";
            }
        }

        internal const string CODE_RULES_TITLE = "Code Rules";

        /// <summary>
        /// oldCodeBase may be null. Then BaseLineDate and CompareBuildId stay unset and every
        /// builder skips its Old values. codeBase is dereferenced by the builders, for example
        /// through codeBase.Application, so it must not be null.
        /// </summary>
        internal DashboardSummary GetDashboardSummary(IProject project, ICodeBase codeBase, ICodeBase oldCodeBase, DateTime baselineDate, string compareBuildId)
        {
            var info = new DashboardSummary();
            if (oldCodeBase != null)
            {
                info.BaseLineDate = GetFormattedDiffDate(baselineDate);
                info.CompareBuildId = compareBuildId;
            }

            info.CodeLinesSummary = BuildLocSummary(project, codeBase, oldCodeBase);

            info.TypesSummary = BuildNbClassesSummary(codeBase, oldCodeBase);

            info.CommentsSummary = BuildCommentSummary(codeBase, oldCodeBase);

            info.CyclomaticComplexitySummary = BuildComplexitySummary(codeBase, oldCodeBase);

            info.CoverageSummary = BuildCoverageSummary(codeBase, oldCodeBase);

            return info;
        }

        /// <summary>
        /// Converts to UTC first, then uses the round-trip "o" format, giving an ISO 8601 string
        /// with fractional seconds and a trailing Z. A DateTime of unspecified kind is treated as
        /// local time by ToUniversalTime.
        /// </summary>
        private static string GetFormattedDiffDate(DateTime baselineDate)
        {
            return baselineDate.ToUniversalTime().ToString("o");
        }

        /// <summary>
        /// The current LOC and not-my-code LOC are always filled, since codeProcessed is set true
        /// just below. Baseline values are filled only when the baseline exists and reports LOC
        /// available.
        /// </summary>
        private static CodeLinesSummary BuildLocSummary(IProject project, ICodeBase codeBase, ICodeBase oldCodeBase)
        {
            var sizeData = new CodeLinesSummary();
            var codeProcessed = true;
            var isOldLocAvailable = (oldCodeBase != null) && oldCodeBase.LocAvailable();
            
            if (isOldLocAvailable)
            {
                sizeData.OldKind = "LOC";
            }

            if (codeProcessed)
            {
                sizeData.Kind = "LOC";
                sizeData.Value = codeBase.GetLoc();
                sizeData.NotMyCode = CodeBaseHelper.GetNotMyCodeLoc(project, codeBase);
            

                if (isOldLocAvailable && oldCodeBase != null)
                {
                    sizeData.OldValue = oldCodeBase.GetLoc();
                    sizeData.OldNotMyCode = CodeBaseHelper.GetNotMyCodeLoc(project, oldCodeBase);
                }
            }
            return sizeData;
        }

        /// <summary>
        /// Counts exclude compiler-generated types and methods. Fields also exclude enum values and
        /// any field declared in an enumeration. The third-party count takes every third-party code
        /// element.
        /// </summary>
        private static TypesSummay BuildNbClassesSummary(ICodeBase codeBase, ICodeBase oldCodeBase)
        {
            var info = new TypesSummay();
            info.NbTypes = codeBase.Application.Types.Count(t => !t.IsGeneratedByCompiler);
            info.NbProjects = codeBase.Application.Projects.Count();
            info.NbNamespaces = codeBase.Application.Namespaces.Count();
            info.NbMethods = codeBase.Application.Methods.Count(m => !m.IsGeneratedByCompiler);
            info.NbFields = codeBase.Application.Fields.Count(f => !f.IsEnumValue && !f.IsGeneratedByCompiler && !f.ParentType.IsEnumeration);
            // Source files are counted once per distinct lower-cased path. Two projects declaring
            // code in "Src/A.cs" and "src/a.cs" therefore add one file, not two.
            info.NbSourceFiles = codeBase.Application.Projects.SelectMany(a => a.SourceDecls.Select(sd => sd.SourceFile.FilePathString.ToLower())).Distinct().Count();
            info.NbThirdPartyElements = codeBase.ThirdParty.CodeElements.Count();

            if (oldCodeBase != null)
            {
                info.OldNbTypes = oldCodeBase.Application.Types.Count(t => !t.IsGeneratedByCompiler);
                info.OldNbProjects = oldCodeBase.Application.Projects.Count();
                info.OldNbNamespaces = oldCodeBase.Application.Namespaces.Count();
                info.OldNbMethods = oldCodeBase.Application.Methods.Count(m => !m.IsGeneratedByCompiler);
                info.OldNbFields = oldCodeBase.Application.Fields.Count(f => !f.IsEnumValue && !f.IsGeneratedByCompiler && !f.ParentType.IsEnumeration);
                info.OldNbSourceFiles = oldCodeBase.Application.Projects.SelectMany(a => a.SourceDecls.Select(sd => sd.SourceFile.FilePathString.ToLower())).Distinct().Count();
                info.OldNbThirdPartyElements = oldCodeBase.ThirdParty.CodeElements.Count();
            }

            return info;
        }

        /// <summary>
        /// If the current code base has no comment data, only Error is set, and the baseline is not
        /// read at all. Baseline figures are filled only when both code bases have comments.
        /// </summary>
        private CommentsSummary BuildCommentSummary(ICodeBase codeBase, ICodeBase oldCodeBase)
        {
            var info = new CommentsSummary();

            if (!codeBase.CommentAvailable())
            {
                string failureReason = FailureReason_SomeComponentsWrittenInANonSupportedLanguage;
                // Some components were written in a non supported language
                if (!codeBase.LocAvailable())
                {
                    // Because one or several project don't have source file info
                    failureReason = FailureReason_OneOrSeveralComponentSrcFileInfoNA;
                }

                info.Error = failureReason;
            }
            else
            {
                // The lambdas test availability on their argument but read counts from the
                // captured codeBase, which is the same object passed in. The result is comment /
                // (code + comment) * 100, so 800 code lines and 200 comment lines give 20.
                var percentCommentmentsAsFloat = ComputePercentageValue(codeBase, codeBaseTmp => { return codeBaseTmp.LocAvailable() ? codeBase.NbLinesOfCode.Value : default(float?); }, (codeBaseTmp => codeBaseTmp.CommentAvailable() ? codeBase.NbLinesOfComment.Value : default(float?)));
                // Null when LOC is unavailable or both counts are zero; PercentComments then keeps
                // its default of zero.
                if (percentCommentmentsAsFloat != null)
                {
                    info.PercentComments = (float)percentCommentmentsAsFloat;
                }

                var nbCommentLinesAsFloat = (codeBase.CommentAvailable()) ? codeBase.NbLinesOfComment.Value : default(float?);
                if (nbCommentLinesAsFloat != null)
                {
                    info.NbComments = (float)nbCommentLinesAsFloat;
                }

                var isCommentAvailable = (oldCodeBase != null) && oldCodeBase.CommentAvailable();
                if (isCommentAvailable)
                {
                    // Same computation as above, applied to the baseline through its own captured
                    // reference.
                    var oldPercentCommentmentsAsFloat = ComputePercentageValue(oldCodeBase, codeBaseTmp => { return codeBaseTmp.LocAvailable() ? oldCodeBase.NbLinesOfCode.Value : default(float?); }, (codeBaseTmp => codeBaseTmp.CommentAvailable() ? oldCodeBase.NbLinesOfComment.Value : default(float?)));
                    if (oldPercentCommentmentsAsFloat != null)
                    {
                        info.OldPercentComments = (float)oldPercentCommentmentsAsFloat;
                    }

                    var nbOldCommentLinesAsFloat = (oldCodeBase.CommentAvailable()) ? oldCodeBase.NbLinesOfComment.Value : default(float?);
                    if (nbOldCommentLinesAsFloat != null)
                    {
                        info.OldNbComments = (float)nbOldCommentLinesAsFloat;
                    }
                }
            }
            return info;
        }



        /// <summary>
        /// MaxCC and AvgCC are computed whether or not CCAvailable holds, so a code base without
        /// complexity data yields zeros with a null Kind.
        /// </summary>
        private static CyclomaticComplexitySummary BuildComplexitySummary(ICodeBase codeBase, ICodeBase oldCodeBase)
        {
            var info = new CyclomaticComplexitySummary();
            var ccAvailable = CCAvailable(codeBase);
            if (ccAvailable)
            {
                info.Kind = "LOC";
            }

            info.MaxCC = GetMaxCC(codeBase);
            info.AvgCC = GetAvgCC(codeBase);

            if (oldCodeBase != null)
            {
                var oldCcAvailable = CCAvailable(oldCodeBase);
                if (oldCcAvailable)
                {
                    info.OldKind = "LOC";
                }

                info.OldMaxCC = GetMaxCC(oldCodeBase);
                info.OldAvgCC = GetAvgCC(oldCodeBase);
            }
            return info;
        }


        /// <summary>
        /// True when at least one application method has a complexity above 1. A code base whose
        /// methods all have 1 or no value reports false.
        /// </summary>
        private static bool CCAvailable(ICodeBase codeBase)
        {
            return codeBase.Application.Methods.FirstOrDefault(m => m.CyclomaticComplexity != null && m.CyclomaticComplexity > 1) != null;
        }


        /// <summary>
        /// Reads codeBase.Methods rather than Application.Methods as CCAvailable does. The nullable
        /// Max skips methods without a value and yields null when none have one, which is returned
        /// as 0.
        /// </summary>
        private static float GetMaxCC(ICodeBase codeBase)
        {
            var max = codeBase.Methods.Max(m => m.CyclomaticComplexity);
            return max == null ? 0 : (float)max;
        }

        /// <summary>
        /// Only methods with a complexity above zero are averaged, because null fails the
        /// comparison. Values 1, 3, null and 5 give (1 + 3 + 5) / 3 = 3. An empty set averages to
        /// null and is returned as 0.
        /// </summary>
        private static float GetAvgCC(ICodeBase codeBase)
        {
            var avg = codeBase.Methods.Where(m => m.CyclomaticComplexity > 0).Average(m => (int?)m.CyclomaticComplexity);
            return avg == null ? 0 : (float)avg;
        }

        /// <summary>
        /// Percentages outside 0 to 100 are dropped, which also rejects NaN and infinity from a
        /// zero LOC total. Counts are read only when coverage is available.
        /// </summary>
        private static void PopulateCurrentCoverageData(ICodeBase codeBase, ref CoverageSummary coverageSummary)
        {
            var percentCoverage = GetPercentageCoverage(codeBase);
            if (percentCoverage != null && percentCoverage >= 0 && percentCoverage <= 100)
            {
                coverageSummary.PercentCoverage = (float)percentCoverage;
            }
            var nbLinesOfCodeCovered = codeBase.CoverageAvailable() ? codeBase.NbLinesOfCodeCovered.Value : default(float?);
            if (nbLinesOfCodeCovered != null)
            {
                coverageSummary.NbLinesOfCodeCovered = (float)nbLinesOfCodeCovered;
            }
            var nbLinesOfCodeNotCovered = codeBase.CoverageAvailable() ? codeBase.NbLinesOfCodeNotCovered.Value : default(float?);
            if (nbLinesOfCodeNotCovered != null)
            {
                coverageSummary.NbLinesOfCodeNotCovered = (float)nbLinesOfCodeNotCovered;
            }
            // The uncovered remainder needs all three counts. For example, 1000 LOC, 600 covered
            // and 300 not covered leave 100.
            if (codeBase.NbLinesOfCode != null && codeBase.NbLinesOfCodeCovered != null && codeBase.NbLinesOfCodeNotCovered != null)
            {
                var nbLinesOfCodeUnCovered = codeBase.CoverageAvailable() ? codeBase.NbLinesOfCode.Value - codeBase.NbLinesOfCodeCovered.Value - codeBase.NbLinesOfCodeNotCovered.Value : default(double?);
                if (nbLinesOfCodeUnCovered != null)
                {
                    coverageSummary.NbLinesOfCodeUnCovered = (double)nbLinesOfCodeUnCovered;
                }
            }
        }

        /// <summary>
        /// Mirrors PopulateCurrentCoverageData but writes the Old properties. It runs for any
        /// non-null baseline, so a baseline without coverage simply leaves those values at zero.
        /// </summary>
        private static void PopulateOldCoverageData(ICodeBase oldCodeBase, ref CoverageSummary coverageSummary)
        {
            var percentCoverage = GetPercentageCoverage(oldCodeBase);
            if (percentCoverage != null && percentCoverage >= 0 && percentCoverage <= 100)
            {
                coverageSummary.OldPercentCoverage = (float)percentCoverage;
            }
            var nbLinesOfCodeCovered = oldCodeBase.CoverageAvailable() ? oldCodeBase.NbLinesOfCodeCovered.Value : default(float?);
            if (nbLinesOfCodeCovered != null)
            {
                coverageSummary.OldNbLinesOfCodeCovered = (float)nbLinesOfCodeCovered;
            }
            var nbLinesOfCodeNotCovered = oldCodeBase.CoverageAvailable() ? oldCodeBase.NbLinesOfCodeNotCovered.Value : default(float?);
            if (nbLinesOfCodeNotCovered != null)
            {
                coverageSummary.OldNbLinesOfCodeNotCovered = (float)nbLinesOfCodeNotCovered;
            }
            if (oldCodeBase.NbLinesOfCode != null && oldCodeBase.NbLinesOfCodeCovered != null && oldCodeBase.NbLinesOfCodeNotCovered != null)
            {
                var nbLinesOfCodeUnCovered = oldCodeBase.CoverageAvailable() ? oldCodeBase.NbLinesOfCode.Value - oldCodeBase.NbLinesOfCodeCovered.Value - oldCodeBase.NbLinesOfCodeNotCovered.Value : default(double?);
                if (nbLinesOfCodeUnCovered != null)
                {
                    coverageSummary.OldNbLinesOfCodeUnCovered = (double)nbLinesOfCodeUnCovered;
                }
            }
        }

        /// <summary>
        /// Missing coverage only sets Error; population still runs and writes no current values,
        /// while baseline values can still be filled. Missing LOC with coverage present returns
        /// early, so neither current nor baseline figures are written.
        /// </summary>
        private static CoverageSummary BuildCoverageSummary(ICodeBase codeBase, ICodeBase oldCodeBase)
        {
            var info = new CoverageSummary();
            var coverageAvailable = codeBase.CoverageAvailable();
            if (!coverageAvailable)
            {
                info.Error = "No Coverage Data Available";
            }
            else if (codeBase.NbLinesOfCode == null)
            {
                info.Error = "Some PDB Files are missing";
                return info;
            }
            PopulateCurrentCoverageData(codeBase, ref info);
            if (oldCodeBase != null)
            {
                PopulateOldCoverageData(oldCodeBase, ref info);
            }
            return info;

        }

        /// <summary>
        /// Covered lines over total LOC times 100 in float arithmetic, so 600 of 1000 gives 60.
        /// Null when coverage is unavailable or either count is null. A zero total yields NaN or
        /// infinity, which the callers' range check discards.
        /// </summary>
        private static float? GetPercentageCoverage(ICodeBase codeBase)
        {
            if (!codeBase.CoverageAvailable())
            {
              return null;
            }
            var covered = codeBase.NbLinesOfCodeCovered == null ? default(float?) : (float?)codeBase.NbLinesOfCodeCovered;
            var total = codeBase.NbLinesOfCode == null ? default(float?) : (float?)codeBase.NbLinesOfCode;
            return (covered != null && total != null) ? (covered / total * 100) : default(float?);
        }

        /// <summary>
        /// Applies both selectors to the same code base, then hands the two values to the overload
        /// below.
        /// </summary>
        private static float? ComputePercentageValue(ICodeBase codeBase, Func<ICodeBase, float?> funcA, Func<ICodeBase, float?> funcB)
        {
            var valueA = funcA.Invoke(codeBase);
            var valueB = funcB.Invoke(codeBase);
            return ComputePercentageValue(valueA, valueB);
        }

        /// <summary>
        /// Returns valueB as a percentage of valueA + valueB; for example, A = 800 and B = 200 give
        /// 20. Null when either input is null or their sum is zero, so there is never a division by
        /// zero.
        /// </summary>
        private static float? ComputePercentageValue(float? valueA, float? valueB)
        {
            if (valueA == null || valueB == null)
            {
                return default(float?);
            }

            var total = (float)valueA + (float)valueB;

            if (total == 0 || valueB == null)
            {
                return default(float?);
            }
            return (valueB / total) * 100;
        }
    }
}
