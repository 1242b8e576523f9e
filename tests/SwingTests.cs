using System.Linq;
using System.Reflection;
using System.Threading;
using Diagnostics.swing;
using java.awt;
using javax.swing;
using javax.swing.plaf.metal;
using javax.swing.tree;
using Xunit;

namespace Tests
{
    // Frame.getFrames is static: every test that makes frames is in this class (run one at a
    // time), and each frame left open is disposed after each test.
    public class SwingTests : System.IDisposable
    {
        public void Dispose()
        {
            foreach (Frame frame in Frame.getFrames())
                frame.dispose();
        }

        private static object[] TreeWindows(ComponentHierachyFrame frame)
        {
            TreeNode root = (TreeNode)frame.treeHierachy.getModel().getRoot();
            return Enumerable.Range(0, root.getChildCount())
                .Select(i => ((DefaultMutableTreeNode)root.getChildAt(i)).getUserObject()).ToArray();
        }

        [Fact]
        public void HierarchyTreeListsFramesAndOwnedWindowsAndRefreshes()
        {
            JFrame editor = new JFrame("Editor");
            JDialog find = new JDialog(editor, "Find");
            JFrame console = new JFrame("Console");
            ComponentHierachyFrame frame = new ComponentHierachyFrame();

            Assert.Equal("All frames and their owned windows", frame.treeHierachy.getModel().getRoot().ToString());
            Assert.Equal(new object[] { editor, find, console }, TreeWindows(frame));

            // The refresh posted to the event thread reads the frames again.
            console.dispose();
            frame.refreshComponentsTree();
            Assert.True(SpinWait.SpinUntil(() => TreeWindows(frame).Length == 2, 2000));
            Assert.Equal(new object[] { editor, find }, TreeWindows(frame));
        }

        [Fact]
        public void CloseDisposesTheFrameAndEndsItsRefreshThread()
        {
            ComponentHierachyFrame frame = new ComponentHierachyFrame();
            java.lang.Thread timer = (java.lang.Thread)typeof(ComponentHierachyFrame)
                .GetField("_refreshTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frame);
            Assert.True(frame.isVisible() && timer.isAlive());

            frame.btnClose.doClick();

            Assert.DoesNotContain(frame, Frame.getFrames());
            Assert.False(frame.isVisible());
            timer.join(1000);
            Assert.False(timer.isAlive());
        }

        [Fact]
        public void TextViewerHidesOnCloseAndShowsAgain()
        {
            TextViewer viewer = new TextViewer(new JFrame("Owner"), "Log", "line 1\nline 2");
            viewer.setVisible(true);
            viewer.btnClose.doClick();
            Assert.False(viewer.isVisible());
            viewer.setVisible(true);
            Assert.True(viewer.isVisible());
        }

        // Reaches the protected factory methods and fields as the Swing base class does.
        private class ScrollBarUI : BRIVIVIAScrollBarUI
        {
            internal ScrollBarUI(int width, bool freeStanding)
            {
                scrollBarWidth = width;
                isFreeStanding = freeStanding;
            }

            internal MetalScrollButton[] Buttons()
            {
                Assert.Same(createDecreaseButton(1), decreaseButton);
                Assert.Same(createIncreaseButton(5), increaseButton);
                return new[] { decreaseButton, increaseButton };
            }
        }

        [Fact]
        public void ScrollBarUIBuildsOwnArrowButtons()
        {
            Assert.IsType<BRIVIVIAScrollBarUI>(BRIVIVIAScrollBarUI.createUI(null));

            MetalScrollButton[] buttons = new ScrollBarUI(13, false).Buttons();

            Assert.All(buttons, b => Assert.IsType<BRIVIVIAScrollButton>(b));
            Assert.Equal(new[] { 1, 5 }, buttons.Select(b => b.getDirection()));
            Assert.All(buttons, b => Assert.True(b.getButtonWidth() == 13 && !b.isFreeStanding()));
        }
    }
}
