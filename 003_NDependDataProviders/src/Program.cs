/*
 * Parses the command line in a single pass into a PlatformAnalysisInput, then sets two
 * process-wide values, the application data folder and the query word conversion, before any
 * analysis runs. The baseline, when given, is analysed before the current inputs, each by a new
 * CodeBaseAnalysis. The compare context and issue diff are built only when there is a baseline,
 * and otherwise every provider is passed null for them. The dashboard is built first and gets its
 * rules summary added, because the build summary HTML is made from it at the end.
 */
using JavaDepend.Platform.Java;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.CodeModel;
using NDepend.Core.Analysis;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.CodeQueryImpl;
using NDepend.Core.IssueImpl;
using NDepend.Core.ProjectImpl;
using NDepend.DataProviders.Providers.Metrics;
using NDepend.DataProviders.Providers.BuildSummary;
using NDepend.DataProviders.Providers.Issues;
using NDepend.DataProviders.Providers.Metrics.Model;
using NDepend.DataProviders.Providers.QualityGates;
using NDepend.DataProviders.Providers.Rules;
using NDepend.DataProviders.Providers.Summary;
using NDepend.Path;
using NDepend.Product.Persistence;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace NDepend.DataProviders;

/// <summary>
/// Analyses the inputs with the Java platform through the engine, runs the providers and writes
/// one file per result into the output folder; the analysis works in its "analysis" subfolder.
/// With --baseline, the older version is analysed first, in "baseline-analysis", with the same
/// checker flags and exclusions, and the results compare the inputs with it.
/// </summary>
internal static class Program
{
    internal static int Main(string[] args)
    {
        // Only the argument count is checked here; with fewer than two, usage is printed and the
        // exit code is 1, while a finished run returns 0.
        if (args.Length < 2)
        {
            Console.WriteLine("usage: NDependDataProviders <output folder> <input>... [--pmd] [--checkstyle] [--findbugs] [--plugin-report <file>] [--uml <file>] [--exclude <entry>] [--dir <folder>] [--sonar] [--hub <link>] [--baseline <input>]");
            return 1;
        }
        string output = System.IO.Path.GetFullPath(args[0]);
        // The analysis folder is created before the engine runs, and CreateDirectory also accepts
        // a folder that already exists.
        var input = new PlatformAnalysisInput { OutputFolder = Directory.CreateDirectory(System.IO.Path.Combine(output, "analysis")).FullName.ToAbsoluteDirectoryPath() };
        var inputs = new List<string>();
        var baselineInputs = new List<string>();
        var plugins = new List<string>();
        var excludes = new List<string>();
        string hub = "";
        // An option that takes a value consumes the next argument with ++i, so that value is never
        // read as an input; every other argument is an input, kept in the order given.
        for (int i = 1; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--pmd": input.Options |= PlatformAnalysisOptions.RunPMD; break;
                case "--checkstyle": input.Options |= PlatformAnalysisOptions.RunCheckStyle; break;
                case "--findbugs": input.Options |= PlatformAnalysisOptions.RunFindBugs; break;
                case "--plugin-report": plugins.Add(System.IO.Path.GetFullPath(args[++i])); break;
                case "--uml": input.UMLSettings.UMLFiles.Add(System.IO.Path.GetFullPath(args[++i]).ToAbsoluteFilePath()); break;
                case "--exclude": excludes.Add(FullExclude(args[++i])); break;
                case "--dir": input.DirsWhereToFindProjects.Add(System.IO.Path.GetFullPath(args[++i]).ToAbsoluteDirectoryPath()); break;
                // This sets a static flag, so it holds for the whole process, the baseline
                // analysis included.
                case "--sonar": ProjectHelper.IsSonar = true; break;
                case "--hub": hub = args[++i]; break;
                // --baseline may be repeated; each occurrence adds one input to the baseline
                // analysis.
                case "--baseline": baselineInputs.Add(FullInput(args[++i])); break;
                default: inputs.Add(FullInput(args[i])); break;
            }
        }
        input.ApplicationProjectsSimpleName = inputs;
        input.ExportedPlugins = plugins;
        input.Excludedes = new PlatformAnalysisInput.Excludes(excludes);
        ApplicationDataPersistence.ApplicationDataFolder = System.IO.Path.Combine(output, "ApplicationData").ToAbsoluteDirectoryPath();
        QueryCompiler.WordConversion = new CQLWordsConversion().FromPlatformSpecific2Original;

        AnalysisResult baseline = null;
        DateTime baselineDate = default;
        // Without a baseline, baselineDate stays at default(DateTime) and is still passed to the
        // dashboard.
        if (baselineInputs.Count > 0)
        {
            baselineDate = DateTime.UtcNow;
            // The baseline copies only the checker options and the exclusions; --dir, --uml and
            // --plugin-report apply to the current inputs alone.
            baseline = NewAnalysis().Go(new PlatformAnalysisInput
            {
                ApplicationProjectsSimpleName = baselineInputs,
                OutputFolder = Directory.CreateDirectory(System.IO.Path.Combine(output, "baseline-analysis")).FullName.ToAbsoluteDirectoryPath(),
                Options = input.Options,
                Excludedes = new PlatformAnalysisInput.Excludes(excludes)
            });
        }
        // The analyser is kept in a variable because its PlatformCodeModelHelpers are needed for
        // the compare context.
        CodeBaseAnalysis analyser = NewAnalysis();
        AnalysisResult analysis = analyser.Go(input);
        CompareContext compareContext = baseline == null ? null : new CompareContext(analysis.CodeBase, baseline.CodeBase, analyser.PlatformCodeModelHelpers);
        IssuesSetDiff diff = baseline == null ? null : new IssuesSetDiff(analysis.IssuesSet, baseline.IssuesSet, compareContext);

