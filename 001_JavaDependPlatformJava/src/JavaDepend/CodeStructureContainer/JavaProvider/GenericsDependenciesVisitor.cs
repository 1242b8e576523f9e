/*
 * Collects the classes used as type arguments in a generic signature. Every method that returns a
 * visitor returns this same instance, so one object walks the whole signature and its flag carries
 * across nested parts. visitTypeArgument(char) arms the flag. The next visitClassType records that
 * class in the owning type's unresolvedtypes during the first pass, then disarms the flag.
 */
using NDepend.CodeModel;
using org.objectweb.asm;
using org.objectweb.asm.commons;
using org.objectweb.asm.signature;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class GenericsDependenciesVisitor : org.objectweb.asm.signature.SignatureVisitor
	{
		private System.Boolean nextClassTypeIsInteresting;
		private NodeTypeAnalyzed classType;

		public GenericsDependenciesVisitor(NodeTypeAnalyzed ct):base(org.objectweb.asm.Opcodes.ASM5)
		{
			nextClassTypeIsInteresting = false;
			classType = ct;
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitArrayType()
        {
			return this;
		}
		
		public override void  visitBaseType(char arg0)
        {
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitClassBound()
        {
			return this;
		}

        /// <summary>
        /// Example: for
        /// "Ljava/util/Map&lt;Ljava/lang/String;Ljava/util/List&lt;Ljava/lang/Integer;&gt;;&gt;;",
        /// Map is skipped. String, List and Integer each follow a type argument and are recorded in
        /// internal form, such as "java/lang/String".
        /// </summary>
        public override void visitClassType(string type)
        {
			if (nextClassTypeIsInteresting)
            {
				if (!Repository.secondPhase)
                {
					classType.unresolvedtypes.Add(type);
				}
				nextClassTypeIsInteresting = false;
			}
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitExceptionType()
        {
			return this;
		}
		
		public override void  visitFormalTypeParameter(string arg0)
		{
		}
		
		public override void  visitInnerClassType(string arg0)
		{
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitInterface()
        {
			return this;
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitInterfaceBound()
        {
			return this;
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitParameterType()
        {
			return this;
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitReturnType()
        {
			return this;
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitSuperclass()
        {
			return this;
		}
		
		/// <summary>
		/// An unbounded wildcard '*' arrives here rather than through the overload taking a char,
		/// so it arms nothing.
		/// </summary>
		public override void  visitTypeArgument()
		{
		}
		
		public override org.objectweb.asm.signature.SignatureVisitor visitTypeArgument(char arg0)
        {
			nextClassTypeIsInteresting = true;
			return this;
		}
		
		public override void  visitTypeVariable(string arg0)
		{
		}
		
	}
}
