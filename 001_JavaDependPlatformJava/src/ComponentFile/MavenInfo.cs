using System;
using System.Collections.Generic;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    public class MavenInfo
    {
        public static void GetAllMavenProjects(String pomFile, ref List<String> poms)
        {
            throw new NotImplementedException();
        }

        public static String GetMavenProjectName(String pomFile)
        {
            throw new NotImplementedException();
        }

        public static ProjectDescription GetProjectDescription(String pomFile)
        {
            throw new NotImplementedException();
        }

        public static bool IsRepositoryFound()
        {
            throw new NotImplementedException();
        }
    }
}
