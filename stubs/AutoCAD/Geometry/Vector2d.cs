// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Geometry.Vector2d.
using System;
using System.Globalization;

namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Vector2d : IFormattable
    {
        public Vector2d(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
        public static Vector2d XAxis => new Vector2d(1, 0);
        public static Vector2d YAxis => new Vector2d(0, 1);
        public double Length => Math.Sqrt(X * X + Y * Y);
        /// <summary>Angle from the X axis, 0 to 2 pi.</summary>
        public double Angle { get { double a = Math.Atan2(Y, X); return a < 0 ? a + 2 * Math.PI : a; } }
        public Vector2d GetNormal() { double l = Length; return l == 0 ? this : this / l; }
        public Vector2d Negate() => new Vector2d(-X, -Y);
        public double DotProduct(Vector2d v) => X * v.X + Y * v.Y;
        public double GetAngleTo(Vector2d v)
        {
            double l = Length * v.Length;
            return l == 0 ? 0 : Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(v) / l)));
        }
        public bool IsParallelTo(Vector2d v) => Math.Abs(GetNormal().X * v.GetNormal().Y - GetNormal().Y * v.GetNormal().X) <= Tolerance.Global.EqualVector;
        public bool IsCodirectionalTo(Vector2d v) => IsParallelTo(v) && DotProduct(v) > 0;
        public bool IsEqualTo(Vector2d v) => (this - v).Length <= Tolerance.Global.EqualVector;
        public Vector2d MultiplyBy(double f) => new Vector2d(X * f, Y * f);
        public Vector2d DivideBy(double f) => new Vector2d(X / f, Y / f);
        public Vector2d RotateBy(double a) => new Vector2d(X * Math.Cos(a) - Y * Math.Sin(a), X * Math.Sin(a) + Y * Math.Cos(a));
        public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.X + b.X, a.Y + b.Y);
        public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.X - b.X, a.Y - b.Y);
        public static Vector2d operator -(Vector2d a) => a.Negate();
        public static Vector2d operator *(Vector2d v, double f) => v.MultiplyBy(f);
        public static Vector2d operator *(double f, Vector2d v) => v.MultiplyBy(f);
        public static Vector2d operator /(Vector2d v, double f) => v.DivideBy(f);
        public static bool operator ==(Vector2d a, Vector2d b) => a.IsEqualTo(b);
        public static bool operator !=(Vector2d a, Vector2d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Vector2d v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
        public override string ToString() => ToString(null, CultureInfo.CurrentCulture);
        public string ToString(string format, IFormatProvider provider) => "(" + X.ToString(format, provider) + "," + Y.ToString(format, provider) + ")";
    }
}
