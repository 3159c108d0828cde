using System.Drawing;

namespace ElroLor.Properties
{
    /// <summary>
    /// Bilder der Datei- und Ordnerschaltflächen (leere Platzhalter).
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap _open { get { return new Bitmap(16, 16); } }
        internal static Bitmap OPENFOLD { get { return new Bitmap(16, 16); } }
        internal static Bitmap CLSDFOLD { get { return new Bitmap(16, 16); } }
    }
}
