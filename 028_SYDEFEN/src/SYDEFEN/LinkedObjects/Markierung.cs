using System;
using System.Collections.Generic;
using System.ComponentModel;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsInterface;


namespace SYDEFEN.LinkedObjects
{
    /// <summary>
    /// Draw overrule that paints a filled band around entities carrying the CIVILPLUSGEABEXTENSION
    /// extended data, colours it per linked item and writes the position number taken from the
    /// CIVILPLUS data next to it.
    /// </summary>
    public class Markierung : DrawableOverrule
        {
            private short _HighlightColor = 3;
            private short _TextColor = 7;
            private double _TextHeight = 5;
            private double _MarkWidth = 1.5;
            private Dictionary<string, int> _GaebIdsToMark;
            private bool _ColorVariable = false;
            private static Markierung _usedInstance;
            public short HighlightColor
            {
                get { return _HighlightColor; }
                set
                {
                    // Values outside 0 to 127 are dropped silently and the previous colour stays
                    // in place.
                    if (value >= 0 && value <= 127)
                    {
                        _HighlightColor = value;
                    }
                }
            }
            public short TextColor
            {
                get { return _TextColor; }
                set { _TextColor = value; }
            }
            public double TextHeight
            {
                get { return _TextHeight; }
                set { _TextHeight = value; }
            }
            public Dictionary<string, int> GaebIdsToMark
            {
                get { return _GaebIdsToMark; }
                set { _GaebIdsToMark = value; }
            }

            public Markierung()
                : base()
            {
            }

            /// <summary>
            /// Lazily created shared instance; nothing here locks, so it assumes a single calling
            /// thread.
            /// </summary>
            public static Markierung GetInstance
            {
                get
                {
                    if (_usedInstance == null)
                    {
                        _usedInstance = new Markierung();
                    }

                    return _usedInstance;
                }
            }

            /// <summary>
            /// Every id gets the same colour, so per-item colouring is switched off for this run.
            /// </summary>
            public void StartOverruling(short _Color, short _TxtColor, List<string> _ToMarkGaebIds, double _cMarkWidth, double _TextHöhe)
            {
                this._ColorVariable = false;
                this._GaebIdsToMark = new Dictionary<string, int>();
                foreach (string _Id in _ToMarkGaebIds)
                {
                    // Dictionary.Add throws on a duplicate id, so the list must not contain the
                    // same id twice.
                    this._GaebIdsToMark.Add(_Id, _Color);
                }

                this._HighlightColor = _Color;
                this._TextColor = _TxtColor;
                this._TextHeight = _TextHöhe;
                this._MarkWidth = _cMarkWidth;
                this.InitOverrule();
                Overrule.Overruling = true;

                // A regen is needed so entities that are already displayed pass through WorldDraw
                // again and show the marking.
                Application.DocumentManager.MdiActiveDocument.Editor.Regen();
            }

            /// <summary>
            /// Per-item colours come from the dictionary values; the dictionary is kept by
            /// reference, so later changes made by the caller show up at the next draw.
            /// </summary>
            public void StartOverruling(short _Color, short _TxtColor, Dictionary<string, int> _ToMarkGaebIds, double _cMarkWidth, double _TextHöhe)
            {
                this._ColorVariable = true;
                this._GaebIdsToMark = _ToMarkGaebIds;
                this._HighlightColor = _Color;
                this._TextColor = _TxtColor;
                this._TextHeight = _TextHöhe;
                this._MarkWidth = _cMarkWidth;
                this.InitOverrule();
                Overrule.Overruling = true;

                Application.DocumentManager.MdiActiveDocument.Editor.Regen();
            }

            /// <summary>
            /// Only the id set is replaced, with no regen, so the screen changes on the next regen
            /// triggered elsewhere.
            /// </summary>
            public void UpdateToMarkGaebIds(List<string> _ToMarkGaebIds)
            {
                this._GaebIdsToMark = new Dictionary<string, int>();
                foreach (string _Id in _ToMarkGaebIds)
                {
                    // Takes the current highlight colour, so call this after StartOverruling if
                    // that colour is wanted.
                    this._GaebIdsToMark.Add(_Id, _HighlightColor);
                }
            }

