/*
 * Records one polyline vertex at a given parameter: its width, bulge, 3D and 2D position, its
 * distances along the curve from the start and to the end, and whether it sits at the start or end
 * parameter. The constructor reads every value once, and the getters only return those stored
 * values, so later edits to the polyline are not reflected.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using Teigha.GraphicsInterface;
using Teigha.Runtime;



namespace AcObjectExtensions
{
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

        public int Param
        {
            get { return _param; }
        }

        public double Width
        {
            get { return _width; }
        }

        public double Bulge
        {
            get { return _bulge; }
        }

        public Point3d Position
        {
            get { return _position; }
        }

        public Point2d Position2d
        {
            get { return _position2d; }
        }

        public double DistFromPolylineStart
        {
            get { return _distFromPolylineStart; }
        }

        public double DistToPolyLineEnd
        {
            get { return _distToPolyLineEnd; }
        }

        public bool IsStartParam
        {
            get { return _IsStartParam; }
        }

        public bool IsEndParam
        {
            get { return _IsEndParam; }
        }

        public VertexInfo(Polyline _polyline, int _Parameter, bool _AsEndPunkt)
        {
            _param = _Parameter;
            // Read as an end point, the width comes from the segment ending here, so vertex 3 uses
            // the end width of segment 2.
            if (_AsEndPunkt)
                _width = _polyline.GetEndWidthAt(_param - 1);
            else
                _width = _polyline.GetStartWidthAt(_param);

            double _constWidth = 0.0;
            try
            {
                _constWidth = _polyline.ConstantWidth;
            }
            catch { }

            // A zero segment width falls back to ConstantWidth, which stays 0 if reading it
            // throws.
            if (_width == 0 && _constWidth != 0)
                _width = _constWidth;

            _bulge = 0.0;
            try
            {
                _bulge = _polyline.GetBulgeAt(_param);
            }
            catch { }

            // If this parameter has no point, the position falls back to the start vertex.
            try
            {
                _position = _polyline.GetPoint3dAt(_param);
            }
            catch
            {
                _position = _polyline.GetPoint3dAt((int)_polyline.StartParam);
            }

            _position2d = _position.dtToPoint2d();

            _distFromPolylineStart = _polyline.GetDistanceAtParameter(_param);

            // For example, a length of 10 and a start distance of 4 give 6.
            _distToPolyLineEnd = _polyline.Length - _distFromPolylineStart;

            _IsStartParam = _param == 0;
            _IsEndParam = _param == _polyline.EndParam;
        }
    }
}
