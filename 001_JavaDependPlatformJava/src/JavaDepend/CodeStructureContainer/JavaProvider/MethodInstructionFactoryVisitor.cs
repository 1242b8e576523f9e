/*
 * Walks one method's bytecode through ASM's MethodVisitor callbacks and stores measurements on the
 * NodeMethodAnalyzed passed in: plain and control instruction counts, maximum branch nesting
 * depth, local variable count, a position-weighted hash of the instructions, and the field,
 * method, array and annotation types it refers to, left unresolved for later. The constructor
 * marks the method as visited; ASM then calls the visit methods in instruction order, with
 * visitLabel and visitJumpInsn sharing the label state used for nesting. visitEnd must come last:
 * it folds the running hash into ILHash, subtracts parameters from the variable count and calls
 * endOfVisit.
 */
using NDepend.Core.CodeModelImpl;

using org.objectweb.asm;

using System;
using System.Collections.Generic;
using System.Text;

namespace JavaDepend.Platform.Java.JavaDepend.CodeStructureContainer.JavaProvider
{
    public class MethodInstructionFactoryVisitor
            : MethodVisitor
    {
        /// <summary>
        /// Running hash, started at 1; each hashed instruction adds its position times its opcode
        /// times a hash of its operand, so the same instructions in another order give a different
        /// value.
        /// </summary>
        private long bcHash;
        private int instructionOffsetForHash;
        private int currentNestingDepth;
        private NodeMethodAnalyzed memberVisited;
        /// <summary>
        /// Try-catch blocks seen whose GOTO has not yet been met; visitJumpInsn uses up one per
        /// GOTO.
        /// </summary>
        private int currentTryCatchCount;
        /// <summary>
        /// Stack of forward-jump targets still open; its size always equals currentNestingDepth.
        /// </summary>
        private List<Label> nestingLabels;
        /// <summary>
        /// Labels already passed, used to tell backward jumps from forward ones.
        /// </summary>
        private HashSet<Label> visitedLabels;
        private int currentLine;

        public MethodInstructionFactoryVisitor(NodeMethodAnalyzed visitedMethod)
                : base(Opcodes.ASM5)
        {
            bcHash = 1;
            instructionOffsetForHash = 0;
            currentNestingDepth = 0;
            memberVisited = visitedMethod;
            memberVisited.visited = true;
            currentTryCatchCount = 0;
            nestingLabels = new List<Label>();
            visitedLabels = new HashSet<Label>();
        }
        private void updateBcHash(int opcode, String param)
        {
            // Opcode 0 (used by visitLdcInsn) neither advances the offset nor updates the hash.
            if (opcode != 0)
            {
                instructionOffsetForHash++;

                bcHash += instructionOffsetForHash * opcode * NDepend.Core.CodeModelComparison.StringHashing.Get4BytesHashCodeFast(param);

            }
        }

        /// <summary>
        /// Records the type named by an internal name or array descriptor as an unresolved class.
        /// java/util/List becomes java.util.List; a descriptor starting with '[' is first turned
        /// into a class name by ASM's Type and then passed through
        /// SignatureBuilder.typeWithoutDimension. An exception while parsing leaves nothing
        /// recorded.
        /// </summary>
        private void arrayDependency(String className)
        {
            try
            {
                if (className.StartsWith("["))
                {
                    org.objectweb.asm.Type tt = org.objectweb.asm.Type.getType(className);
                    className = SignatureBuilder.typeWithoutDimension(org.objectweb.asm.Type.getType(className).getClassName()).Replace("/", ".");
                }
                else
                    className = className.Replace("/", ".");

                memberVisited.unresolvedclasses.Add(className);
            }
            catch (System.Exception e)
            {

            }
        }

        /// <summary>
        /// Counts one instruction with no further classification.
        /// </summary>
        private void notClassifiedInsn()
        {
            memberVisited.AddInstruction();
        }

        private void isGetter(String fieldName)
        {
            // "Active" gives "isActive" and "getActive"; an "is" prefix is kept. Both forms and the
            // method name are compared in lower case, without the parameter list.
            String isName = !fieldName.StartsWith("is") ? new StringBuilder().Append("is").Append(fieldName).ToString() : fieldName;
            String getName = new StringBuilder().Append("get").Append(fieldName).ToString();

            String methodName = memberVisited.SimpleName.ToLower();
            // Example: field Active in method isActive() with no parameters sets IsPropertyGetter;
            // getActive(int) does not.
            if ((getName.ToLower() == methodName || isName.ToLower() == methodName) && memberVisited.NbParameters == 0)
            {
                memberVisited.SetBooleanAttribute(BooleanAttributes1.IsPropertyGetter);
            }
        }

        /// <summary>
        /// A method named setActive with exactly one parameter is flagged as a property setter for
        /// field Active; the comparison ignores case.
        /// </summary>
        private void isSetter(String fieldName)
        {
            String setName = new StringBuilder().Append("set").Append(fieldName).ToString();
            String methodName = memberVisited.SimpleName.ToLower();

            if ((setName.ToLower() == methodName) && memberVisited.NbParameters == 1)
            {
                memberVisited.SetBooleanAttribute(BooleanAttributes1.IsPropertySetter);
            }
        }

        public override void visitIntInsn(int opcode, int operand)
        {
            // The operand value is part of the hash, so BIPUSH 5 and BIPUSH 6 hash differently.
            updateBcHash(opcode, operand.ToString());
            notClassifiedInsn();
        }
        public override void visitFieldInsn(int opcode, String owner, String name, String desc)
        {
            // Field reads and writes hash name with owner, are counted, and queue a DependencyInfo
            // flagged true in unresolvedtypes.
            updateBcHash(opcode, name + owner);

            memberVisited.unresolvedtypes.Add(new DependencyInfo(opcode, owner, name, name, desc, true));


            memberVisited.AddInstruction();
        }
        public override void visitMethodInsn(int opcode, String owner, String name, String desc, bool itf)
        {
            updateBcHash(opcode, name + owner);

            // Calls on an array owner, such as clone() on an int[], count as plain instructions
            // and record no dependency.
            if (owner.StartsWith("["))
            {
                notClassifiedInsn();
                return;
            }

            // Other calls count once and queue a DependencyInfo flagged false; a failure building
            // it is ignored and the count stays.
            memberVisited.AddInstruction();

            try
            {
                memberVisited.unresolvedtypes.Add(new DependencyInfo(opcode, owner, name, name, desc, false));

            }
            catch (System.Exception e)
            { }
        }
        public override void visitTypeInsn(int opcode, String type)
        {
            updateBcHash(opcode, type);
            // ANEWARRAY records its element type through arrayDependency; NEW, CHECKCAST and the
            // other type instructions count as plain instructions.
            if (opcode == Opcodes.ANEWARRAY) arrayDependency(type);
            else notClassifiedInsn();
        }
        public override void visitJumpInsn(int opcode, Label label)
        {
            // Each conditional jump opens a nesting level, and the deepest level reached is
            // recorded. A jump forward keeps its level open until its target label is visited; a
            // jump back to a label already visited, as at the end of a do-while loop, closes it at
            // once.
            if (!(opcode == Opcodes.GOTO))
            {
                memberVisited.SetBCNestingDepth((ushort)System.Math.Max(currentNestingDepth + 1, memberVisited.BCNestingDepth));
                if (!visitedLabels.Contains(label))
                {
                    nestingLabels.Add(label);
                    currentNestingDepth++;
                }
            }
            updateBcHash(opcode, "");
            // A GOTO met while try-catch blocks are pending uses one up instead of being counted;
            // otherwise it is a plain instruction. GOTO never changes nesting.
            if (Opcodes.GOTO == opcode)
            {
                if (currentTryCatchCount > 0)
                    currentTryCatchCount--;
                else
                    notClassifiedInsn();
            }
            else
            {
                // The one-element array has length 1, so each conditional jump adds one control
                // instruction.
                memberVisited.AddControlInstruction(new String[] { label.ToString() }.GetLength(0));
            }
        }
        public override void visitLookupSwitchInsn(Label arg0, int[] arg1, Label[] labels)
        {
            // Adds one control instruction per case label, the default label not included: three
            // cases and a default add 3.
            memberVisited.AddControlInstruction(labels.GetLength(0));
        }
        public override void visitTableSwitchInsn(int min, int max, Label dflt, params Label[] labels)
        {
            memberVisited.AddControlInstruction(labels.GetLength(0));
        }
        public override void visitLineNumber(int line, Label start)
        {
            currentLine = line;
        }
        public override void visitLabel(Label label)
        {
            visitedLabels.Add(label);
            // Only the innermost open level can close, when its label is the last one pushed;
            // every label is remembered so later jumps to it count as backward.
            if ((nestingLabels.Count > 0))
            {
                if (label == nestingLabels[nestingLabels.Count - 1])
                {
                    nestingLabels.RemoveAt(nestingLabels.Count - 1);
                    currentNestingDepth--;
                }
            }
        }
        public override void visitInsn(int opcode)
        {
            updateBcHash(opcode, "");
            notClassifiedInsn();
        }
        public override void visitTryCatchBlock(Label start, Label end, Label handler, String type)
        {
            // Each try-catch block adds one control instruction and one pending count for the next
            // GOTO.
            currentTryCatchCount++;
            memberVisited.AddControlInstruction(new String[] { start.ToString() }.GetLength(0));
        }
        public override void visitVarInsn(int opcode, int var)
        {
            // Variable loads and stores hash only the opcode, so the slot number does not affect
            // ILHash.
            updateBcHash(opcode, "");
            notClassifiedInsn();
        }

        public override void visitLocalVariable(String name, String desc, String signature, Label start, Label end, int index)
        {
            // Every local variable table entry except this is counted, parameters included;
            // visitEnd then subtracts the parameters.
            if (name == "this")
                return;
            memberVisited.addVar();
        }
        public override void visitLdcInsn(Object cst)
        {
            // Two methods that differ only in a constant can therefore share an ILHash, although
            // the constant still counts as an instruction.
            updateBcHash(0, cst.ToString());
            notClassifiedInsn();
        }
        public override void visitIincInsn(int var, int increment)
        {
            // Increments are counted but not hashed.
            notClassifiedInsn();
        }
        public override void visitMultiANewArrayInsn(String desc, int dims)
        {
            // Multi-dimensional array creation records its element type and also counts as an
            // instruction.
            arrayDependency(desc);
            notClassifiedInsn();
        }
        public override void visitMaxs(int maxStack, int maxLocals)
        {
        }
        public override AnnotationVisitor visitAnnotation(String desc, bool visible)
        {
            // Stores the annotation's class name, such as com.x.Ann from descriptor Lcom/x/Ann;,
            // and hands the annotation's values to a CQLConstraintVisitor for this method.
            memberVisited.unresolvedannotations.Add(
                    SignatureBuilder.typeWithoutDimension(org.objectweb.asm.Type.getType(desc).getClassName())
            );

            return new CQLConstraintVisitor(org.objectweb.asm.Type.getType(desc).getClassName(), memberVisited);
        }
        public override AnnotationVisitor visitAnnotationDefault()
        {
            return null;
        }
        public override void visitAttribute(org.objectweb.asm.Attribute arg0)
        {

        }
        public override void visitEnd()
        {
            // The hash is folded into 0..65520 so it fits the ushort ILHash. Example: with 2
            // parameters and 5 counted variables NbVariables becomes 3; with fewer variables than
            // parameters the count is left as is.
            memberVisited.ILHash = (ushort)(java.lang.Math.abs(bcHash) % 65521);
            if (memberVisited.NbVariables > 0 &&
                    memberVisited.NbVariables >= memberVisited.NbParameters)
                memberVisited.SetNbVariables((ushort)(memberVisited.NbVariables - memberVisited.NbParameters));

            memberVisited.endOfVisit();
        }
        public override void visitFrame(int arg0, int arg1, Object[] arg2, int arg3, Object[] arg4)
        {

        }

        public override AnnotationVisitor visitParameterAnnotation(int arg0, String arg1, bool arg2)
        {
            return null;
        }
    }
}
