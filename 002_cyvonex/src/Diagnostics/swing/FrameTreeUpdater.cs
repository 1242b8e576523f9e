using java.awt;
using java.lang;
using javax.swing.tree;

namespace Diagnostics.swing
{
    internal class FrameTreeUpdater : java.lang.Object, Runnable
    {
        private readonly ComponentHierachyFrame outerCompHierachyFrame_this;

        internal FrameTreeUpdater(ComponentHierachyFrame outer)
        {
            this.outerCompHierachyFrame_this = outer;
        }

        public virtual void run()
        {
            // Each run starts from a new root and model, so earlier tree contents are replaced
            // instead of merged.
            DefaultMutableTreeNode defaultMutableTreeNode = new DefaultMutableTreeNode((object)"All frames and their owned windows");
            DefaultTreeModel model = new DefaultTreeModel((TreeNode)defaultMutableTreeNode);
            outerCompHierachyFrame_this.treeHierachy.setModel((TreeModel)model);
            global::java.awt.Frame[] frames = Frame.getFrames();
            int num = 0;
            for (int index1 = 0; index1 < frames.Length; ++index1)
            {
                global::java.awt.Frame frame = frames[index1];
                // The diagnostic frame itself is skipped, so it never appears in its own tree.
                if (frame != (object)outerCompHierachyFrame_this)
                {
                    // num counts every node added so far, frames and owned windows alike, and is
                    // passed as the running position under the root.
                    outerCompHierachyFrame_this.addNode(model, defaultMutableTreeNode, frame, num);
                    ++num;
                    // Only directly owned windows are listed, and they are added under the root
                    // right after their frame, not nested below it.
                    Window[] ownedWindows = ((Window)frame).getOwnedWindows();
                    for (int index2 = 0; index2 < ownedWindows.Length; ++index2)
                    {
                        outerCompHierachyFrame_this.addNode(model, defaultMutableTreeNode, ownedWindows[index2], num);
                        ++num;
                    }
                }
            }
        }
    }
}
