/*
 * Counts how often a block definition is inserted in the drawing, both directly in model space and
 * through nested blocks, and tallies how often each attribute value occurs. A constructor first
 * reads the attribute tags and values of the block's visible references. It then runs one counting
 * pass per tag. In that pass every live reference of the block, or of a block that nests it,
 * becomes an owner-to-child edge in a VonNachCounter, and the child name carries the matching tag
 * and value as a suffix. A recursive walk from model space then multiplies edge counts down each
 * nesting chain and adds the leaf totals to _summe and to the value counters. The layer-aware
 * overloads do the same, but they keep only this block's references on one layer and prune
 * branches that no longer reach it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Holds the results for one block definition: its name, the collected attribute values and the
    /// counts filled in by the constructors. It reads the drawing through _db and prints edge
    /// counts through _ed.
    /// </summary>
    class mBlockReference : BlockAttribValCounter
    {
        #region definegroup
        /// <summary>
        /// Key into the block table; every lookup uses _bt[Name], so it must name an existing block
        /// definition.
        /// </summary>
        public string Name;

        /// <summary>
        /// Name of the dynamic block definition behind a direct reference of Name, or an empty
        /// string when no such reference is dynamic.
        /// </summary>
        public string NameDynamicReference;
        // Tags
        public AttribValues Attributes;
        // Tags aus der Wurzel
        public AttribValues AttributesModelSpace;
        // Tags der dynamischen Referenzen
        public AttribValues AttributesDynamic;
        // Tags der dynamischen Referenzen in der Wurzel
        public AttribValues AttributesDynamicModelSpace;

        // Insgesamt gezählte Blöcke
        public int CountNested;
        // In der Wurzel gezählte Blöcke
        public int CountModelSpace;
        // Insgesamt gezählte dynamische Referenzen
        public int CountDynamicNested;
        // Insgesamt in der Wurzel gezählte dynamische Referenzen
        public int CountDynamicModelSpace;

        /// <summary>
        /// List handed in by the name-based constructors and stored as given.
        /// </summary>
        public List<string> DynamicReferenciesUnnamedBlocks;

        /// <summary>
        /// Running total of nested insertions: GetCount zeroes it before the walk,
        /// GetCountRecursive adds each leaf total, and the result is copied to CountNested.
        /// </summary>
        internal int _summe;

        // Layer Name
        public string LayerName = "*";
        #endregion

        #region Contructors
        // Leerer Konstruktor
        public mBlockReference()
        {
        }

        /// <summary>
        /// Builds the counts for block _Name across all layers. Order matters: Name must be set
        /// before GetDynamicBlockName and GetAttribValues, and Attributes must be filled before the
        /// loop, because each tag found drives its own GetCount pass that adds counts to that tag's
        /// values. Each pass also overwrites CountModelSpace and CountNested.
        /// </summary>
        public mBlockReference(string _Name, List<string> _DynamicReferenciesUnnamedBlocks)
        {
            DynamicReferenciesUnnamedBlocks = _DynamicReferenciesUnnamedBlocks;

            Name = _Name;
            NameDynamicReference = GetDynamicBlockName();
            GetAttribValues();
            if (Attributes.Count > 0)
            {
                foreach (mAttributes x in Attributes)
                {
                    KeyValuePair<string, List<mAttributeValue>> y = x.AttributValue;
                    GetCount(y.Key);
                }
            }
            else
            {
                // With no attributes, a single pass with an empty tag still fills CountModelSpace
                // and CountNested.
                GetCount("");
            }
        }

        /// <summary>
        /// Same sequence as the constructor above, restricted to references of the block that lie
        /// on layer _LayName; the layer is compared without regard to case.
        /// </summary>
        public mBlockReference(string _Name, string _LayName, List<string> _DynamicReferenciesUnnamedBlocks)
        {
            DynamicReferenciesUnnamedBlocks = _DynamicReferenciesUnnamedBlocks;

            Name = _Name;
            LayerName = _LayName;
            NameDynamicReference = GetDynamicBlockName();
            GetAttribValues(_LayName);
            if (Attributes.Count > 0)
            {
                foreach (mAttributes x in Attributes)
                {
                    KeyValuePair<string, List<mAttributeValue>> y = x.AttributValue;
                    GetCount(y.Key, _LayName);
                }
            }
            else
            {
                GetCount("", _LayName);
            }
        }

        /// <summary>
        /// Reads only the name from the object _oId, plus the layer when it is a block reference.
        /// No counts or attribute values are computed, and Attributes stays an empty collection.
        /// Any other object type leaves Name unset.
        /// </summary>
        public mBlockReference(ObjectId _oId)
        {
            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {
                DBObject _obj = (DBObject)_Tr.GetObject(_oId, OpenMode.ForRead);
                Type _objType = _obj.GetType();
                Attributes = new AttribValues();
                // Exact type comparison, so only an object whose runtime type is BlockReference
                // itself takes this branch.
                if (_objType == typeof(BlockReference))
                {
                    BlockReference _br = (BlockReference)_obj;
                    // Block Name
                    if (_br.IsDynamicBlock)
                    {
                        Name = _br.Name;
                    }
                    else
                    {
                        Name = _br.Name;
                    }
                    LayerName = _br.Layer;
                }
                // A definition has no single layer, so LayerName keeps its default.
                if (_objType == typeof(BlockTableRecord))
                {
                    BlockTableRecord _btr = (BlockTableRecord)_obj;
                    // Block Name
                    if (_btr.IsDynamicBlock)
                    {
                        Name = _btr.Name;
                    }
                    else
                    {
                        Name = _btr.Name;
                    }
                }
                _obj.Close();
            }
        }
        #endregion

        #region Methoden
        // Name der Dynamischen Referenz
        private string GetDynamicBlockName()
        {
            // Stays empty when Name has no direct references or none of them is dynamic.
            string _retVal = "";

            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {
                BlockTable _bt = (BlockTable)_Tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord _btr = (BlockTableRecord)_Tr.GetObject(_bt[Name], OpenMode.ForRead);
                // With directOnly true, only references inserted straight from this definition are
                // returned, not those reached through blocks that nest it.
                ObjectIdCollection _oIds = _btr.GetBlockReferenceIds(true, false);
                int i = _oIds.Count;
                // Walks the ids from last to first and stops at the first live dynamic reference,
                // whose DynamicBlockTableRecord gives the definition it comes from. With three ids
                // of which only the second is dynamic, the third is checked, then the second, and
                // the first is never opened.
                while (i > 0 && _retVal == "")
                {
                    i--;
                    if (!_oIds[i].IsErased)
                    {
                        if (!_oIds[i].IsNull)
                        {
                            BlockReference _br = (BlockReference)_Tr.GetObject(_oIds[i], OpenMode.ForRead);
                            if (_br.IsDynamicBlock)
                            {
                                BlockTableRecord _brTmp = (BlockTableRecord)_Tr.GetObject(_br.DynamicBlockTableRecord, OpenMode.ForRead);
                                _retVal = _brTmp.Name;
                                _brTmp.Close();
                            }
                            _br.Close();
                        }
                    }
                }
                _btr.Close();
                _bt.Close();
            }

            return _retVal;
        }

        // Tags auslesen und speichern
        private void GetAttribValues()
        {
            // Both collections are rebuilt from scratch, so values from an earlier call are
            // discarded.
            AttributesModelSpace = new AttribValues();
            Attributes = new AttribValues();
            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {
                int i = 0;
                BlockTable _bt = (BlockTable)_Tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                // Zugriff auf Block und dessen Referenzen
                BlockTableRecord _btr = (BlockTableRecord)_Tr.GetObject(_bt[Name], OpenMode.ForRead);
                // With directOnly false, the list also holds references to blocks that contain
                // this one, so the name check below keeps only references of Name itself.
                ObjectIdCollection _oIds = _btr.GetBlockReferenceIds(false, false);

                // alle referenzierten Blöcke durchlaufen
                i = _oIds.Count;
                if (i > 0)
                {
                    BlockReference _br;
                    ObjectId _ownerId;
                    BlockTableRecord _ownerBlRe;
                    AttributeCollection _attCol;
                    AttributeReference _attRef;
                    foreach (ObjectId _oId in _oIds)
                    {
                        _br = (BlockReference)_Tr.GetObject(_oId, OpenMode.ForRead);
                        // Erased or invisible references, and references whose owner is erased,
                        // contribute no values.
                        if (_br.IsErased) { i--; }
                        else if (!_br.Visible) { i--; }
                        else
                        {
                            _ownerId = _br.OwnerId;
                            if (_ownerId.IsErased) { i--; }
                            else
                            {
                                _ownerBlRe = (BlockTableRecord)_Tr.GetObject(_ownerId, OpenMode.ForRead);

                                _attCol = _br.AttributeCollection;
                                // Each live attribute adds its tag and value to both collections;
                                // AddAttribute decides how repeated tags and values are merged.
                                if (_br.Name == Name && _attCol.Count > 0)
                                {
                                    foreach (ObjectId _attRefId in _attCol)
                                    {
                                        if (!_attRefId.IsErased)
                                        {
                                            _attRef = (AttributeReference)_Tr.GetObject(_attRefId, OpenMode.ForRead);
                                            Attributes.AddAttribute(_attRef.Tag, _attRef.TextString);
                                            AttributesModelSpace.AddAttribute(_attRef.Tag, _attRef.TextString);
                                            _attRef.Close();
                                        }
                                    }
                                }
                                _ownerBlRe.Close();
                            }
                        }
                        _br.Close();
                    }
                }
                _btr.Close();
                _bt.Close();
            }
        }

        // Tags auslesen, Layer berücksichtigen und speichern
        private void GetAttribValues(string _LayName)
        {
            AttributesModelSpace = new AttribValues();
            Attributes = new AttribValues();
            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {
                int i = 0;
                BlockTable _bt = (BlockTable)_Tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                // Zugriff auf Block und dessen Referenzen
                BlockTableRecord _btr = (BlockTableRecord)_Tr.GetObject(_bt[Name], OpenMode.ForRead);
                ObjectIdCollection _oIds = _btr.GetBlockReferenceIds(false, false);

                // alle referenzierten Blöcke durchlaufen
                i = _oIds.Count;
                if (i > 0)
                {
                    BlockReference _br;
                    string _brName; // Layer
                    ObjectId _ownerId;
                    BlockTableRecord _ownerBlRe;
                    AttributeCollection _attCol;
                    AttributeReference _attRef;
                    foreach (ObjectId _oId in _oIds)
                    {
                        _br = (BlockReference)_Tr.GetObject(_oId, OpenMode.ForRead);
                        _brName = _br.Name;

                        // Checked first and without regard to case, so references on other layers
                        // are skipped before anything else about them is read.
                        if (_br.Layer.ToUpper() != _LayName.ToUpper()) { i--; }
                        else if (_br.IsErased) { i--; }
                        else if (!_br.Visible) { i--; }
                        else
                        {
                            _ownerId = _br.OwnerId;
                            if (_ownerId.IsErased) { i--; }
                            else
                            {
                                _ownerBlRe = (BlockTableRecord)_Tr.GetObject(_ownerId, OpenMode.ForRead);
                                _attCol = _br.AttributeCollection;

                                // Besides the layer, the reference must belong to Name itself and
                                // carry attributes.
                                if (_br.Layer.ToUpper() == _LayName.ToUpper() && _br.Name == Name && _attCol.Count > 0)
                                {
                                    foreach (ObjectId _attRefId in _attCol)
                                    {
                                        if (!_attRefId.IsErased)
                                        {
                                            _attRef = (AttributeReference)_Tr.GetObject(_attRefId, OpenMode.ForRead);
                                            Attributes.AddAttribute(_attRef.Tag, _attRef.TextString);
                                            AttributesModelSpace.AddAttribute(_attRef.Tag, _attRef.TextString);
                                            _attRef.Close();
                                        }
                                    }
                                }
                                _ownerBlRe.Close();
                            }
                        }
                        _br.Close();
                    }
                }
                _btr.Close();
                _bt.Close();
            }
        }

        // Alle Block zählen (ohne die Unterblöcke)
        private int GetCount(string _variTag)
        {
            // Only CountModelSpace is reset here. If no reference lies directly in model space,
            // CountNested keeps its earlier value.
            CountModelSpace = 0;
            int iRet = 0;
            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {
                bool _nameModelSpace = false;
                // Collects owner-to-child edges. Each kept reference adds one to the edge from its
                // owner's name to its own name, which may carry a suffix, and the walk later reads
                // the edges back through GetNach and GetCount.
                VonNachCounter _vncc = new VonNachCounter(Name);
                List<string> _lNameModelSpace = new List<string>();
                List<string> _lNameModelSpaceWithErrors = new List<string>();
                BlockTable _bt = (BlockTable)_Tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                // Zugriff auf Block und dessen Referenzen
                BlockTableRecord _btr = (BlockTableRecord)_Tr.GetObject(_bt[Name], OpenMode.ForRead);
                // With directOnly false, the ids include references of blocks that nest Name;
                // these become the inner edges of the nesting chain.
                ObjectIdCollection _oIds = _btr.GetBlockReferenceIds(false, false);

                // alle referenzierten Blöcke durchlaufen
                iRet = _oIds.Count;
                if (iRet > 0)
                {
                    BlockReference _br;
                    string _brLayer;
                    ObjectId _ownerId;
                    BlockTableRecord _ownerBlRe;
                    string _ownerBlReName;
                    string _brName;
                    AttributeCollection _attCol;
                    AttributeReference _attRef;
                    foreach (ObjectId _oId in _oIds)
                    {
                        _br = (BlockReference)_Tr.GetObject(_oId, OpenMode.ForRead);
                        _brLayer = _br.Layer;

                        // Erased and invisible references are skipped, as are those whose own name
                        // or whose owner's name starts with *T.
                        if (_br.IsErased) { iRet--; }
                        else if (!_br.Visible) { iRet--; }
                        else if (_br.Name.StartsWith("*T")) { iRet--; }
                        else
                        {
                            _ownerId = _br.OwnerId;
                            _ownerBlRe = null;
                            try
                            {
                                _ownerBlRe = (BlockTableRecord)_Tr.GetObject(_ownerId, OpenMode.ForRead);
                            }
                            catch { }
                            if (_ownerId.IsErased || _ownerBlRe.Name.StartsWith("*T")) { iRet--; }
                            else
                            {
                                _ownerBlReName = _ownerBlRe.Name;
                                _brName = _br.Name;

                                // nach Inhalten suchen
                                _attCol = _br.AttributeCollection;
                                if (_attCol.Count > 0)
                                {
                                    foreach (ObjectId _attRefId in _attCol)
                                    {
                                        if (!_attRefId.IsErased)
                                        {
                                            _attRef = (AttributeReference)_Tr.GetObject(_attRefId, OpenMode.ForRead);
                                            // When the tag equals _variTag, ignoring case, the
                                            // value is appended to the name. A Door reference with
                                            // tag NUM and value 12 becomes Door|NUM|12, so each
                                            // value forms its own edge and the walk can split it
                                            // back into three parts.
                                            if (_attRef.Tag.ToUpper() == _variTag.ToUpper()) { _brName += "|" + _variTag + "|" + _attRef.TextString; }
                                            _attRef.Close();
                                        }
                                    }
                                }

                                // Referenzen zählen
                                _vncc.AddCount(_ownerBlReName, _brName);

                                // Wurzel gefunden
                                if (_lNameModelSpace.Count == 0 && _ownerBlRe.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper()) 
                                { 
                                    // Only the first reference found directly in model space is
                                    // recorded, so the list holds at most one name: the root of
                                    // the walk. _nameModelSpace tells whether that root exists.
                                    _lNameModelSpace.Add(_ownerBlRe.Name);
                                    _lNameModelSpaceWithErrors.Add(_ownerBlRe.Name);
                                    _nameModelSpace = true; 
                                }
                            }
                            if (_ownerBlRe != null)
                            {
                                _ownerBlRe.Close();
                            }
                        }
                        _br.Close();
                    }

                    foreach (VonNachCount _vnc in _vncc)
                    {
                        // Prints each edge to the command line as owner --> child= count.
                        _ed.WriteMessage("\n" + _vnc.Von + " --> " + _vnc.Nach + "= " + _vnc.Count.ToString());
                    }

                    // anzahl wechselt, aber _listNames nicht
                    if (_nameModelSpace)
                    {
                        // Direct model-space insertions are read from the model-space-to-Name edge
                        // before the walk starts.
                        CountModelSpace = _vncc.GetCount(_lNameModelSpace[0], Name, false);
                        int _level0 = 1;
                        _summe = 0;
                        // The walk starts with multiplier 1 at the children of model space.
                        // Example: model space holds one Door and two Frame blocks, and each Frame
                        // holds three Door blocks. The Frame branch passes 1 × 2 = 2 down and adds
                        // 3 × 2 = 6, the direct Door adds 1 × 1 = 1, so CountNested becomes 7 and
                        // CountModelSpace 1.
                        GetCountRecursive(_vncc, _vncc.GetNach(_lNameModelSpace[0]), _lNameModelSpace[0], _level0, out _level0, 0);
                        CountNested = _summe;
                    }
                }
                _btr.Close();
                _bt.Close();
            }
            return iRet;
        }

        // Alle Block zählen, Layer berücksichtigen (ohne die Unterblöcke)
        private int GetCount(string _variTag, string _LayName)
        {
            // Same pass as the overload without a layer, with a layer filter on the block's own
            // references and a pruning step before the walk.
            CountModelSpace = 0;
            int iRet = 0;
            using (Transaction _Tr = _db.TransactionManager.StartTransaction())
            {
                bool _nameModelSpace = false;
                // The layer is given to the counter here, and every edge is then recorded and read
                // with _LayName.
                VonNachCounter _vncc = new VonNachCounter(Name, LayerName);
                List<string> _lNameModelSpace = new List<string>();
                List<string> _lNameModelSpaceWithErrors = new List<string>();
                BlockTable _bt = (BlockTable)_Tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                // Zugriff auf Block und dessen Referenzen
                BlockTableRecord _btr = (BlockTableRecord)_Tr.GetObject(_bt[Name], OpenMode.ForRead);
                ObjectIdCollection _oIds = _btr.GetBlockReferenceIds(false, false);

                // alle referenzierten Blöcke durchlaufen
                iRet = _oIds.Count;
                if (iRet > 0)
                {
                    BlockReference _br;
                    string _brName; string _brLayer;
                    ObjectId _ownerId;
                    BlockTableRecord _ownerBlRe;
                    string _ownerBlReName;
                    AttributeCollection _attCol;
                    AttributeReference _attRef;
                    foreach (ObjectId _oId in _oIds)
                    {
                        _br = (BlockReference)_Tr.GetObject(_oId, OpenMode.ForRead);
                        _brName = _br.Name;
                        _brLayer = _br.Layer;

                        // Only references of Name itself are filtered by layer. References of
                        // blocks that nest it are kept on any layer, so the chain up to model
                        // space stays complete.
                        if (_brName.ToUpper() == Name.ToUpper() && _brLayer.ToUpper() != _LayName.ToUpper()) { iRet--; }
                        else if (_br.IsErased) { iRet--; }
                        else if (!_br.Visible) { iRet--; }
                        else if (_br.Name.StartsWith("*T")) { iRet--; }
                        else
                        {
                            _ownerId = _br.OwnerId;
                            _ownerBlRe = null;
                            try
                            {
                                _ownerBlRe = (BlockTableRecord)_Tr.GetObject(_ownerId, OpenMode.ForRead);
                            }
                            catch { }
                            if (_ownerId.IsErased || _ownerBlRe.Name.StartsWith("*T")) { iRet--; }
                            else
                            {
                                _ownerBlReName = _ownerBlRe.Name;
                                _brName = _br.Name;

                                // nach Inhalten suchen
                                _attCol = _br.AttributeCollection;
                                if (_attCol.Count > 0)
                                {
                                    foreach (ObjectId _attRefId in _attCol)
                                    {
                                        if (!_attRefId.IsErased)
                                        {
                                            _attRef = (AttributeReference)_Tr.GetObject(_attRefId, OpenMode.ForRead);
                                            if (_attRef.Tag.ToUpper() == _variTag.ToUpper()) { _brName += "|" + _variTag + "|" + _attRef.TextString; }
                                            _attRef.Close();
                                        }
                                    }
                                }

                                // Referenzen zählen
                                _vncc.AddCount(_ownerBlReName, _brName, _LayName);

                                // Wurzel gefunden
                                if (_lNameModelSpace.Count == 0 && _ownerBlRe.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper()) 
                                { 
                                    _lNameModelSpace.Add(_ownerBlRe.Name);
                                    _lNameModelSpaceWithErrors.Add(_ownerBlRe.Name);
                                    _nameModelSpace = true; 
                                }
                            }
                            if (_ownerBlRe != null)
                            {
                                _ownerBlRe.Close();
                            }
                        }
                        _br.Close();
                    }

                    foreach (VonNachCount _vnc in _vncc)
                    {
                        _ed.WriteMessage("\n" + _vnc.Von + " --> " + _vnc.Nach + "= " + _vnc.Count.ToString());
                    }

                    // closed paths entfernen
                    bool _isCycled = true;
                    // Repeats until a pass removes nothing. An edge whose child is neither Name
                    // nor Name|tag|value and has no children of its own leads nowhere, so it is
                    // dropped, which can leave its owner childless for the next pass. If a Frame's
                    // only Door sits on another layer, no Frame-to-Door edge exists, so the
                    // model-space-to-Frame edge goes in the first pass.
                    while (_isCycled)
                    {
                        _isCycled = false;
                        List<VonNachCount> _remNames = new List<VonNachCount>();
                        foreach (VonNachCount _vnc in _vncc)
                        {
                            // letzer Nach-Name
                            string _checkNach = _vnc.Nach;
                            if (_checkNach.ToUpper().StartsWith(Name.ToUpper() + "|")
                                || _checkNach.ToUpper() == Name.ToUpper())
                            {
                                // ok
                            }
                            else if (_vncc.GetNach(_checkNach).Count == 0)
                            {
                                _isCycled = true;
                                // cyclen merken
                                _remNames.Add(_vnc);
                            }
                        }
                        // cyclen entfernen
                        foreach (VonNachCount _vnc in _remNames)
                        {
                            // Edges are gathered during the enumeration and removed only
                            // afterwards, so the counter is not changed while it is being walked.
                            _vncc.Remove(_vnc);
                        }
                    }

                    // anzahl wechselt, aber _listNames nicht
                    if (_nameModelSpace)
                    {
                        // Read with the layer, after pruning, from the model-space-to-Name edge.
                        CountModelSpace = _vncc.GetCount(_lNameModelSpace[0], Name, false, _LayName);
                        int _level0 = 1;
                        _summe = 0;
                        GetCountRecursive(_vncc, _vncc.GetNach(_lNameModelSpace[0], _LayName), _lNameModelSpace[0], _level0, out _level0, 0, _LayName);
                        CountNested = _summe;
                    }
                }
                _btr.Close();
                _bt.Close();
            }
            return iRet;
        }

        /// <summary>
        /// Adds up insertions along every nesting chain below _vonBase. A child in _list that has
        /// children of its own is descended into, with _canzahl multiplied by the edge count. A
        /// child without children is a leaf whose total is edge count × _canzahl, and that total is
        /// added to _summe. A leaf named block|tag|value also adds its total to the matching value
        /// in Attributes, and to AttributesModelSpace when the edge starts at model space.
        /// </summary>
        private List<string> GetCountRecursive(VonNachCounter _vncc, List<string> _list, string _vonBase, int _canzahl, out int _anzahl, int _level)
        {
            bool _doCount = false;
            _level++;
            _anzahl = _canzahl;
            List<string> _cycleList = new List<string>();
            for (int i = 0; i < _list.Count; i++)
            {
                string _nach = _list[i];
                int _ercheckCount = _vncc.GetCount(_vonBase, _nach);
                if (_vncc.GetNach(_list[i]).Count > 0)
                {
                    // After the recursive call, _anzahl holds that call's out value. _doCount
                    // stays false, so a container adds nothing to the totals itself.
                    _anzahl = _canzahl * _ercheckCount;
                    List<string> _retVal = GetCountRecursive(_vncc, _vncc.GetNach(_list[i]), _nach, _anzahl, out _anzahl, _level);
                    _cycleList = _retVal;

                }
                else
                {
                    _anzahl = _vncc.GetCount(_vonBase, _nach) * _canzahl;
                    _doCount = true;
                }
                // 20190303 Fehler: Zähler nur dann erhöhen, wenn überhaupt ein Attribut vorliegt
                if (_doCount)
                {
                    // Door|NUM|12 splits into Door, NUM and 12. A plain name gives one part and
                    // only feeds _summe.
                    string[] _stgs = _nach.Split('|');
                    if (_stgs.GetLength(0) == 3)
                    {
                        // true attribute found
                        mAttributes _att = Attributes.GetOrCreate(_stgs[1]);
                        // Only values already collected for the tag are raised, compared without
                        // regard to case; a value not seen before gets no count.
                        foreach (mAttributeValue _attVal in _att.AttributValue.Value)
                        {
                            if (_attVal.ValueCount.Key.ToUpper() == _stgs[2].ToUpper())
                            {
                                _attVal.SetValue(_attVal.ValueCount.Value + _anzahl);
                            }
                        }

                        // Zähler nur dann erhöhen, wenn überhaupt ein Attribut vorliegt
                        mAttributes _attMain;
                        // Only leaves that hang straight off model space feed
                        // AttributesModelSpace; leaves inside nested blocks raise only Attributes.
                        if (_vonBase.ToUpper() == BlockTableRecord.ModelSpace.ToUpper())
                        {
                            _attMain = AttributesModelSpace.GetOrCreate(_stgs[1]);
                            foreach (mAttributeValue _attMainVal in _attMain.AttributValue.Value)
                            {
                                if (_attMainVal.ValueCount.Key.ToUpper() == _stgs[2].ToUpper())
                                {
                                    _attMainVal.SetValue(_attMainVal.ValueCount.Value + _anzahl);
                                }
                            }
                        }

                    }
                    // Every leaf adds to the total, whether or not it carries an attribute suffix.
                    _summe = _anzahl + _summe;
                    _doCount = false;
                }
            }
            _level--;
            return _cycleList;
        }

        /// <summary>
        /// Layer-aware twin of the walk above: the steps are the same, with _LayName passed to
        /// every GetCount and GetNach call on the counter.
        /// </summary>
        private List<string> GetCountRecursive(VonNachCounter _vncc, List<string> _list, string _vonBase, int _canzahl, out int _anzahl, int _level, string _LayName)
        {
            bool _doCount = false;
            _level++;
            _anzahl = _canzahl;
            List<string> _cycleList = new List<string>();
            for (int i = 0; i < _list.Count; i++)
            {
                string _nach = _list[i];
                int _ercheckCount = _vncc.GetCount(_vonBase, _nach, _LayName);
                if (_vncc.GetNach(_list[i], _LayName).Count > 0)
                {
                    _anzahl = _canzahl * _ercheckCount;
                    List<string> _retVal = GetCountRecursive(_vncc, _vncc.GetNach(_list[i], _LayName), _nach, _anzahl, out _anzahl, _level, _LayName);
                    _cycleList = _retVal;

                }
                else
                {
                    _anzahl = _vncc.GetCount(_vonBase, _nach, _LayName) * _canzahl;
                    _doCount = true;
                }
                // 20190303 Fehler: Zähler nur dann erhöhen, wenn überhaupt ein Attribut vorliegt
                if (_doCount)
                {
                    string[] _stgs = _nach.Split('|');
                    if (_stgs.GetLength(0) == 3)
                    {
                        mAttributes _att = Attributes.GetOrCreate(_stgs[1]);
                        foreach (mAttributeValue _attVal in _att.AttributValue.Value)
                        {
                            if (_attVal.ValueCount.Key.ToUpper() == _stgs[2].ToUpper())
                            {
                                _attVal.SetValue(_attVal.ValueCount.Value + _anzahl);
                            }
                        }

                        // Zähler nur dann erhöhen, wenn überhaupt ein Attribut vorliegt
                        mAttributes _attMain;
                        if (_vonBase.ToUpper() == BlockTableRecord.ModelSpace.ToUpper())
                        {
                            _attMain = AttributesModelSpace.GetOrCreate(_stgs[1]);
                            foreach (mAttributeValue _attMainVal in _attMain.AttributValue.Value)
                            {
                                if (_attMainVal.ValueCount.Key.ToUpper() == _stgs[2].ToUpper())
                                {
                                    _attMainVal.SetValue(_attMainVal.ValueCount.Value + _anzahl);
                                }
                            }
                        }
                    }
                    _summe = _anzahl + _summe;
                    _doCount = false;
                }
            }
            _level--;
            return _cycleList;
        }

        #endregion
    }
}
