// Stand-in for ASM's visitor API: the visitors that a ClassReader calls. Each callback does
// nothing unless a subclass overrides it.
namespace org.objectweb.asm
{
    public static class Opcodes
    {
        public const int ASM5 = 5 << 16;
        public const int GOTO = 167;
        public const int ANEWARRAY = 189;
    }

    /// <summary>A position in a method's code; one object stands for one offset.</summary>
    public class Label : java.lang.Object
    {
    }

    /// <summary>An attribute that the reader does not decode.</summary>
    public class Attribute : java.lang.Object
    {
    }

    public abstract class AnnotationVisitor : java.lang.Object
    {
        /// <summary>
        /// The api argument is ignored here, and no constructor takes a visitor to delegate to.
        /// ASM's AnnotationVisitor stores api, throws IllegalArgumentException for a version it
        /// does not support, and forwards each call to a delegate when one is given. The field,
        /// method and class visitor constructors below differ from ASM in the same way.
        /// </summary>
        protected AnnotationVisitor(int api) { }

        /// <summary>A primitive or string value; booleans arrive as java.lang.Boolean.</summary>
        public virtual void visit(string name, object value) { }
        public virtual void visitEnum(string name, string desc, string value) { }
        public virtual AnnotationVisitor visitAnnotation(string name, string desc) { return null; }
        public virtual AnnotationVisitor visitArray(string name) { return null; }
        public virtual void visitEnd() { }
    }

    public abstract class FieldVisitor : java.lang.Object
    {
        protected FieldVisitor(int api) { }

        public virtual AnnotationVisitor visitAnnotation(string desc, bool visible) { return null; }
        public virtual void visitEnd() { }
    }

    public abstract class MethodVisitor : java.lang.Object
    {
        protected MethodVisitor(int api) { }

        public virtual AnnotationVisitor visitAnnotationDefault() { return null; }
        public virtual AnnotationVisitor visitAnnotation(string desc, bool visible) { return null; }
        public virtual AnnotationVisitor visitParameterAnnotation(int parameter, string desc, bool visible) { return null; }
        public virtual void visitAttribute(Attribute attr) { }
        public virtual void visitCode() { }
        public virtual void visitFrame(int type, int nLocal, object[] local, int nStack, object[] stack) { }
        public virtual void visitInsn(int opcode) { }
        public virtual void visitIntInsn(int opcode, int operand) { }
        public virtual void visitVarInsn(int opcode, int var) { }
        public virtual void visitTypeInsn(int opcode, string type) { }
        public virtual void visitFieldInsn(int opcode, string owner, string name, string desc) { }
        public virtual void visitMethodInsn(int opcode, string owner, string name, string desc, bool itf) { }
        /// <summary>
        /// Only a name and a descriptor arrive here; ASM's visitInvokeDynamicInsn also takes the
        /// bootstrap method Handle and its arguments.
        /// </summary>
        public virtual void visitInvokeDynamicInsn(string name, string desc) { }
        public virtual void visitJumpInsn(int opcode, Label label) { }
        public virtual void visitLabel(Label label) { }
        public virtual void visitLdcInsn(object cst) { }
        public virtual void visitIincInsn(int var, int increment) { }
        public virtual void visitTableSwitchInsn(int min, int max, Label dflt, params Label[] labels) { }
        public virtual void visitLookupSwitchInsn(Label dflt, int[] keys, Label[] labels) { }
        public virtual void visitMultiANewArrayInsn(string desc, int dims) { }
        public virtual void visitTryCatchBlock(Label start, Label end, Label handler, string type) { }
        public virtual void visitLocalVariable(string name, string desc, string signature, Label start, Label end, int index) { }
        public virtual void visitLineNumber(int line, Label start) { }
        public virtual void visitMaxs(int maxStack, int maxLocals) { }
        public virtual void visitEnd() { }
    }

    public abstract class ClassVisitor : java.lang.Object
    {
        protected ClassVisitor(int api) { }

        public virtual void visit(int version, int access, string name, string signature, string superName, string[] interfaces) { }
        public virtual void visitSource(string source, string debug) { }
        public virtual AnnotationVisitor visitAnnotation(string desc, bool visible) { return null; }
        public virtual void visitInnerClass(string name, string outerName, string innerName, int access) { }
        public virtual FieldVisitor visitField(int access, string name, string desc, string signature, object value) { return null; }
        public virtual MethodVisitor visitMethod(int access, string name, string desc, string signature, string[] exceptions) { return null; }
        public virtual void visitEnd() { }
    }
}

namespace org.objectweb.asm.signature
{
    public abstract class SignatureVisitor : java.lang.Object
    {
        protected SignatureVisitor(int api) { }

        public virtual void visitFormalTypeParameter(string name) { }
        public virtual SignatureVisitor visitClassBound() { return this; }
        public virtual SignatureVisitor visitInterfaceBound() { return this; }
        public virtual SignatureVisitor visitSuperclass() { return this; }
        public virtual SignatureVisitor visitInterface() { return this; }
        public virtual SignatureVisitor visitParameterType() { return this; }
        public virtual SignatureVisitor visitReturnType() { return this; }
        public virtual SignatureVisitor visitExceptionType() { return this; }
        public virtual void visitBaseType(char descriptor) { }
        public virtual void visitTypeVariable(string name) { }
        public virtual SignatureVisitor visitArrayType() { return this; }
        public virtual void visitClassType(string name) { }
        public virtual void visitInnerClassType(string name) { }
        public virtual void visitTypeArgument() { }
        public virtual SignatureVisitor visitTypeArgument(char wildcard) { return this; }
        public virtual void visitEnd() { }
    }
}
