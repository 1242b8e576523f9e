// Stands in for the analysis engine: the project settings and host settings that the platform
// reads (UML files to check the design against, the Sonar flag, the application data folder),
// and the code rule that a platform finds in the analysed code.
using System.Collections.Generic;
using NDepend.Path;

namespace NDepend.Project
{
    public interface IProjectDesignValidation
    {
        IList<IAbsoluteFilePath> UMLFiles { get; }
    }

    public class ProjectDesignValidation : IProjectDesignValidation
    {
        public IList<IAbsoluteFilePath> UMLFiles { get; } = new List<IAbsoluteFilePath>();
    }
}

namespace NDepend.Core.ProjectImpl
{
    public static class ProjectHelper
    {
        /// <summary>Set by the start when the results go to Sonar.</summary>
        public static bool IsSonar;
    }
}

namespace NDepend.Product.Persistence
{
    public static class ApplicationDataPersistence
    {
        /// <summary>Set by the start to a folder under its output; a temporary folder otherwise.</summary>
        public static IAbsoluteDirectoryPath ApplicationDataFolder =
            PathHelpers.ToAbsoluteDirectoryPath(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ApplicationData"));
    }
}

namespace NDepend.Attributes
{
    /// <summary>A code rule: its query text and how the reports show it.</summary>
    public class CodeRuleAttribute
    {
        public readonly string QueryString;
        public bool Active;
        public bool DisplayListInReport;
        public bool DisplaySelectionViewInReport;
        public bool IsCriticalRule;

        public CodeRuleAttribute(string queryString)
        {
            QueryString = queryString;
        }
    }
}
