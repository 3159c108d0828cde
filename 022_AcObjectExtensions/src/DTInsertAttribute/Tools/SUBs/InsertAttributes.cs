/*
 * Reads the attributes of one block reference into parallel hashtables so callers can look up each
 * attribute's object id, text, text style, color and layer by tag. The ObjectId constructor opens
 * the block reference for read and opens each attribute reference in turn. It fills every table in
 * one pass and closes each object in a finally block. The public properties expose the tables
 * afterwards, and callers may also replace them. Exceptions during the scan are caught and
 * discarded, so a failed read leaves whatever entries were added before it.
 */
using System;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using ElroLor.Tools.SUBs;

namespace DTInsertAttribute.Tools.SUBs
{
    public class InsertAttributes
    {
        /// <summary>
        /// Used here only to turn each attribute id into the key of the handle table.
        /// </summary>
        private SubFunction _DwgSubs;

        private AttributeCollection _Attributes;
        private ObjectId _BlockRefId;

        /// <summary>
        /// Keyed by tag, or by the disambiguated tag for repeats, with the attribute's ObjectId as
        /// value; the value, style, color and field tables use the same keys.
        /// </summary>
        private System.Collections.Hashtable _AttributesList;
        private System.Collections.Hashtable _AttributesValues;
        private System.Collections.Hashtable _AttributesTextStyles;
        private System.Collections.Hashtable _AttributesColor;
        private System.Collections.Hashtable _AttributesLayers;
        /// <summary>
        /// Unlike the other tables this one is keyed by the result of ObjectID2Handle for each
        /// attribute id, not by tag.
        /// </summary>
        private System.Collections.Hashtable _AttributesHandleList;
        /// <summary>
        /// Every entry is added with a null value; the constructor never sets anything else.
        /// </summary>
        private System.Collections.Hashtable _AttributesFieldList;

        public System.Collections.Hashtable AttributesList
        {
            get { return _AttributesList;}
            set { _AttributesList = value;}
        }
        public System.Collections.Hashtable AttributesColor
        {
            get { return _AttributesColor;}
            set { _AttributesColor = value;}
        }
        public System.Collections.Hashtable AttributesLayers
        {
            get { return _AttributesLayers; }
            set { _AttributesLayers = value; }
        }
        public System.Collections.Hashtable AttributesHandleList
        {
            get { return _AttributesHandleList; }
            set { _AttributesHandleList = value; }
        }
         public System.Collections.Hashtable AttributesFieldList
        {
            get { return _AttributesFieldList; }
            set { _AttributesFieldList = value; }
        }       
        public System.Collections.Hashtable AttributesTextStyles
        {
            get { return _AttributesTextStyles;}
            set { _AttributesTextStyles = value;}
        }
        public System.Collections.Hashtable AttributesValues
        {
            get { return _AttributesValues;}
            set {_AttributesValues = value;}
        }
        /// <summary>
        /// Read-only; holds the collection taken from the block reference, so it is null after the
        /// parameterless constructor or when the open fails.
        /// </summary>
        public AttributeCollection Attributes
        {
            get { return _Attributes; }
        }

        /// <summary>
        /// Leaves the block id, collection and every table unset; a caller must assign the tables
        /// through the properties before using them.
        /// </summary>
        public InsertAttributes()
        {
            _DwgSubs = new SubFunction();
        }
        public InsertAttributes(ObjectId _brId)
        {
            _DwgSubs = new SubFunction();
            _BlockRefId = _brId;
            BlockReference _br = null;
            try
            {
                // Opening with Open rather than a transaction means the reference must be closed
                // explicitly, which the outer finally does even when the cast or the scan throws.
                _br = (BlockReference)_brId.Open(OpenMode.ForRead);
                if (_br.AttributeCollection != null)
                {
                    _Attributes = _br.AttributeCollection;

                    // The tables are created only when the collection is non-null, so they stay
                    // null if the reference has no collection or the open fails.
                    _AttributesList = new System.Collections.Hashtable();
                    _AttributesValues = new System.Collections.Hashtable();
                    _AttributesTextStyles = new System.Collections.Hashtable();
                    _AttributesColor = new System.Collections.Hashtable();
                    _AttributesHandleList = new System.Collections.Hashtable();
                    _AttributesFieldList = new System.Collections.Hashtable();
                    _AttributesLayers = new System.Collections.Hashtable();

                    AttributeReference _att;
                    foreach (ObjectId i in _Attributes)
                    {
                        _att = null;
                        try
                        {
                            // Each attribute is opened and closed one at a time inside its own
                            // try, so a failure on one attribute skips only its entries and the
                            // loop moves to the next.
                            _att = (AttributeReference)i.Open(OpenMode.ForRead);

                            // This runs before the tag check, so repeated tags still get a handle
                            // entry; a repeated handle key would throw and skip that attribute's
                            // other entries.
                            _AttributesHandleList.Add(_DwgSubs.ObjectID2Handle(i), i);
                            // Hashtable.Add throws on a duplicate key, so a second attribute with
                            // the same tag has to go into the other branch under a new key.
                            if (!_AttributesList.Contains(_att.Tag))
                            {
                                _AttributesList.Add(_att.Tag, i);
                                _AttributesValues.Add(_att.Tag, _att.TextString);
                                _AttributesTextStyles.Add(_att.Tag, _att.TextStyleName);
                                _AttributesColor.Add(_att.Tag, _att.Color);
                                _AttributesLayers.Add(_att.Tag, _att.Layer);
                                _AttributesFieldList.Add(_att.Tag, null);                                
                            }
                            else
                            {
                                // The suffix is the current entry count: for tags A, B, A the
                                // third key becomes "A|2" because two entries already exist.
                                string _key = _att.Tag + "|" + _AttributesList.Count.ToString();
                                _AttributesList.Add(_key, i);
                                _AttributesValues.Add(_key, _att.TextString);
                                _AttributesTextStyles.Add(_key, _att.TextStyleName);
                                _AttributesColor.Add(_key, _att.Color);
                                _AttributesFieldList.Add(_key, null);
                            }
                        }
                        catch { }
                        finally
                        {
                            // The null check covers an Open that threw before assigning, so only
                            // an attribute that was actually opened gets closed.
                            if (_att != null)
                                _att.Close();
                        }
                    }
                }
            }
            catch { }
            finally
            {
                if (_br != null)
                    _br.Close();
            }
        }
    }

}
