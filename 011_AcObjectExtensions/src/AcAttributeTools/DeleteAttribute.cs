/*
 * Deletes attribute definitions from blocks, along with the matching attribute references in their
 * inserts, and can leave each deleted attribute behind as a text object. The public
 * AttributeDelete offers a nested pick plus the keywords All, ModelSpace and PaperSpace, and
 * reduces the user's answers to a keyword string and an object id. The private overload turns
 * these into a Hashtable that maps block definition ids to the ids of their references. It then
 * erases the matching attribute definitions of each definition before handling every reference's
 * attributes. ReferenceToLayout filters definitions by the space their inserts sit in, and
 * CopyObjectProperties moves same-named properties by reflection when an attribute becomes text.
 */
using System;
using System.Collections;

using System.Reflection;

using Teigha.DatabaseServices;
using Bricscad.EditorInput;

using ed = Bricscad.EditorInput.Editor;
using rt = Teigha.Runtime;
using ge = Teigha.Geometry;
using gi = Teigha.GraphicsInterface;
using gs = Teigha.GraphicsSystem;

using bc = Bricscad;
using tc = Teigha.Colors;
using tady = Teigha.DatabaseServices;
using bep = Bricscad.EditorInput;
using acMain;
using AcAttributeTools.ToolMain;

namespace AcAttributeTools
{
    /// <summary>
    /// All prompts and transactions go through the editor and database held in
    /// ToolMain.mInitialize, so these must be set before either method runs.
    /// </summary>
    class DeleteAttribute : acMain.acMain
    {
          /// <summary>
        /// DeleteAtribute.AttributeDelete():
        /// Mit dieser Routine können die Attribute des aktuell ausgewählten Blockes, 
        /// dessen Blocktabelle oder der gesamten Zeichnung gelöscht werden.
        /// Regeln für die Löschung von Attributen: 
        /// Layoutblöcke: ein Block im Layout hat keine Blockreferenz
        /// XRef-Blöcke und OverlaySurfaces haben keine Attribute.
        /// Gelöschte Attribute können als Textobjekte erhalten bleiben.
        /// </summary>
        public static void AttributeDelete()
        {
            // Variablen initialisieren
            _myInit();
            // Never changed below, so the private overload always erases what it finds and always
            // asks the preserve-as-text question once, at the first matching attribute.
            bool _deleteAttributes = true;
            // Ends the selection loop; it becomes true only when the answers resolve to a keyword
            // or to an object id to pass on.
            bool _bStatus = false;
            // Holds the chosen keyword; an empty string tells the private overload to work from
            // _selectedObject instead of scanning the whole block table.
            string _was = "";
            ObjectId _selectedObject = ObjectId.Null;

            // Auswahl verschachtelte Objekte
            while (!_bStatus)
            {

                // A nested pick returns the innermost entity: clicking an attribute yields the
                // AttributeReference itself, and clicking geometry inside an insert yields an
                // entity that belongs to the block definition.
                PromptNestedEntityOptions peo = new PromptNestedEntityOptions("\n" + AcAttributeTools.Resources.Res.edSelectInsertOrAttributeForDelete);

                // Deklarieren Sie eine Reihe von Schlüsselwörtern
                peo.Keywords.Add(AcAttributeTools.Resources.Res.edAll);
                peo.Keywords.Add(AcAttributeTools.Resources.Res.edModelSpace);
                peo.Keywords.Add(AcAttributeTools.Resources.Res.edPaperSpace);

                // Benutzer-Eingabeaufforderung wird ergänzt
                peo.AppendKeywordsToMessage = true;
                // Keywords are added from the resource strings, and the private overload compares
                // _was against the same strings, so localized keyword texts still match.
                PromptNestedEntityResult pneres = ToolMain.mInitialize._ed.GetNestedEntity(peo);

                // akzeptiert einen Block oder ein anderes Objekt
                if (pneres.Status != PromptStatus.OK &&
                    pneres.Status != PromptStatus.Keyword)
                {
                    // Cancel or any other failed status leaves the command before the private
                    // overload is called, so the drawing is not changed.
                    _bStatus = true;
                    return;
                }

                // wenn das ENTER gedrückt wird OR
                // wenn einer der Schlüsselwörter ausgewählt wird
                if (pneres.ObjectId == ObjectId.Null && pneres.Status == PromptStatus.Keyword)
                {
                    // A keyword answer skips object handling entirely; the private overload then
                    // scans every block definition with this keyword as the filter.
                    _was = pneres.StringResult;
                    _bStatus = true;
                }
                else if (pneres.Status == PromptStatus.OK &&
                    pneres.ObjectId != ObjectId.Null)// auf Eingabe eines anderen Objektes reagieren
                {
                    // Ausgewähltes Unterobjekt erkennen
                    ObjectId _resultId = pneres.ObjectId;

                    // A short read-only transaction used only to find out what was picked; it is
                    // never committed because nothing is changed here.
                    using (Transaction acTrans = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
                    {
                        using (DBObject _sObject =
                               acTrans.GetObject(pneres.ObjectId, OpenMode.ForRead))
                        {
                            // Bei ausgewähltem Attribut immer dieses löschen
                            // wenn aber das "Alle"-Schlüsselwort der vorherigen Auswahl zutreffend war
                            // werden alle Attribute des Blockes gelöscht
                            if (_sObject.GetType() == typeof(AttributeReference))
                            {

                                // Decides whether only this attribute's tag or every attribute of
                                // the block is removed.
                                PromptKeywordOptions pKeyOpts = new PromptKeywordOptions("\nAlle Attribute löschen, oder nur das gewählte Attribut: ");
                                pKeyOpts.AllowNone = true;
                                pKeyOpts.Keywords.Add(AcAttributeTools.Resources.Res.edAll);
                                pKeyOpts.Keywords.Add(AcAttributeTools.Resources.Res.edSelected);
                                pKeyOpts.Keywords.Default = AcAttributeTools.Resources.Res.edSelected;

                                // Benutzer-Eingabeaufforderung wird ergänzt
                                pKeyOpts.AppendKeywordsToMessage = true;
                                // If the answer is neither of the two keywords, _bStatus stays
                                // false and the loop shows the message below and asks for a new
                                // pick.
                                PromptResult pKeyRes = ToolMain.mInitialize._ed.GetKeywords(pKeyOpts);

                                // Auswahl der Bedienerauswahl bedienen
                                if ((pKeyRes.Status == PromptStatus.OK || pKeyRes.Status == PromptStatus.Keyword || pKeyRes.Status == PromptStatus.None)
                                    && pKeyRes.StringResult == AcAttributeTools.Resources.Res.edSelected)
                                {
                                    // einzelnes Attribut vorbereiten
                                    _was = "";
                                    // The attribute id is passed on, and the private overload
                                    // reads its tag, so that tag is removed from the definition
                                    // and from every insert of the block, not only from the
                                    // clicked one.
                                    _selectedObject = _resultId;
                                    _bStatus = true;
                                }

                                if ((pKeyRes.Status == PromptStatus.OK || pKeyRes.Status == PromptStatus.Keyword || pKeyRes.Status == PromptStatus.None)
                                        && pKeyRes.StringResult == AcAttributeTools.Resources.Res.edAll)
                                {
                                    // AttributeCollection vorbereiten
                                    _was = "";
                                    // The owner of an AttributeReference is its BlockReference,
                                    // which the private overload maps to the block definition
                                    // without a tag filter.
                                    _selectedObject =
                                        ((AttributeReference)_sObject).OwnerId;
                                    _bStatus = true;
                                }
                            }
                            else
                            {
                                // Benutzer fragen, ob mit diesem Objekt die gesamte Blockdefinition gelöscht werden soll
                                PromptKeywordOptions pKeyOpts = new PromptKeywordOptions("\n" + AcAttributeTools.Resources.Res.edDeleteAllAttributes);
                                pKeyOpts.AllowNone = true;
                                pKeyOpts.Keywords.Add(AcAttributeTools.Resources.Res.edYes);
                                pKeyOpts.Keywords.Add(AcAttributeTools.Resources.Res.edNo);
                                pKeyOpts.Keywords.Default = AcAttributeTools.Resources.Res.edNo;

                                // Benutzer-Eingabeaufforderung wird ergänzt
                                pKeyOpts.AppendKeywordsToMessage = true;
                                // The default is No, so a plain No answer keeps the loop running
                                // instead of deleting anything.
                                PromptResult pKeyRes = ToolMain.mInitialize._ed.GetKeywords(pKeyOpts);

                                if ((pKeyRes.Status == PromptStatus.OK || pKeyRes.Status == PromptStatus.Keyword || pKeyRes.Status == PromptStatus.None)
                                    && pKeyRes.StringResult == AcAttributeTools.Resources.Res.edNo)
                                {
                                    // Leaves the loop open; the message below is written and the
                                    // pick is asked again.
                                    _bStatus = false;
                                }
                               
                                if ((pKeyRes.Status == PromptStatus.OK || pKeyRes.Status == PromptStatus.Keyword || pKeyRes.Status == PromptStatus.None)
                                    && pKeyRes.StringResult == AcAttributeTools.Resources.Res.edYes)
                                {
                                    _was = "";
                                    // The owner of a nested entity is the block table record that
                                    // contains it. For an entity drawn directly in model or paper
                                    // space this is a layout record, which the IsLayout test in
                                    // the private overload excludes, so nothing is deleted.
                                    _selectedObject = ((Entity)_sObject).OwnerId;
                                    _bStatus = true;
                                }
                            }
                        }
                    }
                    
                    
                }
                if (!_bStatus)
                {
                    // Shown after every pass that did not resolve a target, including a No answer
                    // and unmatched keyword replies.
                    ToolMain.mInitialize._ed.WriteMessage("\n" + AcAttributeTools.Resources.Res.edNoSelectInsertOrAttributes);
                }
            }

            // AttributeDelete aufrufen
            AttributeDelete(_was, _selectedObject, _deleteAttributes);

        }

        /// <summary>
        /// DeleteAtribute.AttributeDelete():
        /// Löscht die Attribute des ausgewählten Objektes, des Blockes,
        /// des Modelspace, der Layouts oder der gesamten Zeichnung.
        /// </summary>
        private static void AttributeDelete(string _Was, ObjectId _SelectedObject, bool _DeleteAttributes)
        {

            // Transaktion starten
            using (Transaction acTrans = ToolMain.mInitialize._db.TransactionManager.StartTransaction())
            {

                // gesuchtes Attribut
                string _findAtt = "";

                // hier wird gespeichert, welchen Blockreferenzen und deren
                // Blockdefinition geprüft werden müssen 
                Hashtable _blockIdList = new Hashtable();

                // spezielle Einmalprozedur notwendig für BlockReference
                if (_Was == "" && (_SelectedObject != ObjectId.Null))
                {

                    // Selektiertes Objekt ändern
                    using (DBObject selObject =
                    acTrans.GetObject(_SelectedObject, OpenMode.ForRead))
                    {

                        // Exact type comparison; a BlockReference arrives here only from the All
                        // answer on an attribute. GetBlockReferenceIds(true, true) collects the
                        // references that insert this definition directly.
                        if (selObject.GetType() == typeof(BlockReference))
                        {
                            BlockReference bRef = (BlockReference)selObject;

                            // Blockdefinition ID
                            using (BlockTableRecord bRec = (BlockTableRecord)acTrans.GetObject(bRef.BlockTableRecord, OpenMode.ForWrite))
                            {
                                // The same four-part test guards every place a definition enters
                                // _blockIdList. Layout blocks, external references and overlays
                                // are never processed, and blocks without attribute definitions
                                // are skipped.
                                if (bRec.HasAttributeDefinitions && !bRec.IsLayout &&
                                    !bRec.IsFromExternalReference && !bRec.IsFromOverlayReference)
                                {
                                    _blockIdList.Add(bRef.BlockTableRecord, bRec.GetBlockReferenceIds(true, true));
                                }
                            }
                        }

                        // A BlockTableRecord arrives here from the Yes answer on an entity inside
                        // a block. The record is opened for read by the using above, hence the
                        // explicit upgrade.
                        if (selObject.GetType() == typeof(BlockTableRecord))
                        {
                            BlockTableRecord bRec = (BlockTableRecord)selObject;
                            bRec.UpgradeOpen();
                            if (bRec.HasAttributeDefinitions && !bRec.IsLayout &&
                                    !bRec.IsFromExternalReference && !bRec.IsFromOverlayReference)
                            {
                                // Without a tag filter, every attribute definition of this record
                                // and every attribute of its direct inserts is handled.
                                _blockIdList.Add(_SelectedObject, bRec.GetBlockReferenceIds(true, true));
                            }
                        }
                        else if (selObject.GetType() == typeof(AttributeReference))
                        {
                            // The tag is uppercased so that the later comparisons ignore case: a
                            // picked tag "Nr" becomes "NR" and matches definitions and references
                            // tagged "nr" or "NR". A non-empty _findAtt restricts both erasure
                            // loops to this tag.
                            _findAtt = ((AttributeReference)selObject).Tag.ToUpper();

                            // Objekt in Layout prüfen 
                            using (BlockReference bRef = (BlockReference)acTrans.GetObject(selObject.OwnerId, OpenMode.ForRead))
                            {

                                // Blockdefinition ID
                                using (BlockTableRecord bRec = (BlockTableRecord)acTrans.GetObject(bRef.BlockTableRecord, OpenMode.ForWrite))
                                {
                                    // The definition is found through the attribute's owning
                                    // insert, so the tag is removed across all direct inserts of
                                    // that block.
                                    if (bRec.HasAttributeDefinitions && !bRec.IsLayout &&
                                        !bRec.IsFromExternalReference && !bRec.IsFromOverlayReference)
                                    {
                                        _blockIdList.Add(bRef.BlockTableRecord, bRec.GetBlockReferenceIds(true, true));
                                    }
                                }
                            }
                        }

                    }
                }
                else
                // prüfen der Blockreferenzen zu jeder Blockdefinition und Layout
                using (BlockTable bt = (BlockTable)acTrans.GetObject(ToolMain.mInitialize._db.BlockTableId, OpenMode.ForRead))
                {

                    // jede Blockdefinitions auf Fundstellendateien der Attribute prüfen
                    foreach (ObjectId id in bt)
                    {
                        // Blockdefinition ID
                        BlockTableRecord bRec = (BlockTableRecord)acTrans.GetObject(id, OpenMode.ForWrite);

                        // The try/finally releases each record even when a test or lookup throws
                        // partway through the scan.
                        try
                        {
                            // voraussetzungen einer lesbaren Fundstelldatei
                            if (bRec.HasAttributeDefinitions && !bRec.IsLayout &&
                                !bRec.IsFromExternalReference && !bRec.IsFromOverlayReference)
                            {
                                // Here directOnly is false, so references nested inside other
                                // blocks are also passed to ReferenceToLayout.
                                ObjectIdCollection blockRefs = bRec.GetBlockReferenceIds(false, true);

                                // Löschobjekt ist der gesamte Block
                                if (_Was == AcAttributeTools.Resources.Res.edAll)
                                {
                                    // All: every qualifying definition is taken, whatever space
                                    // its inserts are in.
                                    _blockIdList.Add(id, bRec.GetBlockReferenceIds(true, true));
                                }
                                // im Layout
                                else if (_Was == AcAttributeTools.Resources.Res.edPaperSpace)
                                {
                                    // PaperSpace: ReferenceToLayout(..., false) reports a
                                    // reference lying directly in model space, and only
                                    // definitions without such a reference are added. A block
                                    // inserted in both spaces is therefore left alone by both
                                    // keywords.
                                    if (!ReferenceToLayout(blockRefs, false))
                                        _blockIdList.Add(id, bRec.GetBlockReferenceIds(true, true));
                                }
                                // Im Modelspace
                                else if (_Was == AcAttributeTools.Resources.Res.edModelSpace)
                                {
                                    // ModelSpace: any reference lying directly in a paper layout
                                    // excludes the definition.
                                    if (!ReferenceToLayout(blockRefs, true))
                                        _blockIdList.Add(id, bRec.GetBlockReferenceIds(true, true));
                                }
                            }
                        }

                        finally
                        {
                            if (bRec != null)
                            {
                                bRec.Dispose();
                            }
                        }
                    }

                }

                //  Hashtable:
                //  BlockTableId1 ___ ObjectIdCollection1 gefüllt mit den BlockReferenzen
                //  BlockTableId2 ___ ObjectIdCollection1 idem      
                //  ... bitte um Entschuldigung für diesen Speicherplatzfreundlichen Algorythmus

                bool _bAllAttributes = false;
                // Text is preserved by default and becomes false only on a No answer.
                bool _bAtt = true;
                // _bAllAttributes records that the preserve question has been answered. Example:
                // two blocks with three matching attributes each give a single prompt, asked at
                // the first attribute, whose answer applies to all six.
                if (!_DeleteAttributes)
                    _bAllAttributes = true;
                // Durch die einzelnen Blockdefinitions durchgehen
                foreach (ObjectId _curId in _blockIdList.Keys)
                {

                    // Blockdefinition
                    BlockTableRecord bRec = (BlockTableRecord)acTrans.GetObject(_curId, OpenMode.ForWrite);

                    // The definition's attribute definitions are erased before its inserts are
                    // visited; both steps run in one transaction, so an abort further down undoes
                    // them together.
                    try
                    {
                        // alle Attributdefinition reduzieren
                        // speziell, wenn es gelöscht wird 
                        foreach (ObjectId curParam in bRec)
                        {
                            // bei gelöschtem Parameter abbrechen
                            if (curParam.IsErased)
                                continue;

                            // Opened for read first and upgraded only for attribute definitions,
                            // so other entities of the block are never opened for write.
                            using (DBObject obj = acTrans.GetObject(curParam, OpenMode.ForRead))
                            {
                                // Exact type test; any other entity in the definition is left
                                // untouched.
                                if (obj.GetType() == typeof(AttributeDefinition))
                                {
                                    obj.UpgradeOpen();

                                    // An empty _findAtt, as in the keyword and whole-block cases,
                                    // matches every definition; otherwise only the uppercased tag
                                    // matches.
                                    if (_findAtt == "" ||
                                        (_findAtt != "" && _findAtt == ((AttributeDefinition)obj).Tag.ToUpper()))
                                    {
                                        if (_DeleteAttributes)
                                        {
                                            obj.Erase(true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The record is released before its references are opened; the references
                        // are looked up from the saved id collection, not from this record.
                        if (bRec != null)
                            bRec.Dispose();
                    }

                    // alle enthaltenen BlockReferences untersuchen
                    foreach (ObjectId _curIdRef in (ObjectIdCollection)_blockIdList[_curId])
                    {
                        // aktuelle Blockreferenz
                        BlockReference bRef = (BlockReference)acTrans.GetObject(
                                    _curIdRef, OpenMode.ForWrite);

                        try
                        {
                            // Besitzer des Blocks (bzw. den ganzen Layoutblock)
                            ObjectId _oId = bRef.OwnerId;

                            // alle enthaltenen Attribute
                            AttributeCollection attCol = bRef.AttributeCollection;
                            foreach (ObjectId attId in attCol)
                            {
                                // GetObject on an erased id fails without the openErased flag, so
                                // erased attributes are passed over.
                                if (attId.IsErased)
                                    continue;

                                // aktuelles Attribut
                                AttributeReference attRef =
                                        (AttributeReference)acTrans.GetObject(attId, OpenMode.ForWrite);

                                try
                                {
                                    // wenn das Attribut das gesuchte ist
                                    // die Texte löschen
                                    if (_findAtt == "" ||
                                        (_findAtt != "" && _findAtt == attRef.Tag.ToUpper()))
                                    {
                                        // Asked once, at the first attribute that matches the
                                        // filter, since both answers set _bAllAttributes.
                                        if (!_bAllAttributes)
                                        {
                                            // Text als Text belassen?
                                            PromptKeywordOptions pKeyOpts = new PromptKeywordOptions("\n" + AcAttributeTools.Resources.Res.edPreserveAttsToText);
                                            pKeyOpts.AllowNone = true;
                                            pKeyOpts.Keywords.Add(AcAttributeTools.Resources.Res.edYes);
                                            pKeyOpts.Keywords.Add(AcAttributeTools.Resources.Res.edNo);
                                            pKeyOpts.Keywords.Default = AcAttributeTools.Resources.Res.edNo;

                                            // Benutzer-Eingabeaufforderung wird ergänzt
                                            pKeyOpts.AppendKeywordsToMessage = true;
                                            PromptResult pKeyRes = ToolMain.mInitialize._ed.GetKeywords(pKeyOpts);

                                            // Any answer other than No or Yes, such as Esc,
                                            // returns before Commit. Disposing the uncommitted
                                            // transaction then rolls back the attribute
                                            // definitions and attributes already erased.
                                            if ((pKeyRes.Status == PromptStatus.OK || pKeyRes.Status == PromptStatus.Keyword || pKeyRes.Status == PromptStatus.None)
                                                && pKeyRes.StringResult == AcAttributeTools.Resources.Res.edNo)
                                            {
                                                _bAllAttributes = true;
                                                _bAtt = false;
                                            }
                                            else if ((pKeyRes.Status == PromptStatus.OK || pKeyRes.Status == PromptStatus.Keyword || pKeyRes.Status == PromptStatus.None)
                                                && pKeyRes.StringResult == AcAttributeTools.Resources.Res.edYes)
                                            {
                                                _bAllAttributes = true;
                                                _bAtt = true;
                                            }
                                            else
                                            {
                                                // Abbruch: Transaktion wird ohne Speichern verworfen
                                                return;
                                            }
                                        }      

                                        // Text erzeugen und gelöschte Attribute als TextObjekte umwandeln
                                        if (_bAtt && !_oId.IsErased)
                                        {
                                            // A new text entity receives the attribute's text
                                            // properties before the attribute itself is erased.
                                            DBText _txt = new DBText();
                                            try
                                            {
                                                // AttributeReference derives from DBText, so the two
                                                // types share their text property names and the
                                                // reflection copy can match them.
                                                Entity _source = attRef;
                                                Entity _target = _txt;
                                                // Copies layer, color, height, position, text string
                                                // and any other same-named writable property the
                                                // text accepts.
                                                CopyObjectProperties(ref _source, ref _target);

                                                // für die Ausrichtung des Textes ist eventuell noch der Alignment-Point zu verschieben
                                                try { _txt.AlignmentPoint = attRef.AlignmentPoint; }
                                                catch { }

                                                // Text hinzufügen
                                                try
                                                {
                                                    // If the owner cannot be opened or appended to, the
                                                    // empty catch drops the text silently, and the
                                                    // attribute is still erased below.
                                                    using (BlockTableRecord _bRec = (BlockTableRecord)acTrans.GetObject(_oId, OpenMode.ForWrite))
                                                    {
                                                        _bRec.AppendEntity(_txt);
                                                        // Registering the text with the transaction makes
                                                        // the commit keep it in the owner's container.
                                                        acTrans.AddNewlyCreatedDBObject(_txt, true);
                                                    }
                                                }
                                                catch { ; }

                                            }
                                            finally
                                            {
                                                if (_txt != null)
                                                    _txt.Dispose();
                                            }
                                        }

                                        // Always true on the path from the public command; the
                                        // attribute is erased whether or not a text copy was made.
                                        if (_DeleteAttributes)
                                        {
                                            // Attribut löschen
                                            attRef.Erase(true);
                                        }
                                    }

                                }
                                finally
                                {
                                    // Attribut ist fertig bearbeitet
                                    if (attRef != null)
                                        attRef.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            // BlockReferenz ist fertig bearbeitet
                            if (bRef != null)
                                bRef.Dispose();
                        }
                    }
                }
                // alle Änderungen speichern
                acTrans.Commit();
            }
        }

        /// <summary>
        /// Returns true as soon as one reference lies directly in a space that rules the definition
        /// out. With _ModelSpaceOnly true, that is a layout record whose name is not the model
        /// space name; with false, it is the model space record itself. References owned by
        /// ordinary block definitions fail the IsLayout test and never count. Example: ModelSpace
        /// keyword and an insert owned by *Paper_Space gives IsLayout true and a name different
        /// from *MODEL_SPACE, so the result is true and the block is skipped. An empty collection
        /// returns false.
        /// </summary>
        private static bool ReferenceToLayout(ObjectIdCollection _brefs, bool _ModelSpaceOnly)
        {
            bool _res = false;
            // laufende Transaktion verwenden
            Transaction acTrans = ToolMain.mInitialize._db.TransactionManager.TopTransaction;
            {

                foreach (ObjectId curId in _brefs)
                {

                    if (curId.IsErased)
                        continue;

                    // Opened for read only; the owner is needed to decide which space the insert
                    // is in.
                    BlockReference _br = (BlockReference)acTrans.GetObject(curId, OpenMode.ForRead);
                    try
                    {
                        // wenn Attribut im Layout
                        if (!_br.OwnerId.IsErased)
                        {
                            DBObject _obj = acTrans.GetObject(_br.OwnerId, OpenMode.ForRead);
                            try
                            {
                                // prüfen, ob die BlockReference sich im Layout befindet
                                Type _t =  _obj.GetType();
                                // The owner of a block reference is cast to BlockTableRecord;
                                // names are uppercased on both sides so the model space comparison
                                // ignores case.
                                BlockTableRecord _btr = (BlockTableRecord)_obj;

                                // im ModelSpace, aber Attribut aus dem  Layout wird gelöscht
                                if ((_ModelSpaceOnly && _btr.IsLayout && _btr.Name.ToUpper() != BlockTableRecord.ModelSpace.ToUpper()) ||
                                    // in einem Layout, aber Attribut aus dem ModelSpace wird gelöscht
                                    (!_ModelSpaceOnly && _btr.IsLayout && _btr.Name.ToUpper() == BlockTableRecord.ModelSpace.ToUpper()))
                                {
                                    _res = true;
                                }
                            }
                            finally
                            {
                                if (_obj != null)
                                    _obj.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (_br != null)
                            _br.Dispose();
                    }
                    // Stops at the first reference that decides the case, since one placement in
                    // the excluded space is enough.
                    if (_res)
                        break;
                }
            }
            return _res;
        }

        /// <summary>
        /// For each target property, searches the source properties for a readable one with the
        /// same name, compared case-insensitively, and copies its value if the target is writable.
        /// Values the target rejects throw inside SetValue and are skipped, so the copy is best
        /// effort. Properties that exist on only one side stay untouched. The ref parameters are
        /// not reassigned.
        /// </summary>
        private static void CopyObjectProperties(ref Entity _entSource, ref Entity _entTarget)
        {
            PropertyInfo[] targetProps = _entTarget.GetType().GetProperties();
            PropertyInfo[] sourceProps = _entSource.GetType().GetProperties();

            foreach (PropertyInfo ptarget in targetProps)
            {
                foreach (PropertyInfo psource in sourceProps)
                {
                    // Eigenschaften müssen lesbar und
                    // namensgleich sein
                    if (psource.CanRead && psource.Name.ToUpper() == ptarget.Name.ToUpper())
                    {
                        if (ptarget.CanWrite)
                        {
                            // Einige Datentypen gehen nicht.
                            try
                            {
                                ptarget.SetValue(_entTarget,
                                        psource.GetValue(_entSource, null), null);
                            }
                            catch { ; }
                        }
                        // The first same-named source property ends the inner search even when the
                        // target cannot be written, so later source properties with that name are
                        // never tried.
                        break;
                    }
                }
            }
        }
    }
}
