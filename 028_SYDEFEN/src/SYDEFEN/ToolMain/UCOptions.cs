using System.ComponentModel;
using System.Windows.Forms;

namespace SYDEFEN.ToolMain
{
    /// <summary>
    /// Registerkarte "civil+plus" im Optionen-Dialog: die Werte der aktuellen Konfiguration; jede
    /// Änderung gilt sofort und wird mit SaveConfig gespeichert.
    /// </summary>
    public class UCOptions : UserControl
    {
        public UCOptions()
        {
            PropertyGrid pgOptions = new PropertyGrid();
            pgOptions.Dock = DockStyle.Fill;
            pgOptions.ToolbarVisible = false;
            pgOptions.SelectedObject = new Optionen();
            pgOptions.PropertyValueChanged += (s, e) => Constants.SaveConfig();
            Controls.Add(pgOptions);
        }

        private class Optionen
        {
            [DisplayName("Markierungsfarbe (ACI)")]
            public short EntityHighlightColor { get { return Constants.EntityHighlightColor; } set { Constants.EntityHighlightColor = value; } }
            [DisplayName("Textfarbe (ACI)")]
            public short TextHighlightColor { get { return Constants.TextHighlightColor; } set { Constants.TextHighlightColor = value; } }
            [DisplayName("Markierungsbreite")]
            public double LineWidth { get { return Constants.LineWidth; } set { Constants.LineWidth = value; } }
            [DisplayName("Texthöhe")]
            public double TextSize { get { return Constants.TextSize; } set { Constants.TextSize = value; } }
            [DisplayName("Neue Zeichnungen verknüpfen")]
            public bool AskForLinkNewDocuments { get { return Constants.AskForLinkNewDocuments; } set { Constants.AskForLinkNewDocuments = value; } }
            [DisplayName("Auswahl nach Einheit filtern")]
            public bool UseElementSelectionFilter { get { return Constants.UseElementSelectionFilter; } set { Constants.UseElementSelectionFilter = value; } }
            [DisplayName("Mengen mit Faktor zulassen")]
            public bool UseFaktorTolerance { get { return Constants.UseFaktorTolerance; } set { Constants.UseFaktorTolerance = value; } }
            [DisplayName("Farben je LV-Position")]
            public bool UseDifferentLVPositionColors { get { return Constants.UseDifferentLVPositionColors; } set { Constants.UseDifferentLVPositionColors = value; } }
            [DisplayName("Rahmenbreite der Farbmarkierung")]
            public int ColorMaskWidth { get { return Constants.ColorMaskWidth; } set { Constants.ColorMaskWidth = value; } }
            [DisplayName("Ribbon-Registerkarte")]
            public string RibbonTabName { get { return Constants.RibbonTabName; } set { Constants.RibbonTabName = value; } }
            [DisplayName("Ribbon-Gruppe")]
            public string RibbonGroupName { get { return Constants.RibbonGroupName; } set { Constants.RibbonGroupName = value; } }
            [DisplayName("Nachkommastellen der Mengen")]
            public int MengenNachkommastellen { get { return Constants.MengenNachkommastellen; } set { Constants.MengenNachkommastellen = value; } }
        }
    }
}
