using System.Linq;

using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace AcObjectExtensions
{
    static class _MATH
    {
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1">Point 1 of the first section</param>
        /// <param name="_p2">Point 2 of the first section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Point3d _p1, Point3d _p2, Point3d _p3, Point3d _p4, bool _Stretch)
        {
            // The flags are discarded; callers of this overload cannot tell a parallel result from
            // a real intersection at the origin.
            bool _1st;
            bool _2nd = false;

            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _1st, out _2nd);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_l1">First section</param>
        /// <param name="_l2">Second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Line _l1, Line _l2, bool _Stretch)
        {
            Point3d _p1 = _l1.StartPoint;
            Point3d _p2 = _l1.EndPoint;
            Point3d _p3 = _l2.StartPoint;
            Point3d _p4 = _l2.EndPoint;
            bool _1st;
            bool _2nd = false;

            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _1st, out _2nd);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_l1">First section</param>
        /// <param name="_l2">Second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Line _l1, Line _l2, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            return IntersSub(_l1.StartPoint, _l1.EndPoint,
                             _l2.StartPoint, _l2.EndPoint, _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_l1">First section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Line _l1, Point2d _p3, Point2d _p4, bool _Stretch)
        {
            Point3d _p1 = _l1.StartPoint;
            Point3d _p2 = _l1.EndPoint;
            bool _1st;
            bool _2nd = false;

            return IntersSub(_p1, _p2, new Point3d(_p3.X, _p3.Y, 0), new Point3d(_p4.X, _p4.Y, 0), _Stretch, out _1st, out _2nd);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_l1">First section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Line _l1, Point2d _p3, Point2d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            Point3d _p1 = _l1.StartPoint;
            Point3d _p2 = _l1.EndPoint;

            return IntersSub(_p1, _p2, new Point3d(_p3.X, _p3.Y, 0), new Point3d(_p4.X, _p4.Y, 0), _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_l1">First section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Line _l1, Point3d _p3, Point3d _p4, bool _Stretch)
        {
            Point3d _p1 = _l1.StartPoint;
            Point3d _p2 = _l1.EndPoint;
            bool _1st;
            bool _2nd = false;

            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _1st, out _2nd);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_l1">First section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Line _l1, Point3d _p3, Point3d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            Point3d _p1 = _l1.StartPoint;
            Point3d _p2 = _l1.EndPoint;

            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1">Point 1 of the first section</param>
        /// <param name="_p2">Point 2 of the first section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Point2d _p1, Point2d _p2, Point2d _p3, Point2d _p4, bool _Stretch)
        {
            bool _isParallel;
            bool _IsOnStretch = false;
         
            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1">Point 1 of the first section</param>
        /// <param name="_p2">Point 2 of the first section</param>
        /// <param name="_p3x">X-coordinate of point 1 of the second section</param>
        /// <param name="_p3y">Y-coordinate of point 1 of the second section</param>
        /// <param name="_p4x">X-coordinate of point 2 of the second section</param>
        /// <param name="_p4y">Y-coordinate of point 2 of the second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Point2d _p1, Point2d _p2, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch)
        {
            bool _isParallel;
            bool _IsOnStretch = false;


            return IntersSub(_p1, _p2, new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1x">Start X-coordinate first section</param>
        /// <param name="_p1y">Start Y-coordinate first section</param>
        /// <param name="_p2x">End X-coordinate first section</param>
        /// <param name="_p2y">End Y coordinate first section</param>
        /// <param name="_p3x">Start X-coordinate second section</param>
        /// <param name="_p3y">Start Y-coordinate second section</param>
        /// <param name="_p4x">End X-coordinate second section</param>
        /// <param name="_p4y">End Y coordinate second section</param>
        /// <param name="_Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <returns></returns>
        internal static Point3d dtInters(this double _p1x, double _p1y, double _p2x, double _p2y, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch)
        {
            bool _isParallel;
            bool _IsOnStretch = false;

            return IntersSub(new Point2d(_p1x, _p1y), new Point2d(_p2x, _p2y), new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
        }




        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1">Point 1 of the first section</param>
        /// <param name="_p2">Point 2 of the first section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Point3d _p1, Point3d _p2, Point3d _p3, Point3d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1">Point 1 of the first section</param>
        /// <param name="_p2">Point 2 of the first section</param>
        /// <param name="_p3">Point 1 of the second section</param>
        /// <param name="_p4">Point 2 of the second section</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Point2d _p1, Point2d _p2, Point2d _p3, Point2d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1">Point 1 of the first section</param>
        /// <param name="_p2">Point 2 of the first section</param>
        /// <param name="_p3x">X-coordinate of point 1 of the second section</param>
        /// <param name="_p3y">Y-coordinate of point 1 of the second section</param>
        /// <param name="_p4x">X-coordinate of point 2 of the second section</param>
        /// <param name="_p4y">Y-coordinate of point 2 of the second section</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        internal static Point3d dtInters(this Point2d _p1, Point2d _p2, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            return IntersSub(_p1, _p2, new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Calculation of the point of intersection of two sections in 2D
        /// </summary>
        /// <param name="_p1x">Start X-coordinate first section</param>
        /// <param name="_p1y">Start Y-coordinate first section</param>
        /// <param name="_p2x">End X-coordinate first section</param>
        /// <param name="_p2y">End Y coordinate first section</param>
        /// <param name="_p3x">Start X-coordinate second section</param>
        /// <param name="_p3y">Start Y-coordinate second section</param>
        /// <param name="_p4x">End X-coordinate second section</param>
        /// <param name="_p4y">End Y coordinate second section</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        internal static Point3d dtInters(this double _p1x, double _p1y, double _p2x, double _p2y, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            return IntersSub(new Point2d(_p1x, _p1y), new Point2d(_p2x, _p2y), new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
        }



        /// <summary>
        /// Sub-procedure for determining the intersection of two sections
        /// </summary>
        /// <param name="_p1x">Start X-coordinate first section</param>
        /// <param name="_p1y">Start Y-coordinate first section</param>
        /// <param name="_p2x">End X-coordinate first section</param>
        /// <param name="_p2y">End Y coordinate first section</param>
        /// <param name="_p3x">Start X-coordinate second section</param>
        /// <param name="_p3y">Start Y-coordinate second section</param>
        /// <param name="_p4x">End X-coordinate second section</param>
        /// <param name="_p4y">End Y coordinate second section</param>
        /// <param name="Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        private static Point3d IntersSub(double _p1x, double _p1y, double _p2x, double _p2y, double _p3x, double _p3y, double _p4x, double _p4y, bool Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            _IsOnStretch = false;
            _isParallel = false;

            Point3d p = new Point3d();

            double yMINline01 = _p1y;
            double xMINline01 = _p1x;
            double yMAXline01 = _p2y;
            double xMAXline01 = _p2x;

            #region Determine the coordinates of the first element
            // Orders the first segment's endpoints by X so the MIN pair is always the left end,
            // e.g. (5,1)-(2,4) gives MIN (2,4) and MAX (5,1).
            if (_p1x <= _p2x)
            {
                yMINline01 = _p1y;
                xMINline01 = _p1x;
            }
            else
            {
                yMINline01 = _p2y;
                xMINline01 = _p2x;
            }
            #endregion
            #region Determine the coordinates of the second element
            if (_p1x <= _p2x)
            {
                yMAXline01 = _p2y;
                xMAXline01 = _p2x;
            }
            else
            {
                yMAXline01 = _p1y;
                xMAXline01 = _p1x;
            }
            #endregion

            // Same ordering as above for the second segment, so both segments run left to right
            // before slopes are taken.
            double yMINline02 = _p3y;
            double xMINline02 = _p3x;
            double yMAXline02 = _p4y;
            double xMAXline02 = _p4x;

            #region Determine the coordinates of the first element
            if (_p3x <= _p4x)
            {
                yMINline02 = _p3y;
                xMINline02 = _p3x;
            }
            else
            {
                yMINline02 = _p4y;
                xMINline02 = _p4x;
            }
            #endregion
            #region Determine the coordinates of the second element
            if (_p3x <= _p4x)
            {
                yMAXline02 = _p4y;
                xMAXline02 = _p4x;
            }
            else
            {
                yMAXline02 = _p3y;
                xMAXline02 = _p3x;
            }
            #endregion

            double slope01 = 0;
            double slope02 = 0;

            #region Calculate the increase for axis AL 
            // A vertical segment, where the X span is zero, gets double.MinValue as a marker
            // instead of a slope, so the division below never divides by zero.
            if ((xMAXline01 - xMINline01) > 0)
                slope01 = (yMAXline01 - yMINline01) / (xMAXline01 - xMINline01);
            else
                slope01 = double.MinValue;
            #endregion
            #region Calculate the increase for axis AL 
            if ((xMAXline02 - xMINline02) > 0)
                slope02 = (yMAXline02 - yMINline02) / (xMAXline02 - xMINline02);
            else
                slope02 = double.MinValue;
            #endregion

            // These hold the Y values at the left ends of the two segments; they act as the
            // anchors for the line equations below.
            double yLeft01 = yMINline01;
            double yLeft02 = yMINline02;

            double bErg = 0;

            // Equal finite slopes mean parallel or collinear lines: the flag is set and the
            // returned point stays at the origin. Two vertical segments at different X positions
            // take this branch as well.
            if ((slope01 == double.MinValue && slope02 == double.MinValue && xMINline01 != xMINline02) ||
                (slope01 != double.MinValue && slope02 != double.MinValue && (slope01 - slope02) == 0))
            {
                _isParallel = true;
            }
            else
            {
                // bErg is the X of the intersection. If one segment is vertical, its X is used
                // directly. Otherwise it solves y1 + m1(x - x1) = y2 + m2(x - x2). For example,
                // (0,0)-(2,2) and (0,2)-(2,0) give (2 - 0 + 0 - 0) / (1 - (-1)) = 1.
                if (slope01 == double.MinValue)
                    bErg = xMINline01;
                else if (slope02 == double.MinValue)
                    bErg = xMINline02;
                else
                    bErg = (yLeft02 - yLeft01 + slope01 * xMINline01 - slope02 * xMINline02) / (slope01 - slope02);

                // When both segments are vertical, the result is the first segment's X paired with
                // the second segment's left-end Y.
                if (slope01 == double.MinValue && slope02 == double.MinValue)
                {
                    p = new Point3d(xMINline01, yLeft02, 0);
                }
                else if (slope01 == double.MinValue)
                {
                    // When the first segment is vertical, Y is read off the second line at that X.
                    p = new Point3d(bErg, yLeft02 + (bErg - xMINline02) * slope02, 0);
                }
                else if (slope02 == double.MinValue)
                {
                    p = new Point3d(bErg, yLeft01 + (bErg - xMINline01) * slope01, 0);
                }
                else
                {
                    p = new Point3d(bErg, yLeft01 + (bErg - xMINline01) * slope01, 0);
                }

                // The bounds test only runs when Stretch is false, on X, and on Y for a vertical
                // segment. _IsOnStretch becomes true when the point lies outside either segment's
                // range, that is, when the point is not on both segments.
                if (!Stretch)
                {
                    if (!(xMINline01 <= bErg && bErg <= xMAXline01 && xMINline02 <= bErg && bErg <= xMAXline02))
                    {
                        _IsOnStretch = true;
                    }
                    if (slope01 == double.MinValue && (yMINline01 - p.Y) * (yMAXline01 - p.Y) > 0)
                    {
                        _IsOnStretch = true;
                    }
                    if (slope02 == double.MinValue && (yMINline02 - p.Y) * (yMAXline02 - p.Y) > 0)
                    {
                        _IsOnStretch = true;
                    }
                }
            }

            return p;

        }
        /// <summary>
        /// Sub-procedure for determining the intersection of two sections
        /// </summary>
        /// <param name="_p1">Point 1 of first section</param>
        /// <param name="_p2">Point 2 of first section</param>
        /// <param name="_p3">Point 1 of second section</param>
        /// <param name="_p4">Point 2 of second section</param>
        /// <param name="Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        private static Point3d IntersSub(Point3d _p1, Point3d _p2, Point3d _p3, Point3d _p4, bool Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            _IsOnStretch = false;
            _isParallel = false;

            // Only X and Y are passed on, so any Z input is dropped and the result always has Z =
            // 0.
            double _p1x = _p1.X;
            double _p1y = _p1.Y;
            double _p2x = _p2.X;
            double _p2y = _p2.Y;
            double _p3x = _p3.X;
            double _p3y = _p3.Y;
            double _p4x = _p4.X;
            double _p4y = _p4.Y;

            return IntersSub(_p1x, _p1y, _p2x, _p2y, _p3x, _p3y, _p4x, _p4y, Stretch, out _isParallel, out _IsOnStretch);
        }
        /// <summary>
        /// Sub-procedure for determining the intersection of two sections
        /// </summary>
        /// <param name="_p1">Point 1 of first section</param>
        /// <param name="_p2">Point 2 of first section</param>
        /// <param name="_p3">Point 1 of second section</param>
        /// <param name="_p4">Point 2 of second section</param>
        /// <param name="Stretch">If true, the intersection of the embedded vectors is calculated without thinking. If 'false', the end points represent the bounds.</param>
        /// <param name="_isParallel">Flag, whether there is no intersection of the sections</param>
        /// <param name="_IsOnStretch">Flag, whether the endpoints of the sections are covered</param>
        /// <returns></returns>
        private static Point3d IntersSub(Point2d _p1, Point2d _p2, Point2d _p3, Point2d _p4, bool Stretch, out bool _isParallel, out bool _IsOnStretch)
        {
            _IsOnStretch = false;
            _isParallel = false;

            double _p1x = _p1.X;
            double _p1y = _p1.Y;
            double _p2x = _p2.X;
            double _p2y = _p2.Y;
            double _p3x = _p3.X;
            double _p3y = _p3.Y;
            double _p4x = _p4.X;
            double _p4y = _p4.Y;

            return IntersSub(_p1x, _p1y, _p2x, _p2y, _p3x, _p3y, _p4x, _p4y, Stretch, out _isParallel, out _IsOnStretch);
        }
        #region Public MATH procedure for AcDbEntity
        #region RECTANGULAR
        #region Calculate the Point3dCollection rectangle from the component BoundingBox
        /// <summary>
        /// Calculate the Point3dCollection from GeometricExtents
        /// </summary>
        /// <param name="_exts">The GeometricExtents to convert.</param>
        /// <returns>A Point3dCollection containing the Extents.</returns>
        internal static Point3dCollection dtAsRectang(this Extents3d _exts)
        {
            // The corners are added counter-clockwise starting at the minimum: (min,min),
            // (max,min), (max,max), (min,max). The second and fourth corners always have Z = 0,
            // whatever Z the extents carry.
            Point3dCollection Rectang = new Point3dCollection();

            Rectang.Add(_exts.MinPoint);
            Rectang.Add(new Point3d(_exts.MaxPoint.X, _exts.MinPoint.Y, 0));
            Rectang.Add(_exts.MaxPoint);
            Rectang.Add(new Point3d(_exts.MinPoint.X, _exts.MaxPoint.Y, 0));


            return Rectang;
        }
        /// <summary>
        /// Calculate the Point3dCollection from GeometricExtents
        /// </summary>
        /// <param name="_exts">The GeometricExtents to convert.</param>
        /// <returns>A Point3dCollection containing the Extents.</returns>
        internal static Point3dCollection dtAsRectang(this Extents2d _exts)
        {
            // Same corner order as the Extents3d overload, with every corner at Z = 0.
            Point3dCollection Rectang = new Point3dCollection();

            Rectang.Add(_exts.MinPoint.dtToPoint3d());
            Rectang.Add(new Point3d(_exts.MaxPoint.X, _exts.MinPoint.Y, 0));
            Rectang.Add(_exts.MaxPoint.dtToPoint3d());
            Rectang.Add(new Point3d(_exts.MinPoint.X, _exts.MaxPoint.Y, 0));


            return Rectang;
        }
        #endregion
        #endregion
        #endregion
    }
}
