/*
 * Copies room designations from room stamp blocks into door stamp blocks in the drawing.
 * RbezToTuer first has the user pick one sample of each stamp through SelectStempel, which returns
 * the block's id and hands the block name back through its ref parameter. Those two names then
 * decide which block references become Raum or Tür objects: all of the current space, a new
 * selection, or only the two samples. Each door whose number begins with a room number plus a dot
 * receives that room's name, and a summary is written to the command line before the single
 * transaction commits. The class relies on the mInitialize database and editor, which
 * acMain._myInit prepares.
 */
using System;
using System.Collections.Generic;
using acMain;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using AcElreVexTools.ToolMain;

namespace AcElreVexTools
{
    class Tool : acMain.acMain
    {
        /// <summary>
        /// Set from Properties.Settings.Default each time either RunTool overload runs.
        /// </summary>
        internal static AcElreVexTools.Properties.Settings _Settings;
        /// <summary>
        /// Attribute tag that both stamp kinds carry; SelectStempel rejects a picked block without
        /// it, and it is passed to every Raum and Tür built here.
        /// </summary>
        private const string _SearchedAttribute = "RAUMBEZ";
        /// <summary>
        /// Attribute tag read as the room number; door numbers are matched against it by prefix.
        /// </summary>
        private const string _RaumNummerAttribute = "RAUMNR";
        /// <summary>
        /// Attribute tag read as the door number, which must start with the room number and a dot
        /// to match.
        /// </summary>
        private const string _TuerNummerAttribute = "TÜRNUMMER";

        /// <summary>
        /// Prepares the shared editor and database through _myInit, then runs the Database overload
        /// on mInitialize._db.
        /// </summary>
        public static void RunTool(bool _ExportToAutoCAD, bool _Batch)
        {
            _Settings = Properties.Settings.Default;

            acMain.acMain._myInit();
            
            RunTool(mInitialize._db);
            return;
        }

        public static void RunTool(Database _db)
        {
            _Settings = Properties.Settings.Default;

            using (Transaction _tr = _db.TransactionManager.StartTransaction())
            {
                _tr.Commit();
            }
        }

