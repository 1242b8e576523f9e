/*
 * Tests Swing windows from Diagnostics.swing through the Java library bindings. The hierarchy
 * frame's tree lists open frames and their owned windows and re-reads them on refresh. Its close
 * button disposes it and sets a private stop flag that is read by reflection. Also covered: the
 * text viewer's text and close button, and the scroll bar look's arrow buttons. Dispose cleans up
 * every frame still open after each test.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using Diagnostics.swing;
using java.awt;
using javax.swing;
using javax.swing.tree;
using Xunit;

namespace Tests
{
    // Frame.getFrames is static: every test that makes frames is in this class (run one at a
    // time), and each frame left open is disposed after each test.
    public class SwingTests : System.IDisposable
    {
        /// <summary>
        /// xUnit calls Dispose after each test, so frames made by one test do not appear in the
        /// next test's frame list.
        /// </summary>
        public void Dispose()
        {
            foreach (Frame frame in Frame.getFrames())
                frame.dispose();
        }

        private static string[] TreeWindows(ComponentHierachyFrame frame)
        {
            TreeNode root = (TreeNode)frame.treeHierachy.getModel().getRoot();
            // Only the root's direct children are read; the first test shows that an owned dialog
            // sits among them, right after its owner.
            return Enumerable.Range(0, root.getChildCount()).Select(i => root.getChildAt(i).ToString()).ToArray();
        }

        [Fact]
        public void HierarchyTreeListsFramesAndOwnedWindowsAndRefreshes()
        {
            JFrame editor = new JFrame("Editor");
            JDialog find = new JDialog(editor, "Find");
            JFrame console = new JFrame("Console");
            ComponentHierachyFrame frame = new ComponentHierachyFrame();

            Assert.Equal("All frames and their owned windows", frame.treeHierachy.getModel().getRoot().ToString());
            Assert.Equal(new[] { editor.ToString(), find.ToString(), console.ToString() }, TreeWindows(frame));

            // The refresh posted to the event thread reads the frames again.
            console.dispose();
            frame.refreshComponentsTree();
            // Polls for up to 2000 ms, because the refresh runs later on the event thread and
            // reading the tree at once could still show three windows.
            Assert.True(SpinWait.SpinUntil(() => TreeWindows(frame).Length == 2, 2000));
            Assert.Equal(new[] { editor.ToString(), find.ToString() }, TreeWindows(frame));
        }

        [Fact]
        public void CloseDisposesTheFrameAndStopsItsRefreshThread()
        {
            ComponentHierachyFrame frame = new ComponentHierachyFrame();
            // The timer is reached through its private field name, so renaming that field breaks
            // this test.
            object timer = typeof(ComponentHierachyFrame).GetField("_refreshTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frame);

            frame.btnClose.doClick();

            Assert.DoesNotContain(frame, Frame.getFrames());
            // The stop flag is looked up on the timer's runtime type, again by its private name.
            Assert.True((bool)timer.GetType().GetField("_bStop", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(timer));
        }

        [Fact]
        public void TextViewerShowsItsTextAndHidesOnClose()
        {
            // The owner frame is left open here and is disposed by Dispose.
            TextViewer viewer = new TextViewer(new JFrame("Owner"), "Log", "line 1\nline 2");
            viewer.setVisible(true);
            // The text area is found as the first component of the viewer's first component, so
            // this depends on how the viewer nests them.
            Assert.Equal("line 1\nline 2", ((JTextArea)((Container)viewer.getComponents()[0]).getComponents()[0]).getText());
            viewer.btnClose.doClick();
            Assert.False(viewer.isVisible());
        }

        // Installed as Swing installs a look: createUI makes it, installUI makes the arrows.
        [Fact]
        public void ScrollBarLookMakesItsOwnArrowButtons()
        {
            JScrollBar bar = new JScrollBar();
            BRIVIVIAScrollBarUI.createUI(bar).installUI(bar);
            // Each arrow button's ToString carries its direction; the expected order is the order
            // that getComponents returns after installUI.
            Assert.Equal(new[] { "Diagnostics.swing.BRIVIVIAScrollButton[direction=5]", "Diagnostics.swing.BRIVIVIAScrollButton[direction=1]" },
                bar.getComponents().Select(arrow => arrow.ToString()));
        }
    }
}