            public void UpdateToMarkGaebIds(Dictionary<string, int> _ToMarkGaebIds)
            {
                this._GaebIdsToMark = _ToMarkGaebIds;
            }

            /// <summary>
            /// Static, so the value is shared across instances; it records the global Overruling
            /// flag from the first registration of whichever instance registers.
            /// </summary>
            static bool mOldOverruleValue;
            bool _IsRegistered;
            private void InitOverrule()
            {
                // The guard keeps the overrule from being added twice for Entity, which would make
                // it run twice per draw.
                if (!_IsRegistered)
                {
                    mOldOverruleValue = Overrule.Overruling;
                    // Registered on the Entity base class, so every entity type goes through
                    // IsApplicable, which the custom filter turns on.
                    Overrule.AddOverrule(RXObject.GetClass(typeof(Autodesk.AutoCAD.DatabaseServices.Entity)), this, false);
                    // Without the custom filter, IsApplicable is never consulted and every entity
                    // would be overruled.
                    this.SetCustomFilter();
                    _IsRegistered = true;
                }
                Overrule.Overruling = true;
            }

            public void ResetOverrule()
            {
                ResetOverrule(true);
            }

            public void ResetOverrule(bool _DoRegen)
            {
                Autodesk.AutoCAD.EditorInput.Editor ed = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;

                // The global flag is restored even when this instance was never registered.
                Overrule.Overruling = mOldOverruleValue;
                if (_IsRegistered)
                {
                    Overrule.RemoveOverrule(RXObject.GetClass(typeof(Autodesk.AutoCAD.DatabaseServices.Entity)), this);
                    _IsRegistered = false;
                    if (_DoRegen)
                    {
                        ed.Regen();
                    }
                }
            }


