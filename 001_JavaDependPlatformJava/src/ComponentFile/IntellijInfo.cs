using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    /// <summary>
    /// Reads IntelliJ projects: the modules of an .ipr file or of an .idea folder, and each
    /// module's .iml file.
    /// </summary>
    public class IntellijInfo
    {
        // The $NAME$ path variables of the project being read, set by PopulateVariables.
        private static Dictionary<String, String> s_Variables = new Dictionary<String, String>();

        /// <summary>
        /// Sets PROJECT_DIR for a project file: the folder of an .ipr, the folder above .idea for
        /// a file inside it, and for an .iml the nearest folder upwards that holds .idea or an
        /// .ipr (else its own folder). USER_HOME and MAVEN_REPOSITORY are set as well.
        /// </summary>
        public static void PopulateVariables(String file)
        {
            String dir = Path.GetDirectoryName(Path.GetFullPath(file));
            String projectDir = dir;
            if (Path.GetFileName(dir) == ".idea")
                projectDir = Path.GetDirectoryName(dir);
            else if (Path.GetExtension(file) == ".iml")
            {
                for (String up = dir; up != null; up = Path.GetDirectoryName(up))
                {
                    if (Directory.Exists(Path.Combine(up, ".idea")) || Directory.GetFiles(up, "*.ipr").Length > 0)
                    {
                        projectDir = up;
                        break;
                    }
                }
            }
            s_Variables["PROJECT_DIR"] = projectDir;
            s_Variables["USER_HOME"] = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            s_Variables["MAVEN_REPOSITORY"] = MavenInfo.GetRepository();
        }

        /// <summary>
        /// Reads a module: its non-test source folders (else its content roots), the jars of its
        /// module libraries and of the project libraries it names (in .idea/libraries or the
        /// .ipr), and its output folder, by default PROJECT_DIR/out/production/module. Paths
        /// come out absolute.
        /// </summary>
        public static ProjectDescription GetProjectDescription(String imlFile)
        {
            s_Variables["MODULE_DIR"] = Path.GetDirectoryName(Path.GetFullPath(imlFile));
            XmlDocument doc = new XmlDocument();
            doc.Load(imlFile);
            XmlNode manager = doc.SelectSingleNode("/module/component[@name='NewModuleRootManager']");
            ProjectDescription pd = new ProjectDescription();
            pd.FullPath = imlFile;
            pd.Sources = new List<String>();
            pd.Libs = new List<String>();
            pd.Output = Path.Combine(s_Variables["PROJECT_DIR"], "out", "production", GetProjectName(imlFile));
            if (manager == null)
                return pd;
            XmlElement output = (XmlElement)manager.SelectSingleNode("output");
            if (output != null)
                pd.Output = ToPath(output.GetAttribute("url"));
            foreach (XmlElement folder in manager.SelectNodes("content/sourceFolder[not(@isTestSource='true') and not(@type)]"))
                ProjectFiles.AddSourceFolder(pd.Sources, ToPath(folder.GetAttribute("url")));
            if (pd.Sources.Count == 0)
            {
                foreach (XmlElement content in manager.SelectNodes("content"))
                    ProjectFiles.AddSourceFolder(pd.Sources, ToPath(content.GetAttribute("url")));
            }
            List<XmlDocument> tables = GetLibraryTables();
            foreach (XmlElement entry in manager.SelectNodes("orderEntry"))
            {
                if (entry.GetAttribute("type") == "module-library")
                    AddRoots(pd.Libs, entry.SelectNodes("library/CLASSES/root"));
                else if (entry.GetAttribute("type") == "library")
                {
                    foreach (XmlDocument table in tables)
                        AddRoots(pd.Libs, table.SelectNodes("//library[@name='" + entry.GetAttribute("name") + "']/CLASSES/root"));
                }
            }
            return pd;
        }

        public static List<String> GetProjectsFromipr(String iprFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(iprFile);
            return GetModules(doc);
        }

        /// <summary>
        /// For a project kept in an .idea folder, given its workspace.xml: the modules listed in
        /// modules.xml beside it, none when that file is missing.
        /// </summary>
        public static List<String> GetProjectsFromDirectory(String workspaceFile)
        {
            String modulesFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(workspaceFile)), "modules.xml");
            if (!File.Exists(modulesFile))
                return new List<String>();
            XmlDocument doc = new XmlDocument();
            doc.Load(modulesFile);
            return GetModules(doc);
        }

        // A module is named after its .iml file.
        public static String GetProjectName(String file)
        {
            return Path.GetFileNameWithoutExtension(file);
        }

        // The modules whose .iml file exists; a missing one is left out.
        private static List<String> GetModules(XmlDocument doc)
        {
            List<String> modules = new List<String>();
            foreach (XmlElement module in doc.SelectNodes("/project/component[@name='ProjectModuleManager']/modules/module"))
            {
                String path = ToPath(module.GetAttribute("fileurl"));
                if (File.Exists(path))
                    modules.Add(path);
            }
            return modules;
        }

        // Project libraries live in .idea/libraries/*.xml, or in the .ipr files of PROJECT_DIR.
        private static List<XmlDocument> GetLibraryTables()
        {
            String projectDir = s_Variables["PROJECT_DIR"];
            List<String> files = new List<String>(Directory.GetFiles(projectDir, "*.ipr"));
            if (Directory.Exists(Path.Combine(projectDir, ".idea", "libraries")))
                files.AddRange(Directory.GetFiles(Path.Combine(projectDir, ".idea", "libraries"), "*.xml"));
            List<XmlDocument> tables = new List<XmlDocument>();
            foreach (String file in files)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                tables.Add(doc);
            }
            return tables;
        }

        private static void AddRoots(List<String> libs, XmlNodeList roots)
        {
            foreach (XmlElement root in roots)
                ProjectFiles.AddLibFolder(libs, ToPath(root.GetAttribute("url")));
        }

        /// <summary>
        /// Turns a url such as "file://$MODULE_DIR$/src" or "jar://$PROJECT_DIR$/lib/a.jar!/"
        /// into an absolute path.
        /// </summary>
        private static String ToPath(String url)
        {
            String path = url.Substring(url.IndexOf("://") + 3);
            if (path.EndsWith("!/"))
                path = path.Substring(0, path.Length - 2);
            foreach (KeyValuePair<String, String> pair in s_Variables)
                path = path.Replace("$" + pair.Key + "$", pair.Value);
            return Path.GetFullPath(path);
        }
    }
}
