/*
 * Closes the hierarchy frame on any action: actionPerformed disposes the frame given to the
 * constructor, ignoring the event's contents.
 */
using java.awt.@event;

namespace Diagnostics.swing
{
    internal class CloseWindowListener : java.lang.Object, ActionListener
    {
        private readonly ComponentHierachyFrame hierarchyFrame;

        internal CloseWindowListener(ComponentHierachyFrame outer)
        {
            this.hierarchyFrame = outer;
        }

        public virtual void actionPerformed(ActionEvent event_) => this.hierarchyFrame.dispose();
    }
}
