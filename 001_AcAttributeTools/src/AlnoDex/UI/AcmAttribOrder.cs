/*
 * Modal dialog that shows a list of strings in a single-column list and lets the user reorder them
 * with up and down buttons. A move swaps the text of the selected row with its neighbour instead
 * of moving the row, and carries the selection along. OK copies every row's text, top to bottom,
 * into ReturnValues. Cancel leaves ReturnValues as it was, empty unless a caller has set it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AcAttributeTools.Resources;

namespace AlnoDex.UI
{
    public class AcmAttribOrder : Form
    {
        private List<string> _ReturnValues = new List<string>();
        public List<string> ReturnValues
        {
            get { return _ReturnValues; }
            set { _ReturnValues = value; }
        }
        public AcmAttribOrder()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rows are added in the given order, and the header text replaces the column title set in
        /// the designer.
        /// </summary>
        public AcmAttribOrder(string _HeaderText, List<string> _Values)
        {
            InitializeComponent();
            lvw_Header.Text = _HeaderText;
            foreach(string _Item in _Values)
            {
                lvw.Items.Add(_Item);
            }
        }
        /// <summary>
        /// With MultiSelect off, SelectedIndices[0] is the only selected row. Example: rows A, B, C
        /// with B selected become B, A, C with B selected in row 0; at the top row nothing moves.
        /// </summary>
        private void cmd_up_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                int _intOldIndex = lvw.SelectedIndices[0];
                int _intNewIndex = _intOldIndex - 1;

                if (_intNewIndex >= 0)
                {
                    lvw.SelectedItems.Clear();

                    string _strOldValue = lvw.Items[_intOldIndex].Text;
                    string _strNewValue = lvw.Items[_intNewIndex].Text;

                    lvw.Items[_intNewIndex].Text = _strOldValue;
                    lvw.Items[_intNewIndex].Selected = true;
                    lvw.Items[_intOldIndex].Text = _strNewValue;
                }
            }

            // Gives focus back to the list so the selection stays highlighted after a button
            // click.
            lvw.Select();
        }

        private void cmd_down_Click(object sender, EventArgs e)
        {
            if (lvw.SelectedIndices.Count > 0)
            {
                int _intOldIndex = lvw.SelectedIndices[0];
                int _intNewIndex = _intOldIndex + 1;

                // The last row cannot move down.
                if (_intNewIndex < lvw.Items.Count)
                {
                    lvw.SelectedItems.Clear();

                    string _strOldValue = lvw.Items[_intOldIndex].Text;
                    string _strNewValue = lvw.Items[_intNewIndex].Text;

                    lvw.Items[_intNewIndex].Text = _strOldValue;
                    lvw.Items[_intNewIndex].Selected = true;
                    lvw.Items[_intOldIndex].Text = _strNewValue;
                }
            }

            lvw.Select();
        }

        private void cmd_ok_Click(object sender, EventArgs e)
        {
            // Setting DialogResult makes ShowDialog return OK to the caller.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            _ReturnValues.Clear();
            foreach (ListViewItem _lwI in lvw.Items)
            {
                _ReturnValues.Add(_lwI.Text);
            }
            this.Hide();
            this.Close();
        }

        private void cmd_cancel_Click(object sender, EventArgs e)
        {
            // The designer also sets this button's DialogResult and makes it the form's
            // CancelButton, so Esc closes with Cancel as well; with ControlBox off these buttons
            // are the only ways out.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AcmAttribOrder));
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
            resources.ApplyResources(this.lvw, "lvw");
            this.lvw.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.lvw_Header});
            this.lvw.FullRowSelect = true;
            this.lvw.MultiSelect = false;
            this.lvw.Name = "lvw";
            this.lvw.UseCompatibleStateImageBehavior = false;
            this.lvw.View = System.Windows.Forms.View.Details;
            // 
            // lvw_Header
            // 
            resources.ApplyResources(this.lvw_Header, "lvw_Header");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.cmd_down);
            this.panel1.Controls.Add(this.cmd_up);
            this.panel1.Name = "panel1";
            // 
            // cmd_down
            // 
            resources.ApplyResources(this.cmd_down, "cmd_down");
            this.cmd_down.Image = global::AcAttributeTools.Properties.Resources.Pfeil_down;
            this.cmd_down.Name = "cmd_down";
            this.cmd_down.UseVisualStyleBackColor = true;
            this.cmd_down.Click += new System.EventHandler(this.cmd_down_Click);
            // 
            // cmd_up
            // 
            resources.ApplyResources(this.cmd_up, "cmd_up");
            this.cmd_up.Image = global::AcAttributeTools.Properties.Resources.Pfeil_up;
            this.cmd_up.Name = "cmd_up";
            this.cmd_up.UseVisualStyleBackColor = true;
            this.cmd_up.Click += new System.EventHandler(this.cmd_up_Click);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.cmd_ok);
            this.panel2.Controls.Add(this.cmd_cancel);
            this.panel2.Name = "panel2";
            // 
            // cmd_ok
            // 
            resources.ApplyResources(this.cmd_ok, "cmd_ok");
            this.cmd_ok.Name = "cmd_ok";
            this.cmd_ok.UseVisualStyleBackColor = true;
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            // 
            // cmd_cancel
            // 
            resources.ApplyResources(this.cmd_cancel, "cmd_cancel");
            this.cmd_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmd_cancel.Name = "cmd_cancel";
            this.cmd_cancel.UseVisualStyleBackColor = true;
            this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.label1);
            this.panel3.Name = "panel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AcmAttribOrder
            // 
            this.AcceptButton = this.cmd_ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmd_cancel;
            this.ControlBox = false;
            this.Controls.Add(this.lvw);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Name = "AcmAttribOrder";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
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
    }
}
