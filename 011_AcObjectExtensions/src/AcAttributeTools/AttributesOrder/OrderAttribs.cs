/*
 * Reorders the attributes of one block, both on its inserted references and in its definition.
 * RunToolDialog asks the user to pick a block reference, reads that block's name and attribute
 * keys in a transaction that is never committed, and lets the user rearrange the keys in an
 * AcmAttribOrder dialog. The confirmed order is packed into a BlockWithAttrributOrder and handed
 * first to SetAttributeOrder, which rebuilds the attribute collection of each matching reference
 * in the drawing. It then goes to SetAttdefOrder, which re-appends the block's attribute
 * definitions in the same order. Each of the three methods starts by calling _myInit, and each of
 * the two writing steps opens and commits its own transaction.
 */
using System;
using System.Collections.Generic;
using Bricscad.Windows;
using acMain;
using System.Windows.Forms;
using AlnoDex.UI;

namespace AcAttributeTools.AttributesOrder
{
	internal class OrderAttribs : acMain.acMain
	{
		/// <summary>
		/// Interactive entry point; nothing is written to the drawing unless the dialog returns
		/// with something other than Cancel.
		/// </summary>
		public static void RunToolDialog()
		{
			_myInit();

			Bricscad.EditorInput.PromptEntityOptions _edPeo = new Bricscad.EditorInput.PromptEntityOptions("\n" + AcAttributeTools.Resources.Res.edSelectInsertExample);
			_edPeo.SetRejectMessage("\n" + AcAttributeTools.Resources.Res.edNoInsertSelectRetry);
			// The true argument asks for an exact class match, so only BlockReference itself is
			// accepted by the pick.
			_edPeo.AddAllowedClass(typeof(Teigha.DatabaseServices.BlockReference), true);
			_edPeo.AllowNone = false;

			Bricscad.EditorInput.PromptEntityResult _PER = AcAttributeTools.ToolMain.mInitialize._ed.GetEntity(_edPeo);

			// A cancelled pick ends the command before any transaction is started.
			if (_PER.Status == Bricscad.EditorInput.PromptStatus.Cancel)
				return;

			List<string> _AtributNames = new List<string>();
			string _BlockName = "";

			using (Teigha.DatabaseServices.Transaction _tr = AcAttributeTools.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
			{
				using (Teigha.DatabaseServices.BlockReference _br = (Teigha.DatabaseServices.BlockReference)_tr.GetObject(_PER.ObjectId, Teigha.DatabaseServices.OpenMode.ForRead))
				{
					try
					{
						// The name is read through reflection, so it is taken only when the
						// runtime type exposes a Name property; any exception is swallowed and the
						// finally block supplies the fallback.
						System.Reflection.PropertyInfo _piName = _br.GetType().GetProperty("Name");
						if (_piName != null)
							_BlockName = (string)_piName.GetValue(_br, null);
					}
					catch{}
					finally
					{
						// Fallback when reflection gave nothing: the name of the block table
						// record the reference points to, which is also the key SetAttdefOrder
						// later looks up in the block table.
						if (_BlockName == "")
						{
							using (Teigha.DatabaseServices.BlockTableRecord _emptyBtr = (Teigha.DatabaseServices.BlockTableRecord)_tr.GetObject(_br.BlockTableRecord, Teigha.DatabaseServices.OpenMode.ForRead))
							{
								_BlockName = _emptyBtr.Name;
							}
						}
					}
					Teigha.DatabaseServices.AttributeCollection _aCol = _br.AttributeCollection;
					// The keys of the returned dictionary become the list shown in the dialog, in
					// the order the dictionary enumerates them.
					Dictionary<string, object> _AllAttributdefinitions = AcObjectExtensions._AttributeCollection.dtGetAttributes(_aCol, _tr, true);
					foreach (string _key in _AllAttributdefinitions.Keys)
					{
						_AtributNames.Add(_key);
					}
				}
				// Nothing was modified here, so the transaction ends without Commit.
				_tr.Dispose();
			}

			AcmAttribOrder _dlg = new AcmAttribOrder(AcAttributeTools.Resources.Res.Attributes, _AtributNames);
			DialogResult _dr = _dlg.ShowDialog();
			if (_dr == DialogResult.Cancel)
				return;
			// ReturnValues holds the list texts in their final on-screen order; for example [A, B,
			// C] with C moved up twice gives [C, A, B].
			_AtributNames = _dlg.ReturnValues;
			_dlg.Dispose();

			BlockWithAttrributOrder _SingleBD = new BlockWithAttrributOrder(_BlockName, _AtributNames );

			// References are rebuilt before definitions, and each call commits separately, so if
			// the second call throws, the first call's changes are already committed.
			SetAttributeOrder(_SingleBD);
			SetAttdefOrder(_SingleBD);
		}

		/// <summary>
		/// Walks every block table record, so references nested in other blocks and placed in any
		/// layout are reached. Only entities whose exact runtime type is BlockReference are
		/// considered, and their block name is compared to _BD.Name case-insensitively through
		/// ToUpper.
		/// </summary>
		public static void SetAttributeOrder(BlockWithAttrributOrder _BD)
		{
			_myInit();

			using (Teigha.DatabaseServices.Transaction _tr = AcAttributeTools.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
			{
				using (Teigha.DatabaseServices.BlockTable _bt = (Teigha.DatabaseServices.BlockTable)_tr.GetObject(AcAttributeTools.ToolMain.mInitialize._db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead))
				{
					foreach (Teigha.DatabaseServices.ObjectId _btrId in _bt)
					{
						using (Teigha.DatabaseServices.BlockTableRecord _btr = (Teigha.DatabaseServices.BlockTableRecord)_tr.GetObject(_btrId, Teigha.DatabaseServices.OpenMode.ForWrite) )
						{
							foreach (Teigha.DatabaseServices.ObjectId _entId in _btr)
							{
								using (Teigha.DatabaseServices.Entity _ent = (Teigha.DatabaseServices.Entity)_tr.GetObject(_entId, Teigha.DatabaseServices.OpenMode.ForWrite))
								{
									string _name = "";
									if (_ent.GetType() == typeof(Teigha.DatabaseServices.BlockReference))
									{
										Teigha.DatabaseServices.BlockReference _bref = (Teigha.DatabaseServices.BlockReference)_ent;
										try
										{
											System.Reflection.PropertyInfo _piName = _bref.GetType().GetProperty("Name");
											if (_piName != null)
												_name = (string)_piName.GetValue(_bref, null);
										}
										catch
										{
										}
										finally
										{
											if (_name == "")
											{
												Teigha.DatabaseServices.BlockTableRecord _emptyBtr = (Teigha.DatabaseServices.BlockTableRecord)_tr.GetObject(_bref.BlockTableRecord, Teigha.DatabaseServices.OpenMode.ForRead);
												_name = _emptyBtr.Name;
												_emptyBtr.Close();
											}
										}
									}
									// For a match, attribute references are gathered in the
									// requested order, then any not named in the order follow, and
									// the collection is emptied and refilled with clones in that
									// sequence. Example: order [B, A] on a reference holding A, B,
									// C yields B, A, C; a requested key the reference lacks is
									// skipped.
									if (_ent.GetType() == typeof(Teigha.DatabaseServices.BlockReference) && _name.ToUpper() == _BD.Name.ToUpper())
									{
										Teigha.DatabaseServices.AttributeCollection _aCol = ((Teigha.DatabaseServices.BlockReference)_ent).AttributeCollection;
										Dictionary<string, object> _Attributes = AcObjectExtensions._AttributeCollection.dtGetAttributes(_aCol, _tr, true);
										List<Teigha.DatabaseServices.AttributeReference> _aRefSort = new List<Teigha.DatabaseServices.AttributeReference>();
										foreach (string _setKey in _BD.AttributesWithOrder)
										{
											if (_Attributes.ContainsKey(_setKey))
											{
												using (Teigha.DatabaseServices.AttributeReference _aref = (Teigha.DatabaseServices.AttributeReference)_tr.GetObject((Teigha.DatabaseServices.ObjectId)_Attributes[_setKey], Teigha.DatabaseServices.OpenMode.ForWrite))
												{
													// A clone is kept rather than the opened object
													// because dtDeleteAll below removes the originals
													// from the collection.
													_aRefSort.Add( (Teigha.DatabaseServices.AttributeReference)_aref.Clone() );
												}
												// Removing the placed key leaves only unlisted
												// attributes for the leftover loop.
												_Attributes.Remove(_setKey);
											}
										}
										foreach (string _leftOverKey in _Attributes.Keys)
										{
											using (Teigha.DatabaseServices.AttributeReference _aref = (Teigha.DatabaseServices.AttributeReference)_tr.GetObject((Teigha.DatabaseServices.ObjectId)_Attributes[_leftOverKey], Teigha.DatabaseServices.OpenMode.ForWrite))
											{
												_aRefSort.Add( (Teigha.DatabaseServices.AttributeReference)_aref.Clone() );
											}
										}
										AcObjectExtensions._AttributeCollection.dtDeleteAll(_aCol, _tr);

										foreach (Teigha.DatabaseServices.AttributeReference _a in _aRefSort)
										{
											_aCol.AppendAttribute(_a);
											// Each clone is a new database object and must be
											// registered with the transaction so it is kept on
											// Commit.
											_tr.AddNewlyCreatedDBObject(_a, true);
										}
									}
								}
							}
						}
					}
				}
				_tr.Commit();
				_tr.Dispose();
			}
		}	

		/// <summary>
		/// Reorders the attribute definitions inside the block definition found by the block table
		/// indexer under _BD.Name. Every AttributeDefinition of exact type is cloned and its
		/// original erased, then the clones are appended to the end of the record in the requested
		/// order followed by unlisted ones, so the definitions' sequence in the record matches the
		/// dialog order.
		/// </summary>
		public static void SetAttdefOrder(BlockWithAttrributOrder _BD)
		{
			_myInit();

			using (Teigha.DatabaseServices.Transaction _tr = AcAttributeTools.ToolMain.mInitialize._db.TransactionManager.StartTransaction())
			{
				using (Teigha.DatabaseServices.BlockTable _bt = (Teigha.DatabaseServices.BlockTable)_tr.GetObject(AcAttributeTools.ToolMain.mInitialize._db.BlockTableId, Teigha.DatabaseServices.OpenMode.ForRead))
				{
					Teigha.DatabaseServices.ObjectId _btrId = _bt[_BD.Name];
					using (Teigha.DatabaseServices.BlockTableRecord _btr = (Teigha.DatabaseServices.BlockTableRecord)_tr.GetObject(_btrId, Teigha.DatabaseServices.OpenMode.ForWrite) )
					{
						Dictionary<string, Teigha.DatabaseServices.AttributeDefinition> _adWithKeys = new Dictionary<string, Teigha.DatabaseServices.AttributeDefinition>();
						List<Teigha.DatabaseServices.AttributeDefinition> _adSortedList = new List<Teigha.DatabaseServices.AttributeDefinition>();

						foreach (Teigha.DatabaseServices.ObjectId _entId in _btr)
						{
							using (Teigha.DatabaseServices.Entity _ent = (Teigha.DatabaseServices.Entity)_tr.GetObject(_entId, Teigha.DatabaseServices.OpenMode.ForWrite))
							{
								if (_ent.GetType() == typeof(Teigha.DatabaseServices.AttributeDefinition))
								{
									Teigha.DatabaseServices.AttributeDefinition _ad = (Teigha.DatabaseServices.AttributeDefinition)_ent.Clone();
									// Keys are the raw Tag strings; a second definition with an
									// identical Tag makes Add throw, which ends the method before
									// Commit.
									_adWithKeys.Add(_ad.Tag, _ad);
									_ent.Erase(true);
								}
							}
						}
						foreach (string _setKey in _BD.AttributesWithOrder)
						{
							if (_adWithKeys.ContainsKey(_setKey))
							{
								_adSortedList.Add(_adWithKeys[_setKey]);
								_adWithKeys.Remove(_setKey);
							}
						}
						// Leftover definitions follow in the dictionary's enumeration order.
						foreach (string _left in _adWithKeys.Keys)
						{
							_adSortedList.Add(_adWithKeys[_left]);
						}


						foreach(Teigha.DatabaseServices.AttributeDefinition _ad in _adSortedList)
						{
							_btr.AppendEntity(_ad);
							_tr.AddNewlyCreatedDBObject(_ad, true);
						}

					}
				}
				_tr.Commit();
				_tr.Dispose();
			}
		}
	}
}
