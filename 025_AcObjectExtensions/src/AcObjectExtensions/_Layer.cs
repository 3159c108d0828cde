using System;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System.Windows.Forms; 
using Exception = System.Exception;

namespace AcObjectExtensions
{
	static class _Layer
	{
		/// <summary>
		/// Failures are passed to the add-in's error handler and not thrown, so the caller cannot
		/// tell whether the lock state changed.
		/// </summary>
		internal static void dtLayerLockUnlock(this ObjectId _LayerId, bool _Lock, Transaction _tr)
		{
			try
			{
				LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForWrite);
				_ltr.IsLocked = _Lock;
				_ltr.Close();
			}
			catch (Exception ex) { AcMain.ErrorHandler.PrintError(ex); }
		}

		/// <summary>
		/// The default result is true, so when the open fails, the empty catch makes the layer look
		/// locked to the caller.
		/// </summary>
		internal static bool dtLayerIsLocked(this ObjectId _LayerId, bool _UnLockIfLocked, Transaction _tr)
		{
            bool result = true;
			try
			{
                LayerTableRecord _ltr = (LayerTableRecord)_tr.GetObject(_LayerId, OpenMode.ForRead);
                result = _ltr.IsLocked;
                // The layer is upgraded for write only when it is locked and unlocking was asked
                // for; otherwise it stays open for read only.
                if (result)
                {
                    if (_UnLockIfLocked)
                    {
                        _ltr.UpgradeOpen();
                        _ltr.IsLocked = false;
                    }
                }
                _ltr.Close();
			}
			catch { }
            return result;
		}

		/// <summary>
		/// gets the name of the current layer
		/// </summary>
		/// <param name="_doc">current AutoCAD document</param>
		/// <returns>Layername of current construction layer</returns>
		internal static string dtGetCurrentLayer(this Document _doc)
		{
			string result = "";
			LayerTableRecord _ltr = (LayerTableRecord)_doc.Database.Clayer.Open(OpenMode.ForRead);
			result = _ltr.Name;
			_ltr.Close();
			return result;
		}

