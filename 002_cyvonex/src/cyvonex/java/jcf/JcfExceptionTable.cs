using System;
using java.io;
using IKVM.Attributes;

namespace cyvonex.java.jcf
{
    /// <summary>* An exception table records exceptions assocated with the body of code.  The handler PC
    /// * is the start of the exception handler.  The start and end PC are the range in the code
    /// * of statements to be guarded.  The catch type is the constant pool reference to the class type
    /// * that is being caught.
    /// 
    /// </summary>
    public class JcfExceptionTable:global::java.lang.Object
    {
        /// <summary>
        /// The four arrays are parallel and each is catExceptTableSize long; entry i is spread
        /// across all four.
        /// </summary>
        public short catExceptTableSize;
        public short[] catExceptStartPC;
        public short[] catExceptEndPC;
        public short[] catExceptHandlerPC;
        public short[] catExceptCatchType;
        protected internal JcfCodeAttribute parent;

        [Throws(new String[] { "java.io.IOException" })]
        [LineNumberTable(new byte[] { 159, 134, 66, 105, 104, 109, 114, 114, 114, 114, 
                             110, 136, 112, 112, 112, 239, 59, 241, 71 })]
        public JcfExceptionTable(JcfClassInput ist, JcfCodeAttribute p)
        {
            parent = p;
            // Read as a signed short, so a count of 32768 or more shows up as negative and is
            // rejected.
            catExceptTableSize = ist.readShort();
            if (catExceptTableSize < 0)
            {
                throw new global::java.lang.ClassFormatError("Invalid exception table size: " + catExceptTableSize);
            }
            catExceptStartPC = new short[catExceptTableSize];
            catExceptEndPC = new short[catExceptTableSize];
            catExceptHandlerPC = new short[catExceptTableSize];
            catExceptCatchType = new short[catExceptTableSize];
            // The parent code must already be read; readShortMax is given its length but does not
            // check against it.
            int codeLen = parent.catCode.Length;
            for (int i = 0; i < catExceptTableSize; i++)
            {
                // Each entry is 8 bytes: start, end and handler offsets, then the catch type
                // index.
                catExceptStartPC[i] = ist.readShortMax(codeLen);
                catExceptEndPC[i] = ist.readShortMax(codeLen);
                catExceptHandlerPC[i] = ist.readShortMax(codeLen);
                catExceptCatchType[i] = ist.readCPRef();
            }
        }

        [LineNumberTable(new byte[] { 159, 129, 66, 109, 110, 136, 112, 112, 144, 239, 58, 241, 72 })]
        [Throws(new String[] { "java.io.IOException" })]
        public virtual void write(JcfClassOutput ost)
        {
            // Writes the count field rather than the array lengths, so if the arrays are replaced
            // the count must be updated to match.
            ost.writeShort(catExceptTableSize);
            int codeLen = parent.catCode.Length;
            for (int i = 0; i < catExceptTableSize; i++)
            {
                ost.writeShortMax(catExceptStartPC[i], codeLen);
                ost.writeShortMax(catExceptEndPC[i], codeLen);
                ost.writeShortMax(catExceptHandlerPC[i], codeLen);
                ost.writeCPRef(catExceptCatchType[i]);
            }
        }

        [LineNumberTable(27)]
        public JcfCodeAttribute getParent()
        {
            return parent;
        }
    }
}
