/*
 * A dialog that lists strings, lets the user reorder them with up and down buttons, and returns
 * the rows left selected. Moves swap only the Text of neighbouring rows and then reselect the
 * moved rows, so the selection follows the block. OK stays disabled while nothing is selected. On
 * OK, the selected texts are copied into ReturnValues in their current order.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace frmsExtensions
{
    public class SelectListOrder : Form
    {
        IContainer components;


        ListView lvw;
        Panel panel1;
        Button cmd_up;
        Panel panel2;
        Panel panel3;
        Label label1;
        Button cmd_down;
        Button cmd_ok;
        Button cmd_cancel;
        ColumnHeader lvw_Header;
        /// <summary>
        /// Cleared and refilled by cmd_ok_Click with the selected texts, top to bottom.
        /// </summary>
        public List<string> ReturnValues
        {
            get { return _ReturnValues; }
            set { _ReturnValues = value; }
        }

        private List<string> _ReturnValues = new List<string>();


        public SelectListOrder()
        {
            InitializeComponent();
        }

        public SelectListOrder(String _HeaderText, List<String> _Values)
        {
            InitializeComponent();
            lvw_Header.Text = _HeaderText;
            foreach (String item in _Values)
            {
                lvw.Items.Add(item);
            }
        }

        /// <summary>
        /// _AdTitel goes before the designer title with a colon: "Export" gives "Export: " plus
        /// that title, while an empty string leaves the title unchanged.
        /// </summary>
        public SelectListOrder(String _HeaderText, List<String> _Values, String _AdTitel)
        {
            InitializeComponent();
            _AdTitel = _AdTitel + (_AdTitel != "" ? ": " : "");
            this.Text = _AdTitel + this.Text;
            lvw_Header.Text = _HeaderText;
            foreach (String item in _Values)
            {
                lvw.Items.Add(item);
            }
        }

        /// <summary>
        /// Moves the block only if the topmost selected row is not row 0. Rows are handled in
        /// ascending order, so each swap pushes the row above down past the block. E.g. A B C D
        /// with C and D selected becomes C D B A? No: C swaps with B (A C B D), then D with B (A C
        /// D B).
        /// </summary>
        private void cmd_up_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                int MinIndex = int.MaxValue;
                List<int> SelectedIndexList = new List<int>();
                foreach (int item in lvw.SelectedIndices)
                {
                    if (item < MinIndex)
                        MinIndex = item;
                    SelectedIndexList.Add(item);
                }
                SelectedIndexList.Sort();
                MinIndex--;
                if (MinIndex >= 0)
                {
                    lvw.SelectedItems.Clear();
                    foreach (int Index in SelectedIndexList)
                    {
                        int NewIndex = Index - 1;
                        if (NewIndex >= 0)
                        {
                            string Item_Index = lvw.Items[Index].Text;
                            string Item_NewIndex = lvw.Items[NewIndex].Text;
                            lvw.Items[NewIndex].Text = Item_Index;
                            lvw.Items[NewIndex].Selected = true;
                            lvw.Items[Index].Text = Item_NewIndex;
                        }
                    }
                }
            }
            lvw.Select();
        }

        /// <summary>
        /// Mirror of cmd_up_Click: nothing moves if the last row is selected. Rows are handled from
        /// highest to lowest, so A B C D with A and B selected becomes A C B D, then C A B D.
        /// </summary>
        private void cmd_down_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                int MaxIndex = int.MinValue;
                List<int> SelectedIndexList = new List<int>();
                foreach (int item in lvw.SelectedIndices)
                {
                    if (item > MaxIndex)
                        MaxIndex = item;
                    SelectedIndexList.Add(item);
                }
                SelectedIndexList.Sort();
                SelectedIndexList.Reverse();
                MaxIndex++;
                if (MaxIndex < lvw.Items.Count)
                {
                    lvw.SelectedItems.Clear();
                    foreach (int Index in SelectedIndexList)
                    {
                        int NewIndex = Index + 1;
                        if (NewIndex < lvw.Items.Count)
                        {
                            string Item_Index = lvw.Items[Index].Text;
                            string Item_NewIndex = lvw.Items[NewIndex].Text;
                            lvw.Items[NewIndex].Text = Item_Index;
                            lvw.Items[NewIndex].Selected = true;
                            lvw.Items[Index].Text = Item_NewIndex;
                        }
                    }
                }
            }
            lvw.Select();
        }

        /// <summary>
        /// Hides and closes the form after filling ReturnValues.
        /// </summary>
        private void cmd_ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            _ReturnValues.Clear();
            foreach (ListViewItem item in lvw.Items)
            {
                if (item.Selected)
                    _ReturnValues.Add(item.Text);
            }
            this.Hide();
            this.Close();
        }

        /// <summary>
        /// The button is also the form's CancelButton with DialogResult.Cancel, so the dialog
        /// closes and ReturnValues is not touched.
        /// </summary>
        private void cmd_cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Also runs while the move buttons clear and reselect rows, and ends enabled again once a
        /// row is reselected.
        /// </summary>
        private void lvw_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmd_ok.Enabled = false;
            foreach (ListViewItem item in lvw.Items)
            {
                if (item.Selected)
                {
                    cmd_ok.Enabled = true;
                    break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectListOrder));
            this.lvw = new System.Windows.Forms.ListView();
            this.lvw_Header = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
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
            this.lvw_Header.Width = 280;
            this.panel1.Controls.Add(this.cmd_down);
            this.panel1.Controls.Add(this.cmd_up);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(292, 43);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(43, 297);
            this.panel1.TabIndex = 1;
            this.cmd_down.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmd_down.Image = ((System.Drawing.Image)(resources.GetObject("cmd_down.Image")));
            this.cmd_down.Location = new System.Drawing.Point(6, 138);
            this.cmd_down.Name = "cmd_down";
            this.cmd_down.Size = new System.Drawing.Size(30, 25);
            this.cmd_down.TabIndex = 0;
            this.cmd_down.UseVisualStyleBackColor = true;
            this.cmd_down.Click += new System.EventHandler(this.cmd_down_Click);
            this.cmd_up.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cmd_up.Image = ((System.Drawing.Image)(resources.GetObject("cmd_up.Image")));
            this.cmd_up.Location = new System.Drawing.Point(6, 107);
            this.cmd_up.Name = "cmd_up";
            this.cmd_up.Size = new System.Drawing.Size(30, 25);
            this.cmd_up.TabIndex = 0;
            this.cmd_up.UseVisualStyleBackColor = true;
            this.cmd_up.Click += new System.EventHandler(this.cmd_up_Click);
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.cmd_ok);
            this.panel2.Controls.Add(this.cmd_cancel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 340);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(335, 41);
            this.panel2.TabIndex = 2;
            this.cmd_ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_ok.Enabled = false;
            this.cmd_ok.Location = new System.Drawing.Point(219, 4);
            this.cmd_ok.Name = "cmd_ok";
            this.cmd_ok.Size = new System.Drawing.Size(109, 30);
            this.cmd_ok.TabIndex = 0;
            this.cmd_ok.Text = "Übernehmen";
            this.cmd_ok.UseVisualStyleBackColor = true;
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            this.cmd_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmd_cancel.Location = new System.Drawing.Point(3, 4);
            this.cmd_cancel.Name = "cmd_cancel";
            this.cmd_cancel.Size = new System.Drawing.Size(109, 30);
            this.cmd_cancel.TabIndex = 0;
            this.cmd_cancel.Text = "Abbrechen";
            this.cmd_cancel.UseVisualStyleBackColor = true;
            this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(335, 43);
            this.panel3.TabIndex = 3;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(257, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "(1) Bestimmen Sie die Reihenfolge mit den Pfeiltasten\r\n(2) Wählen Sie die zu über" +
                "nehmenden Listeneinträge";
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
    }
}
