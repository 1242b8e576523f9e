/*
 * Text constant, tag 1, holding a string that readUTF decodes and writeUTF re-encodes. The length
 * prefix is handled inside those two calls, so no separate length field is kept.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
	public class CptUTF : CptGeneric, RuntimeConstants
	{
		public System.String value;
		
		[LineNumberTable(new byte[]{159, 137, 98, 108, 109})]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptUTF(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			value = ist.readUTF();
		}

		[LineNumberTable(25)]
		[Throws(new System.String[]{"java.io.IOException"})]
		public override void  write(JcfClassOutput ost)
		{
			ost.writeUTF(value);
		}
		
        [LineNumberTable(26)]
        public override int getTag()
        {
            return 1;
        }
	}
}
