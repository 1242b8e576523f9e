// Example of the 002 libraries:
//   Example <file.class> <output.class>   reads a class file, prints its class, super class and
//                                         members, and writes it back
//   Example descriptor <field descriptor> prints the descriptor's tokens
//   Example frames                        prints the window-hierarchy tree of two frames and a dialog,
//                                         a text viewer's text and a scroll bar's arrows
using System;
using cyvonex.java.jcf;

internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "descriptor")
        {
            Descriptor.Tokenize(args[1]);
            return 0;
        }
        if (args.Length == 1 && args[0] == "frames")
        {
            Example.Frames.Show();
            return 0;
        }
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: Example <file.class> <output.class> | descriptor <descriptor> | frames");
            return 1;
        }
        java.io.InputStream input = new java.io.FileInputStream(new java.io.File(args[0]));
        JcfClassFile classFile = new JcfClassFile(new JcfClassInputStream(input));
        input.close();
        Console.WriteLine("class " + ClassName(classFile, classFile.cfThisClass));
        Console.WriteLine("super " + ClassName(classFile, classFile.cfSuperClass));
        foreach (JcfMember m in classFile.cfFields)
            Console.WriteLine("field " + Utf(classFile, m.mbrNameIndex) + " " + Utf(classFile, m.mbrSignatureIndex));
        foreach (JcfMember m in classFile.cfMethods)
            Console.WriteLine("method " + Utf(classFile, m.mbrNameIndex) + Utf(classFile, m.mbrSignatureIndex));

        java.io.ByteArrayOutputStream output = new java.io.ByteArrayOutputStream(4096);
        classFile.write(new JcfClassOutputStream(output));
        System.IO.File.WriteAllBytes(args[1], output.toByteArray());
        Console.WriteLine("written " + args[1]);
        return 0;
    }

    private static string Utf(JcfClassFile classFile, short index)
    {
        return ((CptUTF)classFile.cfConstantPool.get(index)).value;
    }

    private static string ClassName(JcfClassFile classFile, short index)
    {
        return index == 0 ? "-" : Utf(classFile, ((CptClass)classFile.cfConstantPool.get(index)).nameIndex);
    }
}
