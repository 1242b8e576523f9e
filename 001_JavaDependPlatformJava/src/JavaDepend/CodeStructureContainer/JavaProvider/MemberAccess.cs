/*
 * Instruction recording, at a source line, an access to a member of a type; setTargetMember can
 * swap the member later while the type stays fixed.
 */
using NDepend.Core.CodeModelImpl;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	public class MemberAccess : Instruction
	{
		protected NodeLeaf targetMember;
		protected NodeTypeAnalyzed targetType;

		public MemberAccess(int line, NodeLeaf targetMember, NodeTypeAnalyzed targetType)
			: base(line)
		{
			this.targetMember = targetMember;
			this.targetType = targetType;
		}

		public NodeLeaf getTargetMember()
		{
			return targetMember;
		}

		public NodeTypeAnalyzed getTargetType()
		{
			return targetType;
		}

		public void setTargetMember(NodeLeaf newMember)
		{
			targetMember = newMember;
		}
	}
}
