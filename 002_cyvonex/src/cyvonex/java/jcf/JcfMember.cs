/*
 * Class member record. The constructor reads the access flags, the name index and the signature
 * index, then the member's attributes through the class file reached from the constant pool. write
 * emits these in the same order, so the bytes come back unchanged.
 */
using System;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
	public class JcfMember : global::java.lang.Object, RuntimeConstants
	{
		[LineNumberTable(23)]
		public JcfAttributeCollection getAttributes()
		{
			return mbrAttributes;
		}
		
		[LineNumberTable(25)]
		public JcfConstantPool getConstPool()
		{
			return constPool;
		}
		
		public short mbrAccessFlags;
		public short mbrNameIndex;
		public short mbrSignatureIndex;
		protected internal JcfAttributeCollection mbrAttributes;
		protected internal JcfConstantPool constPool;
		
		[LineNumberTable(new byte[]{159, 135, 130, 105, 104, 109, 109, 109, 120})]
		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		internal JcfMember(JcfClassInput ist, JcfConstantPool p)
		{
			constPool = p;
			mbrAccessFlags = ist.readShortVerbatim();
			mbrNameIndex = ist.readCPRef();
			mbrSignatureIndex = ist.readCPRef();
			// The nested attributes are parsed by the class file reached from the pool, the same
			// path JcfCodeAttribute uses for its extra attributes.
			mbrAttributes = constPool.getClassFile().readAttributes(ist);
		}
		
        [LineNumberTable(new byte[] { 159, 132, 66, 109, 109, 109, 111 })]
        [Throws(new String[] { "java.io.IOException" })]
		public virtual void  write(JcfClassOutput ost)
		{
			ost.writeShortVerbatim(mbrAccessFlags);
			ost.writeCPRef(mbrNameIndex);
			ost.writeCPRef(mbrSignatureIndex);
			mbrAttributes.write(ost);
		}
	}
}
