// Stands in for the analysis engine: method and field nodes with the metrics and links that the
// platform sets on them. A method's lines of code and comments are known where its source was
// read; its complexity is that of the source then, else that of the bytecode, and is not measured
// in third-party code, whose bodies are not read.
using System.Collections.Generic;
using System.Linq;
using NDepend.CodeModel;

namespace NDepend.Core.CodeModelImpl
{
    public abstract class NodeMethod : NodeLeaf, IMethod
    {
        private uint m_NbILInst;
        private ushort m_ILCC;
        private ushort m_NbVariables;
        private ushort m_BCNestingDepth;
        private ushort m_NbParameters;
        private uint m_NbLinesOfCode;
        private ushort m_CC;

        /// <summary>A hash of the method's instructions, to tell a changed body.</summary>
        public ushort ILHash;
        public NodeType ReturnType;

        public uint NbILInst { get { return m_NbILInst; } }
        public ushort ILCC { get { return m_ILCC; } }
        public ushort NbVariables { get { return m_NbVariables; } }
        public ushort BCNestingDepth { get { return m_BCNestingDepth; } }
        public ushort NbParameters { get { return m_NbParameters; } }
        public uint NbLinesOfCode { get { return m_NbLinesOfCode; } }
        public ushort CC { get { return m_CC; } }
        public bool IsConstructor { get { return Has(BooleanAttributes1.IsConstructor); } }
        public bool IsPropertyGetter { get { return Has(BooleanAttributes1.IsPropertyGetter); } }
        public bool IsPropertySetter { get { return Has(BooleanAttributes1.IsPropertySetter); } }

        public uint? CyclomaticComplexity { get { return IsInFrameworkProject ? null : (uint?)(ListOfSourceFileDecl != null ? m_CC : m_ILCC); } }
        public uint NbMethodsCalled { get { return (uint)Uses.Count(node => node is NodeMethod); } }
        public uint NbMethodsCallingMe { get { return (uint)UsedBy.Count(node => node is NodeMethod); } }
        internal override uint? LinesOfCode { get { return ListOfSourceFileDecl != null ? m_NbLinesOfCode : (uint?)null; } }

        public void SetNbILInst(uint nb) { m_NbILInst = nb; }
        public void SetILCC(ushort cc) { m_ILCC = cc; }
        public void SetNbVariables(ushort nb) { m_NbVariables = nb; }
        public void SetBCNestingDepth(ushort depth) { m_BCNestingDepth = depth; }
        public void SetNbParameters(ushort nb) { m_NbParameters = nb; }
        public void SetNbLinesOfCode(uint nb) { m_NbLinesOfCode = nb; }
        public void SetCC(ushort cc) { m_CC = cc; }
    }

    public abstract class NodeField : NodeLeaf, IField
    {
        public NodeType IsOfType;
        public readonly List<NodeMethod> ListOfMethodsThatWriteMe = new List<NodeMethod>();

        /// <summary>An enum constant: a field of an enumeration, of that enumeration's type.</summary>
        public bool IsEnumValue { get { return ParentType.IsEnumeration && IsOfType == m_Parent; } }

        public void AddMethodThatWriteMe(NodeMethod method)
        {
            if (!ListOfMethodsThatWriteMe.Contains(method))
                ListOfMethodsThatWriteMe.Add(method);
        }
    }
}
