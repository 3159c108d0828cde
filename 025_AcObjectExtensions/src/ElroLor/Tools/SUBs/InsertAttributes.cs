/*
 * Reads the attribute references of one block reference into parallel hashtables keyed by tag, so
 * a caller can look up an attribute's ObjectId, text, text style, color, layer or field slot under
 * one key. The constructor that takes an ObjectId does all the work. It opens the block reference
 * for read, walks its attribute ids, opens each one, copies its properties, and closes each object
 * in a finally block. The parameterless constructor creates no tables, so they stay null until
 * assigned through the setters.
 */
namespace ElroLor.Tools.SUBs
{
    using System;
    using Autodesk.AutoCAD.EditorInput;
    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.Runtime;
    using System.Collections;
    using System.Windows.Forms;

    using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
    // Insert DWG PELVAVEL Attributes

    public class InsertAttributes
    {
        /// <summary>
        /// Used only to turn each attribute's ObjectId into the key of the handle table.
        /// </summary>
        private SubFunction _DwgSubs;
        private System.Collections.Hashtable _AttributesList;
        private System.Collections.Hashtable _AttributesValues;
        private System.Collections.Hashtable _AttributesTextStyles;
        private System.Collections.Hashtable _AttributesColor;
        private Autodesk.AutoCAD.DatabaseServices.AttributeCollection _Attributes;
        private ObjectId _BlockRefId;
        /// <summary>
        /// Maps the value ObjectID2Handle returns for each attribute back to its ObjectId,
        /// including attributes with repeated tags.
        /// </summary>
        private System.Collections.Hashtable _AttributesHandleList;
        /// <summary>
        /// Every key gets a null value here, so the constructor only reserves the entries.
        /// </summary>
        private System.Collections.Hashtable _AttributesFieldList;
        private System.Collections.Hashtable _AttributesLayers;

        public System.Collections.Hashtable AttributesList
        {
            get { return _AttributesList; }
            set { _AttributesList = value; }
        }
        public System.Collections.Hashtable AttributesColor
        {
            get { return _AttributesColor; }
            set { _AttributesColor = value; }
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
        public  System.Collections.Hashtable AttributesTextStyles
        {
            get { return _AttributesTextStyles; }
            set { _AttributesTextStyles = value; }
        }
        public System.Collections.Hashtable AttributesValues
        {
            get { return _AttributesValues; }
            set { _AttributesValues = value; }
        }
        /// <summary>
        /// Has no setter and is filled only by the ObjectId constructor.
        /// </summary>
        public Autodesk.AutoCAD.DatabaseServices.AttributeCollection Attributes
        {
            get { return _Attributes; }
        }

        public InsertAttributes()
        {
            _DwgSubs = new SubFunction();
        }
        /// <summary>
        /// Expects the id of a BlockReference. If opening or casting fails, the empty catch
        /// swallows the error and every table stays null.
        /// </summary>
        public InsertAttributes(ObjectId _brId)
        {
            _DwgSubs = new SubFunction();
            _BlockRefId = _brId;
            BlockReference _br = null;
            AttributeReference _att = null;

            // Read the attributes of the block into the hashtables, keyed by tag
            try
            {
                _br = (BlockReference)_brId.Open(OpenMode.ForRead);
                // The tables are created only inside this branch, so if the collection is null
                // every property still returns null.
                if (_br.AttributeCollection != null)
                {
                    _Attributes = _br.AttributeCollection;
                    _AttributesList = new System.Collections.Hashtable();
                    _AttributesValues = new System.Collections.Hashtable();
                    _AttributesTextStyles = new System.Collections.Hashtable();
                    _AttributesColor = new System.Collections.Hashtable();
                    _AttributesHandleList = new System.Collections.Hashtable();
                    _AttributesFieldList = new System.Collections.Hashtable();
                    _AttributesLayers = new System.Collections.Hashtable();
                    // look ofor all attributes in the block
                    foreach (ObjectId _AttId in _Attributes)
                    {
                        // Reset so that when Open throws, the finally block does not close the
                        // previous attribute a second time.
                        _att = null;
                        try
                        {
                            _att = (AttributeReference)_AttId.Open(OpenMode.ForRead);
                            // Added before the tag check so repeated tags still get a handle
                            // entry. Hashtable.Add throws on an existing key, and the empty catch
                            // then skips the rest of this attribute.
                            _AttributesHandleList.Add(_DwgSubs.ObjectID2Handle(_AttId), _AttId);
                            if (!_AttributesList.Contains(_att.Tag))
                            {
                                _AttributesList.Add(_att.Tag, _AttId);
                                _AttributesValues.Add(_att.Tag, _att.TextString);
                                _AttributesTextStyles.Add(_att.Tag, _att.TextStyleName);
                                _AttributesColor.Add(_att.Tag, _att.Color);
                                _AttributesLayers.Add(_att.Tag, _att.Layer);
                                
                                _AttributesFieldList.Add(_att.Tag, null);
                            }
                            else
                            {
                                // A repeated tag gets a suffix taken from the current count, so it
                                // cannot collide with an earlier key. For example, tags A, B, A
                                // give the keys A, B and A|2.
                                string _Key = _att.Tag + "|" + _AttributesList.Count.ToString();
                                _AttributesList.Add(_Key, _AttId);
                                _AttributesValues.Add(_Key, _att.TextString);
                                _AttributesTextStyles.Add(_Key, _att.TextStyleName);
                                _AttributesColor.Add(_Key, _att.Color);
                                _AttributesFieldList.Add(_Key, null);
                            }
                        }
                        catch { }
                        finally { if (_att != null) _att.Close(); }
                    }
                }
            }
            catch { }
            finally { if (_br != null) _br.Close(); }
        }
    }
}
