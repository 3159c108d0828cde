using System.Drawing;

namespace DWGbasedBlockBibo.Properties
{
    /// <summary>
    /// Ordnersymbole der Baumansicht (leere Platzhalter).
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap OPENFOLD { get { return new Bitmap(16, 16); } }
        internal static Bitmap CLSDFOLD { get { return new Bitmap(16, 16); } }
    }
}
