using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    /// <summary>
    /// Werte für eine Polyline an seinem Knickpunkt
    /// </summary>
    public class VertexInfo
    {
        private int _param;
        /// <summary>
        /// gibt den Index für am Polyline vom Vertex zurück
        /// </summary>
        public int Param { get { return _param; } }

        private double _width;
        /// <summary>
        /// gibt die Breite des Vertex zurück
        /// </summary>
        public double Width { get { return _width; } }

        private double _bulge;
        /// <summary>
        /// gibt denn bulgewert zurück
        /// </summary>
        public double Bulge { get { return _bulge; } }

        private Point3d _position;
        /// <summary>
        /// gibt die Position am Weltkoordinatensystem zurück
        /// </summary>
        public Point3d Position { get { return _position; } }

        private Point2d _position2d;
        /// <summary>
        /// gibt die Punktposition ohne Z-Wert zurück
        /// </summary>
        public Point2d Position2d { get { return _position2d; } }

        private double _distFromPolylineStart;
        /// <summary>
        /// gibt den Abstand vom Anfang der Polyline zurück
        /// </summary>
        public double DistFromPolylineStart { get { return _distFromPolylineStart; } }

        private double _distToPolyLineEnd;
        /// <summary>
        /// gibt den Abstand bis zum Ende der Polyline zurück
        /// </summary>
        public double DistToPolyLineEnd { get { return _distToPolyLineEnd; } }

        private bool _IsStartParam;
        /// <summary>
        /// gibt zurück, ob der Vertex der erste der Polyline ist
        /// </summary>
        public bool IsStartParam { get { return _IsStartParam; } }

        private bool _IsEndParam;
        /// <summary>
        /// gibt zurück, ob der Vertex auf dem Endparameter der Polyline liegt
        /// </summary>
        public bool IsEndParam { get { return _IsEndParam; } }

        public VertexInfo(Polyline _polyline, int _Parameter, bool _AsEndPunkt)
        {
            _param = _Parameter;

            if (_AsEndPunkt)
            {
                // As an end point, the width is the end width of the segment before the vertex;
                // param 0 would ask for segment -1.
                _width = _polyline.GetEndWidthAt(_param - 1);

            }
            else
            {
                _width = _polyline.GetStartWidthAt(_param);
            }

            double CW = 0;
            try
            {
                CW = _polyline.ConstantWidth;
            }
            catch
            {

            }


            // A stored width of zero falls back to ConstantWidth, which may throw for mixed
            // widths, so CW then stays 0.
            if (_width == 0 && CW != 0)
                _width = CW;


            _bulge = 0;

            try
            {
                // GetBulgeAt can throw when the index is out of range, for example an end
                // parameter; the bulge then stays 0.
                _bulge = _polyline.GetBulgeAt(_param);
            }
            catch
            {
            }


            try
            {
                _position = _polyline.GetPoint3dAt(_param);
            }
            catch
            {
                // If the index is invalid, the position falls back to the start vertex, while the
                // distances below still use _param.
                _position = _polyline.GetPoint3dAt((int)_polyline.StartParam);
            }



            _position2d = _position.dtToPoint2d();

            _distFromPolylineStart = _polyline.GetDistanceAtParameter(_param);
            // The distance to the end is the length minus the distance from the start; for a
            // closed polyline this measures along the closing segment.
            _distToPolyLineEnd = _polyline.Length - _distFromPolylineStart;

            _IsStartParam = _param == 0;
            // This is only true when the integer index equals EndParam, so for a closed polyline
            // the last stored vertex is not the end parameter.
            _IsEndParam = _param == _polyline.EndParam;
        }
    }
}
