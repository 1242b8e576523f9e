using System.Collections.Generic;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    /// <summary>
    /// Java modifiers, read from the access flags of a class file.
    /// </summary>
    public enum Modifier
    {
        PUBLIC,
        PRIVATE,
        PROTECTED,
        PACKAGE,
        FINAL
    }

    public static class ModifierUtils
    {
        //-------------------------------------------------------
        //Access flags of the class file format
        //-------------------------------------------------------
        private const int ACC_PUBLIC = 0x0001;
        private const int ACC_PRIVATE = 0x0002;
        private const int ACC_PROTECTED = 0x0004;
        private const int ACC_FINAL = 0x0010;

        /// <summary>
        /// With none of public, private or protected set, the element is visible in its package.
        /// </summary>
        public static Modifier visibilityFromAsm(int access)
        {
            if ((access & ACC_PUBLIC) != 0)
                return Modifier.PUBLIC;
            if ((access & ACC_PRIVATE) != 0)
                return Modifier.PRIVATE;
            if ((access & ACC_PROTECTED) != 0)
                return Modifier.PROTECTED;
            return Modifier.PACKAGE;
        }

        /// <summary>
        /// The visibility first, then final when set.
        /// </summary>
        public static List<Modifier> toModifierList(int access)
        {
            List<Modifier> modifiers = new List<Modifier>();
            modifiers.Add(visibilityFromAsm(access));
            if ((access & ACC_FINAL) != 0)
                modifiers.Add(Modifier.FINAL);
            return modifiers;
        }
    }
}
