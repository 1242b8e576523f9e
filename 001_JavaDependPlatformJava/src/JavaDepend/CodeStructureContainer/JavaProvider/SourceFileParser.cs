// Reads the XML that the JavaParser program writes for one source file; its format is written down
// at the top of the program's stand-in, stubs/Tools/JavaParser.cs.
using System;
using System.Linq;
using System.Xml;
using JavaDepend.CodeStructureContainer.JavaProvider;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Turns the parser's XML for one source file into a type with its members and their
    /// positions in the source file, and imports the file's false-positive markers.
    /// </summary>
    public class SourceFileParser
    {
        public JavaProviderImpl m_ProviderImpl = null;

        //-------------------------------------------------------
        //Access flags of the class file format
        //-------------------------------------------------------
        private const int ACC_INTERFACE = 0x0200;
        private const int ACC_ANNOTATION = 0x2000;
        private const int ACC_ENUM = 0x4000;

        /// <summary>
        /// Returns null, with a warning, when the XML cannot be read.
        /// </summary>
        public NodeTypeAnalyzed Parse(String xmlFile, NodeAssemblyAnalyzed project, PlatformAnalysisInput pIn, String javaFile)
        {
            XmlElement root = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(xmlFile);
                root = doc.DocumentElement;
            }
            catch (Exception ex)
            {
                pIn.AnalysisLogger.LogWarning.lz("The parsed source file " + xmlFile + " cannot be read: " + ex.Message);
                return null;
            }

            String package = root.GetAttribute("package");
            NodeTypeAnalyzed type = Repository.ResolveType((package == "" ? "" : package + ".") + root.GetAttribute("name"), false, true, "");
            type.SetArtificial(false);
            type.visited = true;
            int access = AccessFlags(root.GetAttribute("modifiers"));
            String kind = root.GetAttribute("kind");
            if (kind == "interface")
                access |= ACC_INTERFACE;
            else if (kind == "annotation")
                access |= ACC_INTERFACE | ACC_ANNOTATION;
            else if (kind == "enum")
                access |= ACC_ENUM;
            type.SetNatureAttributes(access);
            // Types are public by default (see NodeTypeAnalyzed).
            Modifier visibility = ModifierUtils.visibilityFromAsm(access);
            if (visibility != Modifier.PUBLIC)
            {
                type.ResetBooleanAttribute(BooleanAttributes1.IsPublic);
                type.SetBooleanAttribute(visibility == Modifier.PRIVATE ? BooleanAttributes1.IsPrivate :
                    visibility == Modifier.PROTECTED ? BooleanAttributes1.IsProtected : BooleanAttributes1.IsInternal);
            }
            if (ModifierUtils.toModifierList(access).Contains(Modifier.FINAL))
                type.SetBooleanAttribute(BooleanAttributes1.IsSealed);
            if (root.GetAttribute("super") != "")
                type.supername = root.GetAttribute("super");
            type.handleSourceFile(javaFile, project, Line(root, "beginline"), Line(root, "endline"));
            NDepend.Helpers.SourceCode.SourceFile sourceFile = project.DicoSourceFiles[javaFile];

            foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
            {
                if (element.Name == "interface")
                    type.interfacesimplemented.Add(element.GetAttribute("name"));
                else if (element.Name == "field")
                {
                    String fieldType = SignatureBuilder.typeWithoutDimension(element.GetAttribute("type"));
                    int index = Repository.primitiveDataTypes.IndexOf(fieldType);
                    NodeFieldAnalyzed field = Repository.BuildField(element.GetAttribute("name"), type, Repository.ResolveType(fieldType, false, false, ""),
                        AccessFlags(element.GetAttribute("modifiers")), index == -1 ? 4 : Repository.primitiveDataTypesSizes[index]);
                    field.SetArtificial(false);
                    field.Declfile = javaFile;
                    field.AddSourceFileDecl(new NDepend.Helpers.SourceCode.PositionInSourceFile(sourceFile, Line(element, "line"), Line(element, "line")));
                }
                else if (element.Name == "method")
                {
                    String signature = element.GetAttribute("signature");
                    NodeMethodAnalyzed method = Repository.ResolveMethod(type, signature, signature, true, "", false);
                    Repository.SetAccess(method, AccessFlags(element.GetAttribute("modifiers")));
                    if (element.GetAttribute("name") == type.SimpleName)
                        method.SetBooleanAttribute(BooleanAttributes1.IsConstructor);
                    method.SetNbParameters((ushort)(signature.EndsWith("()") ? 0 : signature.Split(',').Length));
                    method.Declfile = javaFile;
                    method.DeclLine = Line(element, "beginline");
                }
            }

            if (m_ProviderImpl != null)
            {
                // javancss gives the comment lines of the type, and the lines of code, comment
                // lines, complexity and position in the file of its methods. SourceInfos adds the
                // type's comment lines to its project, which AnalyzeSources does again on return.
                type.SetAssemblyParent(project);
                uint projectComments = project.NbLinesOfComment;
                m_ProviderImpl.SourceInfos(type, javaFile);
                project.SetNbLinesOfComment(projectComments);
                m_ProviderImpl.CheckFalsePositives(project, javaFile);
            }
            return type;
        }

        private static uint Line(XmlElement element, String name)
        {
            uint line = 0;
            uint.TryParse(element.GetAttribute(name), out line);
            return line;
        }

        /// <summary>
        /// "public static final" gives 0x0019, as in a class file.
        /// </summary>
        private static int AccessFlags(String modifiers)
        {
            int access = 0;
            foreach (String modifier in modifiers.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                switch (modifier)
                {
                    case "public": access |= 0x0001; break;
                    case "private": access |= 0x0002; break;
                    case "protected": access |= 0x0004; break;
                    case "static": access |= 0x0008; break;
                    case "final": access |= 0x0010; break;
                    case "abstract": access |= 0x0400; break;
                }
            }
            return access;
        }
    }
}
