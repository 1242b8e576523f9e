/*
 * Action listener that hides the TextViewer passed to its constructor when fired. It ignores the
 * event's contents, so any action wired to it closes that viewer.
 */
using System;

namespace Diagnostics.swing
{
    [IKVM.Attributes.SourceFile("TextViewer.java")]
    [IKVM.Attributes.Implements(new string[] { "java.awt.event.ActionListener" })]
    internal class CloseDialogListener : java.lang.Object, java.util.EventListener, java.awt.@event.ActionListener
    {
        [IKVM.Attributes.ModifiersAttribute(IKVM.Attributes.Modifiers.Private | IKVM.Attributes.Modifiers.Final)]
        private TextViewer viewer;

        [IKVM.Attributes.LineNumberTable(78)]
        internal CloseDialogListener(TextViewer viewer)
        {
            this.viewer = viewer;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 122, 66, 111 })]
        public virtual void actionPerformed(java.awt.@event.ActionEvent event_)
        {
            // Hidden rather than disposed, so the same viewer can be shown again later.
            viewer.setVisible(false);
        }
    }
}
