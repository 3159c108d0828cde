using System;
using System.Collections.Generic;
using System.Windows.Forms;

using PELVAVEL.PlanlistenCFG;

namespace AcPlanliste
{
    /// <summary>
    /// Planlistenkopf konfigurieren: der Plankopf wird in der Zeichnung gewählt, seine Attribute werden
    /// in die Liste der übertragenen Attribute verschoben und als plankopfCFG.xml gespeichert.
    /// </summary>
    public class PlanlistenConfig : Form
    {
        private string _blockName;
        private ListView lv_Attribute = new ListView();
        private ListView lv_SelectedAttribute = new ListView();
        private SelectedListView _active = SelectedListView.None;

        public PlanlistenConfig()
        {
            List<string> tags;
            _blockName = Tool.ConfigReadNewBlockDaten(out tags);

            Text = "Planlistenkopf konfigurieren";
            ClientSize = new System.Drawing.Size(460, 330);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label() { Text = "Plankopf: " + (_blockName == "" ? "(kein Block gewählt)" : _blockName), Left = 10, Top = 10, Width = 440 });
            int left = 10;
            foreach (ListView lv in new ListView[] { lv_Attribute, lv_SelectedAttribute })
            {
                lv.SetBounds(left, 35, 190, 250);
                lv.View = View.Details;
                lv.FullRowSelect = true;
                lv.Columns.Add(lv == lv_Attribute ? "Attribute" : "Übertragene Attribute", 185);
                lv.ListViewItemSorter = new LVIComparer(0);
                lv.DoubleClick += (s, e) => MoveItems();
                Controls.Add(lv);
                left += 250;
            }
            lv_Attribute.Enter += (s, e) => _active = SelectedListView.Attribute;
            lv_SelectedAttribute.Enter += (s, e) => _active = SelectedListView.SelectedAttriute;
            foreach (string tag in tags) { lv_Attribute.Items.Add(tag); }

            Button toSelected = new Button() { Text = ">", Left = 210, Top = 120, Width = 40 };
            toSelected.Click += (s, e) => { _active = SelectedListView.Attribute; MoveItems(); };
            Button toAttribute = new Button() { Text = "<", Left = 210, Top = 155, Width = 40 };
            toAttribute.Click += (s, e) => { _active = SelectedListView.SelectedAttriute; MoveItems(); };
            Button save = new Button() { Text = "Speichern", Left = 290, Top = 295, Enabled = _blockName != "" };
            save.Click += (s, e) => { if (Save()) { DialogResult = DialogResult.OK; Close(); } };
            Button cancel = new Button() { Text = "Abbrechen", Left = 375, Top = 295, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { toSelected, toAttribute, save, cancel });
            CancelButton = cancel;
        }

        /// <summary>
        /// Verschiebt die markierten Einträge der aktiven Liste in die andere.
        /// </summary>
        private void MoveItems()
        {
            if (_active == SelectedListView.None) { return; }
            ListView from = _active == SelectedListView.Attribute ? lv_Attribute : lv_SelectedAttribute;
            ListView to = from == lv_Attribute ? lv_SelectedAttribute : lv_Attribute;
            foreach (ListViewItem item in from.SelectedItems)
            {
                from.Items.Remove(item);
                to.Items.Add(item);
            }
            to.Sort();
        }

        /// <summary>
        /// Plankopf und übertragene Attribute als Planlisten-Konfiguration speichern.
        /// </summary>
        internal bool Save()
        {
            List<string> atts = new List<string>();
            foreach (ListViewItem item in lv_SelectedAttribute.Items) { atts.Add(item.Text); }
            return new PlanlistenCFG(_blockName, atts).serialize();
        }
    }
}
