// Stand-in for ASM's ClassReader: decodes a class file into ClassVisitor calls. Frames, type
// annotations, attributes it does not know and those that no visitor reads (source debug
// extension, enclosing method, annotation defaults, parameter annotations, local variable
// signatures) are not visited.
using System.Collections.Generic;
using System.Text;

namespace org.objectweb.asm
{
    public class ClassReader : java.lang.Object
    {
        private readonly byte[] b;
        private readonly int[] cpOffsets; // offset of each constant pool entry, past its tag
        private readonly string[] strings; // decoded Utf8 entries
        private readonly int header; // offset of access_flags

        public ClassReader(java.io.InputStream input)
        {
            System.IO.MemoryStream buffer = new System.IO.MemoryStream();
            input.stream.CopyTo(buffer);
            b = buffer.ToArray();
            // ASM rejects a class file whose major version is newer than it supports, with an
            // IllegalArgumentException; this stub reads any version.
            if (b.Length < 10 || S4(0) != unchecked((int)0xCAFEBABE))
                throw new java.lang.ClassFormatError("Not a class file");
            int n = U2(8);
            cpOffsets = new int[n];
            strings = new string[n];
            int p = 10;
            for (int i = 1; i < n; i++)
            {
                cpOffsets[i] = p + 1;
                // An unknown constant pool tag gives java.lang.ClassFormatError here, where ASM
                // throws IllegalArgumentException.
                switch (b[p])
                {
                    case 1: p += 3 + U2(p + 1); break; // Utf8
                    case 7: case 8: case 16: case 19: case 20: p += 3; break; // Class, String, MethodType, Module, Package
                    case 15: p += 4; break; // MethodHandle
                    case 3: case 4: case 9: case 10: case 11: case 12: case 17: case 18: p += 5; break;
                    case 5: case 6: p += 9; i++; break; // Long and Double take two slots
                    default: throw new java.lang.ClassFormatError("Bad constant pool tag " + b[p]);
                }
            }
            header = p;
        }

        /// <summary>Visits the class; flags are ignored (debug information is always visited).</summary>
        public virtual void accept(ClassVisitor visitor, int flags)
        {
            string[] interfaces = new string[U2(header + 6)];
            for (int i = 0; i < interfaces.Length; i++)
                interfaces[i] = ClassName(header + 8 + 2 * i);
            int fields = header + 8 + 2 * interfaces.Length;
            int methods = SkipMembers(fields);
            ReadAttributes(SkipMembers(methods), out Dictionary<string, int> attrs);

            // ASM adds Opcodes.ACC_DEPRECATED or ACC_SYNTHETIC to the access flags when a
            // Deprecated or Synthetic attribute is present, here and for each field and method;
            // this stub passes the stored access_flags word unchanged, so those bits never appear.
            visitor.visit(U2(4) << 16 | U2(6), U2(header), ClassName(header + 2), Attr(attrs, "Signature"),
                ClassName(header + 4), interfaces);
            if (attrs.ContainsKey("SourceFile"))
                visitor.visitSource(Attr(attrs, "SourceFile"), null);
            Annotations(attrs, visitor.visitAnnotation);
            if (attrs.TryGetValue("InnerClasses", out int ic))
                for (int i = 0, o = ic + 2; i < U2(ic); i++, o += 8)
                    visitor.visitInnerClass(ClassName(o), ClassName(o + 2), Utf(o + 4), U2(o + 6));

            int p = fields + 2;
            for (int i = 0; i < U2(fields); i++)
            {
                int member = p;
                p = ReadAttributes(p + 6, out attrs);
                FieldVisitor fv = visitor.visitField(U2(member), Utf(member + 2), Utf(member + 4), Attr(attrs, "Signature"),
                    attrs.TryGetValue("ConstantValue", out int cv) ? Constant(U2(cv)) : null);
                if (fv == null)
                    continue;
                Annotations(attrs, fv.visitAnnotation);
                fv.visitEnd();
            }

            p = methods + 2;
            for (int i = 0; i < U2(methods); i++)
            {
                int member = p;
                p = ReadAttributes(p + 6, out attrs);
                string[] exceptions = null;
                if (attrs.TryGetValue("Exceptions", out int ex))
                {
                    exceptions = new string[U2(ex)];
                    for (int j = 0; j < exceptions.Length; j++)
                        exceptions[j] = ClassName(ex + 2 + 2 * j);
                }
                MethodVisitor mv = visitor.visitMethod(U2(member), Utf(member + 2), Utf(member + 4), Attr(attrs, "Signature"), exceptions);
                if (mv == null)
                    continue;
                Annotations(attrs, mv.visitAnnotation);
                if (attrs.TryGetValue("Code", out int code))
                    ReadCode(mv, code);
                mv.visitEnd();
            }
            visitor.visitEnd();
        }

