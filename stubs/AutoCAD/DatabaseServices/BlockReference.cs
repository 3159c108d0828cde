// Stand-in for the AutoCAD .NET API: BlockReference, MInsertBlock, AttributeCollection and the dynamic-block properties (plain data on the reference).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public partial class BlockReference : Entity
    {
        public BlockReference(Point3d position, ObjectId blockTableRecord) { Props["Position"] = position; Props["BlockTableRecord"] = blockTableRecord; }
        internal BlockReference() { }

        public Point3d Position { get => Get("Position", Point3d.Origin); set => Set("Position", value); }
        public double Rotation { get => Get("Rotation", 0.0); set => Set("Rotation", Seg.Norm(value)); }
        public Scale3d ScaleFactors { get => Get("ScaleFactors", new Scale3d(1)); set => Set("ScaleFactors", value); }
        public Vector3d Normal { get => Get("Normal", Vector3d.ZAxis); set => Set("Normal", value); }
        public ObjectId BlockTableRecord { get => Get("BlockTableRecord", ObjectId.Null); set => Set("BlockTableRecord", value); }
        public string Name => (BlockTableRecord.Target as BlockTableRecord)?.Name ?? "";
        internal BlockTableRecord Block => BlockTableRecord.Target as BlockTableRecord;

        /// <summary>Block coordinates to world: base point to the origin, scale, rotate, into the reference's plane, to the position.</summary>
        public Matrix3d BlockTransform
        {
            get
            {
                Scale3d s = ScaleFactors;
                Point3d origin = Block?.Origin ?? Point3d.Origin;
                Matrix3d scale = new Matrix3d(new double[] { s.X, 0, 0, 0, 0, s.Y, 0, 0, 0, 0, s.Z, 0, 0, 0, 0, 1 });
                Point3d ocsPos = Position.TransformBy(Matrix3d.WorldToPlane(Normal));
                return Matrix3d.PlaneToWorld(Normal) * Matrix3d.Displacement(ocsPos.GetAsVector()) * Matrix3d.Rotation(Rotation, Vector3d.ZAxis, Point3d.Origin)
                       * scale * Matrix3d.Displacement(origin.GetAsVector().Negate());
            }
            set { AssertWriteEnabled(); Position = Point3d.Origin.TransformBy(value); }
        }

        internal List<ObjectId> Attributes => List<ObjectId>("_Attributes");
        public AttributeCollection AttributeCollection => new AttributeCollection(this);
        internal override IEnumerable<KeyValuePair<string, ObjectId>> Children() =>
            base.Children().Concat(Attributes.Select(a => new KeyValuePair<string, ObjectId>(null, a)));
        internal override void AddChild(DBObject child, string key)
        {
            if (child is AttributeReference) { child._owner = ObjectId; Attributes.Add(child.ObjectId); }
            else base.AddChild(child, key);
        }

        #region Dynamic blocks

        internal List<DynProp> DynProps => List<DynProp>("DynamicProperties");
        public ObjectId DynamicBlockTableRecord => Block != null && !Block.DynamicBlock.IsNull ? Block.DynamicBlock : BlockTableRecord;
        public bool IsDynamicBlock => (DynamicBlockTableRecord.Target as BlockTableRecord)?.IsDynamicBlock ?? false;
        public DynamicBlockReferencePropertyCollection DynamicBlockReferencePropertyCollection =>
            new DynamicBlockReferencePropertyCollection(IsDynamicBlock ? DynProps.Select((p, i) => new DynamicBlockReferenceProperty(this, i)) : Enumerable.Empty<DynamicBlockReferenceProperty>());
        /// <summary>Makes the reference use a static copy of its current block (a named block, or a new anonymous one).</summary>
        public ObjectId ConvertToStaticBlock(string newBlockName) => MakeStatic(newBlockName);
        public void ConvertToStaticBlock() => MakeStatic(null);
        private ObjectId MakeStatic(string name)
        {
            if (!IsDynamicBlock) throw new Runtime.Exception(ErrorStatus.NotApplicable, "Not a dynamic block reference");
            AssertWriteEnabled();
            return AsSystem(() => CopyBlock(name));
        }
        private ObjectId CopyBlock(string name)
        {
            BlockTable bt = (BlockTable)_db.BlockTableId.Target;
            if (name != null && bt.Has(name)) throw new Runtime.Exception(ErrorStatus.DuplicateRecordName, name);
            BlockTableRecord from = Block, copy = new BlockTableRecord { Name = name ?? _db.NextAnonymousName("*U") };
            copy.Props["Origin"] = from.Origin;
            bt.Add(copy);
            foreach (ObjectId id in from) copy.AppendEntity((Entity)((Entity)id.Target).Clone());
            BlockTableRecord = copy.ObjectId;
            Props.Remove("DynamicProperties");
            return copy.ObjectId;
        }

        #endregion

        internal override IEnumerable<Point3d> ExtentPoints()
        {
            Matrix3d m = BlockTransform;
            if (Block == null) yield break;
            foreach (ObjectId id in Block)
                if (id.Target is Entity e && !(e is AttributeDefinition ad && ad.Invisible))
                    foreach (Point3d p in e.ExtentPoints()) yield return p.TransformBy(m);
            foreach (ObjectId id in Attributes)
                if (id.Target is AttributeReference a && !a.IsErased && !a.Invisible)
                    foreach (Point3d p in a.ExtentPoints()) yield return p;
        }
        public Extents3d GeometryExtentsBestFit() => GeometricExtents;
        public Extents3d GeometryExtentsBestFit(Matrix3d parentXform) { Extents3d e = GeometricExtents; e.TransformBy(parentXform); return e; }

        internal override void Transform(Matrix3d m)
        {
            Vector3d x = Vector3d.XAxis.RotateBy(Rotation, Normal).TransformBy(Matrix3d.PlaneToWorld(Normal)).TransformBy(m);
            double s = m.Scale;
            Vector3d n = Normal.TransformBy(m).GetNormal();
            Set("Position", Position.TransformBy(m));
            Set("Normal", n);
            Set("ScaleFactors", new Scale3d(ScaleFactors.X * s, ScaleFactors.Y * s, ScaleFactors.Z * s));
            Vector3d xo = x.TransformBy(Matrix3d.WorldToPlane(n));
            Set("Rotation", Seg.Norm(Math.Atan2(xo.Y, xo.X)));
            foreach (ObjectId id in Attributes) if (id.Target is AttributeReference a && !a.IsErased) { a.AssertWriteEnabled(); a.Transform(m); }
        }

        /// <summary>The block's entities placed by the block transform, on their own layers (attribute values are not kept).</summary>
        internal override IEnumerable<Entity> ExplodeParts() => Instances().SelectMany(m => Block.Cast<ObjectId>().Select(id =>
        {
            Entity e = (Entity)((Entity)id.Target).Clone();
            e.Transform(m);
            return e;
        })).ToList();
        internal virtual IEnumerable<Matrix3d> Instances() { yield return BlockTransform; }
        public void ExplodeToOwnerSpace()
        {
            BlockTableRecord owner = (BlockTableRecord)OwnerId.Target;
            owner.AssertWriteEnabled();
            foreach (Entity e in ExplodeParts()) owner.AppendEntity(e);
        }
    }

    public partial class MInsertBlock : BlockReference
    {
        public MInsertBlock(Point3d position, ObjectId blockTableRecord, int columns, int rows, double columnSpacing, double rowSpacing) : base(position, blockTableRecord)
        {
            Props["Columns"] = columns; Props["Rows"] = rows; Props["ColumnSpacing"] = columnSpacing; Props["RowSpacing"] = rowSpacing;
        }
        internal MInsertBlock() { }
        public int Columns { get => Get("Columns", 1); set => Set("Columns", value); }
        public int Rows { get => Get("Rows", 1); set => Set("Rows", value); }
        public double ColumnSpacing { get => Get("ColumnSpacing", 0.0); set => Set("ColumnSpacing", value); }
        public double RowSpacing { get => Get("RowSpacing", 0.0); set => Set("RowSpacing", value); }
        /// <summary>One block transform per cell of the array (rows and columns along the rotated axes).</summary>
        internal override IEnumerable<Matrix3d> Instances()
        {
            Matrix3d t = BlockTransform;
            Matrix3d rot = Matrix3d.PlaneToWorld(Normal) * Matrix3d.Rotation(Rotation, Vector3d.ZAxis, Point3d.Origin);
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++)
                    yield return Matrix3d.Displacement(new Vector3d(c * ColumnSpacing, r * RowSpacing, 0).TransformBy(rot)) * t;
        }
    }

    /// <summary>The attribute references of a block reference, as ObjectIds.</summary>
    public partial class AttributeCollection : IEnumerable
    {
        private readonly BlockReference _owner;
        internal AttributeCollection(BlockReference owner) { _owner = owner; }
        private List<ObjectId> Live => _owner.Attributes.Where(id => !id.IsErased).ToList();
        public int Count => Live.Count;
        public ObjectId this[int index] => Live[index];
        public IEnumerator GetEnumerator() => Live.GetEnumerator();
        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            _owner.AssertWriteEnabled();
            if (_owner.Database == null) throw new Runtime.Exception(ErrorStatus.NotInDatabase);
            ObjectId id = _owner.Database.AddObject(attribute, _owner.ObjectId);
            _owner.Attributes.Add(id);
            return id;
        }
    }

    /// <summary>One dynamic property: written as ("name",typeCode,value,[allowed values],readOnly,"description").</summary>
    internal sealed partial class DynProp
    {
        internal string Name, Description = "";
        internal short TypeCode;
        internal object Value;
        internal object[] Allowed = new object[0];
        internal bool ReadOnly;
        internal static Type TypeOf(short code) => code == 1 ? typeof(double) : code == 2 ? typeof(int) : code == 3 ? typeof(short) : code == 12 ? typeof(Point3d) : typeof(string);
        internal DynProp WithValue(object v) { DynProp p = (DynProp)MemberwiseClone(); p.Value = v; return p; }
        internal static DynProp Parse(string text, Database db)
        {
            List<string> f = DwgFile.SplitTop(DwgFile.Inner(text), ',');
            short code = short.Parse(f[1]);
            Type t = TypeOf(code);
            object v = DwgFile.Parse(t, f[2], db);
            return new DynProp
            {
                Name = (string)DwgFile.Parse(typeof(string), f[0], db), TypeCode = code, Value = v,
                Allowed = f.Count > 3 ? DwgFile.SplitTop(DwgFile.Inner(f[3]), ';').Where(x => x.Trim() != "").Select(x => DwgFile.Parse(t, x, db)).ToArray() : new object[0],
                ReadOnly = f.Count > 4 && bool.Parse(f[4].Trim()),
                Description = f.Count > 5 ? (string)DwgFile.Parse(typeof(string), f[5], db) : ""
            };
        }
        internal string Format(Database db) =>
            "(" + DwgFile.Format(Name, db) + "," + TypeCode + "," + DwgFile.Format(Value, db) + ",[" + string.Join(";", Allowed.Select(a => DwgFile.Format(a, db))) + "],"
            + (ReadOnly ? "true" : "false") + "," + DwgFile.Format(Description, db) + ")";
    }

    public partial class DynamicBlockReferenceProperty
    {
        private readonly BlockReference _br;
        private readonly int _index;
        internal DynamicBlockReferenceProperty(BlockReference br, int index) { _br = br; _index = index; }
        private DynProp P => _br.DynProps[_index];
        public string PropertyName => P.Name;
        public string Description => P.Description;
        public short PropertyTypeCode => P.TypeCode;
        public bool ReadOnly => P.ReadOnly;
        /// <summary>Setting checks read-only and the allowed values, then stores the value on the reference.</summary>
        public object Value
        {
            get => P.Value;
            set
            {
                if (P.ReadOnly) throw new Runtime.Exception(ErrorStatus.NotApplicable, PropertyName + " is read-only");
                object v = Convert.ChangeType(value, DynProp.TypeOf(P.TypeCode), System.Globalization.CultureInfo.InvariantCulture);
                if (P.Allowed.Length > 0 && !P.Allowed.Any(a => a.Equals(v))) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Value not allowed");
                _br.AssertWriteEnabled();
                _br.DynProps[_index] = P.WithValue(v);
            }
        }
    }

    public partial class DynamicBlockReferencePropertyCollection : IEnumerable
    {
        private readonly List<DynamicBlockReferenceProperty> _items;
        internal DynamicBlockReferencePropertyCollection(IEnumerable<DynamicBlockReferenceProperty> items) { _items = items.ToList(); }
        public int Count => _items.Count;
        public DynamicBlockReferenceProperty this[int index] => _items[index];
        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }
}
