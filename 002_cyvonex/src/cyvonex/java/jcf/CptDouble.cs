/*
 * Constant-pool entry for a 64-bit floating-point constant, tag 6. The constructor reads the value
 * through readDouble after the base constructor runs, and write emits it back through writeDouble,
 * so reading and writing an entry reproduces it.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

    public class CptDouble : CptGeneric, RuntimeConstants
	{

		public double value;
		
		[LineNumberTable(20)]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptDouble(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			value = ist.readDouble();
		}
		
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(22)]
        public override void write(JcfClassOutput ost)
        {
            ost.writeDouble(value);
        }

        [LineNumberTable(23)]
        public override int getTag()
        {
            return 6;
        }
	}
}
