/*
 * Generic class-file attribute kept as an opaque byte body. The constructor is given the name
 * index, which has already been read, reads a four-byte length and then calls readData to fill the
 * body. write emits the name index, the length and the body in that order. Subclasses override
 * readData and write to parse and rebuild structured bodies.
 */
using System;
using java.io;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
	public class JcfAttribute : global::java.lang.Object
	{
		[LineNumberTable(26)]
		public virtual int getLength()
		{
			return atrLength;
		}
		
		[LineNumberTable(30)]
		public byte[] getData()
		{
			return atrData;
		}
		
		[LineNumberTable(22)]
		public short getNameIndex()
		{
			return atrNameIndex;
		}
		
		[LineNumberTable(33)]
		public JcfConstantPool getConstPool()
		{
			return constPool;
		}
		
		protected internal short atrNameIndex;
		protected internal int atrLength;
		protected internal byte[] atrData;
		protected internal JcfConstantPool constPool;
		
		[LineNumberTable(new byte[]{159, 133, 161, 67, 105, 104, 104, 109, 106})]
		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		public JcfAttribute(JcfClassInput ist, short nameIndex, JcfConstantPool p)
		{
			// These fields are set before readData is called, because an override of readData runs
			// from this constructor, before any subclass constructor body, and may rely on
			// constPool and atrLength.
			constPool = p;
			atrNameIndex = nameIndex;
			
			atrLength = ist.readInt();
			readData(ist);
		}
		
        [LineNumberTable(new byte[] { 159, 130, 98, 114, 111 })]
        [Throws(new String[] { "java.io.IOException", "java.lang.ClassFormatError" })]
		public virtual void  readData(JcfClassInput ist)
		{
			if (atrLength < 0)
			{
				throw new global::java.lang.ClassFormatError("Invalid attribute length: " + atrLength);
			}
			atrData = new byte[atrLength];
			ist.readFully(atrData);
		}

        [LineNumberTable(new byte[] { 159, 128, 66, 109, 109, 106 })]
        [Throws(new String[] { "java.io.IOException" })]
        public virtual void write(JcfClassOutput ost)
        {
            ost.writeCPRef(getNameIndex());
            // getLength must equal the number of bytes writeData emits, so a subclass that
            // rebuilds atrData refreshes atrLength first.
            ost.writeInt(getLength());
            writeData(ost);
        }

        [LineNumberTable(63)]
        [Throws(new String[] { "java.io.IOException" })]
        public virtual void writeData(JcfClassOutput ost)
        {
            ost.write(atrData);
        }
	}
}
