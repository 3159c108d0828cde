// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.DatabaseServices.Entity (layer, color, linetype, visibility, extents and transforms).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract partial class Entity : DBObject
    {
        public string Layer { get => Get("Layer", "0"); set { if (_db != null && _db.Record(_db.LayerTableId, value) == null) throw new Runtime.Exception(ErrorStatus.KeyNotFound, value); Set("Layer", value); } }
        public ObjectId LayerId
        {
            get => _db?.Record(_db.LayerTableId, Layer)?.ObjectId ?? ObjectId.Null;
            set => Layer = ((LayerTableRecord)value.Target).Name;
        }
        public Color Color { get => Get("Color", Color.FromColorIndex(ColorMethod.ByLayer, 256)); set => Set("Color", value); }
        public int ColorIndex { get => Color.ColorIndex; set => Color = Color.FromColorIndex(ColorMethod.ByAci, (short)value); }
        public string Linetype { get => Get("Linetype", "ByLayer"); set => Set("Linetype", value); }
        public ObjectId LinetypeId
        {
            get => _db?.Record(_db.LinetypeTableId, Linetype)?.ObjectId ?? ObjectId.Null;
            set => Linetype = ((LinetypeTableRecord)value.Target).Name;
        }
        public LineWeight LineWeight { get => Get("LineWeight", LineWeight.ByLayer); set => Set("LineWeight", value); }
        public Transparency Transparency { get => Get("Transparency", new Transparency(TransparencyMethod.ByLayer)); set => Set("Transparency", value); }
        public bool Visible { get => Get("Visible", true); set => Set("Visible", value); }
        public ObjectId PlotStyleNameId { get => Get("PlotStyleNameId", ObjectId.Null); set => Set("PlotStyleNameId", value); }
        /// <summary>Takes layer, color, linetype, lineweight, transparency and visibility of another entity.</summary>
        public void SetPropertiesFrom(Entity entity) { AssertWriteEnabled(); WithPropertiesOf<Entity>(entity); }
        public string BlockName => (OwnerId.Target as BlockTableRecord)?.Name ?? "";

        internal bool IsOnLockedLayer() => (_db?.Record(_db.LayerTableId, Layer) as LayerTableRecord)?.IsLocked ?? false;

        public void SetDatabaseDefaults() => SetDatabaseDefaults(_db ?? HostApplicationServicesDb());
        public void SetDatabaseDefaults(Database db)
        {
            if (db == null) return;
            Set("Layer", ((LayerTableRecord)db.Clayer.Target).Name);
        }
        private static Database HostApplicationServicesDb() => HostApplicationServices.WorkingDatabase;

        /// <summary>Points that bound the entity (in world coordinates); empty for entities without geometry.</summary>
        internal virtual IEnumerable<Point3d> ExtentPoints() => Enumerable.Empty<Point3d>();
        public Extents3d GeometricExtents
        {
            get
            {
                Extents3d e = new Extents3d();
                bool any = false;
                foreach (Point3d p in ExtentPoints()) { e.AddPoint(p); any = true; }
                if (!any) throw new Runtime.Exception(ErrorStatus.NullExtents);
                return e;
            }
        }
        public Extents3d? Bounds { get { try { return GeometricExtents; } catch (Runtime.Exception) { return null; } } }

        /// <summary>Moves/rotates/scales the entity's own geometry.</summary>
        internal virtual void Transform(Matrix3d m) { }
        public void TransformBy(Matrix3d transform) { AssertWriteEnabled(); Transform(transform); }
        /// <summary>Splits the entity into simpler entities (not added to any database).</summary>
        public void Explode(DBObjectCollection entitySet)
        {
            IEnumerable<Entity> parts = ExplodeParts();
            if (parts == null) throw new Runtime.Exception(ErrorStatus.NotApplicable);
            foreach (Entity e in parts) entitySet.Add(e);
        }
        internal virtual IEnumerable<Entity> ExplodeParts() => null;
        /// <summary>Copies layer, color, linetype and visibility from another entity.</summary>
        internal T WithPropertiesOf<T>(Entity from) where T : Entity
        {
            foreach (string k in new[] { "Layer", "Color", "Linetype", "LineWeight", "Transparency", "Visible" })
                if (from.Props.TryGetValue(k, out object v)) Props[k] = v;
            return (T)this;
        }

        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, IntPtr thisGraphicSystemMarker, IntPtr otherGraphicSystemMarker)
        {
            if (!(this is Curve c) || !(entityPointer is Curve o)) throw new Runtime.Exception(ErrorStatus.NotApplicable);
            c.Intersect(o, intersectType, points);
        }
        public void IntersectWith(Entity entityPointer, Intersect intersectType, Point3dCollection points, long thisGraphicSystemMarker, long otherGraphicSystemMarker) =>
            IntersectWith(entityPointer, intersectType, points, IntPtr.Zero, IntPtr.Zero);

        public void Highlight() { }
        public void Unhighlight() { }
    }

    public enum LineWeight
    {
        ByLineWeightDefault = -3, ByBlock = -2, ByLayer = -1, LineWeight000 = 0, LineWeight005 = 5, LineWeight009 = 9, LineWeight013 = 13,
        LineWeight015 = 15, LineWeight018 = 18, LineWeight020 = 20, LineWeight025 = 25, LineWeight030 = 30, LineWeight035 = 35,
        LineWeight040 = 40, LineWeight050 = 50, LineWeight053 = 53, LineWeight060 = 60, LineWeight070 = 70, LineWeight080 = 80,
        LineWeight090 = 90, LineWeight100 = 100, LineWeight106 = 106, LineWeight120 = 120, LineWeight140 = 140, LineWeight158 = 158,
        LineWeight200 = 200, LineWeight211 = 211
    }
}
