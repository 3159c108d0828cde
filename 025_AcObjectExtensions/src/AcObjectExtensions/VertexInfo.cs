using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace AcObjectExtensions
{
    /// <summary>
    /// Enthält Informationen zu den VertexPunkten der Polyline
    /// </summary>
    public class VertexInfo
    {
        private int _param;
        /// <summary>
        /// Vertexparameter
        /// </summary>
        public int Param { get { return _param; } }
        private double _width;
        /// <summary>
        /// Gesetzte Breite des Vertexpunktes
        /// </summary>
        public double Width { get { return _width; } }
        private double _bulge;
        /// <summary>
        /// Krümmung des Vertexpunktes <seealso cref="Autodesk.AutoCAD.DatabaseServices.Polyline.GetBulgeAt(int)"/>
        /// </summary>
        public double Bulge { get { return _bulge; } }
        private Point3d _position;
        /// <summary>
        /// Position des Vertexpunktes im Raum
        /// </summary>
        public Point3d Position { get { return _position; } }
        private Point2d _position2d;
        /// <summary>
        /// Position des Vertexpunktes in der Ebene
        /// </summary>
        public Point2d Position2d { get { return _position2d; } }
        private double _distFromPolylineStart;
        /// <summary>
        /// Abstand zum Polylinestart (bezogen auf StartParam)
        /// </summary>
        public double DistFromPolylineStart { get { return _distFromPolylineStart; } }
        private double _distToPolyLineEnd;
        /// <summary>
        /// Abstand zum Polylineende (bezogen auf StartParam)
        /// </summary>
        public double DistToPolyLineEnd { get { return _distToPolyLineEnd; } }

        private bool _IsStartParam;
        /// <summary>
        /// Wenn der Vertex der erste seiner Geometrie ist
        /// </summary>
        public bool IsStartParam { get { return _IsStartParam; } }

        private bool _IsEndParam;
        /// <summary>
        /// Wenn der Vertex der letzte seiner Geometrie ist
        /// </summary>
        public bool IsEndParam { get { return _IsEndParam; } }

        /// <summary>
        /// generiert alle Eigenschaften der Vertexinfo
        /// </summary>
        /// <param name="_polyline">Polyline zu der das Segment gehört</param>
        /// <param name="_Parameter">Parameter auf die Polyline (0 ... Endparam)</param>
        /// <param name="_AsEndPunkt">Hat der Punkt die Breite des Endes? Falls false, ist es der Punkt des Anfangs.</param>
        public VertexInfo(Polyline _polyline, int _Parameter, bool _AsEndPunkt)
        {
            this._param = _Parameter;

            // An end point takes the end width of the previous segment, so _Parameter must be at
            // least 1 in that case.
            if (_AsEndPunkt) this._width = _polyline.GetEndWidthAt(_param-1);
            else this._width = _polyline.GetStartWidthAt(_param);

            double cw = 0.0;
            // ConstantWidth can throw when widths vary. The exception is swallowed and 0 is kept.
            try { cw = _polyline.ConstantWidth; }
            catch { }
            // A constant width applies only when no explicit vertex width was found.
            if(this._width == 0 && cw != 0) this._width = cw;

            this._bulge = 0;
            // Parameters with no bulge, such as the end of an open polyline, throw here. The bulge
            // then stays 0.
            try { this._bulge = _polyline.GetBulgeAt(_param); }
            catch { }

            // If the parameter is out of range, the start point is used instead. For a closed
            // polyline EndParam equals the vertex count, so the end vertex maps back to the start.
            try { this._position = _polyline.GetPoint3dAt(_param); }
            catch {
                this._position = _polyline.GetPoint3dAt((int)_polyline.StartParam);
            }

            this._position2d = this._position.dtToPoint2d();

            this._distFromPolylineStart = _polyline.GetDistanceAtParameter(_param);
            // The remaining length is taken from the total, so it is 0 at the end of an open
            // polyline.
            this._distToPolyLineEnd = _polyline.Length - _distFromPolylineStart;

            this._IsStartParam = _param == 0;
            // EndParam is a double, and the int parameter is compared with it exactly.
            this._IsEndParam = _param == _polyline.EndParam;
        }
    }
}
