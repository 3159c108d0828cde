using System.Drawing;

namespace DTInsertAttribute.Properties
{
    /// <summary>
    /// Logo der Einstellungen (leerer Platzhalter).
    /// </summary>
    internal partial class Resources
    {
        internal static Bitmap zenvevex { get { return new Bitmap(16, 16); } }
    }
}
