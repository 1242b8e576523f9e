/*
 * Method-reference constant whose reading and writing come entirely from CptMemberOrInterface.
 * This type only supplies tag 10.
 */
namespace cyvonex.java.jcf{
    using System;
    using IKVM.Attributes;
    
	public class CptMethod:CptMemberOrInterface
	{
		
		[LineNumberTable(18)]
		[Throws(new System.String[]{"java.io.IOException"})]
		public CptMethod(JcfClassInput ist, JcfConstantPool p, int i):base(ist, p, i)
		{
		}

        [LineNumberTable(19)]
        public override int getTag()
        {
            return 10;
        }
	}
}
