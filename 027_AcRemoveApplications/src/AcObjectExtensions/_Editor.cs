/*
 * Wraps the AutoCAD Editor in extension methods that either run command-line prompts (entity,
 * nested-entity, keyword, number), run modal Windows Forms dialogs from other helper libraries,
 * open a drawing file into a side database, or set the current view. Each prompt helper builds a
 * fresh options object, applies the caller's message, filters and defaults, and hands back the raw
 * Prompt*Result so the caller checks Status itself. The dialog helpers share one pattern: show the
 * form through Application.ShowModalDialog, read its result only on DialogResult.OK, and otherwise
 * return a fallback such as null, NaN or the caller's default.
 */
namespace AcObjectExtensions
{
    using System;
    using System.Collections.Generic;

    using System.Windows.Forms;

    using csExtensions;
    using frmsExtensions;
    using frmsExtensions.PopupMenu;

    using Autodesk.AutoCAD.Geometry;
    using Autodesk.AutoCAD.DatabaseServices;
    using Autodesk.AutoCAD.ApplicationServices;
    using Autodesk.AutoCAD.EditorInput;
    using System.IO;
    using System.Runtime.InteropServices;
    using Application = Autodesk.AutoCAD.ApplicationServices.Application;
    internal static class _Editor
    {
        /// <summary>
        /// Win32 import that asks the system to bring the window behind the given handle to the
        /// foreground; it returns false when the request is refused.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Prompts for a single block reference; the exact-match flag true accepts only
        /// BlockReference itself, not derived classes.
        /// </summary>
        internal static PromptEntityResult dtSelectInsert(this Editor _ed, string _Message)
        {
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            // AutoCAD requires the reject message to be set before AddAllowedClass is called, so
            // this order must be kept.
            peo.SetRejectMessage("\nKeine Blockreferenz gewählt. Erneut versuchen!");
            peo.AddAllowedClass(typeof(BlockReference), true);

            PromptEntityResult per = _ed.GetEntity(peo);
            return per;
        }
        /// <summary>
        /// Plain single-entity pick with no type filter; any entity is accepted.
        /// </summary>
        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message)
        {
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            return _ed.GetEntity(peo);
        }

