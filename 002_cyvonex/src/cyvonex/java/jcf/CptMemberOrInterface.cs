/*
 * Shared base for the field, method and interface-method reference constants, which differ only in
 * the tag their subclasses return. It reads two pool indices, first the owning class entry and
 * then the name-and-type entry, and write emits them in that same order so the bytes come back
 * unchanged.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

	public abstract class CptMemberOrInterface : CptGeneric, RuntimeConstants
	{
		public short classIndex;
		public short nameTypeIndex;
		
		public abstract override int getTag();
		
		[LineNumberTable(new byte[]{159, 137, 130, 108, 109, 109})]
		[Throws(new System.String[]{"java.io.IOException"})]
		public CptMemberOrInterface(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
			classIndex = ist.readCPRef();
			nameTypeIndex = ist.readCPRef();
		}
		
        [LineNumberTable(new byte[] { 159, 135, 66, 109, 111 })]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ost.writeCPRef(classIndex);
            ost.writeCPRef(nameTypeIndex);
        }
	}
}
