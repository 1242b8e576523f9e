/*
 * Field-reference constant whose reading and writing come entirely from CptMemberOrInterface. This
 * type only supplies tag 9.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;

	public class CptField:CptMemberOrInterface
	{
		
		[LineNumberTable(18)]
		[Throws(new System.String[]{"java.io.IOException"})]
		public CptField(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
		}

        [LineNumberTable(19)]
        public override int getTag()
        {
            return 9;
        }
	}
}
