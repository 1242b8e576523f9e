/*
 * String constant, tag 8, that stores a pool index rather than the text itself. The index is read
 * with readCPRef and written back unchanged with writeCPRef.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
	public class CptString : CptGeneric, RuntimeConstants
	{
		public short StringIndex;
		
		[LineNumberTable(20)]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptString(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			StringIndex = ist.readCPRef();
		}
		
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(22)]
        public override void write(JcfClassOutput ost)
        {
            ost.writeCPRef(StringIndex);
        }

        [LineNumberTable(23)]
        public override int getTag()
        {
            return 8;
        }
	}
}
