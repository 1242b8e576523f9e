/*
 * Runs PMD over source files one at a time. DoWork keeps taking the next SourceDesc from the
 * shared JavaSourceAnalyzer and passes its path, the working directory and the rule configuration
 * to RunPMD. It stops when the analyzer has no file left or RequestStop is called.
 */
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.io;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class PMDWorker
	{
		/// <summary>
		/// Volatile, so a RequestStop from another thread is seen by the loop; the stop takes
		/// effect only between files.
		/// </summary>
		private volatile bool _shouldStop;
        private int core;
        private string m_configrules;
        public NodeAssemblyAnalyzed project = null;
        private string currentPath = null;
        public PMDWorker(int Core, JavaSourceAnalyzer projectManager, string CurrentDir, string configrules)
        {
            core = Core;
            pm = projectManager;
            currentPath = CurrentDir;
            m_configrules = configrules;
        }

        public void DoWork()
        {
			while (!_shouldStop)
            {
                SourceDesc file = pm.GetNextFileToParse();
                if (file != null)
                {
                    pm.RunPMD(file.source, currentPath,m_configrules);
                }
                else
                    _shouldStop = true;

            }
		}
		public void RequestStop()
        {
			this._shouldStop = true;
		}
        JavaSourceAnalyzer pm;
	}
}
