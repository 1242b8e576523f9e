/*
 * Reads constraint annotations into CQLConstraintHolder objects. A visitor built for the
 * single-constraint annotation creates a holder for its element, registers it at once and fills it
 * from the annotation's values. A visitor built for the container annotation resolves each nested
 * annotation's type, tags the element with it, and returns a new visitor per entry, so every
 * nested constraint gets its own holder. For any other annotation, the values and nested
 * annotations are ignored.
 */
using NDepend.CodeModel;
using org.objectweb.asm;
using org.objectweb.asm.commons;
using java.lang;
using java.util;
namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
	
	public class CQLConstraintVisitor : org.objectweb.asm.AnnotationVisitor
	{
		
		private string descriptor = null; // le descripteur de l'annotation
		private CQLConstraintHolder constraint = null; // le conteneur des parametres saisis dans l'annotation
		private NDepend.Core.CodeModelImpl.NodeBase element = null; // l'element (Field, Method, Type) pour lequel la rule est applicable

		public CQLConstraintVisitor(string desc, NDepend.Core.CodeModelImpl.NodeBase elt):base(org.objectweb.asm.Opcodes.ASM5)
		{
			descriptor = desc;
			element = elt;
            // desc is a dotted class name, as the callers get it from Type.getClassName.
            if (descriptor.Equals("jarchitect.cqlinq.CQLinqConstraint"))
            {
                constraint = new CQLConstraintHolder();
                constraint.element = element;

                // The holder is registered before its values arrive, so visit later changes an
                // object that is already in the list.
                Repository.cqlQueries.Add(constraint);
            }
		}

        public override void visit(string name, object value)
        {
			if (constraint != null)
            {
				// If name or query carries a value that is not a string, the cast throws; the
				// exception is swallowed and the field keeps its previous value. Flag values are
				// taken only when they are java.lang.Boolean.
				try
                {
					if (name.Equals(("name")))
                    {
						constraint.name = (string) value;
					}
                    else
                    if (name.Equals(("query")))
                    {
						constraint.query = (string) value;
					}
                    else
                    if (name.Equals(("displayListInReport")) && (value is java.lang.Boolean))
                    {
						constraint.displayListInReport = ((java.lang.Boolean) value).booleanValue();
					}
                    else
                    if (name.Equals(("displayStatInReport")) && (value is java.lang.Boolean))
                    {
						constraint.displayStatInReport = ((java.lang.Boolean) value).booleanValue();
					}
                    else
                    if (name.Equals(("active")) && (value is java.lang.Boolean))
                    {
						constraint.active = ((java.lang.Boolean) value).booleanValue();
					}
                    else
                    if (name.Equals(("isCriticalRule")) && (value is java.lang.Boolean))
                    {
						constraint.isCriticalRule = ((java.lang.Boolean) value).booleanValue();
					}
				}
				catch (System.Exception)
                {
				}
			}
		}
		
		public override AnnotationVisitor visitAnnotation(string name, string desc)
        {
			if (descriptor.Equals("jarchitect.cqlinq.CQLinqConstraints"))
            {
				string className = org.objectweb.asm.Type.getType(desc).getClassName();
				NodeTypeAnalyzed unresolved = Repository.ResolveType(className, false,false,"");
				// When the type cannot be resolved, the element is not tagged, but a visitor for
				// the entry is still returned.
				if (unresolved != null)
                {
					unresolved.AddNodeThatITagAsAttribute(element);
				}
                               
				return new CQLConstraintVisitor(className, element);
			}else
				return null;
		}

		// The container's entries come as one array of nested annotations.
		public override AnnotationVisitor visitArray(string name)
		{
			return this;
		}
	}
}
