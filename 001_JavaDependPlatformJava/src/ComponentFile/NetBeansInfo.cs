using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    /// <summary>
    /// Reads NetBeans projects from nbproject/project.properties and nbproject/project.xml.
    /// </summary>
    public class NetBeansInfo
    {
        /// <summary>
        /// src.dir gives the sources, javac.classpath the libraries, build.classes.dir the
        /// output, all relative to the folder above nbproject and with ${...} resolved. A
        /// classpath entry whose property is not defined in the file is left out.
        /// </summary>
        public static ProjectDescription GetProjectDescription(String propertiesFile)
        {
            String projectDir = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(propertiesFile)));
            Dictionary<String, String> properties = ProjectFiles.ReadProperties(propertiesFile);
            ProjectDescription pd = new ProjectDescription();
            pd.FullPath = propertiesFile;
            pd.Sources = new List<String>();
            pd.Libs = new List<String>();
            ProjectFiles.AddSourceFolder(pd.Sources, Path.Combine(projectDir, Get(properties, "src.dir", "src")));
            pd.Output = Path.GetFullPath(Path.Combine(projectDir, Get(properties, "build.classes.dir", "build/classes")));
            // Entries are split before being resolved, so a Windows drive in a file reference
            // is not taken for a separator.
            String classpath = properties.ContainsKey("javac.classpath") ? properties["javac.classpath"] : "";
            foreach (String entry in classpath.Split(':', ';'))
            {
                String lib = ProjectFiles.Resolve(entry.Trim(), properties);
                if (lib.Length > 0 && !lib.Contains("${"))
                    ProjectFiles.AddLibFolder(pd.Libs, Path.Combine(projectDir, lib));
            }
            return pd;
        }

        /// <summary>
        /// The name in nbproject/project.xml, else the project folder's name.
        /// </summary>
        public static String GetProjectName(String propertiesFile)
        {
            String nbproject = Path.GetDirectoryName(Path.GetFullPath(propertiesFile));
            String projectXml = Path.Combine(nbproject, "project.xml");
            if (File.Exists(projectXml))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(projectXml);
                XmlNode name = doc.SelectSingleNode("/*[local-name()='project']/*[local-name()='configuration']/*[local-name()='data']/*[local-name()='name']");
                if (name != null)
                    return name.InnerText.Trim();
            }
            return Path.GetFileName(Path.GetDirectoryName(nbproject));
        }

        private static String Get(Dictionary<String, String> properties, String key, String value)
        {
            return ProjectFiles.Resolve(properties.ContainsKey(key) ? properties[key] : value, properties);
        }
    }
}
