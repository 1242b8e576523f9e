using JavaDepend.Platform.Java;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.Analysis;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Core.CodeQueryImpl;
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
/// </summary>
internal static class Program
{
    internal static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: NDependDataProviders <output folder> <input>... [--pmd] [--checkstyle] [--findbugs] [--plugin-report <file>] [--uml <file>] [--exclude <entry>] [--dir <folder>] [--sonar] [--hub <link>]");
            return 1;
        }
        string output = System.IO.Path.GetFullPath(args[0]);
        var input = new PlatformAnalysisInput { OutputFolder = Directory.CreateDirectory(System.IO.Path.Combine(output, "analysis")).FullName.ToAbsoluteDirectoryPath() };
        var inputs = new List<string>();
        var plugins = new List<string>();
        var excludes = new List<string>();
        string hub = "";
        for (int i = 1; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--pmd": input.Options |= PlatformAnalysisOptions.RunPMD; break;
                case "--checkstyle": input.Options |= PlatformAnalysisOptions.RunCheckStyle; break;
                case "--findbugs": input.Options |= PlatformAnalysisOptions.RunFindBugs; break;
                case "--plugin-report": plugins.Add(System.IO.Path.GetFullPath(args[++i])); break;
                case "--uml": input.UMLSettings.UMLFiles.Add(System.IO.Path.GetFullPath(args[++i]).ToAbsoluteFilePath()); break;
                case "--exclude": excludes.Add(args[++i]); break;
                case "--dir": input.DirsWhereToFindProjects.Add(System.IO.Path.GetFullPath(args[++i]).ToAbsoluteDirectoryPath()); break;
                case "--sonar": ProjectHelper.IsSonar = true; break;
                case "--hub": hub = args[++i]; break;
                default: inputs.Add(args[i].StartsWith("Directory:") ? args[i] : System.IO.Path.GetFullPath(args[i])); break;
            }
        }
        input.ApplicationProjectsSimpleName = inputs;
        input.ExportedPlugins = plugins;
        input.Excludedes = new PlatformAnalysisInput.Excludes(excludes);
        ApplicationDataPersistence.ApplicationDataFolder = System.IO.Path.Combine(output, "ApplicationData").ToAbsoluteDirectoryPath();
        QueryCompiler.WordConversion = new CQLWordsConversion().FromPlatformSpecific2Original;

        AnalysisResult analysis = new CodeBaseAnalysis(new JavaProviderImpl(), new JavaPlatformLinks(), new DotNetPlatformCodeModelHelpers()).Go(input);

        var dashboard = new SummaryProvider().GetDashboardSummary(analysis.Project, analysis.CodeBase, null, default, null);
        dashboard.RulesSummary = new IssuesProvider().GetIssuesSummary(analysis.Project, analysis.CodeBase, analysis.IssuesSet, null);
        Write(output, "dashboard.json", dashboard);
        Write(output, "codemetrics.json", CodeMetricsProvider.GetCodeMetricsSummary(analysis.CodeBase, null, analysis.IssuesSet, null));
        foreach (var project in analysis.CodeBase.Application.Projects)
            Write(output, "codemetrics-" + project.Name + ".json", CodeMetricsProvider.GetProjectMetrics(project, null, analysis.IssuesSet, null));
        Write(output, "metrics.json", new MetricsProvider().GetMetricsData(analysis.Project, analysis.CodeBase, analysis.IssuesSet.DebtFormatter, analysis.IssuesSet, null, null));
        WriteXml(output, "trendmetrics.xml", new MetricsProvider().GetAllMetrics(analysis.Project, analysis.CodeBase, analysis.IssuesSet.DebtFormatter, analysis.IssuesSet, null, null));
        Write(output, "issues.json", new IssuesProvider().GetIssuesData(analysis.Project, analysis.CodeBase, analysis.IssuesSet.DebtFormatter, analysis.IssuesSet, null, null));
        foreach (var issues in new IssuesProvider().GetIssues(analysis.IssuesSet))
            WriteXml(output, "issues-" + issues.Key + ".xml", issues.Value);
        Write(output, "rules.json", new RulesProvider().GetRulesData(analysis.Project, analysis.IssuesSet, null, null));
        Write(output, "qualitygates.json", new QualityGatesProvider().GetQualityGatesData(analysis.Project, analysis.IssuesSet, null, null));
        WriteText(output, "buildsummary.html", BuildSummaryProvider.GetBuildSummary(dashboard, hub));
        return 0;
    }

    private static void Write(string folder, string fileName, object result)
    {
        string path = System.IO.Path.Combine(folder, fileName);
        File.WriteAllText(path, JsonConvert.SerializeObject(result, Formatting.Indented));
        Console.WriteLine("Written: " + path);
    }

    private static void WriteXml(string folder, string fileName, object result)
    {
        string path = System.IO.Path.Combine(folder, fileName);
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
