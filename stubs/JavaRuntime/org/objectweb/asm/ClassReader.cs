// Stand-in for ASM's ClassReader. PLACEHOLDER: the decoder is being written.
namespace org.objectweb.asm
{
    public class ClassReader : java.lang.Object
    {
        public ClassReader(java.io.InputStream input)
        {
            throw new System.NotImplementedException();
        }

        public virtual void accept(ClassVisitor visitor, int flags)
        {
            throw new System.NotImplementedException();
        }
    }
}
