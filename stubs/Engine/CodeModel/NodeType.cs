// Stands in for the analysis engine: a type node with its members, base class, implemented
// interfaces, the elements it tags as an annotation, and its type metrics. Lines of code and
// complexity are the sums of its methods'. LCOM is 1 - Sum(MF) / (M * F) and LCOMHS is
// (M - Sum(MF) / F) / (M - 1), with M its methods, F its instance fields and Sum(MF) the count of
// the pairs of a field and a method of the type that uses it.
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;

namespace NDepend.Core.CodeModelImpl
{
    public abstract class NodeType : NodeBase, IType
    {
        /// <summary>The dotted name, set by the platform that creates the type.</summary>
        protected string m_FullName;
        private NodeType m_BaseClass;
        private ushort m_DepthOfInheritance;
        private uint m_SizeOfInst;

        /// <summary>The methods and fields of the type.</summary>
        public readonly List<NodeBase> ListOfChildren = new List<NodeBase>();
        public readonly List<NodeType> ListOfInterfacesImplemented = new List<NodeType>();
        public readonly List<NodeBase> ListOfNodesTaggedAsAttribute = new List<NodeBase>();

        public override string FullName { get { return m_FullName; } }

        /// <summary>Set by the engine when it builds the namespaces from the type names.</summary>
        internal NodeNamespace m_ParentNamespace;

        internal override NodeBase ParentNode { get { return (NodeBase)m_ParentNamespace ?? m_Parent; } }
        internal override uint? LinesOfCode { get { return SumOf(ListOfChildren.Select(child => child.LinesOfCode)); } }

        public INamespace ParentNamespace { get { return m_ParentNamespace; } }
        public ICppProject ParentProject { get { return m_Parent as NodeProject; } }
        /// <summary>The outer type of a nested type "a.Outer$Inner"; null for a top-level type.</summary>
        public IType ParentType { get { return m_FullName.LastIndexOf('$') > 0 ? ParentNamespace.ChildTypes.WithFullName(m_FullName.Substring(0, m_FullName.LastIndexOf('$'))).FirstOrDefault() : null; } }
        public bool IsEnumeration { get { return Has(BooleanAttributes1.IsEnumeration); } }
        public bool IsSealed { get { return Has(BooleanAttributes1.IsSealed); } }
        public uint? CyclomaticComplexity { get { return SumOf(ChildMethods.Select(method => method.CyclomaticComplexity)); } }
        public IEnumerable<ICodeElement> DirectChildren { get { return ListOfChildren; } }
        public IEnumerable<IMethod> ChildMethods { get { return ListOfChildren.OfType<IMethod>(); } }
        public uint NbMethods { get { return (uint)ChildMethods.Count(); } }
        public uint NbFields { get { return (uint)ListOfChildren.Count(child => child is NodeField); } }
        public uint NbTypesUsingMe { get { return (uint)TypesUsingMe.Count(); } }
        public uint NbTypesUsed { get { return (uint)TypesUsed.Count(); } }
        /// <summary>The members of other types that the methods use.</summary>
        public uint ABT { get { return (uint)ListOfChildren.OfType<NodeMethod>().SelectMany(method => method.Uses).Where(node => node.IsMember && node.m_Parent != this).Distinct().Count(); } }
        public double? LCOM { get { return NbMethods == 0 || InstanceFields.Count == 0 ? null : 1 - SumMF / (NbMethods * InstanceFields.Count); } }
        public double? LCOMHS { get { return NbMethods < 2 || InstanceFields.Count == 0 ? null : (NbMethods - SumMF / InstanceFields.Count) / (NbMethods - 1.0); } }

        private List<NodeField> InstanceFields { get { return ListOfChildren.OfType<NodeField>().Where(f => !f.IsStatic).ToList(); } }
        private double SumMF { get { return InstanceFields.Sum(f => f.UsedBy.Count(node => node is NodeMethod && node.m_Parent == this)); } }

        /// <summary>The other types that this type or its members use, or that use them.</summary>
        internal IEnumerable<NodeType> TypesUsed { get { return TypesOf(Uses.Concat(ListOfChildren.SelectMany(child => child.Uses))); } }
        internal IEnumerable<NodeType> TypesUsingMe { get { return TypesOf(UsedBy.Concat(ListOfChildren.SelectMany(child => child.UsedBy))); } }

        private IEnumerable<NodeType> TypesOf(IEnumerable<NodeBase> nodes)
        {
            return nodes.Select(node => node as NodeType ?? node.m_Parent as NodeType).Where(type => type != null && type != this).Distinct();
        }

        public NodeType BaseClass { get { return m_BaseClass; } }
        public bool IsNested { get { return Has(BooleanAttributes1.IsNested); } }
        public bool IsNestedType { get { return Has(BooleanAttributes1.IsNestedType); } }
        public bool IsInterface { get { return Has(BooleanAttributes1.IsInterface); } }
        public bool IsAnnotationClass { get { return Has(BooleanAttributes1.IsAttributeClass); } }
        public ushort DepthOfInheritance { get { return m_DepthOfInheritance; } }
        public uint SizeOfInst { get { return m_SizeOfInst; } }

        public void SetBaseClass(NodeType baseClass)
        {
            m_BaseClass = baseClass;
        }

        public void AddInterfaceThatIImplement(NodeType anInterface)
        {
            if (!ListOfInterfacesImplemented.Contains(anInterface))
                ListOfInterfacesImplemented.Add(anInterface);
        }

        public void AddNodeThatITagAsAttribute(NodeBase node)
        {
            if (!ListOfNodesTaggedAsAttribute.Contains(node))
                ListOfNodesTaggedAsAttribute.Add(node);
        }

        public void SetDepthOfInheritance(ushort depth)
        {
            m_DepthOfInheritance = depth;
        }

        public void SetSizeOfInst(uint size)
        {
            m_SizeOfInst = size;
        }
    }
}
