namespace LannoFen.Resources
{
    /// <summary>
    /// Texte der Schlüsselabfrage und der Meldung bei falschem Schlüssel.
    /// </summary>
    internal partial class Res
    {
        internal static string GetPassword { get { return "Schlüssel-Zeichenkette"; } }
        internal static string PasswortFalsch { get { return "Falsches Passwort"; } }
        internal static string ZeichnungNichtEntsperrt { get { return "Zeichnung wird nicht entsperrt!"; } }
    }
}
