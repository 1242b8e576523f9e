using java.awt;
using java.awt.@event;

namespace Diagnostics.swing
{
    internal class CloseWindowListener : java.lang.Object, ActionListener
    {
        private readonly ComponentHierachyFrame outerCompHierachyFrame_this;

        internal CloseWindowListener(ComponentHierachyFrame outer)
        {
            this.outerCompHierachyFrame_this = outer;
        }

        /// <summary>
        /// Only this frame is disposed; the refresh thread is stopped only through stopIt.
        /// </summary>
        public virtual void actionPerformed(ActionEvent pActionEvent_) => ((Window)this.outerCompHierachyFrame_this).dispose();
    }
}
