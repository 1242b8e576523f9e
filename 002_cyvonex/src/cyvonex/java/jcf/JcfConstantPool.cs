namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

	/// <summary>
	/// The constant pool: a count, then the entries from index 1, each a tag byte and a body.
	/// Long and double entries take two slots; the second one stays empty.
	/// </summary>
	public class JcfConstantPool : global::java.lang.Object, RuntimeConstants
	{
		protected internal JcfClassFile classFile;
		protected internal CptGeneric[] entries;

		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		public JcfConstantPool(JcfClassInput ist, JcfClassFile cf)
		{
			// Bound first, since entries and later members reach the class file through the pool.
			classFile = cf;
			entries = new CptGeneric[ist.readUnsignedShort()];
			for (int i = 1; i < entries.Length; i++)
			{
				entries[i] = readEntry(ist, i);
				int tag = entries[i].getTag();
				if (tag == 5 || tag == 6)
				{
					i++;
				}
			}
		}

		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		private CptGeneric readEntry(JcfClassInput ist, int i)
		{
			int tag = ist.readUnsignedByte();
			switch (tag)
			{
				case 1: return new CptUTF(ist, this, i);
				case 2: return new CptUnicode(ist, this, i);
				case 3: return new CptInteger(ist, this, i);
				case 4: return new CptFloat(ist, this, i);
				case 5: return new CptLong(ist, this, i);
				case 6: return new CptDouble(ist, this, i);
				case 7: return new CptClass(ist, this, i);
				case 8: return new CptString(ist, this, i);
				case 9: return new CptField(ist, this, i);
				case 10: return new CptMethod(ist, this, i);
				case 11: return new CptInterface(ist, this, i);
				case 12: return new CptNameType(ist, this, i);
				default:
					throw new global::java.lang.ClassFormatError("Invalid constant pool tag " + tag + " at " + i);
			}
		}

		public JcfClassFile getClassFile()
		{
			return classFile;
		}

		/// <summary>
		/// Indices are stored as signed shorts, so they are masked back to 0-65535.
		/// </summary>
		public CptGeneric get(int i)
		{
			return entries[i & 0xFFFF];
		}

		[Throws(new String[] { "java.io.IOException" })]
		public virtual void write(JcfClassOutput ost)
		{
			ost.writeShort(entries.Length);
			for (int i = 1; i < entries.Length; i++)
			{
				if (entries[i] != null)
				{
					ost.writeByte(entries[i].getTag());
					entries[i].write(ost);
				}
			}
		}
	}
}
