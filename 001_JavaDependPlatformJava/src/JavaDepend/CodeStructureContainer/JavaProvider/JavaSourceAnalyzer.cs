/*
 * Prepares Java sources for external analysis tools and tracks which files and projects they came
 * from. AnalyzeDirectory copies each project's .java files into a temporary Eclipse-style
 * workspace laid out by package, writes a .project and .classpath from the string templates, and
 * runs JavaParser.exe on it, recording copy-to-original paths in mappedFiles and file-to-project
 * links in filesperproject. ParseFiles and RunPMD each start the bundled java.exe on one batch or
 * one file, with XML output paths named by an MD5 of the source path. ParseSourceFiles and
 * ParseSourceFilesWithPMD start one worker thread per processor and wait for them, while
 * GetNextFileToParse hands out sourcefiles entries one at a time under a lock. Exclusion rules
 * from the constructor live in static sets shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    public class JavaSourceAnalyzer
    {
        /// <summary>
        /// Directory where ParseFiles writes its temporary control file; it is also handed to each
        /// Worker.
        /// </summary>
        public String CurrentPath;

        /// <summary>
        /// Maps each copied file's path (forward slashes, lower case) to its original source path;
        /// being static, entries from every instance and every run accumulate in one map.
        /// </summary>
        public static Dictionary<String, String> mappedFiles = new Dictionary<String, String>();

        /// <summary>
        /// Queue of files read and shortened only under lockThis in GetNextFileToParse;
        /// ParseSourceFilesWithPMD replaces its contents.
        /// </summary>
        private List<SourceDesc> sourcefiles = new List<SourceDesc>();

        private Object lockThis = new Object();

        // The list of project names used to homogenize the name construction during the analysis
        // of source code and during the analysis of bytecode
        private Dictionary<String, NodeAssemblyAnalyzed> names = new Dictionary<String, NodeAssemblyAnalyzed>();

        /// <summary>
        /// Memo for GetUniqueName: the name already chosen for a project, so repeat calls for the
        /// same project return the same name.
        /// </summary>
        private Dictionary<NodeAssemblyAnalyzed, string> newnames = new Dictionary<NodeAssemblyAnalyzed, string>();

        /// <summary>
        /// Original source path (forward slashes, lower case) to the project it was found under;
        /// filled for every file AnalyzeDirectory reads, including files it could not place in a
        /// source folder.
        /// </summary>
        public Dictionary<String, NodeAssemblyAnalyzed> filesperproject = new Dictionary<String, NodeAssemblyAnalyzed>();

        /// <summary>
        /// Exclusion rules are static: each constructor call adds to the same sets, and
        /// IsFileToExclude consults them from every instance.
        /// </summary>
        public static HashSet<String> excludedfiles = new HashSet<String>();
        public static HashSet<String> excludedfolders = new HashSet<String>();
        public static List<String> excludedregex = new List<string>();


        /// <summary>
        /// Sorts prefixed exclude entries by kind. The prefix is cut off ("File:" is 5 characters,
        /// "Folder:" 7, "Regex:" 6); file and folder paths are lower-cased to match the lower-cased
        /// lookups, while regexes are kept as written because they are matched case-insensitively.
        /// "Project:" entries and entries with no known prefix are ignored.
        /// </summary>
        public JavaSourceAnalyzer(NDepend.Helpers.IReadOnlyList<String> excludes)
        {
            foreach (String exclude in excludes)
            {
                if (exclude.StartsWith("Project:"))
                {
                }
                else if (exclude.StartsWith("File:"))
                {
                    excludedfiles.Add(exclude.Substring(5).ToLower());
                }
                else if (exclude.StartsWith("Folder:"))
                {
                    excludedfolders.Add(exclude.Substring(7).ToLower());
                }
                else if (exclude.StartsWith("Regex:"))
                {
                    excludedregex.Add(exclude.Substring(6));
                }
                

            }
        }

        /// <summary>
        /// Product directory set by AnalyzeDirectory; ParseFiles and RunPMD build their java.exe
        /// path and classpath from it.
        /// </summary>
        public String m_productdir;

        // Analyze the content of a directory
        // Creates an eclipse workspace
        // For each project we build a folder under the workspace directory
        // For each project we create a directory per package containing the java file 
        public void AnalyzeDirectory(List<NodeAssemblyAnalyzed> projects, String outputDirectory,string productDir , List<String> directories)
        {
            m_productdir = productDir;
            Random rand = new Random();

            // The workspace is a subfolder w1 to w999 of outputDirectory; a leftover folder of the
            // same name is deleted first so no stale copies remain, and a failed delete, such as
            // for a missing folder, is ignored.
            String workspacepath = outputDirectory + "/w" + rand.Next(1, 1000);
            
            try
            {
                Directory.Delete(workspacepath, true);
            }
            catch (System.Exception e)
            { }

            if (!Directory.Exists(workspacepath))
            {
                Directory.CreateDirectory(workspacepath);
            }

            // Temporary .project and .classpath template
            String template = GetProjectTemplate();
            String templateClasspath = GetClassPathTemplate();
            // All projects live under a single Eclipse project named solution; each analyzed
            // project becomes a subfolder of it holding its own src1, src2, ... folders.
            String project_parent_dir = workspacepath + "/solution";
            Directory.CreateDirectory(project_parent_dir);
            template = template.Replace("$name", "solution");

            // the list of links will be treate by the parser 
            StringBuilder links = new StringBuilder();
            StringBuilder sources = new StringBuilder();
            StringBuilder libs = new StringBuilder();

            // srcs and srcfolders span all projects, so a source root already seen for an earlier
            // project keeps that project's srcN folder. visitedfiles makes a file reachable from
            // several source directories handled only once, for the first project that lists it.
            HashSet<string> srcs = new HashSet<string>();
            
            HashSet<string> visitedfiles = new HashSet<string>();
            Dictionary<string, string> srcfolders = new Dictionary<string, string>();

            // The JRE and plug-in containers head the classpath, before the jars added below.
            libs.AppendLine("<classpathentry kind = \"con\" path = \"org.eclipse.jdt.launching.JRE_CONTAINER\" />");
            libs.AppendLine("<classpathentry kind = \"con\" path = \"org.eclipse.pde.core.requiredPlugins\" />");

            // For all HD projects
            foreach (NodeAssemblyAnalyzed project in projects)
            {
                // Create the project and add it to the list of names used to homogenize
                // the name construction during the analysis of source code and during the
                // analysis of bytecode
                String nameProject = GetUniqueName(project);

                // Source-folder counter, restarted for each project so folder names run src1,
                // src2, ... inside each project folder.
                int NbSrc = 1;

                // Registering the name here makes GetUniqueName choose a suffixed name for a later
                // project with the same m_Name.
                names[nameProject] = project;

                String project_dir = project_parent_dir + "/" + nameProject;
                Directory.CreateDirectory(project_dir);

                foreach (String directory in project.sources)
                {
                    // for each java file
                    foreach (String fileSpec in Directory.EnumerateFiles(directory, "*.java", SearchOption.AllDirectories))
                    {
                        if (!visitedfiles.Contains(fileSpec))
                        {
                            // Files under a src/test tree are skipped entirely and are not
                            // recorded in filesperproject.
                            if (!fileSpec.Replace("\\", "/").Contains("/src/test/"))
                            {
                                // Get the namespace from the file
                                try
                                {

                                    string srcfolder = "";
                                    visitedfiles.Add(fileSpec);
                                    String package = GetNamespaceFromFile(fileSpec);
                                    String sourceFileDirName = Path.GetDirectoryName(fileSpec);

                                    //Does the file path end with /package?
                                    if (sourceFileDirName.Replace('\\', '/').EndsWith(package.Replace('.', '/')))
                                    {
                                        int index = sourceFileDirName.Replace('\\', '/').LastIndexOf(package.Replace('.', '/'));
                                        if (index > 0)
                                        {

                                            srcfolder = sourceFileDirName.Substring(0, index - 1);
                                            if(Directory.Exists(srcfolder))
                                            {
                                                if (!srcs.Contains(srcfolder))
                                                {
                                                    srcs.Add(srcfolder);

                                                    // Find or create 
                                                    Directory.CreateDirectory(project_dir + "/src" + NbSrc);
                                                    srcfolders[srcfolder] = project_dir + "/src" + NbSrc;
                                                    string srcpath = "<classpathentry kind=\"src\" path=\"" + nameProject + "/src" + NbSrc + "\"/>";
                                                    sources = sources.Append(srcpath).Append("\n");
                                                    NbSrc++;
                                                }
                                            }
                                        }
                                    }


                                    // The file is placed under srcN in the folder path of its
                                    // package, mirroring its place under the original root.
                                    if (srcfolders.ContainsKey(srcfolder))
                                    {
                                        String project_src_dir = srcfolders[srcfolder];
                                        String dir = CreateFolders(project_src_dir, package);
                                        String filename = dir + "/" + Path.GetFileName(fileSpec);
                                        // File.Copy does not overwrite, so an existing target
                                        // throws and lands in the catch below; when no exception
                                        // occurs mappedFiles is set, even for an excluded file
                                        // that was not copied.
                                        if (!IsFileToExclude (fileSpec)) File.Copy(fileSpec, filename);
                                        mappedFiles[filename.Replace("\\", "/").ToLower()] = fileSpec;
                                    }

                                    String link = "<link>\r\n"
                                             + "			         <name>" + nameProject + "/" + GetRelativePath(fileSpec, directory).Replace("-", "").Replace("\\", "/") + "</name>\r\n"
                                             + "			         <type>1</type>\r\n"
                                             + "			         <location>" + fileSpec.Replace("\\", "/") + "</location>\r\n"
                                             + "		             </link>";

                                    filesperproject[fileSpec.Replace("\\", "/").ToLower()] = project;
                                }
                                catch (System.Exception ex)
                                {
                                    // A failure on one file is printed and the loop goes on with
                                    // the next file.
                                    System.Console.WriteLine("Error when reading " + fileSpec + ": due to : " + ex.Message);
                                }
                            }
                        }

                    }
                    
                }
            }

            // Only jars directly inside each given directory become lib entries; subfolders are
            // not searched and missing directories are skipped.
            foreach (String directory in directories)
            {
                if (Directory.Exists(directory))
                {

                    foreach (string jar in Directory.EnumerateFiles(directory, "*.jar", SearchOption.TopDirectoryOnly))
                    {
                        var libpath = "<classpathentry kind=\"lib\" path=\"" + jar + "\"/>";
                        libs = libs.Append(libpath).Append("\n");
                    }
                }
            }

            // Placeholders are filled only after every project has been walked, since the source
            // entries come from all projects.
            templateClasspath = templateClasspath.Replace("$sources", sources.ToString());
            templateClasspath = templateClasspath.Replace("$libs", libs.ToString());
            template = template.Replace("$links", links.ToString());
            System.IO.File.WriteAllText(project_parent_dir + "/.project", template.ToString());
            System.IO.File.WriteAllText(project_parent_dir + "/.classpath", templateClasspath.ToString());

            {
                // Create a process that launch the parser

                using Process commandLine = new Process();
                ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                // JavaParser.exe is found next to the entry assembly rather than under
                // m_productdir; it receives the workspace through -data and the output directory
                // through -output.
                startInfo.FileName = GetExecutingDirectory() + "/SourceAnalyzer/JavaParser.exe";
                String args = " -data \"" + workspacepath + "\" -clean  -output \""+ outputDirectory+"\"" ;
                startInfo.Arguments = args;
                startInfo.WorkingDirectory = GetExecutingDirectory() + "/SourceAnalyzer";
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                commandLine.StartInfo = startInfo;
                commandLine.EnableRaisingEvents = true;

                try
                {
                    commandLine.Start();

                    // Waits with no timeout; the workspace is deleted only after the parser has
                    // exited, so the copies stay available for the whole run. If Start throws, the
                    // workspace stays on disk.
                    commandLine.WaitForExit();
                    try
                    {
                        Directory.Delete(workspacepath, true);
                    }
                    catch (System.Exception e)
                    { }
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("Error when parsing: due to : " + e.Message);
                }

            }
        }

        // Create all the folders under srcfolder according to a package
        // for instance create /com/foo/usr/lol if package = com.foo.usr.lol
        private string CreateFolders(String src, String package)
        {
            // An empty package splits into one empty entry, so the result is src followed by a
            // slash and no folder is created below src.
            String[] entries = package.Split('.');
            String parent= src;
            foreach (String entry in entries)
            {
                parent = parent + "/" + entry;
                if (!Directory.Exists(parent))
                    Directory.CreateDirectory(parent);
            }

            return parent;
        }

        
        // Parse a file with the javaparser engine that creates an xml file that will be loaded afterward
        public bool ParseFiles(List<SourceDesc> filesdesc, int core, String outputDir)
        {
            String files = "";
            String mainfilespec = "";
            NodeAssemblyAnalyzed project = null;
            foreach (SourceDesc sourceFile in filesdesc)
            {
                if (mainfilespec == "") mainfilespec = sourceFile.source;
                if (project == null) project = sourceFile.project;

                String output = outputDir + "/" + Tools.HashWithMD5(sourceFile.source.ToLower()) + ".xml";

                // Remove prevoious file
                try
                {
                    // A result left from an earlier run is removed before parsing; errors here are
                    // ignored.
                    File.Delete(output);
                }
                catch (System.Exception e)
                { }

                files = files + "file=" + sourceFile.source;
                files = files + ":output=" + output + "\n";

            }

            // The control file name hashes the first source path as given, not lower-cased, and
            // lives in CurrentPath.
            String filespec = CurrentPath + "/" +Tools.HashWithMD5(mainfilespec) +".tmp";

            String controlfile = files;
            controlfile = controlfile + "directory=" + project.DirectoryPath + "\n";
            foreach (String jarfile in project.externalJars)
            {
                controlfile = controlfile + "jar=" + jarfile + "\n";
            }
            File.WriteAllText(filespec, controlfile);


                 // Create a process that launch the parser
            string javadir=m_productdir +"/SourceAnalyzer";
            string javaexe = m_productdir + "/SourceAnalyzer/jre/bin";
            var arguments = "-cp \"" + javadir + "//scanyp-java-parser-0.4-SNAPSHOT.jar;"+ javadir + "\\*\" com.github.javaparser.scanyp.JarchitectParser \"" + filespec + "\"";

            ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            using Process commandLine = new Process();
            startInfo.FileName = javaexe + "/java.exe";
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            commandLine.StartInfo = startInfo;
            commandLine.EnableRaisingEvents = true;
            try
            {
                commandLine.Start();
                // Waits at most 1,000,000 ms (about 16.7 minutes); afterwards the control file is
                // deleted and true is returned whatever the exit code.
                commandLine.WaitForExit(1000000);
                File.Delete(filespec);

                return true;
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Error when parsing: due to : " + e.Message);
            }


            // Reached only when starting the process or deleting the control file throws.
            return false;
        }

        // Internal call from the workers
        internal SourceDesc GetNextFileToParse()
        {

            // The lock lets several worker threads take entries at the same time without two
            // receiving the same file; entries come out in list order, and null means the queue is
            // empty.
            lock (lockThis)
            {
                if (sourcefiles.Count > 0)
                {
                    SourceDesc nextsource = sourcefiles[0];
                    sourcefiles.RemoveAt(0);

                    return nextsource;
                }
                else
                {
                    return null;
                }
            }
        } 

        // This method will create an array of worker that will scan the list of files 
        public void ParseSourceFiles()
        {
            // One Worker per logical processor, numbered from 1; the method returns only after
            // every thread has finished.
            int nbcores = Environment.ProcessorCount;
            List<Thread> workers = new List<Thread>();
            for (int core = 1; core <= nbcores; core++)
            {
                Worker worker = new Worker(core, this, CurrentPath);
                Thread workerThread = new Thread(new ThreadStart(worker.DoWork));
                workers.Add(workerThread);
                workerThread.Start();
            }

            foreach (Thread worker in workers)
            {
                worker.Join();
            }
        }

        public void ParseSourceFilesWithPMD(String currentDir, String configrules, List<String> allfiles)
        {
            // The queue is replaced by the given paths, with no project attached, so
            // GetNextFileToParse now hands out these files.
            sourcefiles.Clear();

            foreach (String file in allfiles)
            {
                sourcefiles.Add(new SourceDesc(file,null));

            }
            int nbcores = Environment.ProcessorCount;
            List<Thread> workers = new List<Thread>();
            for (int core = 1; core <= nbcores; core++)
            {
                PMDWorker worker = new PMDWorker(core, this, currentDir,configrules);
                Thread workerThread = new Thread(new ThreadStart(worker.DoWork));
                workers.Add(workerThread);
                workerThread.Start();
            }

            foreach (Thread worker in workers)
            {
                worker.Join();
            }
        }

       
        /// <summary>
        /// Runs PMD with the given rule set on one source through the bundled java.exe, writing an
        /// XML report &lt;currentDir&gt;\&lt;md5&gt;.xml, the hash taken over the lower-cased
        /// source path. Any old report is deleted first, the wait is capped at 1,000,000 ms, the
        /// exit code is not checked, and startup errors are printed, not thrown.
        /// </summary>
        public void RunPMD(String source, String currentDir, String configrules)
        {
            String resultatfile = Tools.HashWithMD5( source.ToLower());
            resultatfile = currentDir + "\\" + resultatfile + ".xml";
            try
            {
                File.Delete(resultatfile );
            }
            catch(System.Exception e1)
            {
            }
            var arguments = "-cp \"" + m_productdir + "\\Plugins\\pmd-bin-6.10.0\\lib\\*\" net.sourceforge.pmd.PMD -d \"" + source + "\" -f xml -reportfile \"" + resultatfile + "\" -R \"" + configrules + "\"";

            string javaexe = m_productdir + "/SourceAnalyzer/jre/bin";

            ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            using Process commandLine = new Process();
            startInfo.FileName = javaexe + "/java.exe";
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            commandLine.StartInfo = startInfo;
            commandLine.EnableRaisingEvents = true;
            try
            {
                commandLine.Start();
                commandLine.WaitForExit(1000000);

            }
            catch (System.Exception e)
            {
                System.Console.WriteLine("Error when parsing: due to : " + e.Message);
            }
        }

        private string GetExecutingDirectory()
        {
            // Directory of the process's entry assembly, used to find JavaParser.exe.
            Assembly assembly = Assembly.GetEntryAssembly();
            string location = assembly.Location;
            return( Path.GetDirectoryName(location));
        }


        /// <summary>
        /// Chooses a project name not yet in names and remembers it per project. Suffixes are
        /// appended to the growing name: with core and core1 taken, core becomes core1, then
        /// core12, since cpt is 2 on the second try. The check sees only names registered so far,
        /// which AnalyzeDirectory does right after this call.
        /// </summary>
        public string GetUniqueName(NodeAssemblyAnalyzed project)
        {
            // Memorize if we have already homogenized the name
            if (newnames.ContainsKey(project))
                return newnames[project];

            String name = project.m_Name;
           int cpt = 1;
            // Make it unique
            while (names.ContainsKey(name))
            {
                name += cpt;
                cpt++;
            }

            newnames[project] = name;
            return name;
        }

        
        /// <summary>
        /// Eclipse .project text; AnalyzeDirectory replaces $name with solution and $links with the
        /// collected link text.
        /// </summary>
        private String GetProjectTemplate()
        {


            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n"
                 + "                 <projectDescription>\r\n"
                 + "                 <name>$name</name>\r\n"
                 + "                 <comment></comment>\r\n"
                 + "                 <projects>\r\n"
                 + "                 </projects>\r\n"
                 + "                 <buildSpec>\r\n"
                 + "                  <buildCommand>\r\n"
                 + "                  <name>org.eclipse.jdt.core.javabuilder</name>\r\n"
                 + "  \r\n"
                 + "              <arguments>\r\n"
                 + "  \r\n"
                 + "              </arguments>\r\n"
                 + "  \r\n"
                 + "          </buildCommand>\r\n"
                 + "  \r\n"
                 + "          <buildCommand>\r\n"
                 + "  \r\n"
                 + "              <name>testcommand</name>\r\n"
                 + "  \r\n"
                 + "              <arguments>\r\n"
                 + "  \r\n"
                 + "                  <dictionary>\r\n"
                 + "  \r\n"
                 + "                      <key>BuildID</key>\r\n"
                 + "  \r\n"
                 + "                      <value>Build0</value>\r\n"
                 + "  \r\n"
                 + "                  </dictionary>\r\n"
                 + "  \r\n"
                 + "              </arguments>\r\n"
                 + "  \r\n"
                 + "          </buildCommand>\r\n"
                 + "  \r\n"
                 + "      </buildSpec>\r\n"
                 + "  \r\n"
                 + "      <natures>\r\n"
                 + "  \r\n"
                 + "          <nature>org.eclipse.jdt.core.javanature</nature>\r\n"
                 + "  \r\n"
                 + "      </natures>\r\n"
                 + "  \r\n"
                 + "      <linkedResources>\r\n"
                 + "         $links\r\n"
                 + "	</linkedResources>\r\n"
                 + "</projectDescription>\r\n";

        }

        /// <summary>
        /// Eclipse .classpath text; $sources and $libs are replaced by the classpathentry lines
        /// built in AnalyzeDirectory.
        /// </summary>
        private String GetClassPathTemplate()
        {


            return "<?xml version='1.0' encoding='UTF-8'?>\r\n"
                + "                     <classpath >\r\n"
                + "                       $sources\r\n"
                + "                       $libs\r\n"
                + "                     </classpath>";

        }

        // Take a filespec and the name of a folder and extract the relative path
        private String GetRelativePath(String filespec, String folder)
        {

            Uri pathUri = new Uri(filespec);
            // Folders must end in a slash
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            Uri folderUri = new Uri(folder);
            // Example: folder C:\p\src and file C:\p\src\a\B.java give a\B.java; without the
            // trailing separator MakeRelativeUri would treat src as a file and return
            // src\a\B.java. UnescapeDataString turns escapes such as %20 back into characters.
            return Uri.UnescapeDataString(folderUri.MakeRelativeUri(pathUri).ToString().Replace('/', Path.DirectorySeparatorChar));

        }
        /// <summary>
        /// Reads only up to the first line that starts with "package " after trimming and returns
        /// the text between that keyword and the first semicolon: "package com.foo;" has ';' at 15,
        /// giving Substring(8, 7) = com.foo. Returns empty when no package line exists or the
        /// semicolon is missing or at index 8 or less.
        /// </summary>
        private String GetNamespaceFromFile(String filepath)
        {
            String line;
            StreamReader file = new StreamReader(filepath);

            String res = "";
            while ((line = file.ReadLine()) != null)
            {
                if (line.Trim().StartsWith("package "))
                {
                    int pos = line.Trim().IndexOf(";");
                    if (pos > 8)
                        res = line.Trim().Substring(8, pos - 8);

                    break;
                }
            }

            file.Close();
            return res;
        }

        /// <summary>
        /// Exact, case-insensitive match on the whole folder path; subfolders of an excluded folder
        /// are not covered.
        /// </summary>
        public bool IsFolderExcluded(String folder)
        {
            if (excludedfolders.Contains(folder.ToLower()))
                return true;
            return false;
        }

        /// <summary>
        /// A file is excluded when its own directory is an excluded folder, checked only if the
        /// file exists, or when its full path is listed.
        /// </summary>
        public bool IsFileExcluded(String file)
        {

            FileInfo finfo = new FileInfo(file);
           if (finfo.Exists && IsFolderExcluded(finfo.DirectoryName))
                return true;
            if (excludedfiles.Contains(file.ToLower()))
                return true;
            return false;
        } 
        /// <summary>
        /// Extends IsFileExcluded with the Regex: rules: each pattern is compiled on every call and
        /// matched case-insensitively anywhere in the path, and the first match excludes the file.
        /// </summary>
        public bool IsFileToExclude(String srcfile)
        {
            if (IsFileExcluded(srcfile))
            {
                return true;
            }
            else
            {
                foreach (String r in excludedregex)
                {
                    Regex exp = new Regex(r, RegexOptions.IgnoreCase);

                    var targetMatch = exp.Match(srcfile);
                    if (targetMatch.Success)
                    {
                        return true;
                    }
                }

            }
            return false;

        }

    }
}
