/*
 * Captures the display properties of a block definition's non-constant attribute definitions
 * together with the ids of its block references, and later pushes those properties onto the
 * references' attributes. The constructor fills both lists from a block table record within a
 * caller's transaction. SyncAttributes then runs within a transaction, walking each reference and
 * copying properties onto attributes whose tag matches a definition. It can also erase attributes
 * with no matching definition and add ones the reference lacks. Tags are compared upper-cased, so
 * matching ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

using System.Reflection;

namespace AcAttributeTools
{
    class BlocksWithAttributeProperties
    {
        /// <summary>
        /// Snapshot of one definition's properties, held as object so Sync can pass each one to
        /// reflection unchanged.
        /// </summary>
        private class AttributDefinitionData
        {
            public ObjectId ADObjectId;
            public string TAG;
            public object Color;
            public object Height;
            public object HorizontalMode;
            public object Invisible;
            public object LayerId;
            public object LinetypeId;
            public object LineWeight;
            public object TextStyleId;
            public object Thickness;
            public object Transparency;
            public object VerticalMode;
            public object VisualStyleId;
            public object WidthFactor;
            public object LockPositionInBlock;

            public AttributDefinitionData(AttributeDefinition _attDef)
            {
                ADObjectId = _attDef.ObjectId;
                // Stored upper-cased; SyncAttributes upper-cases reference tags before comparing
                // with it.
                TAG = _attDef.Tag.ToUpper();
                Color = _attDef.Color;
                Height = _attDef.Height;
                HorizontalMode = _attDef.HorizontalMode;
                Invisible = _attDef.Invisible;
                LayerId = _attDef.LayerId;
                LinetypeId = _attDef.LinetypeId;
                LineWeight = _attDef.LineWeight;
                TextStyleId = _attDef.TextStyleId;
                Thickness = _attDef.Thickness;
                Transparency = _attDef.Transparency;
                VerticalMode = _attDef.VerticalMode; 
                VisualStyleId = _attDef.VisualStyleId;
                WidthFactor = _attDef.WidthFactor;
                LockPositionInBlock = _attDef.LockPositionInBlock;
            }

            /// <summary>
            /// Copies each stored property onto the attribute by reflection, each in its own try
            /// block, so a property that cannot be set does not stop the rest.
            /// </summary>
            public void Sync(AttributeReference _att)
            {
                try
                {
                    typeof(AttributeReference).GetProperty("Color").SetValue(_att, Color, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("Height").SetValue(_att, Height, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("HorizontalMode").SetValue(_att, HorizontalMode, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("Invisible").SetValue(_att, Invisible, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("LayerId").SetValue(_att, LayerId, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("LinetypeId").SetValue(_att, LinetypeId, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("LineWeight").SetValue(_att, LineWeight, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("TextStyleId").SetValue(_att, TextStyleId, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("Thickness").SetValue(_att, Thickness, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("Transparency").SetValue(_att, Transparency, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("VerticalMode").SetValue(_att, VerticalMode, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("VisualStyleId").SetValue(_att, VisualStyleId, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("WidthFactor").SetValue(_att, WidthFactor, null);
                }
                catch
                {
                }

                try
                {
                    typeof(AttributeReference).GetProperty("LockPositionInBlock").SetValue(_att, LockPositionInBlock, null);
                }
                catch
                {
                }

            }
        }


        public bool HasAttributes { get { return _AttributeDatas.Count > 0; } }
        public int ReferenceCount { get { return _ReferenceIds.Count; } }
        /// <summary>
        /// True only when there are references to update and at least one non-constant definition
        /// to copy from.
        /// </summary>
        public bool IsToSync
        {
            get
            {
                return _ReferenceIds.Count > 0 && HasAttributes;
            }
        }

        List<AttributDefinitionData> _AttributeDatas = new List<AttributDefinitionData>();
        /// <summary>
        /// Replaced in the constructor by the result of dtGetBlockreferencies.
        /// </summary>
        ObjectIdCollection _ReferenceIds = new ObjectIdCollection();

        public BlocksWithAttributeProperties(BlockTableRecord _btr, Transaction _tr)
        {
            _ReferenceIds = AcObjectExtensions._BlockTableRecord.dtGetBlockreferencies(_btr, _tr, true);

            // Only the keys, used as definition ids, are read.
            Dictionary<ObjectId, string> _dicAtts = AcObjectExtensions._BlockTableRecord.dtGetAttributeDefinitions(_btr, _tr);
            foreach (ObjectId _ID in _dicAtts.Keys)
            {
                // Opened with erased objects excluded and with objects on locked layers forced
                // open.
                using (AttributeDefinition _attDef = _tr.GetObject(_ID, OpenMode.ForRead, false, true) as AttributeDefinition)
                {
                    // Constant definitions are left out, so in SyncAttributes a reference tag that
                    // matches only a constant definition counts as unmatched, and no attribute is
                    // added for it.
                    if (!_attDef.Constant)
                    {
                        _AttributeDatas.Add(new AttributDefinitionData(_attDef));
                    }
                }
            }


        }

        /// <summary>
        /// _Erase removes attribute references with no matching definition, and _Add creates
        /// references for definitions the insert lacks; with both false only matching attributes
        /// are updated.
        /// </summary>
        public void SyncAttributes(Transaction _tr, bool _Erase, bool _Add)
        {
            foreach (ObjectId _ID in _ReferenceIds)
            {
                // Opened for read; UpgradeOpen below switches to write only when attributes must
                // be appended.
                using (BlockReference _br = _tr.GetObject(_ID, OpenMode.ForRead, false, true) as BlockReference)
                {
                    Dictionary<string, object> _AttribsInBlocks = AcObjectExtensions._BlockReference.dtGetAttributes(_br, _tr, true);

                    foreach (KeyValuePair<string, Object> _AP in _AttribsInBlocks)
                    {
                        string _TAG = _AP.Key.ToUpper();
                        ObjectId _AttRefID = (ObjectId)_AP.Value;



                        // Every definition with this tag is collected, but only the first one is
                        // applied.
                        List<AttributDefinitionData> _at = _AttributeDatas.Where(ad => ad.TAG == _TAG).ToList();

                        using (AttributeReference _att = _tr.GetObject(_AttRefID, OpenMode.ForWrite, false, true) as AttributeReference)
                        {
                            if (_at.Count == 0 && _Erase == true)
                            {
                                _att.Erase(true);
                            }
                            else if (_at.Count > 0)
                            {
                                _at[0].Sync(_att);

                                try
                                {
                                    // Height is rescaled by the insert's absolute Y scale,
                                    // overwriting the unscaled value Sync set. Example: a
                                    // definition height of 2.5 on an insert with Y scale -2 gives
                                    // 2.5 × 2 = 5.0.
                                    _att.Height = (double)_at[0].Height * Math.Abs(_br.ScaleFactors.Y);
                                }
                                catch
                                {
                                }

                            }
                        }

                    }

                    if (_Add)
                    {
                        // Existing keys go through dtToUpper so they compare with the upper-cased
                        // TAG values.
                        List<String> _attNames = _AttribsInBlocks.Keys.ToList();
                        _attNames = csExtensions._String.dtToUpper(_attNames);

                        // Only definitions whose tag is not on the insert at all are created here.
                        List<AttributDefinitionData> _atts = _AttributeDatas.Where(ad => !_attNames.Contains(ad.TAG)).ToList();
                        if (_atts.Count > 0)
                        {
                            // Needed before appending to the attribute collection, since the
                            // reference was opened for read.
                            _br.UpgradeOpen();
                            foreach (AttributDefinitionData _A in _atts)
                            {
                                using (AttributeDefinition _att = _tr.GetObject(_A.ADObjectId, OpenMode.ForRead) as AttributeDefinition)
                                {
                                    // SetAttributeFromBlock applies the definition through the
                                    // insert's transform, and the position is then set explicitly
                                    // by transforming the definition's position into the insert's
                                    // space.
                                    AttributeReference _att_New = new AttributeReference();
                                    // This adds a new attribute refernce and sync its position
                                    _att_New.SetAttributeFromBlock(_att, _br.BlockTransform);
                                    _att_New.Position = (_att.Position).TransformBy(_br.BlockTransform);

                                    try
                                    {
                                        // new Point3d() is the origin, so an alignment point there
                                        // is not copied; an exception while reading or setting it
                                        // is ignored.
                                        if (_att.AlignmentPoint != new Point3d())
                                        {
                                            _att_New.AlignmentPoint = (_att.AlignmentPoint).TransformBy(_br.BlockTransform);
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        // Appending and registering with the transaction share one
                                        // try block; if either throws, that attribute is skipped
                                        // and the loop goes on.
                                        _br.AttributeCollection.AppendAttribute(_att_New);
                                        _tr.AddNewlyCreatedDBObject(_att_New, true);
                                    }
                                    catch
                                    {
                                    }

                                }
                            }
                        }
                    }

                }
            }
        }
    }


}
