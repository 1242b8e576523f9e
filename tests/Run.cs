using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.DataProviders;
using NDepend.Path;
using Xunit;

namespace Tests
{
    [CollectionDefinition("Analysis")]
    public class AnalysisCollection
    {
    }

    /// <summary>Runs the platform or the start in a temporary folder of its own, deleted afterwards.</summary>
    internal static class Run
    {
        /// <summary>
        /// The platform's output for the input, or what go makes of the input. The output folder sits
        /// in the temporary folder with the folders that the analysis names with '\' (on Linux,
        /// entries beside the output folder).
        /// </summary>
        internal static T Platform<T>(PlatformAnalysisInput input, Func<PlatformAnalysisInput, T> go)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Tests-" + Guid.NewGuid());
            input.OutputFolder = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName.ToAbsoluteDirectoryPath();
            try
            {
                return go(input);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        internal static PlatformAnalysisOutput Platform(params string[] inputs)
        {
            return Platform(new PlatformAnalysisInput { ApplicationProjectsSimpleName = inputs }, input => new JavaProviderImpl().Go(input));
        }

        /// <summary>The text of each file that the start writes.</summary>
        internal static Dictionary<string, string> Start(params string[] args)
        {
            string output = Path.Combine(Path.GetTempPath(), "Tests-" + Guid.NewGuid());
            try
            {
                Assert.Equal(0, Program.Main(new[] { output }.Concat(args).ToArray()));
                return Directory.GetFiles(output).ToDictionary(Path.GetFileName, File.ReadAllText);
            }
            finally
            {
                Directory.Delete(output, true);
            }
        }
    }
}
