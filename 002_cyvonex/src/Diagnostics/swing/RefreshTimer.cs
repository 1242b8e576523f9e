/*
 * Background thread that calls refreshComponentsTree on the hierarchy frame about every ten
 * seconds until stopIt sets the stop flag and interrupts the sleep.
 */
using java.lang;

namespace Diagnostics.swing
{
    internal class RefreshTimer : Thread
    {
        private bool _bStop;

        private readonly ComponentHierachyFrame hierarchyFrame;

        public static void InitializeStatics()
        {
        }

        public RefreshTimer(ComponentHierachyFrame frame)
        {
            this.hierarchyFrame = frame;
            this._bStop = false;
        }

        public override void run()
        {
            while (!this._bStop)
            {
                try
                {
                    // Any exception is swallowed, including the interrupt raised by stopIt. The
                    // loop then rechecks the flag and exits instead of refreshing.
                    Thread.sleep(10000L);
                    this.hierarchyFrame.refreshComponentsTree();
                }
                catch (java.lang.Exception)
                {
                }
            }
        }

        public virtual void stopIt()
        {
            this._bStop = true;
            this.interrupt();
        }
    }
}
