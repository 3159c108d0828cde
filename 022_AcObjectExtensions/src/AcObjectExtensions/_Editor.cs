using System.Collections.Generic;
using frmsExtensions;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;
using System;

// in Erweiterung20 besprochen

namespace AcObjectExtensions
{
    public static class _Editor
    {
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        #region [Selections und Eingaben]
        /// <summary>
        /// Auswahl einer Blockreferenz als PromptEntityResult
        /// </summary>
        /// <param name="_ed"></param>
        /// <returns></returns>
        public static PromptEntityResult dtSelectInsert(this Editor _ed, string _Message)
        {
            //Message = "Bitte Ursprung für die einzulesenden Daten wählen."

            ObjectId rval = ObjectId.Null;

            PromptEntityOptions promptEntityOptions1 = new PromptEntityOptions(_Message);
            promptEntityOptions1.SetRejectMessage("\nKeine Blockreferenz gewählt. Erneut versuchen!");

            // With exact match set to true, only BlockReference itself is accepted, not types
            // derived from it.
            promptEntityOptions1.AddAllowedClass(typeof(BlockReference), true);

            PromptEntityResult res;

            res = _ed.GetEntity(promptEntityOptions1);

            return res;
        }
        /// <summary>
        /// Auswahl bis zur ersten Ebene im BlockReference
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <returns></returns>
        public static PromptEntityResult dtEntsel(this Editor _ed, string _Message)
        {
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            return _ed.GetEntity(peo);
        }
        /// <summary>
        ///  Auswahl eines Elements einer bestimmten Klasse auf der ersten Ebene
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_AllowedClass"></param>
        /// <returns></returns>
        public static PromptEntityResult dtEntsel(this Editor _ed, string _Message, System.Type _AllowedClass)
        {
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            peo.SetRejectMessage("\nKeine " + _AllowedClass.Name + " gewählt. Erneut versuchen!");
            // Curve is the only type matched loosely, so any derived curve such as Line or Arc is
            // accepted. Every other type must match exactly.
            peo.AddAllowedClass(_AllowedClass, _AllowedClass != typeof(Curve));
            return _ed.GetEntity(peo);
        }
        /// <summary>
        ///  Auswahl eines Elements einer bestimmten Klasse auf der ersten Ebene
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_AllowedClasses"></param>
        /// <returns></returns>
        public static PromptEntityResult dtEntsel(this Editor _ed, string _Message, List<System.Type> _AllowedClasses)
        {
            string sAllClass = "";
            foreach (System.Type t in _AllowedClasses)
            {
                // This builds a comma-separated list of the type names for the reject message. An
                // empty list gives an empty name string.
                sAllClass += sAllClass == "" ? t.Name : ", " + t.Name;
            }
            PromptEntityOptions peo = new PromptEntityOptions(_Message);
            peo.SetRejectMessage("\nKein gültiges Element (" + sAllClass + ")gewählt. Erneut versuchen!");

            foreach (System.Type t in _AllowedClasses)
            {
                // Curve and Entity accept derived types. All other types require an exact match.
                peo.AddAllowedClass(t, !(t == typeof(Curve) || t == typeof(Entity)));
            }
            return _ed.GetEntity(peo);
        }
        /// <summary>
        /// bestes Element auf allen Ebenen des Blockreferences auswählen bis zu einer bestimmten Blockebene
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <returns></returns>
        public static PromptNestedEntityResult dtSelectAttribut(this Editor _ed, string _Message)
        {
            return dtNentsel(_ed, _Message, typeof(AttributeReference));
        }
        /// <summary>
        /// bestes Element auf allen Ebenen des Blockreferences auswählen.
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <returns></returns>
        public static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message)
        {
            PromptNestedEntityOptions peo = new PromptNestedEntityOptions(_Message);
            return _ed.GetNestedEntity(peo);
        }
        /// <summary>
        /// Grenze wird als Blockebene gewählt!
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_AddAllowedClass"></param>
        /// <returns></returns>
        public static PromptNestedEntityResult dtNentsel(this Editor _ed, string _Message, System.Type _AddAllowedClass)
        {
            ObjectId rid = ObjectId.Null;
            PromptNestedEntityResult res = null;

            // The loop prompts again until a matching object is picked or the user cancels. On
            // cancel, rid is set to the current layer id only to end the loop, and the cancelled
            // result is returned.
            while (rid == ObjectId.Null)
            {
                PromptNestedEntityOptions peo = new PromptNestedEntityOptions(_Message);

                string _WarnMessage = "\nKein " + _AddAllowedClass.Name + " gewählt. Erneut versuchen!";

                res = _ed.GetNestedEntity(peo);
                if (res.Status == PromptStatus.OK)
                {
                    //mit GetObject überprüfen, ob das Element im Blockreference auch im aktuellen Datenbank gefunden wird. wenn nicht rid = ObjectId.Null;
                    using (Autodesk.AutoCAD.DatabaseServices.Transaction pTr = _ed.Document.Database.TransactionManager.StartTransaction())
                    {
                        DBObject pObj = pTr.GetObject(res.ObjectId, OpenMode.ForRead);
                        // This is an exact type match against the object picked inside the block.
                        // The warning is written and the prompt repeats on a mismatch. Statuses
                        // other than OK or Cancel also repeat the prompt.
                        if (pObj.GetType() == _AddAllowedClass) rid = res.ObjectId;
                        else _ed.WriteMessage(_WarnMessage);
                        pObj.Close();
                    }
                }
                else if (res.Status == PromptStatus.Cancel) rid = _ed.Document.Database.Clayer; //Abbruch
            }
            return res;
        }
        /// <summary>
        ///  Eine Ja/Nein-Frage und gibt die Antwort zurück
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message">vollstädnige Bezeichnung!!!</param>
        /// <param name="_DefaultJA">Default für die Antwort ist JA</param>
        /// <returns></returns>
        public static PromptResult dtGetYesNo(this Editor _ed, string _Message, bool _DefaultJA)
        {
            //eingeschrittene Ausgabe: Message = "Möchtest Du ...?"
            PromptKeywordOptions pko = new PromptKeywordOptions("\n" + _Message);
            // The keywords are appended to the prompt text. AllowNone is false, so an empty Enter
            // is not accepted as an answer.
            pko.AppendKeywordsToMessage = true;
            pko.Keywords.Add("Ja");
            pko.Keywords.Add("Nein");
            pko.AllowNone = false;
            // The default keyword is preselected according to _DefaultJA.
            if (_DefaultJA) pko.Keywords.Default = "Ja"; else pko.Keywords.Default = "Nein";

            return _ed.GetKeywords(pko);
        }
        /// <summary>
        /// Gibt einen Double-Wert zurück
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_default"></param>
        /// <returns></returns>
        public static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default)
        {
            // The short overload allows both zero and negative values.
            return dtGetDouble(_ed, _Message, _default, true, true);
        }
        /// <summary>
        ///  Gibt einen doubleValue zurück und gibt die Zulässige Toleranz als Parameter mit
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_default"></param>
        /// <param name="_AllowZero"></param>
        /// <param name="_AllowNegative"></param>
        /// <returns></returns>
        public static PromptDoubleResult dtGetDouble(this Editor _ed, string _Message, double _default, bool _AllowZero, bool _AllowNegative)
        {

            //einschrittige Message: Message = "Dicke des Untergrundes eingeben: "

            PromptDoubleOptions p = new PromptDoubleOptions("\n" + _Message);
            p.AllowNegative = _AllowNegative;
            p.AllowZero = _AllowZero;
            p.DefaultValue = _default;

            return _ed.GetDouble(p);
        }
        /// <summary>
        /// Gibt einen Int-Wert zurück
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_Message"></param>
        /// <param name="_default"></param>
        /// <returns></returns>
        public static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default)
        {
            // The short overload allows both zero and negative values.
            return dtGetInteger(_ed, _Message, _default, true, true);
        }
        public static PromptIntegerResult dtGetInteger(this Editor _ed, string _Message, int _default, bool _AllowZero, bool _AllowNegative)
        {
            //Message = "Anzahl der WegPunkte: "
            PromptIntegerOptions pint = new PromptIntegerOptions("\n" + _Message);
            pint.AllowNegative = _AllowNegative;
            pint.AllowZero = _AllowZero;
            pint.DefaultValue = _default;

            return _ed.GetInteger(pint);
        }
        #endregion

        /// <summary>
        /// Eine Datei öffnen und als Database zurückgeben
        /// </summary>
        /// <param name="_ed"></param>
        /// <returns></returns>
        public static Database dtGetDatabase(this Editor _ed)
        {
            string fileName = StandardDialogs.dtOpenFileDialog(null, StandardFileExtensions.AutoCADDrawing);

            // An empty file name, which means the dialog was cancelled, returns null without
            // trying to open anything.
            if (fileName != "") return dtGetDatabase(_ed, fileName);
            return null;
        }
        /// <summary>
        /// Eine Datei einlesen über den gesamten Pfad
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_FullFileName"></param>
        /// <returns></returns>
        public static Database dtGetDatabase(this Editor _ed, string _FullFileName)
        {
            Database db = null;
            if (File.Exists(_FullFileName))
            {
                try
                {
                    // The database is created without a default drawing, because ReadDwgFile fills
                    // it. A file that is missing or fails to read returns null.
                    db = new Database(false, true);
                    // FileShare.None asks for exclusive access. The empty string is passed as the
                    // password.
                    db.ReadDwgFile(_FullFileName, FileShare.None, true, "");
                }
                catch
                {
                    if (db != null) db.Dispose();
                    db = null;
                }
            }
            return db;
        }
        /// <summary>
        /// Auf die gegebenen Punkte in der ersten Anzeige zoomen. funktioniert auch im Layout.
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_min"></param>
        /// <param name="_max"></param>
        public static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max)
        {
            dtZoomWindows(_ed, _min, _max, false);
        }
        /// <summary>
        /// Auf die gegebenen Punkte in der gegebenen Anzeige zoomen. funktioniert auch im Layout.
        /// </summary>
        /// <param name="_ed"></param>
        /// <param name="_min"></param>
        /// <param name="_max"></param>
        /// <param name="_ZoomOnLayout"></param>
        public static void dtZoomWindows(this Editor _ed, Point3d _min, Point3d _max, bool _ZoomOnLayout)
        {
            // Z is dropped. The view is set in 2D from the X and Y values only.
            Point2d minZ = new Point2d(_min.X, _min.Y);
            Point2d maxZ = new Point2d(_max.X, _max.Y);
            Autodesk.AutoCAD.DatabaseServices.ViewTableRecord viewRec = new Autodesk.AutoCAD.DatabaseServices.ViewTableRecord();
            viewRec.IsPaperspaceView = _ZoomOnLayout;
            // The center is the midpoint. For example, min (0,0) and max (10,4) give center (5,2),
            // width 10 and height 4. If min is greater than max, the size comes out negative.
            viewRec.CenterPoint = minZ + ((maxZ - minZ) / 2);
            viewRec.Height = maxZ.Y - minZ.Y;
            viewRec.Width = maxZ.X - minZ.X;
            _ed.SetCurrentView(viewRec);
        }
    }
}
