/*
 * A modal list picker. The constructors store the title, prompt, entries and selection mode. The
 * Load handler fills the list box from the stored entries and applies the mode, and the button
 * closes the form with OK. Results are read from public fields after the form closes: _StyleName
 * holds the first selected text, and _MultiSelectedEntries receives every selected text when the
 * form closes, whichever way it was closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace frmsExtensions
{
    public class SelectListItemDialog : Form
    {
        
        /// <summary>
        /// Read only in the Load handler, so it must be set before the form is shown; true gives
        /// extended multi-selection, false single selection.
        /// </summary>
        bool _AsMultiselect;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox lst_TableStyles;
        private System.Windows.Forms.Label lbl_ListDescription;
        private System.Windows.Forms.Button cmd_selected;

        /// <summary>
        /// Filled in FormClosing and appended to there, never cleared, so each close adds the
        /// current selection again.
        /// </summary>
        public List<string> _MultiSelectedEntries = new List<string>();
        private List<string> _Items = new List<string>();
        /// <summary>
        /// Keeps "Standard" unless the button is clicked while at least one item is selected.
        /// </summary>
        public string _StyleName = "Standard";

        #region Init
        /// <summary>
        /// <para>Erstelle ein Listen-Dialog</para>
        /// </summary>
        /// <param name="_Title">Titel des Formulars</param>
        /// <param name="_Description">Beschreibung bzw. Aufforderung</param>
        /// <param name="_Entries">Liste aller Texte in der Listbox, die ausgewählt werden sollen</param>
        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries)
        {
            mInit(_Title, _Description, _Entries, false);
        }
        /// <summary>
        /// <para>Erstelle ein Listen-Dialog</para>
        /// </summary>
        /// <param name="_Title">Titel des Formulars</param>
        /// <param name="_Description">Beschreibung bzw. Aufforderung</param>
        /// <param name="_Entries">Liste aller Texte in der Listbox, die ausgewählt werden sollen</param>
        public SelectListItemDialog(string _Title, string _Description, List<string> _Entries,bool _MultiSelect)
        {
            mInit(_Title, _Description, _Entries, _MultiSelect);
        }
        /// <summary>
        /// InitializeComponent must run first, because it creates the label whose text is set next.
        /// The entry list is kept by reference and copied into the list box only on Load, so
        /// changes the caller makes before showing the form still appear.
        /// </summary>
        private void mInit(string _Title, string _Description, List<string> _Entries, bool _MultiSelect)
        {
            
            InitializeComponent();
            Text = _Title;
            lbl_ListDescription.Text = _Description;
            _Items = _Entries;
            _AsMultiselect = _MultiSelect;
        }
        /// <summary>
        /// Überschreibt den vordefinierten Text der Schaltfläche.
        /// </summary>
        /// <param name="_newText">Neuer Text für die Schaltfläche</param>
        public void SetButtenText(string _newText)
        {
            // An empty string leaves the current text unchanged; the two setters below follow the
            // same rule.
            if (_newText != "")
            {
                cmd_selected.Text = _newText;
            }
        }
        public void SetListDescription(string _newDescription)
        {
            if (_newDescription != "")
            {
                lbl_ListDescription.Text = _newDescription;
            }
        }
        public void SetFormTitle(string _newTitle)
        {
            if (_newTitle != "")
            {
                this.Text = _newTitle;
            }
        }
        #endregion

        private void SelectListItemDialog_Load(object sender,EventArgs e)
        {
            foreach (string _str in _Items)
            {
                lst_TableStyles.Items.Add(_str);
            }
            if (_AsMultiselect == true)
            {
                lst_TableStyles.SelectionMode = SelectionMode.MultiExtended;
            }
            else
            {
                lst_TableStyles.SelectionMode = SelectionMode.One;
            }
        }
        private void cmd_selected_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            // With several items selected, only the first one in the selection goes into
            // _StyleName; the full set is collected in FormClosing.
            if (lst_TableStyles.SelectedItems.Count > 0)
            {
                _StyleName = (string)lst_TableStyles.SelectedItems[0];
            }
            Close();
        }

        private void lst_TableStyles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button starts disabled, so it can be used only after the selection has changed
            // at least once.
            cmd_selected.Enabled = true;
        }
        private void SelectListItemDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every close reason, including the window's close box, so the selection is
            // collected even when DialogResult is not OK.
            foreach (string _str in lst_TableStyles.SelectedItems)
            {
                _MultiSelectedEntries.Add(_str);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectListItemDialog));
            this.lst_TableStyles = new System.Windows.Forms.ListBox();
            this.lbl_ListDescription = new System.Windows.Forms.Label();
            this.cmd_selected = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lst_TableStyles
            // 
            this.lst_TableStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lst_TableStyles.FormattingEnabled = true;
            this.lst_TableStyles.Location = new System.Drawing.Point(12, 27);
            this.lst_TableStyles.Name = "lst_TableStyles";
            this.lst_TableStyles.Size = new System.Drawing.Size(175, 212);
            this.lst_TableStyles.TabIndex = 0;
            this.lst_TableStyles.SelectedIndexChanged += new System.EventHandler(this.lst_TableStyles_SelectedIndexChanged);
            // 
            // lbl_ListDescription
            // 
            this.lbl_ListDescription.AutoSize = true;
            this.lbl_ListDescription.Location = new System.Drawing.Point(12, 9);
            this.lbl_ListDescription.Name = "lbl_ListDescription";
            this.lbl_ListDescription.Size = new System.Drawing.Size(97, 13);
            this.lbl_ListDescription.TabIndex = 1;
            this.lbl_ListDescription.Text = "Tabellenstil wählen";
            // 
            // cmd_selected
            // 
            this.cmd_selected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmd_selected.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmd_selected.Enabled = false;
            this.cmd_selected.Location = new System.Drawing.Point(99, 245);
            this.cmd_selected.Name = "cmd_selected";
            this.cmd_selected.Size = new System.Drawing.Size(88, 31);
            this.cmd_selected.TabIndex = 2;
            this.cmd_selected.Text = "Übernehmen";
            this.cmd_selected.UseVisualStyleBackColor = true;
            this.cmd_selected.Click += new System.EventHandler(this.cmd_selected_Click);
            // 
            // SelectListItemDialog
            // 
            this.AcceptButton = this.cmd_selected;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(199, 282);
            this.Controls.Add(this.cmd_selected);
            this.Controls.Add(this.lbl_ListDescription);
            this.Controls.Add(this.lst_TableStyles);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(215, 321);
            this.Name = "SelectListItemDialog";
            this.ShowInTaskbar = false;
            this.Text = "Wählen";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectListItemDialog_FormClosing);
            this.Load += new System.EventHandler(this.SelectListItemDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
