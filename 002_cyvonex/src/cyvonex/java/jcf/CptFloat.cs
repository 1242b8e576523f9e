/*
 * Constant-pool entry for a 32-bit floating-point constant, tag 4. The constructor reads the value
 * through readFloat after the base constructor runs, and write emits it back through writeFloat,
 * so reading and writing an entry reproduces it.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
	public class CptFloat:CptGeneric, RuntimeConstants
	{
		public float value;
		
		[LineNumberTable(20)]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptFloat(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			value = ist.readFloat();
		}
		
        [LineNumberTable(22)]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ost.writeFloat(value);
        }

        [LineNumberTable(23)]
        public override int getTag()
        {
            return 4;
        }
	}
}
