/*
 * Parses source files in batches. DoWork repeatedly takes up to 100 SourceDesc entries from the
 * shared JavaSourceAnalyzer and hands each batch, with its core number and working directory, to
 * ParseFiles. It stops when a batch comes back empty or RequestStop is called, checked between
 * batches.
 */
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.io;
using java.util;
using System.Collections.Generic;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class Worker
	{
		private volatile bool _shouldStop;
        private int core;
        public NodeAssemblyAnalyzed project = null;
        private string currentPath = null;
        public Worker(int Core, JavaSourceAnalyzer projectManager, string CurrentDir)
        {
            core = Core;
            pm = projectManager;
            currentPath = CurrentDir;
        }

        public void DoWork()
        {
			while (!_shouldStop)
            {
                List<SourceDesc> myfiles = new List<SourceDesc>();
                for (int i = 0; i < 100; i++)
                {
                    SourceDesc myfile = pm.GetNextFileToParse();
                    if (myfile != null)
                        myfiles.Add(myfile);
                    else
                        break;
                }
         
                // Example: with 250 files queued and no other worker, batches of 100, 100 and 50
                // are parsed, and the fourth batch, which is empty, ends the loop.
                if (myfiles.Count > 0)
                {
                    pm.ParseFiles(myfiles, core, currentPath);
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
