/*
 * Collects the annotations on one field. Each annotation's class name is added to the field node,
 * and a CQLConstraintVisitor reads its values, so a constraint annotation becomes a query on that
 * field.
 */
using NDepend.CodeModel;
using System;
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	public class ASMFieldVisitor : org.objectweb.asm.FieldVisitor
	{
		private NodeFieldAnalyzed fieldVisited = null;
		
		public ASMFieldVisitor(NodeFieldAnalyzed member):base(org.objectweb.asm.Opcodes.ASM5)
		{
			fieldVisited = member;
			// Marking the field visited here makes ClassInstructionFactoryVisitor.visitField
			// return no second visitor for it.
			member.visited = true;
		}

        public override AnnotationVisitor visitAnnotation(string desc, bool visible)
        {
            string className = org.objectweb.asm.Type.getType(desc).getClassName();
            fieldVisited.annotaions.Add(SignatureBuilder.typeWithoutDimension(className));

            return new CQLConstraintVisitor(className, fieldVisited);
        }
	}
}
