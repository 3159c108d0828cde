// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Geometry.Matrix3d (4x4, points as columns).
using System;

namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Matrix3d
    {
        private readonly double[] _m;

        public Matrix3d(double[] data) { _m = (double[])data.Clone(); }
        private double[] M => _m ?? new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };
        public double this[int row, int col] => M[row * 4 + col];
        public double[] ToArray() => (double[])M.Clone();
        public static Matrix3d Identity => new Matrix3d(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
        public Vector3d Translation => new Vector3d(M[3], M[7], M[11]);
        public CoordinateSystem3d CoordinateSystem3d =>
            new CoordinateSystem3d(new Point3d(M[3], M[7], M[11]), new Vector3d(M[0], M[4], M[8]), new Vector3d(M[1], M[5], M[9]));

        internal Point3d Apply(Point3d p)
        {
            double[] m = M;
            double w = m[12] * p.X + m[13] * p.Y + m[14] * p.Z + m[15];
            if (w == 0) w = 1;
            return new Point3d((m[0] * p.X + m[1] * p.Y + m[2] * p.Z + m[3]) / w,
                               (m[4] * p.X + m[5] * p.Y + m[6] * p.Z + m[7]) / w,
                               (m[8] * p.X + m[9] * p.Y + m[10] * p.Z + m[11]) / w);
        }
        internal Vector3d Apply(Vector3d v)
        {
            double[] m = M;
            return new Vector3d(m[0] * v.X + m[1] * v.Y + m[2] * v.Z, m[4] * v.X + m[5] * v.Y + m[6] * v.Z, m[8] * v.X + m[9] * v.Y + m[10] * v.Z);
        }
        /// <summary>Uniform scale factor of the transform (length of the transformed X axis).</summary>
        internal double Scale => Apply(Vector3d.XAxis).Length;

        public static Matrix3d operator *(Matrix3d a, Matrix3d b)
        {
            double[] r = new double[16], x = a.M, y = b.M;
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++) r[i * 4 + j] += x[i * 4 + k] * y[k * 4 + j];
            return new Matrix3d(r);
        }
        public Matrix3d PostMultiplyBy(Matrix3d right) => this * right;

        public static Matrix3d Displacement(Vector3d v) =>
            new Matrix3d(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });
        public static Matrix3d Scaling(double s, Point3d center) =>
            new Matrix3d(new double[] { s, 0, 0, center.X * (1 - s), 0, s, 0, center.Y * (1 - s), 0, 0, s, center.Z * (1 - s), 0, 0, 0, 1 });
        public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d u = axis.GetNormal();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            Matrix3d r = new Matrix3d(new double[] {
                t * u.X * u.X + c, t * u.X * u.Y - s * u.Z, t * u.X * u.Z + s * u.Y, 0,
                t * u.X * u.Y + s * u.Z, t * u.Y * u.Y + c, t * u.Y * u.Z - s * u.X, 0,
                t * u.X * u.Z - s * u.Y, t * u.Y * u.Z + s * u.X, t * u.Z * u.Z + c, 0,
                0, 0, 0, 1 });
            return Displacement(center.GetAsVector()) * r * Displacement(center.GetAsVector().Negate());
        }
        /// <summary>Maps the plane's coordinate system onto the world system.</summary>
        public static Matrix3d PlaneToWorld(Plane plane)
        {
            CoordinateSystem3d cs = plane.GetCoordinateSystem();
            return AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, cs.Origin, cs.Xaxis, cs.Yaxis, cs.Zaxis);
        }
        public static Matrix3d PlaneToWorld(Vector3d normal) => PlaneToWorld(new Plane(Point3d.Origin, normal));
        public static Matrix3d WorldToPlane(Plane plane) => PlaneToWorld(plane).Inverse();
        public static Matrix3d WorldToPlane(Vector3d normal) => WorldToPlane(new Plane(Point3d.Origin, normal));
        public static Matrix3d AlignCoordinateSystem(Point3d fromOrigin, Vector3d fromX, Vector3d fromY, Vector3d fromZ,
                                                     Point3d toOrigin, Vector3d toX, Vector3d toY, Vector3d toZ)
        {
            Matrix3d from = new Matrix3d(new double[] { fromX.X, fromY.X, fromZ.X, fromOrigin.X, fromX.Y, fromY.Y, fromZ.Y, fromOrigin.Y, fromX.Z, fromY.Z, fromZ.Z, fromOrigin.Z, 0, 0, 0, 1 });
            Matrix3d to = new Matrix3d(new double[] { toX.X, toY.X, toZ.X, toOrigin.X, toX.Y, toY.Y, toZ.Y, toOrigin.Y, toX.Z, toY.Z, toZ.Z, toOrigin.Z, 0, 0, 0, 1 });
            return to * from.Inverse();
        }

        public Matrix3d Inverse()
        {
            double[] a = ToArray(), inv = Identity.ToArray();
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[p * 4 + c])) p = r;
                if (Math.Abs(a[p * 4 + c]) < 1e-300) throw new Runtime.Exception(Runtime.ErrorStatus.InvalidInput, "Matrix is singular");
                for (int k = 0; k < 4; k++)
                {
                    double t = a[c * 4 + k]; a[c * 4 + k] = a[p * 4 + k]; a[p * 4 + k] = t;
                    t = inv[c * 4 + k]; inv[c * 4 + k] = inv[p * 4 + k]; inv[p * 4 + k] = t;
                }
                double d = a[c * 4 + c];
                for (int k = 0; k < 4; k++) { a[c * 4 + k] /= d; inv[c * 4 + k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r * 4 + c];
                    for (int k = 0; k < 4; k++) { a[r * 4 + k] -= f * a[c * 4 + k]; inv[r * 4 + k] -= f * inv[c * 4 + k]; }
                }
            }
            return new Matrix3d(inv);
        }
        public bool IsEqualTo(Matrix3d m)
        {
            for (int i = 0; i < 16; i++) if (Math.Abs(M[i] - m.M[i]) > Tolerance.Global.EqualPoint) return false;
            return true;
        }
        public static bool operator ==(Matrix3d a, Matrix3d b) => a.IsEqualTo(b);
        public static bool operator !=(Matrix3d a, Matrix3d b) => !a.IsEqualTo(b);
        public override bool Equals(object o) => o is Matrix3d m && m == this;
        public override int GetHashCode() => M[3].GetHashCode() ^ M[7].GetHashCode();
        public override string ToString() => "(" + string.Join(",", M) + ")";
    }
}
