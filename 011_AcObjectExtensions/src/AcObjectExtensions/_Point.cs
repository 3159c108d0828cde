using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using csExtensions;
namespace AcObjectExtensions
{
    static class _Point
    {
        internal static Point3d dtToPoint3d(this Point2d _p)
        {
            return new Point3d(_p.X, _p.Y, 0);
        }

        internal static Point3d dtToPoint3d(this Point2d _p, double _z)
        {
            return new Point3d(_p.X, _p.Y, _z);
        }

        internal static Point2d dtToPoint2d(this Point3d _p)
        {
            return new Point2d(_p.X, _p.Y);
        }

        internal static bool dtIsInside(this Point2d _p, Point3dCollection _PointCollection)
        {
            double[] x; double[] y;
            _PointCollection.dtToCoordinatenListe(out x, out y);
            return isPointInsidePolygon(x, y, _p.X, _p.Y);
        }

        internal static bool dtIsInside(this Point3d _p, Point3dCollection _PointCollection)
        {
            double[] x; double[] y;
            _PointCollection.dtToCoordinatenListe(out x, out y);
            return isPointInsidePolygon(x, y, _p.X, _p.Y);
        }
        internal static bool dtIsInside(this Point3d _p, Point2dCollection _PointCollection)
        {
            double[] x; double[] y;
            _PointCollection.dtToCoordinatenListe(out x, out y);
            return isPointInsidePolygon(x, y, _p.X, _p.Y);
        }

        internal static bool dtIsInside(this Point2d _p, Point2dCollection _PointCollection)
        {
            double[] x; double[] y;
            _PointCollection.dtToCoordinatenListe(out x, out y);
            return isPointInsidePolygon(x, y, _p.X, _p.Y);
        }

        /// <summary>
        /// Prüft, ob Punkt X in einem Polygon ist (siehe http://de.wikipedia.org/wiki/Punkt-in-Polygon-Test_nach_Jordan_(C%2B%2B)) 
        /// </summary>
        /// <param name="x">Array der X-Koordinaten der Eckpunkte des Polygons durchlaufend im UZS</param>
        /// <param name="y">Array der Y-Koordinaten der Eckpunkte des Polygons durchlaufend im UZS</param>
        /// <param name="pointX">X-Koordinate des zu prüfenden Punktes</param>
        /// <param name="pointY">Y-Koordinate des zu prüfenden Punktes</param>
        /// <returns>Wahr, falls der zu prüfende Punkt innerhalb des Polygons liegt</returns>
        static bool isPointInsidePolygon(double[] x, double[] y, double pointX, double pointY)
        {
            bool isInside = false;
            // Uses only X and Y and assumes y has as many entries as x; with no points the result
            // is false.
            var pointCount = x.Length;
            // j steps one ahead of i and wraps to 0, so the last vertex closes the polygon back to
            // the first without a repeated point.
            int j = 0;
            for (int i = 0; i < pointCount; i++)
            {
                j++;
                if (j == pointCount)
                {
                    j = 0;
                }
                // An edge counts only when it crosses the test line, with one end strictly below
                // pointY and the other at or above it, so a vertex lying on the line is counted
                // once.
                if (((y[i] < pointY) && (y[j] >= pointY)) || ((y[j] < pointY) && (y[i] >= pointY)))
                {
                    // X of the edge at height pointY; the crossing test above keeps y[j] - y[i]
                    // from being zero. Example: edge (0,0)-(2,4) at pointY 1 gives 0 + 1/4*2 =
                    // 0.5.
                    if (x[i] + (pointY - y[i]) / (y[j] - y[i]) * (x[j] - x[i]) < pointX)
                    {
                        // Each crossing to the left of the point flips the result, so an odd count
                        // means inside.
                        isInside = !isInside;
                    }
                }
            }
            return isInside;
        }

        /// <summary>
        /// Zero tolerance means only points whose distance is exactly zero compare equal.
        /// </summary>
        internal static bool dtIsEqualTo(this Point3d _p, Point3d _p2)
        {
            return dtIsEqualTo(_p, _p2, 0);
        }

