using System;
using System.Collections.Generic;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    public class EclipseInfo
    {
        public static String GetEclipseProjectName(String projectFile)
        {
            throw new NotImplementedException();
        }

        public static List<String> GetEclipseProjects(String workspace, out Dictionary<String, String> variables)
        {
            throw new NotImplementedException();
        }

        public static ProjectDescription GetProjectDescription(String projectFile, Dictionary<String, String> variables)
        {
            throw new NotImplementedException();
        }
    }
}
