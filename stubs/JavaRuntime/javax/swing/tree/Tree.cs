// Stand-in for javax.swing.tree: nodes holding a user object and ordered children, and a model
// over a root. Nothing is drawn, so the model has no listeners.
using System.Collections.Generic;

namespace javax.swing.tree
{
    public interface TreeNode
    {
        int getChildCount();
        TreeNode getChildAt(int childIndex);
    }

    public interface MutableTreeNode : TreeNode
    {
        void insert(MutableTreeNode child, int index);
    }

    public interface TreeModel
    {
        object getRoot();
    }

    public class DefaultMutableTreeNode : java.lang.Object, MutableTreeNode
    {
        private readonly object userObject;
        private readonly List<MutableTreeNode> children = new List<MutableTreeNode>();

        public DefaultMutableTreeNode(object userObject)
        {
            this.userObject = userObject;
        }

        public virtual int getChildCount() => children.Count;

        public virtual TreeNode getChildAt(int childIndex) => children[childIndex];

        /// <summary>
        /// Unlike Swing, which first removes the child from any old parent and sets itself as the
        /// child's parent, this stub only inserts it and keeps no parent link.
        /// </summary>
        public virtual void insert(MutableTreeNode child, int index) => children.Insert(index, child);

        public override string ToString() => userObject?.ToString();
    }

    public class DefaultTreeModel : java.lang.Object, TreeModel
    {
        private readonly TreeNode root;

        public DefaultTreeModel(TreeNode root)
        {
            this.root = root;
        }

        public virtual object getRoot() => root;

        public virtual void insertNodeInto(MutableTreeNode newChild, MutableTreeNode parent, int index) => parent.insert(newChild, index);
    }
}
