using System;
using Diagnostics.swing;
using javax.swing;
using javax.swing.tree;

namespace Example
{
    /// <summary>
    /// Opens the window-hierarchy frame over two frames and a dialog owned by one of them, prints
    /// its tree and presses its Close button.
    /// </summary>
    internal static class Frames
    {
        internal static void Show()
        {
            JFrame editor = new JFrame("Editor");
            JFrame console = new JFrame("Console");
            new JDialog(editor, "Find");
            ComponentHierachyFrame hierarchy = new ComponentHierachyFrame();
            Print((TreeNode)hierarchy.treeHierachy.getModel().getRoot(), "");
            hierarchy.btnClose.doClick();
            Console.WriteLine("Closed; frames still open: " + string.Join<object>(", ", java.awt.Frame.getFrames()));
            editor.dispose();
            console.dispose();
        }

        private static void Print(TreeNode node, string indent)
        {
            Console.WriteLine(indent + node);
            for (int i = 0; i < node.getChildCount(); i++)
                Print(node.getChildAt(i), indent + "  ");
        }
    }
}
