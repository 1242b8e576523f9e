using System;
using System.Collections.Generic;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Turns bytecode names and descriptors into the names of the code model: a method
    /// "m(Ljava/lang/String;[I)V" becomes "m(java.lang.String,int[])", and a constructor is named
    /// after its class.
    /// </summary>
    public static class SignatureBuilder
    {
        /// <summary>
        /// The name, then the parameter types in Java form. The return type and the access flags
        /// are not part of the name, so a call and the method it reaches get the same name.
        /// </summary>
        public static String getMethodName(String typeName, String desc, String name, int access)
        {
            String methodName = name;
            if (isConstructor(name))
            {
                // "Outer$Inner<T>" gives "Inner".
                methodName = typeName.Split('<')[0];
                methodName = methodName.Substring(methodName.LastIndexOfAny(new char[] { '.', '$' }) + 1);
            }
            return methodName + "(" + String.Join(",", getParameterTypes(desc)) + ")";
        }

        public static bool isConstructor(String name)
        {
            return name == "<init>";
        }

        /// <summary>
        /// "java.lang.String[][]" gives "java.lang.String".
        /// </summary>
        public static String typeWithoutDimension(String type)
        {
            int dimension = type.IndexOf('[');
            return dimension < 0 ? type : type.Substring(0, dimension);
        }

        public static String typeWithoutDimension(org.objectweb.asm.Type type)
        {
            return typeWithoutDimension(type.getClassName());
        }

        /// <summary>
        /// The index of the '>' that closes the type parameters opening a generic signature, past
        /// the brackets of their bounds: "&lt;T:Ljava/lang/Comparable&lt;TT;&gt;;U:Ljava/lang/Object;&gt;"
        /// gives its last index. -1 when they are not closed.
        /// </summary>
        public static int typeParametersEnd(String signature)
        {
            int depth = 0;
            for (int position = 0; position < signature.Length; position++)
                if ((depth += signature[position] == '<' ? 1 : signature[position] == '>' ? -1 : 0) == 0)
                    return position;
            return -1;
        }

        /// <summary>
        /// The parameter types of a method descriptor, e.g. "(I[Ljava/lang/String;)V" gives "int"
        /// and "java.lang.String[]".
        /// </summary>
        internal static List<String> getParameterTypes(String desc)
        {
            List<String> types = new List<String>();
            int position = desc.IndexOf('(') + 1;
            while (position < desc.Length && desc[position] != ')')
                types.Add(readType(desc, ref position));
            return types;
        }

        /// <summary>
        /// The return type of a method descriptor, "void" included.
        /// </summary>
        internal static String getReturnType(String desc)
        {
            int position = desc.IndexOf(')') + 1;
            return readType(desc, ref position);
        }

        /// <summary>
        /// The Java name of the one type descriptor at position, which moves past it.
        /// </summary>
        private static String readType(String desc, ref int position)
        {
            int start = position;
            while (desc[position] == '[')
                position++;
            position = desc[position] == 'L' ? desc.IndexOf(';', position) + 1 : position + 1;
            return org.objectweb.asm.Type.getType(desc.Substring(start, position - start)).getClassName();
        }
    }
}
