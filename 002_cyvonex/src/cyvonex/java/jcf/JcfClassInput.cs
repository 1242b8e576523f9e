/*
 * Declares the reads that class-file parsing needs. JcfClassFile and JcfConstantPool use
 * readUnsignedShort for counts, readCPRef for constant pool indexes, the verbatim reads for the
 * magic number, versions and access flags, and readUnsignedByte for entry tags.
 */
using System;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
    /// <summary>
    /// The reads that the class-file classes make; JcfClassInputStream implements them.
    /// </summary>
    /// <seealso cref="JcfClassOutput">
    /// </seealso>
    public interface JcfClassInput
    {
        /// <summary>
        /// The pool reads each entry's tag with this and rejects any tag outside 1 to 12.
        /// </summary>
        [Throws(new String[] { "java.io.IOException" })]
        int readUnsignedByte();
        /// <summary>
        /// Counts of pool entries, interfaces, members and attributes come from this and are used
        /// directly as array sizes.
        /// </summary>
        [Throws(new String[] { "java.io.IOException" })]
        int readUnsignedShort();
        [Throws(new String[] { "java.io.IOException" })]
        short readShort();
        [Throws(new String[] { "java.io.IOException" })]
        int readInt();
        [Throws(new String[] { "java.io.IOException" })]
        long readLong();
        [Throws(new String[] { "java.io.IOException" })]
        float readFloat();
        [Throws(new String[] { "java.io.IOException" })]
        double readDouble();
        [Throws(new String[] { "java.io.IOException" })]
        String readUTF();
        [Throws(new String[] { "java.io.IOException" })]
        void readFully(byte[] b);
        /// <summary>
        /// Returns a pool index as a signed short; JcfConstantPool.get masks it with 0xFFFF, so an
        /// index above 32767 still finds its entry.
        /// </summary>
        [Throws(new String[] { "java.io.IOException" })]
        short readCPRef();
        [Throws(new String[] { "java.io.IOException" })]
        short readShortVerbatim();
        [Throws(new String[] { "java.io.IOException" })]
        short readShortMax(int maxValue);
        [Throws(new String[] { "java.io.IOException" })]
        int readIntVerbatim();
    }
}
