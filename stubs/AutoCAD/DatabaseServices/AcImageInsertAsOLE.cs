// Stand-in for the AutoCAD .NET API (part used by AcImageInsertAsOLE, 006): OLE frames (the pasted content as
// bytes, placed by its lower-left and upper-right corner), the name, file and load state of raster images,
// and the events Database.ObjectAppended and Document.LispEnded with the calls that raise them (the host's
// _.pasteclip appends a frame, its LISP evaluation raises LispEnded).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("AcadHost")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BricscadHost")]

namespace Autodesk.AutoCAD.DatabaseServices
{
    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);

    public partial class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(DBObject dbObject) { DBObject = dbObject; }
        public DBObject DBObject { get; }
    }

    public partial class Database
    {
        public event ObjectEventHandler ObjectAppended;
        internal void RaiseObjectAppended(DBObject o) => ObjectAppended?.Invoke(this, new ObjectEventArgs(o));
    }

    public partial class Ole2Frame : Entity
    {
        internal Ole2Frame(byte[] data, Point3d lowerLeft, Point3d upperRight)
        {
            Props["Data"] = data; Props["LowerLeft"] = lowerLeft; Props["UpperRight"] = upperRight;
        }
        internal Ole2Frame() { }
        internal override IEnumerable<Point3d> ExtentPoints() { yield return Get("LowerLeft", Point3d.Origin); yield return Get("UpperRight", Point3d.Origin); }
        internal override void Transform(Matrix3d m)
        {
            Props["LowerLeft"] = Get("LowerLeft", Point3d.Origin).TransformBy(m);
            Props["UpperRight"] = Get("UpperRight", Point3d.Origin).TransformBy(m);
        }
    }

    public partial class RasterImage
    {
        /// <summary>The definition's name in the image dictionary.</summary>
        public string Name =>
            Database.NamedObjectsDictionaryId.Target is DBDictionary nod && nod.Contains("ACAD_IMAGE_DICT")
                ? ((DBDictionary)nod.GetAt("ACAD_IMAGE_DICT").Target).Cast<DBDictionaryEntry>().Where(e => e.Value == ImageDefId).Select(e => e.Key).FirstOrDefault() ?? ""
                : "";
        public string Path => (ImageDefId.Target as RasterImageDef)?.SourceFileName ?? "";
    }

    public partial class RasterImageDef
    {
        public bool IsLoaded { get => Get("IsLoaded", true); set => Set("IsLoaded", value); }
        public string ActiveFileName => IsLoaded ? SourceFileName : "";
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    public partial class Document
    {
        public event EventHandler LispEnded;
        internal void RaiseLispEnded() => LispEnded?.Invoke(this, EventArgs.Empty);
    }
}
