/*
 * Detects room stamps whose linked fields point at the same object and highlights them while
 * drawing. CheckDuplexFieldLinks groups a LISP list of handles into linked handle → stamp handles
 * and gives each set of stamps sharing a link a colour index. It passes the result to the
 * RST_Overrule singleton. That singleton registers a drawable overrule on block references, and
 * its WorldDraw paints a filled, translucent rectangle under each marked stamp. An empty result,
 * or ResetBlocks, removes the overrule and restores the earlier overruling state.
 */
using AcElreVexTools.ToolMain;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using acApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace AcElreVexTools
{
    internal class Raumstempel_Overrule : acMain.acMain
    {
        /// <summary>
        /// Reads the arguments in order. An INSERT handle becomes the current stamp, ATTRIB handles
        /// are skipped, and any other handle is recorded as linked by the most recent stamp, so
        /// each linked handle must follow its stamp.
        /// </summary>
        public static bool CheckDuplexFieldLinks(ResultBuffer args)
        {
            Hashtable lkData = new Hashtable();
            string _RSTP = "";
            //Aggregate linked Coordinate Fields by FieldLink
            foreach (TypedValue tv in args)
            {
                if (tv.TypeCode == (short)LispDataType.Text) // ==== LinkHandle =======
                {
                    // Handles arrive as hex text; for example, "1A3" becomes 419.
                    long hand = Convert.ToInt64((string)tv.Value, 16);
                    Handle hnd = new Handle(hand);
                    ObjectId oi = HostApplicationServices.WorkingDatabase.GetObjectId(false, hnd, 0);
                    switch (oi.ObjectClass.DxfName.ToUpper())
                    {
                        case "ATTRIB": continue;
                        case "INSERT":
                            _RSTP = (string)tv.Value;
                            continue;
                    }
                    // lkData maps each linked handle string to the distinct stamp handles that
                    // reference it.
                    if (lkData.ContainsKey(tv.Value))
                    {
                        List<string> tmpData = (List<string>)lkData[tv.Value];
                        if (!tmpData.Contains(_RSTP)) 
                        {
                            tmpData.Add(_RSTP);
                            lkData[tv.Value] = tmpData;
                        }
                    }
                    else
                    {
                        lkData.Add(tv.Value, new List<string>() { _RSTP });
                    }
                }
            }

            // Each link shared by more than one stamp gets the next colour index. If link A is
            // shared by X and Y and link B by Y and Z, and A is enumerated first, X and Y get 1, Y
            // keeps 1, and Z gets 2. The order depends on Hashtable enumeration.
            int mark = 1;
            Hashtable corruptInserts = new Hashtable();

            foreach (string k in lkData.Keys)
            {
                List<string> qData = (List<string>)lkData[k];
                if (qData.Count > 1)
                {
                    foreach (string ksValue in qData)
                    {
                        long _t = Convert.ToInt64(ksValue, 16);
                        Handle _h = new Handle(_t);
                        ObjectId _i = HostApplicationServices.WorkingDatabase.GetObjectId(false, _h, 0);

                        if (!corruptInserts.ContainsKey(_i)) corruptInserts.Add(_i, mark);
                    }

                    mark++;
                    // Index 255 is never assigned; after 254 the counter restarts at 1.
                    if (mark == 255) mark = 1;
                }
            }

            RST_Overrule.GetInstance.FindText(corruptInserts);
            return true;
        }



    }
    /// <summary> Hebt Raumstempel mit mehrfach verknüpften Feldern farbig hervor </summary>
    public class RST_Overrule : DrawableOverrule
    {
        /// <summary>
        /// True while this instance is added as an overrule; it prevents a second AddOverrule and
        /// gates ResetBlocks.
        /// </summary>
        private bool mRegistered;
        private static RST_Overrule mSingleton;
        /// <summary>
        /// The Overruling state captured at first registration, restored by ResetBlocks.
        /// </summary>
        private static bool mOldOverruleValue;
        /// <summary>
        /// Maps ObjectId to colour index. WorldDraw looks up every overruled reference here.
        /// </summary>
        private static Hashtable _CorruptInserts = new Hashtable();

        private RST_Overrule()
        {
        }

        public static RST_Overrule GetInstance
        {
            get
            {
                if (mSingleton == null)
                {
                    mSingleton = new RST_Overrule();
                }

                return mSingleton;
            }
        }

        /// <summary>
        /// SetCustomFilter makes the framework consult IsApplicable before this overrule handles a
        /// reference.
        /// </summary>
        private void InitOverrule()
        {
            if (!mRegistered)
            {
                Overrule.AddOverrule(RXClass.GetClass(typeof(BlockReference)), this, false);
                this.SetCustomFilter();
                mOldOverruleValue = Overrule.Overruling;
                mRegistered = true;
            }

            Overrule.Overruling = true;
        }

        /// <summary>
        /// Replaces the marked set. An empty set removes the overrule, while any other set
        /// registers it and regenerates so WorldDraw runs with the new colours.
        /// </summary>
        public void FindText(Hashtable _ciData)
        {
            Editor ed = acApp.DocumentManager.MdiActiveDocument.Editor;
            _CorruptInserts = _ciData;
            if (_CorruptInserts.Count == 0)
            {
                ResetBlocks();
                return;
            }
            InitOverrule();
            Overrule.Overruling = true;
            ed.Regen();
        }

        public void mReset()
        {
            ResetBlocks();
        }

        /// <summary>
        /// Does nothing unless the overrule is registered; otherwise it restores overruling,
        /// removes the overrule and regenerates.
        /// </summary>
        public void ResetBlocks()
        {
            Editor ed = acApp.DocumentManager.MdiActiveDocument.Editor;

            if (mRegistered)
            {
                Overrule.Overruling = mOldOverruleValue;
                Overrule.RemoveOverrule(RXClass.GetClass(typeof(BlockReference)), this);
                this.mRegistered = false;
                ed.Regen();
            }
        }

        public override bool WorldDraw(Drawable drawable,
            WorldDraw wd)
        {
            Document acDoc = acApp.DocumentManager.MdiActiveDocument;
            #region Draw normal
            BlockReference blockRef = drawable as BlockReference;
            try
            {
                if (blockRef != null && _CorruptInserts.Contains(blockRef.ObjectId))
                {
                    int _dispColor = (int)_CorruptInserts[blockRef.ObjectId];

                    short col = (short)_dispColor;


                    // Width and height come from the world extents, then the edges are turned by
                    // the block rotation around Z from the minimum corner. Extents (0,0)–(4,2) at
                    // rotation 0 give the rectangle (0,0),(4,0),(4,2),(0,2).
                    double _dx = blockRef.GeometricExtents.MaxPoint.X - blockRef.GeometricExtents.MinPoint.X;
                    double _dy = blockRef.GeometricExtents.MaxPoint.Y - blockRef.GeometricExtents.MinPoint.Y;

                    Point3d p = blockRef.GeometricExtents.MinPoint;
                    Vector3d ax = new Vector3d(0, 0, 1);
                    Vector3d vx = new Vector3d(_dx, 0, 0);
                    Vector3d vy = new Vector3d(0, _dy, 0);
                    double angle = blockRef.Rotation;

                    vx = vx.RotateBy(angle, ax);
                    vy = vy.RotateBy(angle, ax);

                    Point3d p0 = p;
                    Point3d p1 = p.Add(vx);
                    Point3d p2 = p1.Add(vy);
                    Point3d p3 = p.Add(vy);

                    Point3dCollection points = new Point3dCollection();
                    points.Add(p0);
                    points.Add(p1);
                    points.Add(p2);
                    points.Add(p3);

                    FillType oFillType = wd.SubEntityTraits.FillType;
                    wd.SubEntityTraits.FillType = FillType.FillAlways;
                    short oColor = wd.SubEntityTraits.Color;
                    wd.SubEntityTraits.Color = col;
                    Transparency oTransparency = wd.SubEntityTraits.Transparency;
                    // Fill is forced on and transparency uses alpha value 50 for the highlight.
                    // Fill type and colour are put back after the polygon is drawn.
                    wd.SubEntityTraits.Transparency = new Transparency(Convert.ToByte(50));
                    wd.Geometry.Polygon(points);
                    wd.SubEntityTraits.FillType = oFillType;
                    wd.SubEntityTraits.Color = oColor;
                }
            }
            catch { };
            #endregion

            //Pass the currently overruled object to the base class,
            //so the original object gets drawn
            return base.WorldDraw(drawable, wd);
        }

        /// <summary>
        /// Restricts the overrule to block references whose name contains "-AL-ATT_".
        /// </summary>
        public override bool IsApplicable(RXObject overruledSubject)
        {
            BlockReference blockRef = overruledSubject as BlockReference;
            if (blockRef.Name.Contains("-AL-ATT_") && blockRef != null) return true;
            else return false;
        }
    }
}
