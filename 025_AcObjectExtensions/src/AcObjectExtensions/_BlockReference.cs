using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    #region Erweiterungsklasse AcExtension_BlockReference
    internal static class _BlockReference
    {
        #region Für Burst und DimBurst
        #region DateServices
        /// <summary>
        /// Liest in einem BlockReference enthaltene BlockReferences aus und gibt diese nach Explosion als liste zurück
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EraseBlockReference"></param>
        /// <param name="_CreateNewObjects"></param>
        /// <returns></returns>
        internal static List<object> dtBurst(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects)
        {
            // Datenbank ermitteln
            Database aktDB = _br.Database;
            // Ebene ermitteln
            string blOrgEbene = _br.Layer;

            // Result-List erzeugen
            List<object> _returns = new List<object>();

            // Liste der Grundobjekte erstellen
            List<Entity> _Entities = new List<Entity>();

            // Objekt explodieren
            Scale3d TransformScale = _br.ScaleFactors;
            // A non-uniform scale cannot be carried by a single transformed clone of each part, so
            // this branch falls back to Explode and only reports that the result may be
            // incomplete.
            if (!TransformScale.IsProportional())
            {
                AcMain.ErrorHandler.PrintError(new System.Exception(_br.Name + " ungleichmäßig (" + TransformScale.X.ToString("#0.###") + " " + TransformScale.Y.ToString("#0.###") + " " + TransformScale.Z.ToString("#0.###") + ") skaliert. Auflösen nicht vollständig möglich!"));
                // Explodieren wegen Skalierung nicht möglich
                // Es wird explode verwendet (mit Ausgabemeldung)
                try
                {
                    DBObjectCollection eColl = new DBObjectCollection();
                    _br.Explode(eColl);

                    foreach (DBObject dbObj in eColl)
                    {
                        Entity eResult = (Entity)dbObj;
                        // A reference with no owner is not in any block table record, so the
                        // exploded parts are only handed back as unsaved objects; otherwise each
                        // part is appended to the owner's record and added to the result.
                        if (_br.OwnerId == ObjectId.Null)
                        {
                            // Laufzeitmodus
                            // Nur zur Liste hinzufügen
                            try
                            {
                                _returns.Add(eResult);
                            }
                            catch
                            {
                                // Bei Fehler wird übersprungen
                            }
                        }
                        else
                        {
                            // Nicht im Laufzeitmodus
                            // In BlockTableRecord kopieren
                            try
                            {
                                BlockTableRecord eBTREneu = (BlockTableRecord)_tr.GetObject(_br.OwnerId, OpenMode.ForWrite, false);
                                eBTREneu.dtAppendEntity(_tr, eResult);
                                eBTREneu.Close();
                                _returns.Add(_CreateNewObjects ? (object)eResult.ObjectId : eResult);
                            }
                            catch
                            {
                                // Bei Fehler wird übersprungen
                            }
                        }
                    }
                    // The reference is erased only once Explode has given its parts.
                    if (_EraseBlockReference == true)
                    {
                        _br.Erase(true);
                    }
                }
                catch
                {
                }
            }
            else
            {
                ObjectId idBlockTableRecord = _br.BlockTableRecord;
                BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(idBlockTableRecord, OpenMode.ForWrite, false);

                foreach (ObjectId id in btr)
                {
                    if (!id.IsErased)
                    {
                        DBObject dbObj = _tr.GetObject(id, OpenMode.ForRead, false);
                        // Attribute definitions are skipped here because the reference's own
                        // attribute values are turned into text further down; copying the
                        // definitions as well would place their default texts twice.
                        if (dbObj.GetType() != typeof(AttributeDefinition))
                        {
                            Entity entClone = (Entity)dbObj.Clone();
                            if (entClone.Visible)
                            {
                                try
                                {
                                    // Wegen Block Ausleserierung Vererbung
                                    entClone.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, (short)256);
                                    // Parts on layer "0" take the reference's layer, which matches
                                    // how layer-0 parts inherit the layer while they sit inside
                                    // the block.
                                    if (entClone.Layer == "0")
                                    {
                                        entClone.Layer = blOrgEbene;
                                    }
                                    // Clones are in block coordinates; the block transform moves
                                    // them to where the reference shows them in its owner space.
                                    entClone.TransformBy(_br.BlockTransform);
                                    _Entities.Add(entClone);
                                }
                                catch (System.Exception ex)
                                {
                                    AcMain.ErrorHandler.PrintError(ex);
                                }
                            }
                        }
                        dbObj.Close();
                    }
                }
                btr.Close();

                // Konvertierung der BlockAttribute zu TextEntities
                // Objektid der örtlichen AttributeCollection ermitteln
                ObjectId idOwner = _br.OwnerId;
                if (!idOwner.IsErased || idOwner == ObjectId.Null)
                {
                    // Attribute values become plain text so they stay visible after the block is
                    // gone; the same ByLayer and layer-0 rules are applied to them.
                    List<DBText> entTextAttribute = _br.AttributeCollection.dtConvertToText(_tr, _EraseBlockReference);

                    foreach (DBText tTest in entTextAttribute)
                    {
                        tTest.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, (short)256);
                        if (tTest.Layer == "0")
                        {
                            tTest.Layer = blOrgEbene;
                        }
                        _Entities.Add(tTest);
                    }

                    // With _CreateNewObjects the list holds ObjectIds of the appended entities,
                    // otherwise it holds the unsaved Entity objects. Callers cast by this flag, so
                    // the two must match.
                    if (_CreateNewObjects)
                    {
                        // Objekte anlegen
                        BlockTableRecord eBTREneu = (BlockTableRecord)_tr.GetObject(idOwner, OpenMode.ForWrite, false);
                        List<ObjectId> idsResult = eBTREneu.dtAppendEntity(_tr, _Entities);
                        eBTREneu.Close();

                        // neue ObjectIds zu Bückgabeliste hinzufügen (Temporäre.)
                        foreach (ObjectId idNewObject in idsResult)
                        {
                            _returns.Add(idNewObject);
                        }
                    }
                    else
                    {
                        // Objekte nicht anlegen, nur zur Rückgabe hinzufügen
                        foreach (Entity neuObj in _Entities)
                        {
                            _returns.Add(neuObj);
                        }
                    }
                }

                // The reference is erased only after its parts and attribute texts have been
                // built, since both are read from it; a failing erase is ignored.
                if (_EraseBlockReference == true)
                {
                    try
                    {
                        _br.Erase(true);
                    }
                    catch
                    {
                    }
                }
            }
            return _returns;
        }

        /// <summary>
        /// Liest in einem BlockReference enthaltene BlockReferences aus und gibt diese nach Explosion als liste zurück
        /// Durch die Rekursion werden alle untergeordneten Blockreferences aufgelöst
        /// ACHTUNG: Es werden nur BlockReferences zurückgegeben, die in einem anderen Blockreference enthalten sind.
        /// In diesem Falle ist der Blockname zwar AcDbZombieEntity, oder AcDbRasterImage, aber öffnen mit Read gibt AcDbBlockRefernce zurück.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EraseBlockReference"></param>
        /// <param name="_CreateNewObjects"></param>
        /// <returns></returns>
        internal static List<object> dtBurstRecursiv(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects, ref List<object> _return)
        {
            // Datenbank ermitteln
            Database aktDB = _br.Database;

            // The first level is burst here; nested references found in the result are burst again
            // below, and only non-reference parts go into _return, while the method returns this
            // level's list.
            List<object> result = _br.dtBurst(_tr, _EraseBlockReference, _CreateNewObjects);

            // Without new objects the result holds Entity objects, with new objects it holds
            // ObjectIds, so each branch casts to the type dtBurst gives for that flag.
            if (_CreateNewObjects == false)
            {
                #region Keine Neuen Objekte erzeugt. Entspricht altem Rekursion.
                foreach (object o in result)
                {
                    Entity e = (Entity)o;
                    // Wenn wieder ein BlockReference enthalten ist dann nochmal explodieren und in den lokalen Bereich erzeugen.
                    if (e.GetType() == typeof(BlockReference))
                    {
                        // Mit Rekursion
                        ((BlockReference)e).dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        _return.Add(o);
                    }
                }
                #endregion
            }
            else
            {
                #region Neue Objekte erzeugt.
                // Alter Entity wird vor Rekursion gelöscht.
                foreach (object o in result)
                {
                    // These ids were just appended by dtBurst, so they are opened for write to
                    // allow the nested burst to erase the reference.
                    ObjectId id = (ObjectId)o;
                    DBObject obj = _tr.GetObject(id, OpenMode.ForWrite, false);
                    // Wenn wieder ein BlockReference enthalten ist dann nochmal explodieren und in den lokalen Bereich erzeugen.
                    if (obj.GetType() == typeof(BlockReference))
                    {
                        // Mit Rekursion
                        ((BlockReference)obj).dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        _return.Add(o);
                    }
                    obj.Close();
                }
                #endregion
            }
            return result;
        }
        #endregion

        #region DataServices -> Clipping!
        /// <summary>
        /// Prüft, ob der BlockReference geclippt ist und gibt dies als Bool zurück.
        /// Wenn ja dann wird die ObjectId des SpatialFilter mitgeliefert.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_SpatialFilterId"></param>
        /// <returns></returns>
        internal static bool dtIsClippedBlockreference(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // The out value stays ObjectId.Null and false is returned whenever any dictionary
            // level or the SPATIAL entry is absent.
            _SpatialFilterId = ObjectId.Null;
            bool isClipped = false;

            // Alle Extensions holen
            ObjectId idExtDic = _br.ExtensionDictionary;

            // Im Extensiondictionary des Objektes liegt ein weiteres Dictionary (ACAD_FILTER),
            // darin liegt der Eintrag SPATIAL (XCLIP), das kann ein Polygon aber auch einfaches Rechteck sein
            if (idExtDic != ObjectId.Null)
            {
                DBDictionary dicExtDic = (DBDictionary)_tr.GetObject(idExtDic, OpenMode.ForRead, false);

                if (dicExtDic.Contains("AcAD_FILTER"))
                {
                    ObjectId idAcADFilter = dicExtDic.GetAt("AcAD_FILTER");
                    dicExtDic.Close();
                    dicExtDic.Dispose();
                    if (idAcADFilter != ObjectId.Null)
                    {
                        DBDictionary dicAcADFilter = (DBDictionary)_tr.GetObject(idAcADFilter, OpenMode.ForRead, false);
                        if (dicAcADFilter.Contains("SPATIAL"))
                        {
                            ObjectId idSpatial = dicAcADFilter.GetAt("SPATIAL");
                            dicAcADFilter.Close();
                            dicAcADFilter.Dispose();
                            if (idSpatial != ObjectId.Null)
                            {
                                _SpatialFilterId = idSpatial;
                                isClipped = true;
                            }
                        }
                        else
                        {
                            dicAcADFilter.Close();
                            dicAcADFilter.Dispose();
                        }
                    }
                }
                else
                {
                    dicExtDic.Close();
                    dicExtDic.Dispose();
                }
            }
            return isClipped;
        }

        /// <summary>
        /// Liefert die Koordinaten des Clipping Spatial Filters.
        /// Siehe auch: http://adndevblog.typepad.com/autocad/2012/08/acquiring-xclip-data-for-an-xref.html
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static Point3dCollection dtGetClippFramePoints(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            _SpatialFilterId = ObjectId.Null;
            Point3dCollection p3d = new Point3dCollection();

            // Without a clip the returned collection is empty and the out id stays null.
            if (_br.dtIsClippedBlockreference(_tr, out _SpatialFilterId) == true)
            {
                try
                {
                    SpatialFilter s = (SpatialFilter)_tr.GetObject(_SpatialFilterId, OpenMode.ForRead);
                    Autodesk.AutoCAD.Geometry.Matrix3d gClipSpaceToWorldCoordinateSystemTransform = new Autodesk.AutoCAD.Geometry.Matrix3d();

                    try
                    {
                        // These two matrices are read by reflection, so the property is looked up
                        // by name at run time. If the lookup or the cast fails, the error is
                        // printed and the matrix keeps its default value, so the frame is still
                        // transformed, only with that default in place of the missing matrix.
                        System.Reflection.PropertyInfo pInfoClipSpaceToWorldCoordinateSystemTransform = s.GetType().GetProperty("ClipSpaceToWorldCoordinateSystemTransform");
                        gClipSpaceToWorldCoordinateSystemTransform = (Autodesk.AutoCAD.Geometry.Matrix3d)pInfoClipSpaceToWorldCoordinateSystemTransform.GetValue(s, null);
                    }
                    catch
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception("Fehler bei der Ermittlung von ClipSpaceToWorldCoordinateSystemTransform!"));
                    }
                    Autodesk.AutoCAD.Geometry.Matrix3d gOriginalInverseBlockTransform = new Autodesk.AutoCAD.Geometry.Matrix3d();
                    try
                    {
                        System.Reflection.PropertyInfo pInfoOriginalInverseBlockTransform = s.GetType().GetProperty("OriginalInverseBlockTransform");
                        gOriginalInverseBlockTransform = (Autodesk.AutoCAD.Geometry.Matrix3d)pInfoOriginalInverseBlockTransform.GetValue(s, null);
                    }
                    catch
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception("Fehler bei der Ermittlung von OriginalInverseBlockTransform!"));
                    }

                    // Get the SpatialFilterDefinition object
                    SpatialFilterDefinition sfd = s.Definition;
                    // Get the boundary points
                    Point2dCollection pts2d = sfd.GetPoints();

                    Point3dCollection ptsPickFirst = new Point3dCollection();
                    DoubleCollection doubToRadians = new DoubleCollection();
                    // The boundary points live in clip space, so they are mapped to world
                    // coordinates by the block transform, then the inverse of the block transform
                    // stored when the clip was made, then the clip-to-world transform.
                    // Post-multiplying keeps this order, so the clip-space matrix acts on a point
                    // first and the current block transform last.
                    Matrix3d matTransformation = _br.BlockTransform;
                    matTransformation = matTransformation.PostMultiplyBy(gOriginalInverseBlockTransform);
                    matTransformation = matTransformation.PostMultiplyBy(gClipSpaceToWorldCoordinateSystemTransform);
                    // A clip frame stored as only two points is a rectangle given by opposite
                    // corners, so it is widened here into four corners in ring order (p1,
                    // (p2.X,p1.Y), p2, (p1.X,p2.Y)); with corners (0,0) and (10,5) the ring
                    // becomes (0,0),(10,0),(10,5),(0,5). Fewer than two points would fail on the
                    // index and end in the outer catch with an empty result.
                    if (pts2d.Count < 3)
                    {
                        Point2d p1 = pts2d[0];
                        Point2d p2 = pts2d[1];

                        Point2d p3 = new Point2d(p2.X, p1.Y);
                        Point2d p4 = new Point2d(p1.X, p2.Y);
                        pts2d = new Point2dCollection();
                        pts2d.Add(p1);
                        pts2d.Add(p3);
                        pts2d.Add(p2);
                        pts2d.Add(p4);
                    }
                    foreach (Point2d p in pts2d)
                    {
                        Point3d p3 = new Point3d(p.X, p.Y, 0.0);
                        // Then transform to WCS using the matrix
                        p3 = p3.TransformBy(matTransformation);
                        p3d.Add(p3);
                        ptsPickFirst.Add(p3);
                        doubToRadians.Add(0.0);
                    }
                }
                catch
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception("Es konnte kein Cliprahmen ermittelt werden!"));
                }
            }

            return p3d;
        }

        /// <summary>
        /// Liefert die in einem BlockReference geclippten Objekte fertig bearbeitet zurück.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EntitiesInnen"></param>
        /// <param name="_EntitiesAussen"></param>
        /// <param name="_recursiv"></param>
        internal static void dtGetClippedObjects(this BlockReference _br, Transaction _tr, out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen, bool _recursiv)
        {
            _EntitiesInnen = new List<Entity>();
            _EntitiesAussen = new List<Entity>();

            ObjectId filter = ObjectId.Null;
            // The frame is read before bursting, because the burst erases the reference together
            // with its extension dictionary.
            Point3dCollection p3d = _br.dtGetClippFramePoints(_tr, out filter);

            List<object> Objects = new List<object>();

            if (_recursiv)
            {
                // The reference is burst with erase and creation, so Objects holds ObjectIds of
                // entities that now exist in the owner space.
                Objects = _br.dtBurst(_tr, true, true);
                foreach (ObjectId id in Objects)
                {
                    Entity ent = (Entity)_tr.GetObject(id, OpenMode.ForWrite, false);
                    if (ent.GetType() == typeof(BlockReference))
                    {
                        List<Entity> subInnen;
                        List<Entity> subAussen;
                        ((BlockReference)ent).dtGetClippedObjects(_tr, out subInnen, out subAussen, _recursiv);
                        _EntitiesInnen.AddRange(subInnen);
                        _EntitiesAussen.AddRange(subAussen);
                    }
                }
            }
            else
            {
                Objects = _br.dtBurst(_tr, true, true);
            }

            // With no clip filter every part counts as inside, and the outside list stays empty.
            if (filter == ObjectId.Null)
            {
                // Direkt Original in den Innenbestand schieben
                foreach (object io in Objects)
                {
                    if (((ObjectId)io).IsErased) continue;
                    Entity eT = (Entity)_tr.GetObject((ObjectId)io, OpenMode.ForWrite, false);
                    _EntitiesInnen.Add(eT);
                }
                return;
            }

            // Objekte ermitteln die in der Cliprahmen-Polylinie liegen
            {
                // The progress meter counts one step per burst part, so its limit is the part
                // count.
                ProgressMeter pm = new ProgressMeter();
                pm.SetLimit(Objects.Count);
                pm.Start("Clip Objects (" + Objects.Count.ToString() + ")");

                // Erstmal die Objekte innerhalb der Clipregion ermitteln
                foreach (object o in Objects)
                {
                    if (((ObjectId)o).IsErased) { pm.MeterProgress(); continue; }
                    Entity entObject = (Entity)_tr.GetObject((ObjectId)o, OpenMode.ForWrite, false);
                    List<Entity> entsInnen = new List<Entity>();
                    List<Entity> entsAußen = new List<Entity>();
                    // Each part is split against the frame points; a part may yield pieces in both
                    // lists.
                    entObject.dtSplitInsideOutSide(_tr, p3d, out entsInnen, out entsAußen);
                    foreach (Entity e in entsInnen)
                    {
                        _EntitiesInnen.Add(e);
                    }
                    foreach (Entity e in entsAußen)
                    {
                        _EntitiesAussen.Add(e);
                    }
                    pm.MeterProgress();
                }
                pm.Stop();
            }
        }
        #endregion

        #region BlockAttributeServices
        /// <summary>
        /// Liefert die Attribute eines Blockreferenzobjektes als Dictionary zurück (AttributeTag(Key)/AttributeText(Value))
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        internal static Dictionary<string, string> dtGetAttributes(this BlockReference _br, Transaction _tr)
        {
            // Hilfsfunktion aufrufen
            return _br.AttributeCollection.dtGetAttributes(_tr);
        }
        /// <summary>
        /// Liefert die Attribute eines Blockreferenzobjektes als Dictionary zurück (AttributeTag(Key)/ObjectId des AttributeReference-Objektes(Value))
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AsObjectId">Dummyparameter um die gleichlautende Methode nur mit dem Rückgabetypobjekt zu unterscheiden.</param>
        /// <returns></returns>
        internal static Dictionary<string, object> dtGetAttributes(this BlockReference _br, Transaction _tr, bool _AsObjectId)
        {
            // Hilfsfunktion aufrufen
            return _br.AttributeCollection.dtGetAttributes(_tr, _AsObjectId);
        }

        /// <summary>
        /// Liefert das Attributobjekt eines Blockreferenzobjektes zurück (auf Basis des Tags)
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AttributeName">Name der gesuchten Attribut-Tag</param>
        /// <returns></returns>
        internal static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, string _AttributeName)
        {
            // This overload opens the found attribute for write.
            return _br.dtGetAttributeObject(_tr, _AttributeName, false);
        }
        /// <summary>
        /// Liefert das Attributobjekt eines Blockreferenzobjektes zurück (auf Basis des Tags)
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AttributeName">Name der gesuchten Attribut-Tag</param>
        /// <param name="_OpenForRead">Falls nur lesender Zugriff auf das Attribut benötigt wird, kann hier true angegeben werden. Ansonsten wird das Attribut zum Lesen und schreiben geöffnet.</param>
        /// <returns></returns>
        internal static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, string _AttributeName, bool _OpenForRead)
        {
            // Zugriff auf einzelne Attribute am einfachsten über ein DicObjekt 
            // in dem jedem Attributnamen (Key) die zugehörige ObjectId (Value) zugeordnet ist.
            // Die Values müssen mit _tr.GetObject in Klasse AttributeReference umgewandelt werden

            // Erstellen einer DicObjektes der ATTRIBUTNAMEN zugehörigen OBJECTIDS nach ATTRIBUTNAME sortiert
            Dictionary<string, object> AttDic = _br.AttributeCollection.dtGetAttributes(_tr, true);

            // ist der Key im Attributdic vorhanden?
            if (AttDic.ContainsKey(_AttributeName))
            {
                // weise der vorhandenen Key nun die gefundene ObjectId zu
                ObjectId AttIdTemp = (ObjectId)AttDic[_AttributeName];

                // erstelle eine AttributeReference der gefundenen ObjectId
                // setze den gefunden Text des Attributes im Attributdic
                return (AttributeReference)_tr.GetObject(AttIdTemp, ((_OpenForRead == true) ? OpenMode.ForRead : OpenMode.ForWrite));
            }
            else
            {
                // gebe nichts wieder
                return null;
            }
        }

        /// <summary>
        /// Diese Methode gleicht den Blockreferencewert der Attribute mit denen der Blockdefinition ab.
        /// </summary>
        /// <param name="_atts"></param>
        internal static void dtAttsync(this BlockReference _br, Transaction _tr)
        {
            // This overload keeps references whose tag has no definition.
            _br.dtAttsync(_tr, false);
        }
        /// <summary>
        /// Diese Methode gleicht den Blockreferencewert der Attribute mit denen der Blockdefinition ab.
        /// Falls die Option von _delete auf true gesetzt wird dann werden Attributewerte die nicht in der Blockdefinition enthalten sind aus dem Blockaktiven Attributewert im update gelöscht!
        /// </summary>
        /// <param name="_atts"></param>
        internal static void dtAttsync(this BlockReference _br, Transaction _tr, bool _delete)
        {
            // Blockdefinition öffnen
            BlockTableRecord btr = (BlockTableRecord)_tr.GetObject((_br.IsDynamicBlock ? _br.DynamicBlockTableRecord : _br.BlockTableRecord), OpenMode.ForRead, false);

            // Blockdefinition enthaltenen Attributdefinitionen ermitteln
            Dictionary<ObjectId, string> bdAtts = btr.dtGetAttributeDefinitions(_tr);

            // BlockTableRecord wieder schließen
            btr.Close();

            // Blockreferenceattribute durchklappern
            foreach (ObjectId ar in _br.AttributeCollection)
            {
                // Erased attribute references are skipped because they cannot be opened for write.
                if (!ar.IsErased)
                {
                    // Referenceattribut-Objekt tmp öffnen
                    AttributeReference tmp = (AttributeReference)_tr.GetObject(ar, OpenMode.ForWrite, false);
                    // Taginhalt übertmpene
                    string actTextString = tmp.TextString;
                    // Block hat Attributdefinitions?
                    if (bdAtts.ContainsValue(tmp.Tag))
                    {
                        // Attributdefinition enthalten
                        // In Attdef-Dictionary durchklappern
                        foreach (KeyValuePair<ObjectId, string> newAtt in bdAtts)
                        {
                            // Prüfung des Attdefnamens auf Übereinstimmung mit Attrefnamens
                            if (newAtt.Value == tmp.Tag)
                            {
                                // Ebenfalls geöffnetes Attdefobjekt des Blockes übergeben
                                AttributeDefinition atD = (AttributeDefinition)_tr.GetObject(newAtt.Key, OpenMode.ForRead, false);
                                // Bei der Transformation berücksichtigen!!!
                                tmp.SetAttributeFromBlock(atD, _br.BlockTransform);
                                atD.Close();
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Prüfen, ob nicht existierende Attribute in BlockReference gelöscht werden sollen.
                        if (_delete == true)
                        {
                            // Only references whose tag has no matching definition are erased, and
                            // only when _delete is true; the object is closed afterwards.
                            tmp.Erase(true);
                        }
                    }
                    // Textwert wiederherstellen (da Attdef den ursprünglichen Wert zurückschreibt)
                    if (!tmp.IsErased) tmp.TextString = actTextString;
                    tmp.Close();
                }
            }
        }

        /// <summary>
        /// Diese Methode gleicht den Blockreferencewert der Attribute mit denen der Blockdefinition für die ausgewählten Werte ab.
        /// </summary>
        /// <param name="_atts"></param>
        internal static void dtAttsync(this BlockReference _br, Transaction _tr, List<string> _ToSyncAttributeTags)
        {
            // Tags are compared in upper case on both sides here, so the requested tags are
            // upper-cased first; the match against the definitions below still uses the tag as it
            // stands.
            _ToSyncAttributeTags = csExtensions._String.dtToUpper(_ToSyncAttributeTags);
            // Blockdefinition öffnen
            BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead, false);

            // Blockdefinition enthaltenen Attributdefinitionen ermitteln
            Dictionary<ObjectId, string> bdAtts = btr.dtGetAttributeDefinitions(_tr);

            // BlockTableRecord wieder schließen
            btr.Close();

            // Blockreferenceattribute durchklappern
            foreach (ObjectId ar in _br.AttributeCollection)
            {
                // Referenceattribut-Objekt tmp öffnen
                AttributeReference tmp = (AttributeReference)_tr.GetObject(ar, OpenMode.ForWrite, false);
                // Attributes whose tag is not listed are left unchanged but are still closed.
                if (_ToSyncAttributeTags.Contains(tmp.Tag.ToUpper()))
                {
                    // Taginhalt übertmpene
                    string actTextString = tmp.TextString;
                    // Block hat Attributdefinitions?
                    if (bdAtts.ContainsValue(tmp.Tag))
                    {
                        // Attributdefinition enthalten
                        // In Attdef-Dictionary durchklappern
                        foreach (KeyValuePair<ObjectId, string> newAtt in bdAtts)
                        {
                            // Prüfung des Attdefnamens auf Übereinstimmung mit Attrefnamens
                            if (newAtt.Value == tmp.Tag)
                            {
                                // Ebenfalls geöffnetes Attdefobjekt des Blockes übergeben
                                AttributeDefinition atD = (AttributeDefinition)_tr.GetObject(newAtt.Key, OpenMode.ForRead, false);
                                // Bei der Transformation berücksichtigen!!!
                                tmp.SetAttributeFromBlock(atD, _br.BlockTransform);
                                atD.Close();
                                break;
                            }
                        }
                    }
                    // Textwert wiederherstellen (da Attdef den ursprünglichen Wert zurückschreibt
                    tmp.TextString = actTextString;
                }
                tmp.Close();
            }
        }
        #endregion

        #region ServiceMethoden

        /// <summary>
        /// Blocktable ertappend
        /// </summary>
        /// <returns></returns>
        internal static string dtGetName(this BlockReference _br, Transaction _tr)
        {
            string brName = _br.Name;
            // For a dynamic block the name of the reference can belong to an anonymous copy, so
            // the name of the dynamic definition is returned instead.
            if (_br.IsDynamicBlock == true)
            {
                using (BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_br.DynamicBlockTableRecord, OpenMode.ForRead, false))
                {
                    brName = btr.Name;
                }
            }

            return brName;
        }

        /// <summary>
        /// Returns true only if a property with that name, compared without case, exists and
        /// accepted the value; the first match ends the search whether the set worked or not.
        /// </summary>
        internal static bool dtSetDynamicProperty(this BlockReference _br, string _propName, object _propValue)
        {
            bool isProperlyAssigned = false;
            if (_br.IsDynamicBlock == true)
            {
                // dynamischen Block öffnen
                Autodesk.AutoCAD.DatabaseServices.DynamicBlockReferencePropertyCollection pc = _br.DynamicBlockReferencePropertyCollection;
                foreach (DynamicBlockReferenceProperty prop in pc)
                {
                    if (prop.PropertyName.ToUpper() == _propName.ToUpper())
                    {
                        // The following properties are read-write on the
                        // DynamicBlockReferenceProperty object:
                        // AllowedValues - a static property. 
                        // Value - a static property. 
                        // All other properties are read-only.
                        try
                        {
                            prop.Value = _propValue;
                            isProperlyAssigned = true;
                            break;
                        }
                        catch
                        {
                            isProperlyAssigned = false;
                            break;
                        }
                    }
                }
            }
            return isProperlyAssigned;
        }
        #endregion

        #region  Nur funtionsfähig in Burst, daher hier eigene private Methode.

        internal static void dtAddBlockAttributes(this BlockReference _br, Transaction _tr)
        {
            // Block holen in dem der BlockReference beschrieben ist
            Database b = _br.Database;
            // The definition is looked up by the reference's name, so for a dynamic block this is
            // the name the reference itself carries.
            BlockTableRecord btrMyBlock = _Database.dtGetBlockTableRecord(b, _tr, _br.Name);
            Matrix3d matBRxform = _br.BlockTransform;

            System.Collections.IEnumerator e = btrMyBlock.GetEnumerator();
            e.Reset();
            while (e.MoveNext())
            {
                // objects contained in the block
                DBObject obj = ((ObjectId)e.Current).Open(OpenMode.ForRead, false);
                if (typeof(AttributeDefinition) == obj.GetType())
                {
                    AttributeDefinition att = (AttributeDefinition)obj;
                    // Constant attributes keep their value in the definition and get no reference.
                    if (att.Constant == false)
                    {

                        // Each new reference takes its settings from the definition, then its
                        // position is moved into the reference's space by the block transform.
                        AttributeReference attRef = new AttributeReference();
                        attRef.SetAttributeFromBlock(att, _br.BlockTransform);
                        attRef.Position = att.Position.TransformBy(matBRxform);

                        try
                        {
                            // The alignment point is copied only when it is not the origin; a
                            // failing set keeps the position already given.
                            if (att.AlignmentPoint != new Point3d())
                            {
                                attRef.AlignmentPoint = att.AlignmentPoint.TransformBy(matBRxform);
                            }
                        }
                        catch
                        {
                            // Positionierung wird nicht übernommen
                        }

                        try
                        {
                            // Append the attribute to the block ref
                            _br.AttributeCollection.AppendAttribute(attRef);
                            // add it to the trans
                            _tr.AddNewlyCreatedDBObject(attRef, true);
                        }
                        catch
                        {
                            // es wird bisher kein Fehler benötigt
                        }
                    }
                }
                // close things...
                obj.Close();
            }
            btrMyBlock.Close();
        }
        #endregion
        #endregion

        /// <summary>
        /// Liefert die BoundingBox des Blockreferences zurück.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_minPoint"></param>
        /// <param name="_maxPoint"></param>
        /// <returns></returns>
        internal static bool dtGetBoundingBoxFromBlockReference(this BlockReference _br, out Point3d _minPoint, out Point3d _maxPoint)
        {
            // Returns false and two origin points when the extents cannot be computed, for example
            // for a reference with no geometry.
            bool bIsCreated = false;
            _minPoint = new Point3d();
            _maxPoint = new Point3d();

            try
            {
                // Grenzen als Box zurückgeben
                Extents3d ext = _br.GeometryExtentsBestFit();
                _minPoint = ext.MinPoint;
                _maxPoint = ext.MaxPoint;
                bIsCreated = true;
            }
            catch { }

            return bIsCreated;
        }
    }
    #endregion
}
