// Stand-in for java.lang.Thread, Runnable and InterruptedException over .NET threads: interrupt
// wakes a sleep with a java.lang.InterruptedException, or makes the next sleep throw it.
namespace java.lang
{
    public interface Runnable
    {
        void run();
    }

    public class InterruptedException : Exception
    {
    }

    public class Thread : Object, Runnable
    {
        [System.ThreadStatic]
        private static Thread s_current;

        private bool interrupted;

        public virtual void run()
        {
        }

        // A new thread is not a daemon, as in Java: it keeps the process alive until run returns.
        public virtual void start()
        {
            new System.Threading.Thread(() => { s_current = this; run(); }).Start();
        }

        public static void sleep(long millis)
        {
            Thread current = s_current ??= new Thread();
            lock (current)
            {
                if (!current.interrupted)
                    System.Threading.Monitor.Wait(current, (int)millis);
                if (current.interrupted)
                {
                    current.interrupted = false;
                    throw new InterruptedException();
                }
            }
        }

        public virtual void interrupt()
        {
            lock (this)
            {
                interrupted = true;
                System.Threading.Monitor.PulseAll(this);
            }
        }
    }
}
