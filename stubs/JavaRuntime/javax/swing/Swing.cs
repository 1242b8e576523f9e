// Stand-in for javax.swing: a headless model of the components the diagnostics use. Nothing is
// drawn; a button is pressed with doClick, and invokeLater runs tasks in order on one event thread.
using System.Collections.Concurrent;
using System.Collections.Generic;
using java.awt;
using java.awt.@event;

namespace javax.swing
{
    public class JComponent : Container
    {
    }

    public class JFrame : Frame
    {
        public JFrame(string title) : base(title)
        {
        }
    }

    public class JDialog : Dialog
    {
        public JDialog(Frame owner, string title) : base(owner, title)
        {
        }
    }

    public class JButton : JComponent
    {
        private readonly string text;
        private readonly List<ActionListener> listeners = new List<ActionListener>();

        public JButton(string text)
        {
            this.text = text;
        }

        public virtual void addActionListener(ActionListener l) => listeners.Add(l);

        public virtual void doClick()
        {
            foreach (ActionListener l in listeners.ToArray())
                l.actionPerformed(new ActionEvent(this, ActionEvent.ACTION_PERFORMED, text));
        }
    }

    public class JTree : JComponent
    {
        // Starts without a model; the caller sets one.
        private tree.TreeModel model;

        public virtual void setModel(tree.TreeModel newModel) => model = newModel;

        public virtual tree.TreeModel getModel() => model;
    }

    public class JTextArea : JComponent
    {
        private readonly string text;

        public JTextArea(string text)
        {
            this.text = text;
        }

        public virtual string getText() => text;

        // Nothing is typed in a headless model, so there is nothing to allow or refuse.
        public virtual void setEditable(bool b)
        {
        }
    }

    public class JScrollPane : JComponent
    {
        public JScrollPane(Component view) => add(view, null);
    }

    public class JScrollBar : JComponent
    {
    }

    public class SwingUtilities : java.lang.Object
    {
        private static readonly BlockingCollection<java.lang.Runnable> s_queue = CreateEventThread();

        public static void invokeLater(java.lang.Runnable doRun) => s_queue.Add(doRun);

        private static BlockingCollection<java.lang.Runnable> CreateEventThread()
        {
            BlockingCollection<java.lang.Runnable> queue = new BlockingCollection<java.lang.Runnable>();
            new System.Threading.Thread(() =>
            {
                foreach (java.lang.Runnable task in queue.GetConsumingEnumerable())
                    task.run();
            }) { IsBackground = true }.Start();
            return queue;
        }
    }
}
