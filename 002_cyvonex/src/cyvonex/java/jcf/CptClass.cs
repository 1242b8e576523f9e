/*
 * Constant-pool entry that holds one two-byte pool index. The constructor reads it after the base
 * constructor runs, and write emits it back unchanged. getTag reports 7, the class-file tag for a
 * class reference.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

	public class CptClass:CptGeneric, RuntimeConstants
	{
		public short nameIndex;
		
		[LineNumberTable(20)]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptClass(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			// readCPRef returns a signed short, so any index above 32767 is stored here as a
			// negative number.
			nameIndex = ist.readCPRef();
		}
		
        [LineNumberTable(22)]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ost.writeCPRef(nameIndex);
        }

        [LineNumberTable(23)]
        public override int getTag()
        {
            return 7;
        }
	}
}
