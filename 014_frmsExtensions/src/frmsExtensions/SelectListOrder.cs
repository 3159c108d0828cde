/*
 * Lets the user reorder the entries of a one-column list view and choose which of them to keep.
 * Moving swaps item texts between neighbouring rows instead of moving ListViewItem objects. The
 * selection follows the moved texts, so repeated clicks keep shifting the same entries. OK copies
 * the texts of the selected items, in their current display order, into ReturnValues. The OK
 * button is enabled only while at least one item is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace frmsExtensions
{
    /// <summary>
    /// Dialog zum Festlegen von Reihenfolge und Auswahl von Listeneinträgen
    /// </summary>
    public class SelectListOrder : Form
    {
        #region Deklarationen
        private System.ComponentModel.IContainer components;
        private ListView lvw;
        private Panel panel1;
        private Button cmd_up;
        private Panel panel2;
        private Panel panel3;
        private Label label1;
        private Button cmd_down;
        private Button cmd_ok;
        private Button cmd_cancel;
        private ColumnHeader lvw_Header;

        /// <summary>
        /// Holds the selected texts in display order after OK. It is cleared first, so it reflects
        /// only the last confirmation.
        /// </summary>
        public List<string> ReturnValues
        {
            get { return _ReturnValues; }
            set { _ReturnValues = value; }
        }
        private List<string> _ReturnValues = new List<string>();
        #endregion

        #region Konstruktoren
        public SelectListOrder()
        {
            InitializeComponent();
        }

        public SelectListOrder(string _HeaderText, List<string> _Values)
        {
            InitializeComponent();
            lvw_Header.Text = _HeaderText;
            foreach (string _Value in _Values)
            {
                lvw.Items.Add(_Value);
            }
        }

        public SelectListOrder(string _HeaderText, List<string> _Values, string _AdTitel)
        {
            InitializeComponent();
            // Prefixes the title with the extra text and a colon. For example, "Spalten" gives
            // "Spalten: Reihenfolge und Auswahl bestimmen". An empty value leaves the designer
            // title unchanged.
            _AdTitel += _AdTitel != "" ? ": " : "";
            this.Text = _AdTitel + this.Text;
            lvw_Header.Text = _HeaderText;
            foreach (string _Value in _Values)
            {
                lvw.Items.Add(_Value);
            }
        }
        #endregion

        #region Ereignisse
        private void cmd_up_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                // The topmost selected index decides whether the block can move: if it is 0,
                // nothing is swapped.
                int _MinIndex = int.MaxValue;
                // Indices are copied into a list first because the loop below changes the
                // selection while it runs.
                List<int> _SelectedIndices = new List<int>();
                foreach (int _Index in lvw.SelectedIndices)
                {
                    if (_Index < _MinIndex)
                    {
                        _MinIndex = _Index;
                    }
                    _SelectedIndices.Add(_Index);
                }
                // Ascending order lets each item swap with the row above before that row is
                // touched. Example: with C and D of A,B,C,D selected, index 2 swaps with 1 to give
                // A,C,B,D, then index 3 swaps with 2 to give A,C,D,B, leaving rows 1 and 2
                // selected.
                _SelectedIndices.Sort();
                _MinIndex--;
                int _TargetIndex;
                string _SourceText, _TargetText;
                // _MinIndex now names the row above the topmost selection. A negative value means
                // the block already sits at the top.
                if (_MinIndex >= 0)
                {
                    lvw.SelectedItems.Clear();
                    foreach (int _Index in _SelectedIndices)
                    {
                        _TargetIndex = _Index - 1;
                        if (_TargetIndex >= 0)
                        {
                            _SourceText = lvw.Items[_Index].Text;
                            _TargetText = lvw.Items[_TargetIndex].Text;
                            lvw.Items[_TargetIndex].Text = _SourceText;
                            lvw.Items[_TargetIndex].Selected = true;
                            lvw.Items[_Index].Text = _TargetText;
                        }
                    }
                }
            }
            // Returns focus from the button to the list view.
            lvw.Select();
        }

        private void cmd_down_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                // The bottom selected index decides whether the block can move down: if it is the
                // last row, nothing is swapped.
                int _MaxIndex = int.MinValue;
                List<int> _SelectedIndices = new List<int>();
                foreach (int _Index in lvw.SelectedIndices)
                {
                    if (_Index > _MaxIndex)
                    {
                        _MaxIndex = _Index;
                    }
                    _SelectedIndices.Add(_Index);
                }
                _SelectedIndices.Sort();
                // Descending order lets the lowest item move first. Example: with B and C of
                // A,B,C,D selected, index 2 swaps with 3 to give A,B,D,C, then index 1 swaps with
                // 2 to give A,D,B,C, leaving rows 2 and 3 selected.
                _SelectedIndices.Reverse();
                _MaxIndex++;
                int _TargetIndex;
                string _SourceText, _TargetText;
                if (_MaxIndex < lvw.Items.Count)
                {
                    lvw.SelectedItems.Clear();
                    foreach (int _Index in _SelectedIndices)
                    {
                        _TargetIndex = _Index + 1;
                        if (_TargetIndex < lvw.Items.Count)
                        {
                            _SourceText = lvw.Items[_Index].Text;
                            _TargetText = lvw.Items[_TargetIndex].Text;
                            lvw.Items[_TargetIndex].Text = _SourceText;
                            lvw.Items[_TargetIndex].Selected = true;
                            lvw.Items[_Index].Text = _TargetText;
                        }
                    }
                }
            }
            lvw.Select();
        }

        /// <summary>
        /// Walks the items in display order, so the result reflects both the reordering and the
        /// selection. Unselected entries are left out.
        /// </summary>
        private void cmd_ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            _ReturnValues.Clear();
            foreach (ListViewItem _Item in lvw.Items)
            {
                if (_Item.Selected)
                {
                    _ReturnValues.Add(_Item.Text);
                }
            }
            this.Hide();
            Close();
        }

        /// <summary>
        /// Only sets DialogResult, which closes the modal dialog. ReturnValues keeps whatever it
        /// held before.
        /// </summary>
        private void cmd_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Recomputes the state on every change: OK is enabled exactly while some item is selected.
        /// </summary>
        private void lvw_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmd_ok.Enabled = false;
            foreach (ListViewItem _Item in lvw.Items)
            {
                if (_Item.Selected)
                {
                    cmd_ok.Enabled = true;
                    break;
                }
            }
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectListOrder));
            this.lvw = new System.Windows.Forms.ListView();
            this.lvw_Header = new System.Windows.Forms.ColumnHeader();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmd_down = new System.Windows.Forms.Button();
            this.cmd_up = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cmd_ok = new System.Windows.Forms.Button();
            this.cmd_cancel = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvw
            // 
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvw_Header});
            this.lvw.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvw.FullRowSelect = true;
            this.lvw.Location = new System.Drawing.Point(0, 43);
            this.lvw.Name = "lvw";
            this.lvw.Size = new System.Drawing.Size(292, 297);
            this.lvw.TabIndex = 0;
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.View = System.Windows.Forms.View.Details;
            this.lvw.SelectedIndexChanged += new System.EventHandler(this.lvw_SelectedIndexChanged);
            // 
            // lvw_Header
            // 
            this.lvw_Header.Width = 280;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmd_down);
            this.panel1.Controls.Add(this.cmd_up);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(292, 43);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(43, 297);
            this.panel1.TabIndex = 1;
            // 
            // cmd_down
            // 
            this.cmd_down.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmd_down.Image = ((System.Drawing.Image)(resources.GetObject("cmd_down.Image")));
            this.cmd_down.Location = new System.Drawing.Point(6, 138);
            this.cmd_down.Name = "cmd_down";
            this.cmd_down.Size = new System.Drawing.Size(30, 25);
            this.cmd_down.TabIndex = 0;
            this.cmd_down.UseVisualStyleBackColor = true;
            this.cmd_down.Click += new System.EventHandler(this.cmd_down_Click);
            // 
            // cmd_up
            // 
            this.cmd_up.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmd_up.Image = ((System.Drawing.Image)(resources.GetObject("cmd_up.Image")));
            this.cmd_up.Location = new System.Drawing.Point(6, 107);
            this.cmd_up.Name = "cmd_up";
            this.cmd_up.Size = new System.Drawing.Size(30, 25);
            this.cmd_up.TabIndex = 0;
            this.cmd_up.UseVisualStyleBackColor = true;
            this.cmd_up.Click += new System.EventHandler(this.cmd_up_Click);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.cmd_ok);
            this.panel2.Controls.Add(this.cmd_cancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 340);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(335, 41);
            this.panel2.TabIndex = 2;
            // 
            // cmd_ok
            // 
            this.cmd_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_ok.Enabled = false;
            this.cmd_ok.Location = new System.Drawing.Point(219, 4);
            this.cmd_ok.Name = "cmd_ok";
            this.cmd_ok.Size = new System.Drawing.Size(109, 30);
            this.cmd_ok.TabIndex = 0;
            this.cmd_ok.Text = "Übernehmen";
            this.cmd_ok.UseVisualStyleBackColor = true;
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            // 
            // cmd_cancel
            // 
            this.cmd_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmd_cancel.Location = new System.Drawing.Point(3, 4);
            this.cmd_cancel.Name = "cmd_cancel";
            this.cmd_cancel.Size = new System.Drawing.Size(109, 30);
            this.cmd_cancel.TabIndex = 0;
            this.cmd_cancel.Text = "Abbrechen";
            this.cmd_cancel.UseVisualStyleBackColor = true;
            this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.label1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(335, 43);
            this.panel3.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(257, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "(1) Bestimmen Sie die Reihenfolge mit den Pfeiltasten\r\n(2) Wählen Sie die zu übernehmenden Listeneinträge";
            // 
            // SelectListOrder
            // 
            this.AcceptButton = this.cmd_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmd_cancel;
            this.ClientSize = new System.Drawing.Size(335, 381);
            this.ControlBox = false;
            this.Controls.Add(this.lvw);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Name = "SelectListOrder";
            this.Text = "Reihenfolge und Auswahl bestimmen";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
