/*
 * Takes a one-time snapshot of a single vertex of a lightweight Polyline: its index, width, bulge,
 * 3D and 2D position, and its arc-length distances to both ends. The constructor reads every value
 * and read-only properties expose them, so the snapshot does not follow later edits to the
 * polyline.
 */
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    /// <summary>
    /// Contains all needed informations about a vertex within a polyline
    /// </summary>
    public class VertexInfo
    {
        private int _param;
        private double _width;
        private double _bulge;
        private Point3d _position;
        private Point2d _position2d;
        private double _distFromPolylineStart;
        private double _distToPolyLineEnd;
        private bool _IsStartParam;
        private bool _IsEndParam;

        public int Param { get { return _param; } }
        public double Width { get { return _width; } }
        public double Bulge { get { return _bulge; } }
        public Point3d Position { get { return _position; } }
        public Point2d Position2d { get { return _position2d; } }
        public double DistFromPolylineStart { get { return _distFromPolylineStart; } }
        public double DistToPolyLineEnd { get { return _distToPolyLineEnd; } }
        public bool IsStartParam { get { return _IsStartParam; } }
        public bool IsEndParam { get { return _IsEndParam; } }
        /// <summary>
        /// Informations about a single vertex in a polyline
        /// </summary>
        /// <param name="_polyline">The polyline the vertex belongs to</param>
        /// <param name="_Parameter">The wallparam of the vertex within the polyline</param>
        public VertexInfo(Polyline _polyline, int _Parameter, bool _AsEndPunkt)
        {
            _param = _Parameter;
            // As an end point, the width is the end width of the segment arriving at this vertex
            // (index one lower). Otherwise it is the start width of the segment leaving it.
            if (_AsEndPunkt)
            {
                _width = _polyline.GetEndWidthAt(_param - 1);
            }
            else
            {
                _width = _polyline.GetStartWidthAt(_param);
            }
            double _constwidth = 0;
            try { _constwidth = _polyline.ConstantWidth; }
            catch { }
            // A zero per-segment width falls back to ConstantWidth. If reading ConstantWidth
            // fails, it stays 0 and no fallback happens.
            if (_width == 0 && _constwidth != 0)
            {
                _width = _constwidth;
            }
            _bulge = 0;
            try { _bulge = _polyline.GetBulgeAt(_param); }
            catch { }
            // If the index yields no point, the vertex takes the position at StartParam instead.
            // The bulge above likewise stays 0 when it cannot be read.
            try { _position = _polyline.GetPoint3dAt(_param); }
            catch { _position = _polyline.GetPoint3dAt((int)_polyline.StartParam); }
            _position2d = _position.dtToPoint2d();
            _distFromPolylineStart = _polyline.GetDistanceAtParameter(_param);
            // Both distances are arc lengths along the polyline, so a vertex 3 units along a
            // 10-unit polyline gets 3 and 7.
            _distToPolyLineEnd = _polyline.Length - _distFromPolylineStart;
            _IsStartParam = _param == 0;
            // EndParam is a double here, and it is compared against the integer index.
            _IsEndParam = _param == _polyline.EndParam;
        }
    }
}
