/*
 * MemberAccess whose target member is a NodeMethodAnalyzed, the called method.
 */
namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	public class MethodCall : MemberAccess
	{
		public MethodCall(int line, NodeTypeAnalyzed targetType, NodeMethodAnalyzed targetMethod)
			: base(line, targetMethod, targetType)
		{
		}
	}
}
