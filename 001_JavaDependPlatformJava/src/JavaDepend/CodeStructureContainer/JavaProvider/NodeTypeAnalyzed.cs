using System;
using System.Collections.Generic;
using NDepend.Core.CodeModelImpl;
using NDepend.Helpers.SourceCode;
using NDepend.Helpers.SourceCode.DuringAnalysis;
using NDepend.Path;
using JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Type node for one Java class, interface, enum or annotation. It is created on first
    /// reference, public by default, and completed when its class file is read: the names of its
    /// base class, interfaces, annotations and generic arguments wait here until
    /// JavaProviderImpl.DetectDependencies resolves them.
    /// </summary>
    public class NodeTypeAnalyzed : NDepend.Core.CodeModelImpl.NodeType
    {
        //-------------------------------------------------------
        //Access flags of the class file format
        //-------------------------------------------------------
        private const int ACC_INTERFACE = 0x0200;
        private const int ACC_ABSTRACT = 0x0400;
        private const int ACC_SYNTHETIC = 0x1000;
        private const int ACC_ANNOTATION = 0x2000;
        private const int ACC_ENUM = 0x4000;

        //-------------------------------------------------------
        //Attriutes
        //-------------------------------------------------------
        public bool visited = false;
        // Names as the bytecode gives them: "a/b/C" for the base class, interfaces and generic
        // arguments, "a.b.C" for annotations.
        public String supername = null;
        public List<String> interfacesimplemented = new List<String>();
        public List<String> annotaions = new List<String>();
        public List<String> unresolvedtypes = new List<String>();
        public String Declfile = null;

        /// <summary>
        /// The methods and fields, kept in the engine's list of children.
        /// </summary>
        public IList<NodeBase> list
        {
            get { return ListOfChildren; }
        }

        //-------------------------------------------------------
        //Constructor
        //-------------------------------------------------------
        /// <summary>
        /// "a.b.Outer$Inner" with "&lt;T&gt;" gives the name "Outer$Inner&lt;T&gt;"; the full name
        /// keeps no type parameters.
        /// </summary>
        public NodeTypeAnalyzed(String fullName, String genericSuffix)
        {
            m_KindOfNode = NDepend.Core.CodeModelImpl.KindOfNode.Type;
            m_FullName = fullName;
            m_Name = fullName.Substring(fullName.LastIndexOf('.') + 1) + genericSuffix;
            m_Id = (int)JavaProviderImpl.s_pIn.IdGenerator.GetNew();
            SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
        }

        //-------------------------------------------------------
        //Methods
        //-------------------------------------------------------
        // Only members are told apart by being artificial: nothing reads it on a type.
        public void SetArtificial(bool isArtificial)
        {
        }

        /// <summary>
        /// The kind of type from its access flags: an annotation is also an interface.
        /// </summary>
        public void SetNatureAttributes(int access)
        {
            if ((access & ACC_INTERFACE) != 0)
                SetBooleanAttribute(BooleanAttributes1.IsInterface);
            else
                SetBooleanAttribute(BooleanAttributes1.IsClass);
            if ((access & ACC_ANNOTATION) != 0)
                SetBooleanAttribute(BooleanAttributes1.IsAttributeClass);
            if ((access & ACC_ENUM) != 0)
                SetBooleanAttribute(BooleanAttributes1.IsEnumeration);
            if ((access & ACC_ABSTRACT) != 0)
                SetBooleanAttribute(BooleanAttributes1.IsAbstract);
            if ((access & ACC_SYNTHETIC) != 0)
                SetBooleanAttribute(BooleanAttributes1.IsGeneratedByCompiler);
        }

        public NodeAssemblyAnalyzed GetAssemblyParent()
        {
            return m_Parent as NodeAssemblyAnalyzed;
        }

        /// <summary>
        /// Moves the type to the project, out of the one it was in.
        /// </summary>
        public void SetAssemblyParent(NodeAssemblyAnalyzed assembly)
        {
            NodeAssemblyAnalyzed previous = GetAssemblyParent();
            if (previous == assembly)
                return;
            if (previous != null)
                previous.ListOfChildrenType.Remove(this);
            m_Parent = assembly;
            assembly.ListOfChildrenType.Add(this);
        }

        /// <summary>
        /// The project's entry for the file, made on first use.
        /// </summary>
        private static SourceFileAnalyzed GetSourceFile(NodeAssemblyAnalyzed project, String path)
        {
            SourceFileAnalyzed sf = null;
            if (project.DicoSourceFiles.ContainsKey(path))
                sf = project.DicoSourceFiles[path];
            else
            {
                sf = new SourceFileAnalyzed(PathHelpers.ToAbsoluteFilePath(path), Mono.Cecil.Cil.DocumentLanguage.Cpp);
                sf.Id = JavaProviderImpl.s_pIn.IdGenerator.GetNew();
                project.DicoSourceFiles[path] = sf;
            }
            return sf;
        }

        /// <summary>
        /// Declares the type in the source file, once; the lines are not known from bytecode, so
        /// the position is 0,0 like the other anchors without a line.
        /// </summary>
        public void handleSourceFile(String path, NodeAssemblyAnalyzed project)
        {
            handleSourceFile(path, project, 0, 0);
        }

        public void handleSourceFile(String path, NodeAssemblyAnalyzed project, uint beginLine, uint endLine)
        {
            if (Declfile == path)
                return;
            Declfile = path;
            AddSourceFileDecl(new PositionInSourceFile(GetSourceFile(project, path), beginLine, endLine));
        }

        /// <summary>
        /// Records one issue of an external tool as a field of this (synthetic) type. The field is
        /// named "tool|ruleset|rule|priority|message|package|class|method" and is declared at the
        /// issue's line of the file.
        /// </summary>
        public NodeFieldAnalyzed AddIssue(String file, int line, String rule, String package, String className, String method,
            int priority, String message, String tool, String ruleset)
        {
            NodeFieldAnalyzed issue = new NodeFieldAnalyzed(String.Join("|", tool, ruleset, rule, priority, message, package, className, method));
            issue.m_Id = (int)JavaProviderImpl.s_pIn.IdGenerator.GetNew();
            issue.m_Parent = this;
            issue.Declfile = file;
            list.Add(issue);
            if (GetAssemblyParent() != null)
                issue.AddSourceFileDecl(new PositionInSourceFile(GetSourceFile(GetAssemblyParent(), file), (uint)line, (uint)line));
            return issue;
        }

        /// <summary>
        /// The method whose repository id ("m(java.lang.String)") is name or fullName; artificial
        /// methods only when includeArtificial.
        /// </summary>
        public NodeBase getMethodMemberBySignaturePattern(String name, String fullName, bool includeArtificial)
        {
            foreach (NodeBase member in list)
            {
                NodeMethodAnalyzed method = member as NodeMethodAnalyzed;
                if (method != null && (method.GetRepoId() == name || method.GetRepoId() == fullName) &&
                    (includeArtificial || !method.isArtificial()))
                    return method;
            }
            return null;
        }

        public NodeBase getFieldMemberBySignaturePattern(String name, bool includeArtificial)
        {
            foreach (NodeBase member in list)
            {
                NodeFieldAnalyzed field = member as NodeFieldAnalyzed;
                if (field != null && field.m_Name == name && (includeArtificial || !field.isArtificial()))
                    return field;
            }
            return null;
        }

        /// <summary>
        /// Finds the method of a source signature such as "m(String,int)" or "m(List)": types as
        /// written, without package, outer class or generic arguments. The display names are
        /// compared first; then the one method with that name and parameter count is taken.
        /// </summary>
        public NodeMethodAnalyzed findMatchingMethodWithHeuristics(String signature)
        {
            String wanted = SimpleSignature(signature);
            NodeMethodAnalyzed candidate = null;
            int nbCandidates = 0;
            foreach (NodeBase member in list)
            {
                NodeMethodAnalyzed method = member as NodeMethodAnalyzed;
                if (method == null || method.isArtificial())
                    continue;
                String found = SimpleSignature(method.m_Name);
                if (found == wanted)
                    return method;
                if (found.Split('(')[0] == wanted.Split('(')[0] && ParameterCount(found) == ParameterCount(wanted))
                {
                    candidate = method;
                    nbCandidates++;
                }
            }
            return nbCandidates == 1 ? candidate : null;
        }

        /// <summary>
        /// "m&lt;T&gt;(java.util.Map$Entry, int[])" gives "m(Entry,int[])". Neither bytecode nor
        /// javancss names hold generic arguments in parameter types.
        /// </summary>
        private static String SimpleSignature(String signature)
        {
            String name = signature.Split('(')[0].Split('<')[0];
            String parameters = signature.Substring(signature.IndexOf('(') + 1).TrimEnd(')').Replace(" ", "");
            List<String> simple = new List<String>();
            if (parameters != "")
            {
                foreach (String parameter in parameters.Split(','))
                    simple.Add(parameter.Substring(parameter.LastIndexOfAny(new char[] { '.', '$' }) + 1));
            }
            return name + "(" + String.Join(",", simple) + ")";
        }

        private static int ParameterCount(String simpleSignature)
        {
            return simpleSignature.EndsWith("()") ? 0 : simpleSignature.Split(',').Length;
        }

        /// <summary>
        /// Takes the member out of the type and out of the used-by lists of what it uses.
        /// </summary>
        public void RemoveType(NodeBase member)
        {
            list.Remove(member);
            if (member.m_NodesThatIUse != null)
            {
                foreach (NodeBase used in member.m_NodesThatIUse)
                {
                    if (used.m_NodesWhichUseMe != null)
                        used.m_NodesWhichUseMe.Remove(member);
                }
            }
            member.m_Parent = null;
        }

        /// <summary>
        /// Application types only: members without a declaration file are declared in the type's.
        /// </summary>
        public void firstPass()
        {
            foreach (NodeBase member in list)
            {
                if (member is NodeMethodAnalyzed && ((NodeMethodAnalyzed)member).Declfile == null)
                    ((NodeMethodAnalyzed)member).Declfile = Declfile;
                else if (member is NodeFieldAnalyzed && ((NodeFieldAnalyzed)member).Declfile == null)
                    ((NodeFieldAnalyzed)member).Declfile = Declfile;
            }
        }

        /// <summary>
        /// Every type, framework or not: its links and those of its members are final.
        /// </summary>
        public void TransformChildren()
        {
            TransformListOfUserUsedToArray();
            foreach (NodeBase member in list)
                member.TransformListOfUserUsedToArray();
        }

        /// <summary>
        /// Application types only: the flags that depend on the whole method (entry point,
        /// finalizer) are set once all methods are known.
        /// </summary>
        public void secondPass()
        {
            foreach (NodeBase member in list)
            {
                if (member is NodeMethodAnalyzed)
                {
                    ((NodeMethodAnalyzed)member).SetAdditionalBooleanAttributes();
                    ((NodeMethodAnalyzed)member).secondPass();
                }
                else if (member is NodeFieldAnalyzed)
                    ((NodeFieldAnalyzed)member).secondPass();
            }
        }
    }
}