        public static void RbezToTuer()
        {
            acMain.acMain._myInit();
            using (Transaction _tr = mInitialize._db.TransactionManager.StartTransaction())
            {
                //Raum
                string _nameR = "";
                string _nameT = "";
                string _Name = "";
                ObjectId _idR = ObjectId.Null;
                ObjectId _idT = ObjectId.Null;
                // _Name starts empty, so any block with RAUMBEZ is accepted as the room sample.
                // After this call it holds the room block name, which makes SelectStempel refuse a
                // block of that same name as the door sample.
                _idR = SelectStempel(_tr, ref _Name, "exemplarischen Raumstempel");
                if (_idR != ObjectId.Null)
                {
                    _nameR = _Name;
                     _idT=SelectStempel(_tr, ref _Name, "exemplarischen Türstempel");
                }
                // A cancelled room pick leaves _idT null as well, so either cancellation ends the
                // command here before anything is changed.
                if (_idT == ObjectId.Null)
                { return; }
                _nameT = _Name;
                PromptKeywordOptions _Auswahl = new PromptKeywordOptions("\nAnwenden auf? ");
                _Auswahl.Keywords.Add("Alle");
                _Auswahl.Keywords.Add("Selektierte");
                _Auswahl.Keywords.Add("Wählen");
                _Auswahl.Keywords.Default = "Alle";
                _Auswahl.AppendKeywordsToMessage = true;
                PromptResult _Result = mInitialize._ed.GetKeywords(_Auswahl);
                // Only Cancel ends the command here. "Alle" is the default keyword. A result other
                // than the three keywords falls into the empty default case, where both lists stay
                // empty and only a zero summary is printed.
                if (_Result.Status == PromptStatus.Cancel)
                {
                    return;
                }
                List<Raum> _Räume = new List<Raum>();
                List<Tür> _Türen = new List<Tür>();
                int _RaumCnt = 0;
                int _TürCnt = 0;
                List<string> _RaumOhnTür = new List<string>();
                switch (_Result.StringResult)
                {
                    case "Alle":
                        // Walks the current space. The exact type comparison counts only plain
                        // BlockReference objects, and names are compared case-insensitively with
                        // the two sample names. Because of the else branch, a block matching the
                        // room name is never also read as a door.
                        BlockTableRecord _mSpace = AcObjectExtensions._Database.dtGetCurrentSpace(mInitialize._db, _tr);
                        foreach (ObjectId _id in _mSpace)
                        {
                            Entity _entity = (Entity)_tr.GetObject(_id, OpenMode.ForRead);
                            if (_entity.GetType() == typeof(BlockReference) && ((BlockReference)_entity).Name.ToUpper() == _nameR.ToUpper())
                            {
                                _Räume.Add(new Raum(_tr, (BlockReference)_entity, _SearchedAttribute, _RaumNummerAttribute));
                            }
                            else if (_entity.GetType() == typeof(BlockReference) && ((BlockReference)_entity).Name.ToUpper() == _nameT.ToUpper())
                            {
                                _Türen.Add(new Tür(_tr, (BlockReference)_entity, _SearchedAttribute, _TuerNummerAttribute));
                            }
                            _entity.Close();
                        }
                        _mSpace.Close();
                        break;
                    case "Wählen":
                        // Wählen takes a fresh selection. A result other than OK returns, which
                        // disposes the transaction without committing.
                        PromptSelectionResult _PSResult = AcObjectExtensions._EditorSelectionSet.dtSelectInserts(mInitialize._ed, "\nRaumstempel und Türen wählen: ", true);
                        if (_PSResult.Status == PromptStatus.OK)
                        {
                            ObjectIdCollection _OIDs = AcObjectExtensions._EditorSelectionSet.dtToObjectIdCollection(_PSResult);
                            foreach (ObjectId _id in _OIDs)
                            {
                                Entity _entity = (Entity)_tr.GetObject(_id, OpenMode.ForRead);
                                if (_entity.GetType() == typeof(BlockReference) && ((BlockReference)_entity).Name.ToUpper() == _nameR.ToUpper())
                                {
                                    _Räume.Add(new Raum(_tr, (BlockReference)_entity, _SearchedAttribute, _RaumNummerAttribute));
                                }
                                else if (_entity.GetType() == typeof(BlockReference) && ((BlockReference)_entity).Name.ToUpper() == _nameT.ToUpper())
                                {
                                    _Türen.Add(new Tür(_tr, (BlockReference)_entity, _SearchedAttribute, _TuerNummerAttribute));
                                }
                                _entity.Close();
                            }
                        }
                        else
                        { return; }
                        break;
                    case "Selektierte":
                        // Selektierte uses only the two sample blocks, so exactly one room and one
                        // door are processed.
                        BlockReference _BlockRef =(BlockReference)_tr.GetObject(_idR,OpenMode.ForRead);
                        _Räume.Add(new Raum(_tr, _BlockRef, _SearchedAttribute, _RaumNummerAttribute));
                        _BlockRef.Close();
                        _BlockRef =(BlockReference)_tr.GetObject(_idT,OpenMode.ForRead);
                        _Türen.Add(new Tür(_tr, _BlockRef, _SearchedAttribute, _TuerNummerAttribute));
                        _BlockRef.Close();
                        break;
                    default:
                        break;
                }
                _RaumCnt += _Räume.Count;
                List<Tür> _TürGefunden = new List<Tür>();
                string _Message = "";

                foreach (Raum _r in _Räume)
                {
                    _Message = _r.Nummer + "(" + _r.Name + ")";
                    // Example: room number "1.02" matches doors "1.02.1" and "1.02.A" but not
                    // "1.021". A door can match several rooms when one room number is a prefix of
                    // another, such as "1" and "1.02". It is then counted and updated once per
                    // match.
                    _TürGefunden = _Türen.FindAll(_t => _t.Nummer.StartsWith(_r.Nummer + "."));
                    _TürCnt += _TürGefunden.Count;
                    if (_TürGefunden.Count == 0)
                    {
                        // The plain "number(name)" label is stored before the warning prefix is
                        // added, so the closing list shows only the room label.
                        _RaumOhnTür.Add(_Message);
                        _Message = "----> KEINE TÜR GEFUNDEN zu Raum: " + _Message;
                    }
                    _Message = _Message + " " + _TürGefunden.Count.ToString() + " Türen gefunden.";
                    foreach (Tür _t in _TürGefunden)
                    {
                        _t.SetRaumBezeichnung(_tr, _r.Name);
                    }
                    mInitialize._ed.WriteMessage("\n" + _Message);
                }
                // _TürCnt counts room-door matches, not distinct doors.
                mInitialize._ed.WriteMessage("\n" + _RaumCnt.ToString() + " Räume und " + _TürCnt.ToString() + " Türen bearbeitet");
                if (_RaumOhnTür.Count > 0)
                {
                    mInitialize._ed.WriteMessage("\nRäume ohne Türzuordnung: ");
                    foreach (string _r in _RaumOhnTür)
                    {
                        mInitialize._ed.WriteMessage("\n" + _r);
                    }
                }
                // Door updates become permanent only here. Every earlier return disposes the
                // transaction without committing.
                _tr.Commit();
            }
        }
        /// <summary>
        /// Loops until the user picks a block that has a RAUMBEZ attribute and whose name differs
        /// from a non-empty _NoName. A prompt result other than OK returns ObjectId.Null and leaves
        /// _NoName unchanged. On success, _NoName receives the picked block's name.
        /// </summary>
        private static ObjectId SelectStempel(Transaction _tr, ref string _NoName, string _Was)
        {
            string _name = "";
            ObjectId _id = ObjectId.Null;
            bool _Firtsrun = false;
            while (_Firtsrun == false)
            {
                PromptEntityResult _Result = AcObjectExtensions._Editor.dtSelectInsert(mInitialize._ed, "\n" + _Was + " wählen: ");
                if (_Result.Status != PromptStatus.OK)
                {
                    return ObjectId.Null;
                }
                _id = _Result.ObjectId;
                BlockReference _BlockREf = (BlockReference)(_tr.GetObject(_id, OpenMode.ForRead));
                _name = _BlockREf.Name;
                System.Collections.Generic.Dictionary<string, string> attrsByName = AcObjectExtensions._BlockReference.dtGetAttributes(_BlockREf, _tr);
                _BlockREf.Close();
                // Acceptance test: when _NoName is empty, only the attribute matters. Otherwise a
                // block with the excluded name is asked for again.
                _Firtsrun = attrsByName.ContainsKey(_SearchedAttribute) && (_NoName == "" || _NoName != _name);
            }
            _NoName = _name;
            return _id;
        }
    }
}
