using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
  /// <summary>
  /// Intersection of two lines given as point pairs in the XY plane. Z is ignored and the result
  /// always has Z = 0.
  /// </summary>
  internal static class _MATH
  {
    #region Intersections

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Point3d _p1, Point3d _p2, Point3d _p3, Point3d _p4, bool _Stretch)
    {
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }    

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Line _l1, Line _l2, bool _Stretch)
    {
      Point3d _p1 = _l1.StartPoint;
      Point3d _p2 = _l1.EndPoint;
      Point3d _p3 = _l2.StartPoint;
      Point3d _p4 = _l2.EndPoint;
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Line _l1, Line _l2, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      Point3d _p1 = _l1.StartPoint;
      Point3d _p2 = _l1.EndPoint;
      Point3d _p3 = _l2.StartPoint;
      Point3d _p4 = _l2.EndPoint;
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Line _l1, Point2d _p3, Point2d _p4, bool _Stretch)
    {
      Point3d _p1 = _l1.StartPoint;
      Point3d _p2 = _l1.EndPoint;
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(_p1, _p2, new Point3d(_p3.X, _p3.Y, 0), new Point3d(_p4.X, _p4.Y, 0), _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Line _l1, Point2d _p3, Point2d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      Point3d _p1 = _l1.StartPoint;
      Point3d _p2 = _l1.EndPoint;
      return IntersSub(_p1, _p2, new Point3d(_p3.X, _p3.Y, 0), new Point3d(_p4.X, _p4.Y, 0), _Stretch, out _isParallel,out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Line _l1, Point3d _p3, Point3d _p4, bool _Stretch)
    {
      Point3d _p1 = _l1.StartPoint;
      Point3d _p2 = _l1.EndPoint;
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Line _l1, Point3d _p3, Point3d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      Point3d _p1 = _l1.StartPoint;
      Point3d _p2 = _l1.EndPoint;
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Point2d _p1, Point2d _p2, Point2d _p3, Point2d _p4, bool _Stretch)
    {
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Point2d _p1, Point2d _p2, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch)
    {
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(_p1, _p2, new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this double _p1x, double _p1y, double _p2x, double _p2y, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch)
    {
      bool _isParallel;
      bool _IsOnStretch = false;
      return IntersSub(new Point2d(_p1x, _p1y), new Point2d(_p2x, _p2y), new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Point3d _p1, Point3d _p2, Point3d _p3, Point3d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Point2d _p1, Point2d _p2, Point2d _p3, Point2d _p4, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      return IntersSub(_p1, _p2, _p3, _p4, _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this Point2d _p1, Point2d _p2, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      return IntersSub(_p1, _p2, new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
    }

    /// <summary>
    /// Get the intersection of segments [1-2] to [3-4]
    /// </summary>
    /// <param name="_p1"></param>
    /// <param name="_p2"></param>
    /// <param name="_p3"></param>
    /// <param name="_p4"></param>
    /// <param name="_Stretch"></param>
    /// <returns></returns>
    internal static Point3d dtInters(this double _p1x, double _p1y, double _p2x, double _p2y, double _p3x, double _p3y, double _p4x, double _p4y, bool _Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      return IntersSub(new Point2d(_p1x, _p1y), new Point2d(_p2x, _p2y), new Point2d(_p3x, _p3y), new Point2d(_p4x, _p4y), _Stretch, out _isParallel, out _IsOnStretch);
    }

    #region private
    /// <summary>
    /// The core routine. Each segment is reordered so that (ox,oy) and (dx,dy) are the endpoints
    /// with the smaller X, and (cx,cy) and (ax,ay) are the ones with the larger X, so slopes are
    /// computed left to right.
    /// </summary>
    private static Point3d IntersSub(double _p1x, double _p1y, double _p2x, double _p2y, double _p3x, double _p3y, double _p4x, double _p4y, bool Stretch, out bool _isParallel, out bool _IsOnStretch)
    {
      _IsOnStretch = false;      
      _isParallel = false;
      //PURPOSE: Determines the position if a point on a 2D plane given 4 others
      Point3d _intPoint = new Point3d();
      double ox = 0;
      double oy = 0;
      double cx = 0;
      double cy = 0;
      if (_p1x <= _p2x)
      {
        oy = _p1y;
        ox = _p1x;
      }
      else
      {
        oy = _p2y;
        ox = _p2x;
      }
      if (_p1x <= _p2x)
      {
        cy = _p2y;
        cx = _p2x;
      }
      else
      {
        cy = _p1y;
        cx = _p1x;
      }
      double dy = _p3y;
      double dx = _p3x;
      double ay = _p4y;
      double ax = _p4x;
      if (_p3x <= _p4x)
      {
        dy = _p3y;
        dx = _p3x;
      }
      else
      {
        dy = _p4y;
        dx = _p4x;
      }
      if (_p3x <= _p4x)
      {
        ay = _p4y;
        ax = _p4x;
      }
      else
      {
        ay = _p3y;
        ax = _p3x;
      }
      double Alpha = 0;
      double Beta = 0;
      if (cx - ox > 0)
      {
        Alpha = (cy - oy) / (cx - ox);
      }
      else
      {
        // double.MinValue marks a vertical segment, whose slope is undefined because its X span is
        // zero.
        Alpha = double.MinValue;
      }
      if (ax - dx > 0)
      {
        Beta = (ay - dy) / (ax - dx);
      }
      else
      {
        Beta = double.MinValue;
      }
      double m = oy;
      double bz = dy;
      double z = 0;
      // Equal finite slopes means the lines are parallel or collinear. A zero point is returned
      // with _isParallel set.
      if (Alpha != double.MinValue && Beta != double.MinValue && Alpha - Beta == 0) //le cas ou on est parallel
      {
        _isParallel = true;
        return _intPoint;
      }
      else
      {
        // A vertical line fixes X at its own X. When both lines are vertical, z takes the first
        // line's X.
        if (Alpha == double.MinValue) z = ox;
        else if (Beta == double.MinValue) z = dx; //on bien diviserpar 0
        else
          z =
            (bz - m + Alpha * ox - Beta * dx) /
            (Alpha - Beta);
      }

      if (Alpha == double.MinValue && Beta == double.MinValue)
      {
        if (ox != dx)
        {
          _isParallel = true;
          return _intPoint;
        }
        // Two vertical lines at the same X: X is the first line's X and Y is the second line's
        // lower-X endpoint Y.
        _intPoint = new Point3d(ox, dy, 0);
      }
      else if (Alpha == double.MinValue)
      {
        _intPoint = new Point3d(
          z,
          bz + (z - dx) * Beta, 0);
      }
      else if (Beta == double.MinValue)
      {
        _intPoint = new Point3d(
          z,
          m + (z - ox) * Alpha, 0);
      }
      else
      {
        _intPoint = new Point3d(
          z,
          m + (z - ox) * Alpha, 0);
      }
      //>> tests if is is on the the 2 given segments
      if (!Stretch)
      {
        // The X ranges are checked, and for a vertical segment its Y range as well.
        if (ox <= z && z <= cx && dx <= z && z <= ax
          && (Alpha != double.MinValue || (System.Math.Min(oy, cy) <= _intPoint.Y && _intPoint.Y <= System.Math.Max(oy, cy)))
          && (Beta != double.MinValue || (System.Math.Min(dy, ay) <= _intPoint.Y && _intPoint.Y <= System.Math.Max(dy, ay))))
        {
        }
        else
        {
          // Despite its name, the flag is true when the point lies outside at least one segment.
          // It stays false when _Stretch is true.
          _IsOnStretch = true;
        }
      }
      return _intPoint;
    }

    internal static Point3d IntersSub(Point3d _p1, Point3d _p2, Point3d _p3, Point3d _p4, bool Stretch, out bool _isParallel, out bool _IsOnStretch)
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
      return IntersSub(_p1x, _p1y, _p2x, _p2y, _p3x, _p3y, _p4x, _p4y, Stretch, out _isParallel ,out _IsOnStretch);
    }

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
    #endregion
    #endregion

    /// <summary>
    /// Point3dCollection as a rectangle
    /// </summary>
    /// <param name="_exts"></param>
    /// <returns></returns>
    internal static Point3dCollection dtAsRectang(this Extents3d _exts)
    {
      Point3dCollection _Col = new Point3dCollection();
      _Col.Add(_exts.MinPoint);
      _Col.Add(new Point3d(_exts.MaxPoint.X, _exts.MinPoint.Y, 0));
      _Col.Add(_exts.MaxPoint);
      _Col.Add(new Point3d(_exts.MinPoint.X, _exts.MaxPoint.Y, 0));
      return _Col;
    }

    /// <summary>
    /// Point3dCollection as a rectangle
    /// </summary>
    /// <param name="_exts"></param>
    /// <returns></returns>
    internal static Point3dCollection dtAsRectang(this Extents2d _exts)
    {
      Point3dCollection _Col = new Point3dCollection();
      _Col.Add(_Point.dtToPoint3d(_exts.MinPoint));
      _Col.Add(new Point3d(_exts.MaxPoint.X, _exts.MinPoint.Y, 0));
      _Col.Add(_Point.dtToPoint3d(_exts.MaxPoint));
      _Col.Add(new Point3d(_exts.MinPoint.X, _exts.MaxPoint.Y, 0));
      return _Col;
    }
  }
}
