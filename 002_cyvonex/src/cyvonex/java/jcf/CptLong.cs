/*
 * Constant-pool entry for a 64-bit integer constant, tag 5. The constructor reads the value
 * through readLong after the base constructor runs, and write emits it back through writeLong, so
 * reading and writing an entry reproduces it.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
	public class CptLong:CptGeneric, RuntimeConstants
	{
		public long value;
		
		[LineNumberTable(20)]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptLong(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			value = ist.readLong();
		}
		
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(22)]
        public override void write(JcfClassOutput ost)
        {
            ost.writeLong(value);
        }

        [LineNumberTable(23)]
        public override int getTag()
        {
            return 5;
        }
	}
}
