// Stand-in for ASM's SignatureReader: walks a generic signature (Signature attribute) into a
// SignatureVisitor.
namespace org.objectweb.asm.signature
{
    /// <summary>
    /// accept is the only reading method in this stub; ASM's SignatureReader also has acceptType,
    /// which reads a single type signature such as a field's.
    /// </summary>
    public class SignatureReader : java.lang.Object
    {
        private readonly string signature;

        public SignatureReader(string signature)
        {
            this.signature = signature;
        }

        /// <summary>
        /// A class signature ("&lt;T:...&gt;Super;Interface;...") or a method signature
        /// ("&lt;T:...&gt;(params)return^throws"). A field signature is read as a lone superclass.
        /// </summary>
        public virtual void accept(SignatureVisitor visitor)
        {
            string s = signature;
            int pos = 0;
            if (s[0] == '<')
            {
                pos = 1;
                while (s[pos] != '>')
                {
                    int colon = s.IndexOf(':', pos);
                    visitor.visitFormalTypeParameter(s.Substring(pos, colon - pos));
                    pos = colon + 1;
                    if (s[pos] != ':')
                        pos = ReadType(s, pos, visitor.visitClassBound());
                    while (s[pos] == ':')
                        pos = ReadType(s, pos + 1, visitor.visitInterfaceBound());
                }
                pos++;
            }
            if (s[pos] == '(')
            {
                pos++;
                while (s[pos] != ')')
                    pos = ReadType(s, pos, visitor.visitParameterType());
                pos = ReadType(s, pos + 1, visitor.visitReturnType());
                while (pos < s.Length)
                    pos = ReadType(s, pos + 1, visitor.visitExceptionType()); // skips '^'
            }
            else
            {
                pos = ReadType(s, pos, visitor.visitSuperclass());
                while (pos < s.Length)
                    pos = ReadType(s, pos, visitor.visitInterface());
            }
        }

        /// <summary>Visits the type signature at pos and returns the position after it.</summary>
        private static int ReadType(string s, int pos, SignatureVisitor visitor)
        {
            char c = s[pos];
            switch (c)
            {
                case '[':
                    return ReadType(s, pos + 1, visitor.visitArrayType());
                case 'T':
                    int end = s.IndexOf(';', pos);
                    visitor.visitTypeVariable(s.Substring(pos + 1, end - pos - 1));
                    return end + 1;
                case 'L':
                    break;
                default:
                    visitor.visitBaseType(c);
                    return pos + 1;
            }
            // "Lpkg/Outer<args>.Inner<args>;": the outer class, then each inner class, each
            // followed by its type arguments.
            int start = pos + 1;
            bool inner = false;
            while (true)
            {
                int i = start;
                while (s[i] != '.' && s[i] != ';' && s[i] != '<')
                    i++;
                if (inner)
                    visitor.visitInnerClassType(s.Substring(start, i - start));
                else
                    visitor.visitClassType(s.Substring(start, i - start));
                if (s[i] == '<')
                {
                    i++;
                    while (s[i] != '>')
                    {
                        if (s[i] == '*')
                        {
                            visitor.visitTypeArgument();
                            i++;
                        }
                        else if (s[i] == '+' || s[i] == '-')
                            i = ReadType(s, i + 1, visitor.visitTypeArgument(s[i]));
                        else
                            i = ReadType(s, i, visitor.visitTypeArgument('='));
                    }
                    i++;
                }
                if (s[i] == ';')
                {
                    visitor.visitEnd();
                    return i + 1;
                }
                inner = true;
                start = i + 1;
            }
        }
    }
}
