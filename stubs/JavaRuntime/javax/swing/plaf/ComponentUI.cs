// Stand-in for javax.swing.plaf.ComponentUI and the Metal scroll bar look's classes. Headless:
// nothing is drawn; installing the scroll bar UI builds its two arrow buttons and adds them to
// the scroll bar, as Swing's does for a vertical one. An arrow button prints as its class and
// direction.
namespace javax.swing.plaf
{
    public class ComponentUI : java.lang.Object
    {
        public virtual void installUI(JComponent c)
        {
        }
    }
}

namespace javax.swing.plaf.metal
{
    public class MetalScrollButton : JButton
    {
        private readonly int direction;

        public MetalScrollButton(int direction, int width, bool freeStanding) : base(null)
        {
            this.direction = direction;
        }

        protected override string paramString() => "direction=" + direction;
    }

    public class MetalScrollBarUI : ComponentUI
    {
        protected MetalScrollButton increaseButton;
        protected MetalScrollButton decreaseButton;
        protected int scrollBarWidth;
        protected bool isFreeStanding = true;

        // SwingConstants.SOUTH and NORTH.
        public override void installUI(JComponent c)
        {
            c.add(createIncreaseButton(5), null);
            c.add(createDecreaseButton(1), null);
        }

        protected internal virtual JButton createDecreaseButton(int orientation) =>
            decreaseButton = new MetalScrollButton(orientation, scrollBarWidth, isFreeStanding);

        protected internal virtual JButton createIncreaseButton(int orientation) =>
            increaseButton = new MetalScrollButton(orientation, scrollBarWidth, isFreeStanding);
    }
}
