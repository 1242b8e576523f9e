/*
 * Reads a compiled class file into the class-file model, checks its constants, fields and a
 * method's exception table, and requires that writing the model back gives identical bytes.
 * Further tests edit a UTF-8 constant and read the result back, then corrupt copies of the bytes
 * to check that bad lengths and truncation raise the expected errors. Read goes through a
 * temporary file because the reader takes a Java input stream; Write collects output in memory.
 */
using System;
using System.IO;
using System.Linq;
using cyvonex.java.jcf;
using Xunit;

namespace Tests
{
    // data/jcf/Hello.class: `javac --release 8 -g Hello.java` of data/jcf/Hello.java.
    public class JcfTests
    {
        /// <summary>
        /// Loaded once and shared by every test; tests that corrupt bytes work on a Clone, so the
        /// others still see the original.
        /// </summary>
        private static readonly byte[] Hello = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "jcf", "Hello.class"));

        private static JcfClassFile Read(byte[] bytes)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, bytes);
            java.io.InputStream input = new java.io.FileInputStream(new java.io.File(path));
            try
            {
                return new JcfClassFile(new JcfClassInputStream(input));
            }
            finally
            {
                // The stream is closed first and the temp file deleted after it; both run even
                // when parsing throws.
                input.close();
                File.Delete(path);
            }
        }

        private static byte[] Write(JcfClassFile classFile)
        {
            java.io.ByteArrayOutputStream output = new java.io.ByteArrayOutputStream(1024);
            classFile.write(new JcfClassOutputStream(output));
            return output.toByteArray();
        }

        private static CptUTF Utf(JcfClassFile classFile, short index) => (CptUTF)classFile.cfConstantPool.get(index);

        [Fact]
        public void ClassFileReadsIntoTheModelAndWritesBackIdentical()
        {
            JcfClassFile classFile = Read(Hello);

            Assert.Equal(unchecked((int)0xCAFEBABE), classFile.cfMagic);
            Assert.Equal("Hello", Utf(classFile, ((CptClass)classFile.cfConstantPool.get(classFile.cfThisClass)).nameIndex).value);
            // The class file holds this string in the JVM's modified UTF-8, where NUL and
            // supplementary characters are encoded specially; reading must give back the .NET
            // string.
            Assert.Equal("a\0\U0001F600", Utf(classFile, ((CptString)classFile.cfConstantPool.get(7)).StringIndex).value);
            Assert.Equal(1234567890123L, ((CptLong)classFile.cfConstantPool.get(26)).value);
            Assert.Equal(3.14159, ((CptDouble)classFile.cfConstantPool.get(30)).value);
            Assert.Equal(new[] { "BIG", "PI", "text" }, classFile.cfFields.Select(f => Utf(classFile, f.mbrNameIndex).value));
            JcfMember run = classFile.cfMethods.Single(m => Utf(classFile, m.mbrNameIndex).value == "run");
            JcfCodeAttribute code = (JcfCodeAttribute)run.getAttributes().get(0);
            Assert.Equal(1, code.catExceptionTable.catExceptTableSize);
            Assert.Equal(Hello, Write(classFile));
        }

        [Fact]
        public void EditedConstantIsWrittenAndReadBack()
        {
            JcfClassFile classFile = Read(Hello);
            Utf(classFile, classFile.cfFields[2].mbrNameIndex).value = "words";

            JcfClassFile again = Read(Write(classFile));

            Assert.Equal("words", Utf(again, again.cfFields[2].mbrNameIndex).value);
            // "words" is one byte longer than "text", and a UTF-8 constant stores its length ahead
            // of its bytes, so the file grows by exactly one byte.
            Assert.Equal(Hello.Length + 1, Write(again).Length);
        }

        [Fact]
        public void MalformedFilesAreRefused()
        {
            // The class's last attribute is SourceFile: name index, 4-byte length, value index.
            byte[] negativeLength = (byte[])Hello.Clone();
            // SourceFile ends the file, so its 4-byte length starts six bytes from the end; 0xFF
            // in the high byte makes the big-endian signed length negative.
            negativeLength[^6] = 0xFF;
            Assert.Contains("Invalid attribute length", Assert.Throws<java.lang.ClassFormatError>(() => Read(negativeLength)).Message);

            // The first Code attribute: its code length is set to the whole attribute length.
            byte[] longCode = (byte[])Hello.Clone();
            int at = IndexOfFirstCode(longCode);
            // In a Code attribute the attribute length sits at offset 2 and the code length at
            // offset 10, after max_stack and max_locals; copying one over the other claims more
            // code than the attribute holds.
            Array.Copy(longCode, at + 2, longCode, at + 10, 4);
            Assert.Contains("Invalid code length", Assert.Throws<java.lang.ClassFormatError>(() => Read(longCode)).Message);

            Assert.Throws<java.io.EOFException>(() => Read(Hello.Take(Hello.Length / 2).ToArray()));
        }

        private static int IndexOfFirstCode(byte[] bytes)
        {
            JcfClassFile classFile = Read(bytes);
            short name = ((JcfCodeAttribute)classFile.cfMethods[0].getAttributes().get(0)).getNameIndex();
            int codeLength = ((JcfCodeAttribute)classFile.cfMethods[0].getAttributes().get(0)).catCode.Length;
            for (int i = 0; ; i++)
            {
                // A match needs the big-endian name index at i and i+1, a zero byte at i+10 and,
                // at i+13, the low byte equal to the method's code length, which requires that
                // length to be below 256.
                if (bytes[i] == (name >> 8) && bytes[i + 1] == (byte)name && bytes[i + 13] == codeLength && bytes[i + 10] == 0)
                    return i;
            }
        }
    }
}
