/*
 * Rebuilds the hierarchy frame's window tree from scratch each time it runs. A fresh root and
 * model are built, then every frame other than the hierarchy frame, and each window that frame
 * owns, is added under the root through addNode.
 */
using java.awt;
using java.lang;
using javax.swing.tree;

namespace Diagnostics.swing
{
    internal class FrameTreeUpdater : java.lang.Object, Runnable
    {
        private readonly ComponentHierachyFrame hierarchyFrame;

        internal FrameTreeUpdater(ComponentHierachyFrame outer)
        {
            this.hierarchyFrame = outer;
        }

        public virtual void run()
        {
            DefaultMutableTreeNode root = new DefaultMutableTreeNode("All frames and their owned windows");
            DefaultTreeModel model = new DefaultTreeModel(root);
            // The new model is set before it is filled, so the earlier tree is replaced rather
            // than added to.
            hierarchyFrame.treeHierachy.setModel(model);
            Frame[] frames = Frame.getFrames();
            int position = 0;
            for (int index1 = 0; index1 < frames.Length; ++index1)
            {
                Frame frame = frames[index1];
                // The hierarchy frame is skipped along with its owned windows, so it does not list
                // itself.
                if (frame != hierarchyFrame)
                {
                    // position counts every node added so far, frames and owned windows alike: it is
                    // the running position under the root.
                    hierarchyFrame.addNode(model, root, frame, position);
                    ++position;
                    Window[] ownedWindows = frame.getOwnedWindows();
                    for (int index2 = 0; index2 < ownedWindows.Length; ++index2)
                    {
                        // Owned windows go under the root as well, not under their frame, so the
                        // tree is flat. For frames A (owning two windows), this frame, then B, the
                        // positions are A=0, A's windows 1 and 2, and B=3.
                        hierarchyFrame.addNode(model, root, ownedWindows[index2], position);
                        ++position;
                    }
                }
            }
        }
    }
}
