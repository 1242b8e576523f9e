using java.awt;
using javax.swing;

namespace Diagnostics.swing
{
    /// <summary>
    /// Dialog showing a read-only text. Close only hides it, so the same viewer can be shown again.
    /// </summary>
    public class TextViewer : JDialog
    {
        public JButton btnClose = new JButton("Close");

        public TextViewer(Frame owner, string title, string text) : base(owner, title)
        {
            JTextArea textArea = new JTextArea(text);
            textArea.setEditable(false);
            this.add(new JScrollPane(textArea), BorderLayout.CENTER);
            this.add(this.btnClose, BorderLayout.SOUTH);
            this.btnClose.addActionListener(new CloseDialogListener(this));
        }
    }
}
