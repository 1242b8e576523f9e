namespace Diagnostics.swing
{
    /// <summary>
    /// The tool's own arrow button for BRIVIVIAScrollBarUI: a Metal scroll button built with the
    /// scroll bar's orientation, width and free-standing flag.
    /// </summary>
    public class BRIVIVIAScrollButton : javax.swing.plaf.metal.MetalScrollButton
    {
        public BRIVIVIAScrollButton(int orientation, int width, bool freeStanding) : base(orientation, width, freeStanding)
        {
        }

        // Called before each button is built so that the class is ready; nothing to prepare.
        public static void initializeClass()
        {
        }
    }
}
