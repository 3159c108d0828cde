using Autodesk.AutoCAD.Runtime;
using System.Management.Instrumentation;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using frmsExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AcObjectExtensions
{
    /// <summary>
    /// in Erweiterung1 behandelt
    /// </summary>
    public static class _DbDictionary
    {
        /// <summary>
        /// copy all objects from one database dictionary to an other (existing)
        /// </summary>
        /// <param name="_dbdict"></param>
        /// <param name="_tr"></param>
        /// <param name="_ToDictionary"></param>
        public static void dtCopyTo(this DBDictionary _dbdict, Autodesk.AutoCAD.DatabaseServices.Transaction _tr, DBDictionary _ToDictionary)
        {
            // Each entry is cloned into the target under the same key. A nested DBDictionary is
            // cloned and then filled by dtClone, so sub-dictionaries are copied recursively.
            foreach (DBDictionaryEntry DictObj in _dbdict)
            {
                string strKey = DictObj.Key;
                ObjectId DictObjID = DictObj.Value;
                DBObject DictObjFrom = _tr.GetObject(DictObjID, OpenMode.ForRead);

                // This is an exact type match, so a subclass of DBDictionary takes the
                // plain-object branch and is copied without its entries.
                if (DictObjFrom.GetType() == typeof(DBDictionary))
                {
                    DBDictionary SubDictClone = (DBDictionary)(((DBDictionary)DictObjFrom).Clone());
                    _ToDictionary.SetAt(strKey, SubDictClone);
                    _tr.AddNewlyCreatedDBObject(SubDictClone, true);
                    // The nested clone is passed as the owner, so the entries of the source
                    // sub-dictionary are written into SubDictClone.
                    dtClone((DBDictionary)DictObjFrom, _tr, SubDictClone);
                }
                else
                {
                    DBObject DictObjClone = (DBObject)(DictObjFrom.Clone());
                    _ToDictionary.SetAt(strKey, DictObjClone);
                    // The clone is registered with the transaction right after SetAt. Both
                    // branches register their clones.
                    _tr.AddNewlyCreatedDBObject(DictObjClone, true);
                }
                // The source was opened through the transaction, and it is closed explicitly on
                // every pass.
                DictObjFrom.Close();
            }
        }
        /// <summary>
        /// copy all objects from one database dictionary to a new one (other ObjID is generated)
        /// </summary>
        /// <param name="_dbdict"></param>
        /// <param name="_tr"></param>
        /// <param name="_OwnerDictionary"></param>
        /// <returns></returns>
        public static DBDictionary dtClone(this DBDictionary _dbdict, Autodesk.AutoCAD.DatabaseServices.Transaction _tr, DBDictionary _OwnerDictionary)
        {
            // The copied entries go into _OwnerDictionary, which is returned.
            DBDictionary rdict = _OwnerDictionary;
            foreach (DBDictionaryEntry DictObj in _dbdict)
            {
                string strKey = DictObj.Key;
                ObjectId DictObjID = DictObj.Value;
                DBObject DictObjFrom = _tr.GetObject(DictObjID, OpenMode.ForRead);
                if (DictObjFrom.GetType() == typeof(DBDictionary))
                {
                    DBDictionary SubDictClone = (DBDictionary)DictObjFrom.Clone();
                    // SetAt replaces any entry in the owner that already has this key.
                    _OwnerDictionary.SetAt(strKey, SubDictClone);
                    _tr.AddNewlyCreatedDBObject(SubDictClone, true);
                    dtClone((DBDictionary)DictObjFrom, _tr, SubDictClone);
                }
                else
                {
                    DBObject DictObjClone = (DBObject)DictObjFrom.Clone();
                    _OwnerDictionary.SetAt(strKey, DictObjClone);
                    _tr.AddNewlyCreatedDBObject(DictObjClone, true);
                }
                DictObjFrom.Close();
            }
            return rdict;
        }
        /// <summary>
        /// Eine DBDictionary im aktuellen Database-NamedObjectsDictionary zurück geben
        /// oder wenn nicht vorhanden erstellen
        /// </summary>
        /// <param name="_tr"></param>
        /// <param name="_DictKey"></param>
        /// <returns></returns>
        public static ObjectId dtGetOrCreateDictionary(this Database _db, Autodesk.AutoCAD.DatabaseServices.Transaction _tr, string _DictKey)
        {
            // ObjectId.Null is returned whenever anything in the try block throws, because the
            // empty catch swallows the error. Callers must check for Null.
            ObjectId id = ObjectId.Null;
            try
            {
                using (DBDictionary namedObj = (DBDictionary)_tr.GetObject(_db.NamedObjectsDictionaryId, OpenMode.ForRead))
                {
                    if (namedObj.Contains(_DictKey))
                    {
                        id = namedObj.GetAt(_DictKey);
                    }
                    else
                    {
                        // The named objects dictionary is opened for read and is upgraded only
                        // when a new key has to be added.
                        namedObj.UpgradeOpen();
                        DBDictionary dict = new DBDictionary();
                        namedObj.SetAt(_DictKey, dict);
                        // The new dictionary is registered right after SetAt, because its ObjectId
                        // is read on the next line.
                        _tr.AddNewlyCreatedDBObject(dict, true);
                        id = dict.ObjectId;
                        dict.Close();
                    }
                    namedObj.Close();
                }
            }
            catch { }
            return id;
        }
        /// <summary>
        /// Die Keys einer DBDictionary in einer neuen String-Liste zurück geben
        /// </summary>
        /// <param name="_dbd"></param>
        /// <returns></returns>
        public static List<string> dtGetKeys(this DBDictionary _dbd)
        {
            List<string> rval = new List<string>();
            // Keys come back in the dictionary's enumeration order. An empty dictionary gives an
            // empty list.
            foreach (DBDictionaryEntry DictObj in _dbd)
            {
                rval.Add(DictObj.Key);
            }
            return rval;
        }
        /// <summary>
        /// Alle Einträge aus der DBDictionary entfernen
        /// </summary>
        /// <param name="_dbd"></param>
        public static void dtRemoveAll(this DBDictionary _dbd)
        {
            // The keys are taken as a snapshot first, so removing entries does not change the
            // collection while it is being enumerated.
            foreach (string skey in dtGetKeys(_dbd))
                _dbd.Remove(skey);
        }
    }

    //--- in erw2 behandelt ---
    /// <summary>
    /// in Erweiterung2 behandelt
    /// </summary>
    public static class _DbObjectCollection
    {
        /// <summary>
        /// join curves in a DBObjectCollection to a Polyline (still bulges)
        /// </summary>
        /// <param name="cvs"></param>
        /// <returns></returns>
        public static DBObjectCollection dtJoinToPolyLine(this DBObjectCollection cvs)
        {
            // The result collects closed curves unchanged, one polyline per chain of open curves
            // that touch end to end, and the polylines made from Region boundaries.
            DBObjectCollection rcvs = new DBObjectCollection();
            // Vertices are flattened to 2D in the world XY plane, and the finished polyline is
            // mapped back with PlaneToWorld.
            using (Plane pl = new Plane(new Point3d(0, 0, 0), Vector3d.ZAxis))
            {
                bool found = false;
                // The outer loop repeats until no open curves are left or only non-curve objects
                // remain.
                while (!found && cvs.Count > 0) //this method is not able (yet) to detect every distorted polyline piece correctly
                {
                    int NrOpenCvs = 0;
                    int rnrOpen = 0;
                    int iStart = -1;
                    for (int i = 0; i < cvs.Count; i++)
                    {
                        Curve cv = cvs[i] as Curve;

                        if (cv == null)
                        {
                            // rnrOpen counts the non-Curve objects. Chaining stops once only that
                            // many items are left in cvs.
                            rnrOpen++;
                            continue;
                        }
                        if (cv.Closed)
                        {
                            rcvs.Add(cv);
                            cvs.Remove(cv);
                            // Removing the closed curve shifts the later items down by one, so the
                            // index is stepped back to avoid skipping the next item.
                            i--;
                            continue;
                        }
                        NrOpenCvs++;
                        if (iStart == -1) iStart = i;
                    }

                    if (iStart >= 0)
                    {
                        Curve cv0 = (Curve)cvs[iStart];
                        Autodesk.AutoCAD.DatabaseServices.Polyline oPl = new Autodesk.AutoCAD.DatabaseServices.Polyline();

                        // The first curve sets the first two vertices. Its bulge comes from its
                        // own direction, so it is never reversed.
                        oPl.AddVertexAt(oPl.NumberOfVertices, cv0.StartPoint.Convert2d(pl), BulgeFromCurve(cv0, false), 0, 0);
                        oPl.AddVertexAt(oPl.NumberOfVertices, cv0.EndPoint.Convert2d(pl), 0, 0, 0);

                        cvs.Remove(cv0);

                        Point3d ptn = cv0.EndPoint;

                        // Starting with NocList at Count+1 guarantees one pass. The loop then ends
                        // as soon as a pass removes nothing, which means no curve touches ptn.
                        int NocList = cvs.Count + 1;
                        while (cvs.Count > rnrOpen && cvs.Count < NocList)
                        {
                            NocList = cvs.Count;
                            foreach (DBObject dbo in cvs)
                            {
                                Curve cv = dbo as Curve;
                                if (cv != null)
                                {
                                    // Points are compared with Point3d ==, which uses the global
                                    // tolerance. A curve counts as connected only if one of its
                                    // ends meets the current chain end.
                                    if (cv.StartPoint == ptn || cv.EndPoint == ptn)
                                    {
                                        //Bulge setzen
                                        double blg = BulgeFromCurve(cv, cv.EndPoint == ptn);
                                        if (blg != 0)
                                            oPl.SetBulgeAt(oPl.NumberOfVertices - 1, blg);
                                        //neuen Vertex anlegen
                                        if (cv.StartPoint == ptn)
                                            ptn = cv.EndPoint;
                                        else ptn = cv.StartPoint;
                                        oPl.AddVertexAt(oPl.NumberOfVertices, ptn.Convert2d(pl), 0, 0, 0);
                                        cvs.Remove(cv);
                                        // The break is needed because cvs was changed inside the
                                        // foreach. The scan then starts again from the front.
                                        break;
                                    }
                                }
                            }
                        }
                        // The polyline is transformed from plane coordinates back to world
                        // coordinates.
                        oPl.TransformBy(Matrix3d.PlaneToWorld(pl));
                        rcvs.Add(oPl);
                        if (cvs.Count == rnrOpen) found = true;
                    }

                    //convert regions to polylines
                    if (rnrOpen > 0 && cvs.Count > 0)
                        foreach (DBObject dbo in new List<DBObject>(cvs.Cast<DBObject>()))
                        {
                            Region rg = dbo as Region;
                            if (rg != null)
                            {
                                DBObjectCollection rgBounds = _Region.dtConvertToPolylines(rg);
                                foreach (DBObject cvrg in rgBounds) rcvs.Add(cvrg);

                                // The foreach runs over a snapshot of cvs, so removing the
                                // region does not disturb the enumeration.
                                cvs.Remove(rg);
                            }
                        }
                    // Once cvs is empty or no open curve was left the outer loop stops. Any other
                    // state runs the loop again.
                    if (cvs.Count == 0 || iStart < 0) found = true;
                }
            }

            return rcvs;
        }
        /// <summary>
        /// Bulge = tan(sweep/4). For example, a 90° arc from 0 to π/2 gives tan(π/8) ≈ 0.414. Any
        /// curve that is not an Arc has a bulge of 0, meaning a straight segment.
        /// </summary>
        private static double BulgeFromCurve(Autodesk.AutoCAD.DatabaseServices.Curve cv, bool clockwise)
        {
            double blg = 0;
            Arc arc = cv as Arc;
            if (arc != null)
            {
                double angst;
                // When the arc crosses angle 0, one full turn (8·atan(1) = 2π) is subtracted from
                // the start angle, so the sweep stays positive. For example, from 3π/2 to π/2 the
                // sweep is π.
                if (arc.StartAngle > arc.EndAngle)
                    angst = arc.StartAngle - 8 * Math.Atan(1);
                else angst = arc.StartAngle;

                blg = Math.Tan((arc.EndAngle - angst) / 4);
                if (clockwise) blg = -blg;
            }
            return blg;
        }



    }
    //--- in erw2 behandelt Ende ---
}
