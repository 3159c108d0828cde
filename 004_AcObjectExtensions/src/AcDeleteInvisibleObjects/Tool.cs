/*
 * Erases every entity whose Visible flag is false from the block definitions of a drawing
 * database, inside one transaction. The RunTool(bool, bool) overload refreshes settings, runs
 * acMain._myInit and then works on mInitialize._db, while BatchTool calls RunTool(Database)
 * directly with a side database. The block table is walked once. Dynamic blocks with view states
 * record their anonymous block ids so those records are skipped when met later, and dynamic,
 * external, overlay and erased records are left alone. Model and paper space are ordinary block
 * table records, so their entities are included. The counts of examined and erased objects are
 * written to mInitialize._ed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Interop;

//AutoCADApplication
using Autodesk.AutoCAD.ApplicationServices;
//AutoCADDBObjects etc.
using Autodesk.AutoCAD.DatabaseServices;
//Bearbeitung von Standard-AutoCAD-Tabellen (LAYER, ... )
using Autodesk.AutoCAD.Colors;
using acGRX = Autodesk.AutoCAD.Runtime;
using acBrep = Autodesk.AutoCAD.BoundaryRepresentation;

//AutocadMathe 
using Autodesk.AutoCAD.Geometry;
using Rectangle = Autodesk.AutoCAD.Geometry.Rectangle3d;
using Line = Autodesk.AutoCAD.Geometry.Line3d;

//Mengen(Teile)Auswahl etc. pp
using Autodesk.AutoCAD.EditorInput;
using Rectangle2D = Autodesk.AutoCAD.EditorInput.PromptPointResult;

//Autocad Sperrfunktionen für Dokumente
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;

using RegAsm = System.Runtime.InteropServices.RegistrationServices;

using BlockTableRecord = Autodesk.AutoCAD.DatabaseServices.BlockTableRecord;

using System.Windows.Forms;

using System.Security.Permissions;

using AcObjectExtensions;     //Erweiterungsmethoden für AutoCADObjects
using acMain;

using mInitialize = AcDeleteInvisibleObjects.ToolMain.mInitialize;


namespace AcDeleteInvisibleObjects
{
    /// <summary>
    /// Derives from acMain.acMain, whose _myInit the interactive overload calls before running.
    /// </summary>
    class Tool : acMain.acMain
    {

        /// <summary>
        /// Set to Properties.Settings.Default at the start of both RunTool overloads.
        /// </summary>
        internal static AcDeleteInvisibleObjects.Properties.Settings _Settings;



        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {

            _Settings = AcDeleteInvisibleObjects.Properties.Settings.Default;

            //Settings aktualisieren
            acMain.acMain._myInit();

            // Works on whatever database mInitialize._db holds once _myInit has run.
            Tool.RunTool(mInitialize._db);

        }

        public static void RunTool(Database _db)
        {



            // _SumObjekte counts every id in a scanned record, erased ones included, while
            // _SumInvisible counts only the entities erased here. For example, a record with 10
            // ids, 2 already erased and 3 hidden entities gives 10 examined and 3 deleted.
            int _SumObjekte = 0;
            int _SumInvisible = 0;




            _Settings = AcDeleteInvisibleObjects.Properties.Settings.Default;


            using (Transaction _acTransCheckInvisi = _db.TransactionManager.StartTransaction())
            {
                using (BlockTable _acBLockTableCheck = _acTransCheckInvisi.GetObject(_db.BlockTableId, OpenMode.ForRead) as BlockTable)
                {

                    // Holds the ids of anonymous blocks belonging to dynamic blocks; each later
                    // block table entry is checked against it with Contains.
                    ObjectIdCollection _oBlockTableRecordsChecked = new ObjectIdCollection();

                    foreach (ObjectId _oBlockTableId in _acBLockTableCheck)
                    {
                        // An anonymous record is only skipped when it comes after its dynamic
                        // block in the enumeration, because its id is added when the dynamic block
                        // is reached.
                        if (!_oBlockTableRecordsChecked.Contains(_oBlockTableId))    //Objekt wurde vorher in einem anderen DynamicBlock gefunden und schon bearbeitet.
                        {
                            BlockTableRecord _oBlockTableRecord = _acTransCheckInvisi.GetObject(_oBlockTableId, OpenMode.ForRead) as BlockTableRecord;

                            try
                            {

                                if (_oBlockTableRecord.IsDynamicBlock)
                                {
                                    // Anonymous ids are collected only when dtGetViewStates
                                    // returns at least one state.
                                    List<String> _oBlockStates = _BlockTableRecord.dtGetViewStates(_oBlockTableRecord, _acTransCheckInvisi);
                                    if (_oBlockStates.Count > 0)
                                    {

                                        foreach (ObjectId _oAnonymId in _oBlockTableRecord.GetAnonymousBlockIds())
                                        {
                                            _oBlockTableRecordsChecked.Add(_oAnonymId);  //Alle Ankerblöcke anfügen, damit die nicht doppelt ausgdeführt werden..

                                        }
                                    }
                                }


                                // Dynamic block definitions themselves, xref and overlay
                                // definitions and erased records are not scanned. Every other
                                // record is scanned, including anonymous blocks not collected
                                // above.
                                if (!(
                                     _oBlockTableRecord.IsDynamicBlock ||
                                     _oBlockTableRecord.IsFromExternalReference ||
                                     _oBlockTableRecord.IsFromOverlayReference ||
                                    _oBlockTableRecord.IsErased
                                    )
                                    )
                                {
                                    foreach (ObjectId _oObjectId in _oBlockTableRecord)
                                    {
                                        _SumObjekte++;
                                        // Erased ids are counted but not opened, since GetObject
                                        // on an erased id without the openErased flag throws.
                                        if (!(_oObjectId.IsErased))
                                        {
                                            using (DBObject _oDbObject = _acTransCheckInvisi.GetObject(_oObjectId, OpenMode.ForRead))
                                            {
                                                // Only Entity-derived objects carry a Visible flag;
                                                // other objects in the record are counted and left
                                                // untouched.
                                                if (typeof(Entity).IsAssignableFrom(_oDbObject.GetType()))
                                                {
                                                    Entity _oEnt = _oDbObject as Entity;    //Ab hier kennen wir die Farben
                                                    if (!_oEnt.Visible)
                                                    {
                                                        _SumInvisible++;
                                                        // The entity was opened for read, so it is upgraded
                                                        // to write before Erase(true). The erase only
                                                        // persists if the transaction is committed.
                                                        _oEnt.UpgradeOpen();
                                                        _oEnt.Erase(true);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }                                  //Using _BlockTableRecord - Ende
                            finally
                            {
                                // The finally block only disposes the record. An exception still
                                // leaves the method, and the transaction is then disposed without
                                // Commit, which rolls back every erase made so far in this
                                // database.
                                if (_oBlockTableRecord != null)
                                {
                                    _oBlockTableRecord.Dispose();
                                }
                            }

                        }
                    }
                }  //Using _acBLockTableCheck - Ende

                 // Commit makes the erasures part of the database. For a side database in batch
                 // mode they reach the file only through BatchTool's SaveAs.
                 _acTransCheckInvisi.Commit();
                 _acTransCheckInvisi.Dispose();

            }// Using _acTransCheckInvisi - Ende


            // Written to mInitialize._ed in batch mode as well. With 10 examined and 3 deleted,
            // the message reads "10 Objekte untersucht! 3 unsichtbare Objekte gelöscht."
            mInitialize._ed.WriteMessage("\n" + _SumObjekte.ToString() + " Objekte untersucht! " + _SumInvisible.ToString() + " unsichtbare Objekte gelöscht. ");


        }
    }
}
