using ElroLor.Tools.Dosenbeschriftung.Logik;

namespace ElroLor.Tools.Dosenbeschriftung
{
    /// <summary>
    /// Dosenbeschriftung: hält die Einstellungen der Sitzung, mit denen die Palette
    /// (UI.wpfDosenbeschriftung) arbeitet.
    /// </summary>
    public class Commands
    {
        internal static cDwgDBSData _Data;

        /// <summary>
        /// Beim Laden: Einstellungen mit den Vorgaben anlegen.
        /// </summary>
        public static void Initialize()
        {
            _Data = new cDwgDBSData();
        }
    }
}
