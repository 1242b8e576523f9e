// Stands in for the analysis engine: the services of one analysis: a console logger and the
// counter that numbers code elements and source files.
namespace NDepend.Core.AnalysisBase
{
    public class IdGenerator
    {
        private uint m_Last;

        public uint GetNew()
        {
            return ++m_Last;
        }
    }

    public class AnalysisLogger
    {
        public readonly LogInfo LogInfo = new LogInfo();
        public readonly LogWarning LogWarning = new LogWarning();
        public readonly LogAnalysisProgress LogAnalysisProgress = new LogAnalysisProgress();
    }

    public class LogInfo
    {
        public void Info(string message)
        {
            System.Console.WriteLine("Info: " + message);
        }
    }

    public class LogWarning
    {
        public void lz(string message)
        {
            System.Console.WriteLine("Warning: " + message);
        }

        public void ClassesNotFound(string projectName, string folder)
        {
            lz("No class file of " + projectName + " found in " + folder);
        }
    }

    public class LogAnalysisProgress
    {
        public void Begin() { Step("Analysis begins"); }
        public void SetNbApplicationProjectsToAnalyze(int nb) { Step(nb + " application project(s) to analyse"); }
        public void AnalyzeApplicationProject(string name, int weight) { Step("Analysing " + name); }
        public void AnalyzeTierProject(string name) { Step("Analysing third-party code " + name); }
        public void AnalyzeSourceFiles() { Step("Analysing source files"); }
        public void ParsePmdFiles() { Step("Running PMD"); }
        public void ParseCheckStyleFiles() { Step("Running CheckStyle"); }
        public void ParseFindBugs() { Step("Running FindBugs"); }

        private static void Step(string text)
        {
            System.Console.WriteLine("Progress: " + text);
        }
    }
}
