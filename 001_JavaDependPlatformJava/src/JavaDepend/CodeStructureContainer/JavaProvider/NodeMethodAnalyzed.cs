/*
 * Holds the data recorded for a Java method node and the helpers that fill it. The constructor
 * keeps the raw name as the repository id and stores a short display name. No generic signature
 * can be set before that call, so AddTemplateSignature appends type parameters to the name later.
 * Counters driven during analysis raise the instruction count, the IL cyclomatic complexity and
 * the variable count, SetSourceMetrics attaches the source position and line metrics, and
 * secondPass converts the user list to an array. DependencyInfo is a plain record of six values,
 * collected in unresolvedtypes.
 */
using javancss;

using NDepend.Core.CodeModelImpl;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using org.objectweb.asm;
using NDepend.Helpers.SourceCode;
using NDepend.Helpers.SourceCode.DuringAnalysis;

using NDepend.Path;
using JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    public class DependencyInfo
    {
        public int m_opcode;
        public string m_owner;
        public string m_name;
        public string m_name2;
        public string m_desc;
        public bool m_field = false;

        /// <summary>
        /// Copies the six arguments unchanged into the matching fields.
        /// </summary>
        public DependencyInfo(int code, string owner, string name, string name2, string desc, bool field)
        {
            m_opcode = code;
            m_owner = owner;
            m_name = name;
            m_name2 = name2;
            m_desc = desc;
            m_field = field;
        }
    }

    public class NodeMethodAnalyzed : NDepend.Core.CodeModelImpl.NodeMethod
    {
        private List<Label> nestingLabels = new List<Label>();
        /// <summary>
        /// Running position counter used only by updateBcHash; it advances once per non-zero
        /// opcode.
        /// </summary>
        private int instructionOffsetForHash = 0;
        public bool visited = false;


        public List<DependencyInfo> unresolvedtypes = new List<DependencyInfo>();
        public List<string> unresolvedclasses = new List<string>();
        public List<string> unresolvedannotations = new List<string>();
        public string unresolvedreturn = null;

        private string m_repoid = null;
        private bool m_isArtificial = false;
        private string signature = null;

        public string Declfile = null;
        public uint DeclLine = 0;

        /// <summary>
        /// The type argument is not stored here. ILCC starts at 1, which AddControlInstruction then
        /// raises, and the node starts private.
        /// </summary>
        public NodeMethodAnalyzed(NodeTypeAnalyzed type, string name)
        {
            m_KindOfNode = NDepend.Core.CodeModelImpl.KindOfNode.Method;
            // The signature field is still null at this point, so the display name built here
            // never carries type parameters.
            m_Name = getDisplayName(name);
            this.m_repoid = name;
            SetILCC(1);
            SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPrivate);
        }

        public string GetRepoId()
        {
            return m_repoid;
        }

        public void setGenericSignature(string sig)
        {
            this.signature = sig;
        }

        /// <summary>
        /// Takes the source path from the parent type's first declaration, reuses or registers the
        /// matching file in the project's DicoSourceFiles, and records a position from firstLine to
        /// firstLine + ncss. With firstLine 40 and ncss 10, the span is 40 to 50 and lines of code
        /// become 9; when ncss is below 1, the second setter sets lines of code to 0. Comment lines
        /// are the sum of the multi-line, single-line and javadoc counts. Nothing changes when the
        /// parent has no declaration or firstLine is negative.
        /// </summary>
        public void SetSourceMetrics(javancss.FunctionMetric metrics, NodeAssemblyAnalyzed project)
        {
            if (m_Parent.ListOfSourceFileDecl != null && m_Parent.ListOfSourceFileDecl.Count > 0)
            {
                if (metrics.firstLine >= 0)
                {
                    String fullPath = m_Parent.ListOfSourceFileDecl[0].SourceFileImpl.FullPath.ToString();
                    SourceFileAnalyzed sf = null;
                    if (project.DicoSourceFiles.ContainsKey(fullPath))
                    {
                        sf = project.DicoSourceFiles[fullPath];
                    }
                    else
                    {
                        sf = new SourceFileAnalyzed(PathHelpers.ToAbsoluteFilePath(fullPath),
                            Mono.Cecil.Cil.DocumentLanguage.Cpp);
                        sf.Id = JavaProviderImpl.s_pIn.IdGenerator.GetNew();
                        project.DicoSourceFiles[sf.FullPath.ToString()] = sf;
                    }
                    AddSourceFileDecl(new PositionInSourceFile(sf, (uint)(metrics.firstLine), (uint)(metrics.firstLine + metrics.ncss)));
                    SetNbLinesOfCode((ushort)(metrics.ncss - 1));
                    if (metrics.ncss < 1)
                        this.SetNbLinesOfCode(0);
                    SetNbLinesOfComment((ushort)(metrics.multiLn + metrics.singleLn + metrics.javadocsLn));
                    SetCC((ushort)metrics.ccn);
                }
            }
        }

        public void setArtificial(bool b)
        {
            this.m_isArtificial = b;
        }

        public bool isArtificial()
        {
            return this.m_isArtificial;
        }

        /// <summary>
        /// Builds the short name from a dotted name that must contain '(':
        /// "com.acme.Foo.run(java.lang.String,int)" becomes "run(String,int)", and "run()" stays
        /// "run()" because the text after '(' is only ")". With a generic signature starting with
        /// '&lt;', each ';'-separated piece before typeParametersEnd contributes its text before
        /// the first ':'. A piece "T:Ljava/lang/Object" therefore yields "&lt;T&gt;", and the
        /// method is flagged generic.
        /// </summary>
        public string getDisplayName(string name)
        {
            StringBuilder sb = new StringBuilder();
            String templSign = "";
            if (signature != null)
                if (signature.IndexOf("<") == 0)
                {
                    String sign = signature;
                    int firstBracket = sign.IndexOf("<");
                    int lastBracket = SignatureBuilder.typeParametersEnd(sign);
                    if (firstBracket == 0 && lastBracket > 0)
                    {
                        sign = sign.Substring(firstBracket + 1, lastBracket - firstBracket - 1);
                        String[] subs = sign.Split(';');
                        if (subs.Length > 0)
                        {
                            for (int i = 0; i < subs.Length; i++)
                            {
                                int pos = subs[i].IndexOf(':');
                                if (pos > 0)
                                {
                                    if (i == 0)
                                        templSign = subs[i].Substring(0, pos);
                                    else
                                        templSign += "," + subs[i].Substring(0, pos);
                                }
                            }
                            templSign = "<" + templSign + ">";
                        }
                    }
                }
            if (templSign != "")
                this.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsGeneric);
            string[] spls = name.Split('(');
            string[] spls2 = spls[0].Split('.');
            sb.Append(spls2[spls2.Length - 1]).Append(templSign).Append("(");
            if (spls[1].Length > 1)
            {
                string input = spls[1].Split(')')[0];
                string[] spls3 = input.Split(',');
                for (int i = 0; i < spls3.Length; i++)
                {
                    if (i != 0)
                        sb.Append(",");
                    string[] spls4 = spls3[i].Split('.');
                    sb.Append(spls4[spls4.Length - 1]);
                }
            }
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Parses the signature the same way as getDisplayName and appends the result to m_Name, so
        /// "run(String)" becomes "run(String)&lt;T&gt;". Unlike getDisplayName it sets no generic
        /// flag, and a null signature or one not starting with '&lt;' appends nothing.
        /// </summary>
        public void AddTemplateSignature(String signature)
        {
            String templSign = "";
            if (signature != null)
                if (signature.IndexOf("<") == 0)
                {
                    String sign = signature;
                    int firstBracket = sign.IndexOf("<");
                    int lastBracket = SignatureBuilder.typeParametersEnd(sign);
                    if (firstBracket == 0 && lastBracket > 0)
                    {
                        sign = sign.Substring(firstBracket + 1, lastBracket - firstBracket - 1);
                        String[] subs = sign.Split(';');
                        if (subs.Length > 0)
                        {
                            for (int i = 0; i < subs.Length; i++)
                            {
                                int pos = subs[i].IndexOf(':');
                                if (pos > 0)
                                {
                                    if (i == 0)
                                        templSign = subs[i].Substring(0, pos);
                                    else
                                        templSign += "," + subs[i].Substring(0, pos);
                                }
                            }
                            templSign = "<" + templSign + ">";
                        }
                    }
                }
            m_Name += templSign;
        }

        /// <summary>
        /// Marks a non-static protected method named exactly "finalize()" as destroying instances
        /// and flags its parent type. A static method whose name starts with "main(" and which
        /// takes one parameter becomes an entry point. The finalize check only matches a name
        /// without appended type parameters.
        /// </summary>
        public void SetAdditionalBooleanAttributes()
        {
            if (!this.IsStatic && this.IsProtected && m_Name == ("finalize()"))
            {
                this.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsMethodThatDestroyInstance);
                this.m_Parent.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.HasDestroyInstanceMethod);
            }
            if (this.IsStatic && m_Name.StartsWith("main(") && this.NbParameters == 1)
                this.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsEntryPoint);
        }

        private void handleSourceFile()
        {
        }

        public void secondPass()
        {
            this.TransformListOfUserUsedToArray();
        }


        /// <summary>
        /// Skips opcode 0. Otherwise the offset grows by one and ILHash is overwritten with offset
        /// times opcode times the operand's hash code, narrowed to ushort, so the result depends on
        /// how many instructions came before.
        /// </summary>
        private void updateBcHash(int opcode, string operand)
        {
            if (opcode == 0/*Opcodes.NOP*/)
                return;
            this.instructionOffsetForHash += 1;
            this.ILHash = (ushort)(instructionOffsetForHash * opcode * operand.GetHashCode());
        }

        private void setFirstLine()
        {
        }

        public void endOfVisit()
        {
        }

        public void AddInstruction()
        {
            this.SetNbILInst(NbILInst + 1);
        }
        /// <summary>
        /// Counts the instruction and adds labels to ILCC: starting from the initial 1, a call with
        /// 2 gives 3.
        /// </summary>
        public void AddControlInstruction(int labels)
        {
            this.SetNbILInst(NbILInst + 1);
            this.SetILCC((ushort)(ILCC + labels));
        }

        public void addVar()
        {
            this.SetNbVariables((ushort)(NbVariables + 1));
        }
    }
}
