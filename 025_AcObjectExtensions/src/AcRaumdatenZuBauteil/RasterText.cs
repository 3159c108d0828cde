/*
 * Keeps the plain text and insertion point of a single-line or multiline text object; for MText
 * the Text property gives the content without formatting codes.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using AcObjectExtensions;

namespace AcRaumdatenZuBauteil
{
    class RasterText
    {
        public string Bezeichnung;
        public Point3d Position;
        public RasterText(DBText _to)
        {
            Bezeichnung = _to.TextString;
            Position = _to.Position;
        }
        public RasterText(MText _to)
        {
            Bezeichnung = _to.Text;
            Position = _to.Location;
        }
    }
}
