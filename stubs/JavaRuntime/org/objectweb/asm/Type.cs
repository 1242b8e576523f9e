// Stand-in for ASM's Type. PLACEHOLDER: being written.
namespace org.objectweb.asm
{
    public class Type : java.lang.Object
    {
        public static Type getType(string descriptor)
        {
            throw new System.NotImplementedException();
        }

        public virtual string getClassName()
        {
            throw new System.NotImplementedException();
        }
    }
}
