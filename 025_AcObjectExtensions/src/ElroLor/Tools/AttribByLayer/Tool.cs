/*
 * Moves attributes to layer 0 and sets their colour and linetype to ByLayer across the block
 * definitions of the current drawing, after four yes/no questions. RunTool asks about layer,
 * colour, linetype and attribute definitions, each defaulting to Ja; choosing Abbruch or
 * cancelling any prompt ends the command before the drawing is touched. It then walks each block
 * table record in one transaction, skipping erased and externally referenced definitions.
 * Attribute definitions change only when the fourth answer is Ja, while the attribute references
 * of every block reference found are changed according to the first three answers.
 */
using System;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Colors;

namespace ElroLor.Tools.AttribByLayer
{
    internal class Tool : acMain.acMain
    {
        public static void RunTool()
        {
            // acMain-Sachen initialisieren
            _myInit();

            bool AttchangeLayer = false;
            bool AttchangeLineType = false;
            bool AttchangeColor = false;
            bool AttDefChange = false;


            // Abfrage wegen Attribut nach 0 schieben
            BenutzerAbfragen.JaNeinAbbruch _abfrEig =
              (BenutzerAbfragen.JaNeinAbbruch)(BenutzerAbfragen.GetKWordByEnum(
              _ed, "Attribute auf Layer \"0\" verschieben?",
              typeof(BenutzerAbfragen.JaNeinAbbruch),
              BenutzerAbfragen.JaNeinAbbruch.Ja) ?? BenutzerAbfragen.JaNeinAbbruch.Abbruch);

            // Abbbruch gewählt?
            if (_abfrEig == BenutzerAbfragen.JaNeinAbbruch.Abbruch)
            {
                return;
            }

            // _abfrEig is reused for every question, so each answer is copied out before the next
            // prompt overwrites it.
            BenutzerAbfragen.JaNeinAbbruch _abfrLay = _abfrEig;

            _abfrEig =
              (BenutzerAbfragen.JaNeinAbbruch)(BenutzerAbfragen.GetKWordByEnum(
              _ed, "Farbe der Attribute auf \"VonLayer\" ändern?",
              typeof(BenutzerAbfragen.JaNeinAbbruch),
              BenutzerAbfragen.JaNeinAbbruch.Ja) ?? BenutzerAbfragen.JaNeinAbbruch.Abbruch);

            // Abbbruch gewählt?
            if (_abfrEig == BenutzerAbfragen.JaNeinAbbruch.Abbruch)
            {
                return;
            }

            BenutzerAbfragen.JaNeinAbbruch _abfrFar = _abfrEig;


            // Abfrage wegen Linientyp
            _abfrEig =
              (BenutzerAbfragen.JaNeinAbbruch)(BenutzerAbfragen.GetKWordByEnum(
              _ed, "LinienTyp der Attribute auf \"VonLayer\" ändern?",
              typeof(BenutzerAbfragen.JaNeinAbbruch),
              BenutzerAbfragen.JaNeinAbbruch.Ja) ?? BenutzerAbfragen.JaNeinAbbruch.Abbruch);

            // Abbbruch gewählt?
            if (_abfrEig == BenutzerAbfragen.JaNeinAbbruch.Abbruch)
            {
                return;
            }

            BenutzerAbfragen.JaNeinAbbruch _abfrTyp = _abfrEig;

            _abfrEig =
              (BenutzerAbfragen.JaNeinAbbruch)(BenutzerAbfragen.GetKWordByEnum(
              _ed, "Auch Attributdefinitionen ändern?",
              typeof(BenutzerAbfragen.JaNeinAbbruch),
              BenutzerAbfragen.JaNeinAbbruch.Ja) ?? BenutzerAbfragen.JaNeinAbbruch.Abbruch);

            // Abbbruch gewählt?
            if (_abfrEig == BenutzerAbfragen.JaNeinAbbruch.Abbruch)
            {
                return;
            }

            BenutzerAbfragen.JaNeinAbbruch _abfrDef = _abfrEig;

            // Only Ja, typed or taken as the Enter default, sets a flag; Nein leaves that property
            // as it is.
            AttchangeLayer = _abfrLay == BenutzerAbfragen.JaNeinAbbruch.Ja;
            AttchangeColor = _abfrFar == BenutzerAbfragen.JaNeinAbbruch.Ja;
            AttchangeLineType = _abfrTyp == BenutzerAbfragen.JaNeinAbbruch.Ja;
            AttDefChange = _abfrDef == BenutzerAbfragen.JaNeinAbbruch.Ja;

            // auf alles lesend zugreifen und was ändern ----
            using (Autodesk.AutoCAD.DatabaseServices.Transaction _tr =
              _db.TransactionManager.StartTransaction())
            {
                // Blocktabelle lesend öffnen
                BlockTable _bt = (BlockTable)_tr.GetObject(
                  _db.BlockTableId, OpenMode.ForRead);

                // alle Bloecke duchrotieren
                foreach (ObjectId _TrefId in _bt)
                {
                    // Every record is visited, including model and paper space, so references
                    // placed in the drawing and references nested inside other block definitions
                    // are both reached.
                    Autodesk.AutoCAD.DatabaseServices.BlockTableRecord _tref =
                      (Autodesk.AutoCAD.DatabaseServices.BlockTableRecord)
                      _tr.GetObject(_TrefId, OpenMode.ForRead);
                    // Erased definitions and those from attached or overlaid external references
                    // are left untouched.
                    if (_tref.IsErased || _tref.IsFromExternalReference ||
                      _tref.IsFromOverlayReference)
                    {
                        // verwende Blockdef ist gelöscht, ext Ref oder ext ovl Ref
                        _tref.Close();
                        continue;
                    }


                    // Attribut-Def zu einem Block holen
                    foreach (ObjectId _BlkRefId in _tref)
                    {
                        Autodesk.AutoCAD.DatabaseServices.Entity _att =
                          (Autodesk.AutoCAD.DatabaseServices.Entity)
                          _tr.GetObject(_BlkRefId, OpenMode.ForRead);
                        // Type equality is exact, so classes derived from AttributeDefinition or
                        // BlockReference are not matched.
                        Type _attType = _att.GetType();
                        // hat der BlockVerweis ein Attribut
                        if (_attType == typeof(AttributeDefinition))
                        {
                            if (AttDefChange)
                            {
                                // The entity was opened ForRead; UpgradeOpen is needed before
                                // Layer, Color or LinetypeId can be set.
                                _att.UpgradeOpen();

                                if (AttchangeLayer)
                                {
                                    _att.Layer = "0";
                                }
                                if (AttchangeColor)
                                {
                                    // ColorMethod.ByLayer with index 256 is the ByLayer colour.
                                    _att.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
                                }
                                if (AttchangeLineType)
                                {
                                    // ByLayerLinetype is the id of the drawing's BYLAYER linetype
                                    // record.
                                    _att.LinetypeId = _db.ByLayerLinetype;
                                }
                            }
                        }

                        // blockverweis gefunden?
                        if (_attType == typeof(BlockReference))
                        {
                            // jetzt alle verbundenen Attribute ändern
                            AttributeCollection coll = (_att as BlockReference).AttributeCollection;
                            // The references are changed whether or not attribute definitions were
                            // included.
                            foreach (ObjectId id in coll)
                            {
                                // Opened ForWrite at once, unlike the definitions, since these
                                // objects are only opened here to be changed.
                                AttributeReference dbObj = (AttributeReference)
                                  _tr.GetObject(id, OpenMode.ForWrite);
                                if (AttchangeLayer)
                                {
                                    dbObj.Layer = "0";
                                }
                                if (AttchangeColor)
                                {
                                    dbObj.Color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
                                }
                                if (AttchangeLineType)
                                {
                                    dbObj.LinetypeId = _db.ByLayerLinetype;
                                }
                                dbObj.Close();
                            }
                        }
                        _att.Close();
                    }
                    _tref.Close();
                }
                _bt.Close();
                // Commit keeps all changes; leaving the using block without it rolls them back.
                _tr.Commit();
            }
        }
    }
}
