using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    /// <summary>
    /// Reads Eclipse workspaces and projects: .project for the name, .classpath for the source
    /// folders, the libraries and the output folder.
    /// </summary>
    public class EclipseInfo
    {
        // A workspace keeps one metadata folder per project it knows.
        private const String ProjectsMetadata = ".metadata/.plugins/org.eclipse.core.resources/.projects";
        private const String JdtPreferences = ".metadata/.plugins/org.eclipse.core.runtime/.settings/org.eclipse.jdt.core.prefs";
        private const String VariablePrefix = "org.eclipse.jdt.core.classpathVariable.";

        public static String GetEclipseProjectName(String projectFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(projectFile);
            return doc.SelectSingleNode("/projectDescription/name").InnerText.Trim();
        }

        /// <summary>
        /// Returns the .project files of the projects that a workspace knows, and its classpath
        /// variables. A folder that is no workspace gives no project.
        /// </summary>
        public static List<String> GetEclipseProjects(String workspace, out Dictionary<String, String> variables)
        {
            variables = new Dictionary<String, String>();
            ReadWorkspaceVariables(workspace, variables);
            List<String> projects = new List<String>();
            String metadata = Path.Combine(workspace, ProjectsMetadata);
            if (!Directory.Exists(metadata))
                return projects;
            foreach (String folder in Directory.GetDirectories(metadata))
            {
                String name = Path.GetFileName(folder);
                // Names starting with a dot are Eclipse's own hidden projects.
                if (name.StartsWith("."))
                    continue;
                String location = Path.Combine(workspace, name);
                if (File.Exists(Path.Combine(folder, ".location")))
                    location = ReadLocation(Path.Combine(folder, ".location"), location);
                if (File.Exists(Path.Combine(location, ".project")))
                    projects.Add(Path.GetFullPath(Path.Combine(location, ".project")));
            }
            return projects;
        }

        /// <summary>
        /// Reads the .classpath beside the .project file. Paths of kind "lib" are relative to
        /// the project, or to the workspace when they start with '/'; paths of kind "var" start
        /// with a variable name. When no variable is given, those of the workspace holding the
        /// project folder are read. The output stays relative to the project folder.
        /// </summary>
        public static ProjectDescription GetProjectDescription(String projectFile, Dictionary<String, String> variables)
        {
            String projectDir = Path.GetDirectoryName(Path.GetFullPath(projectFile));
            String workspace = Path.GetDirectoryName(projectDir);
            if (variables.Count == 0)
                ReadWorkspaceVariables(workspace, variables);
            ProjectDescription pd = new ProjectDescription();
            pd.FullPath = projectFile;
            pd.Sources = new List<String>();
            pd.Libs = new List<String>();
            pd.Output = "bin";
            String classpath = Path.Combine(projectDir, ".classpath");
            if (!File.Exists(classpath))
                return pd;
            XmlDocument doc = new XmlDocument();
            doc.Load(classpath);
            foreach (XmlElement entry in doc.SelectNodes("/classpath/classpathentry"))
            {
                String kind = entry.GetAttribute("kind");
                String path = entry.GetAttribute("path");
                // A source path starting with '/' names another project of the workspace.
                if (kind == "src" && !path.StartsWith("/"))
                    ProjectFiles.AddSourceFolder(pd.Sources, Path.Combine(projectDir, path));
                else if (kind == "lib")
                {
                    String lib = Path.Combine(projectDir, path);
                    if (path.StartsWith("/") && !File.Exists(path) && !Directory.Exists(path))
                        lib = Path.Combine(workspace, path.Substring(1));
                    ProjectFiles.AddLibFolder(pd.Libs, lib);
                }
                else if (kind == "var")
                {
                    String name = path.Split('/')[0];
                    if (variables.ContainsKey(name))
                        ProjectFiles.AddLibFolder(pd.Libs, variables[name] + path.Substring(name.Length));
                }
                else if (kind == "output")
                    pd.Output = path;
            }
            return pd;
        }

        private static void ReadWorkspaceVariables(String workspace, Dictionary<String, String> variables)
        {
            String preferences = Path.Combine(workspace, JdtPreferences);
            if (!File.Exists(preferences))
                return;
            foreach (KeyValuePair<String, String> pair in ProjectFiles.ReadProperties(preferences))
            {
                if (pair.Key.StartsWith(VariablePrefix))
                    variables[pair.Key.Substring(VariablePrefix.Length)] = pair.Value;
            }
        }

        /// <summary>
        /// A project outside the workspace folder has a .location file holding "URI//" and its
        /// URI, written as a Java UTF string: two big-endian length bytes, then the text.
        /// </summary>
        private static String ReadLocation(String locationFile, String location)
        {
            byte[] data = File.ReadAllBytes(locationFile);
            int start = Encoding.Latin1.GetString(data).IndexOf("URI//");
            if (start < 2)
                return location;
            int length = (data[start - 2] << 8) | data[start - 1];
            String uri = Encoding.UTF8.GetString(data, start + 5, length - 5);
            // Eclipse writes "file:/path", which Uri reads only in the "file:///path" form.
            return new Uri("file://" + uri.Substring("file:".Length)).LocalPath;
        }
    }
}
