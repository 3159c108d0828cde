using System.Drawing;

namespace ElroLor.Properties
{
    /// <summary>
    /// Bilder des Tools: cmdIcon ist das Befehlssymbol der Lademeldung und der Ribbon-Schaltflächen
    /// (eingebettet als cmdIcon.png, ein leerer Platzhalter).
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap cmdIcon
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("cmdIcon.png")); }
        }
    }
}
