/*
 * Finds model-space entities smaller than a user-given minimum, measured either as curve length or
 * as the diagonal of the bounding box. RemoveNearNullObjects asks for the mode and the minimum,
 * then passes both to DeleteNearNullObjects. DeleteNearNullObjects walks model space in one
 * transaction, highlights each match, and selects all matches in the editor. Matching entities are
 * counted and selected, not erased.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.EditorInput;
using AcElreVexTools.ToolMain;
using AcObjectExtensions;

namespace AcElreVexTools
{
    class HandleNearNullObjects : acMain.acMain
    {
        public static void RemoveNearNullObjects()
        {
            //init
            _myInit();

            int _deletedObjects = 0;
            PromptKeywordOptions _pko = new PromptKeywordOptions("Bereinigungsmodus angeben");
            _pko.Keywords.Add("Länge");
            _pko.Keywords.Add("Diagonale");
            PromptResult _pr = mInitialize._ed.GetKeywords(_pko);
            // If the keyword prompt is cancelled, nothing else is asked and no count is printed.
            if (_pr.Status == PromptStatus.OK)
            {
                PromptDoubleResult _doubleMinLength = mInitialize._ed.GetDouble("Minimal zulässige " + _pr.StringResult + " angeben");
                if (_doubleMinLength.Status == PromptStatus.OK)
                {
                    //select entities which are smaller than this value
                    if (_pr.StringResult == "Länge")
                    {
                        // The keyword "Länge" chooses curve-length mode (true); "Diagonale"
                        // chooses bounding-box mode (false).
                        _deletedObjects = DeleteNearNullObjects(_doubleMinLength.Value, true);
                    }
                    if (_pr.StringResult == "Diagonale")
                    {
                        _deletedObjects = DeleteNearNullObjects(_doubleMinLength.Value, false);
                    }
                    mInitialize._ed.WriteMessage("\n" + _deletedObjects + " Objekte gefunden.");
                }
            }
        }
        /// <summary>
        /// Returns how many entities fell below _minlenght. With _curvemode true, only Curve
        /// entities are measured; with false, any entity that has bounds is measured.
        /// </summary>
        public static int DeleteNearNullObjects(double _minlenght, bool _curvemode)
        {
            int _detetedObjects = 0;

            //init
            _myInit();

            //Use a transaction to access our objects
            using (Transaction tr1 = mInitialize._db.TransactionManager.StartTransaction())
            {
                //Open the model space
                BlockTableRecord btr1 = mInitialize._db.dtGetModelSpace(tr1);

                //Prepare a collection for objectids found
                ObjectIdCollection _selectionOIDs = new ObjectIdCollection();

                //walk trough all modelspace
                foreach (ObjectId oid in btr1)
                {
                    Entity ent = (Entity)tr1.GetObject(oid, OpenMode.ForRead);

                    if (_curvemode)
                    {
                        Curve curve = ent as Curve;
                        // In length mode, entities that are not curves are never matched.
                        if (curve != null)
                        {
                            // The distance at EndParam is the whole length of the curve, so a line
                            // from (0,0) to (0,0.001) gives 0.001.
                            double length = curve.GetDistanceAtParameter(curve.EndParam);

                            // The test is strictly less than, so a curve exactly as long as the
                            // minimum is kept out.
                            if (length < _minlenght)
                            {
                                _selectionOIDs.Add(ent.Id);
                                ent.Highlight();
                            }
                        }
                    }
                    else
                    {
                        Extents3d? _bounds = ent.Bounds;
                        // Entities without extents have no diagonal to measure and are skipped.
                        if (!_bounds.HasValue)
                        {
                            ent.Close();
                            continue;
                        }
                        Extents3d ext = _bounds.Value;
                        Point3d pMin = ext.MinPoint;
                        Point3d pMax = ext.MaxPoint;
                        // For extents (0,0,0) to (3,4,0), the diagonal length is 5, so a minimum
                        // of 6 would match this entity.
                        Vector3d _diagonal = pMin.GetVectorTo(pMax);

                        if (_diagonal.Length < _minlenght)
                        {
                            _selectionOIDs.Add(ent.Id);
                            ent.Highlight();
                        }

                    }
                    ent.Close();
                }

                //close the model space
                btr1.Close();

                // The editor selection is only set when something was found.
                if (_selectionOIDs.Count > 0)
                {
                    //add the object references to the selectionlist to be shown in the drawing
                    mInitialize._ed.dtSelectObjects(_selectionOIDs);
                }
                //set how many objects were found
                _detetedObjects = _selectionOIDs.Count;

                //commit changed bv transaktion
                tr1.Commit();
            }

            //return count of found objects
            return _detetedObjects;
        }//end func
    }
}
