using System.Collections.Generic;

namespace DT_ACSTD_Controls
{
    /// <summary>
    /// Auswahl eines Eintrags (Block oder Layer der gewählten Zeichnung); das Ergebnis steht in _StyleName.
    /// </summary>
    internal class SelTabStyle : frmsExtensions.SelectListItemDialog
    {
        public SelTabStyle(List<string> _Entries) : base("Tabellenstil wählen", "Tabellenstil wählen", _Entries)
        {
        }
    }
}
