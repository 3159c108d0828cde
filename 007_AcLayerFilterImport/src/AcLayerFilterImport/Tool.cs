/*
 * Imports layer filters and layer groups from another drawing into the active AutoCAD drawing, and
 * can also list the active drawing's filter tree on the command line. RunLayerFilterImport asks
 * for a DWG file. ImportLayerFilterFromDrawing then reads a temp copy of it into a side database
 * and can first clone all of its layers. It rebuilds the source filter tree bottom-up as new
 * LayerFilter and LayerGroup objects and adds the top-level ones to the active tree by name. Group
 * members are remapped by layer name to ids from GetAllLayer, which is why layers are imported
 * before that table is built. Static fields carry state between calls: _LayerFiltersExist counts
 * what the recursive lister visits, and _FoundedLayerFilter holds the last search result, so each
 * must be reset or read right around the call that sets it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.LayerManager;
using System.Windows.Forms;
using System.Windows;
using System.IO;


namespace  AcLayerFilterImport
{
    /// <summary>
    /// Command host deriving from acMain.acMain. Every member is static and shares the fields
    /// below, so calls are not independent of each other.
    /// </summary>
    class Tool : acMain.acMain 
	{
        /// <summary>
        /// Settings instance set by RunTool; RunLayerFilterImport reads its own local copy instead.
        /// </summary>
        internal static Properties.Settings _Settings;
        /// <summary>
        /// Running count of filters visited by RecurseLayerFilter(LayerFilter, int). Callers set it
        /// to 0 before each walk and read it right after.
        /// </summary>
        internal static int _LayerFiltersExist = 0;
        /// <summary>
        /// Result slot of SearchLayerFilter: null when nothing matched, otherwise the last
        /// case-insensitive name match. CreateLayerFilter also reassigns it while walking up a
        /// branch.
        /// </summary>
        internal static LayerFilter _FoundedLayerFilter;
        /// <summary>
        /// Gates the found/not-found message in LayerExist; it starts false and nothing shown sets
        /// it.
        /// </summary>
        private static bool _MessagesShow = false;
        /// <summary>
        /// Set from the yes/no prompt in ImportLayerFilterFromDrawing. When true, all source layers
        /// are cloned before the filters are rebuilt.
        /// </summary>
        private static bool _ImportLayer = true;
        /// <summary>
        /// Loads the settings, runs _myInit and ConfigTemplate.SelectConfig with the editor, then
        /// continues with the database overload on ToolMain.mInitialize._db.
        /// </summary>
        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
			_Settings = Properties.Settings.Default;

			_myInit();
            ConfigTemplate.SelectConfig(ToolMain.mInitialize._ed);
           RunTool(ToolMain.mInitialize._db);

			
        }
        /// <summary>
        /// Execute on active Database
        /// </summary>
        /// <param name="_db"></param>
        public static void RunTool(Database _db)
        {
			_Settings = Properties.Settings.Default;

			using (Transaction myT = _db.TransactionManager.StartTransaction())
			{
				myT.Commit();
			}
        }
		/// <summary>
		/// Import entry point: a cancelled dialog ends the command without touching the drawing.
		/// </summary>
		public static void RunLayerFilterImport()
		{
            _myInit();

			Properties.Settings _Settings = Properties.Settings.Default;

			OpenFileDialog openFile = new OpenFileDialog(); //Datei definieren
			// The dialog starts at the saved path only when that path is not the "--" value and
			// the file still exists.
			if(_Settings.LastFile != "--" && File.Exists(_Settings.LastFile))
				openFile.FileName=_Settings.LastFile;
			openFile.Filter = "AutoCAD Zeichnung | *.dwg";
            openFile.DefaultExt = ".dwg";
			openFile.Multiselect = false;
			String _OpenFileName="";
			if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				_OpenFileName = openFile.FileName;
				// The chosen path is saved before importing, so the next dialog offers it again
				// even if the import fails.
				_Settings.LastFile = _OpenFileName;
				_Settings.Save();

				ImportLayerFilterFromDrawing(_OpenFileName);
			}
		}
		/// <summary>
		/// List Layerfilter on prompt
		/// </summary>
		public static void RunLayerFilterListe()
		{
            _myInit();

			LayerFilterTree _LayerFilterTree = ToolMain.mInitialize._db.LayerFilters;
			LayerFilterCollection lfc = _LayerFilterTree.Root.NestedFilters;
			// Reset the shared counter so the walk counts from zero; the walk also prints each
			// filter indented by its depth.
			_LayerFiltersExist = 0;
			RecurseLayerFilter(_LayerFilterTree.Root,0);
		}


        #region ImportFromDrawing
        private static bool ImportLayerFilterFromDrawing( string fileName)
		{
			PromptKeywordOptions pKeyOpts = new PromptKeywordOptions("\nLayer für Gruppenfilter importieren?");
			pKeyOpts.Keywords.Add("Ja");
			pKeyOpts.Keywords.Add("Nein");
			pKeyOpts.AppendKeywordsToMessage = true;
			pKeyOpts.AllowNone = true;
			pKeyOpts.Keywords.Default = "Ja";
    
			PromptResult pKeyRes = ToolMain.mInitialize._ed.GetKeywords(pKeyOpts);
			// Only an explicit "Nein" turns layer import off, so pressing Enter or choosing "Ja"
			// keeps it on.
			if (pKeyRes.StringResult == "Nein")
			{
				_ImportLayer = false;
			}
			else
			{
				_ImportLayer = true;
			}

			bool retVal = false;
			// If the file does not exist, nothing is read and false is returned.
			if (File.Exists(Convert.ToString(fileName)))
			{
				string tempPath = Path.GetTempPath();
				if (!tempPath.EndsWith("\\"))
					tempPath = tempPath + "\\";
				// The source is read from a copy in the temp folder under an eight-character
				// random name, and that copy is deleted at the end.
				string tempNam = GenPass();

				tempNam = tempPath + tempNam + ".dwg";

				File.Copy(fileName, tempNam);

				// Lock the active document for the whole import, since layers and the filter tree
				// of the active database are changed below.
				Autodesk.AutoCAD.ApplicationServices.DocumentLock docLock =  Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.LockDocument();

				// Side database without default objects, filled only by ReadDwgFile and disposed
				// with the using block.
				using (Database sourceDb = new Database(false, false))
				{			
					ToolMain.mInitialize._ed.WriteMessage(fileName + ".. gefunden.");

					try
					{
						// Dwg einlesen
						sourceDb.ReadDwgFile(tempNam, FileShare.Read, true, "");
						// Layers come first so that the name-to-id table built next already
						// contains the imported layers for group remapping.
						if (_ImportLayer)
						{
							ImportAllLayerFromDrawing(sourceDb);
						}


						//Alle Layer holen
						Hashtable _AllLayer = GetAllLayer();

						// fileName is a Drawing file that exists
						using (Transaction myT = sourceDb.TransactionManager.StartTransaction())
						{

							//Structur im Aktiven Dokument lesen
							LayerFilterTree _CurrLayerFilterTree;
							LayerFilterTree _NewLayerFilterTree;
							_NewLayerFilterTree = sourceDb.LayerFilters;

							LayerFilter _ACTLayerFilter = _NewLayerFilterTree.Root;
							List<LayerFilter> _ListALL = new List<LayerFilter>();
							List<LayerFilter> _deepestLF = new List<LayerFilter>();
							// Flatten the source tree below its root, then split off the leaves
							// (filters with no nested filters) as the first working set. After
							// this, _ListALL holds only inner nodes.
							LayerFilterRecurse(_ACTLayerFilter, _ListALL);
							foreach (LayerFilter myLF in _ListALL)
							{
								if (myLF.NestedFilters.Count == 0)
								{
									_deepestLF.Add(myLF);
								}
							}
							foreach (LayerFilter myLF in _deepestLF)
							{
								_ListALL.Remove(myLF);
							}
				
							// _HTLFNew maps each source parent, or a boxed 0 for a null parent, to
							// the source children handled under it. _HTLF maps a source filter to
							// its clone, holding only clones not yet attached under a cloned
							// parent.
							Hashtable _HTLFNew = new Hashtable();

							Hashtable _HTLF = new Hashtable();
							
							// Bottom-up pass: each round handles the working set grouped by
							// parent. Every parent seen for the first time joins the next round,
							// so rounds continue until one queues no new parent.
							while (_deepestLF.Count > 0)
							{
								List<LayerFilter> _NextLFList = new List<LayerFilter>();
								while (_deepestLF.Count > 0)
								{
									// Take the first waiting filter and its parent; all waiting
									// siblings with the same parent object are handled in this
									// same step.
									LayerFilter _PLF = _deepestLF[0].Parent;
									object _ACTREF = null;

									//Parent vorhanden
									if (_PLF != null)
									{
										// Dynamically generated parents get no clone; their
										// children stay in _HTLF as candidates for the root of the
										// active tree.
										if (!(_PLF).DynamicallyGenerated)
										{

											if (_PLF != null)
											{

												//Parent-Referenz vorhanden, wenn Paren im hash vorhanden
												if (_HTLF.Contains(_PLF))
												{
													_ACTREF = (LayerFilter)_HTLF[_PLF];
												}
												else
												{
													// Clone the parent as a plain LayerFilter by name
													// and expression. If that throws and the source is a
													// LayerGroup, a LayerGroup clone is built instead;
													// otherwise the parent gets no clone.
													try
													{
														_ACTREF = new LayerFilter();
														((LayerFilter)_ACTREF).Name = _PLF.Name;
														((LayerFilter)_ACTREF).FilterExpression = _PLF.FilterExpression;
														_HTLF.Add(_PLF, _ACTREF);
													}
													catch
													{
														//vorhandene Group wird zu Layer einzelnen filtern gemacht
														if (_PLF.GetType() == typeof(LayerGroup))
														{
															_ACTREF = new LayerGroup();
															(((LayerFilter)_ACTREF)).Name = _PLF.Name;
															try
															{
																LayerGroup _ftmp = _PLF as LayerGroup;
																LayerCollection ctmpLayerIds = _ftmp.LayerIds;
																// Group membership carries over by layer name: each
																// source layer's name is looked up in the active
																// drawing's table, and names missing there are
																// dropped from the group.
																foreach (ObjectId LayerID in ctmpLayerIds)
																{
																	Autodesk.AutoCAD.DatabaseServices.LayerTableRecord _TLR = (LayerTableRecord)myT.GetObject(LayerID, OpenMode.ForRead);
																	if (_AllLayer.Contains(_TLR.Name))
																	{
																		((LayerGroup)(_ACTREF)).LayerIds.Add((ObjectId)_AllLayer[_TLR.Name]);
																	}
																	_TLR.Close();
																}
															}
															catch
															{ }
															_HTLF.Add(_PLF, _ACTREF);
														}
														else
														{
															_ACTREF = null;
														}
													}
												}
											}
										} //wenn LF nicht dynamic geneated ist
									} //End with Parent

									//Child anhängen
									List<LayerFilter> _ASLF = new List<LayerFilter>();
									// A child already cloned in an earlier round brings its own
									// nested clones and is attached as it is. Otherwise a fresh
									// clone is built with the same rules used for the parent.
									_ASLF.Add(_deepestLF[0]);
									//Child-Referenz vorhanden, wenn Child im hash vorhanden
									if (_ACTREF != null && _HTLF.Contains(_deepestLF[0]))
									{
										((LayerFilter)_ACTREF).NestedFilters.Add((LayerFilter)_HTLF[_deepestLF[0]]);
									}
									else
									{
										object _ACTREFCHILD = null;
										try
										{
											_ACTREFCHILD = new LayerFilter();
											((LayerFilter)_ACTREFCHILD).Name = _deepestLF[0].Name;
											((LayerFilter)_ACTREFCHILD).FilterExpression = _deepestLF[0].FilterExpression;
										}
										catch
										{
											//vorhandene Group wird zu Layer einzelnen filtern gemacht
											if (_deepestLF[0].GetType() == typeof(LayerGroup))
											{
												_ACTREFCHILD = new LayerGroup();
												(((LayerFilter)_ACTREFCHILD)).Name = _deepestLF[0].Name;
												try
												{
													LayerGroup _ftmp = _deepestLF[0] as LayerGroup;
													LayerCollection ctmpLayerIds = _ftmp.LayerIds;
													foreach (ObjectId LayerID in ctmpLayerIds)
													{
														Autodesk.AutoCAD.DatabaseServices.LayerTableRecord _TLR = (LayerTableRecord)myT.GetObject(LayerID, OpenMode.ForRead);
														if (_AllLayer.Contains(_TLR.Name))
														{
															((LayerGroup)(_ACTREFCHILD)).LayerIds.Add((ObjectId)_AllLayer[_TLR.Name]);
														}
														_TLR.Close();
													}
												}
												catch
												{ }
											}
											else
											{
												_ACTREFCHILD = null;
											}
										}

										// With no usable parent clone, the child clone is kept in
										// _HTLF for a later round or the root step, even if it is
										// null. With a parent clone, it is attached directly and
										// not recorded in _HTLF.
										if (_PLF == null || _PLF.DynamicallyGenerated || _ACTREF == null)
										{
											if (!(_deepestLF[0] != null && _HTLF.Contains(_deepestLF[0])))
											{
												_HTLF.Add(_deepestLF[0], _ACTREFCHILD);
											}
										}
										else
										{

											//letztes Element ist vom Type LayerFilter
											if (_ACTREFCHILD != null)
											{
												if (_ACTREFCHILD.GetType() == typeof(LayerFilter))
												{
													((LayerFilter)_ACTREF).NestedFilters.Add((LayerFilter)_ACTREFCHILD);
												}
												else if (_ACTREFCHILD.GetType() == typeof(LayerGroup))
												{
													((LayerFilter)_ACTREF).NestedFilters.Add((LayerGroup)_ACTREFCHILD);
												}
											}
										} //End Child nicht vorhanden
									}


									// Remaining siblings with the same parent object go through
									// the same rules, so they end up under the same parent clone.
									for (int i = 1; i < _deepestLF.Count; i++)
									{
										if (_deepestLF[i].Parent == _PLF)
										{
											_ASLF.Add(_deepestLF[i]);

											//Child-Referenz vorhanden, wenn Child im hash vorhanden
											if (_ACTREF != null && _HTLF.Contains(_deepestLF[i]))
											{
												((LayerFilter)_ACTREF).NestedFilters.Add((LayerFilter)_HTLF[_deepestLF[i]]);
											}
											else
											{
												object _ACTREFCHILD = null;
												try
												{
													_ACTREFCHILD = new LayerFilter();
													((LayerFilter)_ACTREFCHILD).Name = _deepestLF[i].Name;
													((LayerFilter)_ACTREFCHILD).FilterExpression = _deepestLF[i].FilterExpression;
												}
												catch
												{
													//vorhandene Group wird zu Layer einzelnen filtern gemacht
													if (_deepestLF[i].GetType() == typeof(LayerGroup))
													{
														_ACTREFCHILD = new LayerGroup();
														(((LayerFilter)_ACTREFCHILD)).Name = _deepestLF[i].Name;
														try
														{
															LayerGroup _ftmp = _deepestLF[i] as LayerGroup;
															LayerCollection ctmpLayerIds = _ftmp.LayerIds;
															foreach (ObjectId LayerID in ctmpLayerIds)
															{
																Autodesk.AutoCAD.DatabaseServices.LayerTableRecord _TLR = (LayerTableRecord)myT.GetObject(LayerID, OpenMode.ForRead);
																if (_AllLayer.Contains(_TLR.Name))
																{
																	((LayerGroup)(_ACTREFCHILD)).LayerIds.Add((ObjectId)_AllLayer[_TLR.Name]);
																}
																_TLR.Close();
															}
														}
														catch
														{ }
													}
													else
													{
														_ACTREFCHILD = null;
													}
												}


												if (_ACTREFCHILD != null)
												{
													if (_PLF == null || _PLF.DynamicallyGenerated)
													{
														if (!(_deepestLF[i] != null && _HTLF.Contains(_deepestLF[i])))
														{
															_HTLF.Add(_deepestLF[i], _ACTREFCHILD);
														}
													}
													else
													{
														if (_ACTREF != null)
														{

															//letztes Element ist vom Type LayerFilter
															if (_ACTREFCHILD.GetType() == typeof(LayerFilter))
															{
																((LayerFilter)_ACTREF).NestedFilters.Add((LayerFilter)_ACTREFCHILD);
															}
															else if (_ACTREFCHILD.GetType() == typeof(LayerGroup))
															{
																((LayerFilter)_ACTREF).NestedFilters.Add((LayerGroup)_ACTREFCHILD);
															}
														}
														else
														{
															if (!(_deepestLF[i] != null && _HTLF.Contains(_deepestLF[i])))
															{
																_HTLF.Add(_deepestLF[i], _ACTREFCHILD);
															}
														}
													} //End Child nicht vorhanden
												}
											}//End Child nicht vorhanden
										} //End List auf dem gleichen Level
									}

									// Removing the handled filters lets the inner loop end once
									// every waiting filter of this round has been placed.
									foreach (LayerFilter myLF in _ASLF)
									{
										_deepestLF.Remove(myLF);
									}

									//wenn Parent ohne Referenz-Dependency importiert wird, ist es auf der root-ebene
									if (_PLF == null && _HTLFNew.Contains(0))
									{
										// Filters without a parent collect under key 0; a later
										// null-parent group is merged into that list.
										List<LayerFilter> _LF = (List<LayerFilter>)_HTLFNew[0];
										_ASLF.AddRange(_LF);
										_HTLFNew[0] = _ASLF;
									}
									else if (_PLF == null)
									{
										_HTLFNew.Add(0, _ASLF); //hält die neuen LF's
									}
									else
										if (_HTLFNew.Contains(_PLF))
										{
											// A parent already recorded gets the new children
											// merged in and is not queued again, so each parent
											// enters the working set once.
											List<LayerFilter> _LF = (List<LayerFilter>)_HTLFNew[_PLF];
											_ASLF.AddRange(_LF);
											_HTLFNew[_PLF] = _ASLF;
										}
										else
										{
											_HTLFNew.Add(_PLF, _ASLF); // hält die neuen LF's
											// On first sight the parent is queued for the next
											// round, where it is handled as a child of its own
											// parent.
											_NextLFList.Add(_PLF);
										}
								} //End lista mit laufenden LF abarbeiten
								foreach (LayerFilter myLF in _NextLFList)
								{
									_deepestLF.Add(myLF);
								}
							} //End structur hash füllen
				
							//hashtable abarbeiten für tiefste Element
							//Aktuelle DB Struktur holen
							_CurrLayerFilterTree = ToolMain.mInitialize._db.LayerFilters;
				
							//nach Root ansetzen und Filter hinzufügen
							LayerFilterCollection currLayerFilterCollection = _CurrLayerFilterTree.Root.NestedFilters;

							_LayerFiltersExist = 0;
							// Count the filters already in the active tree before anything is
							// added; this walk also echoes the tree to the command line.
							RecurseLayerFilter(_CurrLayerFilterTree.Root,0);
							int _OldLayerFilters = _LayerFiltersExist;
				
							//Parent ohne reference
							foreach (object _OblL in _HTLF.Keys)
							{
								if (_HTLF[_OblL] != null)
								{
									// The exact type comparison places only values that are
									// exactly LayerFilter or exactly LayerGroup; null values are
									// skipped above.
									if (_HTLF[_OblL].GetType() == typeof(LayerFilter))
									{
										LayerFilter _ILFA = (LayerFilter)_HTLF[_OblL];
										if (_ILFA.Parent == null)
										{
											try
											{
												SearchLayerFilter(_ILFA.Name, _CurrLayerFilterTree.Root);
												if (_FoundedLayerFilter == null)
												{
													currLayerFilterCollection.Add(_ILFA);
													ToolMain.mInitialize._ed.WriteMessage("\n" + _ILFA.Name + "\t\tadded");
												}
												else
												{
													ToolMain.mInitialize._ed.WriteMessage("\n" + _ILFA.Name + "\t\tNOT added(exist)");
												}
											}
											catch
											{
												ToolMain.mInitialize._ed.WriteMessage("\n" + _ILFA.Name + "\t\tNOT added");		
											}
										}
									}
									else if (_HTLF[_OblL].GetType() == typeof(LayerGroup))
									{
										LayerGroup _ILGR = (LayerGroup)_HTLF[_OblL];
										if (_ILGR.Parent == null)
										{
											try
											{
												SearchLayerFilter(_ILGR.Name, _CurrLayerFilterTree.Root);
												if (_FoundedLayerFilter == null)
												{
													currLayerFilterCollection.Add(_ILGR);
													ToolMain.mInitialize._ed.WriteMessage("\n" + _ILGR.Name + "\t\tadded");
												}
												else
												{
													ToolMain.mInitialize._ed.WriteMessage("\n" + _ILGR.Name + "\t\tNOT added(exist)");
												}
											}
											catch
											{
												ToolMain.mInitialize._ed.WriteMessage("\n" + _ILGR.Name + "\t\tNOT added");		
											}
										}
									}
								}
							}

							// Changes to the tree take effect only once it is assigned back to the
							// database's LayerFilters property.
							ToolMain.mInitialize._db.LayerFilters = _CurrLayerFilterTree;
							// AUDIT with fixing is queued through SendStringToExecute, so it runs
							// after this command returns, not at this point.
							ToolMain.mInitialize._doc.SendStringToExecute("(command \"_.audit\" \"_y\") ", true, false, false);
				
							_LayerFiltersExist = 0;
				
							// Recount after adding: for example, 5 filters before and 8 after
							// reports "8 Layerfilters found - New by copy 3".
							RecurseLayerFilter(_CurrLayerFilterTree.Root, 0);
							ToolMain.mInitialize._ed.WriteMessage("\n" + _LayerFiltersExist.ToString() + " Layerfilters found -  New by copy " + (_LayerFiltersExist - _OldLayerFilters).ToString() + " from " + fileName + ".");
				
							myT.Commit();
						}
					}
					catch(System.Exception Ex)
					{
						// Any failure while reading, importing layers or rebuilding filters lands
						// here and is only reported in the editor.
						retVal = false;
						ToolMain.mInitialize._ed.WriteMessage( "\nError during copy: " + Ex.Message);
					}
				}
				// The lock is released here once the import has finished or failed, followed by
				// the temp-file delete.
				docLock.Dispose();
				//Temp-Datei löschen
				try
				{
					// Delete errors are ignored, which leaves the copy in the temp folder.
					System.IO.File.Delete(tempNam);
				}
				catch
				{}
			}
			return retVal;
		}

		/// <summary>
		/// List all layer in the actual document in Hashtable (key:Layername,value:Layer-ID On success
		/// Empty Hashtable on failure
		/// </summary>
		/// <returns></returns>
		public static Hashtable GetAllLayer()
		{
			// Each record is opened with ObjectId.Open and closed in finally. A failing record,
			// including a duplicate key, is skipped silently, and keys are exact names, so lookups
			// are case-sensitive. After an outer error, whatever was collected so far is returned.
			Hashtable _LayerString = new Hashtable();
			try
			{
				using (Transaction myT = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
				{
					LayerTable lt = (LayerTable)myT.GetObject(ToolMain.mInitialize._db.LayerTableId, OpenMode.ForRead);

					LayerTableRecord ltr = null;
					foreach (ObjectId id in lt)
					{
						ltr = null;
						try
						{
							ltr = (LayerTableRecord)id.Open(OpenMode.ForRead);
							_LayerString.Add(ltr.Name, id);
						}
						catch
						{
						}
						finally
						{
							if (ltr != null)
								ltr.Close();
						}


					}
					lt.Close();
				}
			}
			catch (Autodesk.AutoCAD.Runtime.Exception Ex)
			{
				ToolMain.mInitialize._ed.WriteMessage("Fehler! " + Ex.Message);
			}
			catch (System.Exception Ex)
			{
				ToolMain.mInitialize._ed.WriteMessage("Fehler! " + Ex.Message);
			}

			return _LayerString;
		}

		/// <summary>
		/// Die Funktion überprüft ob der Übergebene Layer im Dokument vorhanden ist
		/// </summary>
		/// <param name="Layername"></param>
		/// <returns>Ja oder Nein</returns>
		public static bool LayerExist(string Layername)
		{
			string s = "\nLayer \"" + Layername + "\" ";
			bool retVal=false;

			LayerTable myLayTbl = null;
			try
			{
				myLayTbl = (LayerTable)ToolMain.mInitialize._db.LayerTableId.Open(OpenMode.ForRead);
				// The name indexer throws when no such layer exists, and the empty catch turns
				// that into false.
				ObjectId myID = myLayTbl[Layername];
				if(!myID.IsNull)
				{
					retVal=true;
				}
			}
			catch{}
			finally 
			{ 
				if (myLayTbl!=null)
					myLayTbl.Close(); 
			}

			if(!retVal)
				s+=" NICHT ";
			s+="gefunden.";

			// The message is written only when _MessagesShow is set.
			if(_MessagesShow)
				ToolMain.mInitialize._ed.WriteMessage( s);
			return retVal;
		}
		/// <summary>
		/// Generates a random name of eight characters
		/// </summary>
		/// <returns></returns>
		public static string GenPass()
		{
			// The loop runs from 0 through length inclusive, so 7 yields eight characters.
			int length = 7;
			// The three pieces make a 61-character set; some letters occur twice.
			string _charSet="axfthnkolsxdfvbhjnztwdse";
			_charSet += "0123456789";
			_charSet+= "QSCFTZJMKOPAYDCGBJMLIHZFRSW";
			string password = "";

			// Both the seed and the range offset come from the low 32 bits of the tick count,
			// which may be negative.
			int base2 = (int)DateTime.Now.Ticks;
			int len = base2 + _charSet.Length;

			Random random = new Random(base2);
			for (int pos = 0; pos <= length;pos++)
			{
				// Next returns a value in [base2, base2 + 61), and subtracting base2 gives an
				// index from 0 to 60. For example, with base2 = 1000, a draw of 1005 picks
				// character 5.
				int _ACTPOS = random.Next(base2,len);
				password += _charSet.Substring(_ACTPOS - base2, 1);
			}
			return password;
		}
		/// <summary>
		/// Copy ALL Layers from tthe other Dwg-Db to the actual drawing.
		/// </summary>
		/// <param name="sourceDb"></param>
		/// <returns>True on success false on failure</returns>
		static private bool ImportAllLayerFromDrawing(Database sourceDb)
		{
			bool returnValue = false;
			try
			{
				// Create a list of all layer in the drawing to be imported.
				ObjectIdCollection layersToClone = new ObjectIdCollection();

				// Start a transaction in the source drawing.
				TransactionManager tmSourceDb = sourceDb.TransactionManager;
				// Collect the ids of every record in the source layer table, read-only.
				using (tmSourceDb.StartTransaction())
				{
					LayerTable lt = (LayerTable)tmSourceDb.GetObject(sourceDb.LayerTableId, OpenMode.ForRead, false);

					// Add the name of each layer in the drawing to the list.
					foreach (ObjectId ltrId in lt)
					{
						LayerTableRecord ltr = (LayerTableRecord)tmSourceDb.GetObject(ltrId, OpenMode.ForRead, false);
						layersToClone.Add(ltrId);
						ltr.Dispose();
					}
				}

				// Clone the layers from the source drawing ineo the current drawing-
				// duplicating and overwriting any matching names.
				if (layersToClone.Count > 0)
				{
					IdMapping mapping = new IdMapping();
					// With DuplicateRecordCloning.Replace, a source layer overwrites any
					// same-named layer in the active drawing.
					sourceDb.WblockCloneObjects(layersToClone, ToolMain.mInitialize._db.LayerTableId, mapping, DuplicateRecordCloning.Replace, false);
					returnValue = true;
				}
				// Printed even when the source had no layers, in which case the count is 0 and
				// false is returned.
				ToolMain.mInitialize._ed.WriteMessage("\nCopied " + layersToClone.Count + " layers from to the current drawing.");

			}
			catch (Autodesk.AutoCAD.Runtime.Exception Ex)
			{
				// Only AutoCAD runtime exceptions are caught here; others reach the caller's catch
				// in ImportLayerFilterFromDrawing.
				returnValue = false;
				ToolMain.mInitialize._ed.WriteMessage("\nError during copy: " + Ex.Message);
			}

			return returnValue;
		}

		/// <summary>
		/// Order all LayerFilter in a Hashtable by layerfilterchain
		/// </summary>
		/// <param name="_deepestLF">List of LayerFilter</param>
		/// <param name="_ListALL">All LayerFilters</param>
		/// <returns>Hashtable with the structure of the LayerFilter</returns>
		private static Hashtable GetStructure(List<LayerFilter> _deepestLF, List<LayerFilter> _ListALL)
		{
			// Groups the given filters by parent and empties the input list as it goes. For
			// example, [A1, A2, B1] with parents A, A and B yields {A: [A1, A2], B: [B1]}.
			Hashtable _Struct = new Hashtable();
			while (_deepestLF.Count > 0)
			{
				LayerFilter _PLF = _deepestLF[0].Parent;
				List<LayerFilter> _ASLF = new List<LayerFilter>();
				_ASLF.Add(_deepestLF[0]);
				for (int i = 1; i < _deepestLF.Count; i++)
				{
					if (_deepestLF[i].Parent == _PLF)
					{
						_ASLF.Add(_deepestLF[i]);
					}
				}
				foreach (LayerFilter _LF in _ASLF)
				{
					_deepestLF.Remove(_LF);
				}
								
				_Struct.Add(_PLF, _ASLF);
			}

			return _Struct;
		}
		
		/// <summary>
		/// Recursive run sub-layerfolders and layerfilters
		/// </summary>
		/// <param name="_LF"></param>
		/// <param name="_LSTLF"></param>
		/// <returns></returns>
		private static List<LayerFilter> LayerFilterRecurse(LayerFilter _LF, List<LayerFilter> _LSTLF)
		{
			// Direct children are appended before recursing into each one, so Root with A(A1) and
			// B gives [A, B, A1]. The start filter is not included, and the same list instance is
			// returned.
			List<LayerFilter> _NextLF = new List<LayerFilter>();
			LayerFilterCollection currLFC = _LF.NestedFilters;

			System.Collections.IEnumerator e = currLFC.GetEnumerator();
			while (e.MoveNext()) //no next level
			{
				LayerFilter _LFNext = (LayerFilter)e.Current;
				_NextLF.Add(_LFNext);
				_LSTLF.Add(_LFNext);

			}
			foreach (LayerFilter _LFA in _NextLF)
			{
				_LSTLF = LayerFilterRecurse(_LFA, _LSTLF);
			}
			return _LSTLF;
		}

		/// <summary>
		/// Recursive create layerfilter
		/// </summary>
		/// <param name="_LF"></param>
		/// <param name="_PLF"></param>
		private static void RecurseLayerFilter(LayerFilter _LF, LayerFilter _PLF)
		{
			// For each nested filter, this prints its name, recreates it in the active drawing
			// through CreateLayerFilter with its own parent, then descends. The count is taken
			// once, before the loop.
			LayerFilterCollection currLFC = _LF.NestedFilters;

			int Sub_Num = currLFC.Count ;

			// Loop through all NestedLayerFilters of the RootLayerfilter
			System.Collections.IEnumerator e = currLFC.GetEnumerator();

			for (int i = 0; i < Sub_Num; i++)
			{
				LayerFilter _CurLF = currLFC[i];

				ToolMain.mInitialize._ed.WriteMessage("\n" + _CurLF.Name);
				CreateLayerFilter(_CurLF.Name, _CurLF.FilterExpression, _CurLF.Parent);
				RecurseLayerFilter(_CurLF, _CurLF.Parent);
			}
		}

		/// <summary>
		/// Recursiv create sub-layerfoldes
		/// </summary>
		/// <param name="_LF"></param>
		/// <param name="_level"></param>
		private static void RecurseLayerFilter(LayerFilter _LF, int _level)
		{
			// Get the NestedFilters property of the given LayerFilter
			LayerFilterCollection currLFC = _LF.NestedFilters;

			// Loop through all NestedLayerFilters of the RootLayerfilter
			System.Collections.IEnumerator e = currLFC.GetEnumerator();
			while (e.MoveNext()) //no next level
			{
				// Counts every filter below the start node but not the start node itself.
				_LayerFiltersExist++;

				object _PlaceHolder = e.Current;
				LayerFilter currLF = (LayerFilter)_PlaceHolder;
				string _Appenzer = "->";
				// One tab per level, so level 2 prints "\t\t->Name".
				for (int q = 0; q < _level; q++)
				{
					_Appenzer = "\t" + _Appenzer;
				}
				ToolMain.mInitialize._ed.WriteMessage("\n" + _Appenzer + currLF.Name);
				RecurseLayerFilter(currLF, _level + 1);
			}

		}

		/// <summary>
		/// Create a new LayerFilter
		/// </summary>
		/// <param name="_Name"></param>
		/// <param name="_FilterExpression"></param>
		/// <param name="_ParentLFilter"></param>
		/// 
		private static void CreateLayerFilter(string _Name, string _FilterExpression, LayerFilter _ParentLFilter)
		{
			
			// Only filters with a non-empty expression are created.
			if (!(_FilterExpression == ""))
			{
				// Any exception while building or placing the filter is swallowed, so a failure
				// leaves no message.
				try
				{
					LayerFilter _ILF = new LayerFilter();
					_ILF.Name = _Name;
					_ILF.FilterExpression = _FilterExpression;

					// A parent that has its own parent is not top-level, so the new filter goes
					// under the same-named filter in the active tree; otherwise it is added at the
					// root.
					if (_ParentLFilter != null && _ParentLFilter.Parent != null)
					{
						LayerFilterTree currLFT = ToolMain.mInitialize._db.LayerFilters;
						SearchLayerFilter(_ParentLFilter.Name, currLFT.Root);
						if (_FoundedLayerFilter != null)
						{
							List<LayerFilter> _LFList = new List<LayerFilter>();
							LayerFilterCollection currLFC = currLFT.Root.NestedFilters;
							int _DescentLevel = 0;
							// Collect the found filter and its ancestors, nearest first. For F
							// under P under root, this gives [F, P, root] with _DescentLevel 2.
							LayerFilter _ACTLF = _FoundedLayerFilter;
							_LFList.Add(_ACTLF);
							while (_ACTLF.Parent != null)
							{
								_DescentLevel++;
								_ACTLF = _ACTLF.Parent;
								_LFList.Add(_ACTLF);
							}
							// Step 0 adds the new filter to the found filter. Each later step
							// removes the previous chain node from its parent and adds that same
							// node back, so _ACTLF ends at the topmost ancestor.
							for (int i = 0; i <= _DescentLevel; i++)
							{
								if (i == 0)
								{
									_FoundedLayerFilter.NestedFilters.Add(_ILF);
								}
								else
								{
									_ACTLF = _LFList[i];
									_LFList[i].NestedFilters.Remove(_LFList[i - 1]);
									_LFList[i].NestedFilters.Add(_FoundedLayerFilter);
									_FoundedLayerFilter = _LFList[i];
								}
							}
							// The root collection is emptied and then refilled from the topmost
							// ancestor's nested filters, and any remove or add that fails is
							// ignored.
							int _Num = currLFC.Count;
							for (int i = 0; i < _Num; i++)
							{
								LayerFilter _tmp = currLFC[i];
								try
								{
									currLFC.Remove(_tmp);
								}
								catch
								{
								}
							}
							_Num = _ACTLF.NestedFilters.Count;
							for (int i = 0; i < _Num; i++)
							{
								LayerFilter _tmp = _ACTLF.NestedFilters[i];
								try
								{
									currLFC.Add(_tmp);
								}
								catch
								{
								}
							}
						}
						// Assign the tree back so the change takes effect.
						ToolMain.mInitialize._db.LayerFilters = currLFT;
					}
					else
					{
						//Aktuelle DB Struktur holen
						LayerFilterTree currLFT = ToolMain.mInitialize._db.LayerFilters;
						//nach Root ansetzen und Filter hinzufügen
						LayerFilterCollection currLFC = currLFT.Root.NestedFilters;
						currLFC.Add(_ILF);
						ToolMain.mInitialize._db.LayerFilters = currLFT;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Search a LayerFilter by its name
		/// </summary>
		/// <param name="_Name"></param>
		/// <param name="_lffilter"></param>
		private static void SearchLayerFilter(string _Name, LayerFilter _lffilter)
		{
			// Clear the previous result first, so a miss leaves null.
			_FoundedLayerFilter = null;
			RecurseSearchLayerFilter(_lffilter, _Name);
		}
		/// <summary>
		/// Recursive search LayerFilter
		/// </summary>
		/// <param name="_LF"></param>
		/// <param name="_Name"></param>
		private static void RecurseSearchLayerFilter(LayerFilter _LF, string _Name)
		{
			// Get the NestedFilters property of the given LayerFilter
			LayerFilterCollection currLFC = _LF.NestedFilters;

			// Loop through all NestedLayerFilters of the RootLayerfilter
			System.Collections.IEnumerator e = currLFC.GetEnumerator();
			while (e.MoveNext()) //no next level
			{
				object _PlaceHolder = e.Current;
				LayerFilter currLF = (LayerFilter)_PlaceHolder;
				// Names are compared case-insensitively through ToUpper. A match is stored without
				// searching its own children, but the scan continues, so the last match wins: with
				// "Wall" under A and "WALL" under B, and A before B, B's filter is kept.
				if (currLF.Name.ToUpper() == _Name.ToUpper())
				{
					_FoundedLayerFilter = currLF;
				}
				else
				{
					RecurseSearchLayerFilter(currLF, _Name);
				}
			}
		}
		#endregion
	}

}
