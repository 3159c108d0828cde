/*
 * Wraps BricsCAD editor prompts: entity and nested-entity picks limited to given classes, keyword,
 * yes/no, real and integer input. It also loads a drawing file into a side database and sets the
 * current view to a window. Most helpers fill an options object and return the editor's result as
 * it is, so callers must check Status. Shorter overloads forward to the full ones with fixed
 * defaults. The typed dtNentsel, which dtSelectAttribut also uses, repeats its prompt in code and
 * opens each pick in its own short transaction to check the type. SetForegroundWindow is a Win32
 * import for bringing a window to the front.
 */
using Bricscad.ApplicationServices;
using Bricscad.EditorInput;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using System.Runtime.InteropServices;
using frmsExtensions;
using csExtensions;
using System.IO;
using Teigha.Geometry;


namespace AcObjectExtensions
{
    internal static class _Editor
    {
        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);



        /// <summary>
        /// The exact-match flag true admits only BlockReference itself. Any other pick shows the
        /// reject message.
        /// </summary>
        internal static PromptEntityResult dtSelectInsert(this Editor _ed, string _Message)
        {
            PromptEntityOptions _PEntOpts = new PromptEntityOptions(_Message);
            _PEntOpts.SetRejectMessage("\nKeine Blockreferenz gewählt. Erneut versuchen!");
            _PEntOpts.AddAllowedClass(typeof(BlockReference), true); ;
            PromptEntityResult _PEnt = _ed.GetEntity(_PEntOpts);
            return _PEnt;
        }

