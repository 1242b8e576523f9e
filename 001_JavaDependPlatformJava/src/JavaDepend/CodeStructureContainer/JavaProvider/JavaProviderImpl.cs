using Mono.Cecil.Cil;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using NDepend.Core;
using NDepend.Core.CodeModelComparison;
using NDepend.Core.CodeModelImpl;
using NDepend.Core.AnalysisBase;
using NDepend.Core.ProjectImpl;
using NDepend.Path;
using NDepend.Helpers;
using NDepend.Product.Persistence;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;
using JavaDepend.Platform.Java.ComponentFile;
using NDepend.Attributes;
using NDepend.Core.CodeModelImpl.PlatformAnalysis;
using NDepend.Helpers.SourceCode;
using NDepend.Helpers.SourceCode.DuringAnalysis;
using NDepend.Project;
using System.Diagnostics;
using UMLChecker.Parser;
using JavaDepend.CodeStructureContainer;

namespace JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Instances keep per-run state in their collections and never clear them, so each Go call on
    /// one instance adds to what earlier calls left. The static s_pIn and currentAssembly are
    /// shared by every instance.
    /// </summary>
    public class JavaProviderImpl : IPlatformAnalysis
    {
        /// <summary>
        /// JVM opcodes for putstatic and putfield. DetectDependencies compares
        /// DependencyInfo.m_opcode with them to tell a field write from any other field access.
        /// </summary>
        private const int PUTSTATIC = 179;
        private const int PUTFIELD = 181;

        /// <summary>
        /// Maps a jar entry name such as "org/x/Y.class" to the full path of the jar holding it.
        /// createFwkLibMap builds it during Go and it is null before that, so resolveLibIfNecessary
        /// and resolveLibForArtificial must only run after that step. When two jars hold the same
        /// entry, the jar read last wins.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> fwkLibMap;
        /// <summary>
        /// Input of the latest Go call. It is static, so every instance and every helper here reads
        /// the same value: output folder, logger, id generator and exclusions all come from it.
        /// </summary>
        public static PlatformAnalysisInput s_pIn;
        /// <summary>
        /// Project whose classes are being read or linked. AnalyzeLib and DetectDependencies set it
        /// before they parse or resolve that project's classes.
        /// </summary>
        public static NodeProjectForAnalysis currentAssembly;

        /// <summary>
        /// Caches whether a package directory under a search directory exists, keyed by its full
        /// path, so ResolveSourceFile asks the disk about each directory only once per instance.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, bool> sourceMap = new System.Collections.Generic.Dictionary <string,bool>();
        private System.Collections.Generic.Dictionary<string,NodeAssemblyAnalyzed> filesByProject = new System.Collections.Generic.Dictionary<string,NodeAssemblyAnalyzed>();
        /// <summary>
        /// Search directories in which ResolveSourceFile found a type's .java file, per project. Go
        /// runs PMD over these directories for projects that have no ProjectDescription.
        /// </summary>
        private System.Collections.Generic.Dictionary<NodeAssemblyAnalyzed, System.Collections.Generic.HashSet<string>> dirsByProject = new System.Collections.Generic.Dictionary<NodeAssemblyAnalyzed, System.Collections.Generic.HashSet<string>>();
        /// <summary>
        /// .java paths found by AnalyzeSources and ResolveSourceFile. Go hashes each one into
        /// fileshash, and RunCheckStyle and RunPMD check each one.
        /// </summary>
        private System.Collections.Generic.List<string> allfiles = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Bytecode paths: the jar (or the jar generated from an apk) of each jar project, plus
        /// every file under a project's class folder. RunFindBugs runs once per entry.
        /// </summary>
        private System.Collections.Generic.List<string> allbytecodes = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Content hash of each source file of this run, filled in Go once all files are known.
        /// RunCheckStyle and RunPMD compare it with the hash stored in their index.txt to skip
        /// unchanged files, then store it back.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, uint> fileshash = new System.Collections.Generic.Dictionary<string, uint>();
        /// <summary>
        /// ProjectDescription per project path (build file or folder), filled while Go reads its
        /// inputs. It supplies the output folder and source folders of the NodeAssemblyAnalyzed
        /// made for that path.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, ProjectDescription> projectDescriptions = new System.Collections.Generic.Dictionary<string, ProjectDescription>();
        /// <summary>
        /// Directories gathered from project libraries, project folders and
        /// DirsWhereToFindProjects. The same list feeds three steps: the jar scan in
        /// createFwkLibMap, the source analysis in AnalyzeSources and the .java lookup in
        /// ResolveSourceFile.
        /// </summary>
        private System.Collections.Generic.List<string> directories = new System.Collections.Generic.List<string>();
        /// <summary>
        /// First directory in which ResolveSourceFile found a source of each project;
        /// FutfillDependencies writes it as the project's src attribute.
        /// </summary>
        private System.Collections.Generic.Dictionary<NodeAssemblyAnalyzed, string> sources = new System.Collections.Generic.Dictionary<NodeAssemblyAnalyzed, string>();
        /// <summary>
        /// Paths already scanned by CheckFalsePositives, so a file reached again through another
        /// call adds its markers only once.
        /// </summary>
        private HashSet<string> treatedFilesForFalsepositives = new HashSet<string>();
        /// <summary>
        /// Projects returned by Go. Besides the projects Go builds, resolveLibIfNecessary,
        /// resolveLibForArtificial and CheckDesign append library and Externals projects, each at
        /// most once because every add checks Contains first.
        /// </summary>
        List<NodeProjectForAnalysis> list = new List<NodeProjectForAnalysis>();
        /// <summary>
        /// Code rules built by fillCQLQueries and returned with the projects from Go; entries keep
        /// adding up across calls.
        /// </summary>
        public IDictionary<CodeRuleAttribute, NodeBase> pCqlQueries = new Dictionary<CodeRuleAttribute, NodeBase>();
        /// <summary>
        /// Plugin switches read from the options in Go. They are only ever set to true and never
        /// reset, and the three tool switches are only set while isRunAsync is still false.
        /// </summary>
        bool isPMDEnabled = false;
        bool isCheckStyleEnabled = false;
        bool isFindBugsEnabled = false;
        bool isFromVisualNDepend = false;
        bool isRunAsync = false;

        public void CheckFalsePositives(NodeAssemblyAnalyzed project,string filePath)
        {

            // Each path is handled once per instance, however many times this is called for it.
            if(!treatedFilesForFalsepositives.Contains(filePath))
            {
                treatedFilesForFalsepositives.Add(filePath);
                int lineNumber = 1, start = 0,end=0;
                bool read = false;
                string ruleName = "";
                // Issues go to the project's diagnostics type, not to the type declared in the
                // file.
                var jType = project.GetClassFromDiagnostics();

                foreach(string line in System.IO.File.ReadLines(filePath))
                {
                    if (line.Contains("jarchitect-falsepositive:"))
                    {
                        // Everything after the first colon of the line becomes the rule name,
                        // trailing text or spaces included.
                        ruleName = line.Substring(line.IndexOf(":")+1);
                        start = lineNumber;
                        read = true;
                   
                    }
                    // While a marker is open, blank lines and // comment lines, the marker line
                    // itself included when it is a // comment, move end to the current line
                    // number.
                    if(read && (line=="" || line.Trim().StartsWith("//")))
                    {
                        end = lineNumber;
                    }
                    else if(read)
                    {
                        // The first line that is neither blank nor a // comment closes the marker:
                        // end moves one past the last comment or blank line, which is this line
                        // when the lines run on without a gap, and the issue is added.
                        end++;
                        NodeFieldAnalyzed issue = jType.AddIssue(filePath, start, ruleName + ":" + start.ToString() + ":" + end.ToString(), "", "", "", 0, "", "FalsePositives", "");
                      
                        read = false;

                    }
                    lineNumber++;


                }
            }

        }

        /// <summary>
        /// Builds a per-project file-to-file dependency graph from the type and method use links,
        /// then writes it as dependencies.xml under the Sonar output folder. The file is
        /// overwritten on every run. Files are listed in the ordinal order of their paths, not in
        /// the order in which the types were read (that of the file system's listing of a jar's
        /// extracted classes), so the same input gives the same file.
        /// </summary>
        private void FutfillDependencies(System.Collections.Generic.List<NodeProjectForAnalysis> list)
        {


            ///First, link an assembly to the dependencies files

            foreach (NodeProjectForAnalysis projectForAnalysis in list)
            {


                // Framework projects (libraries, JRE, Externals) get no file edges; only types of
                // analysed projects are linked.
                if (!projectForAnalysis.IsFrameworkProject)
                {
                    var lstTypes = projectForAnalysis.ListOfChildrenType;
                    for (int typeCount = lstTypes.Count, typeIndex = 0; typeIndex < typeCount; typeIndex++)
                    {



                        var type = lstTypes[typeIndex];
                         // Only types with a declaring source file and a use list take part,
                         // because every edge joins two files.
                         if (type is NodeTypeAnalyzed jtype && jtype.Declfile != null && jtype.NodesThatIUse != null)
                        {
                            string source = jtype.Declfile;
                            foreach(var use in jtype.NodesThatIUse)
                            {
                                // A type-level use becomes an edge from this type's file to the
                                // used type's file. AddEdge records the pair in FilesDependencies,
                                // whose value is written below as the weight.
                                if (use is NodeTypeAnalyzed u && u.Declfile!=null)
                                    ((NodeAssemblyAnalyzed)projectForAnalysis).AddEdge(source, u.Declfile);
                            }

                            if (type is NodeTypeAnalyzed nTypeA && nTypeA.list != null)
                            {

                                for (int memberIndex = 0; memberIndex < nTypeA.list.Count; memberIndex++)
                                {
                                    var member = nTypeA.list[memberIndex];
                                    // Method-level uses add edges too, but only towards other
                                    // methods that have a known file. Field and type uses from
                                    // inside a method are not followed here.
                                    if (member != null && member is NodeMethodAnalyzed meth && meth.Declfile!=null && member.NodesThatIUse!=null)
                                    {
                                        var method = member as NodeMethodAnalyzed;
                                        string source1 = meth.Declfile;
                                        foreach (var use in method.NodesThatIUse)
                                        {
                                            if (use is NodeMethodAnalyzed u && u.Declfile != null)
                                                ((NodeAssemblyAnalyzed)projectForAnalysis).AddEdge(source1, u.Declfile);
                                        }
                                    }

                                }



                            }
                        }

                   }
                }
            }
            StringBuilder builder = new StringBuilder();
            builder.Append("<Projects>");
            // The foreach casts every entry of list to NodeAssemblyAnalyzed, so all entries must
            // be of that type.
            foreach (NodeAssemblyAnalyzed projectForAnalysis in list)
            {
                 if (!projectForAnalysis.IsFrameworkProject)
                 {
                    var src = "";
                    // Projects for which ResolveSourceFile found no source directory get an empty
                    // src attribute.
                    if (sources.ContainsKey(projectForAnalysis) ) src=sources[projectForAnalysis];
                    builder.Append("<Project ");
                    builder.Append(" name='");
                    builder.Append(projectForAnalysis.m_Name);
                    builder.Append("' src='");
                    builder.Append(src);
                    builder.Append("'>");
                    // Source files and their targets are both sorted with ordinal comparison, so
                    // "B.java" comes before "a.java" because upper-case letters have lower code
                    // points.
                    foreach(var sourceFile in new SortedSet<string>((projectForAnalysis as NodeAssemblyAnalyzed).FilesDependencies.Keys, StringComparer.Ordinal))
                    {
                        builder.Append("<Dependencies ");
                        builder.Append(" path='");
                        builder.Append(sourceFile);
                        builder.Append("'>");
                        var files = (projectForAnalysis as NodeAssemblyAnalyzed).FilesDependencies[sourceFile];
                        foreach(var file in new SortedSet<string>(files.Keys, StringComparer.Ordinal))
                        {
                            builder.Append("<file ");
                            builder.Append(" path='");
                            builder.Append(file);
                            builder.Append("' weight='");
                            // The weight is the value FilesDependencies holds for the pair,
                            // appended in its default string form.
                            builder.Append(files[file]);
                            builder.Append("'/>");
                        }
                        builder.Append("</Dependencies>");

                    }
                    builder.Append("</Project>");
                 }
            }
            // The output folder is created when missing; the file itself is written only after the
            // closing tag has been appended.
            var outfolder = s_pIn.OutputFolder + "/SonarResult";
            if (!System.IO.Directory.Exists(outfolder))
                System.IO.Directory.CreateDirectory(outfolder);
            
           
            builder.Append("</Projects>");
            using (StreamWriter sw = new StreamWriter(outfolder+"/dependencies.xml", false))//overwrite
            {
                sw.Write(builder.ToString());
            }

        }

        /// <summary>
        /// Finds projects below a folder without being told their build system. Each folder holding
        /// an .iml, .gradle, .ipr, pom.xml or .project file becomes a candidate root. Each folder
        /// holding a .java file, outside any /src/test/ path, becomes a source folder of the
        /// deepest root whose path it contains. Source folders with no root go to one default
        /// description rooted at fullPath, added last and only when it has sources. A fullPath that
        /// does not exist gives an empty list.
        /// </summary>
        public static List<ProjectDescription> GetProjectDescriptions(string fullPath)
        {
            List<ProjectDescription> projectsDescriptions = new List<ProjectDescription>();
            List<string> parents = new List<string>();
            Dictionary<string, ProjectDescription> sourceByProject = new Dictionary<string, ProjectDescription>();
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> libsBydirectory = new System
.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            System.Collections.Generic.Dictionary<string, int> sourceFilesCollected = new Dictionary<string, int>();
            ProjectDescription defaultSrc = new ProjectDescription();
            defaultSrc.IsSource = true;
            defaultSrc.FullPath = fullPath;
            defaultSrc.Sources = new List<string>();
            // Every search below is recursive over all subfolders, so the tree is walked six
            // times, once per file pattern.
            if (System.IO.Directory.Exists(fullPath))
            {


                // IntelliJ module file: its own folder and the libraries from its description form
                // the folder's library list. A parse error is swallowed, keeping what was added
                // before it, and the folder is still recorded as a root.
                foreach (var imlFile in System.IO.Directory.GetFiles(fullPath, "*.iml", System.IO.SearchOption.AllDirectories))
                {
                    List<string> libraries = new List<string>();
                    try
                    {
                        List<string> subprojects = new List<string>();
                        IntellijInfo.PopulateVariables(imlFile);
                        var pd=IntellijInfo.GetProjectDescription(imlFile);
                        var fi = new System.IO.FileInfo(imlFile);
                        if (fi.Exists)  libraries.Add(fi.DirectoryName);
                        
                        foreach (var lib in pd.Libs)
                        {
                            libraries.Add(lib);
                        }
                    }
                    catch (Exception ex) { }

                    var parent = System.IO.Directory.GetParent(imlFile).FullName;
                    // Assignment, not merge: a later .ipr or .project in the same folder replaces
                    // this list.
                    libsBydirectory[parent] = libraries;
                    if (!parents.Contains(parent)) parents.Add(parent);

                }


                // Gradle and Maven files only mark a root here. Maven libraries are read later
                // from pom.xml, once the root gets a source folder.
                foreach (var gradleFile in System.IO.Directory.GetFiles(fullPath, "*.gradle", System.IO.SearchOption.AllDirectories))
                {
                    
                    var parent = System.IO.Directory.GetParent(gradleFile).FullName;
                    if (!parents.Contains(parent)) parents.Add(parent);
                
                }



                // Every module listed by the .ipr adds its folder and libraries to one list,
                // stored under the .ipr's own folder.
                foreach (var iprFile in System.IO.Directory.GetFiles(fullPath, "*.ipr", System.IO.SearchOption.AllDirectories))
                {

                    List<string> libraries = new List<string>();

                    try
                    {
                        IntellijInfo.PopulateVariables(iprFile);
                        var projectNames = IntellijInfo.GetProjectsFromipr(iprFile);
                        foreach (var name in projectNames)
                        {
                            var pd = IntellijInfo.GetProjectDescription(name);
                            var fi = new System.IO.FileInfo(name);
                            if (fi.Exists)  libraries.Add(fi.DirectoryName);
                            foreach (var lib in pd.Libs)
                            {
                                libraries.Add(lib);
                            }
                        }
                    }
                    catch (Exception ex) { }


                    var parent = System.IO.Directory.GetParent(iprFile).FullName;
                    libsBydirectory[parent] = libraries;
                    if (!parents.Contains(parent)) parents.Add(parent);


                }

                foreach (var pomFile in System.IO.Directory.GetFiles(fullPath, "pom.xml", System.IO.SearchOption.AllDirectories))
                {
                    
                    var parent = System.IO.Directory.GetParent(pomFile).FullName;
                    if (!parents.Contains(parent)) parents.Add(parent);
                   

                }

                // Eclipse .project: only its libraries are taken, and the variables dictionary
                // starts empty for each file.
                foreach (var pFile in System.IO.Directory.GetFiles(fullPath, ".project", System.IO.SearchOption.AllDirectories))
                {
                    List<string> libraries = new List<string>();

                    try
                    {
                        Dictionary<string, string> variables = new Dictionary<string, string>();
                        // Each .project found here gives the libraries of its own .classpath.
                        var pd = EclipseInfo.GetProjectDescription(pFile, variables);
                        foreach (var lib in pd.Libs)
                        {
                            libraries.Add(lib);
                        }

                    }
                    catch (Exception ex) { }


                    var parent = System.IO.Directory.GetParent(pFile).FullName;
                    libsBydirectory[parent] = libraries;
                    if (!parents.Contains(parent)) parents.Add(parent);


                }


                // Each .java file's folder is a source folder. sourceFilesCollected keeps a folder
                // from being assigned twice, and paths containing /src/test/, after backslashes
                // become slashes, are left out.
                foreach (var javaFile in System.IO.Directory.GetFiles(fullPath, "*.java", System.IO.SearchOption.AllDirectories))
                {
                    try
                    {
                        var sourceFolder = System.IO.Directory.GetParent(javaFile).FullName;
                        if (!sourceFilesCollected.ContainsKey(sourceFolder) &&   System.IO.Directory.Exists(sourceFolder) && !sourceFolder.Replace("\\", "/").Contains("/src/test/"))
                        {
                            string parent = null;
                            int length = 0;
                            // The root chosen is the longest candidate path found anywhere in the
                            // source folder path, not only as a prefix. Example: roots C:\r\a and
                            // C:\r\a\b with source folder C:\r\a\b\src pick C:\r\a\b, length 8
                            // against 6.
                            foreach (var a in parents)
                            {
                                if (sourceFolder.Contains(a) && length < a.Length)
                                {
                                    parent = a; 
                                    length = a.Length;
                                }
                            }
                            if (parent == null)
                                defaultSrc.Sources.Add(sourceFolder);
                            else
                            {

                                // The first source folder of a root creates its description.
                                // Libraries come from pom.xml when the root has one, otherwise
                                // from the list built above for that folder, otherwise there are
                                // none.
                                if (!sourceByProject.ContainsKey(parent))
                                {
                                    ProjectDescription pd = new ProjectDescription();
                                    pd.IsSource = true;
                                    pd.FullPath = parent;
                                    pd.Sources = new List<string>();
                                    pd.Libs = new List<string>();
                                    if (System.IO.File.Exists(parent + "/pom.xml"))
                                    {
                                        try { var pdmaven = MavenInfo.GetProjectDescription(parent + "/pom.xml");
                                            // Maven libraries are copied only when the description
                                            // has both a path and a library list; a parse error
                                            // leaves the list empty.
                                            if (pdmaven.FullPath != null && pdmaven.Libs != null)
                                            {
                                                foreach (var lib in pdmaven.Libs)
                                                {
                                                    pd.Libs.Add(lib);
                                                }

                                            }


                                        } catch (Exception ex) { }

                                    }
                                    else if (libsBydirectory.ContainsKey(parent))
                                    {
                                        foreach (var lib in libsBydirectory[parent])
                                        {
                                            pd.Libs.Add(lib);
                                        }
                                    }

                                    projectsDescriptions.Add(pd);
                                    sourceByProject[parent] = pd;

                                }
                                // Later source folders of the same root are appended to the
                                // description already made.
                                sourceByProject[parent].Sources.Add(sourceFolder);
                            }

                            sourceFilesCollected[sourceFolder] = 1;


                        }
                    }
                    catch(Exception ex)
                    {

                    }

                }
            }
            // Libs is never assigned for the default description; Go guards against a null list
            // when it reads it.
            if (defaultSrc.Sources.Count > 0) projectsDescriptions.Add(defaultSrc);


            return projectsDescriptions;
        }

        /// <summary>
        /// Puts a path into the key form of filesByProject: slashes become backslashes and all
        /// letters become lower case. Example: "C:/Src/App/A.java" becomes "c:\src\app\a.java".
        /// </summary>
        private string formatFile(string file)
        {
            return file.Replace("/", "\\").ToLower();
        }
        public PlatformAnalysisOutput Go(PlatformAnalysisInput pIn)
        {
            // The three tool switches are set only while isRunAsync is false. isRunAsync is set
            // further down, so a first call reads all options, and later calls on an instance that
            // has seen RunAsync leave the switches as they were.
            if(!isRunAsync && (((pIn.Options & PlatformAnalysisOptions.RunPMD)) != 0))
            {
                isPMDEnabled = true;
            }
            if (!isRunAsync && (((pIn.Options & PlatformAnalysisOptions.RunCheckStyle)) != 0))
            {
                isCheckStyleEnabled = true;
            }
            if (!isRunAsync && (((pIn.Options & PlatformAnalysisOptions.RunFindBugs)) != 0))
            {
                isFindBugsEnabled = true;
            }
            if(((pIn.Options & PlatformAnalysisOptions.FromVisualNDepend)) != 0)
            {
                isFromVisualNDepend=true;
            }

            if (((pIn.Options & PlatformAnalysisOptions.RunAsync)) != 0 )
            {
                isRunAsync= true;
            }

           



            // Published for the helpers and for other instances; it has to be set before any
            // helper reads the output folder or the logger.
            s_pIn = pIn;

            pIn.AnalysisLogger.LogInfo.Info("Codebase parsing");


            try
            {
                // The classes folder under the application data folder is deleted at every start;
                // a failed delete is ignored.
                var dir = ApplicationDataPersistence.ApplicationDataFolder;
                if (System.IO.Directory.Exists(dir.ToString() + "\\classes"))
                    System.IO.Directory.Delete(dir.ToString() + "\\classes", true);
            }
            catch (Exception ex) { }


            s_pIn.AnalysisLogger.LogAnalysisProgress.Begin();
            List<string> fileProjects = new List<string>();
            foreach (var file in pIn.ApplicationProjectsSimpleName)
            {
                // A "Directory:" entry, 10 characters of prefix, names a folder to scan with
                // GetProjectDescriptions. Each description found becomes a project keyed by its
                // FullPath, and its libraries, if it has any, join the search directories.
                if (file.StartsWith("Directory:"))
                {
                    var projectDescriptions = JavaProviderImpl.GetProjectDescriptions(file.Substring(10));

                    foreach (var projectDescription in projectDescriptions)
                    {
                        fileProjects.Add(projectDescription.FullPath);
                        this.projectDescriptions[projectDescription.FullPath] = projectDescription;
                        directories.AddRange(projectDescription.Libs ?? new List<string>());
   
                    }

                }
                else
                {
                
               
                    // Other entries are dispatched on file name or extension: .project, pom.xml,
                    // project.properties, .ipr, .iml, workspace.xml, then any folder, then any
                    // other existing file. Entries that exist neither as file nor as folder are
                    // dropped without a message.
                    if (System.IO.File.Exists(file) || System.IO.Directory.Exists(file))
                    {
                        var fi=new System.IO.FileInfo(file);
                        if(fi.Exists && fi.Name.Equals(".project"))
                        {
                            fileProjects.Add(file);
                            Dictionary<string, string> variables = new Dictionary<string, string>();
                            var pd = EclipseInfo.GetProjectDescription(file, variables);
                            projectDescriptions[file] = pd;
                            foreach (var lib in pd.Libs)
                            {
                                directories.Add(lib);
                            }
                        } else if (fi.Exists && fi.Name.Equals("pom.xml"))
                        {
                            List<string> files = new List<string>();

                            // When GetAllMavenProjects returns any files, each becomes its own
                            // project with its own libraries; otherwise the given pom.xml is the
                            // only project.
                            MavenInfo.GetAllMavenProjects(file,ref files);
                            if(files.Count > 0)
                            {
                                foreach (var name in files)
                                {
                                    fileProjects.Add(name);
                                    var pd = MavenInfo.GetProjectDescription(name);
                                    projectDescriptions[name] = pd;
                                    foreach (var lib in pd.Libs)
                                    {
                                        directories.Add(lib);
                                    }

                                }
                            } else
                            {
                                fileProjects.Add(file);
                                var pd = MavenInfo.GetProjectDescription(file);
                                projectDescriptions[file] = pd;
                                foreach (var lib in pd.Libs)
                                {
                                    directories.Add(lib);
                                }

                            }

                            


                        }
                        else if (fi.Exists && fi.Name.Equals("project.properties"))
                        {
                            fileProjects.Add(file);
                            var pd = NetBeansInfo.GetProjectDescription(file);
                            projectDescriptions[file] = pd;
                            foreach (var lib in pd.Libs)
                            {
                                directories.Add(lib);
                            }
                        }
                        else if (fi.Exists && fi.Extension == ".ipr")
                        {
                            // An .ipr is expanded into its modules: each module path becomes a
                            // project, and the module's folder and libraries become search
                            // directories.
                            IntellijInfo.PopulateVariables(file);
                            var projectNames = IntellijInfo.GetProjectsFromipr(file);
                            foreach (var name in projectNames)
                            {
                                fileProjects.Add(name);
                                var pd = IntellijInfo.GetProjectDescription(name);
                                projectDescriptions[name] = pd;
                                var fi1 = new System.IO.FileInfo(name);
                                if (fi1.Exists) directories.Add(fi1.DirectoryName);
                                foreach (var lib in pd.Libs)
                                {
                                    directories.Add(lib);
                                }
                            }
                        }
                        else if (fi.Exists && fi.Extension == ".iml")
                        {
                            IntellijInfo.PopulateVariables(file);
                            fileProjects.Add(file);
                            var pd = IntellijInfo.GetProjectDescription(file);
                            projectDescriptions[file] = pd;
                            var fi1 = new System.IO.FileInfo(file);
                            if (fi1.Exists) directories.Add(fi1.DirectoryName);
                            foreach (var lib in pd.Libs)
                            {
                                directories.Add(lib);
                            }
                        }
                        else if (fi.Exists && fi.Name.Equals("workspace.xml"))
                        {
                            // workspace.xml gives the projects it lists. When it lists none, the
                            // folder above the one holding workspace.xml is scanned with
                            // GetProjectDescriptions, and in that case the libraries found are not
                            // added to the search directories.
                            IntellijInfo.PopulateVariables(file);
                            var proNames = IntellijInfo.GetProjectsFromDirectory(file);
                            if (proNames.Count > 0)
                            {
                                foreach (var proName in proNames)
                                {
                                    fileProjects.Add(proName);
                                    var pd = IntellijInfo.GetProjectDescription(proName);
                                    projectDescriptions[proName] = pd;
                                    var fi1 = new System.IO.FileInfo(proName);
                                    if (fi1.Exists) directories.Add(fi1.DirectoryName);
                                    foreach (var lib in pd.Libs)
                                    {
                                        directories.Add(lib);
                                    }
                                }
                            }
                            else
                            {
                                var d = fi.Directory.Parent.ToString();
                                var projects = GetProjectDescriptions(d);
                                foreach (var project in projects)
                                {
                                    fileProjects.Add(project.FullPath);
                                    projectDescriptions[project.FullPath] = project;
                                }
                            }
                        }
                  
                        else if (System.IO.Directory.Exists(file))
                        {


                            // A plain folder is first tried as an Eclipse workspace; if it yields
                            // no Eclipse projects, the folder is analysed as one project.
                            Dictionary<string, string> variables = new Dictionary<string, string>();
                            var eclipseProjectNames = EclipseInfo.GetEclipseProjects(file, out variables);
                            if (eclipseProjectNames.Count > 0)
                            {
                                foreach (var name in eclipseProjectNames)
                                {
                                    fileProjects.Add(name);
                                    var pd = EclipseInfo.GetProjectDescription(name, variables);
                                    projectDescriptions[name] = pd;
                                    var fi1 = new System.IO.FileInfo(name);
                                    if (fi1.Exists) directories.Add(fi1.DirectoryName);
                                    foreach (var lib in pd.Libs)
                                    {
                                        directories.Add(lib);
                                    }
                                }
                            }
                            
                            else fileProjects.Add(file);
                            
                        }
                        else if (fi.Exists)
                        {
                            fileProjects.Add(file);
                        }
                    }
                   
                }
            }
            // The configured project search directories also serve as library and source search
            // roots.
            foreach (var dir in pIn.DirsWhereToFindProjects) directories.Add(dir.ToString());


            // Jars already given as projects (fileProjects) are left out of the library map, so
            // their classes stay in their own project and are not assigned to a library.
            createFwkLibMap(fileProjects,directories);
            s_pIn.AnalysisLogger.LogAnalysisProgress.SetNbApplicationProjectsToAnalyze(fileProjects.Count);
            var projectHolder = new List<NodeAssemblyAnalyzed>();
            var projectMap= new Dictionary<string, NodeAssemblyAnalyzed>();
            foreach (var name in fileProjects)
            {


                if (System.IO.File.Exists(name) || System.IO.Directory.Exists(name))
                {


                    try
                    {
                        // Progress logging errors are written to the console and do not stop the
                        // analysis.
                        s_pIn.AnalysisLogger.LogAnalysisProgress.AnalyzeApplicationProject(name, 1000);
                    }
                    catch (Exception ex)
                    {

                        System.Console.Write(ex.Message);
                    }
                    var nodeAssemblyAnalyzed = new NodeAssemblyAnalyzed(name);
                    projectMap[name] = nodeAssemblyAnalyzed;
                    nodeAssemblyAnalyzed.SetExternalJars(pIn.DirsWhereToFindProjects);
                    // A project without a description has its own path as its only source entry.
                    if(projectDescriptions.ContainsKey(name))
                    {
                        nodeAssemblyAnalyzed.outputFolder = projectDescriptions[name].Output;
                        nodeAssemblyAnalyzed.sources = projectDescriptions[name].Sources;

                    } else
                        nodeAssemblyAnalyzed.sources.Add(nodeAssemblyAnalyzed.ProjectFilePath.ToString());


                    // Only paths GetKind recognises, or entries starting with lower-case
                    // "directory:", become projects. Jars are read from bytecode at once, other
                    // kinds are queued for the source analysis below, and either way the project
                    // goes into list.
                    if (GetKind(nodeAssemblyAnalyzed.ProjectFilePath.ToString()) != AssemblyKind.IsNone || name.StartsWith("directory:"))
                    {
                        if (GetKind(nodeAssemblyAnalyzed.ProjectFilePath.ToString()) == AssemblyKind.IsJar) AnalyzeLib(nodeAssemblyAnalyzed);
                        else projectHolder.Add(nodeAssemblyAnalyzed);

                        if (GetKind(nodeAssemblyAnalyzed.ProjectFilePath.ToString()) == AssemblyKind.IsMaven)
                        {
                        
                            // A Maven project whose local repository is not found is still
                            // analysed; only a warning is logged.
                            if (!MavenInfo.IsRepositoryFound()) s_pIn.AnalysisLogger.LogWarning.lz("The maven repository is not found, consider to define the M2_REPO or MAVEN_REPO variables");
                        }
                        list.Add(nodeAssemblyAnalyzed);
                    }


                
                }
            }


            // All queued source projects are parsed together in one AnalyzeSources call.
            if (projectHolder.Count > 0)
                AnalyzeSources(projectHolder); // analyze source files

            // Called for every project before any plugin report is read; the readers call it again
            // to get the diagnostics type they attach issues to.
            foreach(NodeAssemblyAnalyzed pr in list)
                pr.GetClassFromDiagnostics();

            // Exported plugin results: .xml files are read as plugin XML and .json files as SARIF;
            // other extensions are ignored. A SARIF file that fails to parse throws out of Go,
            // because that reader has no catch.
            if (pIn.ExportedPlugins != null)
            {
                foreach (var file in pIn.ExportedPlugins)
                {
                    if (Path.GetExtension(file) == ".xml")
                        ParseJArchitectPluginFile(file);
                    else   if (Path.GetExtension(file) == ".json")
                        ParseSarifFile(file);
                }
            }


            // first phase, collecting depencies between classes, fields and methods
            DetectDependencies(list);       
            // DetectDependencies has now set base classes, interfaces and member uses; the
            // inheritance depth step walks those base links.
            s_pIn.AnalysisLogger.LogAnalysisProgress.AnalyzeTierProject("");

            s_pIn.AnalysisLogger.LogInfo.Info("Third Party parsing");
            calculateDepthofInheritence();
            s_pIn.AnalysisLogger.LogAnalysisProgress.AnalyzeSourceFiles();
            // Gives a project to every type that has none and looks for missing .java files. It
            // must come before DetectDepenciesBetweenProjects, which ignores types without a
            // project.
            resolveMissingLibsAndSourceFiles();// if some source files or jar files are missing

            DetectDepenciesBetweenProjects(list);
            // Runs after calculateDepthofInheritence has completed the base-class chains that this
            // step walks.
            fixInheritedMembersLinking();
            //check uml solution
            CheckDesign(pIn.UMLSettings,list);
          
            // Prunes framework nodes and artificial members that nothing uses, after the step
            // above has moved the uses of inherited members away from them.
            CleanArtificial();// clean code from methods artificial

            fillCQLQueries();


            // Hashes are taken only now because allfiles keeps growing until
            // resolveMissingLibsAndSourceFiles has found the missing sources. Each file is read
            // fully into memory.
            foreach(var file in allfiles)
            {
             
                var source = File.ReadAllText(file);
                var h = source.Get4BytesHashCodeFast();
                fileshash[file] = h;
            }

          

            s_pIn.AnalysisLogger.LogInfo.Info("Parsing source files using PMD.");
            HashSet<string> treated = new HashSet<string>();
            // PMD runs per folder, never per file, and treated keeps any folder or project from
            // being checked twice in one run.
            if (isPMDEnabled)
            foreach (var name in fileProjects)
            {


                if (System.IO.File.Exists(name) || System.IO.Directory.Exists(name))
                {

                    if (projectDescriptions.ContainsKey(name))
                    {
                        var pd = projectDescriptions[name];
                        // A source-type project is checked once as a whole folder. Otherwise each
                        // of its source directories is checked once.
                        if (pd.IsSource && projectMap.ContainsKey(name) && !treated.Contains(name))
                        {
                            // RunPMDForDirectory returns the report path even when PMD wrote
                            // nothing; ParsePmdDirectory then fails to open it and adds no issue.
                            var error = RunPMDForDirectory(pd.FullPath);
                            ParsePmdDirectory(projectMap[name],error);
                            treated.Add(name);
                        }
                        else
                        {
                            foreach (var source in pd.Sources)
                            {
                                if (!treated.Contains(source))
                                {


                                    var error = RunPMDForDirectory(source);
                                    ParsePmdDirectory(projectMap[name], error);
                                    treated.Add(source);
                                }
                            }
                        }

                    }
                    else if (projectMap.ContainsKey(name)) 
                    {

                        // Projects without a description fall back to the search directories in
                        // which ResolveSourceFile found their sources.
                        if(GetKind(projectMap[name].ProjectFilePath.ToString()) != AssemblyKind.IsNone && dirsByProject.ContainsKey(projectMap[name]))
                        {
                            foreach (var item in dirsByProject[projectMap[name]])
                            {
                                if (!treated.Contains(item))
                                {
                                    var error = RunPMDForDirectory(item);
                                    ParsePmdDirectory(projectMap[name], error);
                                    treated.Add(item);
                                }
                            }
                        }


                    }






                }
            }

            if(isCheckStyleEnabled)
            {
                s_pIn.AnalysisLogger.LogInfo.Info("CheckStyle is enabled. CheckStyle is slow and The first projects analysis could take few hours for big projects. The next incremental analysis will be fast.");
                RunCheckStyle();
                string errorfolder = s_pIn.OutputFolder.ToString()+ "/Plugins/CheckStyle";
                foreach (var file in allfiles)
                {
                    try
                    {
                        string hash = Tools.HashWithMD5(file);
                        string hash1 = Tools.HashWithMD5(file.ToLower());
                        hash1 = errorfolder + "\\" + hash1 + ".xml";
                        if (System.IO.File.Exists(hash1))
                        {
                            if (filesByProject.ContainsKey(formatFile(file)))
                                ParseCheckStyleFile(filesByProject[formatFile(file)], file, hash1);
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            // FindBugs reports are found the same way, but over the bytecode list instead of the
            // source list.
            if(isFindBugsEnabled)
            {
                RunFindBugs();
                string errorfolder = s_pIn.OutputFolder.ToString() + "/Plugins/Findbugs";
                //add FindBug Issues
                foreach (var file in allbytecodes)
                {
                    try
                    {
                        string hash = Tools.HashWithMD5(file);
                        string hash1 = Tools.HashWithMD5(file.ToLower());
                        hash1 = errorfolder + "\\" + hash1 + ".xml";
                        if (System.IO.File.Exists(hash1))
                        {
                            if (filesByProject.ContainsKey(formatFile(file)))
                                ParseFindbugFile(filesByProject[formatFile(file)], hash1);
                        }

                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            // firstPass runs on every project before secondPass runs on any, so the second pass
            // sees the first-pass results of all projects.
            foreach(NodeAssemblyAnalyzed project in list)
            {
                project.firstPass();
            }
            foreach (NodeAssemblyAnalyzed project in list)
            {
                project.secondPass();
            }

                // Framework projects keep their user lists as they are.
                foreach (NodeAssemblyAnalyzed pr in list)
                {
                    if (!pr.IsFrameworkProject)
                        pr.TransformListOfUserUsedToArray();
                }

         

            // dependencies.xml is written only in Sonar mode.
            if (ProjectHelper.IsSonar)
            {
                s_pIn.AnalysisLogger.LogInfo.Info("Sonar is enabled");
                FutfillDependencies(list);
            }

            int warningCount = 0;
            
            // The warning count is always 0 and the last flag always false.
            return new PlatformAnalysisOutput(list, pCqlQueries, warningCount, false);
        }
       
        /// <summary>
        /// Reads a plugin result XML with file elements and violation elements below the expected
        /// plugin root element. Each violation whose current file exists and is recorded in
        /// filesByProject becomes an issue on that project's diagnostics type. The tool name has a
        /// fixed default and is replaced by the root's tool attribute when present. Any error ends
        /// the reading and keeps the issues added so far.
        /// </summary>
        private void ParseJArchitectPluginFile(string errorfile)
        {
            string rule_ruleset = String.Empty;
            string rule_msg = String.Empty;
            string rule_class = String.Empty;
            int rule_beginline = 0;
            int rule_endline = 0;
            int rule_begincolumn = 0;
            int rule_endcolumn = 0;
            int rule_priority = 0;
            string rule_package = string.Empty;
            string rule_method = string.Empty;
            string rule_rule = string.Empty;
            string rule_path = string.Empty;
            string tool = "JArchitectPlugin";

            System.IO.StreamReader sr = null;
            System.Xml.XmlTextReader reader = null;
            try
            {
                // read file
                sr = new System.IO.StreamReader(errorfile, System.Text.Encoding.UTF8);
                reader = new System.Xml.XmlTextReader(sr);
                // With XmlResolver null, no external entity or DTD is fetched while reading.
                reader.XmlResolver = null;
                reader.MoveToContent();
                // Any other root element means the file is not a plugin report, and nothing is
                // read.
                if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name != "jarchitect-plugin")
                    return;
                if (reader.GetAttribute("tool") != null)
                    tool = reader.GetAttribute("tool");

                while (reader.Read())
                {

                    if (reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        if (reader.Name == "file")
                        {
                            // path wins over name when a file element has both.
                            if (reader.GetAttribute("name") != null)
                                rule_path = reader.GetAttribute("name");
                            if (reader.GetAttribute("path") != null)
                                rule_path = reader.GetAttribute("path");
                        }

                        if (reader.Name == "violation")
                        {
                            // Values carry over between violations: a violation without beginline
                            // reuses the previous violation's line. A value that is not a number
                            // throws and ends the whole file.
                            if (reader.GetAttribute("beginline") != null)
                                rule_beginline = int.Parse(reader.GetAttribute("beginline"));
                            if (reader.GetAttribute("endline") != null)
                                rule_endline = int.Parse(reader.GetAttribute("endline"));
                            if (reader.GetAttribute("begincolumn") != null)
                                rule_begincolumn = int.Parse(reader.GetAttribute("begincolumn"));
                            if (reader.GetAttribute("endcolumn") != null)
                                rule_endcolumn = int.Parse(reader.GetAttribute("endcolumn"));
                            if (reader.GetAttribute("rule") != null)
                                rule_rule = reader.GetAttribute("rule");
                            if (reader.GetAttribute("ruleset") != null)
                                rule_ruleset = reader.GetAttribute("ruleset");

                            // Priority is parsed like the line numbers. ReadElementContentAsString
                            // then reads the text as the message, with line breaks removed, and
                            // moves the reader past the violation's end tag.
                            if (reader.GetAttribute("priority") != null)
                                rule_priority = int.Parse(reader.GetAttribute("priority"));
                            // get description
                            rule_msg = reader.ReadElementContentAsString().Replace("\r", "").Replace("\n", "");


                            if (System.IO.File.Exists(rule_path))
                            {
                                // create issue and add it to the type

                                if (filesByProject.ContainsKey(formatFile(rule_path)))
                                {
                                    NodeTypeAnalyzed diags = filesByProject[formatFile(rule_path)].GetClassFromDiagnostics();
                                    NodeFieldAnalyzed issue = diags.AddIssue(rule_path, rule_beginline, rule_rule, rule_package, rule_class, rule_method,
                                rule_priority, rule_msg, tool, rule_ruleset);
 
                                }



                            }


                        }

                    }
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {

                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (reader != null)
                    reader.Close();


            }

        }

        /// <summary>
        /// Reads a SARIF JSON file: per run, the tool name; per result, the first location's
        /// resultFile uri and start line, the ruleId, and the rule's shortDescription looked up by
        /// that id in the run's rules object. Results whose file is not in filesByProject are
        /// skipped. Package, class, method, ruleset and priority stay empty or 0. With no catch, a
        /// missing key or bad JSON throws to the caller after the reader is closed.
        /// </summary>
        private void ParseSarifFile(string errorfile)
        {
            string rule_ruleset = String.Empty;
            string rule_msg = String.Empty;
            string rule_class = String.Empty;
            int rule_beginline = 0;
            int rule_endline = 0;
            int rule_begincolumn = 0;
            int rule_endcolumn = 0;
            int rule_priority = 0;
            string rule_package = string.Empty;
            string rule_method = string.Empty;
            string rule_rule = string.Empty;
            string rule_path = string.Empty;
            string tool="";


            TextReader tr = null;
            try
            {
                tr = new StreamReader(errorfile);
                string errorContent = tr.ReadToEnd();
                Newtonsoft.Json.Linq.JObject obj = (Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(errorContent);

               
                foreach (var runElement in (Newtonsoft.Json.Linq.JArray)obj["runs"])
                {
                    tool=runElement["tool"]["name"].ToString();
                    foreach(var result in runElement["results"])
                    {
                        rule_path = result["locations"][0]["resultFile"]["uri"].ToString();
                        if (rule_path.StartsWith("file:///")) rule_path = new Uri(rule_path).LocalPath;
                        if (filesByProject.ContainsKey(formatFile(rule_path)))
                        {

                            rule_rule = result["ruleId"].ToString();
                            rule_msg = runElement["rules"][rule_rule]["shortDescription"].ToString();


                            // The start line is read as text and converted, so a missing region or
                            // a non-numeric line throws.
                            rule_beginline = System.Convert.ToInt32(result["locations"][0]["resultFile"]["region"]["startLine"].ToString());


                            // add the issue to diags 
                            NodeTypeAnalyzed diags = filesByProject[formatFile(rule_path)].GetClassFromDiagnostics();
                            NodeFieldAnalyzed issue = diags.AddIssue(rule_path, rule_beginline, rule_rule, rule_package, rule_class, rule_method,
                    rule_priority, rule_msg, tool, rule_ruleset);

                        }
                      
                    }
                    Console.Write("");

                }

            }
            finally
            {
                if (tr != null)
                    tr.Close();
            }
        }

        /// <summary>
        /// Reads a PMD XML report that covers a folder: each file element names the source that the
        /// violations after it belong to. Each violation becomes a "Pmd" issue on the project's
        /// diagnostics type when that source exists and is not under /src/test/. A missing report
        /// or any read error is swallowed, keeping the issues already added.
        /// </summary>
        private void ParsePmdDirectory(NodeAssemblyAnalyzed project, string errorfile)
        {

            // get diagnostics type
            NodeTypeAnalyzed diags = project.GetClassFromDiagnostics();




            // init temporary variables
            SourceFileParser fileParser = new SourceFileParser();

            string rule_ruleset = String.Empty;
            string rule_msg = String.Empty;
            string rule_class = String.Empty;
            int rule_beginline = 0;
            int rule_endline = 0;
            int rule_begincolumn = 0;
            int rule_endcolumn = 0;
            int rule_priority = 0;
            string rule_package = string.Empty;
            string rule_method = string.Empty;
            string rule_rule = string.Empty;
            string rule_path = string.Empty;
            System.IO.StreamReader sr = null;
            System.Xml.XmlTextReader reader = null;
            string lastFile = "";
            try
            {
                // read file
                sr = new System.IO.StreamReader(errorfile, System.Text.Encoding.UTF8);
                reader = new System.Xml.XmlTextReader(sr);
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // parse file and fill diags with the different issues
                    if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "file")
                    {
                        // Later violations belong to this file until the next file element.
                        lastFile = reader.GetAttribute("name");
                    }
                    else if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "violation")
                    {

                        // Values are not reset between violations, so an attribute missing from
                        // one violation keeps the previous value; int.Parse throws on a value that
                        // is not a number, which ends the read.
                        if (reader.GetAttribute("beginline") != null)
                            rule_beginline = int.Parse(reader.GetAttribute("beginline"));
                        if (reader.GetAttribute("endline") != null)
                            rule_endline = int.Parse(reader.GetAttribute("endline"));
                        if (reader.GetAttribute("begincolumn") != null)
                            rule_begincolumn = int.Parse(reader.GetAttribute("begincolumn"));
                        if (reader.GetAttribute("endcolumn") != null)
                            rule_endcolumn = int.Parse(reader.GetAttribute("endcolumn"));
                        if (reader.GetAttribute("rule") != null)
                            rule_rule = reader.GetAttribute("rule");
                        if (reader.GetAttribute("ruleset") != null)
                            rule_ruleset = reader.GetAttribute("ruleset");

                        if (reader.GetAttribute("package") != null)
                            rule_package = reader.GetAttribute("package");
                        if (reader.GetAttribute("class") != null)
                            rule_class = reader.GetAttribute("class");
                        if (reader.GetAttribute("method") != null)
                            rule_method = reader.GetAttribute("method");

                        if (reader.GetAttribute("priority") != null)
                            rule_priority = int.Parse(reader.GetAttribute("priority"));
                        // get description
                        if (!reader.IsEmptyElement)
                        {
                            // Steps onto the violation's text and reads it as the message; an
                            // empty violation element keeps the previous message.
                            reader.Read();
                            reader.MoveToContent();
                            rule_msg = reader.ReadContentAsString().Replace("\r", "").Replace("\n", "");
                        }


                        if (System.IO.File.Exists(lastFile) && !lastFile.Replace("\\", "/").Contains("/src/test/"))
                        {
                            // create issue and add it to the type
                            NodeFieldAnalyzed issue = diags.AddIssue(lastFile, rule_beginline, rule_rule, rule_package, rule_class, rule_method,
                                rule_priority, rule_msg, "Pmd", rule_ruleset);
                        }

                    }

                }


            }
            catch (Exception ex)
            {

            }
            finally
            {

                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (reader != null)
                    reader.Close();


            }
        }

        /// <summary>
        /// Same reading as ParsePmdDirectory, for a report about one file: file elements are
        /// ignored and every violation is put on filepath.
        /// </summary>
        private void ParsePmdFile(NodeAssemblyAnalyzed project, string filepath, string errorfile)
        {

            // get diagnostics type
            NodeTypeAnalyzed diags = project.GetClassFromDiagnostics();




            // init temporary variables
            SourceFileParser fileParser = new SourceFileParser();

            string rule_ruleset = String.Empty;
            string rule_msg = String.Empty;
            string rule_class = String.Empty;
            int rule_beginline = 0;
            int rule_endline = 0;
            int rule_begincolumn = 0;
            int rule_endcolumn = 0;
            int rule_priority = 0;
            string rule_package = string.Empty;
            string rule_method = string.Empty;
            string rule_rule = string.Empty;
            string rule_path = string.Empty;
            System.IO.StreamReader sr = null;
            System.Xml.XmlTextReader reader = null;
            try
            {
                // read file
                sr = new System.IO.StreamReader(errorfile, System.Text.Encoding.UTF8);
                reader = new System.Xml.XmlTextReader(sr);
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // parse file and fill diags with the different issues
                    if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "violation")
                    {

                        if (reader.GetAttribute("beginline") != null)
                            rule_beginline = int.Parse(reader.GetAttribute("beginline"));
                        if (reader.GetAttribute("endline") != null)
                            rule_endline = int.Parse(reader.GetAttribute("endline"));
                        if (reader.GetAttribute("begincolumn") != null)
                            rule_begincolumn = int.Parse(reader.GetAttribute("begincolumn"));
                        if (reader.GetAttribute("endcolumn") != null)
                            rule_endcolumn = int.Parse(reader.GetAttribute("endcolumn"));
                        if (reader.GetAttribute("rule") != null)
                            rule_rule = reader.GetAttribute("rule");
                        if (reader.GetAttribute("ruleset") != null)
                            rule_ruleset = reader.GetAttribute("ruleset");

                        if (reader.GetAttribute("package") != null)
                            rule_package = reader.GetAttribute("package");
                        if (reader.GetAttribute("class") != null)
                            rule_class = reader.GetAttribute("class");
                        if (reader.GetAttribute("method") != null)
                            rule_method = reader.GetAttribute("method");

                        if (reader.GetAttribute("priority") != null)
                            rule_priority = int.Parse(reader.GetAttribute("priority"));
                        // get description
                        if (!reader.IsEmptyElement)
                        {
                            reader.Read();
                            reader.MoveToContent();
                            rule_msg = reader.ReadContentAsString().Replace("\r", "").Replace("\n", "");
                        }


                        if (System.IO.File.Exists(filepath) && !filepath.Replace("\\", "/").Contains("/src/test/"))
                        {
                            // create issue and add it to the type
                            NodeFieldAnalyzed issue = diags.AddIssue(filepath, rule_beginline, rule_rule, rule_package, rule_class, rule_method,
                                rule_priority, rule_msg, "Pmd", rule_ruleset);
                        }

                    }

                }


            }
            catch (Exception ex)
            {

            }
            finally
            {

                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }

                    if (reader != null)
                    reader.Close();


            }

        }

        /// <summary>
        /// Reads a FindBugs XML report: SrcDir elements give source roots, and each BugInstance
        /// becomes a "FindBugs" issue with its type as rule, its category as ruleset, its priority,
        /// ShortMessage, class, method and source line. A bug that fails on its own is skipped; a
        /// report that cannot be loaded throws to the caller, since loading is outside the per-bug
        /// catch.
        /// </summary>
        private void ParseFindbugFile(NodeAssemblyAnalyzed project, string errorfile)
        {

            // get diagnostics type
            NodeTypeAnalyzed diags = project.GetClassFromDiagnostics();


            List<string> directories = new List<string>();


            // init temporary variables
            SourceFileParser fileParser = new SourceFileParser();


            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            doc.Load(errorfile);
            System.Xml.XmlNode root = doc.DocumentElement;

                directories.Clear();
                if (root != null)
                {
                    // The XPath //SrcDir finds these elements at any depth.
                    System.Xml.XmlNodeList SrcDirs = root.SelectNodes("//SrcDir");
                    foreach (System.Xml.XmlNode SrcDir in SrcDirs)
                    {
                        string directory = SrcDir.InnerText;
                        directories.Add(directory);
                    }



                    System.Xml.XmlNodeList BugInstances = root.SelectNodes("//BugInstance");
                    if (BugInstances.Count > 0)
                    {


                    foreach (System.Xml.XmlNode BugInstance in BugInstances)
                    {
                        try
                        {                            
                            string rule_type = string.Empty;
                            string rule_shortmessage = string.Empty;
                            string rule_category = string.Empty;
                            
                            int rule_beginline = 0;
                            int rule_endline = 0;
                            int rule_begincolumn = 0;
                            int rule_endcolumn = 0;
                            
                            int rule_priority = 0;
                            string rule_package = string.Empty;
                            string rule_class = string.Empty;
                            string rule_method = string.Empty;
                            
                            string rule_path = string.Empty;

                            if (BugInstance.Attributes["type"] != null)
                                rule_type = BugInstance.Attributes["type"].Value.ToString();

                            if (BugInstance.Attributes["category"] != null)
                                rule_category = BugInstance.Attributes["category"].Value.ToString();

                            
                            // TryParse leaves the priority at 0 when the attribute is not a
                            // number.
                            if (BugInstance.Attributes["priority"] != null)
                                int.TryParse(BugInstance.Attributes["priority"].Value, out rule_priority);
                            
                            XmlNode shortmessage = BugInstance.SelectSingleNode("ShortMessage");
                            if (shortmessage != null)
                            {
                                rule_shortmessage = shortmessage.InnerText;
                            }


                            XmlNode ClassNode = BugInstance.SelectSingleNode("Class");
                            if (ClassNode != null)
                            {
                                if (ClassNode.Attributes["classname"] != null)
                                {

                                    
                                    // The class name splits at its last dot into package and
                                    // class; example: "a.b.C" gives "a.b" and "C". A name without
                                    // a dot, or whose only dot comes first, leaves both empty.
                                    int lastdot = ClassNode.Attributes["classname"].Value.ToString().LastIndexOf(".");
                                    if(lastdot > 0)
                                    {
                                        rule_package = ClassNode.Attributes["classname"].Value.ToString().Substring(0, lastdot);
                                        rule_class = ClassNode.Attributes["classname"].Value.ToString().Substring(lastdot + 1);
                                    }
                                }

                                // The source path can be set three times: from the class's
                                // SourceLine, then the method's, then the bug's own SourceLine,
                                // each later one replacing the earlier.
                                XmlNode SourceLineNode = ClassNode.SelectSingleNode("SourceLine");
                                if (SourceLineNode != null)
                                {
                                    if (SourceLineNode.Attributes["sourcepath"] != null)
                                        rule_path = SourceLineNode.Attributes["sourcepath"].Value.ToString();
                                }
                            }

                            XmlNode MethodNode = BugInstance.SelectSingleNode("Method");
                            if (MethodNode != null)
                            {
                                if (MethodNode.Attributes["name"] != null)
                                    rule_method = MethodNode.Attributes["name"].Value.ToString();
                                XmlNode SourceLineNode = MethodNode.SelectSingleNode("SourceLine");
                                if (SourceLineNode != null)
                                {
                                    if (SourceLineNode.Attributes["sourcepath"] != null)
                                        rule_path = SourceLineNode.Attributes["sourcepath"].Value.ToString();
                                }
                            }



                            XmlNode SourceLine = BugInstance.SelectSingleNode("SourceLine");

                           

                            if (SourceLine != null)
                            {
                               
                                if (SourceLine.Attributes["start"] != null)
                                    int.TryParse(SourceLine.Attributes["start"].Value.ToString(),out rule_beginline);

                                if (SourceLine.Attributes["end"] != null)
                                    int.TryParse(SourceLine.Attributes["end"].Value.ToString(), out rule_endline);

                                if (SourceLine.Attributes["sourcepath"] != null)
                                    rule_path = SourceLine.Attributes["sourcepath"].Value.ToString();
                            }

                            // A relative path is combined with the source roots. Once a
                            // combination gives a rooted path, Path.Combine returns that path
                            // unchanged for the later roots, so the first root that yields a
                            // rooted path wins, and whether the file exists is not checked.
                            // Example: roots C:\p\src and C:\q\src with a/B.java give
                            // C:\p\src\a/B.java.
                            if (!System.IO.Path.IsPathRooted(rule_path))
                            {
                                foreach (var directory in directories)
                                {
                                    var resolvedPath = System.IO.Path.Combine(directory, rule_path);
                                    if (System.IO.Path.IsPathRooted(resolvedPath))
                                        rule_path = resolvedPath;
                                }
                            }

                            // Bugs in files under /src/test/ are not recorded.
                            if (!rule_path.Replace("\\","/").Contains("/src/test/"))
                            {
                                NodeFieldAnalyzed issue = diags.AddIssue(rule_path, rule_beginline, rule_type, rule_package, rule_class, rule_method,
                rule_priority, rule_shortmessage, "FindBugs", rule_category);
                            }
                        
                        }
                        catch(Exception ex)
                        {

                        }
                    }


                }
            }

        }

        private void ParseCheckStyleFile(NodeAssemblyAnalyzed project, string filepath, string errorfile)
        {

            // get diagnostics type
            NodeTypeAnalyzed diags = project.GetClassFromDiagnostics();




            // init temporary variables
            SourceFileParser fileParser = new SourceFileParser();

            string rule_ruleset = String.Empty;
            string rule_msg = String.Empty;
            string rule_class = String.Empty;
            int rule_beginline = 0;

            int rule_priority = 0;
            string rule_package = string.Empty;
            string rule_method = string.Empty;
            string rule_rule = string.Empty;
            string rule_severity = string.Empty;
            System.IO.StreamReader sr = null;
            System.Xml.XmlTextReader reader = null;
            try
            {
                // read file
                sr = new System.IO.StreamReader(errorfile, System.Text.Encoding.UTF8);
                reader = new System.Xml.XmlTextReader(sr);
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // parse file and fill diags with the different issues
                    if (reader.NodeType == System.Xml.XmlNodeType.Element && reader.Name == "error")
                    {

                        // Line, message and rule keep the previous error's values when an
                        // attribute is missing.
                        if (reader.GetAttribute("line") != null)
                            rule_beginline = int.Parse(reader.GetAttribute("line"));


                        if (reader.GetAttribute("message") != null)
                            rule_msg = reader.GetAttribute("message");


                        if (reader.GetAttribute("severity") != null)
                            rule_severity = reader.GetAttribute("severity");

                        if (reader.GetAttribute("source") != null)
                        {

                            var source = reader.GetAttribute("source");
                            var lastPoint= source.LastIndexOf(".");
                            if (lastPoint > 0)
                            {
                                rule_rule=source.Substring(lastPoint+1);
                                var endSub = source.Substring(0, lastPoint);
                                lastPoint = endSub.LastIndexOf(".");
                                if (lastPoint > 0)
                                    rule_ruleset=endSub.Substring(lastPoint + 1);

                            }
                            else
                                rule_rule = source;
                            if (source.Contains("com.puppycrawl.tools.checkstyle.checks."))
                            {
                                rule_rule = source.Replace("com.puppycrawl.tools.checkstyle.checks.", "");
                            }

                        }
                        




                        if (System.IO.File.Exists(filepath) && !filepath.Replace("\\", "/").Contains("/src/test/"))
                        {
                            // create issue and add it to the type
                            NodeFieldAnalyzed issue = diags.AddIssue(filepath, rule_beginline, rule_rule, rule_package, rule_class, rule_method,
                                rule_priority, rule_msg, "CheckStyle", rule_ruleset);
                        }

                    }

                }


            }
            catch (Exception ex)
            {

            }
            finally
            {

                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (reader != null)
                    reader.Close();


            }

        }

        /// <summary>
        /// Compares UML models with the code. All files are parsed into one XMIParser model,
        /// DesignChecker compares that model with the projects, and each kind of difference becomes
        /// a "UML Validation" issue on the diagnostics type of the Externals project, which joins
        /// list if it is not there yet.
        /// </summary>
        private void CheckDesign(IProjectDesignValidation settings,List<NodeProjectForAnalysis> projects)
        {
            // With no UML files configured nothing is added, and Externals is not pulled in by
            // this step.
            if(settings.UMLFiles.Count>0)
            {
                XMIParser parser = new XMIParser();
                foreach (var file in settings.UMLFiles)
                {
                         parser.ParseXMIFile(file.ToString());
                     
                }

                var check = new UMLChecker.DesignChecker();
               var report = check.CheckModel(parser.Model,projects);
                // The Externals project is looked up under the same fixed name
                // resolveMissingLibsAndSourceFiles uses, so UML issues and unresolved external
                // types share one project.
                string _projectName = "c:\\Externals.jar";

                NodeAssemblyAnalyzed project = Repository.ResolveLib(_projectName);
                if (!list.Contains(project)) list.Add(project);
                NodeTypeAnalyzed diags = project.GetClassFromDiagnostics();
                // i counts every report item from 1, missing types included, and is passed as the
                // issue's index and line; missing types use a hash of their description instead.
                // Example: two missing types and then one missing method give the method issue
                // index 3.
                int i = 1;

                foreach (var item in report.MissingTypes)
                {
                    var description = item + " Type from UML, not found in code.";
                    AddUMLIssue(project,diags, "MissingTypesInCode", description, "UML Structure",Tools.HashWithSHA1(description));
                    i++;
                }
                foreach (var item in report.MissingMethodsInCode)
                {
                    AddUMLIssue(project, diags, "MissingMethodsInCode",item.Item1 +":"+item.Item2+ " method from UML, not found in code.", "UML Structure", i);
                    i++;
                }
                foreach (var item in report.MissingFieldsInCode)
                {
                    AddUMLIssue(project, diags, "MissingFieldsInCode", item.Item1 + ":" + item.Item2 + " field from UML, not found in code.", "UML Structure", i);
                    i++;
                }
                foreach (var item in report.MissingInheritences)
                {
                    AddUMLIssue(project, diags, "MissingInheritencesInCode", item.Item1 +" does not derive from "+item.Item2+" as specified in UML", "UML Structure", i);
                    i++;
                }
                foreach (var item in report.MissingMethodsInUML)
                {
                    AddUMLIssue(project, diags, "MissingMethodsInUML", item.Item1 + ":" + item.Item2 + " method from code, not found in UML.", "UML Structure", i);
                    i++;
                }
                foreach (var item in report.MissingFieldsInUML)
                {
                    AddUMLIssue(project, diags, "MissingFieldsInUML", item.Item1 + ":" + item.Item2 + " field from code, not found in UML.", "UML Structure", i);
                    i++;
                }
                foreach(var item in report.AddedDependenciesInCode)
                {
                    AddUMLIssue(project, diags, "MissingAssociationsInUML", "The association "+item.Item1+"->"+item.Item2+" does not exists in UML.", "UML Structure", i);
                    i++;
                }
                foreach (var item in report.MissingDependenciesInCode)
                {
                    AddUMLIssue(project, diags, "MissingAssociationsInCode", "The association " + item.Item1 + "->" + item.Item2 + " does not exists in code.", "UML Structure", i);
                    i++;
                }
                foreach (var item in report.MovedTypes)
                {
                    AddUMLIssue(project, diags, "MovedTypesInCode", "The type " + item.Item1 + " is moved to :" + item.Item2 +"  in code.", "UML Structure", i);
                    i++;
                }

            }
        }

        /// <summary>
        /// Adds one UML issue and gives it a position in the file "c:\diags" at line index, column
        /// 0. The file object is looked up in the project's DicoSourceFiles and created there when
        /// missing. Priority is always 1, and the issue gets the IsInPowerAssert flag.
        /// </summary>
        private void AddUMLIssue(NodeAssemblyAnalyzed project,NodeTypeAnalyzed diags, string type, string description, string familly,int index)
        {
            string file = "c:\\diags";
                    NodeFieldAnalyzed issue=diags.AddIssue(file, index, type, "",
                "", "", 1,description, "UML Validation", familly);

            SourceFileAnalyzed sFile = null;
            if (project.DicoSourceFiles.ContainsKey(file))
            {
                sFile = project.DicoSourceFiles[file];
            }
            else
            {
                sFile = new SourceFileAnalyzed(NDepend.Path.PathHelpers.ToAbsoluteFilePath(file), DocumentLanguage.Cpp);
                // A new source file takes a fresh id from the shared id generator of the analysis
                // input.
                sFile.Id = s_pIn.IdGenerator.GetNew();
                project.DicoSourceFiles[sFile.FullPath.ToString()] = sFile;
            }
            issue.AddSourceFileDecl(new PositionInSourceFile(sFile, (uint) index, 0));
            issue.SetBooleanAttribute(BooleanAttributes2.IsInPowerAssert);
        }

        private string GetExecutingDirectory()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetEntryAssembly();
            string codeBase = assembly.Location;            
            return Path.GetDirectoryName(codeBase);            
        }


        /// <summary>
        /// The upper-case hex SHA-1 of the UTF-8 text (40 characters). GetGeneratedJar names the
        /// jar made from an apk with it.
        /// </summary>
        private string HashWithSHA1(string stringToHash)
        {
            System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create();

            var data = System.Text.Encoding.UTF8.GetBytes(stringToHash);
            var hash = sha.ComputeHash(data);

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 gives two upper-case hex digits per byte, so the 20 bytes of SHA-1 give 40
                // characters; example: byte 10 becomes "0A".
                sb.Append(hash[i].ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Runs PMD on a source directory and returns the path of the xml report.
        /// </summary>
        /// <param name="path"></param>
        private string RunPMDForDirectory(string path)
        {
            s_pIn.AnalysisLogger.LogAnalysisProgress.ParsePmdFiles();// progress status
            string productExecutefolder = GetExecutingDirectory();
            string jrebin = productExecutefolder + "/SourceAnalyzer/jre/bin";
            string toolpath = s_pIn.OutputFolder.ToString()+ "/Plugins/PMD";
            string customRules = "\"" + productExecutefolder + "\\Plugins\\pmd-bin-5.3.4\\customrules.xml\"";
             try
             {
            
                 // Plugins and Plugins/PMD are created under the output folder when that folder
                 // exists; errors are ignored.
                 if (System.IO.Directory.Exists(s_pIn.OutputFolder.ToString()))
                 {

                     if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins"))
                     {
                         System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins");
                         System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/PMD");
                     }

                     if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins/PMD"))
                     {
                         System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/PMD");
                     }

                 }
             }
             catch (Exception ex)
             {
             }

            // The report name is the MD5 of the lower-cased folder path, so the same folder maps
            // to the same report file in every run, whatever the case of its path.
            string hash = Tools.HashWithMD5(path.ToLower());
            hash = toolpath + "\\" + hash + ".xml";
            // The previous report is removed first, so a failed PMD run cannot leave an earlier
            // report to be read as this run's result.
            try { File.Delete(hash); }catch(Exception ex)
            {
            }
            // Runs PMD's main class on the bundled java, with the PMD lib folder as classpath, an
            // XML report format and the custom ruleset beside it.
            string paramString = "-cp \"" + productExecutefolder + "\\Plugins\\pmd-bin-5.3.4\\lib\\*\" net.sourceforge.pmd.PMD -d \"" + path + "\" -f xml -reportfile \"" + hash + "\" -R " + customRules;


            ProcessStartInfo startInfo = new ProcessStartInfo();
            Process proc = new Process();
                
            startInfo.FileName = jrebin + "/java.exe";
            startInfo.Arguments = paramString;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo = startInfo;
            proc.EnableRaisingEvents = true;
            try
            {
                proc.Start();
                // Waits at most 2,400,000 ms, which is 40 minutes, then kills PMD; start errors go
                // to the console. The report path is returned in every case.
                proc.WaitForExit(2400000);
                if (!proc.HasExited)
                    proc.Kill();
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error when parsing: due to : " + exception.Message);
            }
            return hash;
            
        }

        /// <summary>
        /// Incremental PMD run over every file in allfiles. index.txt in the PMD folder holds one
        /// path=hash line per file from the last run. A file is analysed again when its report is
        /// missing, when either hash is missing or when the hashes differ. JavaSourceAnalyzer runs
        /// PMD on the files picked, and the index is then rewritten with this run's hashes.
        /// </summary>
        private void RunPMD()
        {
            s_pIn.AnalysisLogger.LogInfo.Info("Running PMD analysis.You can disable it from 'Project Properties=>Plugins Tab'");
            s_pIn.AnalysisLogger.LogAnalysisProgress.ParsePmdFiles();// progress status
            string productExecutefolder = GetExecutingDirectory();
            string toolpath = s_pIn.OutputFolder.ToString() +"/Plugins/PMD";
            string customRules = "\"" + productExecutefolder + "\\Plugins\\pmd-bin-6.10.0\\customrules.xml\"";
            try
            {

                if (System.IO.Directory.Exists(s_pIn.OutputFolder.ToString()))
                {

                    if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins"))
                    {
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins");
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/PMD");
                    }

                    if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins/PMD"))
                    {
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/PMD");
                    }

                }
            }
            catch (Exception ex)
            {
            }


            var index_pmd = toolpath + "//index.txt";



            Dictionary<string, uint> fileshash = new Dictionary<string, uint>();
            if (File.Exists(index_pmd))
            {
                string line;
                StreamReader indexReader = new StreamReader(index_pmd);
                while ((line = indexReader.ReadLine()) != null)
                {
                    if (line.Contains("="))
                    {
                        // Each line splits at '=': the first part is the path, the second the
                        // hash, which stays 0 when it is not a number.
                        var words = line.Split('=');
                        var file = words[0];
                        uint h = 0;
                        uint.TryParse(words[1], out h);
                        fileshash[file] = h;
                    }

                }


                indexReader.Close();
            }
            //exclude source file already parsed and not changed since then
            List<string> filesToAnalyze = new List<string>();
            foreach (var file in allfiles)
            {
                
                string hash = Tools.HashWithMD5(file.ToLower());
                hash = toolpath + "\\" + hash + ".xml";
                if (!File.Exists(hash))
                {
                    filesToAnalyze.Add(file);

                }
                else
                {
                    // Example: stored hash 17, current hash 17 and a report present means skip;
                    // stored 17 and current 42 means analyse again.
                    if (fileshash.ContainsKey(file) && this.fileshash.ContainsKey(file))
                    {
                        if (fileshash[file] != this.fileshash[file])
                        {

                            filesToAnalyze.Add(file);

                        }

                    }
                    else if (!fileshash.ContainsKey(file) || !this.fileshash.ContainsKey(file))
                    {
                        filesToAnalyze.Add(file);
                    }
                }
            }




            if (filesToAnalyze.Count > 0)
            {
        
                JavaSourceAnalyzer javaAnalyzer = new JavaSourceAnalyzer(s_pIn.Excludedes);
                javaAnalyzer.m_productdir = productExecutefolder;
                javaAnalyzer.ParseSourceFilesWithPMD(toolpath, customRules, filesToAnalyze);
            }

            //update the index
            string newIndex = "";

            // Only files with a current hash are written, so files that are gone drop out of the
            // index.
            foreach (var file in allfiles)
            {
                if (this.fileshash.ContainsKey(file))
                    newIndex = newIndex + file + "=" + (this.fileshash[file]) + "\n";


            }

            System.IO.File.WriteAllText(index_pmd, newIndex);
        }


        private void RunCheckStyle()
        {
            s_pIn.AnalysisLogger.LogInfo.Info("Running CheckStyle analysis.You can disable it from 'Project Properties=>Plugins Tab'");
            s_pIn.AnalysisLogger.LogAnalysisProgress.ParseCheckStyleFiles();
            string productExecutefolder = GetExecutingDirectory();

            string customRules = "\"" + productExecutefolder + "\\Plugins\\checkstyle-6.10.1\\config\\customrules.xml\"";
            string jrebin = productExecutefolder + "/SourceAnalyzer/jre/bin";

            string toolpath = s_pIn.OutputFolder.ToString()+ "/Plugins/CheckStyle";
            try
            {

                if (System.IO.Directory.Exists(s_pIn.OutputFolder.ToString()))
                {

                    if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins"))
                    {
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins");
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/CheckStyle");
                    }

                    if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins/CheckStyle"))
                    {
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/CheckStyle");
                    }

                }
            }
            catch (Exception ex)
            {
            }




            var index_pmd = toolpath + "//index.txt";



            Dictionary<string, uint> fileshash = new Dictionary<string, uint>();
            if (File.Exists(index_pmd))
            {
                string line;
                StreamReader indexReader = new StreamReader(index_pmd);
                while ((line = indexReader.ReadLine()) != null)
                {
                    if(line.Contains("="))
                    {
                        var words = line.Split('=');
                        var file = words[0];
                        uint h = 0;
                        uint.TryParse(words[1], out h);
                        fileshash[file] = h;
                    }
                    
                }


                indexReader.Close();
            }
                //exclude source file already parsed and not changed since then
                List<string> filesToAnalyze = new List<string>();
                foreach (var file in allfiles)
                {
                    string hash = Tools.HashWithMD5(file.ToLower());
                    hash = toolpath + "\\" + hash + ".xml";
                    // No report means analyse; otherwise the stored and current hashes decide, as
                    // in RunPMD.
                    if (!File.Exists(hash)) {
                   
                        filesToAnalyze.Add(file);
                        continue;

                }
                    if(fileshash.ContainsKey(file) && this.fileshash.ContainsKey(file))
                    {
                        if(fileshash[file]!=this.fileshash[file])
                        {
                        
                            filesToAnalyze.Add(file);
                            continue;

                        }
                     
                    } else if(!fileshash.ContainsKey(file) || !this.fileshash.ContainsKey(file) )
                    {
                        filesToAnalyze.Add(file);
                    }

            }


            if (filesToAnalyze.Count > 0)
            {
                foreach (var filepath in filesToAnalyze)
                {
                    string hash = Tools.HashWithMD5(filepath.ToLower());
                    hash = toolpath + "\\" + hash + ".xml";
                    // The previous report is deleted first so a failed run cannot leave old
                    // results for Go to read.
                    try { File.Delete(hash); }catch(Exception ex)
                    {
                     }
                    string paramString = "-jar \"" + productExecutefolder + "//Plugins//checkstyle-6.10.1//checkstyle-6.10.1-all.jar\" \"" + filepath + "\"  -c " + customRules + " -f xml -o \"" + hash + "\"";


                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    Process proc = new Process();

                    startInfo.FileName = jrebin + "/java.exe";
                    startInfo.Arguments = paramString;
                    startInfo.UseShellExecute = false;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.StartInfo = startInfo;
                    proc.EnableRaisingEvents = true;
                    try
                    {
                        proc.Start();
                        proc.WaitForExit();
                    }
                    catch (Exception exception)
                    {
                    }
                }

            }
            //update the index
            string newIndex = "";

            foreach (var file in allfiles)
            {
                if (this.fileshash.ContainsKey(file))
                    newIndex = newIndex + file + "=" + (this.fileshash[file]) + "\n";


            }

            var index_statcheck = toolpath + "//index.txt";

            // index_statcheck and index_pmd name the same file, so the index read above is the one
            // rewritten here.
            System.IO.File.WriteAllText(index_statcheck, newIndex);
        }

      

        /// <summary>
        /// Runs FindBugs once per entry of allbytecodes, with no skipping of unchanged input. Each
        /// run deletes the previous report and writes XML to
        /// &lt;output&gt;/Plugins/Findbugs\&lt;MD5 of the lower-cased path&gt;.xml, where Go reads
        /// it back. Each wait has no time limit, and start errors go to the console.
        /// </summary>
        private void RunFindBugs()
        {
            s_pIn.AnalysisLogger.LogInfo.Info("FindBugs is enabled. However, it will take more time to analyse your code base.You can disable it from 'Project Properties=>Plugins Tab'");
            s_pIn.AnalysisLogger.LogAnalysisProgress.ParseFindBugs();
            string productExecutefolder = GetExecutingDirectory();
            string jrebin = productExecutefolder + "/SourceAnalyzer/jre/bin";
            string toolpath = s_pIn.OutputFolder.ToString() + "/Plugins/Findbugs";
            try
            {

                if (System.IO.Directory.Exists(s_pIn.OutputFolder.ToString()))
                {

                    if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins"))
                    {
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins");
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/Findbugs");
                    }

                    if (!System.IO.Directory.Exists(s_pIn.OutputFolder.ToString() + "/Plugins/Findbugs"))
                    {
                        System.IO.Directory.CreateDirectory(s_pIn.OutputFolder.ToString() + "/Plugins/Findbugs");
                    }

                }
            }
            catch (Exception ex)
            {
            }
            foreach (var filepath in allbytecodes)
            {
                string hash = Tools.HashWithMD5(filepath.ToLower());
                hash = toolpath + "\\" + hash + ".xml";
                try { File.Delete(hash); }catch(Exception ex)
                {
                }
                string paramString = "-jar \"" + productExecutefolder + "//Plugins//findbugs-3.0.1//lib//findbugs.jar\"  -xml -outputFile  \"" + hash + "\" \"" + filepath + "\"";


                ProcessStartInfo startInfo = new ProcessStartInfo();
                Process proc = new Process();

                startInfo.FileName = jrebin + "/java.exe";
                startInfo.Arguments = paramString;
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.StartInfo = startInfo;
                proc.EnableRaisingEvents = true;
                try
                {
                    proc.Start();
                    proc.WaitForExit();
                }
                catch (Exception exception)
                {
                    Console.WriteLine("Error when parsing: due to : " + exception.Message);
                }
            }
        }

        /// <summary>
        /// The names are compared in lower case, without the parameter list, so a field "name"
        /// matches "getName()" and "isName()".
        /// </summary>
        private void isGetter(string fieldName, NodeMethodAnalyzed memberVisited)
        {
            // A field already starting with "is" is compared as it is; otherwise "is" is put in
            // front. Example: field "ready" matches "isReady()" and "getReady()"; field "isReady"
            // matches "isReady()" and "getIsReady()".
            String getter = !fieldName.StartsWith("is") ? "is" + fieldName : fieldName;
            String getter2 = "get" + fieldName;
            String memberName = memberVisited.SimpleName.ToLower();

            if ((getter2.ToLower() == (memberName) || getter.ToLower() == (memberName)) && memberVisited.NbParameters == 0)
                memberVisited.SetBooleanAttribute(BooleanAttributes1.IsPropertyGetter);

        }

        /// <summary>
        /// Marks a method as a setter when its name, in lower case, equals "set"+field in lower case
        /// and it takes exactly one parameter. Example: field "count" matches "setCount(int)".
        /// </summary>
        private void isSetter(string fieldName, NodeMethodAnalyzed memberVisited)
        {
            String setter = "set" + fieldName;
            String memberName = memberVisited.SimpleName.ToLower();
            if (setter.ToLower() == (memberName) && memberVisited.NbParameters == 1)
                memberVisited.SetBooleanAttribute(BooleanAttributes1.IsPropertySetter);

        }

        /// <summary>
        /// Lifts type-level use links to project level: when a class uses a type that has a
        /// project, the class's project records a use of that project. Used types without a
        /// project, and uses that are not types, add nothing. Needs every type to have its project,
        /// hence it runs after resolveMissingLibsAndSourceFiles.
        /// </summary>
        private void DetectDepenciesBetweenProjects(List<NodeProjectForAnalysis> projects)
        {
            var classes = Repository.getAllClasses(true);
            foreach (NodeTypeAnalyzed astClass in classes)
            {
                NodeAssemblyAnalyzed projectAnalyzed = astClass.GetAssemblyParent();
                if (astClass.m_NodesThatIUse != null)
                {
                                foreach (NodeBase used in astClass.m_NodesThatIUse)
                                {
                                    if (used is NodeTypeAnalyzed)
                                    {
                                        var projectDependency = ((NodeTypeAnalyzed)used).GetAssemblyParent();
                                        if (projectDependency != null)
                                        {
                                            projectAnalyzed.AddNodeThatIUse(projectDependency);
                                        }
                                    }
                                }
                }
            }
        }

        /// <summary>
        /// Turns the names stored while parsing into links between nodes. For each class it
        /// resolves the base class, interfaces, annotations and other referenced types through
        /// Repository.ResolveType; for each member it resolves return types, annotations and the
        /// field and method references collected from bytecode. Methods of framework projects are
        /// skipped. The NodesThatIUse lists filled here are what later steps read.
        /// </summary>
        private void DetectDependencies(List<NodeProjectForAnalysis> projects)
        {
            var classes = Repository.getAllClasses(true);

            foreach (NodeTypeAnalyzed astClass in classes)
            {


                // Set before this class's names are resolved, so the static field holds the
                // class's project during resolution.
                currentAssembly = astClass.GetAssemblyParent();
                if (astClass != null)
                {

                    // The base class is both set as base and recorded as a used type;
                    // calculateDepthofInheritence later walks these base links.
                    if (astClass.supername != null)
                    {
                        // get types from repository
                        // or create them if they don't exist
                        NodeTypeAnalyzed type = Repository.ResolveType(astClass.supername, true, false, "");
                        astClass.SetBaseClass(type);
                        astClass.AddNodeThatIUse(type);
                    }
                    // Every resolved interface is flagged IsInterface, is recorded as implemented
                    // and counts as a use.
                    foreach (string inter in astClass.interfacesimplemented)
                    {
                        NodeTypeAnalyzed type = Repository.ResolveType(inter, false, false, "");
                        type.SetBooleanAttribute(BooleanAttributes1.IsInterface);
                        astClass.AddInterfaceThatIImplement(type);
                        astClass.AddNodeThatIUse(type);

                    }

                    // Each annotation flags its type as an attribute class, tags the class with it
                    // and counts as a use.
                    foreach (string annot in astClass.annotaions)
                    {
                        NodeTypeAnalyzed thisAttribute = Repository.ResolveType(annot, false, false, "");
                        thisAttribute.SetBooleanAttribute(BooleanAttributes1.IsAttributeClass);
                        thisAttribute.SetBooleanAttribute(BooleanAttributes1.IsAttributeUsageDefined);
                        if (thisAttribute != null)
                        {
                            thisAttribute.AddNodeThatITagAsAttribute(astClass);
                            astClass.AddNodeThatIUse(thisAttribute);
                        }
                    }

                    // Other type names collected for the class are resolved; names that resolve to
                    // null are skipped.
                    foreach(var unresolved in astClass.unresolvedtypes)
                    {
                        var res = Repository.ResolveType(unresolved, false, false, "");
                        if(res!=null)astClass.AddNodeThatIUse(res);
                    }




                }

                if (astClass != null && astClass.list != null)
                {
                    for (int memberIndex = 0; memberIndex < astClass.list.Count; memberIndex++)
                    {
                        NodeBase member = astClass.list[memberIndex];
                        if (member != null && (member is NodeMethodAnalyzed  ) && !member.IsInFrameworkProject)
                        {
                            NodeMethodAnalyzed memberVisited = (NodeMethodAnalyzed)member;

                            if (memberVisited.m_Parent != null && (memberVisited.m_Parent is NodeTypeAnalyzed))
                            {


                                //the return type of methods
                                if (memberVisited.unresolvedreturn != null)
                                {
                                    // A resolved return type counts as a use of the declaring
                                    // type, not of the method.
                                    memberVisited.ReturnType = Repository.ResolveType(memberVisited.unresolvedreturn,false,false,"");
                                    if (memberVisited.ReturnType != null) memberVisited.m_Parent.AddNodeThatIUse(memberVisited.ReturnType);
                                }


                                foreach (string annotation in memberVisited.unresolvedannotations)
                                {
                                    NodeTypeAnalyzed thisAttribute = Repository.ResolveType(annotation, false, false, "");
                                    // java.lang.Deprecated marks the method obsolete; every
                                    // annotation also tags the method and counts as a use of the
                                    // method's type.
                                    if (thisAttribute.FullName.Equals("java.lang.Deprecated")) memberVisited.SetBooleanAttribute(BooleanAttributes1.IsObsolete);
                                    thisAttribute.SetBooleanAttribute(BooleanAttributes1.IsAttributeClass);
                                    thisAttribute.SetBooleanAttribute(BooleanAttributes1.IsAttributeUsageDefined);
                                    thisAttribute.AddNodeThatITagAsAttribute(memberVisited);
                                    if (memberVisited.m_Parent != null && thisAttribute != null) memberVisited.m_Parent.AddNodeThatIUse(thisAttribute);

                                }


                                //method used as type 
                                foreach (string annotation in memberVisited.unresolvedclasses)
                                {

                                    // Class names referenced inside the method count as uses of
                                    // the declaring type.
                                    var resolved = Repository.ResolveType(annotation, false, false, "");
                                    if (resolved != null) memberVisited.m_Parent.AddNodeThatIUse(resolved);


                                }

                                foreach (DependencyInfo unresolved in memberVisited.unresolvedtypes)
                                {

                                    // m_field tells field references apart from method references;
                                    // both come from the instructions collected while parsing.
                                    if (unresolved.m_field)
                                    {
                                        //fieldnode
                                        NodeFieldAnalyzed nField = (NodeFieldAnalyzed)InstructionBuilder.GetDependency(unresolved.m_opcode, unresolved.m_owner, unresolved.m_name, unresolved.m_desc, 0, true);


                                        // The method uses the field, and the method's type uses
                                        // the field's declaring type.
                                        if (member != null)
                                        {
                                            memberVisited.AddNodeThatIUse(nField);
                                            if (nField.m_Parent != null) memberVisited.m_Parent.AddNodeThatIUse(nField.m_Parent);

                                            // Only writes to a field of the method's own type set
                                            // IsUsingStaticField or IsUsingNotStaticField.
                                            if ((unresolved.m_opcode == PUTFIELD ||
                                            unresolved.m_opcode == PUTSTATIC) &&
                                            nField.m_Parent == memberVisited.m_Parent)
                                            {

                                                if (nField.IsStatic)
                                                    memberVisited.SetBooleanAttribute(BooleanAttributes1.IsUsingStaticField);
                                                else
                                                    memberVisited.SetBooleanAttribute(BooleanAttributes1.IsUsingNotStaticField);
                                            }

                                            // A write registers the method as a writer of the
                                            // field and makes it a setter candidate; any other
                                            // access, such as a read, makes it a getter candidate.
                                            // Example: getCount() with no parameters reading field
                                            // count becomes a property getter.
                                            if (unresolved.m_opcode == PUTFIELD ||
                                                unresolved.m_opcode == PUTSTATIC)
                                                nField.AddMethodThatWriteMe(memberVisited);

                                            if (unresolved.m_opcode != PUTFIELD &&
                                                unresolved.m_opcode != PUTSTATIC)
                                                isGetter(unresolved.m_name, memberVisited);

                                            if (unresolved.m_opcode == PUTFIELD ||
                                                unresolved.m_opcode == PUTSTATIC)
                                                isSetter(unresolved.m_name, memberVisited);

                                        }

                                    }
                                    else
                                    {
                                        // Method references are resolved the same way; a null
                                        // result adds nothing.
                                        var dependency = InstructionBuilder.GetDependency(unresolved.m_opcode, unresolved.m_owner, unresolved.m_name, unresolved.m_desc, 0, false);


                                        if (dependency != null)
                                        {
                                            memberVisited.AddNodeThatIUse(dependency);
                                            if (dependency.m_Parent != null) memberVisited.m_Parent.AddNodeThatIUse(dependency.m_Parent);
                                        }

                                    }


                                }

                            }


                        }
                        else if (member != null && (member is NodeFieldAnalyzed) && member.m_Parent != null && (member.m_Parent is NodeTypeAnalyzed))
                        {

                            // For a field, its type and its annotations become uses of the
                            // declaring type, and Deprecated marks the field obsolete.
                            NodeFieldAnalyzed astField = (NodeFieldAnalyzed)member;

                            //the type of field
                            if (astField.IsOfType != null) astClass.AddNodeThatIUse(astField.IsOfType);


                            if (astField.annotaions != null)
                            {
                                foreach (string annotation in astField.annotaions)
                                {
                                    NodeTypeAnalyzed thisAttribute = Repository.ResolveType(annotation, false, false, "");
                                    if (thisAttribute.FullName.Equals("java.lang.Deprecated")) astField.SetBooleanAttribute(BooleanAttributes1.IsObsolete);
                                    thisAttribute.SetBooleanAttribute(BooleanAttributes1.IsAttributeClass);
                                    thisAttribute.SetBooleanAttribute(BooleanAttributes1.IsAttributeUsageDefined);
                                    thisAttribute.AddNodeThatITagAsAttribute(astField);
                                    if (astField.m_Parent != null && thisAttribute != null) astField.m_Parent.AddNodeThatIUse(thisAttribute);



                                }
                            }


                        }
                    }
                }



            }




        }

        /// <summary>
        /// Lists the .jar files directly inside each directory, without searching subfolders,
        /// leaving out jars that are themselves analysed projects. The extension test is
        /// case-sensitive, so "a.JAR" is not listed, and a directory given twice lists its jars
        /// twice.
        /// </summary>
        private List<string> getFrameworkLibrariesURLs(List<string> loadedFiles,List<string>  dirs)
        {
            List<string> list = new List<string>();
            foreach (string dir in dirs)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(dir);
                if (directoryInfo.Exists)
                {
                    FileInfo[] files = directoryInfo.GetFiles();
                    for (int i = 0; i < files.Length; i++)
                    {
                        FileInfo file = files[i];
                        if (file.Extension == ".jar" && !loadedFiles.Contains(file.FullName))
                        {
                            list.Add(file.FullName);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Opens every library jar found and maps each file entry name to its jar; directory
        /// entries are left out.
        /// </summary>
        private void createFwkLibMap(List<string> loadedFiles, List<string> dirs)
        {
            this.fwkLibMap = new Dictionary<string, string>();//key: class path, value: lib full name
            List<string> libsFiles = getFrameworkLibrariesURLs(loadedFiles, dirs);
            foreach (string lib in libsFiles)
            {
                java.util.Enumeration entries;
                java.util.jar.JarEntry entry=null;
                try
                {
                    // Only opening the jar is guarded: a jar that cannot be opened is skipped,
                    // while an error during listing is not caught here and leaves Go.
                    entries = new java.util.jar.JarFile(lib).entries();
                }
                catch (Exception ex)
                {
                    continue;
                    
                }
                while (entries.hasMoreElements())
                {
                    entry = (java.util.jar.JarEntry)entries.nextElement();
                    if (entry != null)
                    {
                        if (!entry.isDirectory())
                        {
                            // Entry names use forward slashes, such as "org/x/Y.class", the same
                            // form resolveLibIfNecessary builds for its lookup.
                            this.fwkLibMap[entry.getName()] = lib;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Classifies a project path. An existing folder is checked first and yields isDirectory.
        /// Otherwise the file name decides: .jar and .war in any case, or .ear and .apk in lower
        /// case, give IsJar; workspace.xml, .iml and .ipr give IsIntellij; .project gives
        /// IsEclipse; project.properties gives isNetBeans; pom.xml gives IsMaven; anything else
        /// gives IsNone. Example: "lib.JAR" is IsJar while "lib.EAR" is IsNone.
        /// </summary>
        public static AssemblyKind GetKind(string path)
        {
            if (System.IO.Directory.Exists(path))
                return AssemblyKind.isDirectory;

            NDepend.Path.IAbsoluteFilePath filePath = NDepend.Path.PathHelpers.ToAbsoluteFilePath(path);
            if (filePath.FileExtension.ToLower() == ".jar" ||
               filePath.FileExtension.ToLower() == ".war" ||
               filePath.FileExtension == ".ear" ||
                filePath.FileExtension == ".apk")
                return AssemblyKind.IsJar;

            if(filePath.FileName == "workspace.xml" ||
                filePath.FileExtension == ".iml" ||
                filePath.FileExtension == ".ipr") return AssemblyKind.IsIntellij;

            if (filePath.FileName == ".project") return AssemblyKind.IsEclipse;
            if (filePath.FileName == "project.properties") return AssemblyKind.isNetBeans;
            if (filePath.FileName == "pom.xml") return AssemblyKind.IsMaven;
            if (System.IO.Directory.Exists(filePath.ToString() + "\\.metadata\\.plugins\\org.eclipse.core.resources\\.projects"))
                return AssemblyKind.IsEclipse;

            return AssemblyKind.IsNone;
        }

        /// <summary>
        /// Converts an apk with dex2jar on the bundled java and returns the jar path,
        /// &lt;output&gt;/Android//&lt;SHA-1 of the apk path&gt;.jar, whether or not the conversion
        /// worked. The classpath is every jar in the dex2jar lib folder, each preceded by ';';
        /// example: a.jar and b.jar give ";a.jar;b.jar". --force lets the run overwrite a jar
        /// written before.
        /// </summary>
        private string GetGeneratedJar(string assemblyPath)
        {
            string outputFolder = s_pIn.OutputFolder.ToString() + "/Android";
            string productExecutefolder = GetExecutingDirectory();
            string jrebin = productExecutefolder + "/SourceAnalyzer/jre/bin";
            string tools= productExecutefolder + "/Tools/dex2jar/lib";
            string jarpath= outputFolder+ "//" + HashWithSHA1(assemblyPath) + ".jar";
            var files=System.IO.Directory.GetFiles(tools, "*.jar");
            string libs = "";
            foreach(var lib in files)
            {
                libs = libs+";"+lib;
            }

            string paramString = "-Xms512m -Xmx1024m -cp \"" + libs + "\" com.googlecode.dex2jar.tools.Dex2jarCmd  \"" + assemblyPath+ "\" -o \""+jarpath+"\"  --force";



            try
            {
                if (System.IO.Directory.Exists(s_pIn.OutputFolder.ToString()))
                {

          
                    if (!System.IO.Directory.Exists(outputFolder))
                    {
                        System.IO.Directory.CreateDirectory(outputFolder);
                       
                    }

                }
            }
            catch (Exception ex)
            {
            }


            ProcessStartInfo startInfo = new ProcessStartInfo();
            Process proc = new Process();

            
            startInfo.FileName = jrebin + "/java.exe";
            startInfo.Arguments = paramString;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            proc.StartInfo = startInfo;
            proc.EnableRaisingEvents = true;
            try
            {
                proc.Start();
                proc.WaitForExit();
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error when parsing: due to : " + exception.Message);
            }
            return jarpath ;
        }

        /// <summary>
        /// Reads the index.xml written by the source analysis: each file element maps its name, a
        /// per-file result XML, to a source path. When JavaSourceAnalyzer.mappedFiles has the path
        /// in lower case with forward slashes, for example "c:/src/a.java" for C:\Src\A.java, the
        /// mapped value is used instead. Reading stops at the first error, keeping the entries
        /// read; a missing file gives an empty map.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> ReadIndexFile(string indexfile)
        {
         
            //Iterate over the tags <file ... /> in the file and feed the main list for each encountered file.
            System.Collections.Generic.Dictionary<string, string> Files = new System.Collections.Generic.Dictionary<string, string>();
            if (System.IO.File.Exists(indexfile))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(indexfile, System.Text.Encoding.UTF8);
                System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(sr);
                reader.XmlResolver = null;


                try
                {

                    while (reader.Read())
                    {
                        switch (reader.NodeType)
                        {

                            case System.Xml.XmlNodeType.Element:
                                if (reader.Name == "file")
                                {
                                    string name = reader.GetAttribute("name");
                                    string path = reader.GetAttribute("path");
                                    if (JavaSourceAnalyzer.mappedFiles.ContainsKey(path.ToLower().Replace("\\", "/")))
                                        Files[name] = JavaSourceAnalyzer.mappedFiles[path.ToLower().Replace("\\", "/")];
                                    else
                                        Files[name] = path;

                                }
                                break;

                        }
                    }
                }
                catch (Exception ex)
                {

                }
                finally
                {
                    sr.Close();
                    sr.Dispose();
                    reader.Close();
                }
            }

            return Files;
        }



        /// <summary>
        /// Parses all queued source projects at once. JavaSourceAnalyzer writes one result XML per
        /// source file plus index.xml into SourcesParsed; each indexed file whose path is known in
        /// filesperproject is then read with SourceFileParser into a type of its project. Each such
        /// file goes into allfiles and filesByProject, and its type's comment lines are added to
        /// the project's total. Any error ends the method silently.
        /// </summary>
        public void AnalyzeSources(List<NodeAssemblyAnalyzed> assemblies)
        {


            try
            {
                string productExecutefolder = GetExecutingDirectory();
                string resultFiles = s_pIn.OutputFolder.ToString() + "\\SourcesParsed";

                try
                {
                    // Earlier results are deleted so index.xml and the result files describe only
                    // this run.
                    System.IO.Directory.Delete(resultFiles, true);
                }
                catch (Exception ex)
                {
                }

                if (!System.IO.Directory.Exists(resultFiles))
                {
                    System.IO.Directory.CreateDirectory(resultFiles);
                }


                JavaSourceAnalyzer parser = new JavaSourceAnalyzer(s_pIn.Excludedes);

                parser.AnalyzeDirectory(assemblies,resultFiles,productExecutefolder,directories);

                string indexf = resultFiles + "/index.xml";
                if (System.IO.File.Exists(indexf))
                {
                    var Files = ReadIndexFile(indexf);

                    foreach (string name in Files.Keys)
                    {

                        // filesperproject keys are lower case with forward slashes; example:
                        // C:\Src\A.java is looked up as c:/src/a.java.
                        if (parser.filesperproject.ContainsKey(Files[name].ToLower().Replace("\\","/")))
                        {
                            var thisAssembly = parser.filesperproject[Files[name].Replace("\\", "/").ToLower()];
                            string filexmlpath = resultFiles + "/" + name;

                                SourceFileParser fileParser = new SourceFileParser();
                                fileParser.m_ProviderImpl = this;
                            var type = fileParser.Parse(filexmlpath, thisAssembly, s_pIn, Files[name]);
                            allfiles.Add(Files[name]);
                            filesByProject[formatFile(Files[name])] = thisAssembly;

                            if (type != null)
                            {
                                    type.SetAssemblyParent(thisAssembly);
                                    thisAssembly.SetNbLinesOfComment(thisAssembly.NbLinesOfComment + type.NbLinesOfComment);
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
            }

        }
      

        /// <summary>
        /// Reads the classes of a bytecode project into types of that project. A jar is recorded in
        /// allbytecodes and filesByProject, and a helper class on the bundled java extracts its
        /// classes into JarClasses, which is emptied before and deleted after. If no type is read
        /// from the extracted files, every .class entry is read straight from the jar. For Eclipse,
        /// Maven, IntelliJ and NetBeans projects the class output folder is walked. Any error ends
        /// the method silently.
        /// </summary>
        public void AnalyzeLib(NodeAssemblyAnalyzed assembly)
        {
            try
            {
                currentAssembly = assembly;
                if (assembly.kind == AssemblyKind.IsJar)
                {
                    bool found = false;
                    var path = assembly.ProjectFilePath.ToString();
                    // The extension test ignores case, so an .APK file is converted too.
                    if (assembly.ProjectFilePath.FileExtension.ToLower() == ".apk")
                        path = GetGeneratedJar(path);

                    allbytecodes.Add(path);
                    filesByProject[formatFile(path)] = assembly;

 string productExecutefolder = GetExecutingDirectory();
            string jrebin = productExecutefolder + "/SourceAnalyzer/jre/bin";
            string outputFolder = s_pIn.OutputFolder.ToString() + "\\JarClasses";

                try
                {
                    // Emptied first so classes extracted for an earlier jar are not read as this
                    // jar's classes.
                    System.IO.Directory.Delete(outputFolder, true);
                }
                catch (Exception ex)
                {
                }

                if (!System.IO.Directory.Exists(outputFolder))
                {
                    System.IO.Directory.CreateDirectory(outputFolder);
                }



            string paramString = "-cp \"" + productExecutefolder + "\\Tools\\*\" testjar.test \""+outputFolder+"\" \""+path+"\"";



                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    Process proc = new Process();


                    startInfo.FileName = jrebin + "/java.exe";
                    startInfo.Arguments = paramString;
                    startInfo.UseShellExecute = false;
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.StartInfo = startInfo;
                    proc.EnableRaisingEvents = true;
                    try
                    {
                        proc.Start();
                        // Waits at most 120,000 ms, that is 2 minutes, then reads the folder as it
                        // stands.
                        proc.WaitForExit(120000);
                    if (System.IO.Directory.Exists(outputFolder))
                    {
                        // GetFiles without a search option reads only the top level of the folder.
                        var files = System.IO.Directory.GetFiles(outputFolder,"*.class");
                        foreach(var file in files)
                        {
                            java.io.File fileInput = new java.io.File(file);
                            java.io.InputStream jarInput = new java.io.FileInputStream(fileInput);
                            var type= handleJarEntry(jarInput);
                            if (type != null)
                            {

                                type.SetAssemblyParent(assembly);
                                found = true;
                            }
                            jarInput.close();

                        }

                        try
                        {
                            System.IO.Directory.Delete(outputFolder, true);
                        }
                        catch (Exception ex)
                        {
                        }
                    }

                    }
                    catch (Exception exception)
                    {
                        Console.WriteLine("Error when parsing: due to : " + exception.Message);
                    }

                    // found stays false when extraction failed, stopped before writing or produced
                    // nothing readable; the jar is then read entry by entry.
                    if(!found)// Too long alternative solution
                    {
                        java.util.jar.JarFile jarFile = new java.util.jar.JarFile(path);


                        java.util.Enumeration entries = jarFile.entries();

                        while (entries.hasMoreElements())
                        {

                            java.util.jar.JarEntry jar_entry = (java.util.jar.JarEntry)entries.nextElement();
                            if (!jar_entry.isDirectory() && jar_entry.getName().EndsWith(".class"))
                            {

                                java.io.InputStream jarInput = jarFile.getInputStream(jar_entry);
                                var type = handleJarEntry(jarInput);
                                if (type != null)
                                {
                                    type.SetAssemblyParent(assembly);

                                }
                                jarInput.close();
                            }

                        }
                        jarFile.close();
                    }
                    




                }
                else if ((assembly.kind == AssemblyKind.IsEclipse) ||
                    (assembly.kind == AssemblyKind.IsMaven) ||
                    (assembly.kind == AssemblyKind.IsIntellij) ||
                    (assembly.kind == AssemblyKind.isNetBeans))
                {

                    var projectFolder = new java.io.File(assembly.ProjectFilePath.ToString());
                    java.io.File classFolder = null;
                    // IntelliJ and NetBeans output paths are used as they are; Eclipse and Maven
                    // output paths are taken relative to the folder of the project file.
                    if (assembly.kind == AssemblyKind.IsIntellij || assembly.kind == AssemblyKind.isNetBeans)
                        classFolder = new java.io.File(assembly.outputFolder);
                    else
                        classFolder = new java.io.File(assembly.ProjectFilePath.ParentDirectoryPath.ToString() + "//" + assembly.outputFolder);
                    if (classFolder.exists() && classFolder.isDirectory())
                    {
                        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(classFolder.getAbsolutePath());
                        // An output folder without .class files is reported as a warning but still
                        // walked.
                        if (info.GetFiles("*.class", System.IO.SearchOption.AllDirectories).Length == 0)
                            s_pIn.AnalysisLogger.LogWarning.ClassesNotFound(assembly.FullName, classFolder.getAbsolutePath());

                        // iterateFiles with a null extension filter and recursion on returns every
                        // file in the tree.
                        java.util.Iterator it = org.apache.commons.io.FileUtils.iterateFiles(classFolder,null,true);
                        while(it.hasNext())
                        {
                            java.io.File classFile = (java.io.File)it.next();
                            // Every file found is recorded as bytecode and mapped to the project,
                            // .class or not; only .class files are parsed.
                            allbytecodes.Add(classFile.getAbsolutePath());
                            filesByProject[formatFile(classFile.getAbsolutePath())] = assembly;

                             if(classFile.getName().EndsWith(".class"))
                            {
                                java.io.InputStream jarInput = new java.io.FileInputStream(classFile);
                                var type = handleJarEntry(jarInput);
                                if (type != null)
                                    type.SetAssemblyParent(assembly);
                                jarInput.close();
                            }

                        }

                    


                    } else
                        s_pIn.AnalysisLogger.LogWarning.ClassesNotFound(assembly.FullName, classFolder.getAbsolutePath());




                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Scans the project's jar for the class file of one type and parses it. The entry looked
        /// for is the full name with dots as slashes plus .class; example: a.b.C gives a/b/C.class.
        /// The parsed type is attached to the project unless the project already lists it. Returns
        /// null when no entry matches, and throws when the project path is not a readable jar,
        /// which calculateDepthofInheritence catches.
        /// </summary>
        public NodeTypeAnalyzed AnalyzeClass(NodeAssemblyAnalyzed assembly,NodeTypeAnalyzed type)
        {
            //analyze jar entries to find if the type is defined in the jar
            NodeTypeAnalyzed resolvedType = null;
            java.util.jar.JarFile jarFile = new java.util.jar.JarFile(assembly.ProjectFilePath.ToString());
          java.util.Enumeration entries = jarFile.entries();
            string extendedClass= type.FullName.Replace(".", "/") + ".class";
            while (entries.hasMoreElements())
            {
                
                java.util.jar.JarEntry jar_entry = (java.util.jar.JarEntry)entries.nextElement();
                if (!jar_entry.isDirectory() && jar_entry.getName().EndsWith(".class")  && jar_entry.getName() == extendedClass)
                {
                    
                    java.io.InputStream jarInput = jarFile.getInputStream(jar_entry);
                    resolvedType = handleJarEntry(jarInput);
                    if (resolvedType != null)
                    {
                        if (!assembly.ListOfAllChildrenType.Contains(resolvedType))
                        {

                            resolvedType.SetAssemblyParent(assembly);

                        }
                    }
                    jarInput.close();
                }

            }
            jarFile.close();
            return resolvedType;
        }


        /// <summary>
        /// Parses one class file with ASM's ClassReader, feeding ClassInstructionFactoryVisitor,
        /// and returns the type the visitor built; any parse error gives null. The caller owns and
        /// closes the stream.
        /// </summary>
        private NodeTypeAnalyzed handleJarEntry(java.io.InputStream jarInput)
        {
            NodeTypeAnalyzed ntype=null;
            try
            {
                ClassInstructionFactoryVisitor classVisitor = new ClassInstructionFactoryVisitor();
                org.objectweb.asm.ClassReader classReader = new org.objectweb.asm.ClassReader(jarInput);

                classReader.accept(classVisitor, 0);

                ntype = classVisitor.typeVisited;
            }
            catch(Exception ex)
            {

            }
            return ntype;
            

        }

       

        /// <summary>
        /// Turns each named rule holder collected in Repository into a CodeRuleAttribute keyed to
        /// its element in pCqlQueries, copying its flags; holders without a name are skipped.
        /// </summary>
        private void fillCQLQueries()
        {
            foreach (CQLConstraintHolder cqlq in Repository.cqlQueries)
            {
                if (cqlq.name != null)
                {


                    CodeRuleAttribute cqlattr = new CodeRuleAttribute(cqlq.query);
                    cqlattr.Active = cqlq.active;
                    cqlattr.DisplayListInReport = cqlq.displayListInReport;
                    cqlattr.DisplaySelectionViewInReport = cqlq.displaySelectionViewInReport;
                    cqlattr.IsCriticalRule = cqlq.isCriticalRule;

                    this.pCqlQueries.Add(cqlattr, cqlq.element);
                }
            }
        }

        /// <summary>
        /// Gives a project to every type without one, through resolveLibIfNecessary, then looks for
        /// the .java file of each non-framework type whose declaring file is unknown. The primitive
        /// and Externals projects are marked as framework projects before any type is placed in
        /// them.
        /// </summary>
        public void resolveMissingLibsAndSourceFiles()
        {
            // Both projects are looked up under fixed names; CheckDesign uses the same Externals
            // name.
            NodeAssemblyAnalyzed primitives = Repository.ResolveLib("c:\\JavaPrimitiveTypes");
            NodeAssemblyAnalyzed missing = Repository.ResolveLib("c:\\Externals.jar");

            if (primitives != null)
            {
                primitives.SetBooleanAttribute(BooleanAttributes2.IsFrameworkProject);
                
            }

            if (missing != null)
            {
                missing.SetBooleanAttribute(BooleanAttributes2.IsFrameworkProject);
            }
            bool read = false;
            var types = Repository.getAllClasses(false);
            foreach (var type in types)
            {
                // resolve lib
                resolveLibIfNecessary(type, primitives, missing);

                if(!type.IsInFrameworkProject && type.Declfile == null)//unresolved source files
                {
               
                    if(ResolveSourceFile(type))
                       {
                        read = true;
                          
                       }

                }


            }
        }

        /// <summary>
        /// Looks for "&lt;dir&gt;/a/b/C.java" under each search directory for the type a.b.C,
        /// stopping at the first directory that has the file. sourceMap caches whether each package
        /// directory exists, so later types in the same package skip the disk check.
        /// </summary>
        private bool ResolveSourceFile(NodeTypeAnalyzed type)
        {


            // Example: type a.b.C with search directory D:\s checks D:\s\a, then D:\s\a\b, then
            // the file D:\s\a\b\C.java. A type without a package skips the directory walk and only
            // tests the file.
            string[] namespaces = type.FullName.Split('.');
            string relativeFile = type.FullName.Replace('.', Path.DirectorySeparatorChar) + ".java";
            bool sourcesFound = false;
            try
            {
                foreach (var directory in directories)
                {

                    bool found = true;
                    string resolvedNamespace = directory;

                    if (namespaces.Length > 1)
                    {


                        // Only the package segments are walked (Length - 1). The last segment is
                        // the class name and becomes the file name in relativeFile.
                        for (int i = 0; i < namespaces.Length - 1; i++)
                        {
                            // Once a level is known to be missing, found turns false: a cached
                            // miss stops the walk at once, while a fresh miss still checks the
                            // deeper levels and caches each of them as missing.
                            resolvedNamespace = resolvedNamespace + Path.DirectorySeparatorChar + namespaces[i];
                            if (sourceMap.ContainsKey(resolvedNamespace))
                            {
                                if (sourceMap[resolvedNamespace] == false)
                                {
                                    found = false;

                                    break;
                                }
                            }
                            else
                            {
                                DirectoryInfo info = new DirectoryInfo(resolvedNamespace);
                                if (info.Exists) sourceMap[resolvedNamespace] = true;
                                else
                                {
                                    sourceMap[resolvedNamespace] = false;
                                    found = false;
                                }
                            }
                        }
                        
                    }



                    if (found)
                    {
                        var pathjavafile = directory + Path.DirectorySeparatorChar + relativeFile;
                        FileInfo file = new FileInfo(pathjavafile);
                        if (file.Exists)
                        {
                            // The file is recorded for the plugins: in allfiles, in filesByProject
                            // and, with its search directory, in dirsByProject of the type's
                            // project.
                            allfiles.Add(pathjavafile);
                            if (type.GetAssemblyParent() != null)
                            {
                                filesByProject[formatFile(pathjavafile)] = type.GetAssemblyParent();
                                if (!dirsByProject.ContainsKey(type.GetAssemblyParent()) || dirsByProject[type.GetAssemblyParent()] == null)
                                    dirsByProject[type.GetAssemblyParent()] = new HashSet<string>();
                                if (!dirsByProject[type.GetAssemblyParent()].Contains(directory))
                                    dirsByProject[type.GetAssemblyParent()].Add(directory);
                            }

                            // The first directory found for a project becomes its src in
                            // dependencies.xml.
                            if (!sources.ContainsKey(type.GetAssemblyParent()))
                            {

                                var thisAssembly = type.GetAssemblyParent();
                                sources[thisAssembly] = directory;

                            }

                            type.handleSourceFile(pathjavafile, type.GetAssemblyParent());

                            try
                            {
                                // Only top-level, non-annotation types get source metrics, and
                                // only they make the result true; either way the search stops at
                                // the first directory holding the file.
                                if (!type.IsAnnotationClass && !type.IsNested)
                                {
                                    sourcesFound = true;
                                    SourceInfos(type, pathjavafile);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                            break;
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
            }
            return sourcesFound;
           }

        /// <summary>
        /// Reads source metrics for a type with javancss: comment lines for the type and its
        /// project, and per-method metrics matched to methods of the type or of its inner classes.
        /// A file that is missing or cannot be parsed is left alone. An error while matching ends
        /// the loop, keeping the metrics already set.
        /// </summary>
        public void SourceInfos(NodeTypeAnalyzed type,string path)
        {
            
            
            javancss.Javancss ncss = null;

            //first parse methods to know type source
            try
            {

                java.io.File file = new java.io.File(path);
                if (file.exists())
                    ncss = new javancss.Javancss(new java.io.File(path));
                else
                    return;
            }
            catch (Exception ex)
            {
                return;
            }
             
             
            if (!ncss.getObjectMetrics().isEmpty())
            {
                try
                {
                    if (!type.IsNested)
                    {

                        // The type's comment lines are the first object metric's multi-line,
                        // single-line and javadoc counts added together, and the project total
                        // grows by the same amount.
                        type.SetNbLinesOfComment((uint)(((javancss.Metric)ncss.getObjectMetrics().get(0)).multiLn +
                            ((javancss.Metric)ncss.getObjectMetrics().get(0)).singleLn +
                            ((javancss.Metric)ncss.getObjectMetrics().get(0)).javadocsLn));//add comments to the type
                        type.GetAssemblyParent().SetNbLinesOfComment(type.GetAssemblyParent().NbLinesOfComment + type.NbLinesOfComment);
                    }

                    java.util.Iterator iter = ncss.getFunctionMetrics().iterator();
                    while (iter.hasNext())
                    {
                        NodeTypeAnalyzed sType = type;
                        javancss.FunctionMetric functionMetric = (javancss.FunctionMetric)iter.next();
                        // The function name is cut after the last "TypeName."; example: for type
                        // a.b.Outer, the name a.b.Outer.Inner.run(int) leaves Inner.run(int).
                        string jmeth = functionMetric.name.Substring(functionMetric.name.LastIndexOf(type.m_Name + ".") + type.m_Name.Length + 1);
                        int intmeth = jmeth.IndexOf("(");
                        string jClass = jmeth.Substring(0, intmeth);
                        // A dot before the parenthesis means an inner class: the example becomes
                        // method run(int) on class a.b.Outer$Inner, which is looked up and given
                        // this source file. Without a dot, such as run(), the method belongs to
                        // the type itself.
                        if (intmeth > 0 && jClass.Substring(0, intmeth).Contains("."))
                        {
                            jmeth = jClass.Substring(jClass.LastIndexOf(".") + 1) + jmeth.Substring(jmeth.IndexOf("("));
                            if (type.FullName != null && type.FullName.Length > 0)
                                jClass = type.FullName + "$" + jClass.Substring(0, jClass.LastIndexOf(".")).Replace(".", "$");
                            else
                                jClass = jClass.Substring(0, jClass.LastIndexOf(".")).Replace(".", "$");

                            sType = Repository.FindClass(jClass);
                            if (sType != null)
                            sType.handleSourceFile(path, type.GetAssemblyParent());
                        }
                        if (sType != null)
                        {
                            // The name with its parameter list is matched to a method; when none
                            // matches, the metric is dropped.
                            NodeMethodAnalyzed astMethodVisited = sType.findMatchingMethodWithHeuristics(jmeth);
                            if (astMethodVisited != null)
                                 astMethodVisited.SetSourceMetrics(functionMetric,type.GetAssemblyParent());
                            continue;
                        }
                    }
                }
                catch (Exception ex)
                {
                }
             }
        }

    /// <summary>
    /// Assigns a project to a type that has none, in this order: names starting with "java." go to
    /// the JRE project; then the jar fwkLibMap holds for the class file; then the primitives
    /// project for primitive names; otherwise the Externals project. Each project used joins list
    /// once, and the warning is logged when Externals first joins it.
    /// </summary>
    private void resolveLibIfNecessary(NodeTypeAnalyzed type, NodeAssemblyAnalyzed primitives, NodeAssemblyAnalyzed missing)
        {

            if (type.GetAssemblyParent() == null)
            {
                System.Text.StringBuilder builder = new StringBuilder();
                // The "java." test includes the dot, so javax.* names fall through to the jar
                // lookup like any other name.
                String pClassName = type.FullName;

                // specific package
                if (pClassName.StartsWith("java."))
                {
                    NodeAssemblyAnalyzed thisjre =Repository.ResolveLib("c:\\jre\\JRE.jar");

                    thisjre.SetBooleanAttribute(BooleanAttributes2.IsFrameworkProject);

                    if (thisjre != null && type != null)
                    {
                        type.SetAssemblyParent(thisjre);
                        if (!list.Contains(thisjre))
                            list.Add(thisjre);
                    }
                }
                else
                {
                    // The lookup key is a class file path, and a nested type uses its outermost
                    // class. Example: a.b.C$D gives a/b/C.class.
                    String path = pClassName.Replace(".", "/");
                    if (type.IsNested)
                    {
                        int nested = path.IndexOf('$');
                        if (nested > 0) path = path.Substring(0, nested);
                    }

                    var key = builder.Append(path).Append(".class").ToString();
                    if (this.fwkLibMap.ContainsKey(key))
                    {

                        NodeAssemblyAnalyzed assembly = Repository.ResolveLib(fwkLibMap[key]);
                        assembly.SetBooleanAttribute(BooleanAttributes2.IsFrameworkProject);

                        if (assembly != null && type != null)
                        {
                            type.SetAssemblyParent(assembly);
                            if (!list.Contains(assembly))
                                list.Add(assembly);
                        }

                    }
                    else if (Repository.primitiveDataTypes.Contains(type.FullName))
                    {
                        type.SetAssemblyParent(primitives);
                        if (!list.Contains(primitives))
                            list.Add(primitives);
                    }
                    else // source file
                    {
                        // The warning appears only when Externals joins list, which happens at
                        // most once per list.
                        type.SetAssemblyParent(missing);
                        if (!list.Contains(missing))
                        {
                            list.Add(missing);
                            s_pIn.AnalysisLogger.LogWarning.lz("Some external used jars are not found, the external classes are added to the project named 'Externals'.\nYou can specify the external jars paths from Project Properties panel => Code To Analyze tab");
                        }
                    }

                }

            }
        }

        /// <summary>
        /// Same jar lookup as in resolveLibIfNecessary, without the java., primitive and Externals
        /// cases and without trimming nested names. Returns the jar project holding the type's
        /// class file, or null. Example: a.b.C$D is looked up as a/b/C$D.class.
        /// </summary>
        private NodeAssemblyAnalyzed resolveLibForArtificial(NodeTypeAnalyzed type)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            String pClassName = type.FullName;
            String path = pClassName.Replace(".", "/");
            var key = builder.Append(path).Append(".class").ToString();
            if (this.fwkLibMap.ContainsKey(key))
            {

                NodeAssemblyAnalyzed assembly = Repository.ResolveLib(fwkLibMap[key]);
                assembly.SetBooleanAttribute(BooleanAttributes2.IsFrameworkProject);

                if (assembly != null && type != null)
                {
                    type.SetAssemblyParent(assembly);
                    if (!list.Contains(assembly))
                        list.Add(assembly);
                    return assembly;
                }

            }
            return null;
        }

        public static void lookforParent() { }
        /// <summary>
        /// Sets each type's depth of inheritance by walking its base-class chain, one step per
        /// base. On the way, each base whose visited flag is unset is parsed from its jar, found
        /// through its project or fwkLibMap, so its own base becomes known. Example: C extends B
        /// extends A, with A having no base, gives depth 2.
        /// </summary>
        public void calculateDepthofInheritence()
        {
            Repository.secondPhase = true;
            HashSet<NodeTypeAnalyzed> types = Repository.getAllClasses(true);


            ushort depth = 0;
            foreach (NodeTypeAnalyzed type in types)
            {
                depth = 0;
                NodeTypeAnalyzed parent = (NodeTypeAnalyzed)type.BaseClass;
                // visitedClass is new for each type, so every type walks its whole chain again.
                Dictionary<NodeTypeAnalyzed, int> visitedClass = new Dictionary<NodeTypeAnalyzed, int>();
                var typeVisit = type;
                while (parent != null)
                {
                    // Only bases whose visited flag is unset are read from a jar.
                    if (!parent.visited)
                    {
                        NodeAssemblyAnalyzed project = parent.GetAssemblyParent();
                        if (project == null)
                            project = resolveLibForArtificial(parent);

                        if (project != null)
                        {
                            try
                            {
                                // Errors while reading the base, such as a project path that is
                                // not a jar, are ignored, and the walk goes on with what is known.
                                NodeTypeAnalyzed resolvedType = AnalyzeClass(project, parent);
                                if (parent != null)
                                    typeVisit.SetBaseClass(parent);
                            }
                            catch (Exception ex)
                            {

                            }
                        }


                    }
                    typeVisit = parent;
                    // A base met again is not followed, so a cyclic chain ends once a base
                    // repeats; example: C and B naming each other as base give depth 3 for C.
                    if (parent != null && !visitedClass.ContainsKey(parent))
                    {
                        visitedClass[parent] = 1;
                        parent = (NodeTypeAnalyzed)parent.BaseClass;
                    }
                    else
                        parent = null;
                    depth++;// curren depth

                }



                type.SetDepthOfInheritance(depth);


            }
        }
    
     

        /// <summary>
        /// Runs the use rewiring below on every member of the Repository, after inheritance depth
        /// has linked base classes.
        /// </summary>
        public void fixInheritedMembersLinking()
        {
                List<NodeBase> allMembers = Repository.getAllMembers();

                foreach (var member in allMembers)
                {


                    replaceInheritedWithOriginal(member);


                }
        }

        /// <summary>
        /// Moves the uses of a member to a member of the same name found in its own type or a base
        /// type. Methods match by repo id and fields by name; constructors are left alone. The walk
        /// goes up through types whose visited flag is set and stops at the first different,
        /// non-artificial match. Example: X uses B.foo, B extends A, and A declares a
        /// non-artificial foo: X then uses A.foo and type A, and B.foo loses X as user.
        /// </summary>
        private void replaceInheritedWithOriginal(NodeBase member)
        {
            NodeBase method = member;
            bool found = false;
            string name = "";
            if (member is NodeFieldAnalyzed)
                name = member.m_Name;
            else if (member is NodeMethodAnalyzed)
                name = ((NodeMethodAnalyzed)member).GetRepoId();
            bool artificial = false;
            if (!(method is NodeMethodAnalyzed && ((NodeMethodAnalyzed)method).IsConstructor))
            {
                // The first type checked is the member's own type; a lookup that returns the
                // member itself is passed over and the walk goes on to the base.
                NodeTypeAnalyzed parent = (NodeTypeAnalyzed)member.m_Parent;
                NodeTypeAnalyzed tmpParent = parent;
                while (!found && parent != null)
                {
                    if (tmpParent != null && tmpParent.visited)
                    {
                        if (member is NodeMethodAnalyzed)
                        {
                            method = tmpParent.getMethodMemberBySignaturePattern(name, name, false);
                            if (method != null)
                                artificial = ((NodeMethodAnalyzed)method).isArtificial();
                        }
                        else
                        {
                            method = tmpParent.getFieldMemberBySignaturePattern(name, true);
                            if (method != null)
                                artificial = ((NodeFieldAnalyzed)method).isArtificial();
                        }


                        if (method != null && !artificial && !(method == member))
                        {
                            // The users are copied into a separate list first because the loop
                            // below removes entries from member.m_NodesWhichUseMe, and a live
                            // enumeration of it would throw.
                            List<NodeBase> used = new List<NodeBase>();
                            if(member.m_NodesWhichUseMe!=null)
                            foreach (var u in member.m_NodesWhichUseMe)
                            {
                                    used.Add(u);
                            }
                            if (used != null)
                                foreach (var u in used)
                                {
                                    if (!u.m_NodesThatIUse.Contains(method))
                                    {
                                        // A user already linked to the target keeps its single
                                        // link and is not given the type link again; its link to
                                        // this member is removed either way.
                                        u.AddNodeThatIUse(method);
                                        if (method.m_Parent != null) u.m_Parent.AddNodeThatIUse(method.m_Parent);
                                    }
                                    u.m_NodesThatIUse.Remove(member);
                                    member.m_NodesWhichUseMe.Remove(u);
                                    
                                }



                            found = true;

                        }

                    }
                    parent = tmpParent;
                    if (parent != null)
                        tmpParent = (NodeTypeAnalyzed)parent.BaseClass;

                }
            }
        }

        /// <summary>
        /// Removes nodes nobody uses: framework nodes with no users, and artificial methods or
        /// fields of analysed projects with no users. Nodes are collected first and removed
        /// afterwards, so the Repository enumeration does not change while it runs; each removal
        /// goes through the node's parent type.
        /// </summary>
        public void CleanArtificial()
        {


            List<NodeBase> toDelete = new List<NodeBase>();
            foreach (var type in Repository.getAll())
            {
                if (type.IsInFrameworkProject && (type.m_NodesWhichUseMe == null || (type.m_NodesWhichUseMe != null && type.m_NodesWhichUseMe.Count == 0)))
                    toDelete.Add(type);
                else if(!type.IsInFrameworkProject)
                    if ((type is NodeMethodAnalyzed &&
                        ((NodeMethodAnalyzed)type).isArtificial() ||
                        (type is NodeFieldAnalyzed &&
                        ((NodeFieldAnalyzed)type).isArtificial())) &&
                         (type.m_NodesWhichUseMe == null || (type.m_NodesWhichUseMe != null && type.m_NodesWhichUseMe.Count == 0)))
                    {
                        toDelete.Add(type);

                    }

                    

            }
            foreach(var type in toDelete)
            {
                // User counts are checked again just before removal, and a null user list counts
                // as no users.
                if (type.m_NodesWhichUseMe == null || (type.m_NodesWhichUseMe != null && type.m_NodesWhichUseMe.Count == 0))
                {
                    
                    ((NodeTypeAnalyzed)type.m_Parent).RemoveType(type);
                }
            }
            toDelete.Clear();



        }



        #region Incremental

        /// <summary>
        /// No incremental analysis is offered: the output is always null and the result always
        /// tells the host to run the full analysis, that is Go.
        /// </summary>
        public PlatformIncrementalAnalysisResultCode GoIncremental(PlatformIncrementalAnalysisInput input, out PlatformIncrementalAnalysisOutput output)
        {
            output = null;
            return PlatformIncrementalAnalysisResultCode.UseFullAnalysis;
        }
        #endregion



        /// <summary>
        /// Nothing to set up: collections are initialized with their fields, while fwkLibMap and
        /// s_pIn stay null until Go runs.
        /// </summary>
        public JavaProviderImpl()
        {
            
       
        }
    }
}
