/*
 * Shows a window that lists process steps with a state icon ("wait", "work", "done" or "error"), a
 * status strip with total, finished and failed counts, and a progress bar. The caller first adds
 * steps with AddItem; each step is keyed by its insertion index, so keys run from 0 upwards.
 * PerformStep then marks the step at _CurrentIndex as done or failed and moves on to the next key,
 * shown as "work". InitProgress, PerformProgressStep and CloseProgress drive the same bar for
 * progress inside one step. Finish then gives back the window's control box. AddItem also resizes
 * the form by reading the list view's native scroll-bar style bits through Win32.GetWindowLong.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AcObjectExtensions.StatusDialog
{
    /// <summary>
    /// Stellt ein Fenster zur Verfügung, welches Fortschrittsfortschritte einzelner Prozesse anzeigt
    /// </summary>
    public class StatusWindow : Form
    {
        /// <summary>
        /// Number of steps added so far; AddItem also uses it as the progress bar's Maximum.
        /// </summary>
        private int _Gesamt = 0;
        /// <summary>
        /// Counts every PerformStep call, whether or not a matching list item exists.
        /// </summary>
        private int _Finished = 0;
        private int _FinishedWithFehler = 0;
        /// <summary>
        /// Key of the step now being worked on. It starts at 0, the first added step, and only
        /// PerformStep moves it forward, and only when the next key exists.
        /// </summary>
        private int _CurrentIndex = 0;
        /// <summary>
        /// Keys are always 0..n-1 in insertion order, because AddItem uses the current Count as the
        /// new key.
        /// </summary>
        private Dictionary<int, ListViewItem> _Items;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView lvw;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ImageList smallIcons;
        private System.Windows.Forms.Panel pnl_Header;
        private System.Windows.Forms.Label lbl_Tool;
        private System.Windows.Forms.Panel pnl_Steps;
        private System.Windows.Forms.Panel pnl_progress;
        private System.Windows.Forms.ProgressBar prg;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel Status_Gesamt;
        private System.Windows.Forms.ToolStripStatusLabel Status_Finished;
        private System.Windows.Forms.ToolStripStatusLabel Status_FinishedError;

        /// <summary>
        /// initialisiert eine neue Instanz von StatusWindow
        /// </summary>
        /// <param name="_DialogTitle">Titel des Dialoges</param>
        /// <param name="_Title">Titel im Dialog</param>
        /// <param name="_TabTitle">Schritt-beschreibung im Dialog</param>
        public StatusWindow(string _DialogTitle, string _Title, string _TabTitle)
        {
            // Must run first, since every later line touches controls created there.
            InitializeComponent();
            
            // Replaces the designer captions "GESAMT", "Bearbeitet" and "MitFehler" with zero
            // counts; the single-title constructor keeps those captions until the first AddItem or
            // PerformStep.
            Status_Gesamt.Text = "0";
            Status_Finished.Text = "0";
            Status_FinishedError.Text = "0";
            this.Height = 200;
            this.Width = 200;
            _Items = new Dictionary<int, ListViewItem>();
            // A blank or whitespace-only argument keeps the designer default; a null argument
            // throws at Trim.
            if (_DialogTitle.Trim() != "") { this.Text = _DialogTitle; }
            if (_Title.Trim() != "") { this.lbl_Tool.Text = _Title; }
            if (_TabTitle.Trim() != "") { this.lvw.Columns[0].Text = _TabTitle; }
            // This window does not stay above other windows, unlike one built with the
            // single-title constructor.
            this.TopMost = false;
        }

        /// <summary>
        /// initialisiert eine neue Instanz von StatusWindow
        /// </summary>
        /// <param name="_Title">Titel im Dialog</param>
        public StatusWindow(string _Title)
        {
            InitializeComponent();
            
            this.Height = 200;
            _Items = new Dictionary<int, ListViewItem>();
            // The title is assigned as given, with no blank check.
            this.lbl_Tool.Text = _Title;
            this.TopMost = true;
        }

        /// <summary>
        /// Fügt ein neuen Eintrag in der Schrittliste, diesen Prozess wird unendlich weitergeführt
        /// </summary>
        /// <param name="_Item">Beschreibung des Schrittes</param>
        public void AddItem(string _Item)
        {
            // Stores 0 as the step's _Max tag.
            AddItem(_Item, 0);
        }

        /// <summary>
        /// Fügt ein neuen Eintrag in der Schrittliste, mit einer Prozentzahl
        /// </summary>
        /// <param name="_Item">Beschreibung des Schrittes</param>
        /// <param name="_Max">prozentuale Grenzzahl für diesen Schritt</param>
        public void AddItem(string _Item, int _Max)
        {
            _Gesamt = _Gesamt + 1;
            // This resets any Maximum left by InitProgress back to the step count.
            this.prg.Maximum = _Gesamt;
            this.Status_Gesamt.Text = _Gesamt.ToString();
            ListViewItem tmpLVI = new ListViewItem(_Item, "wait");
            // The boxed int in Tag is read back by SetStatus(int, int) through an (int) cast.
            tmpLVI.Tag = _Max;
            tmpLVI.SubItems.Add(_Items.Count.ToString());
            // Example: with two items already stored, this item gets key 2, which PerformStep
            // reaches through its _CurrentIndex + 1 lookup.
            _Items.Add(_Items.Count, tmpLVI);
            this.lvw.Items.Add(tmpLVI);
            // Strukturdaten ermitteln
            Rectangle rct_Item = lvw.Items[0].Bounds;

            // Room from the form's top edge to the bottom of the primary screen, less a 50-pixel
            // margin; for example, a screen height of 1080 and Location.Y of 100 give 930.
            int _maxHeight = Screen.PrimaryScreen.Bounds.Height - this.Location.Y - 50;
            this.Height = _maxHeight;
            ScrollBars vScrollBar = GetVisibleScrollbars(lvw);
            // If scrollbar is visible vertically
            while ((vScrollBar == ScrollBars.Both || vScrollBar == ScrollBars.Vertical) && _maxHeight > this.Height)
            {
                // Grows by two item heights per pass, checking the scroll-bar style again each
                // time.
                this.Height += rct_Item.Height * 2;
                vScrollBar = GetVisibleScrollbars(lvw);
            }
            vScrollBar = GetVisibleScrollbars(lvw);
            // If a vertical bar is still shown, List view flows the items into side-by-side
            // columns, which turns vertical overflow into horizontal overflow.
            if (vScrollBar == ScrollBars.Both || vScrollBar == ScrollBars.Vertical)
            {
                lvw.View = View.List;
            }
            vScrollBar = GetVisibleScrollbars(lvw);
            while ((vScrollBar == ScrollBars.Both || vScrollBar == ScrollBars.Horizontal) && _maxHeight > this.Width)
            {
                // Widens by one item width plus one pixel per pass while a horizontal bar shows;
                // the same _maxHeight value bounds the width.
                this.Width += rct_Item.Width + 1;
                vScrollBar = GetVisibleScrollbars(lvw);
            }
        }

        /// <summary>
        /// Setzt den Status eines Prozesses
        /// </summary>
        /// <param name="_Index">Indexwert des zuändernden Schrittes</param>
        /// <param name="_Status">StatusWert [-1=done|-2=error|sonst=work]</param>
        public void SetStatus(int _Index, int _Status)
        {
            if (_Items.ContainsKey(_Index))
            {
                // Unknown indexes are ignored; for a known index, the _Max stored by AddItem is
                // passed on.
                SetStatus(_Index, _Status, (int)_Items[_Index].Tag);
            }
        }

        /// <summary>
        /// Setzt den Status eines Prozesses
        /// </summary>
        /// <param name="_Index">Indexwert des zuändernden Schrittes</param>
        /// <param name="_Status">StatusWert [-1=done|-2=error|sonst=work]</param>
        /// <param name="_Max">Prozentwert</param>
        public void SetStatus(int _Index, int _Status, int _Max)
        {
            if (_Items.ContainsKey(_Index))
            {
                ListViewItem tmpLVI = _Items[_Index];
                // Only -1 and -2 get their own icons; 0 and every other value show "work".
                switch (_Status)
                {
                    case 0:
                        tmpLVI.ImageKey = "work";
                        break;
                    case -2:
                        tmpLVI.ImageKey = "error";
                        break;
                    case -1:
                        tmpLVI.ImageKey = "done";
                        break;
                    default:
                        tmpLVI.ImageKey = "work";
                        break;
                }
                // Scrolls the list so the changed item sits at the top. Update repaints right away
                // instead of waiting for the message loop.
                lvw.TopItem = tmpLVI;
                lvw.Update();
                lvw.PerformLayout();
            }
        }

        /// <summary>
        /// Bereitet eine ProzentAnzeige des einzelen Schrittes vor
        /// </summary>
        /// <param name="_Max">maximaler Prozentwert (100%)</param>
        public void InitProgress(int _Max)
        {
            if (_Items.ContainsKey(_CurrentIndex))
            {
                // Marks the current step as "work" before its sub-progress starts.
                SetStatus(_CurrentIndex, 0);
            }
            this.pnl_progress.Visible = true;
            // This is the same bar PerformStep uses for overall progress, so its range is replaced
            // here, and PerformStep later caps Value at this Maximum.
            this.prg.Maximum = _Max;
            this.prg.Value = 0;
            // With Step 1 and, for example, _Max 50, fifty PerformProgressStep calls fill the bar;
            // ProgressBar.PerformStep stops at Maximum.
            this.prg.Step = 1;
            this.Update();
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// schreitet einem Schritt in der Prozentanzeige im aktuellen Schritt vor
        /// </summary>
        public void PerformProgressStep()
        {
            this.prg.PerformStep();
            this.prg.Update();
            this.prg.PerformLayout();
            this.Update();
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// schliest die aktuelle Prozentanzeige im aktuellen Schritt
        /// </summary>
        public void CloseProgress()
        {
            // Only hides the panel; the Maximum set by InitProgress remains until AddItem or
            // InitProgress sets it again.
            this.pnl_progress.Visible = false;
            this.Update();
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// gehen einen Schritt im gesamten Prozess vor
        /// </summary>
        public void PerformStep()
        {
            PerformStep(false);
        }
        
        /// <summary>
        /// gehen einen Schritt im gesamten Prozess vor
        /// </summary>
        /// <param name="_EndWithError">Status ohne oder mit Fehler</param>
        public void PerformStep(bool _EndWithError)
        {
            _Finished = _Finished + 1;
            this.Status_Finished.Text = _Finished.ToString();
            // The bar value follows the finished-step count, capped at the Maximum currently set
            // (for example, a smaller range left by InitProgress).
            this.prg.Value = Math.Min(_Finished, this.prg.Maximum);
            if (_EndWithError)
            {
                _FinishedWithFehler = _FinishedWithFehler + 1;
                this.Status_FinishedError.Text = _FinishedWithFehler.ToString();
            }
            // Turns the error flag into the SetStatus codes: -2 for "error", -1 for "done".
            int stepAusgang = (_EndWithError) ? -2 : -1;
            if (_Items.ContainsKey(_CurrentIndex))
            {
                SetStatus(_CurrentIndex, stepAusgang);
                // After the last step, _CurrentIndex stays put, so further calls mark that last
                // item again.
                if (_Items.ContainsKey(_CurrentIndex + 1))
                {
                    _CurrentIndex = _CurrentIndex + 1;
                    SetStatus(_CurrentIndex, 0);
                }
                this.Update();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Vorgang ist abgeschloßen und gibt den Dialog frei zum schließen
        /// </summary>
        public void Finish()
        {        
            // The designer sets ControlBox to false, so the window has no close button until this
            // call.
            this.ControlBox = true;
            this.Update();
        }
        
        /// <summary>
        /// Reading Handle creates the native window if it does not exist yet; for example, a style
        /// with both bits set gives ScrollBars.Both.
        /// </summary>
        protected static ScrollBars GetVisibleScrollbars(Control ctl)
        {
            int wndStyle = Win32.GetWindowLong(ctl.Handle, Win32.GWL_STYLE);
            bool hBar = (wndStyle & Win32.WS_HSCROLL) != 0;
            bool vBar = (wndStyle & Win32.WS_VSCROLL) != 0;
            if (hBar)
            {
                if (vBar) return ScrollBars.Both;
                else return ScrollBars.Horizontal;
            }
            else
            {
                if (vBar) return ScrollBars.Vertical;
                else return ScrollBars.None;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the ImageList created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Needed for the Designer

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatusWindow));
            this.lvw = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.smallIcons = new System.Windows.Forms.ImageList(this.components);
            this.pnl_Header = new System.Windows.Forms.Panel();
            this.lbl_Tool = new System.Windows.Forms.Label();
            this.pnl_Steps = new System.Windows.Forms.Panel();
            this.pnl_progress = new System.Windows.Forms.Panel();
            this.prg = new System.Windows.Forms.ProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.Status_Gesamt = new System.Windows.Forms.ToolStripStatusLabel();
            this.Status_Finished = new System.Windows.Forms.ToolStripStatusLabel();
            this.Status_FinishedError = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnl_Header.SuspendLayout();
            this.pnl_Steps.SuspendLayout();
            this.pnl_progress.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvw
            // 
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvw.Location = new System.Drawing.Point(0, 0);
            this.lvw.Name = "lvw";
            this.lvw.Size = new System.Drawing.Size(184, 179);
            this.lvw.SmallImageList = this.smallIcons;
            this.lvw.TabIndex = 0;
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.UseWaitCursor = true;
            this.lvw.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Bearbeitung - Steps";
            this.columnHeader1.Width = 403;
            // 
            // smallIcons
            // 
            this.smallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIcons.ImageStream")));
            this.smallIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.smallIcons.Images.SetKeyName(0, "wait");
            this.smallIcons.Images.SetKeyName(1, "done");
            this.smallIcons.Images.SetKeyName(2, "error");
            this.smallIcons.Images.SetKeyName(3, "work");
            // 
            // pnl_Header
            // 
            this.pnl_Header.Controls.Add(this.lbl_Tool);
            this.pnl_Header.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Header.Location = new System.Drawing.Point(0, 0);
            this.pnl_Header.Name = "pnl_Header";
            this.pnl_Header.Size = new System.Drawing.Size(184, 32);
            this.pnl_Header.TabIndex = 1;
            this.pnl_Header.UseWaitCursor = true;
            // 
            // lbl_Tool
            // 
            this.lbl_Tool.AutoSize = true;
            this.lbl_Tool.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Tool.Location = new System.Drawing.Point(7, 7);
            this.lbl_Tool.Name = "lbl_Tool";
            this.lbl_Tool.Size = new System.Drawing.Size(196, 20);
            this.lbl_Tool.TabIndex = 0;
            this.lbl_Tool.Text = "CALVEREX-Schriftfeld-Tausch";
            this.lbl_Tool.UseWaitCursor = true;
            // 
            // pnl_Steps
            // 
            this.pnl_Steps.Controls.Add(this.lvw);
            this.pnl_Steps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Steps.Location = new System.Drawing.Point(0, 32);
            this.pnl_Steps.Name = "pnl_Steps";
            this.pnl_Steps.Size = new System.Drawing.Size(184, 179);
            this.pnl_Steps.TabIndex = 2;
            this.pnl_Steps.UseWaitCursor = true;
            // 
            // pnl_progress
            // 
            this.pnl_progress.Controls.Add(this.prg);
            this.pnl_progress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_progress.Location = new System.Drawing.Point(0, 211);
            this.pnl_progress.Name = "pnl_progress";
            this.pnl_progress.Size = new System.Drawing.Size(184, 18);
            this.pnl_progress.TabIndex = 3;
            this.pnl_progress.UseWaitCursor = true;
            // 
            // prg
            // 
            this.prg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prg.Location = new System.Drawing.Point(0, 0);
            this.prg.Name = "prg";
            this.prg.Size = new System.Drawing.Size(184, 18);
            this.prg.TabIndex = 0;
            this.prg.UseWaitCursor = true;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Status_Gesamt,
            this.Status_Finished,
            this.Status_FinishedError});
            this.statusStrip1.Location = new System.Drawing.Point(0, 229);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(184, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            this.statusStrip1.UseWaitCursor = true;
            // 
            // Status_Gesamt
            // 
            this.Status_Gesamt.Name = "Status_Gesamt";
            this.Status_Gesamt.Size = new System.Drawing.Size(53, 17);
            this.Status_Gesamt.Text = "GESAMT";
            // 
            // Status_Finished
            // 
            this.Status_Finished.Name = "Status_Finished";
            this.Status_Finished.Size = new System.Drawing.Size(60, 17);
            this.Status_Finished.Text = "Bearbeitet";
            // 
            // Status_FinishedError
            // 
            this.Status_FinishedError.Name = "Status_FinishedError";
            this.Status_FinishedError.Size = new System.Drawing.Size(57, 17);
            this.Status_FinishedError.Text = "MitFehler";
            // 
            // StatusWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(184, 251);
            this.ControlBox = false;
            this.Controls.Add(this.pnl_Steps);
            this.Controls.Add(this.pnl_progress);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.pnl_Header);
            this.Name = "StatusWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Programm-Status";
            this.UseWaitCursor = true;
            this.pnl_Header.ResumeLayout(false);
            this.pnl_Header.PerformLayout();
            this.pnl_Steps.ResumeLayout(false);
            this.pnl_progress.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }

    /// <summary>
    /// Platform-invoke access to the user32 window-style query used by GetVisibleScrollbars.
    /// </summary>
    public class Win32
    {
        /// <summary>
        /// GetWindowLong index that selects the window style value.
        /// </summary>
        public const int GWL_STYLE = -16;
        /// <summary>
        /// WS_VSCROLL and WS_HSCROLL are the Win32 style bits for visible vertical and horizontal
        /// scroll bars.
        /// </summary>
        public const int WS_VSCROLL = 0x200000;
        public const int WS_HSCROLL = 0x100000;
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    }
}
