using NDepend.CodeModel;
using NDepend.Project;

namespace IxlaVel.Helpers
{
    /// <summary>
    /// Tells which code base figures were measured, and reads lines of code.
    /// </summary>
    static class CodeBaseHelper
    {
        /// <summary>
        /// True only when coverage was imported and both covered counts are known.
        /// </summary>
        internal static bool CoverageAvailable(this ICodeBase codeBase)
        {
            return codeBase.CoverageDataAvailable && codeBase.NbLinesOfCodeCovered.HasValue && codeBase.NbLinesOfCodeNotCovered.HasValue;
        }

        internal static bool LocAvailable(this ICodeBase codeBase)
        {
            return codeBase.NbLinesOfCode.HasValue;
        }

        internal static bool CommentAvailable(this ICodeBase codeBase)
        {
            return codeBase.NbLinesOfComment.HasValue;
        }

        /// <summary>
        /// Lines of code, 0 when not measured.
        /// </summary>
        internal static double GetLoc(this ICodeBase codeBase)
        {
            return codeBase.NbLinesOfCode ?? 0;
        }

        /// <summary>
        /// Lines of code of the application methods that the project's just-my-code queries leave
        /// out, such as generated code.
        /// </summary>
        internal static double GetNotMyCodeLoc(IProject project, ICodeBase codeBase)
        {
            var justMyCode = project.CodeQueries.CodeQueriesSet.ComputeJustMyCode(codeBase);
            var myMethods = new HashSet<IMethod>(justMyCode.Methods);
            return codeBase.Application.Methods.Where(m => !myMethods.Contains(m)).Sum(m => (double)(m.NbLinesOfCode ?? 0));
        }
    }
}
