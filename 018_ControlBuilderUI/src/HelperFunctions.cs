/*
 * Ends a thread that is still running and blocks until it has stopped.
 */
namespace ControlBuilder.UI {
    using System.Linq;
    using System.Windows.Forms;
    using System.Threading;

    public class HelperFunctions{

        public static void killThread(Thread _thread) {
            if (_thread != null) {
                if (_thread.IsAlive) {
                    _thread.Abort();
                    // Waits so the thread has fully finished before returning.
                    _thread.Join();
                }
            }
            _thread = null;
        }

    }
}
