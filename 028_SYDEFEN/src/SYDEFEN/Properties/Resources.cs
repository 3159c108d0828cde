using System.Drawing;

namespace SYDEFEN.Properties
{
    /// <summary>
    /// Symbole der Ribbon-Schaltflächen (eingebettet als LVIcon.png und LVlinkIcon.png, der leere
    /// Platzhalter cmdIcon.png).
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap LVIcon
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("LVIcon.png")); }
        }

        internal static Bitmap LVlinkIcon
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("LVlinkIcon.png")); }
        }
    }
}
