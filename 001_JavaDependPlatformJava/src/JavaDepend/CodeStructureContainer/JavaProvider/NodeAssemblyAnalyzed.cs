/*
 * Models one Java project or jar as an analysis node. The constructor derives its kind, name,
 * project file path and module hash from a path string, and takes a unique id from the shared
 * generator. Per-file dependency counts and a source-file map keyed by full path are kept here,
 * and method nodes and the diagnostics holder type register their source files in that map.
 * Analysis runs firstPass and then secondPass over the child types, and secondPass ends by
 * gathering the distinct source files the types declare into SourceFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NDepend.CodeModel;
using NDepend.Helpers.SourceCode;
using NDepend.Helpers.SourceCode.DuringAnalysis;
using NDepend.Path;
using JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Project node built either from a "directory:"-prefixed folder or from a file path whose kind
    /// is detected by JavaProviderImpl.GetKind.
    /// </summary>
    public class NodeAssemblyAnalyzed : NDepend.Core.CodeModelImpl.PlatformAnalysis.NodeProjectForAnalysis
    {
        //-------------------------------------------------------
        //Attriutes
        //-------------------------------------------------------
        //Attriutes added by JavaDepend
        public AssemblyKind kind;
        public String outputFolder;
        String m_DirectoryPath;
        /// <summary>
        /// Setting the directory also recomputes HashPath as the MD5 of the path, so a HashPath
        /// assigned earlier is overwritten; assign HashPath afterwards to keep a custom value.
        /// </summary>
        public String DirectoryPath
        {
            get { return m_DirectoryPath; }
            set
            {
                m_DirectoryPath = value;
                m_HashPath = Tools.HashWithMD5(m_DirectoryPath);
            }
        }

        String m_HashPath;
        public String HashPath
        {
            get { return m_HashPath; }
            set
            {
                m_HashPath = value;
            }
        }
        /// <summary>
        /// Maps a source path to the paths it depends on, each with a reference count; filled by
        /// AddEdge.
        /// </summary>
        public Dictionary<String, Dictionary<String, int>> FilesDependencies = new Dictionary<String, Dictionary<String, int>>();
        /// <summary>
        /// Source files keyed by full path string. SetSourceMetrics on methods and
        /// GetClassFromDiagnostics look here first and add a new file with a fresh id only when the
        /// key is absent, so each path maps to one file object.
        /// </summary>
        public IDictionary<String, SourceFileAnalyzed> DicoSourceFiles = new Dictionary<String, SourceFileAnalyzed>();
        public HashSet<NodeTypeAnalyzed> artificialtypes = new HashSet<NodeTypeAnalyzed>();
        public List<String> sources = new List<String>();

        //-------------------------------------------------------
        //Constructor
        //-------------------------------------------------------
        public NodeAssemblyAnalyzed(String assemblypath)
        {
            // For "directory:/work/app/bin" the prefix is stripped and the name becomes "app", the
            // parent folder. The project file is /work/app/bin/desc.xml, and its hash serves as
            // the module hash.
            if (assemblypath.StartsWith("directory:"))
            {
                assemblypath = assemblypath.Substring("directory:".Length);
                DirectoryPath = assemblypath;
                DirectoryInfo d = new DirectoryInfo(assemblypath);

                kind = AssemblyKind.isDirectory;
                m_Name = d.Parent.Name;
                // It's not certain that the IL code will be loaded from 'assemblypath',
                // so we consider the project file path is the directory.
                IAbsoluteDirectoryPath dirPath = PathHelpers.ToAbsoluteDirectoryPath(assemblypath);
                IAbsoluteFilePath descFile = dirPath.GetChildFileWithName("desc.xml");
                SetProjectFilePath(descFile);
                SetMainModuleFileHash(AssemblyHashComputer.Go(descFile));
            }
            else
            {
                FileInfo fi = new FileInfo(assemblypath);
                IAbsoluteFilePath assPath = PathHelpers.ToAbsoluteFilePath(assemblypath);
                // The name comes from the project descriptor that matches the detected kind; if
                // the kind matches none of these branches, m_Name is left unchanged.
                kind = JavaProviderImpl.GetKind(assemblypath);
                if (kind == AssemblyKind.IsJar)
                    m_Name = assPath.FileNameWithoutExtension;
                else if (kind == AssemblyKind.IsEclipse)
                    m_Name = ComponentFile.EclipseInfo.GetEclipseProjectName(assPath.ToString());
                else if (kind == AssemblyKind.IsMaven)
                    m_Name = ComponentFile.MavenInfo.GetMavenProjectName(assPath.ToString());
                else if (kind == AssemblyKind.IsIntellij)
                    m_Name = ComponentFile.IntellijInfo.GetProjectName(assPath.ToString());
                else if (kind == AssemblyKind.isNetBeans)
                    m_Name = ComponentFile.NetBeansInfo.GetProjectName(assPath.ToString());
                else if (kind == AssemblyKind.isDirectory)
                    m_Name = fi.Name;
                if (assPath != null)
                    SetProjectFilePath(assPath);
                SetMainModuleFileHash(AssemblyHashComputer.Go(assPath));
            }
            // Every node, whatever form its path takes, is marked synthesized, gets version 1.0
            // and is flagged as having its source found.
            m_KindOfNode = NDepend.Core.CodeModelImpl.KindOfNode.BaseSynthesized;
            // Generate unique id for this node.
            m_Id = (int)JavaProviderImpl.s_pIn.IdGenerator.GetNew();
            SetVersion(new Version(1, 0));
            SetLanguageType(Mono.Cecil.Cil.DocumentLanguage.Cpp);

            SetSourceFound(true);
        }

        NodeTypeAnalyzed m_ExternalIssues = null;
        public List<String> externalJars = new List<String>();

        /// <summary>
        /// Returns one lazily created private class named "__Violations.__ExternalIssues" owned by
        /// this project, and later calls return the same instance. Its declaration points at
        /// position 0, 0 of a pseudo file keyed "c:\\diags" in DicoSourceFiles, which is created
        /// with a new id only if no entry exists yet.
        /// </summary>
        public NodeTypeAnalyzed GetClassFromDiagnostics()
        {
            String nameOfType = "__ExternalIssues";
            if (m_ExternalIssues == null)
            {
                m_ExternalIssues = new NodeTypeAnalyzed("__Violations.__ExternalIssues", "");
                m_ExternalIssues.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPrivate);
                m_ExternalIssues.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsClass);
                m_ExternalIssues.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsInternal);

                SourceFileAnalyzed ciFile = null;
                if (DicoSourceFiles.ContainsKey("c:\\diags"))
                    ciFile = DicoSourceFiles["c:\\diags"];
                else
                {
                    ciFile = new SourceFileAnalyzed(PathHelpers.ToAbsoluteFilePath("c:\\diags"),
                        Mono.Cecil.Cil.DocumentLanguage.Cpp);
                    ciFile.Id = JavaProviderImpl.s_pIn.IdGenerator.GetNew();
                    DicoSourceFiles["c:\\diags"] = ciFile;
                }
                PositionInSourceFile posInSrcFile = new PositionInSourceFile(ciFile, 0, 0);
                m_ExternalIssues.AddSourceFileDecl(posInSrcFile);
                m_ExternalIssues.SetAssemblyParent(this);
            }
            return m_ExternalIssues;
        }

        /// <summary>
        /// Only directory projects collect external jars: every *.jar below each given directory,
        /// searched recursively, is appended to externalJars. An error while enumerating one
        /// directory drops the rest of that directory, keeps the jars already added and moves on to
        /// the next. Overlapping directories can add the same jar twice.
        /// </summary>
        public void SetExternalJars(IList<IAbsoluteDirectoryPath> dirs)
        {
            if (kind == AssemblyKind.isDirectory)
            {
                foreach (IAbsoluteDirectoryPath curDir in dirs)
                {
                    try
                    {                        
                        var files = Directory.EnumerateFiles(curDir.ToString(), "*.jar", SearchOption.AllDirectories);
                        foreach (String currentFile in files)
                        {
                            this.externalJars.Add(currentFile);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        //-------------------------------------------------------
        //Methods
        //-------------------------------------------------------
        //method added by JavaDepend
        public void AddEdge(string source, string dest)
        {
            // Counts one reference from source to dest: calling AddEdge("A.java", "B.java") twice
            // leaves FilesDependencies["A.java"]["B.java"] equal to 2.
            Dictionary<String, int> dico = GetFilesDependencies(source);
            if (!dico.ContainsKey(dest))
                dico.Add(dest, 1);
            else
                dico[dest] = dico[dest] + 1;
        }

        /// <summary>
        /// Returns the inner map for path, creating and storing an empty one when it is missing, so
        /// even a pure lookup adds the path as a key.
        /// </summary>
        public Dictionary<String, int> GetFilesDependencies(String path)
        {
            if (FilesDependencies.ContainsKey(path))
                return FilesDependencies[path];
            else
            {
                Dictionary<String, int> dico = new Dictionary<String, int>();
                FilesDependencies[path] = dico;
                return dico;
            }
        }

        /// <summary>
        /// Runs each child type's first pass, except on framework projects, where nothing happens.
        /// </summary>
        public void firstPass()
        {
            if (!this.IsFramework)
                foreach (NodeTypeAnalyzed type in this.ListOfChildrenType)
                {
                    type.firstPass();
                }
        }

        /// <summary>
        /// Transforms the children of every type, framework projects included, then runs the
        /// per-type second pass only for non-framework projects, and fills SourceFiles last.
        /// Because of this order, the per-type passes see children that are already transformed.
        /// </summary>
        public void secondPass()
        {
            foreach (NodeTypeAnalyzed type in this.ListOfChildrenType)
            {
                type.TransformChildren();
                if (type.m_NodesThatIUse != null)
                {
                    foreach (NDepend.Core.CodeModelImpl.NodeBase u in type.m_NodesThatIUse)
                    {
                    }
                }
            }
            if (!this.IsFramework)
                foreach (NodeTypeAnalyzed type in this.ListOfChildrenType)
                {
                    type.secondPass();
                }
            setSourceDirs();
        }

        /*
         * Calcul des sources du projet 
         */
        private void setSourceDirs()
        {
            // Collects each distinct source file declared by any child type, in first-seen order,
            // and List.Contains makes the check linear per file. Types with no declaration list
            // are skipped, and a project without types ends with an empty array.
            List<SourceFile> listOfSourceFile = new List<SourceFile>();
            foreach (NDepend.Core.CodeModelImpl.NodeType type in this.ListOfChildrenType)
            {
                if (type.ListOfSourceFileDecl != null)
                {
                    foreach (IPositionInSourceFile p in type.ListOfSourceFileDecl)
                    {
                        if (!listOfSourceFile.Contains((SourceFile)p.SourceFile))
                            listOfSourceFile.Add((SourceFile)p.SourceFile);
                    }
                }
            }
            this.SourceFiles = listOfSourceFile.ToArray();
        }

    }
}