        private void ReadCode(MethodVisitor mv, int o)
        {
            int code = o + 8;
            int length = S4(o + 4);
            Label[] labels = new Label[length + 1];
            int table = code + length;
            for (int i = 0, e = table + 2; i < U2(table); i++, e += 8)
            {
                Lbl(labels, U2(e));
                Lbl(labels, U2(e + 2));
                Lbl(labels, U2(e + 4));
            }
            ReadAttributes(table + 2 + 8 * U2(table), out Dictionary<string, int> attrs);
            List<int>[] lines = new List<int>[length + 1];
            if (attrs.TryGetValue("LineNumberTable", out int lnt))
                for (int i = 0, e = lnt + 2; i < U2(lnt); i++, e += 4)
                {
                    Lbl(labels, U2(e));
                    (lines[U2(e)] ??= new List<int>()).Add(U2(e + 2));
                }
            attrs.TryGetValue("LocalVariableTable", out int lvt);
            if (lvt != 0)
                for (int i = 0, e = lvt + 2; i < U2(lvt); i++, e += 10)
                {
                    Lbl(labels, U2(e));
                    Lbl(labels, U2(e) + U2(e + 2));
                }
            Instructions(null, code, length, labels, lines); // makes the jump and switch labels

            mv.visitCode();
            for (int i = 0, e = table + 2; i < U2(table); i++, e += 8)
                mv.visitTryCatchBlock(labels[U2(e)], labels[U2(e + 2)], labels[U2(e + 4)], ClassName(e + 6));
            Instructions(mv, code, length, labels, lines);
            if (labels[length] != null)
                mv.visitLabel(labels[length]);
            if (lvt != 0)
                for (int i = 0, e = lvt + 2; i < U2(lvt); i++, e += 10)
                    mv.visitLocalVariable(Utf(e + 4), Utf(e + 6), null, labels[U2(e)], labels[U2(e) + U2(e + 2)], U2(e + 8));
            mv.visitMaxs(U2(o), U2(o + 2));
        }

