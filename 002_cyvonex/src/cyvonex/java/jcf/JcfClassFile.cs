/*
 * Builds a class file in its constructor by reading each part from a JcfClassInput in file order,
 * and write emits the same parts in the same order through a JcfClassOutput. The constant pool is
 * read right after the versions and before anything that refers to it, because readAttributes
 * looks attribute names up in cfConstantPool and every member is given the pool. Fields and
 * methods share one layout, a count and then the entries, so both go through readMembers and
 * writeMembers.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

	/// <summary>
	/// A whole class file: magic, versions, constant pool, access flags, this and super class,
	/// interfaces, fields, methods and attributes, read and written in that order.
	/// </summary>
	public class JcfClassFile : global::java.lang.Object, RuntimeConstants
	{
		public int cfMagic;
		public short cfMinorVersion;
		public short cfMajorVersion;
		public JcfConstantPool cfConstantPool;
		public short cfAccessFlags;
		public short cfThisClass;
		public short cfSuperClass;
		public short[] cfInterfaces;
		public JcfMember[] cfFields;
		public JcfMember[] cfMethods;
		public JcfAttributeCollection cfAttributes;

		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		public JcfClassFile(JcfClassInput ist)
		{
			cfMagic = ist.readIntVerbatim();
			cfMinorVersion = ist.readShortVerbatim();
			cfMajorVersion = ist.readShortVerbatim();
			// The pool must exist before access flags, members and attributes are read, since
			// those steps look names up in it; it is handed this so its entries can reach the
			// class file.
			cfConstantPool = new JcfConstantPool(ist, this);
			cfAccessFlags = ist.readShortVerbatim();
			cfThisClass = ist.readCPRef();
			cfSuperClass = ist.readCPRef();
			// The count is read unsigned, so a zero count gives an empty array and the loop reads
			// nothing.
			cfInterfaces = new short[ist.readUnsignedShort()];
			for (int i = 0; i < cfInterfaces.Length; i++)
			{
				cfInterfaces[i] = ist.readCPRef();
			}
			// Fields come before methods in the file, and write keeps that order.
			cfFields = readMembers(ist);
			cfMethods = readMembers(ist);
			cfAttributes = readAttributes(ist);
		}

		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		private JcfMember[] readMembers(JcfClassInput ist)
		{
			JcfMember[] members = new JcfMember[ist.readUnsignedShort()];
			for (int i = 0; i < members.Length; i++)
			{
				members[i] = new JcfMember(ist, cfConstantPool);
			}
			return members;
		}

		/// <summary>
		/// Reads a count, then for each attribute its name index and the attribute itself; a
		/// "Code" attribute is parsed, any other is kept as raw bytes.
		/// </summary>
		[Throws(new System.String[]{"java.io.IOException", "java.lang.ClassFormatError"})]
		public virtual JcfAttributeCollection readAttributes(JcfClassInput ist)
		{
			JcfAttributeCollection attributes = new JcfAttributeCollection();
			int count = ist.readUnsignedShort();
			for (int i = 0; i < count; i++)
			{
				short nameIndex = ist.readCPRef();
				// With as, an index that holds another kind of entry or an empty slot, such as
				// index 0 or the second slot of a long or double, gives null, and that attribute
				// is kept raw instead of failing.
				CptUTF name = cfConstantPool.get(nameIndex) as CptUTF;
				if (name != null && name.value == "Code")
				{
					attributes.add(new JcfCodeAttribute(ist, nameIndex, cfConstantPool));
				}
				else
				{
					attributes.add(new JcfAttribute(ist, nameIndex, cfConstantPool));
				}
			}
			return attributes;
		}

		[Throws(new String[] { "java.io.IOException" })]
		public virtual void write(JcfClassOutput ost)
		{
			ost.writeIntVerbatim(cfMagic);
			ost.writeShortVerbatim(cfMinorVersion);
			ost.writeShortVerbatim(cfMajorVersion);
			cfConstantPool.write(ost);
			ost.writeShortVerbatim(cfAccessFlags);
			ost.writeCPRef(cfThisClass);
			ost.writeCPRef(cfSuperClass);
			// Counts are taken from the arrays when writing, so they match whatever the arrays
			// hold at that moment.
			ost.writeShort(cfInterfaces.Length);
			foreach (short iface in cfInterfaces)
			{
				ost.writeCPRef(iface);
			}
			writeMembers(ost, cfFields);
			writeMembers(ost, cfMethods);
			cfAttributes.write(ost);
		}

		[Throws(new String[] { "java.io.IOException" })]
		private void writeMembers(JcfClassOutput ost, JcfMember[] members)
		{
			ost.writeShort(members.Length);
			foreach (JcfMember m in members)
			{
				m.write(ost);
			}
		}
	}
}
