/*
 * Copies attribute-definition properties of one block onto the attribute references of its
 * inserts. The constructor snapshots the block's references and, for each non-constant attribute
 * definition, an AttributDefinitionData holding its tag in upper case and its display properties.
 * SyncAttributes then walks the stored references within the caller's transaction, restyling each
 * attribute whose tag matches a definition. It can also erase attributes that have no matching
 * definition and add references for definitions an insert lacks. HasAttributes, ReferenceCount and
 * IsToSync let a caller skip blocks where there is nothing to do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;

namespace AcAttributeTools
{
	internal class BlocksWithAttributeProperties
	{
		/// <summary>
		/// Constant definitions are left out by the constructor, so they are never synced, matched
		/// for erasing or added.
		/// </summary>
		private List<AttributDefinitionData> _AttributeDatas = new List<AttributDefinitionData>();
		private ObjectIdCollection _ReferenceIds = new ObjectIdCollection();
		
		public bool HasAttributes
		{
			get
			{
				return _AttributeDatas.Count > 0;
			}
		}
		public int ReferenceCount
		{
			get
			{
				return _ReferenceIds.Count;
			}
		}
		/// <summary>
		/// True only when the block has at least one stored reference and at least one non-constant
		/// definition.
		/// </summary>
		public bool IsToSync
		{
			get
			{
				return _ReferenceIds.Count>0 && this.HasAttributes;
			}
		}
		
		/// <summary>
		/// Everything is read up front through the given transaction; only the definitions'
		/// ObjectIds are kept for later, so SyncAttributes must run against the same database.
		/// </summary>
		public BlocksWithAttributeProperties(BlockTableRecord _btr, Transaction _tr)
		{
			_ReferenceIds = AcObjectExtensions._BlockTableRecord.dtGetBlockreferencies(_btr, _tr, true);
			var _AllAttributdefinitions = AcObjectExtensions._BlockTableRecord.dtGetAttributeDefinitions(_btr, _tr);
			foreach(ObjectId _attDefId in _AllAttributdefinitions.Keys)
			{
				// The last argument lets the open succeed even when the object sits on a locked
				// layer.
				using(AttributeDefinition _ad = (AttributeDefinition)_tr.GetObject(_attDefId, OpenMode.ForRead, false, true))
				{
					if (!_ad.Constant)
					{
						_AttributeDatas.Add(new AttributDefinitionData(_ad) );
					}
				}
			}
		}
		
		/// <summary>
		/// For each stored reference, every existing attribute is matched to definitions by
		/// upper-cased tag. With a match, the first matching definition's properties are copied and
		/// the height is rescaled; without one, the attribute is erased only when _Erase is true.
		/// When _Add is true, definitions whose tag the reference lacks get a new
		/// AttributeReference appended.
		/// </summary>
		public void SyncAttributes(Transaction _tr, bool _Erase, bool _Add)
		{
			foreach(ObjectId _br in _ReferenceIds)
			{
				using(BlockReference _br1 = (BlockReference)_tr.GetObject(_br, OpenMode.ForRead, false, true))
				{
					Dictionary<string, object> _attPerBlockRef = AcObjectExtensions._BlockReference.dtGetAttributes(_br1, _tr, true);
					foreach(KeyValuePair<string, object> _attributeTagObjectId in _attPerBlockRef)
					{
						string _TAG = _attributeTagObjectId.Key.ToUpper();
						ObjectId _atRefId = (ObjectId)_attributeTagObjectId.Value;
						
						List<AttributDefinitionData> _attDefList = _AttributeDatas.Where(ad=>ad.TAG == _TAG).ToList();
						using (AttributeReference _atRef = (AttributeReference)_tr.GetObject(_atRefId, OpenMode.ForWrite, false, true) )
						{
							if (_attDefList.Count == 0 && _Erase == true)
								_atRef.Erase(true);
							else
								if (_attDefList.Count > 0)
								{
									_attDefList[0].Sync(_atRef);
									// Overrides the height set by Sync with the definition height
									// scaled by the insert's absolute Y scale; height 2.5 on an
									// insert scaled -2 in Y gives 5.0. Errors here are ignored.
									try{_atRef.Height = (double)_attDefList[0].Height * Math.Abs(_br1.ScaleFactors.Y); }catch{}
								}
						}
					}
					if (_Add)
					{
						List<string> _attNames = _attPerBlockRef.Keys.ToList();
						// Tags are upper-cased so the Contains test below compares like with the
						// upper-case TAG of each definition.
						_attNames = csExtensions._String.dtToUpper(_attNames);
						
						List<AttributDefinitionData> _adds = _AttributeDatas.Where(ad=>_attNames.Contains(ad.TAG)==false).ToList();
						if (_adds.Count>0)
						{
							// The reference was opened for read and must be upgraded before
							// attributes can be appended.
							_br1.UpgradeOpen();
							foreach(AttributDefinitionData _add in _adds)
							{
								using(AttributeDefinition _ad = (AttributeDefinition)_tr.GetObject(_add.ADObjectId, OpenMode.ForRead) )
								{
									AttributeReference _attRef = new AttributeReference();
									// SetAttributeFromBlock copies the definition's settings into
									// the new reference using the insert's transform; the position
									// is then set explicitly to the definition position mapped
									// through the same transform.
									_attRef.SetAttributeFromBlock(_ad, _br1.BlockTransform);
									_attRef.Position = _ad.Position.TransformBy(_br1.BlockTransform);
									try
									{
										// The alignment point is transformed only when it differs
										// from a default Point3d (the origin); any failure leaves
										// the new attribute without it.
										if (_ad.AlignmentPoint != new Teigha.Geometry.Point3d())
											_attRef.AlignmentPoint = _ad.AlignmentPoint.TransformBy(_br1.BlockTransform);
									}
									catch{}
									// If appending fails, the attribute is silently not added.
									try{
										_br1.AttributeCollection.AppendAttribute(_attRef);
										_tr.AddNewlyCreatedDBObject(_attRef, true);
									}
									catch{}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Snapshot of one attribute definition; values are held as object so Sync can push them
		/// through reflection without per-property typing.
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
				// Upper-cased so matching against reference tags ignores case.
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
			/// Each property is set through reflection in its own try, so one value the
			/// AttributeReference rejects does not stop the rest from being applied.
			/// </summary>
			public void Sync(AttributeReference _att)
			{
				try{typeof(AttributeReference).GetProperty("Color").SetValue(_att, Color, null); }catch{}
				try{typeof(AttributeReference).GetProperty("Height").SetValue(_att, Height, null); }catch{}
				try{typeof(AttributeReference).GetProperty("HorizontalMode").SetValue(_att, HorizontalMode, null); }catch{}
				try{typeof(AttributeReference).GetProperty("Invisible").SetValue(_att, Invisible, null); }catch{}
				try{typeof(AttributeReference).GetProperty("LayerId").SetValue(_att, LayerId, null); }catch{}
				try{typeof(AttributeReference).GetProperty("LinetypeId").SetValue(_att, LinetypeId, null); }catch{}
				try{typeof(AttributeReference).GetProperty("LineWeight").SetValue(_att, LineWeight, null); }catch{}
				try{typeof(AttributeReference).GetProperty("TextStyleId").SetValue(_att, TextStyleId, null); }catch{}
				try{typeof(AttributeReference).GetProperty("Thickness").SetValue(_att, Thickness, null); }catch{}
				try{typeof(AttributeReference).GetProperty("Transparency").SetValue(_att, Transparency, null); }catch{}
				try{typeof(AttributeReference).GetProperty("VerticalMode").SetValue(_att, VerticalMode, null); }catch{}
				try{typeof(AttributeReference).GetProperty("VisualStyleId").SetValue(_att, VisualStyleId, null); }catch{}
				try{typeof(AttributeReference).GetProperty("WidthFactor").SetValue(_att, WidthFactor, null); }catch{}
				try{typeof(AttributeReference).GetProperty("LockPositionInBlock").SetValue(_att, LockPositionInBlock, null); }catch{}
			}
		}
	}
}
