/*
 * Customizes the Metal scroll bar so both arrow buttons are BRIVIVIAScrollButton instances sized
 * from the scroll bar's current width and free-standing flag. createUI is the static factory Swing
 * calls to get the delegate.
 */
namespace Diagnostics.swing
{
    public class BRIVIVIAScrollBarUI : javax.swing.plaf.metal.MetalScrollBarUI
    {
        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 125, 98, 105 })]
        public BRIVIVIAScrollBarUI()
        {
            
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 128, 66, 126 })]
        protected internal override javax.swing.JButton createDecreaseButton(int orientation)
        {
            BRIVIVIAScrollButton.initializeClass();
            // Kept in the inherited field as well as returned, so Metal code that reads
            // decreaseButton sees this button.
            decreaseButton = new BRIVIVIAScrollButton(orientation, scrollBarWidth, isFreeStanding);
            return decreaseButton;
        }

        [IKVM.Attributes.LineNumberTable(new byte[] { 159, 127, 162, 126 })]
        protected internal override javax.swing.JButton createIncreaseButton(int orientation)
        {
            BRIVIVIAScrollButton.initializeClass();
            increaseButton = new BRIVIVIAScrollButton(orientation, scrollBarWidth, isFreeStanding);
            return increaseButton;
        }

        /// <summary>
        /// The component argument is ignored, and each call builds a new delegate, so no delegate
        /// is shared between scroll bars.
        /// </summary>
        [IKVM.Attributes.LineNumberTable(74)]
        public static javax.swing.plaf.ComponentUI createUI(javax.swing.JComponent c)
        {
            return new BRIVIVIAScrollBarUI();
        }
    }
}
