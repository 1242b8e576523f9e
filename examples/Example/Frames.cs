using System;
using Diagnostics.swing;
using javax.swing;
using javax.swing.tree;

namespace Example
{
    /// <summary>
    /// Opens the window-hierarchy frame over two frames and a dialog owned by one of them, prints
    /// its tree and presses its Close button; then opens a text viewer, prints its text and presses
    /// its Close button; then gives a scroll bar the tool's look and prints its arrows.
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

            TextViewer viewer = new TextViewer(editor, "Log", "line 1\nline 2");
            viewer.setVisible(true);
            JScrollPane pane = (JScrollPane)viewer.getComponents()[0];
            Console.WriteLine(viewer + " shows:\n" + ((JTextArea)pane.getComponents()[0]).getText());
            viewer.btnClose.doClick();
            Console.WriteLine("Closed; viewer still visible: " + viewer.isVisible());
            editor.dispose();
            console.dispose();

            // As Swing installs a look: the class's createUI makes it, installing it makes the arrows.
            JScrollBar bar = new JScrollBar();
            BRIVIVIAScrollBarUI.createUI(bar).installUI(bar);
            Console.WriteLine("Scroll bar arrows: " + string.Join<object>(", ", bar.getComponents()));
        }

        private static void Print(TreeNode node, string indent)
        {
            Console.WriteLine(indent + node);
            for (int i = 0; i < node.getChildCount(); i++)
                Print(node.getChildAt(i), indent + "  ");
        }
    }
}
