// Stands in for the analysis engine: the public code model API.
using System.Collections.Generic;
using System.Linq;

namespace NDepend.CodeModel
{
    public interface ICodeElement
    {
        string Name { get; }
        string FullName { get; }
        bool IsMember { get; }
        bool IsType { get; }
        bool IsNamespace { get; }
        bool IsProject { get; }
        IEnumerable<ICodeElement> Parents { get; }
        ICodeBase ParentCodeBase { get; }
    }

    /// <summary>
    /// An element that holds code: the code base, projects, namespaces, types and methods. Counts
    /// are null when not measured.
    /// </summary>
    public interface ICodeContainer : ICodeElement
    {
        uint? NbLinesOfCode { get; }
        uint? NbLinesOfComment { get; }
        uint? NbLinesOfCodeCovered { get; }
        uint? NbLinesOfCodeNotCovered { get; }
        bool CoverageDataAvailable { get; }
        bool SourceFileDeclAvailable { get; }
        IEnumerable<ISourceDecl> SourceDecls { get; }
        double? PercentageCoverage { get; }
    }

    public interface ICodeElementParent : ICodeElement
    {
    }

    public interface ISourceDecl
    {
        ISourceFile SourceFile { get; }
        uint Line { get; }
    }

    public interface ISourceFile
    {
        string FilePathString { get; }
    }

    public interface ICodeBase : ICodeContainer
    {
        ICodeBaseView Application { get; }
        ICodeBaseView ThirdParty { get; }
        IEnumerable<ICppProject> Projects { get; }
        IEnumerable<IMethod> Methods { get; }
    }

    /// <summary>
    /// A part of a code base: the application, third-party code or just my code.
    /// </summary>
    public interface ICodeBaseView
    {
        IEnumerable<ICodeElement> CodeElements { get; }
        IEnumerable<ICppProject> Projects { get; }
        IEnumerable<INamespace> Namespaces { get; }
        IEnumerable<IType> Types { get; }
        IEnumerable<IMethod> Methods { get; }
        IEnumerable<IField> Fields { get; }
    }

    /// <summary>
    /// Matches the elements of a newer code base with those of an older one.
    /// </summary>
    public interface ICompareContext
    {
        ICodeBase NewerCodeBase { get; }
        bool WasAdded(ICodeElement codeElement);
        bool WasRemoved(ICodeElement codeElement);
        bool WasChanged(ICodeElement codeElement);
    }

    public interface ICppProject : ICodeContainer
    {
        IEnumerable<ICodeElement> DirectChildren { get; }
        IEnumerable<INamespace> ChildNamespaces { get; }
        IEnumerable<IType> ChildTypes { get; }
        uint NbNamespaces { get; }
        uint NbTypes { get; }
        uint NbMethods { get; }
        uint NbFields { get; }
        uint NbTypesUsingMe { get; }
        uint NbTypesUsed { get; }
        bool IsFrameworkProject { get; }
        /// <summary>The level in the dependency graph of projects; null in a dependency cycle.</summary>
        uint? ProjectLevel { get; }
    }

    public interface INamespace : ICodeContainer
    {
        ICppProject ParentProject { get; }
        IEnumerable<ICodeElement> DirectChildren { get; }
        IEnumerable<INamespace> ChildNamespaces { get; }
        IEnumerable<IType> ChildTypes { get; }
        uint? NbILInstructions { get; }
        uint NbTypes { get; }
        uint NbMethods { get; }
        uint NbFields { get; }
        uint NbNamespacesUsed { get; }
        uint NbNamespacesUsingMe { get; }
    }

    /// <summary>
    /// A type, method or field.
    /// </summary>
    public interface IMember : ICodeContainer
    {
        bool IsMethod { get; }
        bool IsField { get; }
        bool IsGeneratedByCompiler { get; }
        bool IsObsolete { get; }
        bool IsInFrameworkProject { get; }
        IType ParentType { get; }
        INamespace ParentNamespace { get; }
        ICppProject ParentProject { get; }
    }

    public interface IType : IMember
    {
        bool IsEnumeration { get; }
        uint? CyclomaticComplexity { get; }
        IEnumerable<ICodeElement> DirectChildren { get; }
        IEnumerable<IMethod> ChildMethods { get; }
        bool IsSealed { get; }
        bool IsAnnotationClass { get; }
        uint NbMethods { get; }
        uint NbFields { get; }
        uint NbTypesUsingMe { get; }
        uint NbTypesUsed { get; }
        /// <summary>Association between types: the members of other types that this type's methods use.</summary>
        uint ABT { get; }
        /// <summary>Lack of cohesion of methods, and its Henderson-Sellers variant; null without fields or methods.</summary>
        double? LCOM { get; }
        double? LCOMHS { get; }
    }

    public interface IMethod : IMember
    {
        uint? CyclomaticComplexity { get; }
        uint NbMethodsCalled { get; }
        uint NbMethodsCallingMe { get; }
    }

    public interface IField : IMember
    {
        bool IsEnumValue { get; }
    }

    /// <summary>
    /// An issue imported from an external checker, on the most precise element it names.
    /// </summary>
    public interface IImportedIssue
    {
        IMethod RelatedMethod { get; }
        IType RelatedClass { get; }
        ICppProject RelatedProject { get; }
    }

    public static class ExtensionMethodsSequence
    {
        public static IEnumerable<T> WithFullName<T>(this IEnumerable<T> seq, string fullName) where T : ICodeElement
        {
            return seq.Where(element => element.FullName == fullName);
        }
    }
}
