/*
 * Parses a method-body attribute into its parts. The base constructor calls the overridden
 * readData, which reads the stack and locals limits, the bytecode, an exception table and the
 * nested attributes. write reserializes those parts into a memory buffer and replaces the raw body
 * and its length with the result. It then lets the base class emit the name, length and body.
 */
using System;
using java.io;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
	/*
	* A Code attribute may contain other attributes
	* An exception table section contains the table of exceptions that this method handles
	*/
	public partial class JcfCodeAttribute : JcfAttribute
	{
		public short catMaxStack;
		public short catMaxLocals;
		public byte[] catCode;
		public JcfExceptionTable catExceptionTable;
		public JcfAttributeCollection catExtraAttributes;

		[Throws(new String[] { "java.io.IOException", "java.lang.ClassFormatError" })]
		public JcfCodeAttribute(JcfClassInput ist, short nameIndex, JcfConstantPool p) : base(ist, nameIndex, p)
		{
			// Empty: the base constructor has already parsed the body through readData.
		}
		
        [LineNumberTable(new byte[] { 159, 123, 66, 111 })]
        [Throws(new String[] { "java.io.IOException", "java.lang.ClassFormatError" })]
        public virtual void readCode(JcfClassInput ist)
        {
            ist.readFully(catCode);
        }

        [LineNumberTable(new byte[] { 159, 125, 130, 111 })]
        [Throws(new String[] { "java.io.IOException", "java.lang.ClassFormatError" })]
        public virtual void writeCode(JcfClassOutput ost)
        {
            ost.write(catCode);
        }
        
        [Throws(new String[] { "java.io.IOException", "java.lang.ClassFormatError" })]
        [LineNumberTable(new byte[] { 159, 134, 162, 109, 109, 114, 104, 110, 120 })]
		public override void  readData(JcfClassInput ist)
		{
			catMaxStack = ist.readShort();
			catMaxLocals = ist.readShort();
			int codeLength = ist.readInt();
			// Eight bytes of the body come before the code (two shorts and this int), so the code
			// cannot be longer than atrLength - 8. The long arithmetic keeps that subtraction from
			// overflowing. For example, atrLength 20 allows at most 12 code bytes, and any
			// atrLength below 8 rejects every code length.
			if (codeLength < 0 || codeLength > (long) atrLength - 8)
			{
				throw new global::java.lang.ClassFormatError("Invalid code length: " + codeLength);
			}
			// The array must exist before readCode fills it and before JcfExceptionTable reads
			// catCode.Length.
			catCode = new byte[codeLength];
			readCode(ist);
			catExceptionTable = new JcfExceptionTable(ist, this);
			catExtraAttributes = constPool.getClassFile().readAttributes(ist);
		}
		
        [LineNumberTable(new byte[] { 159, 129, 130, 108, 104, 109, 109, 110, 104, 109, 109, 109, 110, 106 })]
        [Throws(new String[] { "java.io.IOException" })]
        public override void write(JcfClassOutput ost)
        {
            ByteArrayOutputStream os = new ByteArrayOutputStream(512);
            JcfClassOutputStream dos = new JcfClassOutputStream(os);
            dos.writeShort(catMaxStack);
            dos.writeShort(catMaxLocals);
            dos.writeInt(catCode.Length);
            writeCode(dos);
            catExceptionTable.write(dos);
            catExtraAttributes.write(dos);
            // atrData and atrLength are refreshed here because base.write takes the length prefix
            // and the body from them. With 10 code bytes and no exception entries, the body is 8 +
            // 10 + 2 bytes plus the nested attributes.
            atrData = os.toByteArray();
            atrLength = atrData.Length;
            base.write(ost);
        }
	}
}
