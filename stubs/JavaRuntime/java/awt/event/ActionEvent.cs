// Stand-in for java.awt.event's action listener and event. Headless, nothing is drawn: events
// come from JButton.doClick only.
namespace java.awt.@event
{
    public interface ActionListener : java.util.EventListener
    {
        void actionPerformed(ActionEvent e);
    }

    public class ActionEvent : java.lang.Object
    {
        public const int ACTION_PERFORMED = 1001;

        // No listener here reads the event, so it keeps nothing.
        public ActionEvent(object source, int id, string command)
        {
        }
    }
}
