using System.Drawing;

namespace DT_ACSTD_Controls.Properties
{
    /// <summary>
    /// Bilder der Datei- und Tabellenschaltflächen (leere Platzhalter).
    /// </summary>
    internal class Resources
    {
        internal static Bitmap _open { get { return new Bitmap(16, 16); } }
        internal static Bitmap Table { get { return new Bitmap(16, 16); } }
    }
}
