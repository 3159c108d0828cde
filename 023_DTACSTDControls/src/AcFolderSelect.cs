/*
 * A Windows Forms user control that pairs a text box with a button that opens a folder browser,
 * and keeps the chosen path in FolderName. Typing in the text box writes FolderName through the
 * TextChanged handler. The button seeds the dialog from FolderName, then writes the picked path
 * back with a trailing backslash. Setting FolderName from code does not touch the text box, so
 * SetDataToControl must be called afterwards to show it.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace DT_ACSTD_Controls
{
    public class AcFolderSelect : UserControl
    {
        private IContainer components;
        private Button cmd_SelctFile;
        private TextBox txt_SelectedFile;
        private OpenFileDialog dlg_openFile;
        /// <summary>
        /// Caption shown in the folder dialog unless DescriptionText is changed before the button
        /// is clicked.
        /// </summary>
        private string _DescriptionText = "Bitte wählen Sie ein Verzeichnis";
        private string _FolderName = "";
        private bool _ShowCreateNewFolderButton;
        private FolderBrowserDialog dlg_FolderSelect;

        public AcFolderSelect()
        {
            InitializeComponent();
        }

        public string DescriptionText
        {
            get { return _DescriptionText; }
            set { _DescriptionText = value; }
        }

        public bool ShowCreateNewFolderButton
        {
            get { return _ShowCreateNewFolderButton; }
            set { _ShowCreateNewFolderButton = value; }
        }

        public string FolderName
        {
            get { return _FolderName; }
            set { _FolderName = value; }
        }

        /// <summary>
        /// Pushes FolderName into the text box; the resulting TextChanged writes the same value
        /// back to FolderName.
        /// </summary>
        public void SetDataToControl()
        {
            txt_SelectedFile.Text = FolderName;
        }

        private void cmd_SelctFile_Click(object sender, EventArgs e)
        {
            // Only an existing directory is preselected; otherwise the dialog opens at whatever
            // SelectedPath it already holds.
            if (_FolderName != "")
            {
                if (Directory.Exists(_FolderName))
                {
                    dlg_FolderSelect.SelectedPath = _FolderName;
                }
            }
            dlg_FolderSelect.ShowNewFolderButton = ShowCreateNewFolderButton;
            dlg_FolderSelect.Description = DescriptionText;
            // On cancel FolderName and the text box stay unchanged.
            if (dlg_FolderSelect.ShowDialog(this) != DialogResult.OK) { return; }
            FolderName = dlg_FolderSelect.SelectedPath;
            // "C:\Data" becomes "C:\Data\", while a drive root such as "C:\" already ends with a
            // backslash and is kept as is.
            if (!FolderName.EndsWith(@"\"))
            {
                FolderName = FolderName + @"\";
            }
            txt_SelectedFile.Text = FolderName;
        }

        /// <summary>
        /// Text typed by hand is stored as is, without the trailing backslash that the dialog path
        /// adds.
        /// </summary>
        private void txt_SelectedFile_TextChanged(object sender, EventArgs e)
        {
            FolderName = txt_SelectedFile.Text;
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txt_SelectedFile = new System.Windows.Forms.TextBox();
            this.dlg_openFile = new System.Windows.Forms.OpenFileDialog();
            this.cmd_SelctFile = new System.Windows.Forms.Button();
            this.dlg_FolderSelect = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // txt_SelectedFile
            // 
            this.txt_SelectedFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_SelectedFile.Location = new System.Drawing.Point(0, 0);
            this.txt_SelectedFile.Margin = new System.Windows.Forms.Padding(0);
            this.txt_SelectedFile.Name = "txt_SelectedFile";
            this.txt_SelectedFile.Size = new System.Drawing.Size(171, 20);
            this.txt_SelectedFile.TabIndex = 3;
            this.txt_SelectedFile.TextChanged += new System.EventHandler(this.txt_SelectedFile_TextChanged);
            // 
            // cmd_SelctFile
            // 
            this.cmd_SelctFile.Dock = System.Windows.Forms.DockStyle.Right;
            this.cmd_SelctFile.Image = global::DT_ACSTD_Controls.Properties.Resources._open;
            this.cmd_SelctFile.Location = new System.Drawing.Point(171, 0);
            this.cmd_SelctFile.Name = "cmd_SelctFile";
            this.cmd_SelctFile.Size = new System.Drawing.Size(28, 20);
            this.cmd_SelctFile.TabIndex = 4;
            this.cmd_SelctFile.UseVisualStyleBackColor = true;
            this.cmd_SelctFile.Click += new System.EventHandler(this.cmd_SelctFile_Click);
            // 
            // AcFolderSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txt_SelectedFile);
            this.Controls.Add(this.cmd_SelctFile);
            this.Name = "AcFolderSelect";
            this.Size = new System.Drawing.Size(199, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