        /// <summary>
        /// Walks the bytecode. With a null visitor it only makes the labels of jump and switch
        /// targets; otherwise it visits each instruction after the label and line numbers of its offset.
        /// </summary>
        private void Instructions(MethodVisitor mv, int code, int length, Label[] labels, List<int>[] lines)
        {
            for (int pc = 0; pc < length;)
            {
                if (mv != null && labels[pc] != null)
                {
                    mv.visitLabel(labels[pc]);
                    foreach (int line in lines[pc] ?? new List<int>())
                        mv.visitLineNumber(line, labels[pc]);
                }
                int p = code + pc;
                int op = b[p];
                switch (op)
                {
                    case 16: mv?.visitIntInsn(op, (sbyte)b[p + 1]); pc += 2; break; // BIPUSH
                    case 17: mv?.visitIntInsn(op, S2(p + 1)); pc += 3; break; // SIPUSH
                    case 188: mv?.visitIntInsn(op, b[p + 1]); pc += 2; break; // NEWARRAY
                    case 18: mv?.visitLdcInsn(Constant(b[p + 1])); pc += 2; break;
                    case 19: case 20: mv?.visitLdcInsn(Constant(U2(p + 1))); pc += 3; break;
                    case >= 21 and <= 25: case >= 54 and <= 58: case 169: mv?.visitVarInsn(op, b[p + 1]); pc += 2; break;
                    case >= 26 and <= 45: mv?.visitVarInsn(21 + (op - 26) / 4, (op - 26) % 4); pc++; break; // ILOAD_0...
                    case >= 59 and <= 78: mv?.visitVarInsn(54 + (op - 59) / 4, (op - 59) % 4); pc++; break; // ISTORE_0...
                    case 132: mv?.visitIincInsn(b[p + 1], (sbyte)b[p + 2]); pc += 3; break;
                    case >= 153 and <= 168: case 198: case 199:
                        {
                            Label target = Lbl(labels, pc + S2(p + 1));
                            mv?.visitJumpInsn(op, target);
                            pc += 3;
                            break;
                        }
                    case 200: case 201: // GOTO_W, JSR_W
                        {
                            Label target = Lbl(labels, pc + S4(p + 1));
                            mv?.visitJumpInsn(op - 33, target);
                            pc += 5;
                            break;
                        }
                    case 170: case 171: // TABLESWITCH, LOOKUPSWITCH
                        {
                            int s = code + ((pc + 4) & ~3); // operands are 4-byte aligned from the code start
                            bool table = op == 170;
                            Label dflt = Lbl(labels, pc + S4(s));
                            int n = table ? S4(s + 8) - S4(s + 4) + 1 : S4(s + 4);
                            int step = table ? 4 : 8; // jump offsets, or (key, offset) pairs
                            int[] keys = new int[n];
                            Label[] targets = new Label[n];
                            for (int i = 0; i < n; i++)
                            {
                                keys[i] = table ? 0 : S4(s + 8 + 8 * i);
                                targets[i] = Lbl(labels, pc + S4(s + 12 + step * i));
                            }
                            if (table)
                                mv?.visitTableSwitchInsn(S4(s + 4), S4(s + 8), dflt, targets);
                            else
                                mv?.visitLookupSwitchInsn(dflt, keys, targets);
                            pc = s - code + (table ? 12 : 8) + step * n;
                            break;
                        }
                    case >= 178 and <= 185:
                        if (mv != null)
                        {
                            int r = cpOffsets[U2(p + 1)];
                            int nat = cpOffsets[U2(r + 2)];
                            if (op <= 181)
                                mv.visitFieldInsn(op, ClassName(r), Utf(nat), Utf(nat + 2));
                            else
                                mv.visitMethodInsn(op, ClassName(r), Utf(nat), Utf(nat + 2), b[r - 1] == 11);
                        }
                        pc += op == 185 ? 5 : 3;
                        break;
                    case 186:
                        if (mv != null)
                        {
                            int nat = cpOffsets[U2(cpOffsets[U2(p + 1)] + 2)];
                            // ASM's visitInvokeDynamicInsn also receives the bootstrap method
                            // handle and its arguments; this stub passes only the name and
                            // descriptor of the call site.
                            mv.visitInvokeDynamicInsn(Utf(nat), Utf(nat + 2));
                        }
                        pc += 5;
                        break;
                    case 187: case 189: case 192: case 193: mv?.visitTypeInsn(op, ClassName(p + 1)); pc += 3; break;
                    case 196: // WIDE
                        if (b[p + 1] == 132)
                        {
                            mv?.visitIincInsn(U2(p + 2), S2(p + 4));
                            pc += 6;
                        }
                        else
                        {
                            mv?.visitVarInsn(b[p + 1], U2(p + 2));
                            pc += 4;
                        }
                        break;
                    case 197: mv?.visitMultiANewArrayInsn(ClassName(p + 1), b[p + 3]); pc += 4; break;
                    default: mv?.visitInsn(op); pc++; break;
                }
            }
        }

        private static Label Lbl(Label[] labels, int offset)
        {
            return labels[offset] ??= new Label();
        }

        private void Annotations(Dictionary<string, int> attrs, System.Func<string, bool, AnnotationVisitor> visit)
        {
            foreach (bool visible in new[] { true, false })
            {
                if (!attrs.TryGetValue(visible ? "RuntimeVisibleAnnotations" : "RuntimeInvisibleAnnotations", out int o))
                    continue;
                int n = U2(o);
                o += 2;
                for (int i = 0; i < n; i++)
                    o = Pairs(o + 2, visit(Utf(o), visible));
            }
        }

        /// <summary>Reads the element-value pairs at o into av (skips them if av is null); returns the end.</summary>
        private int Pairs(int o, AnnotationVisitor av)
        {
            int n = U2(o);
            o += 2;
            for (int i = 0; i < n; i++)
                o = ElementValue(o + 2, Utf(o), av);
            av?.visitEnd();
            return o;
        }

