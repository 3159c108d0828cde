// Stand-in for the AutoCAD .NET API: the Geometry collections (Point3dCollection, Point2dCollection, DoubleCollection, IntegerCollection).
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>Common list behaviour of the geometry collections.</summary>
    public abstract partial class GeCollection<T> : System.Collections.ObjectModel.Collection<T>
    {
        protected GeCollection() { }
        protected GeCollection(IEnumerable<T> items) { foreach (T i in items) Add(i); }
        public new int Add(T item) { base.Add(item); return Count - 1; }
        public void AddRange(IEnumerable<T> items) { foreach (T i in items) base.Add(i); }
        public T[] ToArray() { T[] a = new T[Count]; CopyTo(a, 0); return a; }
        public void Dispose() { }
    }

    public partial class Point3dCollection : GeCollection<Point3d>, System.IDisposable
    {
        public Point3dCollection() { }
        public Point3dCollection(Point3d[] points) : base(points) { }
    }

    public partial class Point2dCollection : GeCollection<Point2d>, System.IDisposable
    {
        public Point2dCollection() { }
        public Point2dCollection(Point2d[] points) : base(points) { }
    }

    public partial class DoubleCollection : GeCollection<double>, System.IDisposable
    {
        public DoubleCollection() { }
        public DoubleCollection(double[] values) : base(values) { }
    }

    public partial class IntegerCollection : GeCollection<int>, System.IDisposable
    {
        public IntegerCollection() { }
        public IntegerCollection(int[] values) : base(values) { }
    }
}
