using System;
using System.Collections.Generic;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// What a project file (or a scanned folder) says about one Java project: its source
    /// folders, the folders holding its library jars and its class output folder.
    /// </summary>
    public class ProjectDescription
    {
        // True for a project made from a scanned folder rather than read from a project file.
        public bool IsSource;
        public String FullPath;
        public List<String> Sources;
        // Folders holding the project's jars, searched at their top level only.
        public List<String> Libs;
        // Relative to the project file's folder for Eclipse and Maven, absolute for IntelliJ and
        // NetBeans.
        public String Output;
    }
}