        internal static bool dtIsEqualTo(this Point2d _p, Point2d _p2)
        {
            return dtIsEqualTo(_p, _p2, 0);
        }
        /// <summary>
        /// Both the per-axis check and the real distance must be within _Fuzzy, so (0,0) and (1,1)
        /// with fuzz 1 fail on distance 1.41.
        /// </summary>
        internal static bool dtIsEqualTo(this Point2d _p, Point2d _p2,double _Fuzzy)
        {
            return _Double.dtEqual(_p.X, _p2.X,_Fuzzy)
                && _Double.dtEqual(_p.Y, _p2.Y, _Fuzzy)
                && _Fuzzy >= _p.GetDistanceTo(_p2);
        }
        internal static bool dtIsEqualTo(this Point3d _p, Point3d _p2, double _Fuzzy)
        {
            return _Double.dtEqual(_p.X, _p2.X, _Fuzzy)
                && _Double.dtEqual(_p.Y, _p2.Y, _Fuzzy)
                && _Double.dtEqual(_p.Z, _p2.Z,  _Fuzzy)
                && _Fuzzy >= _p.DistanceTo(_p2);
        }

        internal static Point3d dtGetMidPointTo(this Point3d _FromPoint, Point3d _ToPoint)
        {
            // Start plus half the vector to the end. Example: (0,0,0) to (4,2,0) gives (2,1,0).
            return _FromPoint.Add(_FromPoint.GetVectorTo(_ToPoint).MultiplyBy(0.5));
        }

        

        /// <summary>
        ///Transformiert einen Punkt in den Modelspace, nimmt dabei alle Xref und Insert-Transformationen mit.
        /// </summary>
        internal static List<Point3d> dtTransformToModellSpace(this Point3d _ToTransformPoint, Transaction _tr, ObjectId _CurrentSpaceId, ObjectId _OwnerId)
        {
            // Starts with a null object id, so the NestedObject made for this point reports
            // IsValid false.
            return TransformToModellSpace(_ToTransformPoint, _tr, _CurrentSpaceId, ObjectId.Null, _OwnerId);
        }

        /// <summary>
        /// One point on its way up through block references, with the owner it currently sits in
        /// and the name of the first block it was found in.
        /// </summary>
        class NestedObject
        {
            Point3d _Position;

            public Point3d Position
            {
                get { return _Position; }
                set { _Position = value; }
            }
            ObjectId _OriginalObjectId;

            public ObjectId OriginalObjectId
            {
                get { return _OriginalObjectId; }
                set { _OriginalObjectId = value; }
            }

            public bool IsValid
            {
                get { return _OriginalObjectId != ObjectId.Null;}
            }
            ObjectId _ownerId;

            public ObjectId OwnerId
            {
                get { return _ownerId; }
                set { _ownerId = value; }
            }

            bool _IsVisible = true;

            public bool IsVisible
            {
                get { return _IsVisible; }
                set { _IsVisible = value; }
            }

            string _OriginalOwnerName;

            public string OriginalOwnerName
            {
                get { return _OriginalOwnerName; }
                set { _OriginalOwnerName = value; }
            }
            string _XRefName;

            public string XRefName
            {
                get { return _XRefName; }
                set { _XRefName = value; }
            }

            ObjectId _OriginalOwnerId;
            /// <summary>
            /// Der ursrüngliche QUellbesitzer der Quellentität
            /// </summary>
            public ObjectId OriginalOwnerId
            {
                get { return _OriginalOwnerId; }
                set { _OriginalOwnerId = value; }
            }
            public NestedObject()
            {

            }

