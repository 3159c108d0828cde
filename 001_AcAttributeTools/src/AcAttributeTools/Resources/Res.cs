namespace AcAttributeTools.Resources
{
    /// <summary>
    /// Texte der Attributwerkzeuge: Eingabeaufforderungen, Schlüsselwörter (je ein Wort) und Meldungen.
    /// </summary>
    internal partial class Res
    {
        internal static string edAll => "Alle";
        internal static string edModelSpace => "Modellbereich";
        internal static string edPaperSpace => "Papierbereich";
        internal static string edYes => "Ja";
        internal static string edNo => "Nein";
        internal static string edSelected => "Gewähltes";
        internal static string Attributes => "Attribute";
        internal static string edSelInsertsAttributesAdd => "\nBlockreferenz wählen, deren Block Attribute erhalten soll";
        internal static string edSelectInsertOrAttDefinition => "\nBlockreferenz oder Attributdefinition wählen, deren Attribute übernommen werden";
        internal static string edNoInsertSelectRetry => "Keine Blockreferenz gewählt. Erneut versuchen!";
        internal static string edNoInsertOrAttdefSelected => "Keine Blockreferenz oder Attributdefinition gewählt. Erneut versuchen!";
        internal static string edSelectInsertExample => "Blockreferenz wählen, deren Attribute sortiert werden";
        internal static string edSelectBlockReference => "Blockreferenz wählen";
        internal static string edNoBlockSelect => "Keine Blockreferenz gewählt!";
        internal static string edSelectInsertOrAttributeForDelete => "Blockreferenz oder Attribut zum Löschen wählen";
        internal static string edSelectInsertOrAttributeForTextConvert => "Blockreferenz oder Attribut zum Umwandeln in Text wählen";
        internal static string edNoSelectInsertOrAttributes => "Keine Blockreferenz und kein Attribut gewählt.";
        internal static string edDeleteAllAttributes => "Alle Attribute des Blocks löschen?";
        internal static string edPreserveAttsToText => "Attributwerte als Text erhalten?";
        internal static string edAttToTextAll => "Alle Attribute des Blocks in Text umwandeln?";
        internal static string edAttToTextAllOrSingle => "Alle Attribute in Text umwandeln, oder nur das gewählte Attribut?";
        internal static string edConvertOnlySelectedorAllOfReferencies => "Nur diese Referenz umwandeln? ({0}: alle Referenzen des Blocks {1})";
        internal static string edDeleteAllAttributesConvertet => "Umgewandelte Attribute und ihre Definitionen löschen?";
        internal static string edSelectAttributesForMoving => "\nZu verschiebendes Attribut wählen (Esc beendet die Auswahl)";
        internal static string edSelectInsertForMoving => "\nBlockreferenz wählen, deren Attribute verschoben werden";
        internal static string edUseLastSelection => "Letzte Attributauswahl verwenden?";
        internal static string edNoSelectAttributs => "Es wurden keine Attribute gewählt!";
        internal static string edNoValidSelection => "Keine gültige Auswahl!";
        internal static string edCancel => "Der Befehl wird abgebrochen.";
        internal static string edInsertPoint => "Neue Lage der Attribute angeben";
        internal static string edDeleteMissingAttributes => "Attribute ohne Definition löschen?";
        internal static string edAddNewAttributes => "Fehlende Attribute hinzufügen?";
        internal static string edDelete => "Löschen";
        internal static string msgAttdefinitionalreadyExist => "Die Attributdefinition {0} ist im Zielblock schon vorhanden!";
        internal static string msgAttributdefinitionOfBlock => "Attributdefinitionen des Zielblocks können nicht entfernt werden!";
        internal static string msgDeleteAddedAttributdefinitions => "Die hinzugefügten Attributdefinitionen ebenfalls entfernen?";
    }
}
