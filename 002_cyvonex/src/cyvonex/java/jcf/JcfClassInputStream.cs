/*
 * Input side of the class-file byte streams: a DataInputStream over the given InputStream that
 * adds the JcfClassInput reads used by the parsing constructors. Each added read is a plain
 * big-endian readShort or readInt. The method names only mark which JcfClassOutputStream write
 * undoes each read; the decoding itself is no different.
 */
using System;
using System.IO;
using cyvonex.java.jcf;
using java.io;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
    /// <summary> Low-level file input stream shared between the Decomposed classes.
    /// 
    /// </summary>
    /// <seealso cref="JcfClassOutputStream">
    /// </seealso>
    public class JcfClassInputStream:DataInputStream, JcfClassInput
    {
        [LineNumberTable(21)]
        [Throws(new String[] { "java.io.IOException" })]
        public JcfClassInputStream(InputStream fis) : base(fis)
        {
        }

        /// <seealso cref="JcfClassOutputStream.writeCPRef">
        /// </seealso>
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(22)]
        public virtual short readCPRef()
        {
            // Pool indices come back as signed shorts, so an index above 32767 is negative here.
            // The matching writeCPRef emits the same two bytes again.
            return readShort();
        }

        /// <seealso cref="JcfClassOutputStream.writeShortVerbatim">
        /// </seealso>
        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(23)]
        public virtual short readShortVerbatim()
        {
            return readShort();
        }

        /// <seealso cref="JcfClassOutputStream.writeShortMax">
        /// </seealso>
        [LineNumberTable(24)]
        [Throws(new String[] { "java.io.IOException" })]
        public virtual short readShortMax(int maxValue)
        {
            // maxValue is not consulted; the short is returned exactly as read.
            return readShort();
        }

        /// <seealso cref="JcfClassOutputStream.writeIntVerbatim">
        /// </seealso>
        [LineNumberTable(25)]
        [Throws(new String[] { "java.io.IOException" })]
        public virtual int readIntVerbatim()
        {
            return readInt();
        }
    }
}
