using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Auswahl eines Tabellenstils der aktuellen Zeichnung; das Ergebnis steht in _StyleName.
    /// </summary>
    internal class SelTabStyle : frmsExtensions.SelectListItemDialog
    {
        public SelTabStyle() : base("Tabellenstil wählen", "Tabellenstil wählen", GetTableStyles())
        {
        }

        private static List<string> GetTableStyles()
        {
            List<string> _styles = new List<string>();
            Database _db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                DBDictionary _dict = (DBDictionary)tr.GetObject(_db.TableStyleDictionaryId, OpenMode.ForRead);
                foreach (DBDictionaryEntry _entry in _dict)
                {
                    _styles.Add(_entry.Key);
                }
                tr.Commit();
            }
            return _styles;
        }
    }
}
