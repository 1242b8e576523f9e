// Stand-in for ASM's SignatureReader. PLACEHOLDER: being written.
namespace org.objectweb.asm.signature
{
    public class SignatureReader : java.lang.Object
    {
        public SignatureReader(string signature)
        {
            throw new System.NotImplementedException();
        }

        public virtual void accept(SignatureVisitor visitor)
        {
            throw new System.NotImplementedException();
        }
    }
}