        var dashboard = new SummaryProvider().GetDashboardSummary(analysis.Project, analysis.CodeBase, baseline?.CodeBase, baselineDate, null);
        // The rules summary is set before the dashboard is written, so it appears in
        // dashboard.json and in the build summary.
        dashboard.RulesSummary = new IssuesProvider().GetIssuesSummary(analysis.Project, analysis.CodeBase, analysis.IssuesSet, diff);
        Write(output, "dashboard.json", dashboard);
        Write(output, "codemetrics.json", CodeMetricsProvider.GetCodeMetricsSummary(analysis.CodeBase, baseline?.CodeBase, analysis.IssuesSet, diff));
        // Each application project gets its own file; the null-conditional chain gives null when
        // there is no baseline, and FirstOrDefault gives null when the baseline has no project
        // with that full name.
        foreach (var project in analysis.CodeBase.Application.Projects)
            Write(output, "codemetrics-" + project.Name + ".json", CodeMetricsProvider.GetProjectMetrics(project, baseline?.CodeBase.Application.Projects.WithFullName(project.FullName).FirstOrDefault(), analysis.IssuesSet, diff));
        Write(output, "metrics.json", new MetricsProvider().GetMetricsData(analysis.Project, analysis.CodeBase, analysis.IssuesSet.DebtFormatter, analysis.IssuesSet, diff, compareContext));
        WriteXml(output, "trendmetrics.xml", new MetricsProvider().GetAllMetrics(analysis.Project, analysis.CodeBase, analysis.IssuesSet.DebtFormatter, analysis.IssuesSet, diff, compareContext));
        Write(output, "issues.json", new IssuesProvider().GetIssuesData(analysis.Project, analysis.CodeBase, analysis.IssuesSet.DebtFormatter, analysis.IssuesSet, diff, compareContext));
        // Each key from GetIssues names one XML file.
        foreach (var issues in new IssuesProvider().GetIssues(analysis.IssuesSet))
            WriteXml(output, "issues-" + issues.Key + ".xml", issues.Value);
        Write(output, "rules.json", new RulesProvider().GetRulesData(analysis.Project, analysis.IssuesSet, diff, compareContext));
        Write(output, "qualitygates.json", new QualityGatesProvider().GetQualityGatesData(analysis.Project, analysis.IssuesSet, diff, compareContext));
        // hub is an empty string when --hub was not given.
        WriteText(output, "buildsummary.html", BuildSummaryProvider.GetBuildSummary(dashboard, hub));
        return 0;
    }

    /// <summary>The platform keeps what it met in an analysis: each analysis has its own.</summary>
    private static CodeBaseAnalysis NewAnalysis()
    {
        return new CodeBaseAnalysis(new JavaProviderImpl(), new JavaPlatformLinks(), new DotNetPlatformCodeModelHelpers());
    }

    private static string FullInput(string arg)
    {
        // Values beginning with "Directory:" are kept as given; any other value is made absolute
        // against the current folder, so "app.jar" run from /work becomes /work/app.jar.
        return arg.StartsWith("Directory:") ? arg : System.IO.Path.GetFullPath(arg);
    }

    /// <summary>File: and Folder: values become absolute like the inputs, Regex: stays as given.</summary>
    private static string FullExclude(string arg)
    {
        // "File:" is tested first. For example, "Folder:lib/" run from /work becomes
        // "Folder:/work/lib", because the trailing separator is trimmed after the path is made
        // absolute.
        string kind = arg.StartsWith("File:") ? "File:" : arg.StartsWith("Folder:") ? "Folder:" : null;
        return kind == null ? arg : kind + System.IO.Path.TrimEndingDirectorySeparator(System.IO.Path.GetFullPath(arg.Substring(kind.Length)));
    }

    private static void Write(string folder, string fileName, object result)
    {
        string path = System.IO.Path.Combine(folder, fileName);
        // WriteAllText replaces an existing file of the same name, so a second run overwrites the
        // results of the first.
        File.WriteAllText(path, JsonConvert.SerializeObject(result, Formatting.Indented));
        Console.WriteLine("Written: " + path);
    }

    private static void WriteXml(string folder, string fileName, object result)
    {
        string path = System.IO.Path.Combine(folder, fileName);
        // File.Create truncates an existing file, and the using block closes the stream before the
        // path is printed.
        using (var stream = File.Create(path))
            new XmlSerializer(result.GetType()).Serialize(stream, result);
        Console.WriteLine("Written: " + path);
    }

    private static void WriteText(string folder, string fileName, string text)
    {
        string path = System.IO.Path.Combine(folder, fileName);
        File.WriteAllText(path, text);
        Console.WriteLine("Written: " + path);
    }
}
