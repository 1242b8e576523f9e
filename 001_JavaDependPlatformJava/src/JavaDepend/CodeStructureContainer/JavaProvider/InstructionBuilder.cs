/*
 * Static helpers used while reading method code: they turn ASM labels into strings and resolve a
 * referenced field or method to its repository node.
 */
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class InstructionBuilder
	{
		static private FieldAccess.FieldAccessType extractFromOpCode(int opcode)
		{
			switch (opcode)
			{
				case 180:
				case 178:
					return FieldAccess.FieldAccessType.READ;
				case 181:
				case 179:
					return FieldAccess.FieldAccessType.WRITE;
				default:
					return FieldAccess.FieldAccessType.READ;
			}
		}
		
		public static string[] ToLabelsArray(org.objectweb.asm.Label[] labels)
		{
			string[] array = new string[labels.Length];
			for (int i = 0; i < labels.Length; i++)
            {
				// Each string comes from Label.ToString and keeps the input order; a null array
				// throws.
				array[i] = labels[i].ToString();
			}
			return array;
		}
		
		public static NDepend.Core.CodeModelImpl.NodeBase GetDependency(int opcode, string owner, string name, string desc, int currentLine, bool field)
		{
			// Owners arrive in internal form with '/' separators and are resolved by their dotted
			// name.
			string ownerName = owner.Replace("/", ".");
			NodeTypeAnalyzed nodeTypeAnalyzed = Repository.ResolveType(ownerName, false,false,"");
			if (field)
			{
				return Repository.ResolveField(nodeTypeAnalyzed, name, true);
			}
			string methodName = name;
			// Unless desc is the marker "fromsource", the method name is rebuilt from the
			// descriptor with access 0. With the marker, the given name is used unchanged.
			if (desc != "fromsource")
			{
				methodName = SignatureBuilder.getMethodName(nodeTypeAnalyzed.m_Name, desc, name, 0);
			}
                     
            
            
			return Repository.ResolveMethod(nodeTypeAnalyzed, methodName, methodName,true,"", true);
		}
	}
}
