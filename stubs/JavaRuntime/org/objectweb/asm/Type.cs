// Stand-in for ASM's Type: a type descriptor and its Java class name.
namespace org.objectweb.asm
{
    public class Type : java.lang.Object
    {
        private readonly string descriptor;

        private Type(string descriptor)
        {
            this.descriptor = descriptor;
        }

        /// <summary>The type of a field or array descriptor ("I", "Ljava/lang/String;", "[[J").</summary>
        public static Type getType(string descriptor)
        {
            return new Type(descriptor);
        }

        /// <summary>"int", "java.lang.String", "long[][]"; throws on a text that is no descriptor.</summary>
        public virtual string getClassName()
        {
            int dims = 0;
            while (descriptor[dims] == '[')
                dims++;
            string name;
            switch (descriptor[dims])
            {
                case 'V': name = "void"; break;
                case 'Z': name = "boolean"; break;
                case 'C': name = "char"; break;
                case 'B': name = "byte"; break;
                case 'S': name = "short"; break;
                case 'I': name = "int"; break;
                case 'F': name = "float"; break;
                case 'J': name = "long"; break;
                case 'D': name = "double"; break;
                case 'L':
                    int end = descriptor.IndexOf(';', dims);
                    if (end < 0)
                        throw new System.ArgumentException("Not a type descriptor: " + descriptor);
                    name = descriptor.Substring(dims + 1, end - dims - 1).Replace('/', '.');
                    break;
                default:
                    throw new System.ArgumentException("Not a type descriptor: " + descriptor);
            }
            for (int i = 0; i < dims; i++)
                name += "[]";
            return name;
        }

        /// <summary>The descriptor itself.</summary>
        public override string ToString()
        {
            return descriptor;
        }
    }
}
