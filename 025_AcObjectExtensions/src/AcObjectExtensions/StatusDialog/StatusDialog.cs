/*
 * Shows a window that tracks a batch of named steps: each step becomes a list row with a wait,
 * work, done or error icon, and the status strip counts total, finished and failed steps. Callers
 * add every step with AddItem, then call PerformStep once per step; this marks the current row and
 * moves a shared cursor to the next one. InitProgress, PerformProgressStep and CloseProgress drive
 * the same progress bar for progress inside a step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AcObjectExtensions.StatusDialog
{
    public partial class StatusWindow : Form
    {
        #region "Private Felder"
        private int _Gesamt;
        private int _Finished;
        private int _FinishedWithFehler;
        /// <summary>
        /// Key of the row in progress. It starts at 0 and stops at the last row, so any extra
        /// PerformStep calls re-mark that last row.
        /// </summary>
        private int _CurrentIndex;
        /// <summary>
        /// Rows are keyed by insertion order, so keys run from 0 to n-1 with no gaps, which the +1
        /// lookup in PerformStep relies on.
        /// </summary>
        private Dictionary<int, ListViewItem> _Items;
        #endregion
        #region "Konstruktoren"
        /// <summary>
        /// Blank or whitespace-only titles keep the designer texts, and a null argument throws on
        /// Trim. The counters start at 0 here, replacing the designer placeholder labels.
        /// </summary>
        public StatusWindow(string _DialogTitle, string _Title, string _TabTitle)
        {
            this.InitializeComponent();

            this.Status_Gesamt.Text = "0";
            this.Status_Finished.Text = "0";
            this.Status_FinishedError.Text = "0";

            this.Height = 200;
            this.Width = 200;

            this._Items = new Dictionary<int, ListViewItem>();

            if (_DialogTitle.Trim() != "")
            {
                this.Text = _DialogTitle;
            }

            if (_Title.Trim() != "")
            {
                this.lbl_Tool.Text = _Title;
            }

            if (_TabTitle.Trim() != "")
            {
                this.lvw.Columns[0].Text = _TabTitle;
            }
            this.TopMost = false;
        }

        /// <summary>
        /// Unlike the other constructor, this one leaves the status labels at their designer texts
        /// until AddItem or PerformStep writes them, and it keeps the window above other windows.
        /// </summary>
        public StatusWindow(string _Title)
        {
            this.InitializeComponent();
            this.Height = 200;
            this._Items = new Dictionary<int, ListViewItem>();
            this.lbl_Tool.Text = _Title;
            this.TopMost = true;
        }
        #endregion
        #region "Steps-Operationen"
        public void AddItem(string _Item)
        {
            this.AddItem(_Item, 0);
        }
        /// <summary>
        /// The _Max value is kept in the row's Tag, where SetStatus(int, int) reads it back. The
        /// second column shows the row's key.
        /// </summary>
        public void AddItem(string _Item, int _Max)
        {
            this._Gesamt++;
            this.prg.Maximum = this._Gesamt;
            this.Status_Gesamt.Text = this._Gesamt.ToString();

            ListViewItem li = new ListViewItem(_Item, "wait");
            li.Tag = _Max;
            li.SubItems.Add(this._Items.Count.ToString());
            this._Items.Add(this._Items.Count, li);
            this.lvw.Items.Add(li);

            Rectangle Size = this.lvw.Items[0].Bounds;

            // The height is capped at the distance from the form's top edge to the screen bottom,
            // minus 50. For example, a 1080-pixel screen with the form at 100 gives 930.
            int hScreen = Screen.PrimaryScreen.Bounds.Height - this.Location.Y - 50;
            this.Height = hScreen;

            ScrollBars vBars = GetVisibleScrollbars(this.lvw);
            while ((vBars == ScrollBars.Both || vBars == ScrollBars.Vertical) && hScreen > this.Height)
            {
                this.Height = this.Height + Size.Height * 2;
                vBars = GetVisibleScrollbars(this.lvw);
            }
            vBars = GetVisibleScrollbars(this.lvw);
            // If the rows still need a vertical scroll bar, List view wraps them into columns. The
            // width loop below then widens the form to show those columns.
            if (vBars == ScrollBars.Both || vBars == ScrollBars.Vertical)
            {
                this.lvw.View = View.List;
            }
            vBars = GetVisibleScrollbars(this.lvw);
            while ((vBars == ScrollBars.Both || vBars == ScrollBars.Horizontal) && hScreen > this.Width)
            {
                this.Width = this.Width + Size.Width + 1;
                vBars = GetVisibleScrollbars(this.lvw);
            }
        }
        public void SetStatus(int _Index, int _Status)
        {
            if (this._Items.ContainsKey(_Index))
            {
                SetStatus(_Index, _Status, (int)this._Items[_Index].Tag);
            }
        }
        public void SetStatus(int _Index, int _Status, int _Max)
        {
            if (this._Items.ContainsKey(_Index))
            {
                ListViewItem li = this._Items[_Index];
                // -2 and -1 are the error and done codes that PerformStep passes. Any other value,
                // such as the 0 used by InitProgress, shows the work icon.
                switch (_Status)
                {
                    case -2:
                        li.ImageKey = "error";
                        break;
                    case -1:
                        li.ImageKey = "done";
                        break;
                    default:
                        li.ImageKey = "work";
                        break;
                }
                this.lvw.TopItem = li;
                this.lvw.Update();
                this.lvw.PerformLayout();
            } 
        }
        /// <summary>
        /// This replaces the maximum that AddItem set, so PerformStep clamps the finished count to
        /// _Max until the next AddItem.
        /// </summary>
        public void InitProgress(int _Max)
        {
            if (this._Items.ContainsKey(this._CurrentIndex))
            {
                this.SetStatus(this._CurrentIndex, 0);
            }
            this.pnl_progress.Visible = true;
            this.prg.Maximum = _Max;
            this.prg.Value = 0;
            this.prg.Step = 1;
            this.Update();
            System.Threading.Thread.Sleep(10);
        }
        public void PerformProgressStep()
        {
            this.prg.PerformStep();
            this.prg.Update();
            this.prg.PerformLayout();
            this.Update();
            System.Threading.Thread.Sleep(10);
        }
        public void CloseProgress()
        {
            this.pnl_progress.Visible = false;
            this.Update();
            System.Threading.Thread.Sleep(10);
        }
        public void PerformStep()
        {
            this.PerformStep(false);
        }
        /// <summary>
        /// prg.Value is set to the finished count, limited to the current Maximum of the progress
        /// bar.
        /// </summary>
        public void PerformStep(bool _EndWithError)
        {
            this._Finished++;
            this.Status_Finished.Text = this._Finished.ToString();
            this.prg.Value = Math.Min(this._Finished, this.prg.Maximum);

            if (_EndWithError)
            {
                this._FinishedWithFehler++;
                this.Status_FinishedError.Text = this._FinishedWithFehler.ToString();
            }

            int _State = _EndWithError ? -2 : -1;

            if (this._Items.ContainsKey(this._CurrentIndex))
            {
                this.SetStatus(this._CurrentIndex, _State);
                // The cursor moves only if a next row exists. With three rows, the third call
                // marks row 2 and leaves the cursor on it.
                if (this._Items.ContainsKey(this._CurrentIndex + 1))
                {
                    this._CurrentIndex++;
                    this.SetStatus(this._CurrentIndex, 0);
                }
                this.Update();
                System.Threading.Thread.Sleep(10);
            }
        }
        /// <summary>
        /// The designer hides the control box, so the window has no close button until this runs.
        /// </summary>
        public void Finish()
        {
            this.ControlBox = true;
            this.Update();
        }
        #endregion
        #region "Helper"
        /// <summary>
        /// Reads the window style with GetWindowLong and tests the two scroll-bar bits. Reading
        /// Handle creates the handle if it does not exist yet.
        /// </summary>
        protected static ScrollBars GetVisibleScrollbars(Control ctl)
        {
           int wndStyle = Win32.GetWindowLong(ctl.Handle, Win32.GWL_STYLE);
            bool HS = ((wndStyle & Win32.WS_HSCROLL) != 0);
            bool VS = ((wndStyle & Win32.WS_VSCROLL) != 0);

            if (HS)
            {
                if (!VS)
                {
                    return ScrollBars.Horizontal;
                }
                return ScrollBars.Both;
            }
            else
            {
                if (!VS)
                {
                    return ScrollBars.None;
                }
                return ScrollBars.Vertical;
            }
        }
        #endregion
    }
    public class Win32
    {
        public const int GWL_STYLE = (-16);
        public const int WS_VSCROLL = 2097152;
        public const int WS_HSCROLL = 1048576;

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);


    }
}
