// Stand-in for the AutoCAD .NET API (part used by SYDEFEN, 028): draw overrules (Overrule, DrawableOverrule
// with a custom filter) and the fill, line weight and polygon/circle drawing they use. There is no screen:
// WorldDraw.Draw draws one object as the display does, through the applicable overrules, and what is drawn
// is collected as plain data (WorldGeometry.Drawn), one line per primitive with the colour and fill it was
// drawn with.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.GraphicsInterface
{
    public enum FillType { FillAlways = 1, FillNever = 2 }

    public partial class SubEntityTraits
    {
        public FillType FillType { get; set; } = FillType.FillNever;
        public LineWeight LineWeight { get; set; } = LineWeight.ByLayer;
        public Transparency Transparency { get; set; } = new Transparency(TransparencyMethod.ByLayer);
    }

    public partial class WorldGeometry
    {
        public bool Polygon(Point3dCollection points)
        {
            Drawn.Add(Traits.Color + (Traits.FillType == FillType.FillAlways ? " filled" : "") + " polygon " + string.Join(" ", points.Cast<Point3d>()));
            return true;
        }

        public bool Circle(Point3d center, double radius, Vector3d normal)
        {
            Drawn.Add(Traits.Color + (Traits.FillType == FillType.FillAlways ? " filled" : "") + " circle " + center + " " + radius);
            return true;
        }
    }

    public partial class WorldDraw
    {
        /// <summary>What is drawn for the object, as on screen: the first overrule registered for its class
        /// (or a base class) that applies draws it, else the object draws itself.</summary>
        public static WorldDraw Draw(Drawable drawable)
        {
            WorldDraw wd = new WorldDraw();
            if (drawable is Entity e)
                wd.SubEntityTraits.Color = (short)e.ColorIndex;
            DrawableOverrule o = Overrule.Overruling ? Overrule.Applicable(drawable) : null;
            if (o != null) o.WorldDraw(drawable, wd);
            else drawable.WorldDraw(wd);
            return wd;
        }

        /// <summary>The primitives drawn, one line each.</summary>
        public IList<string> Drawn => Geometry.Drawn;
    }

    public abstract partial class Drawable
    {
        /// <summary>The object's own drawing: its type and extents in the current colour.</summary>
        public virtual bool WorldDraw(WorldDraw wd)
        {
            string ext = "";
            try { if (this is Entity e) ext = " " + e.GeometricExtents.MinPoint + " " + e.GeometricExtents.MaxPoint; } catch (Runtime.Exception) { }
            wd.Geometry.Drawn.Add(wd.SubEntityTraits.Color + " " + GetType().Name + ext);
            return true;
        }
    }

    public abstract partial class Overrule : RXObject
    {
        private static readonly List<KeyValuePair<RXClass, Overrule>> Registered = new List<KeyValuePair<RXClass, Overrule>>();
        private bool _customFilter;

        public static bool Overruling { get; set; }

        public static void AddOverrule(RXClass targetClass, Overrule overrule, bool addAtHead)
        {
            var entry = new KeyValuePair<RXClass, Overrule>(targetClass, overrule);
            if (addAtHead) Registered.Insert(0, entry); else Registered.Add(entry);
        }

        public static void RemoveOverrule(RXClass targetClass, Overrule overrule) =>
            Registered.RemoveAll(r => r.Key == targetClass && r.Value == overrule);

        public void SetCustomFilter() { _customFilter = true; }

        /// <summary>Asked only when SetCustomFilter was called.</summary>
        public virtual bool IsApplicable(RXObject overruledSubject) => true;

        internal static DrawableOverrule Applicable(RXObject subject) =>
            Registered.Where(r => r.Key.Type.IsAssignableFrom(subject.GetType())).Select(r => r.Value).OfType<DrawableOverrule>()
                .FirstOrDefault(o => !o._customFilter || o.IsApplicable(subject));
    }

    public partial class DrawableOverrule : Overrule
    {
        /// <summary>The default draws the object itself.</summary>
        public virtual bool WorldDraw(Drawable drawable, WorldDraw wd) => drawable.WorldDraw(wd);
    }
}
