/*
 * Keeps case-insensitive tallies keyed by a Von name and a Nach name, and in some overloads a
 * layer name, plus a small per-name counter. VonNachCounter is itself the list of VonNachCount
 * entries. AddCount uses Exist and Get to find an entry, then removes it and re-adds it with Count
 * raised by one. The GetNach, GetVon and GetCount overloads scan the whole list. Most lookups
 * first cut a Von that contains "|" down to its leading segment, unless that segment equals
 * _mBaseBlock, and then also accept stored Von names that continue with "|".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Application;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;

using System.Windows.Forms;

using System.Data.SqlClient;




namespace DT_Insert_Atts
{
    /// <summary>
    /// All comparisons run on ToUpper of both sides, so a null name, whether passed in or stored in
    /// an entry, throws a NullReferenceException.
    /// </summary>
    class VonNachCounter : List<VonNachCount>
    {
        /// <summary>
        /// This is the one leading segment that the lookups leave whole when a Von holds "|"; that
        /// test is case-sensitive, unlike every other comparison here.
        /// </summary>
        public string _mBaseBlock = "";
        public string _LayerName = "*";
        public VonNachCounter() { }

        public VonNachCounter(string _mB) { _mBaseBlock = _mB; }
        public VonNachCounter(string _mB, string _LayName) { _mBaseBlock = _mB; _LayerName = _LayName; }

        /// <summary>
        /// A new key gets an entry with Count 1 and LayerName "*". An existing key's entry is
        /// removed, incremented and appended again, so it moves to the end of the list; two calls
        /// with "A","B" leave one entry with Count 2.
        /// </summary>
        public void AddCount(string _von, string _nach)
        {
            VonNachCount _vnc = new VonNachCount();
            _vnc.Von = _von; _vnc.Nach = _nach; _vnc.LayerName = "*"; _vnc.Count = 0;
            if (Exist(_von, _nach))
            {
                _vnc = Get(_von, _nach);
                Remove(_vnc);
            }
            _vnc.Count = _vnc.Count + 1;
            Add(_vnc);
        }

        /// <summary>
        /// Keyed by layer as well, so the same Von and Nach on two layers give two separate
        /// entries; either branch of the model-space test adds exactly one.
        /// </summary>
        public void AddCount(string _von, string _nach, string _layname)
        {
            VonNachCount _vnc = new VonNachCount();
            _vnc.Von = _von; _vnc.Nach = _nach; _vnc.Count = 0; _vnc.LayerName = _layname;
            if (Exist(_von, _nach, _layname))
            {
                _vnc = Get(_von, _nach, _layname);
                Remove(_vnc);
            }
            if (_von.ToUpper() == "*Model_Space".ToUpper()
                && (_nach.ToUpper() == this._mBaseBlock.ToUpper() || _nach.ToUpper().StartsWith(this._mBaseBlock.ToUpper() + "|")))
                _vnc.Count = _vnc.Count + 1;
            else
                _vnc.Count = _vnc.Count + 1;
            Add(_vnc);
        }

        /// <summary>
        /// Checks every entry without stopping early and reports whether any one of them matches.
        /// </summary>
        bool Exist(string _von, string _nach)
        {
            bool relVal = false;
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper() && _vnc.Nach.ToUpper() == _nach.ToUpper())
                    relVal = true;
            }
            return relVal;
        }
        bool Exist(string _von, string _nach, string _layName)
        {
            bool relVal = false;
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper() && _vnc.Nach.ToUpper() == _nach.ToUpper() 
                    && _vnc.LayerName.ToUpper() == _layName.ToUpper())
                    relVal = true;
            }
            return relVal;
        }

        /// <summary>
        /// Returns the last match in list order, or a fresh VonNachCount when none matches;
        /// AddCount calls it only after Exist has found a match.
        /// </summary>
        VonNachCount Get(string _von, string _nach)
        {
            VonNachCount relVal = new VonNachCount();
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper() && _vnc.Nach.ToUpper() == _nach.ToUpper())
                    relVal = _vnc;
            }
            return relVal;
        }
        VonNachCount Get(string _von, string _nach, string _layName)
        {
            VonNachCount relVal = new VonNachCount();
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper() && _vnc.Nach.ToUpper() == _nach.ToUpper()
                    && _vnc.LayerName.ToUpper() == _layName.ToUpper())
                    relVal = _vnc;
            }
            return relVal;
        }


        /// <summary>
        /// With _mBaseBlock "BASE", the input "Door|2" becomes "Door" and matches stored Von "DOOR"
        /// and "door|5", while "BASE|2" stays whole. Each matching entry adds its Nach, so the
        /// result can hold repeats.
        /// </summary>
        public List<string> GetNach(string _von)
        {
            if (_von.ToUpper().Contains("|"))
            {
                if (this._mBaseBlock != _von.Split('|')[0])
                    _von = _von.Split('|')[0];
            }

            List<string> relVal = new List<string>();
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper() || (_vnc.Von.ToUpper().StartsWith(_von.ToUpper() + "|")))
                    relVal.Add(_vnc.Nach);
            }
            return relVal;
        }
        /// <summary>
        /// Uses the same Von shortening and prefix rule, but only for entries whose LayerName
        /// equals _layName.
        /// </summary>
        public List<string> GetNach(string _von, string _layName)
        {
            if (_von.ToUpper().Contains("|"))
            {
                if (this._mBaseBlock != _von.Split('|')[0])
                    _von = _von.Split('|')[0];
            }

            List<string> relVal = new List<string>();
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.LayerName.ToUpper() == _layName.ToUpper())
                    if (_vnc.Von.ToUpper() == _von.ToUpper() || (_vnc.Von.ToUpper().StartsWith(_von.ToUpper() + "|")))
                        relVal.Add(_vnc.Nach);
            }
            return relVal;
        }


        /// <summary>
        /// Does no "|" shortening; it returns the Von of each entry whose Nach matches.
        /// </summary>
        public List<string> GetVon(string _nach)
        {
            List<string> relVal = new List<string>();
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Nach.ToUpper() == _nach.ToUpper())
                    relVal.Add(_vnc.Von);
            }
            return relVal;
        }
        public List<string> GetVon(string _nach, string _layName)
        {
            List<string> relVal = new List<string>();
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.LayerName.ToUpper() == _layName.ToUpper()
                    && _vnc.Nach.ToUpper() == _nach.ToUpper())
                    relVal.Add(_vnc.Von);
            }
            return relVal;
        }



        /// <summary>
        /// After shortening, only exact Von and Nach matches count. The Count of the last match is
        /// returned rather than a sum, so with per-layer entries only one layer is seen; the result
        /// is 0 when nothing matches.
        /// </summary>
        public int GetCount(string _von, string _nach)
        {
            if (_von.ToUpper().Contains("|"))
            {
                if (this._mBaseBlock != _von.Split('|')[0])
                    _von = _von.Split('|')[0];
            }
           
            int relVal = 0;
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper() 
                    && _vnc.Nach.ToUpper() == _nach.ToUpper())
                    relVal = _vnc.Count;
            }
            return relVal;
        }
        public int GetCount(string _von, string _nach, string _layName)
        {
            if (_von.ToUpper().Contains("|"))
            {
                if (this._mBaseBlock != _von.Split('|')[0])
                    _von = _von.Split('|')[0];
            }

            int relVal = 0;
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.Von.ToUpper() == _von.ToUpper()
                    && _vnc.Nach.ToUpper() == _nach.ToUpper()
                    && _vnc.LayerName.ToUpper() == _layName.ToUpper())
                    relVal = _vnc.Count;
            }
            return relVal;
        }

        // "DifferenceNachAtts"  => Attributunterschiede d.Nach z.B. DA_Link = 11|12 | 42|1
        // bei "Value" => true   sonst => false
        public int GetCount(string _von, string _nach, bool DifferenceNachAtts)
        {
            if (_von.ToUpper().Contains("|"))
            {
                if (this._mBaseBlock != _von.Split('|')[0])
                    _von = _von.Split('|')[0];
            }

            // These overloads sum every match. When true, the whole Nach must match; when false,
            // only the part before the first "|" is compared. For example, entries "LINK|1" (Count
            // 2) and "LINK|7" (Count 3) give 5 for "LINK" when false, and 2 for "LINK|1" when
            // true.
            int relVal = 0;
            foreach (VonNachCount _vnc in this)
            {
                if ((DifferenceNachAtts && _vnc.Von.ToUpper() == _von.ToUpper() 
                    && _vnc.Nach.ToUpper() == _nach.ToUpper()))
                    relVal = relVal + _vnc.Count;
                else
                {
                    if (!DifferenceNachAtts && _vnc.Von.ToUpper() == _von.ToUpper()
                        && _vnc.Nach.Split('|')[0].ToUpper() == _nach.ToUpper())
                    {
                        relVal = relVal + _vnc.Count;
                    }
                }
            }

            

            return relVal;
        }
        public int GetCount(string _von, string _nach, bool DifferenceNachAtts, string _layName)
        {
            if (_von.ToUpper().Contains("|"))
            {
                if (this._mBaseBlock != _von.Split('|')[0])
                    _von = _von.Split('|')[0];
            }

            // Applies the same summing rules, limited to entries on layer _layName.
            int relVal = 0;
            foreach (VonNachCount _vnc in this)
            {
                if (_vnc.LayerName.ToUpper() == _layName.ToUpper())
                {
                    if ((DifferenceNachAtts && _vnc.Von.ToUpper() == _von.ToUpper()
                        && _vnc.Nach.ToUpper() == _nach.ToUpper()))
                        relVal = relVal + _vnc.Count;
                    else
                    {
                        if (!DifferenceNachAtts && _vnc.Von.ToUpper() == _von.ToUpper()
                            && _vnc.Nach.Split('|')[0].ToUpper() == _nach.ToUpper())
                        {
                            relVal = relVal + _vnc.Count;
                        }
                    }
                }
            }



            return relVal;
        }

    }


    /// <summary>
    /// Anzahl starts at 1 in the constructor, and CountAdd adds one each time, so after two
    /// CountAdd calls it is 3.
    /// </summary>
    public class Bcounter
    {
        ObjectId _parent = new ObjectId();
        int _anzahl = 0;
        string _name = null;
        string _parentName = null;
        public ObjectId Parent { get { return _parent; } set { _parent = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string ParentName { get { return _parentName; } set { _parentName = value; } }
        public int Anzahl { get { return _anzahl; } set { _anzahl = value; } }
        public Bcounter(ObjectId parent, string ParenName, string Name)
        {
            _parent = parent;
            _parentName = ParenName;
            _name = Name;
            _anzahl = 1;
        }

        public void CountAdd()
        {
            _anzahl = _anzahl + 1;
        }
    }
}
