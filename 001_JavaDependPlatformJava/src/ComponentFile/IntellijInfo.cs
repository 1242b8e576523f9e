using System;
using System.Collections.Generic;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    public class IntellijInfo
    {
        public static void PopulateVariables(String file)
        {
            throw new NotImplementedException();
        }

        public static ProjectDescription GetProjectDescription(String imlFile)
        {
            throw new NotImplementedException();
        }

        public static List<String> GetProjectsFromipr(String iprFile)
        {
            throw new NotImplementedException();
        }

        public static List<String> GetProjectsFromDirectory(String workspaceFile)
        {
            throw new NotImplementedException();
        }

        public static String GetProjectName(String file)
        {
            throw new NotImplementedException();
        }
    }
}
