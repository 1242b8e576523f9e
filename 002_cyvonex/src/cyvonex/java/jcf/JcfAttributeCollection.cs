namespace cyvonex.java.jcf{
    using System;
    using System.Collections.Generic;
    using IKVM.Attributes;

	/// <summary>
	/// The attributes of a class, member or code attribute, in file order, written after their
	/// count.
	/// </summary>
	public class JcfAttributeCollection : global::java.lang.Object
	{
		protected internal List<JcfAttribute> attributes = new List<JcfAttribute>();

		public virtual void add(JcfAttribute a)
		{
			attributes.Add(a);
		}

		public virtual JcfAttribute get(int i)
		{
			return attributes[i];
		}

		[Throws(new String[] { "java.io.IOException" })]
		public virtual void write(JcfClassOutput ost)
		{
			ost.writeShort(attributes.Count);
			foreach (JcfAttribute a in attributes)
			{
				a.write(ost);
			}
		}
	}
}
