using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;

using csExtensions;

using AcAp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace AcObjectExtensions
{
    public static class _BlockReference
    {
        /// <summary>
        /// Extension-Methode für <see cref="BlockReference"/>: Führt einen nicht-rekursiven Burst der <see cref="BlockReference"/> durch.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EraseBlockReference"></param>
        /// <param name="_CreateNewObjects"></param>
        /// <returns></returns>
        public static List<object> dtBurst(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects)
        {
            Database acCurDb = _br.Database;
            string brOriginalLayer = _br.Layer;
            List<object> Return = new List<object>();
            List<Entity> _TextEntities = new List<Entity>();
            Scale3d _br_Scale = _br.ScaleFactors;
            // Nichtproportional skaliert
            if (_br_Scale.IsProportional() == false)
            {
                // Meldung
                AcMain.ErrorHandler.PrintError(new System.Exception(_br.Name + " ungleichmäßig (" + _br_Scale.X.ToString("#0.###") + " " + _br_Scale.Y.ToString("#0.###") + " " + _br_Scale.Z.ToString("#0.###") + ") skaliert. Auflösen nicht vollständig möglich!"));

                //*************************************************************************
                // Nicht-uniform scalierte Blockreferenz
                //*************************************************************************
                try
                {
                    // Aufzulösenden Block exlodieren
                    DBObjectCollection brExplodedEntities = new DBObjectCollection();
                    _br.Explode(brExplodedEntities);

                    // Zurückzugebende Explsionsinhalte im Originallayout (Möglichst) in die Modellbereich um-kopieren
                    foreach (DBObject _dbo in brExplodedEntities)
                    {
                        Entity resultEntity = (Entity)_dbo;
                        // A reference with no owner has no space to append to, so the exploded
                        // entities are returned unattached.
                        if (_br.OwnerId == ObjectId.Null)
                        {
                            try
                            {
                                Return.Add(resultEntity);
                            }
                            catch { }
                        }
                        else
                        {
                            BlockTableRecord _btr = (BlockTableRecord)_tr.GetObject(_br.OwnerId, OpenMode.ForWrite);
                            try
                            {
                                _btr.dtAppendEntity(_tr, resultEntity);
                                _btr.Close();

                                // Rückgabe aufbauen
                                Return.Add(_CreateNewObjects ? (object)resultEntity.ObjectId : resultEntity);
                            }
                            catch { }
                        }
                    }

                    // Die Blockreferenz erst nach gelungener Explosion löschen
                    if (_EraseBlockReference == true)
                    {
                        _br.Erase(true);
                    }
                }
                catch
                {
                }

                //*************************************************************************
            }
            // Proportional skaliert
            else
            {
                // For a uniformly scaled reference, the block definition's entities are cloned and
                // moved by BlockTransform one by one instead of calling Explode. Only visible
                // entities are kept, and attribute definitions are left out because the
                // reference's own attributes are converted to text separately below.
                ObjectId _brId = _br.BlockTableRecord;

                //*************************************************************************
                // BlockReference ist Proportional Skaliert
                // Aufschlüsselung
                //      1) BlockReference
                //      2) Attribut
                //      3) Objekt
                //*************************************************************************
                BlockTableRecord btrSource = (BlockTableRecord)_tr.GetObject(_brId, OpenMode.ForWrite);
                foreach (ObjectId oIdObject in btrSource)
                {
                    if (!oIdObject.IsErased)
                    {
                        DBObject oObject = _tr.GetObject(oIdObject, OpenMode.ForRead);
                        // Fall-Unterscheidung
                        // Fall:    Kein Attribut vorhandne
                        if (oObject.GetType() != typeof(AttributeDefinition))
                        {
                            Entity oNewEntity = (Entity)oObject.Clone();
                            // Current Entity auf sichtbarkeit prüfen
                            // Sichtbar
                            if (oNewEntity.Visible == true)
                            {
                                try
                                {
                                    // Color auf ByLayer
                                    oNewEntity.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, 256);

                                    // Layer auf 0 geht immer
                                    // Layer auf Block Referenz
                                    if (oNewEntity.Layer == "0")
                                    {
                                        oNewEntity.Layer = brOriginalLayer;
                                    }
                                    // Transformation des Objektes in Blockreferenz-Koordinatensystem
                                    oNewEntity.TransformBy(_br.BlockTransform);

                                    // Zerlegtes Bauelement in die Liste übertragen
                                    _TextEntities.Add(oNewEntity);
                                }
                                catch (System.Exception ex)
                                {
                                    AcMain.ErrorHandler.PrintError(ex);
                                }

                            }
                        }
                        oObject.Close();
                    }
                }
                btrSource.Close();

                //*************************************************************************
                // Übergabe in den Model - Bereich
                //*************************************************************************
                ObjectId _ownerId = _br.OwnerId;
                // Text conversion and output into the owner space happen only under this
                // condition. Otherwise the returned list stays empty even though the definition
                // was cloned.
                if (_ownerId.IsErased == false || _ownerId == ObjectId.Null)
                {
                    //*************************************************************************
                    // Attribute zerlegen - Konvertierung in Entities (DBText).
                    //*************************************************************************
                    List<DBText> xplTexts = _br.AttributeCollection.dtConvertToText(_tr, _EraseBlockReference);
                    foreach (Entity oEntity in xplTexts)
                    {
                        // Color auf ByLayer setzen
                        oEntity.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByLayer, 256);
                        if (oEntity.Layer == "0")
                        {
                            oEntity.Layer = brOriginalLayer;
                        }

                        _TextEntities.Add(oEntity);
                    }

                    // Model - Bereich
                    if (_CreateNewObjects == true)
                    {
                        // Model-Bereich
                        BlockTableRecord _btrSpace = (BlockTableRecord)_tr.GetObject(_ownerId, OpenMode.ForWrite);
                        List<ObjectId> newObjects = _btrSpace.dtAppendEntity(_tr, _TextEntities);
                        _btrSpace.Close();

                        foreach (ObjectId _oId in newObjects)
                        {
                            Return.Add(_oId);
                        }
                    }
                    else
                    {
                        foreach (Entity ent in _TextEntities)
                        {
                            Return.Add(ent);
                        }
                    }
                }

                //*************************************************************************
                // Ursprungsobjekte löschen
                //*************************************************************************
                if (_EraseBlockReference == true)
                {
                    try
                    {
                        // The reference is erased only after its parts and attribute texts are
                        // built, since they are read from it. A failure to erase is ignored, so
                        // the parts are still returned.
                        _br.Erase(true);
                    }
                    catch { }
                }
            }

            return Return;
        }

        /// <summary>
        /// This bursts the reference and recurses into every resulting BlockReference. All
        /// non-block leaves are collected into _return, while only the first level's results are
        /// returned. The cast in each loop assumes the element kind matching _CreateNewObjects:
        /// ObjectIds when true, Entities when false.
        /// </summary>
        public static List<object> dtBurstRecursiv(this BlockReference _br, Transaction _tr, bool _EraseBlockReference, bool _CreateNewObjects, ref List<object> _return)
        {
            Database acCurDb = _br.Database;

            List<object> burstResults = _br.dtBurst(_tr, _EraseBlockReference, _CreateNewObjects);

            if (_CreateNewObjects == true)
            {
                foreach (ObjectId nOId in burstResults)
                {
                    DBObject dbo = _tr.GetObject(nOId, OpenMode.ForWrite);
                    // The exact type is compared, so classes derived from BlockReference are
                    // treated as leaves and are not burst.
                    if (dbo.GetType() == typeof(BlockReference))
                    {
                        BlockReference newBr = (BlockReference)dbo;
                        newBr.dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        _return.Add(nOId);
                    }
                    dbo.Close();

                }
            }
            else
            {
                foreach (object _obj in burstResults)
                {
                    Entity _entity = ((Entity)_obj);
                    if (_entity.GetType() == typeof(BlockReference))
                    {
                        BlockReference newBr = (BlockReference)_entity;
                        newBr.dtBurstRecursiv(_tr, _EraseBlockReference, _CreateNewObjects, ref _return);
                    }
                    else
                    {
                        _return.Add(_obj);
                    }
                }
            }

            return burstResults;
        }

        /// <summary>
        /// Methode prüft ob die Blockreferenz mit Cliprahmen dargestellt wird.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_SpatialFilterId"></param>
        /// <returns></returns>
        public static bool dtIsClippedBlockreference(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // The out id stays Null unless both dictionary levels and the SPATIAL entry are found,
            // so callers can test for Null instead of the return value.
            _SpatialFilterId = ObjectId.Null;
            bool Return = false;
            ObjectId extDictId = _br.ExtensionDictionary;
            if (extDictId != ObjectId.Null)
            {
                DBDictionary extDict = _tr.GetObject(extDictId, OpenMode.ForRead) as DBDictionary;
                // This loop has an empty body and does not affect the result.
                foreach (DBDictionaryEntry dbde in extDict)
                {
                }

                // A clipped reference keeps its clip in the extension dictionary under the entry
                // "AcAD_FILTER", which holds a "SPATIAL" entry for the spatial filter. Every path
                // out of this branch closes and disposes the dictionaries it opened.
                if (extDict.Contains("AcAD_FILTER") == true)
                {
                    // ObjectId des Filters ermitteln
                    ObjectId filterDict = extDict.GetAt("AcAD_FILTER");
                    extDict.Close();
                    extDict.Dispose();

                    // Prüfung erfolgreich?
                    if (filterDict != ObjectId.Null)
                    {
                        // Objekt im Kontext öffnen
                        DBDictionary dic = _tr.GetObject(filterDict, OpenMode.ForRead) as DBDictionary;
                        // Ist ein Clip vorhanden?
                        if (dic.Contains("SPATIAL") == true)
                        {
                            // ObjectId des Filters ermitteln
                            ObjectId spatialFilter = dic.GetAt("SPATIAL");
                            dic.Close();
                            dic.Dispose();

                            // Prüfung erfolgreich?
                            if (spatialFilter != ObjectId.Null)
                            {
                                // Ja, FilterId zurückgeben
                                _SpatialFilterId = spatialFilter;

                                // Grundsätzlich ist Blockreferenz vorhanden / gefunden
                                Return = true;
                            }
                        }
                        else
                        {
                            dic.Close();
                            dic.Dispose();
                        }
                    }
                }
                else
                {
                    extDict.Close();
                    extDict.Dispose();
                }
            }
            return Return;
        }


        /// <summary>
        /// Die Methode ermittelt die Rahmenpunkte des Clips. Sollte kein Clip abgeschnitten sein, wird ein leerer 
        /// <see cref="Point3dCollection"/> zurück gegeben..
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_SpatialFilterId"></param>
        /// <returns></returns>
        public static Point3dCollection dtGetClippFramePoints(this BlockReference _br, Transaction _tr, out ObjectId _SpatialFilterId)
        {
            // This returns an empty collection when the reference has no clip or when reading the
            // frame fails. The out id may still be set in the failure case.
            _SpatialFilterId = ObjectId.Null;
            Point3dCollection Return = new Point3dCollection();

            // Prüfen ob eine Blockreferenz mit Clips vorhanden ist
            if (_br.dtIsClippedBlockreference(_tr, out _SpatialFilterId) == true)
            {
                // Vorhandenen Clip auslesen
                try
                {
                    // Objekt im Kontext öffnen
                    SpatialFilter spcFilter = _tr.GetObject(_SpatialFilterId, OpenMode.ForRead) as SpatialFilter;
                    Matrix3d matClipSpaceToWorldCoordinateTransform = new Matrix3d();
                    Matrix3d matInverseBlockTransform = new Matrix3d();

                    // Clip-Space to WCS
                    try
                    {
                        // These two matrices are read through reflection by property name, so the
                        // code runs whether or not the referenced API exposes them directly. If a
                        // lookup fails, the error is reported and the matrix stays at its default
                        // value, and the frame is still computed with it.
                        System.Reflection.PropertyInfo propertyClipSpaceToWorldCoordinateSystemTransform = spcFilter.GetType().GetProperty("ClipSpaceToWorldCoordinateSystemTransform");
                        matClipSpaceToWorldCoordinateTransform = (Matrix3d)propertyClipSpaceToWorldCoordinateSystemTransform.GetValue(spcFilter, null);
                    }
                    catch
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception("Fehler bei der Ermittlung von ClipSpaceToWorldCoordinateSystemTransform!"));
                    }

                    // WCS to BlockReference
                    try
                    {
                        System.Reflection.PropertyInfo propertyOriginalInverseBlockTransform = spcFilter.GetType().GetProperty("OriginalInverseBlockTransform");
                        matInverseBlockTransform = (Matrix3d)propertyOriginalInverseBlockTransform.GetValue(spcFilter, null);
                    }
                    catch
                    {
                        AcMain.ErrorHandler.PrintError(new System.Exception("Fehler bei der Ermittlung von OriginalInverseBlockTransform!"));
                    }

                    //*******************************************************************
                    SpatialFilterDefinition SpatialFilterDef = spcFilter.Definition;
                    Point2dCollection cPts2d = SpatialFilterDef.GetPoints();
                    Point3dCollection cPts3d = new Point3dCollection();
                    DoubleCollection doubCol = new DoubleCollection();
                    //*******************************************************************

                    //*******************************************************************
                    Matrix3d matTrans = _br.BlockTransform;
                    // The composed matrix maps clip-space points into the reference's current
                    // position. Clip space goes to world at clip time, then back into block space
                    // through the inverse transform stored then, then out through the current
                    // BlockTransform. PostMultiplyBy applies the argument first, so the clip-space
                    // transform acts first on each point.
                    matTrans = matTrans.PostMultiplyBy(matInverseBlockTransform);
                    matTrans = matTrans.PostMultiplyBy(matClipSpaceToWorldCoordinateTransform);
                    //*******************************************************************

                    // Wenn Rechteck
                    if (cPts2d.Count < 3)
                    {
                        Point2d pt1 = cPts2d[0];
                        Point2d pt2 = cPts2d[1];
                        Point2d pt3 = new Point2d(pt2.X, pt1.Y);
                        Point2d pt4 = new Point2d(pt1.X, pt2.Y);
                        cPts2d = new Point2dCollection();
                        cPts2d.Add(pt1);
                        cPts2d.Add(pt3);
                        cPts2d.Add(pt2);
                        cPts2d.Add(pt4);
                    }

                    //*******************************************************************
                    foreach (Point2d pt in cPts2d)
                    {
                        // Clip points are 2D in clip space, so Z is set to 0 before they are
                        // transformed.
                        Point3d pt3d = new Point3d(pt.X, pt.Y, 0);
                        pt3d = pt3d.TransformBy(matTrans);
                        Return.Add(pt3d);
                        //
                        cPts3d.Add(pt3d);
                        doubCol.Add(0);
                    }
                    //*******************************************************************
                }
                catch
                {
                    AcMain.ErrorHandler.PrintError(new System.Exception("Es konnte kein Cliprahmen ermittelt werden!"));
                }
            }

            return Return;
        }

        /// <summary>
        /// Die Methode ermittelt alle innerhalb des Cliprahmens liegenden Objekte. Bei _recursiv = true wird zerlegt bis keine Blockrefenzen mehr vorhanden sind.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_EntitiesInnen"></param>
        /// <param name="_EntitiesAussen"></param>
        /// <return></return>
        public static void dtGetClippedObjects(this BlockReference _br, Transaction _tr, out List<Entity> _EntitiesInnen, out List<Entity> _EntitiesAussen, bool _recursiv)
        {
            //***************************
            // Blockreferenz Filter holen
            //***************************
            _EntitiesInnen = new List<Entity>();
            _EntitiesAussen = new List<Entity>();
            ObjectId spatialfilterId = ObjectId.Null;
            // The frame is read before the reference is burst, because bursting with erase=true
            // removes the reference and its extension dictionary.
            Point3dCollection pt3cClippFrame = _br.dtGetClippFramePoints(_tr, out spatialfilterId);

            List<object> ptrBr_Ents = new List<object>();

            if (_recursiv == true)
            {
                // Blockreferenz aufbrechen
                ptrBr_Ents = _br.dtBurst(_tr, true, true);

                // Wenn im Ergebniss eine Blockreferenz vorkommt einen Rekursiven aufbruch durchführen
                foreach (ObjectId ptrOId in ptrBr_Ents)
                {
                    Entity eEnt = (Entity)_tr.GetObject(ptrOId, OpenMode.ForWrite);
                    // Nested references found after the burst are processed by their own recursive
                    // call, with their own clip frame.
                    if (eEnt.GetType() == typeof(BlockReference))
                    {
                        BlockReference brRef = (BlockReference)eEnt;
                        List<Entity> nestedInnen;
                        List<Entity> nestedAussen;
                        brRef.dtGetClippedObjects(_tr, out nestedInnen, out nestedAussen, _recursiv);
                        _EntitiesInnen.AddRange(nestedInnen);
                        _EntitiesAussen.AddRange(nestedAussen);
                    }
                }
            }
            else
            {
                // Blockreferenz aufbrechen
                ptrBr_Ents = _br.dtBurst(_tr, true, true);
            }

            //***************************
            // Es ist kein Cliprahmen vorhanden => alle Objekte sind innerhalb des Cliprahmens
            //***************************
            if (spatialfilterId == ObjectId.Null)
            {
                foreach (object ptrOId in ptrBr_Ents)
                {
                    if (((ObjectId)ptrOId).IsErased) continue;
                    Entity eEnt = (Entity)_tr.GetObject((ObjectId)ptrOId, OpenMode.ForWrite);
                    _EntitiesInnen.Add(eEnt);
                }
                return;
            }
            else
            {
                // A progress meter is shown only for the clipped case, where each part is split
                // against the frame.
                ProgressMeter pm = new ProgressMeter();
                pm.SetLimit(ptrBr_Ents.Count);
                pm.Start("Clip Objects (" + ptrBr_Ents.Count.ToString() + ")");

                //***************************
                // Es ist ein Cliprahmen vorhanden => schleife alle Objekte ab und prüfe auf innen oder aussen liegend
                //***************************
                foreach (object ptrOId in ptrBr_Ents)
                {
                    if (((ObjectId)ptrOId).IsErased)
                    {
                        pm.MeterProgress();
                        continue;
                    }
                    Entity eEnt = (Entity)_tr.GetObject((ObjectId)ptrOId, OpenMode.ForWrite);

                    // Entität prüfen ob innerhalb / entlang / außerhalb des Cliprahmens liegend
                    List<Entity> Inside = new List<Entity>();
                    List<Entity> Outside = new List<Entity>();
                    // One entity may yield pieces on both sides of the frame, so inside and
                    // outside are collected as lists per entity.
                    eEnt.dtSplitInsideOutSide(_tr, pt3cClippFrame, out Inside, out Outside);

                    // Rückgabe arbeiten
                    foreach (Entity eRet_In in Inside)
                    {
                        _EntitiesInnen.Add(eRet_In);
                    }
                    foreach (Entity eRet_Out in Outside)
                    {
                        _EntitiesAussen.Add(eRet_Out);
                    }
                    pm.MeterProgress();
                }
                pm.Stop();
            }
        }



        /// <summary>
        /// Methode ermittelt die Ausprägung der AttributReferenzen einer <see cref="BlockReference"/>. Der Attributname ist der Dictionary-Key. Es werden ausschliesslich Attribute zurück gegeben, die auch in der <see cref="Blockdefinition"/> 
        /// vorhanden sind. Eventuelle "Blockleiche" Attribute werden nicht zurückgegeben.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static Dictionary<string, string> dtGetAttributes(this BlockReference _br, Transaction _tr)
        {
            Dictionary<string, string> retVal = null;
            // Attribut-Collection
            retVal = _br.AttributeCollection.dtGetAttributes(_tr);
            // Rückgabe
            return retVal;
        }

        /// <summary>
        /// Methode ermittelt die Ausprägung der AttributReferenzen einer <see cref="BlockReference"/>. Der Attributname ist der Dictionary-Key. Es werden ausschliesslich Attribute zurück gegeben, die auch in der <see cref="Blockdefinition"/> 
        /// vorhanden sind. Eventuelle "Blockleiche" Attribute werden nicht zurückgegeben.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static Dictionary<string, object> dtGetAttributes(this BlockReference _br, Transaction _tr, bool _AsObjectId)
        {
            Dictionary<string, object> retVal = null;
            // Attribut-Collection
            retVal = _br.AttributeCollection.dtGetAttributes(_tr, _AsObjectId);
            // Rückgabe
            return retVal;
        }

        /// <summary>
        /// Methode holt ein Attributobjekt aus einer <see cref="BlockReference"/> in der Openmode forWrite anhand des Attributnamens. Sollte das Attribut nicht gefunden werden wird null zurückgegeben.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AttributeName"></param>
        /// <returns></returns>
        public static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, String _AttributeName)
        {
            // By default the attribute is opened ForWrite.
            return _br.dtGetAttributeObject(_tr, _AttributeName, false);
        }
        /// <summary>
        /// Methode holt ein Attributobjekt aus einer <see cref="BlockReference"/> anhand des Attributnamens. Sollte das Attribut nicht gefunden werden wird null zurückgegeben.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_AttributeName"></param>
        /// <param name="_OpenForRead"></param>
        /// <returns></returns>
        public static AttributeReference dtGetAttributeObject(this BlockReference _br, Transaction _tr, String _AttributeName, bool _OpenForRead)
        {
            // Names are looked up with exact key matching as produced by dtGetAttributes, and a
            // missing name returns null rather than throwing.
            Dictionary<string, object> AttValues = _br.AttributeCollection.dtGetAttributes(_tr, true);
            if (AttValues.ContainsKey(_AttributeName) == true)
            {
                ObjectId _oId = (ObjectId)AttValues[_AttributeName];
                return (AttributeReference)_tr.GetObject(_oId, (_OpenForRead ? OpenMode.ForRead : OpenMode.ForWrite));
            }
            return null;
        }

        /// <summary>
        /// Attributsynchronisation
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        public static void dtAttsync(this BlockReference _br, Transaction _tr)
        {
            _br.dtAttsync(_tr, false);
        }
        /// <summary>
        /// Attributsyschronistion wenn _delete == true wird kein defintionsbezug beachtet.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <param name="_delete"></param>
        public static void dtAttsync(this BlockReference _br, Transaction _tr, bool _delete)
        {
            BlockTableRecord btR = (BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead);
            // Attribute definitions are keyed by ObjectId with the tag as value, so finding a tag
            // requires scanning the values.
            Dictionary<ObjectId, string> AttDefs = btR.dtGetAttributeDefinitions(_tr);
            btR.Close();

            foreach (ObjectId oId in _br.AttributeCollection)
            {
                //To work with attribute text in a block, you must iterate 
                //through the IDs found in the AttributeCollection property
                AttributeReference acAttRef = (AttributeReference)_tr.GetObject(oId, OpenMode.ForWrite);
                // The current text is saved because SetAttributeFromBlock copies the definition's
                // default text over it. It is written back after syncing.
                string AttText = acAttRef.TextString;

                //Match the tag of the attribute to the attribute definition's tag.
                if (AttDefs.ContainsValue(acAttRef.Tag) == true)
                {
                    // Only the first definition with a matching tag is applied. Tag comparison
                    // here is case sensitive.
                    foreach (KeyValuePair<ObjectId, string> kvp in AttDefs)
                    {
                        if (kvp.Value == acAttRef.Tag)
                        {
                            AttributeDefinition acAtt = (AttributeDefinition)_tr.GetObject(kvp.Key, OpenMode.ForRead);
                            acAttRef.SetAttributeFromBlock(acAtt, _br.BlockTransform);
                            acAtt.Close();
                            break;
                        }
                    }
                }
                else
                {
                    // References whose tag has no definition are erased only when _delete is true.
                    // Otherwise they are kept unchanged.
                    if (_delete == true)
                    {
                        //Überflüssige Datensätze entfernen aka Blockleichen
                        acAttRef.Erase(true);
                    }
                }

                // Der Inhalt des Textstringes wird nach dem Sync zurückgesetzt. Grund. Attribute die in der Definition vorhanden sind. Aktuell (2013-08-22) keine Sync möglich. So wird der Wert
                // zumindest erhalten.
                if (!acAttRef.IsErased)
                {
                    acAttRef.TextString = AttText;
                }
                acAttRef.Close();
            }
        }

        /// <summary>
        /// Attributsynchronisation
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        public static void dtAttsync(this BlockReference _br, Transaction _tr, List<string> _ToSyncAttributeTags)
        {
            // Requested tags are upper-cased and compared with the upper-cased reference tag, so
            // selection ignores case. Matching to the definition below does not ignore case.
            _ToSyncAttributeTags = _ToSyncAttributeTags.dtToUpper();

            BlockTableRecord btR = (BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, OpenMode.ForRead);
            Dictionary<ObjectId, string> AttDefs = btR.dtGetAttributeDefinitions(_tr);
            btR.Close();

            foreach (ObjectId oId in _br.AttributeCollection)
            {
                //To work with attribute text in a block, you must iterate 
                //through the IDs found in the AttributeCollection property
                AttributeReference acAttRef = (AttributeReference)_tr.GetObject(oId, OpenMode.ForWrite);
                if (_ToSyncAttributeTags.Contains(acAttRef.Tag.ToUpper()) == true)
                {
                    string AttText = acAttRef.TextString;

                    //Match the tag of the attribute to the attribute definition's tag.
                    if (AttDefs.ContainsValue(acAttRef.Tag) == true)
                    {
                        foreach (KeyValuePair<ObjectId, string> kvp in AttDefs)
                        {
                            if (kvp.Value == acAttRef.Tag)
                            {
                                AttributeDefinition acAtt = (AttributeDefinition)_tr.GetObject(kvp.Key, OpenMode.ForRead);
                                acAttRef.SetAttributeFromBlock(acAtt, _br.BlockTransform);
                                acAtt.Close();
                                break;
                            }
                        }
                    }
                    acAttRef.TextString = AttText;
                }

                acAttRef.Close();
            }
        }

        /// <summary>
        /// Methode holt den Namen der Blockreferenz, unter Beachtung eventueller Dynamischer Blöcke.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        /// <returns></returns>
        public static string dtGetName(this BlockReference _br, Transaction _tr)
        {
            string Return = _br.Name;
            // A dynamic reference may point to an anonymous block, so the name is taken from the
            // dynamic definition record instead.
            if (_br.IsDynamicBlock == true)
            {
                BlockTableRecord btr = (BlockTableRecord)_tr.GetObject(_br.DynamicBlockTableRecord, OpenMode.ForRead);
                Return = btr.Name;
                btr.Close();
            }
            return Return;
        }

        /// <summary>
        /// Die Extension-Methode vereinfacht den Zugriff auf Dynamische Blockeigenschaften.
        /// Die Methode gibt true zurück wenn der Dynamische Eigenschaftsname im Block vorhanden ist, unabhänig von false oder 
        /// true der Zuweisung des Einfügeblockes. Sollte der Block nicht Dynamisch sein false zurück geben.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_propName"></param>
        /// <param name="_propValue"></param>
        /// <returns></returns>
        public static bool dtSetDynamicProperty(this BlockReference _br, string _propName, object _propValue)
        {
            bool Return = false;
            //************************************
            // Block dynamisch?
            //************************************
            if (_br.IsDynamicBlock == true)
            {
                // The property name is matched without regard to case, and only the first match is
                // set.
                foreach (DynamicBlockReferenceProperty prop in _br.DynamicBlockReferencePropertyCollection)
                {
                    //*******************************
                    // Gefundener Name entspricht Argument?
                    //*******************************
                    if (prop.PropertyName.ToUpper() == _propName.ToUpper())
                    {
                        try
                        {
                            //*******************************
                            // Wert zuweisen
                            //*******************************
                            prop.Value = _propValue;
                            Return = true;
                            break;
                        }
                        catch
                        {
                            Return = false;
                            break;
                        }
                    }
                }
            }
            return Return;
        }

        /// <summary>
        /// Extration-Methode zum Blockbezug eine <see cref="BlockReference"/> hinzufügen
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_tr"></param>
        public static void dtAddBlockAttributes(this BlockReference _br, Transaction _tr)
        {
            Database acCurDb = _br.Database;
            // Open the Block table for read
            BlockTableRecord _BlockDefinition = _Database.dtGetBlockTableRecord(acCurDb, _tr, _br.Name);


            // Get the block transformation matrix
            Matrix3d matTransform = _br.BlockTransform;
            System.Collections.IEnumerator blockEnumerator = _BlockDefinition.GetEnumerator();
            blockEnumerator.Reset();
            while (blockEnumerator.MoveNext())
            {
                // Check to see if the block component is an AttributeDefinition
                DBObject obj = ((ObjectId)blockEnumerator.Current).Open(OpenMode.ForRead, false);
                if (typeof(AttributeDefinition) == obj.GetType())
                {
                    AttributeDefinition attDef = (AttributeDefinition)obj;
                    //
                    if (attDef.Constant == false)
                    {
                        AttributeReference attRef = new AttributeReference();

                        // Initialize the AttributeReference's position
                        attRef.SetAttributeFromBlock(attDef, _br.BlockTransform);
                        // Position is set again after SetAttributeFromBlock, transformed by the
                        // same BlockTransform.
                        attRef.Position = attDef.Position.TransformBy(matTransform);

                        // If the alignment is not the default, then set it
                        // (designated by checking for (0,0,0) in the DBText object)
                        try
                        {
                            // An AlignmentPoint of (0,0,0) is taken to mean left alignment, where
                            // no alignment point is used. Reading or setting it can throw for some
                            // alignments, so errors are ignored.
                            if (attDef.AlignmentPoint != new Point3d(0, 0, 0))
                            {
                                attRef.AlignmentPoint = attDef.AlignmentPoint.TransformBy(matTransform);
                            }
                        }
                        catch { }

                        // Add the AttributeReference
                        _br.AttributeCollection.AppendAttribute(attRef);
                        // The attribute is appended to the reference before it is registered with
                        // the transaction.
                        _tr.AddNewlyCreatedDBObject(attRef, true);
                    }
                }
                obj.Close();
            }
            _BlockDefinition.Close();
        }

        /// <summary>
        /// Die Methode <strong>_blockref.dtGetBoundingBoxFromBlockReference( out _minPoint, out _maxPoint)</strong> ermittelt den Bounding-Box der Blockreferenz.
        /// </summary>
        /// <param name="_br"></param>
        /// <param name="_minPoint"></param>
        /// <param name="_maxPoint"></param>
        /// <returns></returns>
        public static bool dtGetBoundingBoxFromBlockReference(this BlockReference _br, out Point3d _minPoint, out Point3d _maxPoint)
        {
            bool Return = false;
            _minPoint = new Point3d();
            _maxPoint = new Point3d();
            // GeometricExtents throws for references without geometry. The result is then false
            // and both points are (0,0,0).
            try
            {
                Extents3d Ex = _br.GeometricExtents;
                _minPoint = Ex.MinPoint;
                _maxPoint = Ex.MaxPoint;
                Return = true;
            }
            catch { }
            return Return;
        }
    }
}
