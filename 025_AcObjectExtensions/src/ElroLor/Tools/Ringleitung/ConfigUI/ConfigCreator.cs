using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace ElroLor.Tools.Ringleitung.ConfigUI
{
    /// <summary>
    /// Ordnet den Spaltenüberschriften die Inhalte der Ringleitung zu, nimmt die Einstellungen auf
    /// und speichert die Konfiguration (XML); der Pfad wird in der Zeichnung hinterlegt.
    /// </summary>
    public class ConfigCreator : Form
    {
        internal static readonly string[] Contents = { "Gruppe", "Melder", "Ring-Adresse", "Ring-Reihenfolge", "Raumnummer", "Bezeichnung", "Haus", "Symbol", "SymbolName" };

        private List<string> _fields;
        private Dictionary<string, ComboBox> _contentBoxes = new Dictionary<string, ComboBox>();
        private Dictionary<PropertyInfo, TextBox> _propertyBoxes = new Dictionary<PropertyInfo, TextBox>();

        public ConfigCreator(List<string> _Header, List<string> _Fields)
        {
            _fields = _Fields;
            Text = "Ringleitung - Konfiguration erstellen";
            StartPosition = FormStartPosition.CenterScreen;
            AutoScroll = true;
            int top = 10;
            foreach (string content in Contents)
            {
                ComboBox cb = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Left = 160, Top = top, Width = 220 };
                cb.Items.Add("");
                cb.Items.AddRange(_Header.ToArray());
                cb.SelectedItem = _Header.Find(h => h.Trim().ToUpper() == content.ToUpper()) ?? "";
                Controls.Add(new Label() { Text = content + ":", Left = 10, Top = top + 3, Width = 150 });
                Controls.Add(cb);
                _contentBoxes.Add(content, cb);
                top += 27;
            }
            foreach (PropertyInfo pi in typeof(Config).GetProperties())
            {
                if (!pi.CanWrite) { continue; }
                TextBox tb = new TextBox() { Left = 160, Top = top, Width = 220, Text = pi.PropertyType == typeof(int) ? "0" : "" };
                Controls.Add(new Label() { Text = pi.Name + ":", Left = 10, Top = top + 3, Width = 150 });
                Controls.Add(tb);
                _propertyBoxes.Add(pi, tb);
                top += 27;
            }
            Button save = new Button() { Text = "Speichern...", Left = 200, Top = top + 5, Width = 90 };
            Button cancel = new Button() { Text = "Abbrechen", Left = 295, Top = top + 5, Width = 85, DialogResult = DialogResult.Cancel };
            save.Click += (s, e) =>
            {
                SaveFileDialog sfd = new SaveFileDialog() { Filter = "Ringleitung-Konfiguration (*.xml)|*.xml", DefaultExt = "xml" };
                if (sfd.ShowDialog() == DialogResult.OK && Save(sfd.FileName))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            Controls.Add(save);
            Controls.Add(cancel);
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(400, Math.Min(top + 40, 700));
        }

        /// <summary>
        /// Schreibt die Konfiguration nach _fileName; false bei einer ungültigen Zahl oder einem
        /// Schreibfehler.
        /// </summary>
        internal bool Save(string _fileName)
        {
            List<IdentityField> idfs = new List<IdentityField>();
            foreach (KeyValuePair<string, ComboBox> kvp in _contentBoxes)
            {
                if ((string)kvp.Value.SelectedItem == "" || kvp.Value.SelectedItem == null) { continue; }
                IdentityField idf = new IdentityField();
                idf.Content = kvp.Key;
                idf.SpaltenÜberschrift = (string)kvp.Value.SelectedItem;
                idfs.Add(idf);
            }
            Dictionary<PropertyInfo, object> props = new Dictionary<PropertyInfo, object>();
            foreach (KeyValuePair<PropertyInfo, TextBox> kvp in _propertyBoxes)
            {
                int i;
                if (kvp.Key.PropertyType != typeof(int)) { props.Add(kvp.Key, kvp.Value.Text); }
                else if (int.TryParse(kvp.Value.Text, out i)) { props.Add(kvp.Key, i); }
                else
                {
                    MessageBox.Show(kvp.Key.Name + ": ungültige Zahl \"" + kvp.Value.Text + "\"");
                    return false;
                }
            }
            if (!new Config(_fileName, idfs, _fields, props).serialize()) { return false; }
            AcObjectExtensions.DrawingProperties.dtSetCostumProperties(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase, Config.DwgPropertyName, _fileName, true);
            return true;
        }
    }
}
