/*
 * An instruction that records, with its source line, the labels it refers to, as strings such as
 * those ToLabelsArray produces.
 */
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class ControlFlowInstruction: Instruction
	{
        private string[] m_labels;
        public ControlFlowInstruction(int line, string[] labels): base(line)
        {
            this.m_labels = labels;
        }

        public string[] getLabels()
        {
            return this.m_labels;
        }
	}



}
