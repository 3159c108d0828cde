/*
 * Counts how often one named block is inserted in the drawing, directly in model space and through
 * nesting inside other blocks, and tallies its attribute values per tag and value. The
 * constructors set Name, read the dynamic block name, collect tag/value pairs from the block's
 * references, and then run GetCount once per tag. GetCount walks the references of the block and
 * of its containers and feeds owner-to-reference pairs into a VonNachCounter. GetCountRecursive
 * then walks those pairs from model space, multiplying counts down each nesting chain and adding
 * leaf totals to _summe and to the matching attribute values. The layer overloads repeat this with
 * references of the block filtered by layer.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using ACAD_Reference = Autodesk.AutoCAD;
using System.Collections.Generic;
using System;
using System.ServiceModel;
using Autodesk.AutoCAD.Runtime;

namespace DT_Insert_Atts
{
    /// <summary>
    /// Uses the inherited _db for every transaction and _ed for the command-line listing; each
    /// query opens its own transaction.
    /// </summary>
    class mBlockReference : BlockAttribValCounter
    {
        #region public Propertys
        /// <summary>
        /// Block table key looked up with bt[Name] in every query, so it must be set before any of
        /// them runs.
        /// </summary>
        public string Name;
        /// <summary>
        /// Name of the dynamic definition behind the first dynamic direct reference found, or empty
        /// when there is none.
        /// </summary>
        public string NameDynamicReference;
        public List<string> DynamicReferenciesUnnamedBlocks;

        /// <summary>
        /// Tag/value tallies over all counted references, seeded by GetAttribValues and raised by
        /// GetCountRecursive at each leaf.
        /// </summary>
        public AttribValues Attributes;
        /// <summary>
        /// Seeded exactly like Attributes, but GetCountRecursive adds to it only for leaves whose
        /// parent is model space.
        /// </summary>
        public AttribValues AttributesModelSpace;
        public AttribValues AttributesDynamic;
        public AttribValues AttributesDynamicModelSpace;

        /// <summary>
        /// Sum of leaf counts from the last GetCount pass that found a model-space owner; the pass
        /// for each further tag overwrites it.
        /// </summary>
        public int CountNested;
        /// <summary>
        /// Read from the counter for the pair (model space, Name); reset to 0 at the start of each
        /// GetCount.
        /// </summary>
        public int CountModelSpace;
        public int CountDynamicNested;
        public int CountDynamicModelSpace;

        /// <summary>
        /// Running total shared across the recursive walk; reset before the walk starts and copied
        /// into CountNested after it.
        /// </summary>
        internal int _summe;

        /// <summary>
        /// Stays "*" unless the layer constructor or the ObjectId constructor sets it; the layer
        /// GetCount passes it to VonNachCounter.
        /// </summary>
        public string LayerName = "*";
        #endregion

        public mBlockReference()
        {
        }
        /// <summary>
        /// Runs the full count for the block across all layers.
        /// </summary>
        public mBlockReference(string _Name,
                               List<string> _DynamicReferenciesUnnamedBlocks)
        {
            DynamicReferenciesUnnamedBlocks = _DynamicReferenciesUnnamedBlocks;
            this.Name = _Name;
            // Must come after Name is assigned because it resolves bt[Name].
            this.NameDynamicReference = GetDynamicBlockName();

            // Attributes has to be seeded before GetCount, since the recursive walk only raises
            // value entries already present in it.
            GetAttribValues();
            if (Attributes.Count > 0)
            {
                foreach (var item in Attributes)
                {
                    var kvp = item.AttributValue;
                    // Each tag triggers a complete GetCount pass: Attributes accumulates across
                    // passes, while CountModelSpace and CountNested keep only the last pass's
                    // results.
                    GetCount(kvp.Key);
                }
            }
            else
            {
                // With no attributes, an empty tag still runs the count once, and references are
                // recorded under their plain block name.
                GetCount("");
            }
        }
        /// <summary>
        /// Same sequence as the constructor above, but references of the block itself are limited
        /// to the given layer, compared case-insensitively.
        /// </summary>
        public mBlockReference(string _Name, string _LayName,
                               List<string> _DynamicReferenciesUnnamedBlocks)
        {
            DynamicReferenciesUnnamedBlocks = _DynamicReferenciesUnnamedBlocks;
            this.Name = _Name;
            this.LayerName = _LayName;
            this.NameDynamicReference = GetDynamicBlockName();

            GetAttribValues(_LayName);
            if (Attributes.Count > 0)
            {
                foreach (var item in Attributes)
                {
                    var kvp = item.AttributValue;
                    GetCount(kvp.Key, _LayName);
                }
            }
            else
            {
                GetCount("", _LayName);
            }
        }
        /// <summary>
        /// Reads only the name and layer from the object; Attributes stays empty and no counting
        /// runs. The type test is exact, so objects that are neither exactly a BlockReference nor a
        /// BlockTableRecord leave Name null.
        /// </summary>
        public mBlockReference(ObjectId _oId)
        {
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                var obj = tr.GetObject(_oId, OpenMode.ForRead);
                Type t = obj.GetType();
                Attributes = new AttribValues();

                if (t == typeof(BlockReference))
                {
                    var br = (BlockReference)obj;
                    if (br.IsDynamicBlock == true)
                    {
                        this.Name = br.Name; ;
                    }
                    else
                    {
                        this.Name = br.Name;
                    }
                    // LayerName is taken only from a reference; a definition keeps the default
                    // "*".
                    LayerName = br.Layer;
                }
                if (t == typeof(BlockTableRecord))
                {
                    var btR = (BlockTableRecord)obj;
                    if (btR.IsDynamicBlock == true)
                    {
                        this.Name = btR.Name; ;
                    }
                    else
                    {
                        this.Name = btR.Name;
                    }
                }
                obj.Close();
            }
        }
        /// <summary>
        /// Returns the name of the dynamic block definition behind one of this block's direct
        /// references.
        /// </summary>
        private string GetDynamicBlockName()
        {
            string _name = "";
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btR = (BlockTableRecord)tr.GetObject(bt[Name], OpenMode.ForRead);

                // directOnly is true here, so only references inserted straight from this
                // definition are scanned.
                ObjectIdCollection bIdColl = btR.GetBlockReferenceIds(true, false);

                int count = bIdColl.Count;
                // Scans from the last id backward and stops at the first non-erased dynamic
                // reference; returns "" when none is dynamic or the list is empty.
                while (count > 0 && _name == "")
                {
                    count--;
                    var oId = bIdColl[count];
                    if (!bIdColl[count].IsErased)
                    {
                        if (!bIdColl[count].IsNull)
                        {
                            BlockReference br = (BlockReference)tr.GetObject(bIdColl[count], OpenMode.ForRead);
                            if (br.IsDynamicBlock == true)
                            {
                                BlockTableRecord btR2 = (BlockTableRecord)tr.GetObject(br.DynamicBlockTableRecord, OpenMode.ForRead);

                                _name = btR2.Name;
                                btR2.Close();
                            }
                            br.Close();
                        }
                    }
                }
                btR.Close();
                bt.Close();
            }
            return _name;
        }
        /// <summary>
        /// Seeds Attributes and AttributesModelSpace with the tag/value pairs found on the block's
        /// own references.
        /// </summary>
        private void GetAttribValues()
        {
            this.AttributesModelSpace = new AttribValues();
            this.Attributes = new AttribValues();

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                int count = 0;
                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btR = (BlockTableRecord)tr.GetObject(bt[Name], OpenMode.ForRead);

                // With directOnly false the result also holds references to blocks that contain
                // this one, hence the br.Name == Name test below.
                ObjectIdCollection bIdColl = btR.GetBlockReferenceIds(false, false);

                count = bIdColl.Count;
                if (count > 0)
                {
                    foreach (ObjectId oId in bIdColl)
                    {
                        BlockReference br = (BlockReference)tr.GetObject(oId, OpenMode.ForRead);

                        // Erased or invisible references, and references whose owner is erased,
                        // contribute nothing.
                        if (br.IsErased) { count--; br.Close(); continue; }
                        if (!br.Visible) { count--; br.Close(); continue; }
                        var ownId = br.OwnerId;
                        if (ownId.IsErased) { count--; br.Close(); continue; };

                        BlockTableRecord btR2 = (BlockTableRecord)tr.GetObject(ownId, OpenMode.ForRead);

                        var ac = br.AttributeCollection;
                        // Only references of this block add pairs; references of containers are
                        // passed over.
                        if (br.Name == Name && ac.Count > 0)
                        {
                            foreach (ObjectId id in ac)
                            {
                                if (id.IsErased) { continue; };

                                var attRef = (AttributeReference)tr.GetObject(id, OpenMode.ForRead);
                                this.Attributes.AddAttribute(attRef.Tag, attRef.TextString);
                                this.AttributesModelSpace.AddAttribute(attRef.Tag, attRef.TextString);
                                attRef.Close();
                            }
                        }
                        btR2.Close();
                        br.Close();
                    }
                }
                btR.Close();
                bt.Close();
            }
        }
        /// <summary>
        /// Same as GetAttribValues, but every reference not on _LayName, compared
        /// case-insensitively, is skipped, container references included.
        /// </summary>
        private void GetAttribValues(string _LayName)
        {
            this.AttributesModelSpace = new AttribValues();
            this.Attributes = new AttribValues();

            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                int count = 0;
                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btR = (BlockTableRecord)tr.GetObject(bt[Name], OpenMode.ForRead);

                ObjectIdCollection bIdColl = btR.GetBlockReferenceIds(false, false);

                count = bIdColl.Count;
                if (count > 0)
                {
                    foreach (ObjectId oId in bIdColl)
                    {
                        BlockReference br = (BlockReference)tr.GetObject(oId, OpenMode.ForRead);
                        var name = br.Name;
                        if (br.Layer.ToUpper() != _LayName.ToUpper()) { count--; br.Close(); continue; };
                        if (br.IsErased) { count--; br.Close(); continue; }
                        if (!br.Visible) { count--; br.Close(); continue; }
                        var ownId = br.OwnerId;
                        if (ownId.IsErased) { count--; br.Close(); continue; }

                        BlockTableRecord btR2 = (BlockTableRecord)tr.GetObject(ownId, OpenMode.ForRead);

                        var ac = br.AttributeCollection;
                        if (br.Layer.ToUpper() == _LayName.ToUpper() && br.Name == Name && ac.Count > 0)
                        {
                            foreach (ObjectId id in ac)
                            {
                                if (id.IsErased) { continue; };

                                var attRef = (AttributeReference)tr.GetObject(id, OpenMode.ForRead);
                                this.Attributes.AddAttribute(attRef.Tag, attRef.TextString);
                                this.AttributesModelSpace.AddAttribute(attRef.Tag, attRef.TextString);
                                attRef.Close();
                            }
                        }
                        btR2.Close();
                        br.Close();
                    }
                }
                btR.Close();
                bt.Close();
            }
        }
        /// <summary>
        /// Builds the owner-to-reference graph for one attribute tag, then derives CountModelSpace
        /// and CountNested from it. Returns the number of references left after the skips.
        /// </summary>
        private int GetCount(string _variTag)
        {
            CountModelSpace = 0;
            int count = 0;
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                bool _msFound = false;
                VonNachCounter vncc = new VonNachCounter(Name);
                List<string> _Start = new List<string>();
                List<string> _StartName = new List<string>();

                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btR = (BlockTableRecord)tr.GetObject(bt[Name], OpenMode.ForRead);

                // directOnly is false, so references of containing blocks are included and nesting
                // chains can be rebuilt.
                ObjectIdCollection bIdColl = btR.GetBlockReferenceIds(false, false);

                count = bIdColl.Count;
                if (count > 0)
                {
                    foreach (ObjectId oId in bIdColl)
                    {
                        BlockReference br = (BlockReference)tr.GetObject(oId, OpenMode.ForRead);
                        var lName = br.Layer;
                        if (br.IsErased) { count--; br.Close(); continue; }
                        if (!br.Visible) { count--; br.Close(); continue; }
                        // References whose block name starts with "*T", or whose owner's name
                        // does, are left out of the graph.
                        if (br.Name.StartsWith("*T")) { count--; br.Close(); continue; }

                        ObjectId ownId = br.OwnerId;
                        BlockTableRecord btR2 = null;
                        try { btR2 = (BlockTableRecord)tr.GetObject(ownId, OpenMode.ForRead); }
                        catch { }
                        if (ownId.IsErased || btR2.Name.StartsWith("*T")) { count--; btR2?.Close(); br.Close(); continue; };

                        // One edge per reference: from the owning definition (or model space) to
                        // the inserted block.
                        var vonT = btR2.Name;
                        var nachT = br.Name;

                        var ac = br.AttributeCollection;
                        if (ac.Count > 0)
                        {
                            foreach (ObjectId id in ac)
                            {
                                if (id.IsErased) { continue; }

                                var attRef = (AttributeReference)tr.GetObject(id, OpenMode.ForRead);

                                if (attRef.Tag.ToUpper() == _variTag.ToUpper())
                                {
                                    // With _variTag "TYPE", a PUMP reference whose TYPE attribute
                                    // reads "A" becomes the node "PUMP|TYPE|A", so each value is
                                    // counted separately; GetCountRecursive later splits it on
                                    // '|'.
                                    nachT = nachT + "|" + _variTag + "|" + attRef.TextString;
                                }

                                attRef.Close();
                            }
                        }

                        vncc.AddCount(vonT, nachT);

                        // Model space is recorded once, at the first reference it owns; _msFound
                        // gates the totals below.
                        if (_Start.Count == 0)
                        {
                            if (btR2.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper())
                            {
                                _Start.Add(btR2.Name);
                                _StartName.Add(btR2.Name);
                                _msFound = true;
                            }
                        }
                        btR2?.Close();
                        br.Close();
                    }

                    foreach (var item in vncc)
                    {
                        // Prints each von --> nach = count entry to the command line.
                        _ed.WriteMessage("\n" + item.Von + " --> " + item.Nach + "= " + item.Count.ToString());
                    }
                    {
                        // Without a model-space owner, CountModelSpace stays 0 and CountNested
                        // keeps its earlier value.
                        if (_msFound)
                        {
                            CountModelSpace = vncc.GetCount(_StartName[0], Name, false);
                            int _i = 1;
                            _summe = 0;
                            // The walk starts at model space's targets with a multiplier of 1.
                            GetCountRecursive(vncc, vncc.GetNach(_StartName[0]), _StartName[0], _i, out _i, 0);
                            CountNested = _summe;
                        }
                    }
                }
                btR.Close();
                bt.Close();
            }
            return count;
        }
        /// <summary>
        /// Layer-restricted form of GetCount; the graph is also pruned before the walk.
        /// </summary>
        private int GetCount(string _variTag, string _LayName)
        {
            CountModelSpace = 0;
            int count = 0;
            using (Transaction tr = _db.TransactionManager.StartTransaction())
            {
                bool _msFound = false;
                VonNachCounter vncc = new VonNachCounter(Name, LayerName);
                List<string> _Start = new List<string>();
                List<string> _StartName = new List<string>();

                BlockTable bt = (BlockTable)tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                BlockTableRecord btR = (BlockTableRecord)tr.GetObject(bt[Name], OpenMode.ForRead);

                ObjectIdCollection bIdColl = btR.GetBlockReferenceIds(false, false);

                count = bIdColl.Count;
                if (count > 0)
                {
                    foreach (ObjectId oId in bIdColl)
                    {
                        BlockReference br = (BlockReference)tr.GetObject(oId, OpenMode.ForRead);
                        var lName = br.Layer;
                        // Only references of the block itself are filtered by layer; container
                        // references are kept on any layer so nesting chains stay connected.
                        if (br.Name.ToUpper() == Name.ToUpper() && lName.ToUpper() != _LayName.ToUpper()) { count--; br.Close(); continue; };
                        if (br.IsErased) { count--; br.Close(); continue; };
                        if (!br.Visible) { count--; br.Close(); continue; };
                        if (br.Name.StartsWith("*T")) { count--; br.Close(); continue; };

                        ObjectId ownId = br.OwnerId;
                        BlockTableRecord btR2 = null;
                        try { btR2 = (BlockTableRecord)tr.GetObject(ownId, OpenMode.ForRead); }
                        catch { }
                        if (ownId.IsErased || btR2.Name.StartsWith("*T")) { count--; btR2?.Close(); br.Close(); continue; };

                        var vonT = btR2.Name;
                        var nachT = br.Name;

                        var ac = br.AttributeCollection;
                        if (ac.Count > 0)
                        {
                            foreach (ObjectId id in ac)
                            {
                                if (id.IsErased) { continue; };

                                var attRef = (AttributeReference)tr.GetObject(id, OpenMode.ForRead);

                                if (attRef.Tag.ToUpper() == _variTag.ToUpper())
                                {
                                    nachT = nachT + "|" + _variTag + "|" + attRef.TextString;
                                }

                                attRef.Close();
                            }
                        }

                        // The layer is passed along so the counter keeps this pass's entries apart
                        // by layer.
                        vncc.AddCount(vonT, nachT, _LayName);

                        if (_Start.Count == 0)
                        {
                            if (btR2.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper())
                            {
                                _Start.Add(btR2.Name);
                                _StartName.Add(btR2.Name);
                                _msFound = true;
                            }
                        }
                        btR2?.Close();
                        br.Close();
                    }

                    foreach (var item in vncc)
                    {
                        _ed.WriteMessage("\n" + item.Von + " --> " + item.Nach + "= " + item.Count.ToString());
                    }
                    {
                        // Removes entries whose target is neither the block nor a block|tag|value
                        // node and has no outgoing entries, i.e. containers that lead to no
                        // counted reference. The loop repeats because each removal can leave
                        // another container without targets.
                        bool searchloop = true;
                        while (searchloop)
                        {
                            searchloop = false;
                            var InArbitRemove = new List<VonNachCount>();
                            foreach (var item in vncc)
                            {
                                var Nach = item.Nach;
                                if (!Nach.ToUpper().StartsWith(Name.ToUpper() + "|") &&
                                    Nach.ToUpper() != Name.ToUpper())
                                {
                                    if (vncc.GetNach(Nach).Count == 0)
                                    {
                                        searchloop = true;
                                        InArbitRemove.Add(item);
                                    }
                                }
                            }
                            foreach (var item in InArbitRemove)
                            {
                                vncc.Remove(item);
                            }
                        }
                    }
                    {
                        if (_msFound)
                        {
                            // The layer overloads of GetCount and GetNach restrict both the
                            // model-space count and the walk to _LayName.
                            CountModelSpace = vncc.GetCount(_StartName[0], Name, false,_LayName);
                            int _i = 1;
                            _summe = 0;
                            GetCountRecursive(vncc, vncc.GetNach(_StartName[0],_LayName), _StartName[0], _i, out _i, 0, _LayName);
                            CountNested = _summe;
                        }
                    }
                }
                btR.Close();
                bt.Close();
            }
            return count;
        }
        /// <summary>
        /// Depth-first walk over the counter's pairs: each container multiplies its count into
        /// _canzahl for its children, and each leaf adds its multiplied count to _summe and to the
        /// matching attribute value.
        /// </summary>
        private List<string> GetCountRecursive(VonNachCounter _vncc, 
                                               List<string> _list, 
                                               string _vonBase, 
                                               int _canzahl, 
                                               out int _anzahl, 
                                               int _level)
        {
            bool _end = false;
            _level++;
            _anzahl = _canzahl;
            List<string> _min1 = new List<string>();

            for (int i = 0; i < _list.Count; i++)
            {
                var nachBase = _list[i];
                int anzahl1 = _vncc.GetCount(_vonBase, nachBase);

                // A node with outgoing entries is a container, and its count is passed down as the
                // multiplier. With 2 for (model space, RACK) and 3 for (RACK, PUMP), RACK passes
                // 1*2 = 2, and the leaf PUMP yields 3*2 = 6.
                if (_vncc.GetNach(_list[i]).Count > 0)
                {
                    anzahl1 = _canzahl * anzahl1;
                    var vBase = _list[i];

                    var ret = GetCountRecursive(_vncc, _vncc.GetNach(_list[i]), nachBase, anzahl1, 
                                                        out _anzahl, _level);
                    _min1 = ret;
                }
                else
                {
                    // A leaf: its own count times the multiplier inherited from every level above
                    // it.
                    _anzahl = _vncc.GetCount(_vonBase, nachBase) * _canzahl;
                    _end = true;
                }
                if (_end)
                {
                    var Varis = nachBase.Split('|');
                    // Only block|tag|value nodes update attribute tallies; a value containing '|'
                    // splits into more than three parts and counts only toward _summe.
                    if (Varis.GetLength(0) == 3)
                    {
                        var varis = Attributes.GetOrCreate(Varis[1]);
                        foreach (var item in varis.AttributValue.Value)
                        {
                            // Adds the leaf count to the existing entry whose value matches
                            // case-insensitively; a value not seeded earlier gains nothing.
                            if (item.ValueCount.Key.ToUpper() == Varis[2].ToUpper())
                            {
                                item.SetValue(item.ValueCount.Value + _anzahl);
                            }
                        }
                        // Leaves whose parent is model space also feed AttributesModelSpace.
                        if (_vonBase.ToUpper() == BlockTableRecord.ModelSpace.ToUpper())
                        {
                            var varis2 = AttributesModelSpace.GetOrCreate(Varis[1]);
                            foreach (var itemMS in varis2.AttributValue.Value)
                            {
                                if (itemMS.ValueCount.Key.ToUpper() == Varis[2].ToUpper())
                                {
                                    itemMS.SetValue(itemMS.ValueCount.Value + _anzahl);
                                }
                            }
                        }
                    }

                    // Only leaves add to _summe; containers contribute solely through the
                    // multiplier they pass down.
                    _summe = _anzahl + _summe;
                    _end = false;
                }
            }

            _level--;
            return _min1;
        }
        /// <summary>
        /// Same walk as the overload above, with every counter query restricted to _LayName.
        /// </summary>
        private List<string> GetCountRecursive(VonNachCounter _vncc,
                                       List<string> _list,
                                       string _vonBase,
                                       int _canzahl,
                                       out int _anzahl,
                                       int _level, 
                                       string _LayName)
        {
            bool _end = false;
            _level++;
            _anzahl = _canzahl;
            List<string> _min1 = new List<string>();

            for (int i = 0; i < _list.Count; i++)
            {
                var nachBase = _list[i];
                int anzahl1 = _vncc.GetCount(_vonBase, nachBase, _LayName);

                if (_vncc.GetNach(_list[i],_LayName).Count > 0)
                {
                    anzahl1 = _canzahl * anzahl1;
                    var vBase = _list[i];

                    var ret = GetCountRecursive(_vncc, _vncc.GetNach(_list[i],_LayName), nachBase, anzahl1,
                                                        out _anzahl, _level, _LayName);
                    _min1 = ret;
                }
                else
                {
                    _anzahl = _vncc.GetCount(_vonBase, nachBase, _LayName) * _canzahl;
                    _end = true;
                }
                if (_end)
                {
                    var Varis = nachBase.Split('|');
                    if (Varis.GetLength(0) == 3)
                    {
                        var varis = Attributes.GetOrCreate(Varis[1]);
                        foreach (var item in varis.AttributValue.Value)
                        {
                            if (item.ValueCount.Key.ToUpper() == Varis[2].ToUpper())
                            {
                                item.SetValue(item.ValueCount.Value + _anzahl);
                            }
                        }
                        if (_vonBase.ToUpper() == BlockTableRecord.ModelSpace.ToUpper())
                        {
                            var varis2 = AttributesModelSpace.GetOrCreate(Varis[1]);
                            foreach (var itemMS in varis2.AttributValue.Value)
                            {
                                if (itemMS.ValueCount.Key.ToUpper() == Varis[2].ToUpper())
                                {
                                    itemMS.SetValue(itemMS.ValueCount.Value + _anzahl);
                                }
                            }
                        }
                    }

                    _summe = _anzahl + _summe;
                    _end = false;
                }
            }

            _level--;
            return _min1;
        }
    }
}
