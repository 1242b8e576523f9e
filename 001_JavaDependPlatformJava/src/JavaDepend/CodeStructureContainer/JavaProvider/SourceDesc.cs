/*
 * Pairs a source file path with the project node it belongs to; workers take these from
 * JavaSourceAnalyzer and use the path.
 */
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	public class SourceDesc
	{
		public NodeAssemblyAnalyzed project = null;
        public string source = null;
        public SourceDesc(string file,NodeAssemblyAnalyzed p)
        {
            project = p;
            source = file;

        }
    }
}
