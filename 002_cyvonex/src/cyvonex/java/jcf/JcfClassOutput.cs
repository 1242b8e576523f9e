/*
 * Declares the writes that mirror JcfClassInput. Each class-file class writes its parts with these
 * in the order it read them, so the reads and writes must stay paired.
 */
using System;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
    /// <summary>
    /// The writes that the class-file classes make; JcfClassOutputStream implements them.
    /// </summary>
    /// <seealso cref="JcfClassInput">
    /// </seealso>
    public interface JcfClassOutput
    {
        /// <summary>
        /// The pool writes each entry's tag byte with this before the entry writes its body.
        /// </summary>
        [Throws(new String[] { "java.io.IOException" })]
        void writeByte(int v);
        /// <summary>
        /// Counts are written with this from array and list lengths, such as the pool size,
        /// interfaces, members and attributes.
        /// </summary>
        [Throws(new String[] { "java.io.IOException" })]
        void writeShort(int v);
        [Throws(new String[] { "java.io.IOException" })]
        void writeInt(int v);
        [Throws(new String[] { "java.io.IOException" })]
        void writeLong(long v);
        [Throws(new String[] { "java.io.IOException" })]
        void writeFloat(float v);
        [Throws(new String[] { "java.io.IOException" })]
        void writeDouble(double v);
        [Throws(new String[] { "java.io.IOException" })]
        void writeUTF(String s);
        [Throws(new String[] { "java.io.IOException" })]
        void write(byte[] b);
        /// <summary>
        /// Takes an int while JcfClassFile passes the short indexes it read, so indexes above 32767
        /// arrive here as negative values.
        /// </summary>
        [Throws(new String[] { "java.io.IOException" })]
        void writeCPRef(int cpIndex);
        [Throws(new String[] { "java.io.IOException" })]
        void writeShortVerbatim(int value);
        [Throws(new String[] { "java.io.IOException" })]
        void writeShortMax(int value, int maxValue);
        [Throws(new String[] { "java.io.IOException" })]
        void writeIntVerbatim(int value);
    }
}
