using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    /// <summary>
    /// Reads Maven poms: modules, artifactId, source folder, and the dependencies found in the
    /// local repository.
    /// </summary>
    public class MavenInfo
    {
        /// <summary>
        /// Adds the pom of each module listed under modules, depth first. A module whose own
        /// modules add poms stands for them and is not added itself, so a pom without modules
        /// adds nothing.
        /// </summary>
        public static void GetAllMavenProjects(String pomFile, ref List<String> poms)
        {
            XmlElement project = LoadPom(pomFile);
            foreach (XmlNode module in Select(project, "modules/module"))
            {
                String modulePom = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(pomFile)), module.InnerText.Trim()));
                if (Directory.Exists(modulePom))
                    modulePom = Path.Combine(modulePom, "pom.xml");
                if (!File.Exists(modulePom))
                    continue;
                int count = poms.Count;
                GetAllMavenProjects(modulePom, ref poms);
                if (poms.Count == count)
                    poms.Add(modulePom);
            }
        }

        public static String GetMavenProjectName(String pomFile)
        {
            return Text(LoadPom(pomFile), "artifactId");
        }

        /// <summary>
        /// Sources come from build/sourceDirectory or src/main/java. Each dependency gives the
        /// folder repository/group/artifact/version; without a usable version, the last
        /// version folder in the repository is taken. The output is target/classes, relative
        /// to the pom's folder.
        /// </summary>
        public static ProjectDescription GetProjectDescription(String pomFile)
        {
            XmlElement project = LoadPom(pomFile);
            String projectDir = Path.GetDirectoryName(Path.GetFullPath(pomFile));
            Dictionary<String, String> properties = GetProperties(Path.GetFullPath(pomFile));
            ProjectDescription pd = new ProjectDescription();
            pd.FullPath = pomFile;
            pd.Sources = new List<String>();
            pd.Libs = new List<String>();
            pd.Output = "target/classes";
            String source = ProjectFiles.Resolve(Text(project, "build/sourceDirectory"), properties);
            ProjectFiles.AddSourceFolder(pd.Sources, Path.Combine(projectDir, source != null ? source : "src/main/java"));
            foreach (XmlNode dependency in Select(project, "dependencies/dependency"))
            {
                String groupId = ProjectFiles.Resolve(Text(dependency, "groupId"), properties);
                String artifactId = ProjectFiles.Resolve(Text(dependency, "artifactId"), properties);
                String version = ProjectFiles.Resolve(Text(dependency, "version"), properties);
                String artifactDir = Path.Combine(GetRepository(), groupId.Replace('.', '/'), artifactId);
                if ((version == null || version.Contains("${")) && Directory.Exists(artifactDir))
                {
                    String[] versions = Directory.GetDirectories(artifactDir);
                    Array.Sort(versions, StringComparer.Ordinal);
                    version = versions.Length > 0 ? Path.GetFileName(versions[versions.Length - 1]) : null;
                }
                if (version != null && Directory.Exists(Path.Combine(artifactDir, version)))
                    ProjectFiles.AddLibFolder(pd.Libs, Path.Combine(artifactDir, version));
            }
            return pd;
        }

        public static bool IsRepositoryFound()
        {
            return Directory.Exists(GetRepository());
        }

        /// <summary>
        /// The local repository: M2_REPO, else MAVEN_REPO.
        /// </summary>
        internal static String GetRepository()
        {
            return Environment.GetEnvironmentVariable("M2_REPO") ?? Environment.GetEnvironmentVariable("MAVEN_REPO") ?? "";
        }

        /// <summary>
        /// The properties a pom can use: those of its parent pom (parent/relativePath, by
        /// default ../pom.xml), then its own, project.version, project.groupId and basedir.
        /// </summary>
        private static Dictionary<String, String> GetProperties(String pomFile)
        {
            XmlElement project = LoadPom(pomFile);
            String projectDir = Path.GetDirectoryName(pomFile);
            Dictionary<String, String> properties = new Dictionary<String, String>();
            if (Select(project, "parent").Count > 0)
            {
                String relativePath = Text(project, "parent/relativePath");
                String parentPom = Path.GetFullPath(Path.Combine(projectDir, relativePath != null ? relativePath : "../pom.xml"));
                if (Directory.Exists(parentPom))
                    parentPom = Path.Combine(parentPom, "pom.xml");
                if (File.Exists(parentPom))
                    properties = GetProperties(parentPom);
            }
            foreach (XmlNode block in Select(project, "properties"))
            {
                foreach (XmlNode property in block.ChildNodes)
                {
                    if (property is XmlElement)
                        properties[property.LocalName] = property.InnerText.Trim();
                }
            }
            String version = Text(project, "version") != null ? Text(project, "version") : Text(project, "parent/version");
            String groupId = Text(project, "groupId") != null ? Text(project, "groupId") : Text(project, "parent/groupId");
            if (version != null)
                properties["project.version"] = version;
            if (groupId != null)
                properties["project.groupId"] = groupId;
            properties["basedir"] = projectDir;
            properties["project.basedir"] = projectDir;
            return properties;
        }

        private static XmlElement LoadPom(String pomFile)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(pomFile);
            return doc.DocumentElement;
        }

        // Poms carry the Maven namespace, so the steps of a path match on local names.
        private static XmlNodeList Select(XmlNode node, String path)
        {
            return node.SelectNodes("*[local-name()='" + path.Replace("/", "']/*[local-name()='") + "']");
        }

        private static String Text(XmlNode node, String path)
        {
            XmlNodeList nodes = Select(node, path);
            return nodes.Count > 0 ? nodes[0].InnerText.Trim() : null;
        }
    }
}