            public NestedObject(ObjectId _oOid, Point3d _p, ObjectId _oOwnerId)
            {
                _OriginalObjectId = _oOid;
                _ownerId = _oOwnerId;
                _Position = _p;
            }
        }

       
        private static List<Point3d> TransformToModellSpace(
            this Point3d _ToTransformPoint, 
            Transaction _tr, 
            ObjectId _CurrentSpaceId, 
            ObjectId _ObjectIdByNestedObject, 
            ObjectId _OwnerId)
        {
            

            // The list can grow, because a block with several references makes one copy of the
            // point for each reference.
            List<NestedObject> _NoddedObjects = new List<NestedObject>();
            _NoddedObjects.Add(new NestedObject(_ObjectIdByNestedObject,_ToTransformPoint,_OwnerId));
            TransformToModeslSpace(_tr, _CurrentSpaceId, ref _NoddedObjects);
            
            List<Point3d> _reValue = new List<Point3d>();
            foreach (var item in _NoddedObjects)
            {
                _reValue.Add(item.Position);
            }
            // One point for each reference path that reaches model space; the list is empty when a
            // block along the way has no references.
            return _reValue;
        }

        /// <summary>
        /// Transformiert rekursiv entweder bei Insert, Xref oder Layout die Punkte in den Modelspace
        /// Die Geschachtelten Objekte enthalten dabei den Old- und NewOwner
        /// </summary>
        private static bool TransformToModeslSpace(Transaction _tr, ObjectId _currentModelSpaceID, ref List<NestedObject> _nestedObjects)
        {

            // Runs passes until a pass moves no point into an owner outside model space.
            bool _ThereWasTransformation = true;
            // Es ist aktuell noch ein weiterer Durchgang nötig
            while (_ThereWasTransformation)
            {
                // Oletzte Runde wurde was umgewandelt
                _ThereWasTransformation = false;
                // das Owner, welches die Nestedentites enthält wird geladen
                List<ObjectId> _OwnerIds = _nestedObjects.ConvertAll(_t => _t.OwnerId);
                // Die BesitzerIds befreien
                var _unduplicated = new List<ObjectId>();
                foreach (var item in _OwnerIds)
                {
                    // Hinzugügen wenn wir noch nicht drinnen sind.
                    if (!_unduplicated.Contains(item)) _unduplicated.Add(item); 
                }
                
                _OwnerIds = _unduplicated;

                // Layouts haben nur den Modelspace als Referenz
                _OwnerIds.RemoveAll(_o => _o == _currentModelSpaceID);
                foreach (var _oid in _OwnerIds)
                {
                    List<NestedObject> _ToBeDoneNO = _nestedObjects.Where(_to => _to.OwnerId == _oid).ToList();
                    DBObject _OwnerObj = _tr.GetObject(_oid, OpenMode.ForRead);
                    if (_OwnerObj.GetType() == typeof(BlockTableRecord))
                    {
                        // Es ist die Zeugelassene Klasse
                        BlockTableRecord _OwnerObjBtr = (BlockTableRecord)_OwnerObj;

                        //  Es handelt sich um eine Xref Klasse
                        string _blockreferenceName = _OwnerObjBtr.Name;
                        string _blockreferenceXrefName = "";
                        // A name like "xref|block" is split, keeping the xref part and the block
                        // name apart.
                        if (_blockreferenceName.Contains('|'))
                        {
                            string[] stringSeparators = _blockreferenceName.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                            _blockreferenceName = stringSeparators.Last();
                            _blockreferenceXrefName = stringSeparators.First();
                        }

                        // For a block from an attached drawing, the name of the xref block in the
                        // host overrides the name taken from the split.
                        if (_OwnerObjBtr.Database.XrefBlockId != ObjectId.Null)
                        {
                            BlockTableRecord _xrefBtr =(BlockTableRecord) _tr.GetObject(_OwnerObjBtr.Database.XrefBlockId, OpenMode.ForRead);
                            _blockreferenceXrefName = _xrefBtr.Name;
                            _xrefBtr.Close();
                        }
                        // Falls es sich dabei nun um ein Layout handelt, schließen wir es gleich
                        if (_OwnerObjBtr.IsLayout && _OwnerObjBtr.Database == _currentModelSpaceID.Database)
                        {
                            // Das Layout vom schließen ausnehmen
                            _OwnerObj.Close();
                        }

                        else
                        {

                            // Die BlockReference holen
                            // Wir suchen uns die BlockReferencens über ReferenceBlockIds
                            var _blockreferrences = _OwnerObjBtr.GetBlockReferenceIds(true, true);
                            // Eigentlich müsste das nun veraltet sein. Ich hatte aber herausgefunden, dass der AXTraceDraw sonst nicht immer ordentlich funktioiert.
                            if (_OwnerObjBtr.IsLayout)
                            {
                                // For a layout block the first GetBlockReferenceIds argument is
                                // switched to false.
                                _blockreferrences = _OwnerObjBtr.GetBlockReferenceIds(false, true);
                            }
                            // Sollte ein Element keine Referenz haben, so löschen wir die NestedEntity
                            if (_blockreferrences.Count == 0)
                            {
                                foreach (var _NO in _ToBeDoneNO)
                                {
                                    _nestedObjects.Remove(_NO);
                                }
                            }
                            // eine BlockReferenz hat Zugriff auf alle Nested-Entitys
                            foreach (ObjectId _blockreferrenceOid in _blockreferrences)
                            {
                                BlockReference _blockreferrence = (BlockReference)_tr.GetObject(_blockreferrenceOid, OpenMode.ForRead);

                                List<NestedObject> _newTransformedObjects = new List<NestedObject>();


                                // es werden alle Nested Entitys durchgenommen,diese transformiert und mit der neuen BlockReference als neue Nestedentity gespeichert
                                foreach (NestedObject item in _ToBeDoneNO)
                                {

                                    // bei den komplexen Blöcken soll der _OwnerName nicht neu beschildert werden, sondern immer der Erste
                                    if (item.OriginalOwnerName == null || item.OriginalOwnerName.Trim() == "")
                                    {
                                        item.OriginalOwnerName = _blockreferenceName;
                                        item.XRefName = _blockreferenceXrefName;
                                    }


                                    NestedObject _newObject = new NestedObject();
                                    _newObject.Position = item.Position;
                                    _newObject.OriginalObjectId = item.OriginalObjectId;
                                    // Der Punkt wir transformiert
                                    _newObject.Position = _newObject.Position.TransformBy(_blockreferrence.BlockTransform);
                                    // Besitzer ist nun die BlockReferenz
                                    _newObject.OwnerId = _blockreferrence.OwnerId;
                                    _newObject.OriginalOwnerId = item.OriginalOwnerId;
                                    
                                    _newObject.OriginalOwnerName = item.OriginalOwnerName;
                                    _newObject.XRefName = item.XRefName;
                                    // die transformierten Objekte werden gemerkt.
                                    _newTransformedObjects.Add(_newObject);
                                    // das alte wird gelöscht
                                    _nestedObjects.Remove(item);
                                }

                                foreach (var _o in _newTransformedObjects)
                                {
                                    _nestedObjects.Add(_o);
                                }


                                // Removes the originals once more so that copies made for earlier
                                // references are not handled again in this pass.
                                foreach (var item in _ToBeDoneNO)
                                {
                                    _nestedObjects.Remove(item);
                                }

                                ObjectId _OwnerBlockReferrenceOwnerId = _blockreferrence.OwnerId;

                                // ist die BlockRefernz NoModellSpace, so gibt es nocheinmal eine Transformation
                                if (_OwnerBlockReferrenceOwnerId != _currentModelSpaceID)
                                {
                                    // Ich muss nun erfahren, ob die kommenden Objekte wieder zu den Owern gehören, welche noch zu bearbeiten sind.
                                    _ThereWasTransformation = true;
                                }
                                _blockreferrence.Close();
                            }
                            _OwnerObj.Close();
                        }
                        // Kann vorbei sein. alle Nested Entitys in diesem Besitzer however sind bearbeitet
                    }
                }
            }
            // Always false once the loop ends.
            return _ThereWasTransformation;
        }
    }
}
