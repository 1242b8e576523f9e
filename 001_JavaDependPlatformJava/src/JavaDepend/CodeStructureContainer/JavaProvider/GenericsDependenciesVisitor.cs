using NDepend.CodeModel;
using org.objectweb.asm;
using org.objectweb.asm.commons;
using org.objectweb.asm.signature;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	/// <summary>
	/// Walks a generic signature and records, in the first phase only, the first class type named
	/// by each type argument.
	/// </summary>
	public class GenericsDependenciesVisitor : org.objectweb.asm.signature.SignatureVisitor
	{
		private System.Boolean nextClassTypeIsInteresting;
		private NodeTypeAnalyzed classType;

		public GenericsDependenciesVisitor(NodeTypeAnalyzed ct):base(org.objectweb.asm.Opcodes.ASM5)
		{
			nextClassTypeIsInteresting = false;
			classType = ct;
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitArrayType()
        {
			return this;
		}
		
		public void  visitBaseType(char arg0)
        {
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitClassBound()
        {
			return this;
		}

        public void visitClassType(string type)
        {
			// The flag is cleared after one use, so nested arguments each need their own
			// visitTypeArgument call to be recorded.
			if (nextClassTypeIsInteresting)
            {
				if (!Repository.secondPhase)
                {
					classType.unresolvedtypes.Add(type);
				}
				nextClassTypeIsInteresting = false;
			}
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitExceptionType()
        {
			return this;
		}
		
		public void  visitFormalTypeParameter(string arg0)
		{
		}
		
		public void  visitInnerClassType(string arg0)
		{
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitInterface()
        {
			return this;
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitInterfaceBound()
        {
			return this;
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitParameterType()
        {
			return this;
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitReturnType()
        {
			return this;
		}
		
		public org.objectweb.asm.signature.SignatureVisitor visitSuperclass()
        {
			return this;
		}
		
		public void  visitTypeArgument()
		{
		}
		
		/// <summary>
		/// Arms the flag so that the next visitClassType call is recorded; a primitive or type
		/// variable argument leaves it armed for a later class.
		/// </summary>
		public org.objectweb.asm.signature.SignatureVisitor visitTypeArgument(char arg0)
        {
			nextClassTypeIsInteresting = true;
			return this;
		}
		
		public void  visitTypeVariable(string arg0)
		{
		}
		
	}
}