        /// <summary>
        /// Prompts for one entity of the given type; a pick of another type shows the reject
        /// message, which includes the type's Name.
        /// </summary>
        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message, System.Type _AllowedClass)
        {
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            peo.SetRejectMessage("\nKeine " + _AllowedClass.Name + " gewählt. Erneut versuchen!");

            // Curve is a base class, so exact matching is turned off for it to let lines, arcs and
            // polylines through; every other type must match exactly.
            peo.AddAllowedClass(_AllowedClass, (_AllowedClass == typeof(Curve) ? false : true));

            return _ed.GetEntity(peo);
        }

        /// <summary>
        /// Multi-type variant; the loop joins the type names for the reject text, so [Line, Circle]
        /// yields "Line, Circle".
        /// </summary>
        internal static PromptEntityResult dtEntsel(this Editor _ed, string _Message, List<Type> _AllowedClasses)
        {
            string s = "";
            foreach (Type tp in _AllowedClasses)
            {
                s += s == "" ? tp.Name : ", " + tp.Name;
            }

            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            peo.SetRejectMessage("\nKein gültiges Element (" + s + ")gewählt. Erneut versuchen!");

            foreach (Type tp in _AllowedClasses)
            {
                // Curve and Entity are accepted with their subclasses; every other listed type
                // must match exactly.
                peo.AddAllowedClass(tp, (tp == typeof(Autodesk.AutoCAD.DatabaseServices.Curve) || tp == typeof(Autodesk.AutoCAD.DatabaseServices.Entity)) ? false : true);
            }
            return _ed.GetEntity(peo);
        }

        /// <summary>
        /// Nested pick that only ends on an AttributeReference, so an attribute inside a block
        /// insert can be chosen directly.
        /// </summary>
        internal static PromptNestedEntityResult dtSelectAttribut(this Editor _ed, string _Message)
        {
            return dtNentsel(_ed, _Message, typeof(AttributeReference));
        }
        internal static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message)
        {
            PromptNestedEntityOptions peo = new PromptNestedEntityOptions(_Message);
            return _ed.GetNestedEntity(peo);
        }
        /// <summary>
        /// Repeats the nested pick until the picked object's runtime type equals the requested type
        /// exactly; a subclass is rejected because GetType is compared with ==.
        /// </summary>
        internal static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message, System.Type _AddAllowedClass)
        {
            ObjectId selId = ObjectId.Null;
            PromptNestedEntityResult pnr = null;
            while (selId == ObjectId.Null)
            {
                PromptNestedEntityOptions peo = new PromptNestedEntityOptions(_Message);
                string rejectMessage = "\nKein " + _AddAllowedClass.Name + " gewählt. Erneut versuchen!";

                // Options are rebuilt on each pass, so every retry shows the same prompt.
                pnr = _ed.GetNestedEntity(peo);

                if (pnr.Status == PromptStatus.OK)
                {
                    // The transaction is only used to read the object's type and is disposed
                    // without Commit.
                    using (Transaction tx = _ed.Document.Database.TransactionManager.StartTransaction())
                    {
                        using (DBObject dbo = tx.GetObject(pnr.ObjectId, OpenMode.ForRead))
                        {
                            if (dbo.GetType() == _AddAllowedClass)
                            {
                                selId = pnr.ObjectId;
                            }
                            else
                            {
                                // Wrong type: the message is written and the loop prompts again
                                // because selId is still null.
                                _ed.WriteMessage(rejectMessage);
                            }
                        }
                    }
                }
                else if (pnr.Status == PromptStatus.Keyword)
                {
                    // A keyword answer ends the loop by giving selId a non-null value; pnr is
                    // returned with its Keyword status.
                    selId = _ed.Document.Database.Clayer;
                }
                else
                {
                    // Cancel, error or none ends the loop, and the caller gets that status in pnr.
                    break;
                }
            }
            return pnr;
        }
        /// <summary>
        /// Each key becomes the local keyword name and each value serves as both global and display
        /// name; the two true flags make the keyword visible and enabled.
        /// </summary>
        internal static PromptResult dtGetKeyword(this Editor _ed, Dictionary<string, string> _WordsDict, string _msg)
        {
            PromptKeywordOptions pOpt = new PromptKeywordOptions(_msg);
            foreach (KeyValuePair<string, string> kvp in _WordsDict)
                pOpt.Keywords.Add(kvp.Key, kvp.Value, kvp.Value, true, true);
            // The first added keyword becomes the default, so the dictionary needs at least one
            // entry.
            pOpt.Keywords.Default = pOpt.Keywords[0].GlobalName;
            pOpt.AppendKeywordsToMessage = true;
            return _ed.GetKeywords(pOpt);
        }
        internal static PromptResult dtGetKeyword(this Editor _ed, List<string> _Words, string _msg)
        {
            // The word list is run through _String.dtToKeywordList before it is added, and the
            // first resulting entry becomes the default.
            _Words = _String.dtToKeywordList(_Words);
            PromptKeywordOptions pOpt = new PromptKeywordOptions(_msg);
            foreach (string s in _Words)
                pOpt.Keywords.Add(s);
            pOpt.Keywords.Default = (pOpt).Keywords[0].GlobalName;
            pOpt.AppendKeywordsToMessage = true;
            return _ed.GetKeywords(pOpt);
        }

        internal static PromptResult dtGetYesNo(this Editor _ed, string _Message, bool _DefaultJA)
        {
            // Uses "Ja" and "Nein" as the two keywords.
            return dtGetYesNo(_ed, _Message, "Ja", "Nein", _DefaultJA);
        }
        internal static PromptResult dtGetYesNo(this Editor _ed, string _Message, string _yes, string _no, bool _DefaultJA)
        {
            PromptKeywordOptions pko = new PromptKeywordOptions("\n" + _Message);
            pko.AppendKeywordsToMessage = true;
            pko.Keywords.Add(_yes);
            pko.Keywords.Add(_no);
            // An empty reply is not accepted as a separate result; the caller reads the chosen
            // keyword from StringResult.
            pko.AllowNone = false;
            if (_DefaultJA)
                pko.Keywords.Default = _yes;
            else
                pko.Keywords.Default = _no;
            return _ed.GetKeywords(pko);
        }

        /// <summary>
        /// Shorthand that allows both zero and negative input.
        /// </summary>
        internal static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default)
        {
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

        /// <summary>
        /// Shorthand that allows both zero and negative input.
        /// </summary>
        internal static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default)
        {
            return dtGetInteger(_ed, _Message, _default, true, true);
        }
        internal static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default, bool _AllowZero, bool _AllowNegative)
        {
            PromptIntegerOptions pdo = new PromptIntegerOptions("\n" + _Message);
            pdo.AllowNegative = _AllowNegative;
            pdo.AllowZero = _AllowZero;
            pdo.DefaultValue = _default;
            return _ed.GetInteger(pdo);
        }
        /// <summary>
        /// Asks for a drawing file through a file dialog; an empty name from the dialog means no
        /// selection and yields null.
        /// </summary>
        internal static Database dtGetDatabase(this Editor _ed)
        {
            string name = StandardDialogs.dtOpenFileDialog(null, StandardFileExtensions.AutoCADDrawing);
            if (name != "")
                return _ed.dtGetDatabase(name);
            return null;
        }
        /// <summary>
        /// Returns null when the file is missing or cannot be read.
        /// </summary>
        internal static Database dtGetDatabase(this Editor _ed, string _FullFileName)
        {
            Database db = null;
            if (File.Exists(_FullFileName))
            {
                try
                {
                    // Arguments false and true create an empty database with no default drawing
                    // objects and no attached document, ready for ReadDwgFile.
                    db = new Database(false, true);
                    db.ReadDwgFile(_FullFileName,
                      FileShare.None, true, "");
                }
                catch
                {
                    // A database that failed to load is disposed here so no half-read file stays
                    // open.
                    if (db != null) db.Dispose();
                    db = null;
                }
            }
            return db;
        }
        internal static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max)
        {
            _ed.dtZoomWindows(_min, _max, false);
        }
        /// <summary>
        /// Sets the view to the XY box given by the two corners, and Z is ignored; with (0,0) and
        /// (100,50) the center is (50,25), the width 100 and the height 50.
        /// </summary>
        internal static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max, bool _ZoomOnLayout)
        {
            Point2d ptMin = new Point2d(_min.X, _min.Y);
            Point2d ptMax = new Point2d(_max.X, _max.Y);
            ViewTableRecord vtr = new ViewTableRecord();
            vtr.IsPaperspaceView = _ZoomOnLayout;
            vtr.CenterPoint = ptMin + ((ptMax - ptMin) / 2.0);
            vtr.Height = ptMax.Y - ptMin.Y;
            vtr.Width = ptMax.X - ptMin.X;
            _ed.SetCurrentView(vtr);
        }
        /// <summary>
        /// Each entry with an empty key becomes a separator; otherwise the value picks the state: 1
        /// disabled, 2 checked, 3 checked and disabled, any other value plain.
        /// </summary>
        internal static string dtShowContextMenu(this Editor _ed, List<KeyValuePair<string, int>> _Items)
        {
            string res = null;
            List<ToolStripItem> km = new List<ToolStripItem>();

            foreach (KeyValuePair<string, int> kvp in _Items)
            {
                if (kvp.Key == "")
                {
                    km.Add(new ToolStripSeparator());
                    km[km.Count - 1].Enabled = false;   // Separator Disable
                }
                else
                {
                    ToolStripMenuItem tsmi = new ToolStripMenuItem(kvp.Key);
                    switch (kvp.Value)
                    {
                        case 1: // Disable
                            tsmi.Enabled = false;
                            break;
                        case 2: // Checked
                            tsmi.Checked = true;
                            break;
                        case 3: // Checked and disable
                            tsmi.Checked = true;
                            tsmi.Enabled = false;
                            break;
                        default:
                            break;
                    }
                    km.Add(tsmi);
                }
            }

            frmPopUp f2 = new frmPopUp(km);

            // Only an OK close reads the selection; any other close returns null.
            if (Application.ShowModalDialog(f2) == DialogResult.OK)
                res = f2.SelectedItem;

            // The form is disposed only after SelectedItem has been read.
            f2.Dispose();

            return res;
        }

        /// <summary>
        /// Returns the entered text, or null when the dialog is not closed with OK; the last
        /// argument is passed to the dialog as its maximum length.
        /// </summary>
        internal static string dtGetStringEditBox(this Editor _this, string _title, string _prompt, string _default, int _MaxStringLength)
        {
            string result = null;

            GetString editBox = new GetString(_title, _prompt, _default, _MaxStringLength);

            if (Application.ShowModalDialog(editBox) == DialogResult.OK)
            {
                result = editBox.Result;
            }

            editBox.Dispose();
            return result;
        }

        internal static string dtGetStringEditBox(this Editor _this, string _title, string _prompt, string _default)
        {
            string result = null;
            Editbox editBox = new Editbox(_title, _prompt, _default);

            if (Application.ShowModalDialog(editBox) == DialogResult.OK)
            {
                result = editBox.Result;
            }

            editBox.Dispose();
            return result;
        }

        /// <summary>
        /// NaN is the "no value" marker, returned on cancel and also when the dialog reports OK
        /// with a null result, for example when _CanEmpty lets the field stay blank.
        /// </summary>
        internal static double dtGetReal(this Editor _this, string _title, string _prompt, string _default, double _MinValue, double _MaxValue, bool _CanEmpty, bool _CanZero, bool _CanNegative)
        {
            double result = double.NaN;
            GetReal _dialog = new GetReal(_title, _prompt, _default, _CanEmpty, _CanZero, _CanNegative, _MinValue, _MaxValue);

            if (Application.ShowModalDialog(_dialog) == DialogResult.OK)
            {
                if (_dialog.Result != null)
                    result = System.Convert.ToDouble(_dialog.Result);
                else
                    result = double.NaN;
            }

            _dialog.Dispose();
            return result;
        }

        /// <summary>
        /// Returns object so that null can mean cancelled or empty; otherwise the result is a boxed
        /// int.
        /// </summary>
        internal static object dtGetInt(this Editor _this, string _title, string _prompt, string _default, int _MinValue, int _MaxValue, bool _CanEmpty, bool _CanZero, bool _CanNegative)
        {
            object result = null;
            GetInt _dialog = new GetInt(_title, _prompt, _default, _CanEmpty, _CanZero, _CanNegative, _MinValue, _MaxValue);

            if (Application.ShowModalDialog(_dialog) == DialogResult.OK)
            {
                if (_dialog.Result != null)
                    result = System.Convert.ToInt32(_dialog.Result);
                else
                    result = null;
            }

            _dialog.Dispose();
            return result;
        }

        /// <summary>
        /// Single-path form; it wraps the path in a one-item list and discards the dialog's result.
        /// </summary>
        internal static void dtShowPreviewDialog(this Editor _ed, string _title, string _path)
        {
            _Editor.dtShowPreviewDialog(_ed, _title, new List<string>() { _path });
        }
        internal static string dtShowPreviewDialog(this Editor _ed, string _title, List<string> _paths)
        {
            string result = null;

            DefaultDialog _dialog = new DefaultDialog(_title, _paths);

            if (Application.ShowModalDialog(_dialog) == DialogResult.OK)
            {
                // ResultValue is cast to string, so the dialog must put a string or null there.
                result = (string)_dialog.ResultValue;
            }

            return result;
        }

        /// <summary>
        /// On anything but OK the caller's default string is returned instead of a list item.
        /// </summary>
        internal static object dtCombolist(this Editor _ed, string _title, string _prompt, List<object> _valuelist, string _default)
        {
            DefaultDialog _dialog = new DefaultDialog(_title, _prompt, _valuelist, _default);

            if (Application.ShowModalDialog(_dialog) == DialogResult.OK)
            {
                return _dialog.ResultValue;
            }

            return _default;
        }

        /// <summary>
        /// On cancel the original dictionary is returned as passed, so the caller cannot tell a
        /// cancel from an OK with no edits by the return value alone.
        /// </summary>
        internal static Dictionary<string, object> dtProplist(this Editor _ed, string _title, string _prompt, Dictionary<string, object> _keyvaluelist)
        {
            DefaultDialog _dialog = new DefaultDialog(_title, _prompt, _keyvaluelist);

            if (Application.ShowModalDialog(_dialog) == DialogResult.OK)
            {
                return _dialog.ResultDic;
            }

            return _keyvaluelist;
        }

    }
}
