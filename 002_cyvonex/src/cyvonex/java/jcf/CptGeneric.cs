namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

	/// <summary>
	/// Base of the constant pool entries. The pool reads and writes the tag byte; an entry reads
	/// and writes its body only.
	/// </summary>
	public abstract class CptGeneric : global::java.lang.Object, RuntimeConstants
	{
		[Throws(new System.String[]{"java.io.IOException"})]
		public CptGeneric(JcfClassInput ist, JcfConstantPool p, int i)
		{
			// Nothing is read here: the tag was consumed by the pool and the body is read by
			// the subclass.
		}

		[Throws(new String[] { "java.io.IOException" })]
		public abstract void write(JcfClassOutput ost);

		public abstract int getTag();
	}
}
