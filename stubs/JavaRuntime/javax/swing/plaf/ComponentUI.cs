// Stand-in for javax.swing.plaf.ComponentUI and the Metal scroll bar look's classes. Headless:
// nothing is installed or drawn; the scroll bar UI only builds and keeps its arrow buttons.
namespace javax.swing.plaf
{
    public class ComponentUI : java.lang.Object
    {
    }
}

namespace javax.swing.plaf.metal
{
    public class MetalScrollButton : JButton
    {
        private readonly int direction;
        private readonly int buttonWidth;
        private readonly bool freeStanding;

        public MetalScrollButton(int direction, int width, bool freeStanding) : base(null)
        {
            this.direction = direction;
            this.buttonWidth = width;
            this.freeStanding = freeStanding;
        }

        public virtual int getDirection() => direction;

        public virtual int getButtonWidth() => buttonWidth;

        // The real class keeps this flag private; it is readable here so the tests can see it.
        public virtual bool isFreeStanding() => freeStanding;
    }

    public class MetalScrollBarUI : ComponentUI
    {
        protected MetalScrollButton increaseButton;
        protected MetalScrollButton decreaseButton;
        protected int scrollBarWidth;
        protected bool isFreeStanding = true;

        protected internal virtual JButton createDecreaseButton(int orientation) =>
            decreaseButton = new MetalScrollButton(orientation, scrollBarWidth, isFreeStanding);

        protected internal virtual JButton createIncreaseButton(int orientation) =>
            increaseButton = new MetalScrollButton(orientation, scrollBarWidth, isFreeStanding);
    }
}
