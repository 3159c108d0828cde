/*
 * A settings dialog for the image size (16, 24 or 32), a scaling flag ("0" or "1") and the drawing
 * folder, all stored as strings on ToolMain.mInitialize. Load copies the stored values into the
 * controls. OK writes them back and saves the configuration, and clears IsCancel only if the save
 * succeeds. Both buttons hide the form instead of closing it, so the caller can still read
 * IsCancel afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DWGbasedBlockBibo
{
    public class frmDWGBasedBiboSettings : System.Windows.Forms.Form
    {
        System.ComponentModel.IContainer components;
        System.Windows.Forms.GroupBox grp_ImageSize;
        System.Windows.Forms.RadioButton rdb_32;
        System.Windows.Forms.RadioButton rdb_24;
        System.Windows.Forms.RadioButton rdb_16;
        System.Windows.Forms.GroupBox grp_Scaling;
        System.Windows.Forms.RadioButton rdb_ScaleNo;
        System.Windows.Forms.RadioButton rdb_ScaleYes;
        System.Windows.Forms.TextBox txt_path;
        System.Windows.Forms.GroupBox grp_Path;
        System.Windows.Forms.Button cmd_SelectPath;
        System.Windows.Forms.Button cmd_cancel;
        System.Windows.Forms.Button cmd_ok;
        System.Windows.Forms.FolderBrowserDialog sel_Folder;
        public bool IsCancel
        {
            get { return _IsCancel; }
            set { _IsCancel = value; }
        }
        /// <summary>
        /// Starts true, so closing the dialog any way other than a successful OK reports a cancel.
        /// </summary>
        private bool _IsCancel = true;
        public frmDWGBasedBiboSettings()
        {
            InitializeComponent();
        }

        // Load the userdefined settings
        private void frmDWGBasedBiboSettings_Load(object sender, EventArgs e)
        {
            txt_path.Text = ToolMain.mInitialize._DwgPath;

            string ImageSize = ToolMain.mInitialize._ImageSize;
            string Scaling = ToolMain.mInitialize._Scaling;
            // A stored size other than "16", "24" or "32" leaves no size button checked.
            if (ImageSize == "16")
            {
                rdb_16.Checked = true;
            }
            else if (ImageSize == "24")
            {
                rdb_24.Checked = true;
            }
            else if (ImageSize == "32")
            {
                rdb_32.Checked = true;
            }

            if (Scaling == "0")
            {
                rdb_ScaleNo.Checked = true;
            }
            else if (Scaling == "1")
            {
                rdb_ScaleYes.Checked = true;
            }
            return;
            
        }

        // Fill the settings variables and save the settings to file
        private void cmd_ok_Click(object sender, EventArgs e)
        {
            try
            {
                // If no size button is checked, "16" is stored.
                string ImageSize = "16";
                if (rdb_16.Checked)
                {
                    ImageSize = "16";
                }
                else if (rdb_24.Checked)
                {
                    ImageSize = "24";
                }
                else if (rdb_32.Checked)
                {
                    ImageSize = "32";
                }
                ToolMain.mInitialize._ImageSize = ImageSize;

                // If neither scaling button is checked, "0" is stored; ScaleYes is tested last, so
                // it wins if both are checked.
                string Scaling = "0";
                if (rdb_ScaleNo.Checked)
                {
                    Scaling = "0";
                }
                if (rdb_ScaleYes.Checked)
                {
                    Scaling = "1";
                }
                ToolMain.mInitialize._Scaling = Scaling;

                ToolMain.mInitialize._DwgPath = txt_path.Text;

                // The values are assigned to the shared object before saving, so they stay changed
                // in memory even if this save throws.
                ToolMain.mInitialize._CurrentConfig.Save();

                this._IsCancel = false;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Speichern nicht möglich!", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this._IsCancel = true;
            }

            // Hides the form instead of closing it, so the same instance and its IsCancel value
            // stay usable.
            this.Hide();
        }
        // Exit Form and disregard changes
        private void cmd_cancel_Click(object sender, EventArgs e)
        {    
            // hide the form
            this.Hide();
        }

        // Dialog for selecting the drawing path
        private void cmd_SelectPath_Click(object sender, EventArgs e)
        {
            // Starts the folder browser at the current text; a cancelled browser leaves the text
            // unchanged.
            sel_Folder.SelectedPath = txt_path.Text;
            sel_Folder.ShowNewFolderButton = false;
            DialogResult ret = sel_Folder.ShowDialog(this);
            if (ret != DialogResult.Cancel)
            {
                txt_path.Text = sel_Folder.SelectedPath;
            }
        }

        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null)
            {

                components.Dispose();

            }

            base.Dispose(disposing);

        }
        /// <summary>
        /// Texts, positions and sizes come from the form's resources through ApplyResources; the
        /// form is TopMost and has no taskbar button.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDWGBasedBiboSettings));
            this.grp_ImageSize = new System.Windows.Forms.GroupBox();
            this.rdb_32 = new System.Windows.Forms.RadioButton();
            this.rdb_24 = new System.Windows.Forms.RadioButton();
            this.rdb_16 = new System.Windows.Forms.RadioButton();
            this.grp_Scaling = new System.Windows.Forms.GroupBox();
            this.rdb_ScaleNo = new System.Windows.Forms.RadioButton();
            this.rdb_ScaleYes = new System.Windows.Forms.RadioButton();
            this.txt_path = new System.Windows.Forms.TextBox();
            this.grp_Path = new System.Windows.Forms.GroupBox();
            this.cmd_SelectPath = new System.Windows.Forms.Button();
            this.cmd_cancel = new System.Windows.Forms.Button();
            this.cmd_ok = new System.Windows.Forms.Button();
            this.sel_Folder = new System.Windows.Forms.FolderBrowserDialog();
            this.grp_ImageSize.SuspendLayout();
            this.grp_Scaling.SuspendLayout();
            this.grp_Path.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp_ImageSize
            // 
            resources.ApplyResources(this.grp_ImageSize, "grp_ImageSize");
            this.grp_ImageSize.Controls.Add(this.rdb_32);
            this.grp_ImageSize.Controls.Add(this.rdb_24);
            this.grp_ImageSize.Controls.Add(this.rdb_16);
            this.grp_ImageSize.Name = "grp_ImageSize";
            this.grp_ImageSize.TabStop = false;
            // 
            // rdb_32
            // 
            resources.ApplyResources(this.rdb_32, "rdb_32");
            this.rdb_32.Name = "rdb_32";
            this.rdb_32.TabStop = true;
            this.rdb_32.UseVisualStyleBackColor = true;
            // 
            // rdb_24
            // 
            resources.ApplyResources(this.rdb_24, "rdb_24");
            this.rdb_24.Name = "rdb_24";
            this.rdb_24.TabStop = true;
            this.rdb_24.UseVisualStyleBackColor = true;
            // 
            // rdb_16
            // 
            resources.ApplyResources(this.rdb_16, "rdb_16");
            this.rdb_16.Name = "rdb_16";
            this.rdb_16.TabStop = true;
            this.rdb_16.UseVisualStyleBackColor = true;
            // 
            // grp_Scaling
            // 
            resources.ApplyResources(this.grp_Scaling, "grp_Scaling");
            this.grp_Scaling.Controls.Add(this.rdb_ScaleNo);
            this.grp_Scaling.Controls.Add(this.rdb_ScaleYes);
            this.grp_Scaling.Name = "grp_Scaling";
            this.grp_Scaling.TabStop = false;
            // 
            // rdb_ScaleNo
            // 
            resources.ApplyResources(this.rdb_ScaleNo, "rdb_ScaleNo");
            this.rdb_ScaleNo.Name = "rdb_ScaleNo";
            this.rdb_ScaleNo.TabStop = true;
            this.rdb_ScaleNo.UseVisualStyleBackColor = true;
            // 
            // rdb_ScaleYes
            // 
            resources.ApplyResources(this.rdb_ScaleYes, "rdb_ScaleYes");
            this.rdb_ScaleYes.Name = "rdb_ScaleYes";
            this.rdb_ScaleYes.TabStop = true;
            this.rdb_ScaleYes.UseVisualStyleBackColor = true;
            // 
            // txt_path
            // 
            resources.ApplyResources(this.txt_path, "txt_path");
            this.txt_path.Name = "txt_path";
            // 
            // grp_Path
            // 
            resources.ApplyResources(this.grp_Path, "grp_Path");
            this.grp_Path.Controls.Add(this.cmd_SelectPath);
            this.grp_Path.Controls.Add(this.txt_path);
            this.grp_Path.Name = "grp_Path";
            this.grp_Path.TabStop = false;
            // 
            // cmd_SelectPath
            // 
            resources.ApplyResources(this.cmd_SelectPath, "cmd_SelectPath");
            this.cmd_SelectPath.Name = "cmd_SelectPath";
            this.cmd_SelectPath.UseVisualStyleBackColor = true;
            this.cmd_SelectPath.Click += new System.EventHandler(this.cmd_SelectPath_Click);
            // 
            // cmd_cancel
            // 
            resources.ApplyResources(this.cmd_cancel, "cmd_cancel");
            this.cmd_cancel.Name = "cmd_cancel";
            this.cmd_cancel.UseVisualStyleBackColor = true;
            this.cmd_cancel.Click += new System.EventHandler(this.cmd_cancel_Click);
            // 
            // cmd_ok
            // 
            resources.ApplyResources(this.cmd_ok, "cmd_ok");
            this.cmd_ok.Name = "cmd_ok";
            this.cmd_ok.UseVisualStyleBackColor = true;
            this.cmd_ok.Click += new System.EventHandler(this.cmd_ok_Click);
            // 
            // sel_Folder
            // 
            resources.ApplyResources(this.sel_Folder, "sel_Folder");
            // 
            // frmDWGBasedBiboSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmd_ok);
            this.Controls.Add(this.cmd_cancel);
            this.Controls.Add(this.grp_Path);
            this.Controls.Add(this.grp_Scaling);
            this.Controls.Add(this.grp_ImageSize);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDWGBasedBiboSettings";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmDWGBasedBiboSettings_Load);
            this.grp_ImageSize.ResumeLayout(false);
            this.grp_ImageSize.PerformLayout();
            this.grp_Scaling.ResumeLayout(false);
            this.grp_Scaling.PerformLayout();
            this.grp_Path.ResumeLayout(false);
            this.grp_Path.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