        /// <summary>
        /// Sets no class filter, so any entity can be picked.
        /// </summary>
        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message)
        {
            PromptEntityOptions _PEntOpts = new PromptEntityOptions(_Message);

            return _ed.GetEntity(_PEntOpts);
        }

        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message, Type _AllowedClass)
        {
            PromptEntityOptions _PEntOpts = new PromptEntityOptions(_Message);

            _PEntOpts.SetRejectMessage("\nKeine " + _AllowedClass.Name + " gewählt. Erneut versuchen!");
            // The exact-match flag is false only for Curve, so derived types such as Line, Arc or
            // Polyline are accepted. Any other type must match exactly.
            _PEntOpts.AddAllowedClass(_AllowedClass, _AllowedClass == typeof(Curve) ? false : true);
            PromptEntityResult _PEnt = _ed.GetEntity(_PEntOpts);

            return _PEnt;
        }

        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message, List<Type> _AllowedClasses)
        {
            // Builds the list of type names for the reject message, for example Line and Arc give
            // "Line, Arc".
            string txt = "";
            foreach (Type _item in _AllowedClasses)
            {
                txt += txt == "" ? _item.Name : ", " + _item.Name;
            }
            PromptEntityOptions _PEntOpts = new PromptEntityOptions(_Message);

            _PEntOpts.SetRejectMessage("\nKein gültiges Element (" + txt + ")gewählt. Erneut versuchen!");
            foreach (var item in _AllowedClasses)
            {
                // Curve and Entity accept their derived types. Every other listed type must match
                // exactly.
                _PEntOpts.AddAllowedClass(item, item == typeof(Curve) || item == typeof(Entity) ? false : true);
            }
            PromptEntityResult _PEnt = _ed.GetEntity(_PEntOpts);

            return _PEnt;
        }

        /// <summary>
        /// Öffnet ein Select-Dialog
        /// </summary>
        /// <param name="_ed">Aktiver Editor</param>
        /// <param name="_Message">Option-Message</param>
        /// <returns></returns>
        internal static PromptNestedEntityResult dtSelectAttribut(this Editor _ed, string _Message)
        {
            // Repeats the nested pick until an object whose type is exactly AttributeReference is
            // chosen or the user cancels.
            return dtNentsel(_ed, _Message, typeof(AttributeReference));
        }

        // Summary:
        //Der selektierte Nested Entity wird als ObjectId zurückgeliefert. Die ObjectId kann mit Teigha.DatabaseServices.Transaction behandelt werden. Es können ungewollte Objekte selektiert werden.
        internal static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message)
        {
            PromptNestedEntityOptions _PEntOpts = new PromptNestedEntityOptions(_Message);
            return _ed.GetNestedEntity(_PEntOpts);  //Method selects Nested Entity returns PromptNestedEntityResult.  
        }

        /// <summary>
        /// Selektiert ein Objekt des vorgegebenne Types. InSChSchachtelung wird berücksichtigt. 
        /// </summary>
        /// <param name="_ed">Aktiver Editor</param>
        /// <param name="_Message">Promem- und Option-Message</param>
        /// <param name="_AddAllowedClass">_AddAllowedClass</param>
        /// <returns></returns>
        internal static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message, Type _AddAllowedClass)
        {
            ObjectId oId = ObjectId.Null;
            PromptNestedEntityResult _PEnt = null;

            // Loops until the pick has exactly the type _AddAllowedClass; subclasses fail this
            // check. Other statuses leave oId null, so the prompt repeats; Cancel ends the loop by putting
            // the current layer id into oId as a non-null marker.
            while (oId == ObjectId.Null)
            {
                PromptNestedEntityOptions _PEntOpts = new PromptNestedEntityOptions(_Message);
                string keinSicher = "\nKein " + _AddAllowedClass.Name + " gewählt. Erneut versuchen!";

                _PEnt = _ed.GetNestedEntity(_PEntOpts);  //Method selects Nested Entity returns PromptNestedEntityResult.  

                if (_PEnt.Status == PromptStatus.OK)
                {
                    // The transaction only reads the picked object to compare its type, and it is
                    // disposed without Commit.
                    using (Transaction _tr = _ed.Document.Database.TransactionManager.StartTransaction())
                    using (DBObject _o = _tr.GetObject(_PEnt.ObjectId, OpenMode.ForRead))
                    {
                        if (_o.GetType() == _AddAllowedClass)
                        {
                            oId = _PEnt.ObjectId;
                        }
                        else
                        {
                            _ed.WriteMessage(keinSicher);
                        }
                    }
                }
                else if (_PEnt.Status == PromptStatus.Cancel)
                {
                    oId = _ed.Document.Database.Clayer;
                }
            }
            // On Cancel the returned result still carries the Cancel status, so callers can tell a
            // cancel from a valid pick.
            return _PEnt;
        }

        /// <summary>
        /// Kontrollierte Zeichenfolge eingeben. Case Insensitive!
        /// </summary>
        /// <param name="_ed">Aktiver Editor</param>
        /// <param name="_WordsDict">Key=Zeichen für PromptMessage;Value=Rückgabewert des PromptResults</param>
        /// <param name="_msg">Promptmessage</param>
        /// <returns></returns>
        internal static PromptResult dtGetKeyword(this Editor _ed, Dictionary<string, string> _WordsDict, string _msg)
        {
            // Each key becomes the keyword's global name, and its value becomes both the local and
            // the display name. The first key becomes the default, so the dictionary needs at
            // least one entry, because Keywords[0] is read.
            PromptKeywordOptions kwordOpts = new PromptKeywordOptions(_msg);

            foreach (var item in _WordsDict)
            {
                kwordOpts.Keywords.Add(item.Key, item.Value, item.Value, true, true);
            }

            kwordOpts.Keywords.Default = kwordOpts.Keywords[0].GlobalName;
            kwordOpts.AppendKeywordsToMessage = true;

            return _ed.GetKeywords(kwordOpts);
        }

        /// <summary>
        /// Kontrollierte Zeichenfolge eingeben. Case Insensitive!
        /// </summary>
        /// <param name="_ed">Aktiver Editor</param>
        /// <param name="_Words">EingabeKeywords</param>
        /// <param name="_msg">Promptmessage</param>
        /// <returns></returns>
        internal static PromptResult dtGetKeyword(this Editor _ed, List<string> _Words, string _msg)
        {
            // The list goes through dtToKeywordList before each entry is added. The first keyword
            // becomes the default, so at least one entry is needed.
            _Words = _Words.dtToKeywordList();
            PromptKeywordOptions kwordOpts = new PromptKeywordOptions(_msg);

            foreach (var item in _Words)
            {
                kwordOpts.Keywords.Add(item);
            }

            kwordOpts.Keywords.Default =kwordOpts.Keywords[0].GlobalName;
            kwordOpts.AppendKeywordsToMessage = true;

            return _ed.GetKeywords(kwordOpts);
        }

        internal static PromptResult dtGetYesNo(this Editor _ed, string _Message, bool _DefaultJA)
        {
            // Forwards with the keywords "Ja" and "Nein".
            return dtGetYesNo(_ed, _Message, "Ja", "Nein", _DefaultJA);
        }
        internal static PromptResult dtGetYesNo(this Editor _ed, string _Message, string _yes, string _no, bool _DefaultJA)
        {
            PromptKeywordOptions kwordOpts = new PromptKeywordOptions("\n" + _Message);
            kwordOpts.AppendKeywordsToMessage = true;
            kwordOpts.Keywords.Add(_yes);
            kwordOpts.Keywords.Add(_no);
            kwordOpts.AllowNone = false; ;

            // _DefaultJA picks which of the two keywords is the default.
            if (_DefaultJA)
            {
                kwordOpts.Keywords.Default = _yes;
            }
            else
            {
                kwordOpts.Keywords.Default = _no;

            }

            return _ed.GetKeywords(kwordOpts);
        }

        internal static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default)
        {
            // Forwards with both zero and negative values allowed.
            return dtGetDouble(_ed, _Message, _default, true, true);
        }
        internal static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default, bool _AllowZero, bool _AllowNegative)
        {
            // The leading newline starts the prompt on a fresh command-line line.
            PromptDoubleOptions po = new PromptDoubleOptions("\n" + _Message);
            po.AllowNegative = _AllowNegative;
            po.AllowZero = _AllowZero;

            // Specify the default value
            po.DefaultValue = _default;

            return _ed.GetDouble(po);
        }

        internal static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default)
        {
            // Forwards with both zero and negative values allowed.
            return dtGetInteger(_ed, _Message, _default, true, true);
        }
        internal static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default, bool _AllowZero, bool _AllowNegative)
        {
            PromptIntegerOptions po = new PromptIntegerOptions("\n" + _Message);
            po.AllowNegative = _AllowNegative;
            po.AllowZero = _AllowZero;


            // Specify the default value
            po.DefaultValue = _default;

            return _ed.GetInteger(po);
        }


        internal static Database dtGetDatabase(this Editor _ed)
        {
            // Shows a file dialog filtered to drawings. A non-empty path is loaded through the
            // overload below, and any other result returns null.
            string fPath = StandardDialogs.dtOpenFileDialog(null, StandardFileExtensions.AutoCADDrawing);
            if (fPath != "")
            {
                return dtGetDatabase(_ed, fPath);
            }
            return null;
        }

        /// <summary>
        /// Returns a Database filled from the file, or null when the file does not exist or reading
        /// throws. The caller owns a non-null result and must dispose it.
        /// </summary>
        internal static Database dtGetDatabase(this Editor _ed, string _FullFileName)
        {
            Database _db = null;

            if (File.Exists(_FullFileName))
            {
                try
                {
                    // The arguments false and true mean no default drawing is built and the
                    // database is not tied to a document, so ReadDwgFile fills an empty database.
                    _db = new Database(false, true);
                    // FileShare.None locks the file while it is read. A read failure returns
                    // null.
                    _db.ReadDwgFile(_FullFileName, FileShare.None, true, "");
                }
                catch
                {
                    // A partly created database is disposed on failure, so nothing is left open.
                    if (_db != null) _db.Dispose();
                    _db = null;
                }
            }
            return _db;
        }

        internal static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max)
        {
            dtZoomWindows(_ed, _min, _max, false);
        }
        /// <summary>
        /// Sets the view from the XY parts of the two corners and ignores Z. Example: min (0,0) and
        /// max (10,4) give center (5,2), width 10 and height 4. If _min is not below and left of
        /// _max, the width or height comes out negative.
        /// </summary>
        internal static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max, bool _ZoomOnLayout)
        {

            Point2d ptMin = new Point2d(_min.X, _min.Y);
            Point2d ptMax = new Point2d(_max.X, _max.Y);
            ViewTableRecord acView = new ViewTableRecord();
            // Marks the view as paper space when _ZoomOnLayout is true, and as model space
            // otherwise.
            acView.IsPaperspaceView = _ZoomOnLayout;
            acView.CenterPoint = ptMin + (ptMax - ptMin) / 2.0;
            acView.Height = ptMax.Y - ptMin.Y;
            acView.Width = ptMax.X - ptMin.X;
            _ed.SetCurrentView(acView);
        }

    }//class
}
