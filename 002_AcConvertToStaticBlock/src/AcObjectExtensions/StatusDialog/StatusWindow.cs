/*
 * A WinForms progress dialog that lists work steps with icons and counts them in a status strip.
 * Callers add entries with AddItem, which appends a "wait" row and resizes the form. PerformStep
 * then marks the entry at _CurrentIndex as done or error and gives the next entry the "work" icon,
 * so entries must exist before stepping. The single progress bar is shared: AddItem and
 * PerformStep drive it by item count, while InitProgress, PerformProgressStep and CloseProgress
 * reuse it for a separate sub-progress. Win32 supplies the window-style read used to detect
 * visible scrollbars.
 */
namespace AcObjectExtensions.StatusDialog
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;


    public class StatusWindow : Form
    {

        int _Gesamt;
        int _Finished;
        int _FinishedWithFehler;
        /// <summary>
        /// Index of the entry being worked on; starts at 0 and only moves forward in PerformStep.
        /// </summary>
        int _CurrentIndex;
        /// <summary>
        /// Keys are assigned as the count at insertion, so they run 0, 1, 2 … without gaps and
        /// match the number shown in each row's sub-item.
        /// </summary>
        Dictionary<int, ListViewItem> _Items;

        // CTOR
        public StatusWindow(string _DialogTitle, string _Title, string _TabTitle)
        {
            InitializeComponent();

            Status_Gesamt.Text = "0";
            Status_Finished.Text = "0";
            Status_FinishedError.Text = "0";

            this.Height = 200;
            this.Width = 200;
            _Items = new Dictionary<int, ListViewItem>();

            // Trim is called on each argument, so none may be null; blank titles keep the designer
            // text.
            if (_DialogTitle.Trim() != "")
            {
                this.Text = _DialogTitle;
            }

            if (_Title.Trim() != "")
            {
                lbl_Tool.Text = _Title;
            }

            if (_TabTitle.Trim() != "")
            {
                lvw.Columns[0].Text = _TabTitle;
            }

            TopMost = false;
           
            
        }

        // CTOR
        public StatusWindow(string _Title)
        {
            // Unlike the other constructor, the status labels keep their designer captions until
            // the first AddItem or PerformStep overwrites them.
            InitializeComponent();
           
            this.Height = 200;
            _Items = new Dictionary<int, ListViewItem>();
            lbl_Tool.Text = _Title;

            TopMost = true;
           
        }

        /// <summary>
        /// Hinzufügen eines Eintrages
        /// </summary>
        /// <param name="_Item"></param>
        public void AddItem(string _Item)
        {
            // Stores a maximum of 0 in the entry's Tag.
            AddItem(_Item, 0);
        }

        /// <summary>
        /// Hinzufügen eines Eintrages
        /// </summary>
        /// <param name="_Item"></param>
        /// <param name="_Max"></param>
        public void AddItem(string _Item, int _Max)
        {
            _Gesamt += 1;
            // The bar maximum follows the entry count, so the finished count in PerformStep maps
            // straight onto it.
            prg.Maximum = _Gesamt;

            Status_Gesamt.Text = _Gesamt.ToString();

            var _Itm = new ListViewItem(_Item, "wait");

            // The boxed int is unboxed again by the two-argument SetStatus.
            _Itm.Tag = _Max;
            _Itm.SubItems.Add(_Items.Count.ToString());

            _Items.Add(_Items.Count, _Itm);
            lvw.Items.Add(_Itm);

            // The first row's bounds serve as the unit for growing the form below.
            var _RectHeight = lvw.Items[0].Bounds;
            // Room from the form's top edge to the primary screen's bottom, minus 50 pixels; for
            // example, a 1080-pixel screen with the form at Y = 100 gives 930.
            var _scrHeight = Screen.PrimaryScreen.Bounds.Height - this.Location.Y - 50;

            this.Height = _scrHeight;
            var _ScrollBars = GetVisibleScrollbars(lvw);

            // Reduzieren des Fensters, wenn noch Platz vorhanden ist
            while ((_ScrollBars == ScrollBars.Both || _ScrollBars == ScrollBars.Vertical) && _scrHeight > this.Height)
            {
                this.Height = this.Height + _RectHeight.Height * 2;

                // Aktuallisieren der Scrollbars
                _ScrollBars = GetVisibleScrollbars(lvw);
            }

            // falls die Liste immer noch sehr lange ist.....einzeilige Anordnung
            _ScrollBars = GetVisibleScrollbars(lvw);
            // If rows still overflow at this height, List view flows them into columns instead of
            // one long column.
            if (_ScrollBars == ScrollBars.Both || _ScrollBars == ScrollBars.Vertical)
            {
                lvw.View = View.List;
            }

            _ScrollBars = GetVisibleScrollbars(lvw);
            // Widens by one row width plus a pixel while a horizontal scrollbar shows; width is
            // capped by the same height-derived limit.
            while ((_ScrollBars == ScrollBars.Both || _ScrollBars == ScrollBars.Horizontal) && _scrHeight > this.Width)
            {

                this.Width = (this.Width + _RectHeight.Width) + 1;

                // Aktuallisieren der Scrollbars
                _ScrollBars = GetVisibleScrollbars(lvw);
            }


            //Ende
        }


        /// <summary>
        /// Eintrag mit einem neuem Status versehen
        /// </summary>
        /// <param name="_Index"></param>
        /// <param name="_Status"></param>
        public void SetStatus(int _Index, int _Status)
        {
            // Unknown indices are ignored without error.
            if (_Items.ContainsKey(_Index))
            { SetStatus(_Index, _Status, (int)_Items[_Index].Tag); }
        }


        /// <summary>
        /// Eintrag mit einem neuem Status versehen
        /// </summary>
        /// <param name="_Index"></param>
        /// <param name="_Status"></param>
        /// <param name="_Max"></param>
        public void SetStatus(int _Index, int _Status, int _Max)
        {
            // Prüfung ob es den Key gibt

            if (_Items.ContainsKey(_Index))
            {
                // Item für aktualisierten Status
                ListViewItem _newItem = _Items[_Index];

                // -2 shows error and -1 shows done. Any other value shows work; InitProgress and
                // PerformStep pass 0 for this.
                switch (_Status)
                {
                    case -2: _newItem.ImageKey = "error"; break;
                    case -1: _newItem.ImageKey = "done"; break;
                    default: _newItem.ImageKey = "work"; break;
                }

                // zeichnen des aktuallisierten Status
                lvw.TopItem = _newItem;
                // Update repaints at once instead of waiting for the message loop.
                lvw.Update();
                lvw.PerformLayout();
            }
           
        }

        /// <summary>
        /// Marks the current entry as in work, then gives the bar its own maximum; a later
        /// PerformStep clamps to this maximum.
        /// </summary>
        public void InitProgress(int _Max)
        {
            // Beendet den derzeitigen Status
            if (_Items.ContainsKey(_CurrentIndex))
            {
                SetStatus(_CurrentIndex, 0);
            }

            pnl_progress.Visible = true;
            prg.Maximum = _Max;
            prg.Value = 0;
            prg.Step = 1;
            this.Update();
            // Each progress call pauses 10 ms after repainting.
            System.Threading.Thread.Sleep(10);
        }

        public void PerformProgressStep()
        {
            // Advances by Step, which InitProgress sets to 1.
            prg.PerformStep();
            prg.Update();
            prg.PerformLayout();
            this.Update();
            System.Threading.Thread.Sleep(10);
        }
        public void CloseProgress()
        {
            // The bar's maximum is not restored here; the next AddItem resets it to the entry
            // count.
            pnl_progress.Visible = false;
            this.Update();
            System.Threading.Thread.Sleep(10);
        }

        /// <summary>
        /// Prosseschritt + 10 Millisecunden Warten
        /// </summary>
        public void PerformStep()
        {
            PerformStep(false);
        }

        /// <summary>
        /// Prosseschritt + 10 Millisecunden Warten
        /// </summary>
        /// <param name="_EndWithError"></param>
        public void PerformStep(bool _EndWithError)
        {
            _Finished += 1;
            Status_Finished.Text = _Finished.ToString();
            // Stops at the bar maximum if _Finished exceeds it, for example after InitProgress set
            // a lower maximum or when more steps finish than items were added.
            prg.Value = Math.Min(_Finished, prg.Maximum);

            if (_EndWithError)
            {
                _FinishedWithFehler += 1;
                Status_FinishedError.Text = _FinishedWithFehler.ToString();
            }
            // Status der Arbeit ersetzten
            int _Status = _EndWithError == true ? -2 : -1;

            // Beendet den derzeitigen Status
            if (_Items.ContainsKey(_CurrentIndex))
            {
                // Entry 0 keeps its wait icon until InitProgress or its own finish, because
                // nothing marks it as in work first.
                SetStatus(_CurrentIndex, _Status);

                // Erstellt den nächsten Status
                if (_Items.ContainsKey(_CurrentIndex + 1))
                {
                    // The index advances only if a next entry exists. For example, with 3 entries
                    // it stays at 2 after the third step, so further steps re-mark the last entry.
                    _CurrentIndex += 1;
                    SetStatus(_CurrentIndex, 0);
                }

                // kurze Pause
                this.Update();
                System.Threading.Thread.Sleep(10);
            }
        }
        /// <summary>
        /// The designer hides the control box; showing it here lets the user close the finished
        /// dialog.
        /// </summary>
        public void Finish() { ControlBox = true; this.Update(); }

        /// <summary>
        /// Reads the style bits of the control's native window, creating the handle if it does not
        /// yet exist.
        /// </summary>
        protected static ScrollBars GetVisibleScrollbars(Control ctl)
        {
            int wndStyle = Win32.GetWindowLong(ctl.Handle, Win32.GWL_STYLE);
            bool sbHoriz = ((wndStyle & Win32.WS_HSCROLL) != 0);
            bool sbVert = ((wndStyle & Win32.WS_VSCROLL) != 0);

            if (sbHoriz && sbVert)
                return ScrollBars.Both;
            else if (sbHoriz)
                return ScrollBars.Horizontal;
            else if (sbVert)
                return ScrollBars.Vertical;
            return ScrollBars.None;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The image keys wait, done, error and work set here must match the keys used by AddItem
        /// and SetStatus.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcObjectExtensions.StatusDialog.StatusWindow));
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
            this.lbl_Tool.Text = "FSP-Schriftfeld-Tausch";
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
        private IContainer components;
        private ListView lvw;
        private ColumnHeader columnHeader1;
        private ImageList smallIcons;
        private Panel pnl_Header;
        private Label lbl_Tool;
        private Panel pnl_Steps;
        private Panel pnl_progress;
        private ProgressBar prg;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel Status_Gesamt;
        private ToolStripStatusLabel Status_Finished;
        private ToolStripStatusLabel Status_FinishedError;
    }
    /// <summary>
    /// GetWindowLong with GWL_STYLE returns the window style; the two constants are the Windows
    /// vertical and horizontal scrollbar style bits in decimal.
    /// </summary>
    public class Win32
    {
        public const int GWL_STYLE = -16;
        public const int WS_VSCROLL = 2097152;
        public const int WS_HSCROLL = 1048576;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);
    }
}
