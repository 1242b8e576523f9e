/*
 * Records one field access: the line, the field and its owning type, and whether the access reads
 * or writes.
 */
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class FieldAccess:MemberAccess
	{
		public enum FieldAccessType
        {
			WRITE,
			READ
		}
		
		private FieldAccessType type;
        /// <summary>
        /// The base receives the member before the type, the reverse of this constructor's
        /// parameter order.
        /// </summary>
        public FieldAccess(int line, NodeTypeAnalyzed targetType, NodeFieldAnalyzed targetMember, FieldAccessType type): base(line, targetMember,targetType)
        {
			this.type = type;
		}
		
		public NodeFieldAnalyzed getTargetField()
		{
			return (NodeFieldAnalyzed) targetMember;
		}
		
		public FieldAccessType getType()
		{
			return type;
		}
		
		
	}
}
