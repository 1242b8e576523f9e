/*
 * Turns one class file, fed through ASM's visitor callbacks, into repository nodes. visit must
 * come first: it resolves the type node that every later callback writes to. When that node was
 * already visited, visit cancels the visitor, so a class name seen twice is processed once and
 * each instance serves one class. Member, inner-class and annotation callbacks then build or
 * update nodes and return sub-visitors for fields, method code and annotations.
 * Repository.secondPhase splits the work. The first pass stores raw names (interfaces, generic
 * arguments) and inner-class flags. The second marks nodes IsProcessed, resolves the base class
 * and returns no field or method visitors.
 */
using NDepend.CodeModel;
using org.objectweb.asm;
using org.objectweb.asm.commons;
using org.objectweb.asm.signature;
using java.lang;
using java.util;
using NDepend.Core.CodeModelImpl;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{

	internal class ClassInstructionFactoryVisitor : org.objectweb.asm.ClassVisitor
	{
        

		public NodeAssemblyAnalyzed assembly = null;

		public NodeTypeAnalyzed typeVisited = null;

        /// <summary>
        /// Set by visit when the type was already visited; from then on every callback returns at
        /// once or returns null.
        /// </summary>
        private bool cancelled;
		
		public ClassInstructionFactoryVisitor()
            : base(Opcodes.ASM5)
		{
            cancelled = false;
		}

		/// <summary>
		/// Feeds a generic signature to GenericsDependenciesVisitor, which adds the classes used as
		/// type arguments to typeVisited.unresolvedtypes. A null signature means the member is not
		/// generic, and nothing is done.
		/// </summary>
		private void visitSignature(string signature)
		{
		    if (!cancelled && signature != null)
                new SignatureReader(signature).accept(new GenericsDependenciesVisitor(this.typeVisited));
		}

        public override void visit(int version, int access, string name, string signature, string supername, string[] interfaces)
        {
            // Ends up as "<K,V>"-style text, or stays empty for a non-generic class. Example:
            // "<K:Ljava/lang/Object;V:Ljava/lang/Object;>Ljava/lang/Object;" gives the inner text
            // "K:Ljava/lang/Object;V:Ljava/lang/Object;". Splitting on ';' yields
            // "K:Ljava/lang/Object", "V:Ljava/lang/Object" and "". The text before each colon
            // builds "K" and then "K,V"; the empty piece is skipped, giving "<K,V>".
            string parametrizedTypes = "";
            if (signature != null && signature.IndexOf("<") == 0)
            {
                string _signature = signature;
                int startIdParam = _signature.IndexOf("<");

                // The '>' that closes the type parameters, past those of nested bounds; names are
                // kept only where a ':' follows them.
                int endIdParam = SignatureBuilder.typeParametersEnd(_signature);

                // If the end index is not positive, the names stay empty and the type is not
                // flagged generic.
                if (startIdParam == 0 && endIdParam > 0)
                {
                    _signature = _signature.Substring(startIdParam + 1, endIdParam - startIdParam - 1);

                    string[] typeParameters = _signature.Split(';');

                    if (typeParameters != null && typeParameters.Length > 0)
                    {
                        for (int i = 0; i < typeParameters.Length; i++)
                        {
                            int colon = typeParameters[i].IndexOf(':');
                            if (colon > 0)
                            {
                                if (i == 0)
                                    parametrizedTypes = typeParameters[i].Substring(0, colon);
                                else
                                    parametrizedTypes = parametrizedTypes + "," + typeParameters[i].Substring(0, colon);
                            }

                        }
                        // If no piece has a colon, the result is "<>", which is still non-empty
                        // and so still marks the type generic.
                        parametrizedTypes = "<" + parametrizedTypes + ">";
                    }
                }
            }

            this.typeVisited = Repository.ResolveType(name, false, true,parametrizedTypes);
            if (parametrizedTypes != "")
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsGeneric);
            // This runs before the visited check, so a duplicate class file still marks the node
            // as coming from a real class.
            typeVisited.SetArtificial(false);
            if (typeVisited.visited)
            {
                this.cancelled = true;
                return;
            }
            #region my code
            this.typeVisited.visited = true;
            // The private, protected and package branches each clear IsPublic, which the reused
            // node may already carry. An access value matching none of the four cases counts as
            // public.
            Modifier visibilityFromAsm = ModifierUtils.visibilityFromAsm(access);
            if (visibilityFromAsm == Modifier.PUBLIC)
            {
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
            }
            else if (visibilityFromAsm == Modifier.PRIVATE)
            {
                typeVisited.ResetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPrivate);
            }
            else if (visibilityFromAsm == Modifier.PROTECTED)
            {
                typeVisited.ResetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsProtected);
            }else if (visibilityFromAsm == Modifier.PACKAGE)
            {
                typeVisited.ResetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsInternal);
            }else
            {
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
            }
            System.Collections.Generic.List<Modifier> modifierList = ModifierUtils.toModifierList(access);
            if (modifierList != null && modifierList.Contains(Modifier.FINAL))
            {
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsSealed);
            }
            #endregion

            if (Repository.secondPhase)
                typeVisited.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes2.IsProcessed);

            // Interface names are stored unresolved, and only in the first pass.
            if (!Repository.secondPhase)
            {
                foreach (string implementedInterface in interfaces)
                {
                    typeVisited.interfacesimplemented.Add(implementedInterface);
                }
            }
            // java.lang.Object has no super class, so its supername is null. The name is stored in
            // both passes, but only the second pass resolves it into the base-class node.
            if (supername != null)
            {
                typeVisited.supername = supername;
                if (Repository.secondPhase)
                {
                    typeVisited.SetBaseClass(Repository.ResolveType(supername, true, false,""));//set baseType
                }
            }
            typeVisited.SetNatureAttributes(access);

            // Type arguments in the class's generic superclass and interfaces are recorded through
            // visitSignature.
            visitSignature(signature);
        }

        public override MethodVisitor visitMethod(int access, string name, string desc, string signature, string[] exceptions)
        {
            if (cancelled)
            {
                return null;
            }
            else
            {
                visitSignature(signature);

                // getMethodName builds the name from the owner's name, the descriptor, the plain
                // name and the access flags; the same result fills both name arguments.
                NodeMethodAnalyzed ret = Repository.BuildMethod(SignatureBuilder.getMethodName(typeVisited.m_Name, desc, name,access),
                    SignatureBuilder.getMethodName(typeVisited.m_Name, desc, name,access),typeVisited, SignatureBuilder.isConstructor(name), access, exceptions, desc, signature);

                if (Repository.secondPhase)
                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes2.IsProcessed);

                // Returning null makes ASM skip the method body. So
                // MethodInstructionFactoryVisitor analyses instructions only for a method not yet
                // visited, and only in the first pass.
                if (ret.visited || Repository.secondPhase)
                {
                    return null;
                }
                else
                {
                    return new MethodInstructionFactoryVisitor(ret);
                }
            }
        }

        public override FieldVisitor visitField(int access, string name, string desc, string signature, object value)
        {
            if (cancelled)
            {
                return null;
            }
            else
            {
                visitSignature(signature);

                int size = 0;
                // The field's type is looked up in the primitive type table; any other type gives
                // a size of 4.
                int index = Repository.primitiveDataTypes.IndexOf(org.objectweb.asm.Type.getType(desc).getClassName());
                // Example: descriptor "J" gives "long", and its size is read from
                // primitiveDataTypesSizes at the index "long" has in primitiveDataTypes.
                // "Ljava/lang/String;" gives "java.lang.String", which is not in the table.
                if (index == -1)
                    size = 4;
                else
                    size = Repository.primitiveDataTypesSizes[index];

                NodeFieldAnalyzed ret = Repository.BuildField(name,typeVisited, Repository.ResolveType(SignatureBuilder.typeWithoutDimension(org.objectweb.asm.Type.getType(desc)),false,false,""), access, size);
                

                if (Repository.secondPhase)
                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes2.IsProcessed);

                ret.SetArtificial(false);

                // ASMFieldVisitor marks the field visited, so only the first encounter in the
                // first pass gets a visitor for its annotations.
                if (ret.visited || Repository.secondPhase)
                    return null;
                else
                    return new ASMFieldVisitor(ret);
            }
        }
        
        /// <summary>
        /// An entry can name the visited class itself; that entry is skipped by comparing its
        /// dotted name with FullName.
        /// </summary>
        public override void visitInnerClass(string name, string outerName, string innerName, int access)
        {
            if (!cancelled)
            {
                if (!(name.Replace("/", ".") == typeVisited.FullName))
                {
                    NodeTypeAnalyzed ret = Repository.ResolveType(name, false, true,"");

                    // Only a type not yet visited takes its flags from this entry. The first pass
                    // sets nesting, visibility and sealed from the entry's access flags; the
                    // second pass sets only IsProcessed.
                    if (!ret.visited)
                    {
                        if (Repository.secondPhase)
                        {
                            ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes2.IsProcessed);
                        }
                        else
                        {
                            ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsNested);
                            Modifier visibilityFromAsm = ModifierUtils.visibilityFromAsm(access);
                            if (visibilityFromAsm == Modifier.PUBLIC)
                            {
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                            }
                            else if (visibilityFromAsm == Modifier.PRIVATE)
                            {
                                ret.ResetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPrivate);
                            }
                            else if (visibilityFromAsm == Modifier.PROTECTED)
                            {
                                ret.ResetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsProtected);
                            }
                            else if (visibilityFromAsm == Modifier.PACKAGE)
                            {
                                ret.ResetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsInternal);
                            }
                            else
                            {
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsPublic);
                            }
                            System.Collections.Generic.List<Modifier> modifierList = ModifierUtils.toModifierList(access);
                            if (modifierList != null && modifierList.Contains(Modifier.FINAL))
                            {
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsSealed);
                            }

                        }
                    }
                    else
                    {

                        // For an already visited type, an entry without an inner name (an
                        // anonymous class) sets IsNestedType, unless the visited class is an
                        // interface.
                        if (innerName == null)
                        {
                            if (!typeVisited.IsInterface)
                                ret.SetBooleanAttribute(NDepend.Core.CodeModelImpl.BooleanAttributes1.IsNestedType);
                        }
                    }
                }
            }
        }
        
        public override AnnotationVisitor visitAnnotation(string desc, bool visible)
        {
            if (cancelled)
            {
                return null;
            }
            else
            {
                // The annotation's class name is recorded on the type, and the returned visitor
                // turns a constraint annotation into a query on this type.
                string className = org.objectweb.asm.Type.getType(desc).getClassName();
                typeVisited.annotaions.Add(className);
                return new CQLConstraintVisitor(className, typeVisited);
            }
        }
    }
}
