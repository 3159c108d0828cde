using System.Drawing;

namespace AcAttributeTools.Properties
{
    /// <summary>
    /// Pfeilbilder der Sortier- und Kopierdialoge (leere Platzhalter).
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap Pfeil_up => new Bitmap(16, 16);
        internal static Bitmap Pfeil_down => new Bitmap(16, 16);
        internal static Bitmap Pfeil_left => new Bitmap(16, 16);
        internal static Bitmap Pfeil_right => new Bitmap(16, 16);
    }
}
