using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElroLor.Tools.Ringleitung.ConfigUI
{
    /// <summary>
    /// Auswahl der Überschriftenzeile (erste 10 Zeilen der Excel-Datei) und der Spalten, die als
    /// Attribute übernommen werden.
    /// </summary>
    public class RowSelectorForm : Form
    {
        private List<List<string>> _rows;
        private ListBox lst_Rows = new ListBox();
        private CheckedListBox clst_Fields = new CheckedListBox();

        public RowSelectorForm(List<List<string>> _Rows)
        {
            _rows = _Rows;
            Text = "Überschriftenzeile wählen";
            ClientSize = new System.Drawing.Size(520, 420);
            StartPosition = FormStartPosition.CenterScreen;
            Label lbl1 = new Label() { Text = "Zeile mit den Spaltenüberschriften:", Left = 10, Top = 8, Width = 500 };
            lst_Rows.SetBounds(10, 28, 500, 150);
            for (int i = 0; i < _rows.Count; i++) { lst_Rows.Items.Add((i + 1).ToString() + ": " + string.Join(" | ", _rows[i].ToArray())); }
            lst_Rows.SelectedIndexChanged += (s, e) =>
            {
                clst_Fields.Items.Clear();
                foreach (string f in _rows[lst_Rows.SelectedIndex]) { clst_Fields.Items.Add(f, true); }
            };
            Label lbl2 = new Label() { Text = "Spalten als Attribute übernehmen:", Left = 10, Top = 185, Width = 500 };
            clst_Fields.SetBounds(10, 205, 500, 170);
            Button ok = new Button() { Text = "OK", Left = 350, Top = 385, DialogResult = DialogResult.OK };
            Button cancel = new Button() { Text = "Abbrechen", Left = 435, Top = 385, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lbl1, lst_Rows, lbl2, clst_Fields, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            if (_rows.Count > 0) { lst_Rows.SelectedIndex = 0; }
        }

        public List<string> getSelectedHeader()
        {
            return lst_Rows.SelectedIndex < 0 ? new List<string>() : _rows[lst_Rows.SelectedIndex];
        }

        public List<string> getInputtedFields()
        {
            List<string> fields = new List<string>();
            foreach (object f in clst_Fields.CheckedItems) { fields.Add((string)f); }
            return fields;
        }
    }
}
