/*
 * Name-and-type constant, tag 12, that pairs two pool indices: a name and then a signature. The
 * constructor reads them in that order and write emits them in the same order. The
 * member-reference constants point at this kind of entry through their nameTypeIndex.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
    public class CptNameType : CptGeneric, RuntimeConstants
	{
		public short nameIndex;
		public short signatureIndex;
		
		[Throws(new System.String[]{"java.io.IOException"})]
		[LineNumberTable(new byte[]{159, 137, 130, 108, 109, 109})]
		internal CptNameType(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			nameIndex = ist.readCPRef();
			signatureIndex = ist.readCPRef();
		}
		
        [LineNumberTable(new byte[] { 159, 135, 66, 109, 111 })]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ost.writeCPRef(nameIndex);
            ost.writeCPRef(signatureIndex);
        }

        [LineNumberTable(31)]
        public override int getTag()
        {
            return 12;
        }
	}
}
