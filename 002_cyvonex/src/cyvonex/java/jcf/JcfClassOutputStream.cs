/*
 * Output side of the class-file byte streams: a DataOutputStream over the given OutputStream that
 * adds the JcfClassOutput writes used by the write methods. Each added write reduces to a
 * big-endian writeShort or writeInt. These mirror the reads in JcfClassInputStream, so a parsed
 * class can be written back byte for byte.
 */
using System;
using java.io;
using cyvonex.java.jcf;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
    /// <summary> Low-level file output stream shared between Decomposed classes.
    /// 
    /// </summary>
    /// <seealso cref="JcfClassInputStream">
    /// </seealso>
    public class JcfClassOutputStream:DataOutputStream, JcfClassOutput
    {
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(21)]
        public JcfClassOutputStream(OutputStream fos) : base(fos)
        {
        }

        /// <seealso cref="JcfClassInputStream.readCPRef">
        /// </seealso>
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(22)]
        public virtual void writeCPRef(int cpIndex)
        {
            // writeShort keeps only the low 16 bits, so a negative short index widened to int
            // still goes out as its original two bytes. For example, -1 is written as 0xFF 0xFF.
            writeShort(cpIndex);
        }

        /// <seealso cref="JcfClassInputStream.readShortVerbatim">
        /// </seealso>
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(24)]
        public virtual void writeShortVerbatim(int value)
        {
            writeShort((short) value);
        }

        /// <seealso cref="JcfClassInputStream.readIntVerbatim">
        /// </seealso>
        [LineNumberTable(26)]
        [Throws(new String[] { "java.io.IOException" })]
        public virtual void writeIntVerbatim(int value)
        {
            writeInt(value);
        }

        /// <seealso cref="JcfClassInputStream.readShortMax">
        /// </seealso>
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(28)]
        public virtual void writeShortMax(int value, int maxValue)
        {
            // maxValue is not consulted; only the low 16 bits of value are written.
            writeShort((short) value);
        }
    }
}
