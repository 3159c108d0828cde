// Stand-in for the AutoCAD .NET API (part used by AcElreVexTools, 012): the plot flags of layouts, the explodable
// flag of blocks, the layer manager's invert switch (kept in the drawing) and fields with child fields.
// A field's child fields are nested below it in the drawing file; its code names the n-th child as %<\_FldIdx n>%.
// Evaluate() evaluates the children and puts their values in their places; a field of its own reads
// \AcObjProp Object(%<\_ObjId n>%).<property> (n = handle; a point shows the components %pt picks: 1 X, 2 Y, 4 Z)
// with the decimals of the \f format's %pr.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class PlotSettings
    {
        public bool PlotTransparency { get => Get("PlotTransparency", false); set => Set("PlotTransparency", value); }
        public bool PrintLineweights { get => Get("PrintLineweights", false); set => Set("PrintLineweights", value); }
    }

    public partial class BlockTableRecord
    {
        public bool Explodable { get => Get("Explodable", true); set => Set("Explodable", value); }
    }

    public enum FieldCodeFlags { EvaluatedText = 2 }

    public partial class FieldCodeWithChildren
    {
        internal FieldCodeWithChildren(string fieldCode) { FieldCode = fieldCode; }
        public string FieldCode { get; }
    }

    public partial class Field
    {
        private List<ObjectId> ChildFields => List<ObjectId>("_Fields");
        internal override IEnumerable<KeyValuePair<string, ObjectId>> Children() =>
            base.Children().Concat(ChildFields.Select(id => new KeyValuePair<string, ObjectId>(null, id)));
        internal override void AddChild(DBObject child, string key)
        {
            base.AddChild(child, key);
            if (child is Field) ChildFields.Add(child.ObjectId);
        }

        /// <summary>The \f option of the field's own code.</summary>
        public string Format
        {
            get { Match m = Regex.Match(GetFieldCode(), @"\\f\s+""([^""]*)""(?=>%$)"); return m.Success ? m.Groups[1].Value : ""; }
            set
            {
                string code = Regex.Replace(GetFieldCode(), @"\s+\\f\s+""[^""]*""(?=>%$)", "");
                Set("FieldCode", code.Substring(0, code.Length - 2) + " \\f \"" + value + "\">%");
            }
        }

        /// <summary>The code with each child's place given as %<\_FldId n>% (n = the child's id value).</summary>
        public FieldCodeWithChildren GetFieldCodeWithChildren() =>
            new FieldCodeWithChildren(WithChildren(i => "%<\\_FldId " + ChildFields[i].Handle.Value + ">%"));

        public string GetFieldCode(FieldCodeFlags flags) => flags == FieldCodeFlags.EvaluatedText ? Value : GetFieldCode();

        private string WithChildren(System.Func<int, string> child) =>
            Regex.Replace(GetFieldCode(), @"%<\\_FldIdx (\d+)>%", m => child(int.Parse(m.Groups[1].Value)));

        internal string FullCode() => WithChildren(i => ((Field)ChildFields[i].Target).FullCode());

        public void Evaluate()
        {
            string code = WithChildren(i => { Field c = (Field)ChildFields[i].Target; c.Evaluate(); return c.Value; });
            Match m = Regex.Match(code, @"^%<\\AcObjProp Object\(%<\\_ObjId\s+(\d+)>%\)\.(\w+)(?:\s+\\f\s+""([^""]*)"")?>%$");
            Set("Value", m.Success ? ObjProp(new ObjectId(_db, long.Parse(m.Groups[1].Value)).Target, m.Groups[2].Value, m.Groups[3].Value) : code);
        }

        private static string ObjProp(DBObject obj, string property, string format)
        {
            object v = obj?.GetType().GetProperty(property)?.GetValue(obj, null);
            Match pr = Regex.Match(format, @"%pr(\d)"), pt = Regex.Match(format, @"%pt(\d)");
            string Num(double d) => pr.Success ? d.ToString("F" + pr.Groups[1].Value, CultureInfo.InvariantCulture) : d.ToString(CultureInfo.InvariantCulture);
            if (v is Point3d p)
            {
                int parts = pt.Success ? int.Parse(pt.Groups[1].Value) : 7;
                return string.Join(",", new[] { p.X, p.Y, p.Z }.Where((c, i) => (parts & (1 << i)) != 0).Select(Num));
            }
            return v is double d ? Num(d) : v == null ? "####" : System.Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }

    public partial class DBText
    {
        /// <summary>The text with its field codes (children written out in their places).</summary>
        public string getTextWithFieldCodes() => GetField().Target is Field f ? f.FullCode() : TextString;
    }
}

namespace Autodesk.AutoCAD.Internal
{
    public static partial class LayerUtilities
    {
        /// <summary>Whether the current layer filter is inverted; kept with the working drawing.</summary>
        public static bool InvertLayerFilter
        {
            get => Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.GetHeader("InvertLayerFilter", false);
            set => Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase.SetHeader("InvertLayerFilter", value);
        }
    }
}
