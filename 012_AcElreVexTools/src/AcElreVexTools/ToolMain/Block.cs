/*
 * Makes every ordinary block definition in the working database explodable and reports how many
 * were changed. UnlockAll reads the block table in one transaction and skips proxy,
 * external-reference, overlay and layout records. It counts the rest and upgrades only the
 * non-explodable ones to write before setting Explodable. Example: 12 qualifying blocks of which 3
 * are locked print three "entsperrt" lines and then "3 von 12 Blöcken entsperrt."
 */
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using acMain;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;

namespace AcElreVexTools.ToolMain
{
    class Block : acMain.acMain
    {
        public static void UnlockAll()
        {
            Database _db = HostApplicationServices.WorkingDatabase;
            {
                int _Cnt = 0;
                int _CntEntsp = 0;
                Document _doc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                Editor _ed = _doc.Editor;
                using (Transaction _tr = _db.TransactionManager.StartTransaction())
                {
                    BlockTable _bt = (BlockTable)_tr.GetObject(_db.BlockTableId, OpenMode.ForRead);
                    foreach (ObjectId _bId in _bt)
                    {
                        BlockTableRecord _br = (BlockTableRecord)_tr.GetObject(_bId, OpenMode.ForRead);
                        if (!(_br.IsAProxy || _br.IsFromExternalReference || _br.IsFromOverlayReference || _br.IsLayout))
                        {
                            _Cnt++;
                            if (_br.Explodable == false)
                            {
                                _CntEntsp++;
                                _ed.WriteMessage("\n" + _br.Name + " entsperrt");
                                // Records are opened for read. UpgradeOpen is needed before
                                // Explodable can be written, so only the locked ones are upgraded.
                                _br.UpgradeOpen();
                                _br.Explodable = true;
                            }
                        }
                        _br.Close();
                    }
                    _bt.Close();
                    _tr.Commit();
                }
                // The summary is printed after the commit and uses both counters gathered in the
                // loop.
                _ed.WriteMessage("\n" + _CntEntsp.ToString() + " von " + _Cnt.ToString() + " Blöcken entsperrt.");
            }
        }
    }
}
