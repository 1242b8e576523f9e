/*
 * Constant of tag 2 kept as raw bytes: a two-byte length followed by that many bytes, read and
 * written back verbatim without any decoding.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
    public class CptUnicode : CptGeneric, RuntimeConstants
	{
		public byte[] value;
		
		[LineNumberTable(new byte[]{159, 137, 98, 108, 114, 111})]
		[Throws(new System.String[]{"java.io.IOException"})]
		internal CptUnicode(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			short length = ist.readShort();
			// readShort is signed, so a length with its high bit set is rejected instead of being
			// used to size a negative array. For example, the bytes 0x80 0x00 read as -32768.
			if (length < 0)
			{
				throw new global::java.lang.ClassFormatError("Invalid constant length: " + length);
			}
			value = new byte[length];
			ist.readFully(value);
		}
		
        [LineNumberTable(new byte[] { 159, 136, 162, 111, 111 })]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ost.writeShort(value.Length);
            ost.write(value);
        }

        [LineNumberTable(30)]
        public override int getTag()
        {
            return 2;
        }
	}
}
