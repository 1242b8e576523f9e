/*
 * Constant-pool entry for a 32-bit integer constant, tag 3. The constructor reads the value
 * through readInt after the base constructor runs, and write emits it back through writeInt, so
 * reading and writing an entry reproduces it.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
    public class CptInteger : CptGeneric, RuntimeConstants
	{
		public int value;
		
		[Throws(new System.String[]{"java.io.IOException"})]
		[LineNumberTable(20)]
		internal CptInteger(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			value = ist.readInt();
		}
		
        [LineNumberTable(22)]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ost.writeInt(value);
        }

        [LineNumberTable(23)]
        public override int getTag()
        {
            return 3;
        }
	}
}
