/*
 * Links drawing entities to items of a GAEB bill of quantities through extended entity data, and
 * keeps a count of linked objects and a quantity total for each item. A model-space entity counts
 * as linked when its CIVILPLUSGEABEXTENSION XData holds an ASCII string equal to an item ID. The
 * lookup methods collect either those IDs or the ObjectIds of the matching entities. The
 * SetItemCountAndMeasure overloads walk the item tree and measure each linked entity through a
 * property chosen by UnitToEntity, multiplied by a factor read from the entity's CIVILPLUS data.
 * They write running totals as strings into the item's first child, and ReSetItemCountAndMeasure
 * zeroes those totals because the counting overloads add onto whatever is already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using AcObjectExtensions;
using System.Runtime;
using System.Reflection;
using GEABreader.BindingModel;

namespace SYDEFEN.Utilities
{
    public static class EntityHelpers
    {
        /// <summary>
        /// So sucht man nach verknüpften LVIDs und speichert sie in der Liste "linkedLVIDs"
        /// </summary>
        public static List<string> GetLinkedLvIDs(Database _db)
        {
            // Each distinct ID string appears once, in the order it is first met while scanning
            // model space.
            List<string> linkedLVIDs = new List<string>();
            using (Transaction trX = _db.TransactionManager.StartTransaction())
            {
                BlockTableRecord btrModelSpace = _Database.dtGetModelSpace(_db, trX);
                // A null model space yields null rather than an empty list, so callers must tell
                // the two cases apart.
                if (btrModelSpace != null)
                {
                    foreach (ObjectId oid in btrModelSpace)
                    {
                        Entity ent = (Entity)trX.GetObject(oid, OpenMode.ForRead);
                        Dictionary<string, List<TypedValue>> dEEDsEnt = _Entity.dtGetEEDs(ent);
                        // Only ASCII-string entries under this application name are read; other
                        // type codes in the same XData are skipped.
                        if (dEEDsEnt.ContainsKey("CIVILPLUSGEABEXTENSION"))
                            foreach (TypedValue tv in dEEDsEnt["CIVILPLUSGEABEXTENSION"])
                                if (tv.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                                {
                                    string tmp = (string)tv.Value;
                                    if (!linkedLVIDs.Contains(tmp))
                                        linkedLVIDs.Add(tmp);
                                }
                        ent.Close();
                    }
                    btrModelSpace.Close();
                }
                else
                    return null;
            }
            return linkedLVIDs;
        }
        /// <summary>
        /// So sucht man nach verlinkten LV-Objekten
        /// </summary>
        public static List<ObjectId> GetLinkedObjectToLvIDs(Database _db, string _linkedLVID)
        {
            return GetLinkedObjectToLvIDs(_db, new List<string> { _linkedLVID });
        }
        /// <summary>
        /// So sucht man nach verlinkten LV-Objekten
        /// </summary>
        public static List<ObjectId> GetLinkedObjectToLvIDs(Database _db, List<string> _linkedLVIDs)
        {
            List<ObjectId> linkedObjects = new List<ObjectId>();
            // The document lock and the layer unlock are both needed because each entity is opened
            // for write, and AutoCAD refuses write access to entities on locked layers.
            using (Application.DocumentManager.MdiActiveDocument.LockDocument())
            {
                using (Transaction tr = _db.TransactionManager.StartTransaction())
                {
                    // dtLayerUnlockAll returns a list of layer names, and that same list is handed
                    // back to dtLayerLock after the scan.
                    List<string> locked = _Database.dtLayerUnlockAll(_db, tr);
                    BlockTableRecord btrModelSpace = _Database.dtGetModelSpace(_db, tr);
                    foreach (ObjectId oid in btrModelSpace)
                    {
                        Entity ent = (Entity)tr.GetObject(oid, OpenMode.ForWrite);
                        Dictionary<string, List<TypedValue>> dEEDsEnt = _Entity.dtGetEEDs(ent);
                        if (dEEDsEnt.ContainsKey("CIVILPLUSGEABEXTENSION"))
                            foreach (TypedValue tv in dEEDsEnt["CIVILPLUSGEABEXTENSION"])
                                if (tv.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                                {
                                    string tmp = (string)tv.Value;
                                    // An entity whose XData holds several matching strings is
                                    // added once per match, so the result can contain the same
                                    // ObjectId more than once.
                                    if (_linkedLVIDs.Contains(tmp))
                                        linkedObjects.Add(oid);
                                }
                        ent.Close();
                    }
                    btrModelSpace.Close();
                    _Database.dtLayerLock(_db, tr, locked);
                }
            }
            return linkedObjects;
        }
        /// <summary>
        /// So sucht man nach verlinkten LV-Objekten
        /// </summary>
        public static List<ObjectId> GetLinkedObjectToLvIDs(Database _db, GenericGaebItem _linkedGaebItem)
        {
            return GetLinkedObjectToLvIDs(_db, new List<GenericGaebItem> { _linkedGaebItem });
        }
        /// <summary>
        /// So sucht man nach verlinkten LV-Objekten
        /// </summary>
        public static List<ObjectId> GetLinkedObjectToLvIDs(Database _db, List<GenericGaebItem> _linkedGaebItems)
        {
            return GetLinkedObjectToLvIDs(_db, _linkedGaebItems.GetIds());
        }

        /// <summary>
        /// Copies each item's ID in order and keeps duplicates. An empty list gives an empty list,
        /// which makes GetLinkedObjectToLvIDs match nothing.
        /// </summary>
        public static List<string> GetIds(this List<GenericGaebItem> _linkedGaebItems)
        {
            List<string> linkedLVIDs = new List<string>();
            foreach (GenericGaebItem gItem in _linkedGaebItems)
            {
                linkedLVIDs.Add(gItem.ID);
            }
            return linkedLVIDs;
        }

        /// <summary>
        /// Recursive pass over the item tree. Every node's AcadConnect is set from whether its ID
        /// is in _linkedLVIDs, and connected nodes get their linked entities added onto their
        /// totals. Each child is then visited the same way, so passing the result of GetLinkedLvIDs
        /// makes AcadConnect reflect the drawing.
        /// </summary>
        public static void SetItemCountAndMeasure(GenericGaebItem _tn, Database _db, List<string> _linkedLVIDs)
        {
            _tn.AcadConnect = _linkedLVIDs.Contains(_tn.ID);
            if (_tn.AcadConnect)
                EntityHelpers.SetItemCountAndMeasure(_db, _tn);
            foreach (GenericGaebItem child in _tn.Items)
            {
                SetItemCountAndMeasure(child, _db, _linkedLVIDs);
            }
        }

        /// <summary>
        /// Adds or subtracts only those entries of _ObectIdsToWork that are also linked to this
        /// item. Example: the item links A, B and C and the collection holds B and D, so only B is
        /// measured. If nothing overlaps, the totals are left untouched.
        /// </summary>
        public static void SetItemCountAndMeasure(Database _db, GenericGaebItem _tn, bool _Add, ObjectIdCollection _ObectIdsToWork)
        {
            ObjectIdCollection linkedObjects = _ObjectId.dtToObjectIdCollection(GetLinkedObjectToLvIDs(_db, _tn));
            ObjectIdCollection linkedObjects_make = new ObjectIdCollection();
            foreach (ObjectId oid in linkedObjects)
                if (_ObectIdsToWork.Contains(oid))
                    linkedObjects_make.Add(oid);

            if (linkedObjects_make.Count > 0)
                EntityHelpers.SetItemCountAndMeasure(_db, _tn, linkedObjects_make, _Add);
        }

        /// <summary>
        /// Adds every linked entity of the item; with no linked entities nothing is written and the
        /// existing totals stay.
        /// </summary>
        public static void SetItemCountAndMeasure(Database _db, GenericGaebItem _tn)
        {
            ObjectIdCollection linkedObjects = _ObjectId.dtToObjectIdCollection(GetLinkedObjectToLvIDs(_db,_tn));
            if (linkedObjects.Count > 0)
                EntityHelpers.SetItemCountAndMeasure(_db, _tn, linkedObjects, true);
        }

        public static void SetItemCountAndMeasure(Database _db, GenericGaebItem _tn, ObjectIdCollection _ObjectIdsToWork, bool _Add)
        {
            // Totals are stored as strings on the first child item, so an item without children
            // has nowhere to keep them.
            if (_tn.Items.Count == 0)
                return;//Leistungsposition
            // Counting starts from the stored totals, not from zero. The count string is parsed as
            // a 16-bit value, so text above 32767 or non-numeric text throws here.
            Int32 newCount = Convert.ToInt16(_tn.Items[0].TotalAssignedObjects);
            Double newMeasure = Convert.ToDouble(_tn.Items[0].TotalAssignedUnits);
            // The block runs when adding, or when subtracting from an item whose AcadConnect is
            // set; subtracting from an unconnected item leaves its totals as they are.
            if (_Add || _tn.AcadConnect && !_Add)
            {
                using (Transaction Trans = _db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId obj in _ObjectIdsToWork)
                    {
                        Entity ent = (Entity)Trans.GetObject(obj, OpenMode.ForRead);

                        // The type match is exact, so an entity counts as a native measure of the
                        // unit only when its runtime type is listed. A list holding just Entity
                        // never matches, so in that case the factor is read for every entity.
                        List<Type> entTypes = UnitToEntity.GetEntityTypesToUnit(_tn.Unit, false);
                        Double faktor = 1.0;
                        if (!entTypes.Contains(ent.GetType()))
                        {
                            //Faktor holen
                            string faktorstr = GetObjectData(ent, _tn,LO_EEDDatenType.EinheitFaktor);
                            if (faktorstr.Trim() == "")
                                faktorstr = "1";
                            faktor = Convert.ToDouble(faktorstr);
                        }
                        // This property lookup uses Constants.UseFaktorTolerance, while the type
                        // list above is fetched without tolerance. Example: a Line of length 4
                        // under unit M2 with factor 2.5 gives 10 when tolerance is on. When
                        // tolerance is off there is no property, so it adds 0 but still counts as
                        // one object.
                        PropertyInfo pi = UnitToEntity.GetPropertyToEntityUnit(_tn.Unit, ent.GetType());
                        Double measure = 0;
                        if (pi != null)
                            try
                            {
                                Object value = pi.GetValue(ent, null);
                                measure = Convert.ToDouble(value) * faktor;
                            }
                            catch { }
                        ent.Close();
                        if (_Add)
                        {
                            newMeasure += measure;
                            newCount++;
                        }
                        else
                        {
                            newMeasure -= measure;
                            newCount--;
                        }
                    }
                }
                // Totals are written back only after every entity has been processed, formatted
                // with the current culture.
                _tn.Items[0].TotalAssignedObjects = newCount.ToString();
                _tn.Items[0].TotalAssignedUnits = newMeasure.ToString();
            }
        }

        /// <summary>
        /// Zeroes the totals of connected items throughout the tree, so a following counting pass
        /// starts from 0 instead of adding onto old values.
        /// </summary>
        public static void ReSetItemCountAndMeasure(GenericGaebItem _tn, Database _db)
        {
            if (_tn.Items.Count == 0)
                return;//Leistungsposition

            if (_tn.AcadConnect)
            {
                _tn.Items[0].TotalAssignedObjects = "0";
                _tn.Items[0].TotalAssignedUnits = "0";
            }
            foreach (GenericGaebItem child in _tn.Items)
            {
                ReSetItemCountAndMeasure(child, _db);
            }
        }
        #region DXF-DATEN

        public static string GetObjectDataByOZ(Entity _ent, GenericGaebItem _ggi)
        {
            return GetObjectDataByOZ(_ent, _ggi.RNoPartComplete);
        }

        /// <summary>
        /// Builds the suffix separator, OZ, separator, full OZ and returns the first ASCII string
        /// in the entity's CIVILPLUS XData that ends with it, so a record is identified by its
        /// trailing OZ. Returns the empty string when that application has no data or no string
        /// matches.
        /// </summary>
        public static string GetObjectDataByOZ(Entity _ent, string _OZcomplete)
        {
            String EEDsStr = Constants.EEDsTrennzeichen + "OZ" + Constants.EEDsTrennzeichen + _OZcomplete;
            Dictionary<string, List<TypedValue>> d = _Entity.dtGetEEDs(_ent);
            if (d.ContainsKey("CIVILPLUS"))
            {
                Boolean Found = false;
                foreach (TypedValue o in d["CIVILPLUS"])
                {
                    if (o.TypeCode == (int)DxfCode.ExtendedDataAsciiString && o.Value.ToString().EndsWith(EEDsStr))
                    {
                        EEDsStr = o.Value.ToString();
                        Found = true;
                        break;
                    }
                }
                if (Found)
                    return EEDsStr;
                else
                    return "";
            }
            else
                return "";
        }

        public static string GetObjectData(Entity _ent, GenericGaebItem _ggi,LO_EEDDatenType _was)
        {
            return GetObjectData(_ent, _ggi.RNoPartComplete,_was);
        }

        /// <summary>
        /// Splits the OZ record on the separator and returns the facet right after the one equal to
        /// the enum member's name. Example: facets Kurztext, Wall, EinheitFaktor, 2.5 with _was set
        /// to EinheitFaktor give 2.5. A missing name, or a name in the last position, gives the
        /// empty string.
        /// </summary>
        public static string GetObjectData(Entity _ent, string _OZ, LO_EEDDatenType _was)
        {
            String dxfData = GetObjectDataByOZ(_ent, _OZ);
            String[] Datenfacetten = dxfData.Split(Constants.EEDsTrennzeichenAsSplitParam, StringSplitOptions.None);
            Boolean Found = false;
            String Result = "";
            foreach (String Facette in Datenfacetten)
            {
                if (Found)
                {
                    Result = Facette;
                    break;
                }
                else
                    if (Facette == _was.ToString())
                        Found = true;
            }
            return Result;
        }
        /// <summary>
        /// GetObjectData compares member names, not numeric values, against the stored facets, so
        /// renaming a member stops it finding data already written to drawings.
        /// </summary>
        public enum LO_EEDDatenType
        {
            Kurztext=0,
            Einheit=1,
            EinheitFaktor = 2,
            EP=3,
            Value=4,
            OZ=5
        }
        #endregion


    }
}