		/// <summary>
		/// sets current layer to the given one , raises exceptions
		/// </summary>
		/// <param name="_doc">current AutoCAD document</param>
		/// <param name="_db">current AutoCAD database</param>
		/// <param name="LayName">layer to set construction</param>
		/// <returns>TRUE if successful , otherwise if layer doesnt exists false </returns>
		internal static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName)
		{
			bool result = false;
			// The lookup returns ObjectId.Null for a blank or unknown name, and in that case the
			// current layer is left as it is.
			ObjectId layObjId = dtGetLayerObjByName(_doc, _db, LayName);
			if (layObjId != ObjectId.Null)
			{
				_doc.Database.Clayer = layObjId;
				result = true;			
			}
			return result;
		}

		/// <summary>
		/// sets current layer to the given one , also creates the layer if it doesnt exists, raises exceptions
		/// </summary>
		/// <param name="_doc">Current AutoCAD document</param>
		/// <param name="_db">Current databse</param>
		/// <param name="LayName">layer to set construction</param>
		/// <param name="CreateIfDoesntExist">Creates the layer with default color and linetype if true and layer doesnt exists</param>
		/// <returns>TRUE if successful , otherwise false </returns>
		internal static bool dtSetCurrentLayer(this Document _doc, Database _db, string LayName, bool CreateIfDoesntExist)
		{
			bool result = false;
			ObjectId layObjId = dtGetLayerObjByName(_doc, _db, LayName);
			if (layObjId != ObjectId.Null)
			{
				_doc.Database.Clayer = layObjId;
				result = true;
			}
			else
			{//layer doesnt exists
				if (CreateIfDoesntExist)
				{
					// A blank or whitespace name is never created, and false is returned at once.
					if (LayName.Trim() == "") return result;
					// Color index 7 and "Continuous" are the defaults for a layer created here;
					// the out id stays ObjectId.Null when creation fails.
					dtLayerCreate(_doc,_db,LayName,7,"Continuous",out layObjId);
					if (layObjId != ObjectId.Null)
					{
						_doc.Database.Clayer = layObjId;
						result = true;
					}

				}
			}
			return result;
		}

		/// <summary>Prueft ob ein layer schon vorhanden ist.</summary>
		/// <param name="layer_name">Zu pruefender Layer</param>
		/// <returns>Bool</returns>
		internal static bool dtLayer_exists(this Document _doc, string layer_name )
		{
			Boolean p_responc = false;

			try
			{

				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
				Database _db = _doc.Database;
				Autodesk.AutoCAD.DatabaseServices.TransactionManager _tm = _db.TransactionManager;

				// Transaction wird hier als Manager gestartet
				using (Transaction tr = _tm.StartTransaction())
				{
					// extrahiere die Layers
					ObjectId Id_LayerTable = _db.LayerTableId;
					LayerTable _lt = Id_LayerTable.Open(OpenMode.ForRead) as LayerTable;
					foreach (ObjectId _Id_SymbolTableRecord in _lt)
					{
						LayerTableRecord _ltr = _Id_SymbolTableRecord.Open(OpenMode.ForRead) as LayerTableRecord;

						// The match ignores case, so "Layer1" finds "LAYER1"; the loop stops at
						// the first hit.
						if (_ltr.Name.ToUpper() == layer_name.ToUpper())
						{
							p_responc = true;
							_ltr.Close();
							_ltr.Dispose();
							break;
						}
						_ltr.Close();
						_ltr.Dispose();
					}
					_lt.Close();
					_lt.Dispose();
				}
				_tm.Dispose();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				// Errors are shown in a message box and the method returns false, so a failed
				// lookup reads as "layer does not exist".
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			return p_responc;
		}


		/// <summary>
		/// Erzeugt einen users layer in die aktuelle Zeichnung
		/// </summary>
		internal static bool dtCreate_layer(this Document _doc, Database _db, string layer_name, int layer_color)
		{
			bool p_responc = false;

			try
			{
				// The existence check locks the document and starts its own transaction before
				// this method locks the document again.
				Boolean layCheck = _doc.dtLayer_exists(layer_name);
				if (!layCheck)
				{
					using (_doc.LockDocument())
					{
						Autodesk.AutoCAD.DatabaseServices.TransactionManager _tm = _db.TransactionManager;

                        // Transaction wird hier als Manager gestartet
						using (Transaction tr = _tm.StartTransaction())
						{
							// extrahiere die Layers
							ObjectId Id_LayerTable = _db.LayerTableId;

							// oeffne die Layertabelle fuer Schreibvorgaenge
							LayerTable _lt = Id_LayerTable.Open(OpenMode.ForRead) as LayerTable;

							// erzeuge einen neuen SymbolManager
							LayerTableRecord _ltr = new LayerTableRecord();

							// vergebe einen layernamen
							_ltr.Name = layer_name;

							// vergebe die layerfarbe
							_ltr.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)layer_color);
							try
							{

								// fuege den neuen layer der Tabelle hinzu
								try
								{
									// The table is opened for read and upgraded only right before
									// the add.
									_lt.UpgradeOpen();
									_lt.Add(_ltr);
									p_responc = true;
								}
								catch { }
							}
							finally
							{
								_ltr.Close();
								_ltr.Dispose();
							}
							// schliesse die Tabelle und bestaetige alle bisherigen Aktionen
							_lt.Close();
							_lt.Dispose();
							tr.Commit();
						}
						_tm.Dispose();
					}
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			return p_responc;
		}

		/// <summary>
		/// Sperrt alle Layer 
		/// </summary>
		internal static void dtLock_all_layer(this Document _doc, Database _db)
		{
			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						// The record is kept outside the try so that finally can close it even
						// when the upgrade or the lock fails.
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							if (!_ltr.IsLocked)
							{
								_ltr.UpgradeOpen();
								_ltr.IsLocked = true;
							}
						}
						catch { }
						finally 
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
		}

		/// <summary>
		/// Entsperrt alle Layer
		/// </summary>
		internal static void dtUnlock_all_layer(this Document _doc, Database _db)
		{
			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;

						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							if (_ltr.IsLocked)
							{
								_ltr.UpgradeOpen();
								_ltr.IsLocked = false;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
		}

		/// <summary>
		///  Sperrt einen Layer
		/// </summary>
		/// <param name="layer_name">Name des zu sperrenden Layers</param>
		internal static bool dtLock_layer(this Document _doc, Database _db, string layer_name)
		{
			bool p_responc = false;

			// make uppercase
			layer_name = layer_name.ToUpper();

			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							// The method also requires the layer to be unlocked, so it returns
							// false for a layer that is already locked as well as for a missing
							// one.
							if (_ltr.Name.ToUpper() == layer_name && !_ltr.IsLocked)
							{
								_ltr.UpgradeOpen();
								_ltr.IsLocked = true;
								p_responc = true;
								break;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			return p_responc;
		}

		/// <summary>
		///  Entsperrt einen Layer
		/// </summary>
		/// <param name="layer_name">Name des zu entsperrenden Layers</param>
		internal static bool dtUnlock_layer(this Document _doc, Database _db, string layer_name)
		{
			bool p_responc = false;

			// make uppercase
			layer_name = layer_name.ToUpper();

			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							// Returns true only when a locked layer of that name was found and
							// unlocked; an already unlocked layer gives false.
							if (_ltr.Name.ToUpper() == layer_name && _ltr.IsLocked)
							{
								_ltr.UpgradeOpen();
								_ltr.IsLocked = false;
								p_responc = true;
								break;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			return p_responc;
		}

		/// <summary>
		/// Schaltett alle Layer ein
		/// </summary>
		internal static void dtOn_all_layer(this Document _doc, Database _db)
		{
			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							if (_ltr.IsOff)
							{
								_ltr.UpgradeOpen();
								_ltr.IsOff = false;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
		}

		/// <summary>
		/// Schaltett den Layer ein
		/// </summary>
		/// <param name="layer_name">Layername</param>
		internal static bool dtOn_layer(this Document _doc, Database _db, string layer_name)
		{
			bool p_responc = false;

			// make uppercase
			layer_name = layer_name.ToUpper();

			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							 _ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							// Returns true only when the layer was off; a layer that is already on
							// gives false.
							if (_ltr.Name.ToUpper() == layer_name && _ltr.IsOff)
							{
								_ltr.UpgradeOpen();
								_ltr.IsOff = false;
								p_responc = true;
								break;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			return p_responc;
		}

		/// <summary>
		/// Schaltet alle Layer aus
		/// </summary>
		internal static void dtOff_all_layer(this Document _doc, Database _db)
		{
			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							// This includes the current layer; there is no exception for it.
							if (_ltr.IsOff == false)
							{
								_ltr.UpgradeOpen();
								_ltr.IsOff = true;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
		}


		/// <summary>
		/// Tauen aller Layer
		/// </summary>
		internal static void dtTauen_all_layer(this Document _doc, Database _db)
		{
			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);							
							// Each layer is changed only when its state differs, so layers that
							// are already thawed are never opened for write.
							if (_ltr.IsFrozen)
							{
								_ltr.UpgradeOpen();
								_ltr.IsFrozen = false;
							}
						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
		}

		/// <summary>
		/// Frieren aller Layer
		/// </summary>
		internal static void dtFrieren_all_layer(this Document _doc, Database _db)
		{
			try
			{
				// aktuelle Zeichnung und die Zeichnungsdatei / Datenbank:
				using (_doc.LockDocument())
				{
					LayerTable _lt = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					foreach (ObjectId layerId in _lt)
					{
						LayerTableRecord _ltr = null;
						try
						{
							_ltr = (LayerTableRecord)layerId.Open(OpenMode.ForRead);
							// There is no exception for the current layer here either; a layer
							// that cannot be frozen throws and is skipped by the empty catch.
							if (_ltr.IsFrozen == false)
							{
								_ltr.UpgradeOpen();
								_ltr.IsFrozen = true;
							}

						}
						catch { }
						finally
						{
							if (_ltr != null) _ltr.Close();
						}
					}
					_lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
		}


		/// <summary>
		/// gets ObjektId of an layer , 
		/// </summary>
		/// <param name="_doc">current AutoCAD document</param>
		/// <param name="_db">current databse</param>
		/// <param name="LayName">layer to search for, note: this is <b>NOT</b> case sesitive eg Premonition == premonition</param>
		/// <returns>ObjectId of the layer, if layer couldnt be found returns ObjectId.Null</returns>
		internal static ObjectId dtGetLayerObjByName(this Document _doc,Database _db, string LayName)
		{
			ObjectId layId;
			layId = ObjectId.Null;

			// A blank name returns ObjectId.Null without touching the layer table.
			if (LayName.Trim() != "")
			{
				// The existence check ignores case, but the indexer below is given the name as
				// passed.
				if (_doc.dtLayer_exists(LayName))
				{
					LayerTable layTbl = (LayerTable)_db.LayerTableId.Open(OpenMode.ForRead);
					layId = layTbl[LayName];
					layTbl.Close();
				}
			}
			return layId;
		}


		/// <summary>
		/// Creates an AutoCAD layer 
		/// </summary>
		/// <param name="layer_name">Desired layer name</param>
		/// <param name="layer_color">Layer's color</param>
		/// <param name="LinienType">Layer's line type</param>
		/// <param name="_LayerObjId">Out ObjektId of the AutoCAD layer</param>
		/// <returns>TRUE if success, otherwise false</returns>
		internal static bool dtLayerCreate(this Document _doc, Database _db, string layer_name, int layer_color, string LinienType, out ObjectId _LayerObjId)
		{
			// The out id starts as Null, so every path that fails returns it as Null.
			_LayerObjId = ObjectId.Null;
			bool p_responc = false;

			try
			{
				// An existing layer is not recreated; its id is looked up and the result is true,
				// with color and linetype left as they are.
				Boolean layCheck = _doc.dtLayer_exists(layer_name);
				if (!layCheck)
				{
					using (_doc.LockDocument())
					{
						LayerTableRecord _ltr = new LayerTableRecord();
						Autodesk.AutoCAD.DatabaseServices.TransactionManager _tm = _db.TransactionManager;
						Transaction _tr = _tm.StartTransaction();
						using (_tr)
						{
							// extrahiere die Layers
							ObjectId Id_LayerTable = _db.LayerTableId;

							// oeffne die Layertabelle fuer Schreibvorgaenge
							LayerTable _lt = null;
							try
							{
								_lt = Id_LayerTable.Open(OpenMode.ForRead) as LayerTable;


								// vergebe einen layernamen
								_ltr.Name = layer_name;

								// vergebe die layerfarbe
								_ltr.Color = Autodesk.AutoCAD.Colors.Color.FromColorIndex(Autodesk.AutoCAD.Colors.ColorMethod.ByAci, (short)layer_color);
								try
								{
									// fuege den neuen layer der Tabelle hinzu

									try
									{
										_lt.UpgradeOpen();
										_lt.Add(_ltr);
										// The id is read back by name once the record is in the
										// table; p_responc becomes true only after the add and
										// this lookup succeed.
										_LayerObjId = _lt[layer_name];
										p_responc = true;
									}
									catch { }
									
								}
								finally
								{
									// The new record is closed and disposed in every case, even
									// when the add failed and the record is not in the database.
									_ltr.Close();
									_ltr.Dispose();
								}
							}
							catch { }
							finally
							{
								if (_lt != null)
								{
									_lt.Close();
									_lt.Dispose();
								}
							}
							// schliesse die Tabelle und bestaetige alle bisherigen Aktionen

							_tr.Commit();
						}
						_tm.Dispose();


					}
				}
				else
				{
					_LayerObjId = _doc.dtGetLayerObjByName(_db, layer_name);
					p_responc = true;
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Fehler! " + ex.Message);
			}
			return p_responc;
		}


		/// <summary>
		/// Moves the objects from a layer to another layer
		/// </summary>
		/// <param name="_ltr">Layer</param>
		/// <param name="_tr">transaction</param>
		/// <param name="_MoveToLayerName">Name of the layer where to move object from layer</param>
		internal static void dtLayerMergeTo(this LayerTableRecord _ltr,Transaction _tr,string _MoveToLayerName)
		{
			// The target layer is resolved or added by name first, so the id overload below always
			// receives a layer id.
			ObjectId MoveToLayerId = _Database.dtAddLayer(_ltr.Database, _tr, _MoveToLayerName);
			_ltr.dtLayerMergeTo(_tr, MoveToLayerId);
		}

		/// <summary>
		/// Moves the objects from a layer to another layer
		/// </summary>
		/// <param name="_ltr">Layer</param>
		/// <param name="_tr">transaction</param>
		/// <param name="_MoveToLayerName">Name of the layer where to move object from layer</param>
		/// <param name="_EntityIdsForChangeLayer">EntityIds , that will be moved if there are on the merge layer</param>
		internal static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr,string _MoveToLayerName, ObjectIdCollection _EntityIdsForChangeLayer)
		{
			ObjectId MoveToLayerId = _Database.dtAddLayer(_ltr.Database, _tr, _MoveToLayerName);
			_ltr.dtLayerMergeTo(_tr,MoveToLayerId,_EntityIdsForChangeLayer);
		}

		/// <summary>
		/// Moves the objects from a layer to another layer
		/// </summary>
		/// <param name="_ltr">Layer</param>
		/// <param name="_tr">transaction</param>
		/// <param name="_MoveToLayerId">ObjectId of the layer where to move object from layer</param>
		internal static void dtLayerMergeTo(this LayerTableRecord _ltr,Transaction _tr, ObjectId _MoveToLayerId)
		{
			// This overload considers every object id that dtGetAllObjectIds returns for the
			// layer's database; the entity loop checks which ones are on _ltr.
			_ltr.dtLayerMergeTo(_tr, _MoveToLayerId, _Database.dtGetAllObjectIds(_ltr.Database, _tr));
		}

		/// <summary>
		/// Moves the objects from a layer to another layer (if the currect object is on the _ltr)
		/// </summary>
		/// <param name="_ltr">Layer</param>
		/// <param name="_tr">transaction</param>
		/// <param name="_MoveToLayerId">ObjectId of the layer where to move object from layer</param>
		/// <param name="_EntityIdsForChangeLayer">EntityIds , that will be moved if there are on the merge layer</param>
		internal static void dtLayerMergeTo(this LayerTableRecord _ltr, Transaction _tr, ObjectId _MoveToLayerId, ObjectIdCollection _EntityIdsForChangeLayer)
		{
			// Each id is opened through the transaction and cast to Entity; an id of a non-entity
			// object throws the InvalidCastException here, outside the try, and that ends the
			// whole loop.
			Entity _Ent;
			foreach (ObjectId _Id in _EntityIdsForChangeLayer)
			{
				_Ent = (Entity)_tr.GetObject(_Id, OpenMode.ForRead);
				try
				{
					// Layer names are compared without regard to case, so an entity on "WALL" also
					// matches a layer record named "Wall"; only entities that sit on _ltr right
					// now are moved.
					if (_Ent.Layer.ToUpper() == _ltr.Name.ToUpper())
					{
						_Ent.UpgradeOpen();
						_Ent.LayerId = _MoveToLayerId;
					}
				}
				catch { }
				_Ent.Close();
			}
		}
	}
}
