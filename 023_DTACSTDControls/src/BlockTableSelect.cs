/*
 * A Windows Forms user control with three stacked text boxes for a drawing file, a block name and
 * a layer name, each with a button beside it. The file is picked with an open-file dialog, and
 * whenever the file text names an existing file, the block and layer fields and buttons are
 * enabled. The block and layer buttons read that drawing into a separate database while the active
 * document is locked. They collect the names it holds, let the user pick one in a SelTabStyle
 * dialog and write the choice into the matching text box. The TextChanged handler of that box then
 * stores the choice in BlockName or LayerName. The SetText properties override the dialog's
 * captions, and SetDataToControl copies properties set in code into the text boxes.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

#endregion

namespace DT_ACSTD_Controls
{
    public class BlockTableSelect : UserControl
    {
        private IContainer components;
        /// <summary>
        /// An empty string means "not set"; for the four SetText fields it means the SelTabStyle
        /// dialog keeps its own caption.
        /// </summary>
        private string _FileName = "";
        private string _LayerName = "";
        private string _BlockName = "";
        private string _SetTextFormTitle = "";
        private string _SetTextListTitle = "";
        private string _SetTextListTitle2 = "";
        private string _SetTextButtonTitle = "";
        private TextBox txt_SelectedTabelStyle;
        private Button cmd_SelectTableStyle;
        private TextBox txt_SelectedFile;
        private Button cmd_SelctFile;
        private Panel panel1;
        private Panel panel2;
        private OpenFileDialog dlg_openFile;
        private Button cmd_SelectLayer;
        private TextBox txt_SelectedLayer;

        public BlockTableSelect()
        {
            InitializeComponent();
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public string LayerName
        {
            get { return _LayerName; }
            set { _LayerName = value; }
        }

        public string BlockName
        {
            get { return _BlockName; }
            set { _BlockName = value; }
        }

        public string SetTextFormTitle
        {
            get { return _SetTextFormTitle; }
            set { _SetTextFormTitle = value; }
        }

        public string SetTextListTitle
        {
            get { return _SetTextListTitle; }
            set { _SetTextListTitle = value; }
        }

        public string SetTextListTitle2
        {
            get { return _SetTextListTitle2; }
            set { _SetTextListTitle2 = value; }
        }

        public string SetTextButtonTitle
        {
            get { return _SetTextButtonTitle; }
            set { _SetTextButtonTitle = value; }
        }

        /// <summary>
        /// The file is written first, and its TextChanged handler enables or disables the block and
        /// layer fields for that path. The other two boxes write their values straight back to
        /// BlockName and LayerName.
        /// </summary>
        public void SetDataToControl()
        {
            txt_SelectedFile.Text = FileName;
            txt_SelectedTabelStyle.Text = BlockName;
            txt_SelectedLayer.Text = LayerName;
        }

        private void cmd_SelctFile_Click(object sender, EventArgs e)
        {
            // Only an existing file is preselected in the open dialog.
            if (FileName != "")
            {
                if (File.Exists(FileName))
                {
                    dlg_openFile.FileName = FileName;
                }
            }

            if (dlg_openFile.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The chosen file becomes FileName. Writing the text box then re-runs the enable
            // check in txt_SelectedFile_TextChanged.
            FileName = dlg_openFile.FileName;
            txt_SelectedFile.Text = FileName;
        }

        /// <summary>
        /// Does nothing if FileName no longer names an existing file, for example when it was
        /// deleted after the button was enabled.
        /// </summary>
        private void cmd_SelectTableStyle_Click(object sender, EventArgs e)
        {
            if (File.Exists(FileName))
            {
                var adb = HostApplicationServices.WorkingDatabase;
                var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Editor edt = doc.Editor;

                var styles = new List<string>();
                string selectedStyle = "";
                // The active document stays locked while the external drawing is read, and the
                // lock is released when the using block ends.
                using (DocumentLock lock1 = doc.LockDocument())
                {
                    // An empty database, created without default objects and not tied to any open
                    // document, that serves only to read the file.
                    using (var wdb = new Database(false, false))
                    {
                        // Opens the file with read sharing and code-page conversion allowed; a
                        // failure to read throws out of the handler.
                        wdb.ReadDwgFile(FileName, FileShare.Read, true, null);
                        // Records are opened with Open rather than in a transaction, so each one
                        // must be closed by hand after use.
                        using (BlockTable bt = (BlockTable) wdb.BlockTableId.Open(OpenMode.ForRead))
                            foreach (ObjectId objId in bt)
                            {
                                var btr = (BlockTableRecord) objId.Open(OpenMode.ForRead);
                                // Skips anonymous blocks, proxies, layout blocks such as model and
                                // paper space, and blocks that come from attached or overlaid
                                // references. What remains are the named block definitions.
                                if (!btr.IsAnonymous &&
                                    !btr.IsAProxy &&
                                    !btr.IsLayout
                                    && !btr.IsFromExternalReference
                                    && !btr.IsFromOverlayReference
                                    )
                                {
                                    styles.Add(btr.Name);
                                }
                                btr.Close();
                            }
                        // Reads any remaining data from the file and releases the file before the
                        // database is disposed.
                        wdb.CloseInput(true);
                    }
                }
                // An empty list shows an error message instead of the picker dialog.
                if (styles.Count > 0)
                {
                    var frm = new SelTabStyle(styles);
                    if (_SetTextButtonTitle != "")
                    {
                        frm.SetButtenText(_SetTextButtonTitle);
                    }
                    if (_SetTextFormTitle != "")
                    {
                        frm.SetFormTitle(_SetTextFormTitle);
                    }
                    if (_SetTextListTitle != "")
                    {
                        frm.SetListDescription(_SetTextListTitle);
                    }
                    frm.ShowDialog();
                    // Whatever _StyleName holds after the dialog closes is written to the text
                    // box, whose TextChanged handler copies it into BlockName.
                    selectedStyle = frm._StyleName;
                    frm.Dispose();


                    txt_SelectedTabelStyle.Text = selectedStyle;
                }
                else
                {
                    MessageBox.Show("Zeichnung enthält keine TabellenStile!", "TabellenStil wählen",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Runs on every edit, whether typed, set by the file dialog or set by SetDataToControl. A
        /// path to a directory or to a missing file disables the block and layer controls, just as
        /// an empty text does.
        /// </summary>
        private void txt_SelectedFile_TextChanged(object sender, EventArgs e)
        {
            FileName = txt_SelectedFile.Text;
            if (FileName != "")
            {
                if (File.Exists(FileName))
                {
                    txt_SelectedTabelStyle.Enabled = true;
                    txt_SelectedLayer.Enabled = true;
                    cmd_SelectTableStyle.Enabled = true;
                    cmd_SelectLayer.Enabled = true;
                }
                else
                {
                    txt_SelectedTabelStyle.Enabled = false;
                    txt_SelectedLayer.Enabled = false;
                    cmd_SelectTableStyle.Enabled = false;
                    cmd_SelectLayer.Enabled = false;
                }
            }
            else
            {
                txt_SelectedTabelStyle.Enabled = false;
                txt_SelectedLayer.Enabled = false;
                cmd_SelectTableStyle.Enabled = false;
                cmd_SelectLayer.Enabled = false;
            }
        }

        private void txt_SelectedTabelStyle_TextChanged(object sender, EventArgs e)
        {
            BlockName = txt_SelectedTabelStyle.Text;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.txt_SelectedTabelStyle = new System.Windows.Forms.TextBox();
            this.txt_SelectedFile = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmd_SelctFile = new System.Windows.Forms.Button();
            this.cmd_SelectTableStyle = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dlg_openFile = new System.Windows.Forms.OpenFileDialog();
            this.txt_SelectedLayer = new System.Windows.Forms.TextBox();
            this.cmd_SelectLayer = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // txt_SelectedTabelStyle
            // 
            this.txt_SelectedTabelStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SelectedTabelStyle.Enabled = false;
            this.txt_SelectedTabelStyle.Location = new System.Drawing.Point(0, 26);
            this.txt_SelectedTabelStyle.Margin = new System.Windows.Forms.Padding(0);
            this.txt_SelectedTabelStyle.Name = "txt_SelectedTabelStyle";
            this.txt_SelectedTabelStyle.Size = new System.Drawing.Size(244, 20);
            this.txt_SelectedTabelStyle.TabIndex = 5;
            this.txt_SelectedTabelStyle.TextChanged += new System.EventHandler(this.txt_SelectedTabelStyle_TextChanged);
            // 
            // txt_SelectedFile
            // 
            this.txt_SelectedFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SelectedFile.Location = new System.Drawing.Point(0, 0);
            this.txt_SelectedFile.Margin = new System.Windows.Forms.Padding(0);
            this.txt_SelectedFile.Name = "txt_SelectedFile";
            this.txt_SelectedFile.Size = new System.Drawing.Size(244, 20);
            this.txt_SelectedFile.TabIndex = 7;
            this.txt_SelectedFile.TextChanged += new System.EventHandler(this.txt_SelectedFile_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmd_SelectLayer);
            this.panel1.Controls.Add(this.cmd_SelctFile);
            this.panel1.Controls.Add(this.cmd_SelectTableStyle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(244, 0);
            this.panel1.MaximumSize = new System.Drawing.Size(28, 0);
            this.panel1.MinimumSize = new System.Drawing.Size(28, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(28, 75);
            this.panel1.TabIndex = 9;
            // 
            // cmd_SelctFile
            // 
            this.cmd_SelctFile.Image = global::DT_ACSTD_Controls.Properties.Resources._open;
            this.cmd_SelctFile.Location = new System.Drawing.Point(0, -1);
            this.cmd_SelctFile.Name = "cmd_SelctFile";
            this.cmd_SelctFile.Size = new System.Drawing.Size(28, 20);
            this.cmd_SelctFile.TabIndex = 8;
            this.cmd_SelctFile.UseVisualStyleBackColor = true;
            this.cmd_SelctFile.Click += new System.EventHandler(this.cmd_SelctFile_Click);
            // 
            // cmd_SelectTableStyle
            // 
            this.cmd_SelectTableStyle.Enabled = false;
            this.cmd_SelectTableStyle.Image = global::DT_ACSTD_Controls.Properties.Resources.Table;
            this.cmd_SelectTableStyle.Location = new System.Drawing.Point(0, 26);
            this.cmd_SelectTableStyle.Name = "cmd_SelectTableStyle";
            this.cmd_SelectTableStyle.Size = new System.Drawing.Size(28, 20);
            this.cmd_SelectTableStyle.TabIndex = 6;
            this.cmd_SelectTableStyle.UseVisualStyleBackColor = true;
            this.cmd_SelectTableStyle.Click += new System.EventHandler(this.cmd_SelectTableStyle_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txt_SelectedLayer);
            this.panel2.Controls.Add(this.txt_SelectedFile);
            this.panel2.Controls.Add(this.txt_SelectedTabelStyle);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(244, 75);
            this.panel2.TabIndex = 10;
            // 
            // dlg_openFile
            // 
            this.dlg_openFile.DefaultExt = "dwg";
            this.dlg_openFile.Filter = "AutoCAD Drawing|*.dwg|AutoCAD Template|*.dwt";
            // 
            // txt_SelectedLayer
            // 
            this.txt_SelectedLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txt_SelectedLayer.Enabled = false;
            this.txt_SelectedLayer.Location = new System.Drawing.Point(0, 52);
            this.txt_SelectedLayer.Margin = new System.Windows.Forms.Padding(0);
            this.txt_SelectedLayer.Name = "txt_SelectedLayer";
            this.txt_SelectedLayer.Size = new System.Drawing.Size(244, 20);
            this.txt_SelectedLayer.TabIndex = 8;
            this.txt_SelectedLayer.TextChanged += new System.EventHandler(this.txt_SelectedLayer_TextChanged);
            // 
            // cmd_SelectLayer
            // 
            this.cmd_SelectLayer.Enabled = false;
            this.cmd_SelectLayer.Image = global::DT_ACSTD_Controls.Properties.Resources.Table;
            this.cmd_SelectLayer.Location = new System.Drawing.Point(0, 52);
            this.cmd_SelectLayer.Name = "cmd_SelectLayer";
            this.cmd_SelectLayer.Size = new System.Drawing.Size(28, 20);
            this.cmd_SelectLayer.TabIndex = 9;
            this.cmd_SelectLayer.UseVisualStyleBackColor = true;
            this.cmd_SelectLayer.Click += new System.EventHandler(this.cmd_SelectLayer_Click);
            // 
            // BlockTableSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "BlockTableSelect";
            this.Size = new System.Drawing.Size(272, 75);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Keeps LayerName equal to the text box, whether the text is typed or filled from the
        /// layer picker.
        /// </summary>
        private void txt_SelectedLayer_TextChanged(object sender, EventArgs e)
        {
            LayerName = txt_SelectedLayer.Text;
        }

        /// <summary>
        /// Same flow as the block picker but over the layer table. Every layer name is listed
        /// without filtering, and the list caption comes from SetTextListTitle2 instead of
        /// SetTextListTitle.
        /// </summary>
        private void cmd_SelectLayer_Click(object sender, EventArgs e)
        {
            if (File.Exists(FileName))
            {
                var adb = HostApplicationServices.WorkingDatabase;
                var doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                Editor edt = doc.Editor;

                var styles = new List<string>();
                string selectedStyle = "";
                using (DocumentLock lock1 = doc.LockDocument())
                {
                    using (var wdb = new Database(false, false))
                    {
                        // Read errors throw out of the handler, as they do in the block picker.
                        wdb.ReadDwgFile(FileName, FileShare.Read, true, null);
                        using (LayerTable bt = (LayerTable)wdb.LayerTableId.Open(OpenMode.ForRead))
                            foreach (ObjectId objId in bt)
                            {
                                // Each layer record is closed right after its name is read,
                                // because no transaction owns it.
                                var btr = (LayerTableRecord)objId.Open(OpenMode.ForRead);
                                styles.Add(btr.Name);
                                btr.Close();
                            }
                        wdb.CloseInput(true);
                    }
                }
                if (styles.Count > 0)
                {
                    var frm = new SelTabStyle(styles);
                    if (_SetTextButtonTitle != "")
                    {
                        frm.SetButtenText(_SetTextButtonTitle);
                    }
                    if (_SetTextFormTitle != "")
                    {
                        frm.SetFormTitle(_SetTextFormTitle);
                    }
                    if (_SetTextListTitle2 != "")
                    {
                        frm.SetListDescription(_SetTextListTitle2);
                    }
                    frm.ShowDialog();
                    selectedStyle = frm._StyleName;
                    frm.Dispose();

                    // Writing the text box updates LayerName through
                    // txt_SelectedLayer_TextChanged.
                    txt_SelectedLayer.Text = selectedStyle;
                }
                else
                {
                    MessageBox.Show("Zeichnung enthält keine TabellenStile!", "TabellenStil wählen",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
