/*
 * Converts a hatch's boundary loops into new, non-database-resident geometry that the caller owns.
 * dtGetBoundaryAsPolylines returns one closed Polyline2d for each polyline loop. dtConvertToRegion
 * builds one region per loop, from a Polyline2d for polyline loops or from rebuilt Line and Arc
 * entities joined together for other loops. It then unites every region whose loop is flagged
 * External or Outermost and subtracts all remaining regions from that result.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;

namespace AcObjectExtensions
{
  public static class _Hatch
  {
    public static DBObjectCollection dtGetBoundaryAsPolylines(this Hatch _hatch)
    {
      DBObjectCollection Boundaries = new DBObjectCollection();
      // Loops made of separate curves rather than a polyline are not included in this result.
      for (int i = 0; i < _hatch.NumberOfLoops; i++)
      {
        HatchLoop loop = _hatch.GetLoopAt(i);
        if (loop.IsPolyline)
        {
          Point3dCollection vertices = new Point3dCollection();
          DoubleCollection bulges = new DoubleCollection();
          foreach (BulgeVertex vert in loop.Polyline)
          {
            vertices.Add(vert.Vertex.dtToPoint3d());
            bulges.Add(vert.Bulge);
          }
          ;
          // Arguments are elevation 0, closed, zero start and end width, with one bulge per vertex
          // describing the segment that leaves it.
          Polyline2d poly = new Polyline2d(Poly2dType.SimplePoly, vertices, 0, true, 0, 0, bulges);
          Boundaries.Add(poly);
        }
      }
      return Boundaries;
    }

    public static Region dtConvertToRegion(this Hatch _hatch)
    {
      List<Region> TmpInnerCurves = new List<Region>();
      List<Region> TmpOuterCurves = new List<Region>();
      for (int i = 0; i < _hatch.NumberOfLoops; i++)
      {
        HatchLoop loop = _hatch.GetLoopAt(i);
        if (loop.IsPolyline)
        {
          Point3dCollection vertices = new Point3dCollection();
          DoubleCollection bulges = new DoubleCollection();
          foreach (BulgeVertex vert in loop.Polyline)
          {
            vertices.Add(vert.Vertex.dtToPoint3d());
            bulges.Add(vert.Bulge);
          }
          ;
          Polyline2d poly = new Polyline2d(Poly2dType.SimplePoly, vertices, 0, true, 0, 0, bulges);
          Region reg = poly.dtConvertToRegion();
          // Loop types are flags, so only loops carrying the External or Outermost flag count as
          // inner here.
          if ((loop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
          {
            TmpInnerCurves.Add(reg);
          }
          else
          {
            TmpOuterCurves.Add(reg);
          }
        }
        else
        {
          DBObjectCollection dbObjs = new DBObjectCollection();
          foreach (Curve2d crv in loop.Curves)
          {
            // Only line and circular arc segments are rebuilt, so elliptical or spline edges are
            // left out of the loop.
            if (crv.GetType() == typeof(LineSegment2d))
            {
              LineSegment2d lineSeg = (LineSegment2d)crv;
              Line line = new Line(lineSeg.StartPoint.dtToPoint3d(), lineSeg.EndPoint.dtToPoint3d());
              dbObjs.Add(line);
            }
            else if (crv.GetType() == typeof(CircularArc2d))
            {
              CircularArc2d arcSeg = (CircularArc2d)crv;
              // CircularArc2d angles are measured from its reference vector, while Arc angles run
              // counterclockwise from the X axis. Clockwise arcs are negated and swapped, so a
              // reference angle 0, start 0, end π/2 clockwise arc becomes an Arc from -π/2 to 0.
              double refAngle = arcSeg.ReferenceVector.Angle;
              Arc arc = arcSeg.IsClockWise
                ? new Arc(arcSeg.Center.dtToPoint3d(), arcSeg.Radius, refAngle - arcSeg.EndAngle, refAngle - arcSeg.StartAngle)
                : new Arc(arcSeg.Center.dtToPoint3d(), arcSeg.Radius, refAngle + arcSeg.StartAngle, refAngle + arcSeg.EndAngle);
              dbObjs.Add(arc);
            }
          }
          DBObjectCollection dbObjsPoly = dbObjs.dtJoinToPolyLine();
          try
          {
            DBObjectCollection fromCurve = Region.CreateFromCurves(dbObjsPoly);
            // Only the first region created from the joined curves is kept for this loop.
            Region region = (Region)fromCurve[0];
            if ((loop.LoopType & (HatchLoopTypes.External | HatchLoopTypes.Outermost)) != 0)
            {
              TmpInnerCurves.Add(region);
            }
            else
            {
              TmpOuterCurves.Add(region);
            }
          }
          catch
          {
          }
        }
      }
      {
        if (TmpInnerCurves.Count > 0)
        {
          // The first flagged region is the base that all other regions are united into or
          // subtracted from. Without any External or Outermost loop, null is returned.
          Region reg = TmpInnerCurves[0];
          TmpInnerCurves.RemoveAt(0);
          foreach (Region inner in TmpInnerCurves)
          {
            reg.BooleanOperation(BooleanOperationType.BoolUnite, inner);
          }
          foreach (Region outer in TmpOuterCurves)
          {
            reg.BooleanOperation(BooleanOperationType.BoolSubtract, outer);
          }
          return reg;
        }
        return null;
      }
    }

  }
}
