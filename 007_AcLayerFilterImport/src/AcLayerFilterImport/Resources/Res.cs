namespace AcLayerFilterImport.Resources
{
    /// <summary>
    /// Titel des Tools und Beschreibungen seiner Befehle in der Lademeldung.
    /// </summary>
    internal partial class Res
    {
        internal static string Title { get { return "AcLayerFilterImport - Layerfilter aus anderen Zeichnungen importieren"; } }
        internal static string AcLayerFilterImport { get { return "Layerfilter aus einer Zeichnung importieren"; } }
        internal static string AcLayerFilterList { get { return "Layerfilter der Zeichnung auflisten"; } }
    }
}
