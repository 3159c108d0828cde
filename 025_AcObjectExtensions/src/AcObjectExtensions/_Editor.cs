/*
 * Wraps common Editor prompts: picking one entity restricted to given classes, picking a nested
 * entity with a retry until its type matches, keyword, yes/no, real and integer input with
 * defaults, reading a drawing file into a separate database, and zooming the view to a rectangle.
 * Most methods only configure a prompt options object and return the editor's result as it comes,
 * so callers must check its Status before using the value. Several shorter overloads forward to
 * the fuller ones with fixed defaults.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System;

namespace AcObjectExtensions
{
    /// <summary>
    ///     <para>Erweiterung des Editor - Objekts</para>
    /// </summary>
    internal static class _Editor
    {
        /// <summary>
        /// Win32 call that brings the window with the given handle to the foreground; it returns
        /// whether that succeeded.
        /// </summary>
        [DllImport("user32.dll", SetLastError = false)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Selektiere ein Blockreferenz
        /// </summary>
        /// <param name="_ed">Das Editorobjekt der Datenbank</param>
        /// <param name="_Message">Meldungstext</param>
        /// <returns>PromptEntityResult</returns>
        internal static PromptEntityResult dtSelectInsert(this Editor _ed, string _Message)
        {
            PromptEntityOptions PeoBlockReference = new PromptEntityOptions(_Message);
            PeoBlockReference.SetRejectMessage("\nKeine Blockreferenz gewählt. Erneut versuchen!");
            // Exact matching accepts only BlockReference itself, so its subclasses are rejected
            // with the message above.
            PeoBlockReference.AddAllowedClass(typeof(BlockReference), true);
            PromptEntityResult Per = _ed.GetEntity(PeoBlockReference);
            return Per;
        }

        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message)
        {
            PromptEntityOptions PeoPLine = new PromptEntityOptions(_Message);
            // No class filter is set, so any entity may be picked.
            return _ed.GetEntity(PeoPLine);
        }

        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message, Type _AllowedClass)
        {
            PromptEntityOptions PeoPLine = new PromptEntityOptions(_Message);
            PeoPLine.SetRejectMessage("\nKeine " + _AllowedClass.Name + " gewählt. Erneut versuchen!");
            // Curve is a base class whose subclasses are the pickable curves, so exact matching is
            // switched off for it; any other type must match exactly.
            PeoPLine.AddAllowedClass(_AllowedClass, _AllowedClass == typeof(Curve) ? false : true);
            PromptEntityResult Per = _ed.GetEntity(PeoPLine);
            return Per;
        }

        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message, List<Type> _AllowedClasses)
        {
            string strClassNames = "";
            foreach (Type dclass in _AllowedClasses)
            {
                // Builds a comma-separated list of type names for the reject message, e.g. Line
                // and Arc give "Line, Arc".
                strClassNames += strClassNames == "" ? dclass.Name : ", " + dclass.Name;
            }
            PromptEntityOptions PeoPLine = new PromptEntityOptions(_Message);
            PeoPLine.SetRejectMessage("\nKein gültiges Element (" + strClassNames + ")gewählt. Erneut versuchen!");
            // Curve and Entity admit their subclasses; every other listed type must match exactly.
            foreach (Type dclass in _AllowedClasses) PeoPLine.AddAllowedClass(dclass, dclass == typeof(Curve) || dclass == typeof(Entity) ? false : true);
            PromptEntityResult Per = _ed.GetEntity(PeoPLine);
            return Per;
        }

        internal static PromptNestedEntityResult dtSelectAttribut(this Editor _ed, string _Message)
        {
            // Delegates to the typed nested pick, so the prompt repeats until an attribute
            // reference is picked or the user cancels.
            return dtNentsel(_ed, _Message, typeof(AttributeReference));
        }

        internal static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message)
        {
            PromptNestedEntityOptions Peo = new PromptNestedEntityOptions(_Message);
            return _ed.GetNestedEntity(Peo);
        }

        internal static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message, Type _AddAllowedClass)
        {
            string strMessage = "\nKein " + _AddAllowedClass.Name + " gewählt. Erneut versuchen!";
            ObjectId PlBlkRefId = ObjectId.Null;
            PromptNestedEntityResult Per = null;
            // Repeats the nested pick until an object of exactly the requested type is chosen or the
            // pick is cancelled.
            while (PlBlkRefId == ObjectId.Null)
            {
                PromptNestedEntityOptions Peo = new PromptNestedEntityOptions(_Message);
                Per = _ed.GetNestedEntity(Peo);
                // Statuses other than OK and Cancel leave the id null, so the prompt is shown
                // again.
                if (Per.Status == PromptStatus.OK)
                {
                    // Rückgabeobjekt aktivieren
                    using (Transaction tr = _ed.Document.Database.TransactionManager.StartTransaction())
                    {
                        // The picked object is opened in a short transaction only to compare its
                        // runtime type; GetType equality rejects subclasses of the requested type.
                        using (DBObject Dbo = tr.GetObject(Per.ObjectId, OpenMode.ForRead))
                        {
                            if (Dbo.GetType() == _AddAllowedClass)
                            {
                                PlBlkRefId = Per.ObjectId;
                            }
                            else
                            {
                                _ed.WriteMessage(strMessage);
                            }
                        }
                    }
                }
                else if (Per.Status == PromptStatus.Cancel)
                {
                    // Schleife bei Abbruch verlassen
                    PlBlkRefId = _ed.Document.Database.Clayer;
                }
            }
            // On cancel the loop was ended by setting the id to the current layer's id; the
            // returned result still carries the Cancel status, so callers must check it and not
            // rely on the id.
            return Per;
        }

        internal static PromptResult dtGetKeyword(this Editor _ed, Dictionary<string, string> _WordsDict, string _msg)
        {
            PromptKeywordOptions pkoKeyWords = new PromptKeywordOptions(_msg);

            foreach (KeyValuePair<string, string> kvp in _WordsDict)
            {
                // Each key becomes the keyword's global name and each value its local and display
                // name; every keyword is visible and enabled.
                pkoKeyWords.Keywords.Add(kvp.Key, kvp.Value, kvp.Value, true, true);
            }
            // The first keyword added becomes the default, so the dictionary must hold at least
            // one entry.
            pkoKeyWords.Keywords.Default = pkoKeyWords.Keywords[0].GlobalName;
            pkoKeyWords.AppendKeywordsToMessage = true;
            return _ed.GetKeywords(pkoKeyWords);
        }

        internal static PromptResult dtGetKeyword(this Editor _ed, List<string> _Words, string _msg)
        {
            _Words = csExtensions._String.dtToKeywordList(_Words);
            #region Optionenmessage erstellen

            PromptKeywordOptions pkoKeyWords = new PromptKeywordOptions(_msg);

            #endregion Optionenmessage erstellen

            foreach (string sWord in _Words)
            {
                pkoKeyWords.Keywords.Add(sWord);
            }
            // As in the dictionary overload, the first word becomes the default, so the list must
            // not be empty after conversion.
            pkoKeyWords.Keywords.Default = pkoKeyWords.Keywords[0].GlobalName;
            pkoKeyWords.AppendKeywordsToMessage = true;
            return _ed.GetKeywords(pkoKeyWords);
        }

        internal static PromptResult dtGetYesNo(this Editor _ed, string _Message, bool _DefaultJA)
        {
            // "Ja" and "Nein" are the keywords used when no labels are given.
            return dtGetYesNo(_ed, _Message, "Ja", "Nein", _DefaultJA);
        }

        internal static PromptResult dtGetYesNo(this Editor _ed, string _Message, string _yes, string _no, bool _DefaultJA)
        {
            PromptKeywordOptions pko = new PromptKeywordOptions("\n" + _Message);
            pko.AppendKeywordsToMessage = true;
            pko.Keywords.Add(_yes);
            pko.Keywords.Add(_no);
            pko.AllowNone = false;
            // The flag only decides which of the two keywords is the default.
            if (_DefaultJA) pko.Keywords.Default = _yes; else pko.Keywords.Default = _no;
            return _ed.GetKeywords(pko);
        }

        internal static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default)
        {
            // Zero and negative values are allowed by default.
            return dtGetDouble(_ed, _Message, _default, true, true);
        }

        internal static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default, bool _AllowZero, bool _AllowNegative)
        {
            PromptDoubleOptions pdo = new PromptDoubleOptions("\n" + _Message);
            pdo.AllowNegative = _AllowNegative;
            pdo.AllowZero = _AllowZero;
            pdo.DefaultValue = _default;
            return _ed.GetDouble(pdo);
        }

        internal static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default)
        {
            return dtGetInteger(_ed, _Message, _default, true, true);
        }

        internal static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default, bool _AllowZero, bool _AllowNegative)
        {
            PromptIntegerOptions pio = new PromptIntegerOptions("\n" + _Message);
            pio.AllowNegative = _AllowNegative;
            pio.AllowZero = _AllowZero;
            pio.DefaultValue = _default;
            return _ed.GetInteger(pio);
        }

        internal static Database dtGetDatabase(this Editor _ed)
        {
            string FileName = frmsExtensions.StandardDialogs.dtOpenFileDialog(
                null, frmsExtensions.StandardFileExtensions.AutoCADDrawing);
            // An empty name from the file dialog returns null without touching the file system.
            if (FileName != "")
            {
                return _ed.dtGetDatabase(FileName);
            }
            return null;
        }

        internal static Database dtGetDatabase(this Editor _ed, string _FullFileName)
        {
            Database dbMaster = null;
            if (File.Exists(_FullFileName))
            {
                try
                {
                    // The database is created without a default drawing and without a document,
                    // then filled from the file with exclusive sharing; the caller owns the
                    // returned database and must dispose it.
                    dbMaster = new Database(false, true);
                    dbMaster.ReadDwgFile(_FullFileName, FileShare.None, true, "");
                }
                catch
                {
                    // On a read failure the partly filled database is disposed, so a missing file
                    // and an unreadable file both give null.
                    if (dbMaster != null) dbMaster.Dispose();
                    dbMaster = null;
                }
            }
            return dbMaster;
        }

        /// <summary>
        /// Zoom in einen bestimmten Bereich.
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_min">Minimum</param>
        /// <param name="_max">Maximum</param>
        internal static void dtZoomWindows(this Editor _ed, Point3d _min,  Point3d _max)
        {
            dtZoomWindows(_ed, _min, _max, false);
        }

        internal static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max, bool _ZoomOnLayout)
        {
            // Z is dropped; the view is set from the XY extents only.
            Point2d pmin = new Point2d(_min.X, _min.Y);
            Point2d pmax = new Point2d(_max.X, _max.Y);
            ViewTableRecord oViewTableRecord = new ViewTableRecord();
            oViewTableRecord.IsPaperspaceView = _ZoomOnLayout;
            // The center is the midpoint and the height and width are the extents; e.g. min (0,0)
            // and max (100,50) give center (50,25), height 50, width 100.
            oViewTableRecord.CenterPoint = pmin + ((pmax - pmin) / 2.0);
            oViewTableRecord.Height = pmax.Y - pmin.Y;
            oViewTableRecord.Width = pmax.X - pmin.X;
            _ed.SetCurrentView(oViewTableRecord);
        }
    }
}
