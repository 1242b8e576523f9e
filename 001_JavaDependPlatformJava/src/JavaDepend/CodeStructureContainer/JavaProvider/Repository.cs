using System;
using System.Collections.Generic;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// The global table of one analysis: every type met in the bytecode, by its dotted full name,
    /// with its members, the pseudo-libraries by path, and the rules read from annotations. Types
    /// and members are created on first reference and completed when their class file is read.
    /// The tables belong to the analysis input in JavaProviderImpl.s_pIn: a new input starts
    /// empty tables, so a second analysis in the same process does not see the first one.
    /// </summary>
    public static class Repository
    {
        //-------------------------------------------------------
        //Access flags of the class file format
        //-------------------------------------------------------
        private const int ACC_STATIC = 0x0008;
        private const int ACC_ABSTRACT = 0x0400;
        private const int ACC_SYNTHETIC = 0x1000;

        private static PlatformAnalysisInput s_Owner;
        private static Dictionary<String, NodeTypeAnalyzed> s_Types;
        private static Dictionary<String, NodeAssemblyAnalyzed> s_Libs;
        private static List<CQLConstraintHolder> s_CqlQueries;
        private static bool s_SecondPhase;

        /// <summary>
        /// Primitive type names, and at the same index the size in bytes of a value.
        /// </summary>
        public static readonly List<String> primitiveDataTypes = new List<String> { "boolean", "byte", "char", "short", "int", "long", "float", "double", "void" };
        public static readonly List<int> primitiveDataTypesSizes = new List<int> { 1, 1, 2, 2, 4, 8, 4, 8, 0 };

        /// <summary>
        /// Set once the first pass over the application's bytecode is over.
        /// </summary>
        public static bool secondPhase
        {
            get { CheckOwner(); return s_SecondPhase; }
            set { CheckOwner(); s_SecondPhase = value; }
        }

        public static List<CQLConstraintHolder> cqlQueries
        {
            get { CheckOwner(); return s_CqlQueries; }
        }

        private static void CheckOwner()
        {
            if (s_Types != null && s_Owner == JavaProviderImpl.s_pIn)
                return;
            s_Owner = JavaProviderImpl.s_pIn;
            s_Types = new Dictionary<String, NodeTypeAnalyzed>();
            s_Libs = new Dictionary<String, NodeAssemblyAnalyzed>();
            s_CqlQueries = new List<CQLConstraintHolder>();
            s_SecondPhase = false;
        }

        //-------------------------------------------------------
        //Types
        //-------------------------------------------------------
        /// <summary>
        /// Finds or creates the type named "a/b/C" or "a.b.C". A type created here stays artificial
        /// until its class file is read. isBaseClass marks it as a class; isDefinition means the
        /// name comes from a class header (its own, or an inner-class entry of its outer class),
        /// and then generics is the display suffix of its type parameters, e.g. "&lt;K,V&gt;".
        /// </summary>
        public static NodeTypeAnalyzed ResolveType(String name, bool isBaseClass, bool isDefinition, String generics)
        {
            CheckOwner();
            String fullName = name.Replace('/', '.');
            NodeTypeAnalyzed type;
            if (!s_Types.TryGetValue(fullName, out type))
            {
                type = new NodeTypeAnalyzed(fullName, isDefinition ? generics : "");
                type.SetArtificial(true);
                s_Types[fullName] = type;
            }
            else if (isDefinition && generics != "" && !type.visited)
                type.m_Name = type.m_Name.Split('<')[0] + generics;
            if (isBaseClass)
                type.SetBooleanAttribute(BooleanAttributes1.IsClass);
            return type;
        }

        public static NodeTypeAnalyzed FindClass(String name)
        {
            CheckOwner();
            NodeTypeAnalyzed type;
            s_Types.TryGetValue(name.Replace('/', '.'), out type);
            return type;
        }

        /// <summary>
        /// A copy, so the caller may resolve new types while walking it. With onlyVisited, only
        /// the types whose class file was read.
        /// </summary>
        public static HashSet<NodeTypeAnalyzed> getAllClasses(bool onlyVisited)
        {
            CheckOwner();
            HashSet<NodeTypeAnalyzed> classes = new HashSet<NodeTypeAnalyzed>();
            foreach (NodeTypeAnalyzed type in s_Types.Values)
            {
                if (!onlyVisited || type.visited)
                    classes.Add(type);
            }
            return classes;
        }

        //-------------------------------------------------------
        //Members
        //-------------------------------------------------------
        /// <summary>
        /// Finds the field of the type, or with create makes an artificial one: a field that the
        /// bytecode reaches but that the type's class file (if read) does not declare.
        /// </summary>
        public static NodeFieldAnalyzed ResolveField(NodeTypeAnalyzed type, String name, bool create)
        {
            NodeFieldAnalyzed field = (NodeFieldAnalyzed)type.getFieldMemberBySignaturePattern(name, true);
            if (field == null && create)
            {
                field = new NodeFieldAnalyzed(name);
                field.SetArtificial(true);
                AddMember(type, field);
            }
            return field;
        }

        /// <summary>
        /// Same for a method, found by its name "m(int)" or its full name.
        /// </summary>
        public static NodeMethodAnalyzed ResolveMethod(NodeTypeAnalyzed type, String name, String fullName, bool create, String signature, bool artificial)
        {
            NodeMethodAnalyzed method = (NodeMethodAnalyzed)type.getMethodMemberBySignaturePattern(name, fullName, true);
            if (method == null && create)
            {
                method = new NodeMethodAnalyzed(type, name);
                method.setArtificial(artificial);
                if (signature != "")
                    method.setGenericSignature(signature);
                AddMember(type, method);
            }
            return method;
        }

        /// <summary>
        /// Declares a method read from the class file: its flags, parameter count, thrown types,
        /// return type and type parameters. A method already reached by a call is completed.
        /// </summary>
        public static NodeMethodAnalyzed BuildMethod(String name, String fullName, NodeTypeAnalyzed type, bool isConstructor, int access, String[] exceptions, String desc, String signature)
        {
            NodeMethodAnalyzed method = ResolveMethod(type, name, fullName, true, "", false);
            method.setArtificial(false);
            method.setGenericSignature(signature);
            method.m_Name = method.getDisplayName(name);
            SetAccess(method, access);
            if (isConstructor)
                method.SetBooleanAttribute(BooleanAttributes1.IsConstructor);
            method.SetNbParameters((ushort)SignatureBuilder.getParameterTypes(desc).Count);
            String returnType = SignatureBuilder.typeWithoutDimension(SignatureBuilder.getReturnType(desc));
            method.unresolvedreturn = returnType == "void" ? null : returnType;
            if (exceptions != null)
            {
                foreach (String exception in exceptions)
                    method.unresolvedclasses.Add(exception.Replace('/', '.'));
            }
            return method;
        }

        /// <summary>
        /// Declares a field read from the class file. The size of an instance field adds to the
        /// size of an instance of its type.
        /// </summary>
        public static NodeFieldAnalyzed BuildField(String name, NodeTypeAnalyzed owner, NodeTypeAnalyzed fieldType, int access, int size)
        {
            NodeFieldAnalyzed field = ResolveField(owner, name, true);
            field.IsOfType = fieldType;
            SetAccess(field, access);
            if ((access & ACC_STATIC) == 0)
                owner.SetSizeOfInst(owner.SizeOfInst + (uint)size);
            return field;
        }

        /// <summary>
        /// Members are private by default (see NodeMethodAnalyzed and NodeFieldAnalyzed).
        /// </summary>
        internal static void SetAccess(NodeBase member, int access)
        {
            Modifier visibility = ModifierUtils.visibilityFromAsm(access);
            if (visibility != Modifier.PRIVATE)
            {
                member.ResetBooleanAttribute(BooleanAttributes1.IsPrivate);
                if (visibility == Modifier.PUBLIC)
                    member.SetBooleanAttribute(BooleanAttributes1.IsPublic);
                else if (visibility == Modifier.PROTECTED)
                    member.SetBooleanAttribute(BooleanAttributes1.IsProtected);
                else
                    member.SetBooleanAttribute(BooleanAttributes1.IsInternal);
            }
            if ((access & ACC_STATIC) != 0)
                member.SetBooleanAttribute(BooleanAttributes1.IsStatic);
            if ((access & ACC_ABSTRACT) != 0)
                member.SetBooleanAttribute(BooleanAttributes1.IsAbstract);
            if ((access & ACC_SYNTHETIC) != 0)
                member.SetBooleanAttribute(BooleanAttributes1.IsGeneratedByCompiler);
        }

        private static void AddMember(NodeTypeAnalyzed type, NodeBase member)
        {
            member.m_Id = (int)JavaProviderImpl.s_pIn.IdGenerator.GetNew();
            member.m_Parent = type;
            type.list.Add(member);
        }

        /// <summary>
        /// The methods and fields of every type, read as they are now.
        /// </summary>
        public static IEnumerable<NodeBase> getAll()
        {
            CheckOwner();
            foreach (NodeTypeAnalyzed type in s_Types.Values)
            {
                foreach (NodeBase member in type.list)
                    yield return member;
            }
        }

        /// <summary>
        /// The same members, copied, so the caller may change the links while walking them.
        /// </summary>
        public static List<NodeBase> getAllMembers()
        {
            return new List<NodeBase>(getAll());
        }

        //-------------------------------------------------------
        //Libraries
        //-------------------------------------------------------
        /// <summary>
        /// The project node of a library jar or pseudo-library, made once per path.
        /// </summary>
        public static NodeAssemblyAnalyzed ResolveLib(String path)
        {
            CheckOwner();
            NodeAssemblyAnalyzed lib;
            if (!s_Libs.TryGetValue(path, out lib))
            {
                lib = new NodeAssemblyAnalyzed(path);
                s_Libs[path] = lib;
            }
            return lib;
        }
    }
}
