using java.awt;
using javax.swing;
using javax.swing.tree;

namespace Diagnostics.swing
{
    /// <summary>
    /// Diagnostic frame showing every frame and the windows it directly owns in a tree, refreshed
    /// every ten seconds while the frame is open.
    /// </summary>
    public class ComponentHierachyFrame : JFrame
    {
        public JTree treeHierachy = new JTree();

        public JButton btnClose = new JButton("Close");

        private readonly RefreshTimer _refreshTimer;

        public ComponentHierachyFrame() : base("Frames and their owned windows")
        {
            this.add(new JScrollPane(this.treeHierachy), BorderLayout.CENTER);
            this.add(this.btnClose, BorderLayout.SOUTH);
            this.btnClose.addActionListener(new CloseWindowListener(this));
            // The timer waits ten seconds before its first refresh, so the tree is filled here.
            new FrameTreeUpdater(this).run();
            this._refreshTimer = new RefreshTimer(this);
            this._refreshTimer.start();
            this.setVisible(true);
        }

        public virtual void addNode(DefaultTreeModel model, DefaultMutableTreeNode parent, Window window, int index)
        {
            model.insertNodeInto(new DefaultMutableTreeNode(window), parent, index);
        }

        /// <summary>
        /// Called from the timer thread: the tree is rebuilt on the event thread.
        /// </summary>
        public virtual void refreshComponentsTree()
        {
            SwingUtilities.invokeLater(new FrameTreeUpdater(this));
        }

        public override void dispose()
        {
            this._refreshTimer.stopIt();
            base.dispose();
        }
    }
}