        private int ElementValue(int o, string name, AnnotationVisitor av)
        {
            int v = o + 1;
            switch ((char)b[o])
            {
                case 'e': av?.visitEnum(name, Utf(v), Utf(v + 2)); return v + 4;
                case '@': return Pairs(v + 2, av?.visitAnnotation(name, Utf(v)));
                case '[':
                    AnnotationVisitor array = av?.visitArray(name);
                    int n = U2(v);
                    v += 2;
                    for (int i = 0; i < n; i++)
                        v = ElementValue(v, null, array);
                    array?.visitEnd();
                    return v;
                case 'c': av?.visit(name, Type.getType(Utf(v))); return v + 2;
                case 's': av?.visit(name, Utf(v)); return v + 2;
                case 'Z': av?.visit(name, new java.lang.Boolean(S4(cpOffsets[U2(v)]) != 0)); return v + 2;
                case 'B': av?.visit(name, (sbyte)S4(cpOffsets[U2(v)])); return v + 2;
                case 'C': av?.visit(name, (char)S4(cpOffsets[U2(v)])); return v + 2;
                case 'S': av?.visit(name, (short)S4(cpOffsets[U2(v)])); return v + 2;
                default: av?.visit(name, Constant(U2(v))); return v + 2; // I J F D
            }
        }

        /// <summary>A loadable constant: boxed int, float, long, double, a string, or a Type for a class.</summary>
        private object Constant(int index)
        {
            int o = cpOffsets[index];
            switch (b[o - 1])
            {
                case 3: return S4(o);
                case 4: return System.BitConverter.Int32BitsToSingle(S4(o));
                case 5: return S8(o);
                case 6: return System.BitConverter.Int64BitsToDouble(S8(o));
                case 7:
                    string name = Utf(o);
                    return Type.getType(name[0] == '[' ? name : "L" + name + ";");
                case 8: return Utf(o);
                case 16: return Type.getType(Utf(o)); // MethodType: its method descriptor
                // javac does not load these; each is passed as a Type of its descriptor.
                case 15: return Type.getType(Utf(cpOffsets[U2(cpOffsets[U2(o + 1)] + 2)] + 2)); // MethodHandle
                default: return Type.getType(Utf(cpOffsets[U2(o + 2)] + 2)); // Dynamic
            }
        }

        /// <summary>Reads an attribute table into name -> offset of its content; returns the end.</summary>
        private int ReadAttributes(int p, out Dictionary<string, int> attrs)
        {
            attrs = new Dictionary<string, int>();
            int n = U2(p);
            p += 2;
            for (int i = 0; i < n; i++)
            {
                attrs[Utf(p)] = p + 6;
                p += 6 + S4(p + 2);
            }
            return p;
        }

        private int SkipMembers(int p)
        {
            int n = U2(p);
            p += 2;
            for (int i = 0; i < n; i++)
                p = ReadAttributes(p + 6, out _);
            return p;
        }

        private string Attr(Dictionary<string, int> attrs, string name)
        {
            return attrs.TryGetValue(name, out int o) ? Utf(o) : null;
        }

        /// <summary>The name of the Class entry whose index is at o, or null for index 0.</summary>
        private string ClassName(int o)
        {
            int index = U2(o);
            return index == 0 ? null : Utf(cpOffsets[index]);
        }

        /// <summary>The Utf8 entry whose index is at o, or null for index 0.</summary>
        private string Utf(int o)
        {
            int index = U2(o);
            if (index == 0)
                return null;
            int e = cpOffsets[index];
            return strings[index] ??= Decode(e + 2, e + 2 + U2(e));
        }

        /// <summary>Decodes the class file's modified UTF-8 (1 to 3 bytes per UTF-16 unit).</summary>
        private string Decode(int start, int end)
        {
            StringBuilder text = new StringBuilder(end - start);
            for (int i = start; i < end;)
            {
                int c = b[i++];
                if (c < 0x80)
                    text.Append((char)c);
                else if (c < 0xE0)
                    text.Append((char)((c & 0x1F) << 6 | b[i++] & 0x3F));
                else
                {
                    text.Append((char)((c & 0x0F) << 12 | (b[i] & 0x3F) << 6 | b[i + 1] & 0x3F));
                    i += 2;
                }
            }
            return text.ToString();
        }

        private int U2(int o) => b[o] << 8 | b[o + 1];
        private short S2(int o) => (short)U2(o);
        private int S4(int o) => b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3];
        private long S8(int o) => (long)S4(o) << 32 | (uint)S4(o + 4);
    }
}
