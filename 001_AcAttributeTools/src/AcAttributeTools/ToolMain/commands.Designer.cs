namespace AcAttributeTools.ToolMain
{
    /// <summary>
    /// Befehlsnamen (wie in Commands) und ihre Beschreibungen in der Lademeldung.
    /// </summary>
    internal class commands
    {
        internal static string cmdAttAdd => "AcAttributeAdd";
        internal static string cmdAttAdd_desc => "Attributdefinitionen in einen Block und seine Referenzen übernehmen";
        internal static string cmdAttdefCopy => "AcAttdefCopy";
        internal static string cmdAttdefCopy_desc => "Attributdefinitionen von einem Block in einen anderen kopieren";
        internal static string cmdAttDelete => "AcAttributeDelete";
        internal static string cmdAttDelete_desc => "Attribute löschen, Werte wahlweise als Text erhalten";
        internal static string cmdAttMove => "AcAttributesMove";
        internal static string cmdAttMove_desc => "Attribute in Blockreferenzen verschieben";
        internal static string cmdAttOrder => "AcAttributesOrder";
        internal static string cmdAttOrder_desc => "Reihenfolge der Attribute eines Blocks festlegen";
        internal static string cmdAttToText => "AcAttributesToText";
        internal static string cmdAttToText_desc => "Attribute in Texte umwandeln";
        internal static string cmdAcAttsyncX => "AcAttsyncX";
        internal static string cmdAcAttsyncX_desc => "Blockreferenzen mit den Attributdefinitionen abgleichen (auch dynamische)";
        internal static string cmdAcAttributeToolsUnregister => "Unregister-AcAttributeTools";
        internal static string cmdAcAttributeToolsUnregister_Description => "Automatisches Laden abschalten";
    }
}
