/*
 * Manages the palette set that shows the linked document data and keeps it in step with the
 * drawings open in AutoCAD. Its state is static and shared: the palette set, its tree control, and
 * _GeabDocs, which maps each drawing to its mDocument. The CP-Palette command creates the palette
 * on first use and shows or hides it afterwards. Document events swap the control's content,
 * restore each drawing's remembered visibility, and dispose a drawing's data when it closes. The
 * constructor hooks those events once, however many instances are created.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using GEABreader;
using csExtensions;
using SYDEFEN.Properties;
using System.Reflection;

namespace SYDEFEN.ToolMain
{
    public class pInitialize
    {
        public pInitialize() //Konstruktor
        {
            // AutoCAD can create an instance of a class with instance command methods for each
            // document. The static flag keeps the handlers from being attached once per instance
            // and then firing repeatedly.
            if (!_EventsAdded)
            {
                Application.DocumentManager.DocumentCreated += new DocumentCollectionEventHandler(DocumentManager_DocumentCreated);
                Application.DocumentManager.DocumentToBeDestroyed += new DocumentCollectionEventHandler(DocumentManager_DocumentToBeDestroyed);
                Application.DocumentManager.DocumentBecameCurrent += new DocumentCollectionEventHandler(DocumentManager_DocumentBecameCurrent);

                _EventsAdded = true;
            }
        }
        
        private static bool _EventsAdded = false; 

        public const string _GaebPaletteCommand = "CP-Palette";
        static PaletteSet _mySet;
        /// <summary>
        /// Null until the palette command first runs, which is why Tool.LinkDocumentToLV checks it
        /// before passing content.
        /// </summary>
        public static mGeabTreeControl _GeabControl;

        /// <summary>
        /// Keyed by AutoCAD document. The PaletteIsVisible flag of each entry remembers whether the
        /// palette was shown for that drawing.
        /// </summary>
        public static Dictionary<Document, mDocument> _GeabDocs = new Dictionary<Document, mDocument>();

        [CommandMethod(_GaebPaletteCommand)]
        public void _cmdGaebPaletteCommand()
        {
            Document curDoc = Application.DocumentManager.MdiActiveDocument;

            Assembly mAssembly = Assembly.GetExecutingAssembly();
            // The assembly GUID identifies the palette set, which lets AutoCAD keep its layout
            // from one session to the next.
            string mGUID = _Assembly.dtGetGUID(mAssembly);

            if (_mySet == null)
            {
                _mySet = new PaletteSet("civil+plus", _GaebPaletteCommand, new Guid(mGUID));
                
                _GeabControl = new mGeabTreeControl();
                _mySet.Add("civil+plus", _GeabControl);

                // On first creation the palette is shown only when the current drawing is tracked
                // and linked; otherwise it is created hidden.
                if (_GeabDocs.ContainsKey(curDoc) && _GeabDocs[curDoc].IsLinkedToLV)
                {
                    mDocument mGeabDoc = _GeabDocs[curDoc];
                    
                    _GeabControl.ReplaceContent(mGeabDoc);
                    _mySet.Visible = true;
                    mGeabDoc.PaletteIsVisible = _mySet.Visible;
                }
                else
                {
                    _mySet.Visible = false;
                }

                // This handler is attached only once, because this branch runs only while _mySet
                // is null.
                _mySet.StateChanged += new PaletteSetStateEventHandler(_mySet_StateChanged);
            }
            else
            {
                if (_GeabDocs.ContainsKey(curDoc))
                {
                    mDocument mGeabDoc = _GeabDocs[curDoc];
                    if (mGeabDoc.IsLinkedToLV)
                    {
                        // The flag is set to the negated visibility before the palette is flipped,
                        // so both end up equal. For example, a visible palette becomes hidden and
                        // PaletteIsVisible becomes false.
                        mGeabDoc.PaletteIsVisible = !_mySet.Visible;
                        _mySet.Visible = !_mySet.Visible;
                    }
                    else
                    {
                        _mySet.Visible = false;
                        Application.ShowAlertDialog("Dokument ist mit keinem Leistungsverzeichnis verknüpft!\n\n" +
                            "Zum Verknüpfen nutzen Sie den Befehl: \"CP-LinkDocumentToLV\"");
                    }
                }
                else
                {
                    _mySet.Visible = false;
                }
            }
        }

        /// <summary>
        /// Copies a show or hide of the palette into the active drawing's mDocument, and other
        /// state changes leave the flag alone. DocumentBecameCurrent later restores the palette's
        /// visibility from this flag.
        /// </summary>
        private void _mySet_StateChanged(object sender, PaletteSetStateEventArgs e)
        {
            Document curDoc = Application.DocumentManager.MdiActiveDocument;
            if (curDoc != null)
            {
                if (_GeabDocs.ContainsKey(curDoc))
                {
                    mDocument mGeabDoc = _GeabDocs[curDoc];
                    if (e.NewState == StateEventIndex.Hide)
                    {
                        mGeabDoc.PaletteIsVisible = false;
                    }
                    else if (e.NewState == StateEventIndex.Show)
                    {
                        mGeabDoc.PaletteIsVisible = true;
                    }
                }
            }
        }

        private void DocumentManager_DocumentBecameCurrent(object sender, DocumentCollectionEventArgs e)
        {
            // Nothing happens until the palette set exists, and documents that are not active are
            // skipped.
            if (e.Document.IsActive && _mySet != null)
            {
                if (_GeabDocs.ContainsKey(e.Document) && _GeabDocs[e.Document].IsLinkedToLV)
                {
                    mDocument mGeabDoc = _GeabDocs[e.Document];

                    _GeabControl.ReplaceContent(mGeabDoc);
                    _mySet.Visible = mGeabDoc.PaletteIsVisible;
                }
                else
                {
                    // For a drawing that is unlinked or untracked, the control is cleared with
                    // null and the palette is hidden, so content from another drawing is never
                    // left showing.
                    _GeabControl.ReplaceContent(null);

                    if (_mySet.Visible)
                    {
                        _mySet.Visible = false;
                    }
                }
            }
        }
        
        private void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            // Only tracked drawings are disposed and removed. If the last drawing to close was
            // never tracked, the palette set is left in place.
            if (_GeabDocs.ContainsKey(e.Document))
            {
                mDocument _mGeabDoc = _GeabDocs[e.Document];
                
                _mGeabDoc.Dispose();
                _GeabDocs.Remove(e.Document);

                //Wenn es das letzte Dokument ist, wird der PaletteSet entfernt
                if (Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count == 1 && _mySet != null)
                {
                    _mySet.Dispose();
                    _mySet = null;
                }
            }
        }

        private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            // Builds an mDocument for each new drawing. This handler keeps no reference to it and
            // does not change _GeabDocs.
            mDocument _myDoc = new mDocument(e.Document);
        }
    }
}
