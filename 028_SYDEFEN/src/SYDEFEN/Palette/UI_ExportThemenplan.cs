using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SYDEFEN.Palette
{
    /// <summary>
    /// Dialog für den Themenplan: Export der verknüpften Objekte als Block in die Zeichnung oder als
    /// eigene Zeichnung, mit Layer-, GAEB-Daten- und Objekt-Optionen. Der Blockname "&lt;AUTO&gt;"
    /// bildet den Namen aus der OZ.
    /// </summary>
    public class UI_ExportThemenplan : Form
    {
        public enum ExportTarget { Drawing, Block }
        public enum ExportDataHandling { Keep, DeleteGaebExports, DeleteGaebOriginals }
        public enum ExportLayerHandling { Keep, NameLV }
        public enum ExportObjectHandling { Keep, Delete }

        private RadioButton rbDrawing = new RadioButton();
        private RadioButton rbBlock = new RadioButton();
        private TextBox tbFilename = new TextBox();
        private TextBox tbBlockname = new TextBox();
        private ComboBox cbExportData = new ComboBox();
        private CheckBox chkLayerLV = new CheckBox();
        private CheckBox chkColorLayerLV = new CheckBox();
        private CheckBox chkDeleteObjects = new CheckBox();
        private List<string> _ExistingBlocks = new List<string>();

        public ExportTarget Export { get { return rbBlock.Checked ? ExportTarget.Block : ExportTarget.Drawing; } }
        public string Filename { get { return tbFilename.Text; } }
        public string Blockname { get { return tbBlockname.Text; } }
        public ExportDataHandling ExportData { get { return (ExportDataHandling)cbExportData.SelectedIndex; } }
        public ExportLayerHandling ExportLayer { get { return chkLayerLV.Checked ? ExportLayerHandling.NameLV : ExportLayerHandling.Keep; } }
        public bool ColorLayerLV { get { return chkColorLayerLV.Checked; } }
        public ExportObjectHandling ExportObject { get { return chkDeleteObjects.Checked ? ExportObjectHandling.Delete : ExportObjectHandling.Keep; } }

        /// <summary>
        /// Eine LV-Position: Vorgabe des Dateinamens und die vorhandenen Blöcke zur Prüfung des
        /// Blocknamens.
        /// </summary>
        public UI_ExportThemenplan(string _OZ, string _Filename, List<string> _Blocks)
            : this(false)
        {
            Text += " " + _OZ;
            tbFilename.Text = _Filename;
            _ExistingBlocks = _Blocks;
        }

        /// <summary>
        /// Mehrere LV-Positionen: jede wird in eine Zeichnung mit ihrer OZ im Namen exportiert.
        /// </summary>
        public UI_ExportThemenplan(bool _Multi)
        {
            Text = "Themenplan";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            rbDrawing.Text = "Als Zeichnung exportieren";
            rbBlock.Text = "Als Block in die Zeichnung einfügen";
            rbDrawing.AutoSize = rbBlock.AutoSize = chkLayerLV.AutoSize = chkColorLayerLV.AutoSize = chkDeleteObjects.AutoSize = true;
            rbDrawing.Checked = true;
            tbFilename.Width = tbBlockname.Width = cbExportData.Width = 360;
            tbFilename.Enabled = !_Multi;
            tbBlockname.Text = "<AUTO>";
            cbExportData.DropDownStyle = ComboBoxStyle.DropDownList;
            cbExportData.Items.AddRange(new object[] { "GAEB-Daten beibehalten", "GAEB-Daten aus dem Export entfernen", "GAEB-Daten aus den Originalen entfernen" });
            cbExportData.SelectedIndex = 0;
            chkLayerLV.Text = "Layer je LV-Position (<OZ>_<Layer>)";
            chkColorLayerLV.Text = "Layerfarbe aus der LV-Position";
            chkDeleteObjects.Text = "Originale löschen";

            Button btnOK = new Button();
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Abbrechen";
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            FlowLayoutPanel pnl = new FlowLayoutPanel();
            pnl.FlowDirection = FlowDirection.TopDown;
            pnl.AutoSize = true;
            pnl.Padding = new Padding(8);
            pnl.Controls.AddRange(new Control[] { rbDrawing, new Label { Text = _Multi ? "Dateiname: <Zeichnung>_<OZ>.dwg" : "Dateiname:", AutoSize = true }, tbFilename,
                rbBlock, new Label { Text = "Blockname:", AutoSize = true }, tbBlockname, cbExportData, chkLayerLV, chkColorLayerLV, chkDeleteObjects, btnOK, btnCancel });
            Controls.Add(pnl);
        }

        /// <summary>
        /// Ein Blockname, der schon in der Zeichnung steht, und ein leerer Dateiname werden nicht
        /// angenommen.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (Export == ExportTarget.Block && _ExistingBlocks.Exists(b => b.Equals(Blockname, StringComparison.OrdinalIgnoreCase)))
            {
                MessageBox.Show("Block \"" + Blockname + "\" existiert bereits.", Text);
                return;
            }
            if (Export == ExportTarget.Drawing && tbFilename.Enabled && Filename.Trim() == "")
            {
                MessageBox.Show("Bitte einen Dateinamen angeben.", Text);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
