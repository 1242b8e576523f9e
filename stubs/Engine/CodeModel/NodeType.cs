// Stands in for the analysis engine: a type node with its members, base class, implemented
// interfaces, the elements it tags as an annotation, and its type metrics.
using System.Collections.Generic;

namespace NDepend.Core.CodeModelImpl
{
    public abstract class NodeType : NodeBase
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
