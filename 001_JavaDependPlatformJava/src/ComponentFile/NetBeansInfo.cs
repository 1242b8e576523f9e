using System;
using System.Collections.Generic;
using JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider;

namespace JavaDepend.Platform.Java.ComponentFile
{
    public class NetBeansInfo
    {
        public static ProjectDescription GetProjectDescription(String propertiesFile)
        {
            throw new NotImplementedException();
        }

        public static String GetProjectName(String propertiesFile)
        {
            throw new NotImplementedException();
        }
    }
}
