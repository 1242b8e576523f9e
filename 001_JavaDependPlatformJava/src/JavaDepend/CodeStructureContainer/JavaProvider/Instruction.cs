/*
 * Abstract base for analysed instructions, holding only the source line that getLine returns;
 * ControlFlowInstruction extends it.
 */
namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public abstract class Instruction
	{
        private int m_line;
        public Instruction(int line)
        {
            this.m_line = line;
        }

        public int getLine()
        {
            return this.m_line;
        }
	}
}
