// Stands in for the analysis engine: the contract between the engine and a platform plug-in that
// analyses a code base into the code model.
using System.Collections.Generic;
using NDepend.Attributes;
using NDepend.Core.AnalysisBase;
using NDepend.Path;
using NDepend.Project;

namespace NDepend.Core.CodeModelImpl.PlatformAnalysis
{
    public interface IPlatformAnalysis
    {
        PlatformAnalysisOutput Go(PlatformAnalysisInput input);
        PlatformIncrementalAnalysisResultCode GoIncremental(PlatformIncrementalAnalysisInput input, out PlatformIncrementalAnalysisOutput output);
    }

    [System.Flags]
    public enum PlatformAnalysisOptions
    {
        RunPMD = 1, RunCheckStyle = 2, RunFindBugs = 4, FromVisualNDepend = 8, RunAsync = 16
    }

    /// <summary>What the engine hands to the platform: the inputs to analyse and the services.</summary>
    public class PlatformAnalysisInput
    {
        public PlatformAnalysisOptions Options;
        /// <summary>Jar paths, project files or "Directory:folder" entries.</summary>
        public IEnumerable<string> ApplicationProjectsSimpleName = new List<string>();
        public IList<IAbsoluteDirectoryPath> DirsWhereToFindProjects = new List<IAbsoluteDirectoryPath>();
        /// <summary>"File:", "Folder:", "Regex:" and "Project:" entries.</summary>
        public NDepend.Helpers.IReadOnlyList<string> Excludedes = new Excludes(new string[0]);
        /// <summary>Report files of external tools; may be null.</summary>
        public IEnumerable<string> ExportedPlugins;
        public IAbsoluteDirectoryPath OutputFolder;
        public IdGenerator IdGenerator = new IdGenerator();
        public AnalysisLogger AnalysisLogger = new AnalysisLogger();
        public IProjectDesignValidation UMLSettings = new ProjectDesignValidation();

        public sealed class Excludes : List<string>, NDepend.Helpers.IReadOnlyList<string>
        {
            public Excludes(IEnumerable<string> entries) : base(entries) { }
        }
    }

    /// <summary>What the platform returns: its projects and the code rules found in the code.</summary>
    public class PlatformAnalysisOutput
    {
        public readonly IList<NodeProjectForAnalysis> Projects;
        public readonly IDictionary<CodeRuleAttribute, NodeBase> CodeRules;

        public PlatformAnalysisOutput(IList<NodeProjectForAnalysis> projects, IDictionary<CodeRuleAttribute, NodeBase> codeRules, int nbWarnings, bool aborted)
        {
            Projects = projects;
            CodeRules = codeRules;
        }
    }

    public enum PlatformIncrementalAnalysisResultCode
    {
        UseFullAnalysis
    }

    public class PlatformIncrementalAnalysisInput
    {
    }

    public class PlatformIncrementalAnalysisOutput
    {
    }
}
