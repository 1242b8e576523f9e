// Stand-in for java.awt: a headless model of components and windows (visibility, owners, the
// frames not yet disposed). Nothing is drawn and layouts are not computed.
using System.Collections.Generic;

namespace java.awt
{
    public class Component : java.lang.Object
    {
        /// <summary>
        /// Starts false for every component, unlike Java, where only windows start hidden.
        /// </summary>
        private bool visible;

        public virtual void setVisible(bool b) => visible = b;

        public virtual bool isVisible() => visible;

        protected virtual string paramString() => "";

        public override string ToString() => GetType().FullName + "[" + paramString() + "]";
    }

    public class Container : Component
    {
        private readonly List<Component> components = new List<Component>();

        public virtual void add(Component comp, object constraints) => components.Add(comp);

        public virtual Component[] getComponents() => components.ToArray();
    }

    public class Window : Container
    {
        private readonly List<Window> ownedWindows = new List<Window>();

        public Window(Window owner)
        {
            owner?.ownedWindows.Add(this);
        }

        public virtual Window[] getOwnedWindows() => ownedWindows.ToArray();

        public virtual void dispose() => setVisible(false);
    }

    public class Frame : Window
    {
        private static readonly List<Frame> s_frames = new List<Frame>();
        private readonly string title;

        public Frame(string title) : base(null)
        {
            this.title = title;
            s_frames.Add(this);
        }

        public static Frame[] getFrames() => s_frames.ToArray();

        /// <summary>
        /// Drops the frame from getFrames, unlike Java, whose getFrames still lists disposed
        /// frames.
        /// </summary>
        public override void dispose()
        {
            s_frames.Remove(this);
            base.dispose();
        }

        protected override string paramString() => "title=" + title;
    }

    public class Dialog : Window
    {
        private readonly string title;

        public Dialog(Frame owner, string title) : base(owner)
        {
            this.title = title;
        }

        protected override string paramString() => "title=" + title;
    }

    public class BorderLayout : java.lang.Object
    {
        public const string CENTER = "Center";
        public const string SOUTH = "South";
    }
}