            /// <summary>
            /// Draws the marking first and then the entity itself through base.WorldDraw, so the
            /// original geometry lies on top of the band.
            /// </summary>
            public override bool WorldDraw(Drawable drawable, WorldDraw wd)
            {
                //ViewSize
                double _ViewSize = (double)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("VIEWSIZE");
                Point2d _ScreenSize = (Point2d)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("SCREENSIZE");
                // Scales on-screen sizes to drawing units. For example, VIEWSIZE 100 and a screen
                // 500 pixels high with a text height of 5 give 100/500*5 = 1 drawing unit.
                double cHei = _ViewSize / _ScreenSize.Y * _TextHeight;
                double cWid = _ViewSize / _ScreenSize.Y * _MarkWidth;
                TextStyle normal = new TextStyle();
                normal.Font = new FontDescriptor("Calibri", false, true, 0, 0);
                normal.TextSize = cHei;


                bool ViewHandlingRequired = true;
                // The traits saved here are restored at the end so that later drawing of the same
                // entity is not left filled or recoloured.
                FillType oldMtrlData = wd.SubEntityTraits.FillType;
                var oldTransp = wd.SubEntityTraits.Transparency;
                var oldColor = wd.SubEntityTraits.Color;
                var oldlinewt = wd.SubEntityTraits.LineWeight;
                wd.SubEntityTraits.Color = _HighlightColor;
                wd.SubEntityTraits.LineWeight = Autodesk.AutoCAD.DatabaseServices.LineWeight.LineWeight100;

                Autodesk.AutoCAD.DatabaseServices.Entity _DbObject = drawable as Autodesk.AutoCAD.DatabaseServices.Entity;

                if (_DbObject != null)
                {
                    try
                    {
                        short _UseHighlightColor = this._HighlightColor;

                        // Extended data grouped by registered application name: CIVILPLUS carries
                        // the position number and CIVILPLUSGEABEXTENSION carries the item ids.
                        Dictionary<string, List<TypedValue>> _dicEEDs = AcObjectExtensions._Entity.dtGetEEDs(_DbObject);
                        string _ozValue = "";
                        if (_dicEEDs.ContainsKey("CIVILPLUS"))
                        {
                            List<TypedValue> _tvs = _dicEEDs["CIVILPLUS"];
                            _ozValue = this.GetOZByEEDs(_tvs);
                        }

                        if (_dicEEDs.ContainsKey("CIVILPLUSGEABEXTENSION"))
                        {
                            List<TypedValue> _tvs = _dicEEDs["CIVILPLUSGEABEXTENSION"];
                            _UseHighlightColor = this.GetColorByEEDs(_tvs);
                        }
                        wd.SubEntityTraits.Color = _UseHighlightColor;

                        // The branches below compare exact types, so subclasses of these types
                        // fall through to OtherEnts.
                        Point3d ptStart;
                        Point3d ptEnd;
                        Vector3d nodX;
                        Point3dCollection pl3dcoll;

                        //Линия
                        if (_DbObject.GetType() == typeof(Line))
                        {
                            ptStart = ((Curve)_DbObject).StartPoint;
                            ptEnd = ((Curve)_DbObject).EndPoint;
                            // Half-width offset perpendicular to the line in its own plane; a
                            // zero-length line gives a zero vector here.
                            nodX = ((ptStart.GetVectorTo(ptEnd).GetNormal())).MultiplyBy(cWid);
                            nodX = nodX.RotateBy(1.5707963267948966, ((Line)_DbObject).Normal);


                            pl3dcoll = new Point3dCollection();
                            // Rectangle around the line, cWid on each side, so the band is twice
                            // cWid wide.
                            pl3dcoll.Add(ptStart.Add(nodX));
                            pl3dcoll.Add(ptEnd.Add(nodX));
                            pl3dcoll.Add(ptEnd.Add(nodX.Negate()));
                            pl3dcoll.Add(ptStart.Add(nodX.Negate()));

                            wd.SubEntityTraits.FillType = FillType.FillAlways;
                            wd.Geometry.Polygon(pl3dcoll);
                            wd.SubEntityTraits.Color = _TextColor;
                            Point3d txtpt = ptStart;
                            Vector3d txtDir = ptStart.GetVectorTo(ptEnd);
                            txtDir = txtDir.GetNormal();
                            // GetAngleTo returns 0 to pi, so the upper 270-degree limit never
                            // applies; lines pointing more than 135 degrees away from the X axis
                            // are drawn from the end so the label is not upside down.
                            if (txtDir.GetAngleTo(Vector3d.XAxis) > 135 * Math.PI / 180 && txtDir.GetAngleTo(Vector3d.XAxis) < 270 * Math.PI / 180)
                            {
                                txtpt = ptEnd; txtDir = txtDir.Negate();
                            }
                            nodX = txtDir.RotateBy(1.5707963267948966, Vector3d.ZAxis);
                            // Lifts the text half a text height off the line so it does not
                            // overlap the band.
                            txtpt = txtpt.Add(nodX.MultiplyBy(cHei / 2));
                            wd.Geometry.Text(txtpt, Vector3d.ZAxis, txtDir, _ozValue, false, normal);
                            // The band colour is restored after the label, so this colour also
                            // applies to the base drawing.
                            wd.SubEntityTraits.Color = _UseHighlightColor;
                            ViewHandlingRequired = base.WorldDraw(drawable, wd);

                        }

                        //Круг
                        else if (_DbObject.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Circle))
                        {
                            wd.SubEntityTraits.FillType = FillType.FillAlways;
                            Point3d centerCircl = ((Circle)_DbObject).Center;
                            Vector3d vec3d = ((Circle)_DbObject).Normal;
                            Vector3d x90 = Vector3d.XAxis;
                            // Vector3d is a struct and the result is not assigned, so x90 stays a
                            // unit vector.
                            x90.MultiplyBy(((Circle)_DbObject).Radius);
                            Vector3d xx90 = Vector3d.XAxis;
                            Vector3d x90innen = xx90.MultiplyBy(((Circle)_DbObject).Radius - cWid / 2);
                            xx90 = Vector3d.XAxis;
                            Vector3d x90aussen = xx90.MultiplyBy(((Circle)_DbObject).Radius + cWid / 2);

                            // Ring of 360 one-degree quads between radius-cWid/2 and
                            // radius+cWid/2, so this ring is cWid wide in total.
                            for (double i = 0; i < 360; i++)
                            {
                                double j = i / 180 * Math.PI;
                                double k = (i + 1) / 180 * Math.PI;

                                Point3d _1 = centerCircl.Add(x90innen.RotateBy(j, vec3d));
                                Point3d _2 = centerCircl.Add(x90innen.RotateBy(k, vec3d));
                                Point3d _3 = centerCircl.Add(x90aussen.RotateBy(k, vec3d));
                                Point3d _4 = centerCircl.Add(x90aussen.RotateBy(j, vec3d));
                                Vector3d yy90 = _1.GetVectorTo(_2);
                                yy90 = yy90.GetNormal();
                                nodX = (yy90.MultiplyBy(cWid));
                                // The result is discarded, so nodX is not used in this loop.
                                nodX.RotateBy(1.5707963267948966, vec3d);
                                pl3dcoll = new Point3dCollection();
                                pl3dcoll.Add(_1);
                                pl3dcoll.Add(_2);
                                pl3dcoll.Add(_3);
                                pl3dcoll.Add(_4);
                                wd.Geometry.Polygon(pl3dcoll);
                                wd.SubEntityTraits.Color = _TextColor;
                                Point3d txtPos = centerCircl;
                                Vector3d txtDir = Autodesk.AutoCAD.Geometry.Vector3d.XAxis;
                                // The label is written inside the loop, once per segment, all at
                                // the circle centre.
                                wd.Geometry.Text(txtPos, Vector3d.ZAxis, txtDir, _ozValue, false, normal);
                                wd.SubEntityTraits.Color = _UseHighlightColor;
                            }
                            ViewHandlingRequired = base.WorldDraw(drawable, wd);
                        }
                        else if (_DbObject.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.Polyline))
                        {
                            // dtGetPoints is called with true; the segments are straight chords
                            // between vertices, so bulges are not followed.
                            Point3dCollection poly2Coll = AcObjectExtensions._Polyline.dtGetPoints((Autodesk.AutoCAD.DatabaseServices.Polyline)_DbObject, true);

                            wd.SubEntityTraits.FillType = FillType.FillAlways;
                            // A polyline with fewer than two points draws no band here, and
                            // poly2Coll[1] below then throws into the catch.
                            for (int i = 0; i < poly2Coll.Count - 1; i++)
                            {
                                Point3d pt1, pt2;
                                pt1 = poly2Coll[i];
                                pt2 = poly2Coll[(i + 1)];
                                nodX = (pt1.GetVectorTo(pt2)).GetNormal();
                                nodX = nodX.MultiplyBy(cWid);
                                Vector3d nodX1 = nodX.RotateBy(1.5707963267948966, ((Autodesk.AutoCAD.DatabaseServices.Polyline)_DbObject).Normal);

                                pl3dcoll = new Point3dCollection();
                                pl3dcoll.Add(pt1.Add(nodX1));
                                pl3dcoll.Add(pt2.Add(nodX1));
                                pl3dcoll.Add(pt2.Add(nodX1.Negate()));
                                pl3dcoll.Add(pt1.Add(nodX1.Negate()));

                                wd.Geometry.Polygon(pl3dcoll);
                            }

                            wd.SubEntityTraits.Color = _TextColor;

                            Point3d pt01, pt02;
                            pt01 = poly2Coll[0];
                            pt02 = poly2Coll[1];
                            int k = 1;
                            // Skips vertices that coincide with the first one within 0.00005 to
                            // get a usable text direction. If all of them coincide, it falls back
                            // to one unit along X.
                            while (AcObjectExtensions._Point.dtIsEqualTo(pt01, pt02, 0.00005))
                            {
                                k++;
                                if (poly2Coll.Count > k)
                                {
                                    pt02 = poly2Coll[k];
                                }
                                else
                                {
                                    pt02 = pt01.Add(Vector3d.XAxis);
                                }
                            }
                            wd.SubEntityTraits.Color = _TextColor;
                            Point3d txtpt = pt01;
                            Vector3d txtDir = pt01.GetVectorTo(pt02);
                            txtDir = txtDir.GetNormal();
                            if (txtDir.GetAngleTo(Vector3d.XAxis) > 135 * Math.PI / 180 && txtDir.GetAngleTo(Vector3d.XAxis) < 270 * Math.PI / 180)
                            {
                                txtpt = pt02; txtDir = txtDir.Negate();
                            }
                            nodX = txtDir.RotateBy(1.5707963267948966, Vector3d.ZAxis);
                            txtpt = txtpt.Add(nodX.MultiplyBy(cHei / 2));
                            wd.Geometry.Text(txtpt, Vector3d.ZAxis, txtDir, _ozValue, false, normal);
                            wd.SubEntityTraits.Color = _UseHighlightColor;
                            ViewHandlingRequired = base.WorldDraw(drawable, wd);
                        }

                        //Точка
                        else if (_DbObject.GetType() == typeof(Autodesk.AutoCAD.DatabaseServices.DBPoint))
                        {
                            // The point marker radius is fixed at 5 drawing units and does not
                            // scale with the view like cWid.
                            double cWid2 = 5d;
                            wd.SubEntityTraits.FillType = FillType.FillAlways;
                            Point3d centerCircl = ((DBPoint)_DbObject).Position;
                            wd.Geometry.Circle(centerCircl, cWid2, ((DBPoint)_DbObject).Normal);
                            wd.SubEntityTraits.Color = _TextColor;
                            Point3d txtpt = centerCircl;
                            Vector3d txtDir = Vector3d.XAxis;
                            wd.Geometry.Text(txtpt, Vector3d.ZAxis, txtDir, _ozValue, false, normal);
                            wd.SubEntityTraits.Color = _UseHighlightColor;
                            ViewHandlingRequired = base.WorldDraw(drawable, wd);

                        }

                        //Hatch
                        else if (_DbObject.GetType() == typeof(Hatch))
                        {
                            //Add Outer Boundary vertices
                            Hatch hatch = (Hatch)_DbObject;
                            // Only the first loop is used as the outline. A hatch with no loops
                            // throws into the catch, so it is drawn neither marked nor by base.
                            HatchLoop loop = hatch.GetLoopAt(0);
                            Point3dCollection vertices = new Point3dCollection();
                            if (loop.IsPolyline)
                            {
                                foreach (BulgeVertex bv in loop.Polyline)
                                {
                                    vertices.Add(AcObjectExtensions._Point.dtToPoint3d(bv.Vertex));
                                }
                            }
                            else
                            {
                                // Curve loops are approximated by the start and end points of each
                                // segment, so arcs become straight chords.
                                foreach (Curve2d c2d in loop.Curves)
                                {
                                    vertices.Add(AcObjectExtensions._Point.dtToPoint3d(c2d.StartPoint));
                                    vertices.Add(AcObjectExtensions._Point.dtToPoint3d(c2d.EndPoint));
                                }
                            }

                            wd.SubEntityTraits.FillType = FillType.FillAlways;
                            wd.SubEntityTraits.Color = _UseHighlightColor;
                            wd.Geometry.Polygon(vertices);
                            wd.SubEntityTraits.Color = _TextColor;

                            Extents3d ext = _DbObject.GeometricExtents;
                            Point3d pt1 = ext.MinPoint;
                            // The corners drop Z to 0, which flattens the box for entities off the
                            // XY plane.
                            Point3d pt2 = new Point3d(ext.MaxPoint.X, ext.MinPoint.Y, 0);
                            Point3d pt3 = ext.MaxPoint;
                            Point3d pt4 = new Point3d(ext.MinPoint.X, ext.MaxPoint.Y, 0);
                            Point3dCollection pntsColl = new Point3dCollection();
                            pntsColl.Add(pt1);
                            pntsColl.Add(pt2);
                            pntsColl.Add(pt3);
                            pntsColl.Add(pt4);

                            Point3d txtpt = AcObjectExtensions._Point.dtGetMidPointTo(pt1, pt3);
                            Vector3d txtDir = Vector3d.XAxis;
                            nodX = txtDir.RotateBy(1.5707963267948966, Vector3d.ZAxis);
                            txtpt = txtpt.Add(nodX.MultiplyBy(cHei / 2));
                            wd.Geometry.Text(txtpt, Vector3d.ZAxis, txtDir, _ozValue, false, normal);
                            wd.SubEntityTraits.Color = _UseHighlightColor;

                            // base.WorldDraw is not called for hatches, so only the marking is
                            // shown and the hatch fill itself is not drawn.
                            ViewHandlingRequired = true;
                        }
                        else
                        {
                            ViewHandlingRequired = OtherEnts(_DbObject.GetType(), wd, _DbObject, cHei, _ozValue, normal, _UseHighlightColor, drawable);
                        }

                    }
                    catch
                    {

                    }
                }

