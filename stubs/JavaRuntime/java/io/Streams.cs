// Stand-in for java.io: byte streams over .NET streams. The big-endian reads and writes and
// the modified UTF-8 of DataInputStream and DataOutputStream are handed on to J2N.
using System;

namespace java.io
{
    public class IOException : java.lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class EOFException : IOException
    {
        /// <summary>
        /// Java's no-argument EOFException has a null message, but this one always carries a text.
        /// </summary>
        public EOFException() : base("End of stream") { }
    }

    public class InputStream : java.lang.Object
    {
        internal readonly System.IO.Stream stream;

        protected InputStream(System.IO.Stream stream)
        {
            this.stream = stream;
        }

        public virtual void close()
        {
            stream.Dispose();
        }
    }

    public class FileInputStream : InputStream
    {
        public FileInputStream(File file) : base(Open(file))
        {
        }

        private static System.IO.Stream Open(File file)
        {
            try
            {
                return System.IO.File.OpenRead(file.getAbsolutePath());
            }
            catch (System.IO.IOException e)
            {
                // A missing file gives a plain IOException here, where Java throws
                // FileNotFoundException.
                throw new IOException(e.Message);
            }
        }
    }

    public class OutputStream : java.lang.Object
    {
        internal readonly System.IO.Stream stream;

        protected OutputStream(System.IO.Stream stream)
        {
            this.stream = stream;
        }
    }

    public class ByteArrayOutputStream : OutputStream
    {
        /// <summary>
        /// A negative size throws .NET's ArgumentOutOfRangeException here, not Java's
        /// IllegalArgumentException.
        /// </summary>
        public ByteArrayOutputStream(int size) : base(new System.IO.MemoryStream(size))
        {
        }

        public virtual byte[] toByteArray()
        {
            return ((System.IO.MemoryStream)stream).ToArray();
        }
    }

    public class DataInputStream : InputStream
    {
        private readonly J2N.IO.DataInputStream input;

        public DataInputStream(InputStream input) : base(input.stream)
        {
            this.input = new J2N.IO.DataInputStream(input.stream);
        }

        private static T Read<T>(Func<T> read)
        {
            try
            {
                return read();
            }
            catch (System.IO.EndOfStreamException)
            {
                throw new EOFException();
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
            catch (FormatException e)
            {
                throw new IOException(e.Message);
            }
        }

        public int readUnsignedByte() => Read(() => { int b = input.Read(); if (b < 0) throw new System.IO.EndOfStreamException(); return b; });
        public int readUnsignedShort() => Read(input.ReadUInt16);
        public short readShort() => Read(input.ReadInt16);
        public int readInt() => Read(input.ReadInt32);
        public long readLong() => Read(input.ReadInt64);
        public float readFloat() => Read(input.ReadSingle);
        public double readDouble() => Read(input.ReadDouble);
        public string readUTF() => Read(input.ReadUTF);
        public void readFully(byte[] b) => Read(() => { input.ReadFully(b); return 0; });
    }

    public class DataOutputStream : OutputStream
    {
        private readonly J2N.IO.DataOutputStream output;

        public DataOutputStream(OutputStream output) : base(output.stream)
        {
            this.output = new J2N.IO.DataOutputStream(output.stream);
        }

        private static void Write(Action write)
        {
            try
            {
                write();
            }
            catch (System.IO.IOException e)
            {
                throw new IOException(e.Message);
            }
            catch (FormatException e)
            {
                throw new IOException(e.Message);
            }
        }

        public void writeByte(int v) => Write(() => output.WriteByte(v));
        public void writeShort(int v) => Write(() => output.WriteInt16(v));
        public void writeInt(int v) => Write(() => output.WriteInt32(v));
        public void writeLong(long v) => Write(() => output.WriteInt64(v));
        public void writeFloat(float v) => Write(() => output.WriteSingle(v));
        public void writeDouble(double v) => Write(() => output.WriteDouble(v));
        public void writeUTF(string s) => Write(() => output.WriteUTF(s));
        public void write(byte[] b) => Write(() => output.Write(b));
    }
}
