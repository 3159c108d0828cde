/*
 * Shows a ProgressWindow as a list of labelled rows, each addressed by its zero-based index in the
 * order added. Either constructor fills the rows from a list or dictionary and shows the window at
 * once. Callers then update rows with SetStatus or ChangeToProgressBar, add rows with AddItem, and
 * end with Close.
 */
using System.Collections.Generic;
using System.Threading;

namespace frmsExtensions.ProgressViewer
{
    public class ProgressViewer
    {
        private ProgressWindow pw;
        private Thread progressThread;
        /// <summary>
        /// Number of rows added so far; AddItem uses it to find the new row's index.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Negative codes that SetStatus accepts in place of a progress value.
        /// </summary>
        public enum state { error = -2, done = -1 };         


        public ProgressViewer(List<string> items)
        {
            pw = new ProgressWindow();

            foreach (string item in items) pw.AddItem(null, item);
            itemCount = items.Count;

            Launch();

        }

        public ProgressViewer(Dictionary<string, int> items)
        {
            pw = new ProgressWindow();
            int i = 0;
            foreach (System.Collections.Generic.KeyValuePair<string, int> item in items)
            {
                pw.AddItem(null, item.Key);
                pw.ShowProgress(i, item.Value, 0);
                i++;
            }
            itemCount = i;
            Launch();
        }



        public void AddItem(string item, int max)
        {
            pw.AddItem(null, item);
            itemCount++;
            pw.ShowProgress(itemCount - 1, max, 0);
        }

        /// <summary>
        /// Non-negative progress marks the row busy; -2 marks it error and passes 0, 0; -1 marks it
        /// done. Other negative values change nothing.
        /// </summary>
        public void SetStatus(int index, int progress)
        {
            if (progress >= 0)
            {
                pw.ModifyItem(index, pw.busy, "");
                pw.ShowProgress(index, -1, progress);
            }
            if (progress == (int)state.error)
            {
                pw.ModifyItem(index, pw.error, "");
                pw.ShowProgress(index, 0, 0);
            }

            if (progress == (int)state.done)
            {
                pw.ModifyItem(index, pw.done, "");
                pw.ShowProgress(index, -1, progress);
            }

        }

        public void ChangeToProgressBar(int index, int max)
        {
            pw.ShowProgress(index, max, 0);
        }

        private void Launch()
        {
            pw.Show();
        }

        public void Close()
        {
            pw.Close();
        }
    }
}
