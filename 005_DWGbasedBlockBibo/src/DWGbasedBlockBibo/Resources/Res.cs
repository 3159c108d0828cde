namespace DWGbasedBlockBibo.Resources
{
    /// <summary>
    /// Texte der Blockbibliothek.
    /// </summary>
    internal partial class Res
    {
        internal static string PanelTitel => "Blockbibliothek";
        internal static string Suchen => "Suchen";
        internal static string Struktur => "Struktur";
        internal static string Settings => "Einstellungen";
        internal static string RestartAutoCAD => "Bitte starten Sie AutoCAD neu, um die Einstellungen zu übernehmen!";
        internal static string BlockNoFound => "Der Block wurde in der Zeichnung nicht gefunden!";
        internal static string LicenseInProgress => "Die Lizenzprüfung läuft noch. Bitte versuchen Sie es gleich noch einmal.";
    }
}