                wd.SubEntityTraits.FillType = oldMtrlData;
                wd.SubEntityTraits.Color = oldColor;
                wd.SubEntityTraits.LineWeight = oldlinewt;
                return ViewHandlingRequired;
            }

            /// <summary>
            /// Fallback for all other types: fills the extents rectangle and labels its centre.
            /// The entity itself is then drawn through base.WorldDraw, whose result is returned.
            /// </summary>
            public virtual bool OtherEnts(Type _ObjectType, WorldDraw wd, object _dimObject, double _txtSize, string _ozValue, TextStyle _normal, short _UseHighlightColor, Drawable drawable)
            {
                Extents3d ext = (_dimObject as Autodesk.AutoCAD.DatabaseServices.Entity).GeometricExtents;
                Point3d pt1 = ext.MinPoint;
                Point3d pt2 = new Point3d(ext.MaxPoint.X, ext.MinPoint.Y, 0);
                Point3d pt3 = ext.MaxPoint;
                Point3d pt4 = new Point3d(ext.MinPoint.X, ext.MaxPoint.Y, 0);
                Point3dCollection pntsColl = new Point3dCollection();
                pntsColl.Add(pt1);
                pntsColl.Add(pt2);
                pntsColl.Add(pt3);
                pntsColl.Add(pt4);

                wd.SubEntityTraits.FillType = FillType.FillAlways;
                wd.Geometry.Polygon(pntsColl);
                wd.SubEntityTraits.Color = _TextColor;
                Point3d txtpt = AcObjectExtensions._Point.dtGetMidPointTo(pt1, pt3);
                Vector3d txtDir = Vector3d.XAxis;
                // Text stays horizontal; this rotated vector only moves the label up by half a
                // text height.
                txtDir = txtDir.RotateBy(1.5707963267948966, Vector3d.ZAxis);
                txtpt = txtpt.Add(txtDir.MultiplyBy(_txtSize / 2));
                wd.Geometry.Text(txtpt, Vector3d.ZAxis, Vector3d.XAxis, _ozValue, false, _normal);

                wd.SubEntityTraits.Color = _UseHighlightColor;

                return base.WorldDraw(drawable, wd);
            }

            public override bool IsApplicable(RXObject overruledSubject)
            {
                Autodesk.AutoCAD.DatabaseServices.Entity _Entity = overruledSubject as Autodesk.AutoCAD.DatabaseServices.Entity;
                if (_Entity != null)
                {
                    Dictionary<string, List<TypedValue>> dictTvs = AcObjectExtensions._Entity.dtGetEEDs(_Entity);
                    if (dictTvs.ContainsKey("CIVILPLUSGEABEXTENSION"))
                    {
                        bool _IsOn = false;
                        // An empty or missing id set marks every entity that has
                        // CIVILPLUSGEABEXTENSION data.
                        if (this._GaebIdsToMark == null || this._GaebIdsToMark.Count == 0)
                        {
                            _IsOn = true;
                        }
                        else
                        {
                            foreach (TypedValue _tv in dictTvs["CIVILPLUSGEABEXTENSION"])
                            {
                                // Group code 1000 is an ASCII string in extended data, so only
                                // string entries are compared against the ids.
                                if ((int)_tv.TypeCode == 1000)
                                {
                                    if (_GaebIdsToMark.ContainsKey((string)_tv.Value))
                                    {
                                        _IsOn = true;
                                        break;
                                    }
                                }
                            }
                        }

                        return _IsOn;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }

            /// <summary>
            /// Collects position numbers from entries of the form "OZ: x" or "...|OZ|x" and joins
            /// several with " | ".
            /// </summary>
            private string GetOZByEEDs(List<TypedValue> _tvs)
            {
                string _ConcatOZ = "";
                string[] _sl;
                string _ozPart;

                foreach (TypedValue _tv in _tvs)
                {
                    if ((int)_tv.TypeCode == 1000)
                    {
                        if (_tv.Value.ToString().StartsWith("OZ: "))
                        {
                            _ConcatOZ += _ConcatOZ == "" ? _tv.Value.ToString().Substring(4) : " | " + _tv.Value.ToString().Substring(4);
                        }
                        else if (_tv.Value.ToString().Contains("|OZ|"))
                        {
                            // Takes the text after the last '|', so a value ending in '|' gives an
                            // empty part.
                            _sl = _tv.Value.ToString().Split('|');
                            _ozPart = _sl[_sl.Length - 1];
                            _ConcatOZ += _ConcatOZ == "" ? _ozPart : " | " + _ozPart;
                        }
                    }
                }
            
                return _ConcatOZ;
            }

            /// <summary>
            /// Per-item colour is used only when exactly one marked id matches; zero or several
            /// matches fall back to _HighlightColor.
            /// </summary>
            private short GetColorByEEDs(List<TypedValue> _tvs)
            {
                short _Color = this._HighlightColor;
                int _Counter = 0;
                string _gaepid = "";
                foreach (TypedValue _tv in _tvs)
                {
                    if ((int)_tv.TypeCode == 1000)
                    {
                        if (this._GaebIdsToMark != null && this._GaebIdsToMark.ContainsKey((string)_tv.Value))
                        {
                            _gaepid = (string)_tv.Value;
                            _Counter++;
                        }
                    }
                }

                if (_Counter == 1)
                {
                    if (_GaebIdsToMark != null && _GaebIdsToMark.ContainsKey(_gaepid))
                    {
                        // The int is cast to short without a range check, so values above
                        // short.MaxValue wrap.
                        _Color = (short)this._GaebIdsToMark[_gaepid];
                    }
                }

                return _Color;
            }
        }

#if !CIVIL
    /// <summary>
    /// Subclass with its own shared instance; the new GetInstance hides the base one, so both
    /// singletons can exist and each registers separately.
    /// </summary>
    public class cMarkierung : Markierung
        {
            private static cMarkierung _usedInstance;

            public cMarkierung()
                : base()
            {
            }

            public static new cMarkierung GetInstance
            {
                get
                {
                    if (_usedInstance == null)
                    {
                        _usedInstance = new cMarkierung();
                    }

                    return _usedInstance;
                }
            }
        }
#endif
}
