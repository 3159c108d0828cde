/*
 * Provides an AutoCAD command that opens a palette for each drawing, and a set of AutoLISP
 * functions for block table queries, INI file access, string helpers, the clipboard, a folder
 * picker, a point-in-polygon test, MD5 hashing and hardware queries. The DT-INSERT command checks
 * a licence flag before anything else. The palette logic keeps two static lists in step by index,
 * one of documents and one of palette sets. A DocumentActivated handler uses these lists to show
 * only the palette set that belongs to the active drawing. Each LISP function reads its arguments
 * by position from the ResultBuffer and calls a private helper. It returns strings or nested LISP
 * lists built from ListBegin, ListEnd and DottedPair markers. INI sections and keys are found by
 * reading the file line by line, while single values are read and written through the kernel32
 * profile-string functions.
 */
using System;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using DTInsertAttribute;
using System.Management;
using System.Data;
using System.Collections.Specialized;
using System.Security.Cryptography;
using Autodesk.AutoCAD.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;





namespace DT_Insert_Atts
{
    /// <summary>
    /// The static fields are shared by every instance of this class and by all open documents. The
    /// instance fields belong to the object that AutoCAD creates to run the command.
    /// </summary>
    public class DTInsertPanelAtts {

        internal const string _Company = "Sample Vendor Ltd";
        internal const string _AppName = "DT-INSERT";

        /// <summary>
        /// Holds the Palette returned by the most recent PaletteSet.Add call, so it always refers
        /// to the latest palette created.
        /// </summary>
        static private Autodesk.AutoCAD.Windows.Palette MyPaletteSet;

        /// <summary>
        /// DocumentsList and PaletteSetList are parallel: the palette set at index i is the one
        /// created for the document at index i. Both lists are created on the first DT-INSERT run.
        /// </summary>
        static List<Document> DocumentsList;
        static List<PaletteSet> PaletteSetList;

        /// <summary>
        /// Set once, when the DocumentActivated handler is first subscribed. While it is false, the
        /// next DT-INSERT call starts both lists from scratch.
        /// </summary>
        static bool DCEventHandlerIsAdded = false;
        /// <summary>
        /// Written by DTINSERTfunction and by the activation, destroy and state-change handlers.
        /// DTINSERTfunction recomputes it before it reads it.
        /// </summary>
        static bool PaletteIsSet = false;


        /// <summary>
        /// These initializers run when the instance is constructed, so they capture the working
        /// database and the editor of the document active at that moment.
        /// </summary>
        private Database db = HostApplicationServices.WorkingDatabase;
        private Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

        internal Database _db;
        internal Document _doc;
        internal Editor _ed;

        List<string> _Commands = new List<string>();
        internal string _AcadVersion = "2010";

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Copies the value of Key in Section into retVal, writing at most size characters
        /// including the terminating null. INIReadKey uses it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);





        /* ########################################################################################## */
        /* ##### Befehle ###### */
        /* ########################################################################################## */


        [CommandMethod("DT-INSERT")]
        public void DTINSERT() {

            // The command does nothing but show the licence error, passing the component name,
            // unless the static licence flag is already true.
            if (DTInsertAttribute.ToolMain.mInitialize._IsLizensiert) {
                DTINSERTfunction();
            }
            else {
                DTInsertAttribute.PrisaLor.License.showLicenseError("DTInsertAttribute");
            }
        
        }

        /// <summary>
        /// Ensures the active document has a palette set. The first call subscribes the activation
        /// handler and starts the lists with the active document. Later calls look the document up:
        /// an unknown document is appended and needs a new palette, and a known one has its palette
        /// shown again.
        /// </summary>
        private void DTINSERTfunction() {

            #region Test Docking Window

            // q is the running index during the search. DocNr stays -1 when the active document is
            // not yet in DocumentsList.
            int q = 0;
            int DocNr = -1;
            Autodesk.AutoCAD.ApplicationServices.DocumentCollection dm = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            if (!DCEventHandlerIsAdded) {
                // Because the guard flag is static, the handler is attached only once per session,
                // on whichever instance runs DT-INSERT first.
                dm.DocumentActivated += new DocumentCollectionEventHandler(dc_DocumentActivated);
                DCEventHandlerIsAdded = true;
                DocumentsList = new List<Document>();
                DocumentsList.Add(dm.MdiActiveDocument);
                PaletteSetList = new List<PaletteSet>();
                PaletteIsSet = false;
            }
            else {
                // Documents are compared by reference. A document is appended only when this
                // search fails, so each document appears at most once and DocNr is its unique
                // index.
                foreach (Document _doc in DocumentsList) {
                    if (_doc == dm.MdiActiveDocument) {
                        DocNr = q;
                    }
                    q++;
                }
                if (DocNr == -1) {
                    DocumentsList.Add(dm.MdiActiveDocument);
                    PaletteIsSet = false;
                }
                else {
                    PaletteIsSet = true;
                }
            }

            // PaletteIsSet was assigned just above on every path. This branch therefore depends
            // only on whether the active document was already listed.
            if (!PaletteIsSet) {
                // Every document gets its own PaletteSet object built with the same title and the
                // same fixed Guid.
                PaletteSet ps = new PaletteSet("DT-Insert", new Guid("4AF30E3D-44AD-4CAE-BDD1-22B76B631342"));

                ps.Visible = true;

                // A new BlockListe instance becomes the content of the palette added to this set.
                BlockListe NewC = new BlockListe();

                MyPaletteSet = ps.Add("DT-Insert", NewC);

                PaletteIsSet = true;

                // Keeps the two lists aligned. On the first run, DocumentsList holds 1 entry and
                // PaletteSetList holds 0, so the set is appended at index 0. If both lists already
                // have the same length, the set instead overwrites the slot of the last document.
                if (PaletteSetList.Count < DocumentsList.Count) {
                    PaletteSetList.Add(ps);
                }
                else {
                    PaletteSetList[DocumentsList.Count - 1] = ps;
                }
            }
            else {
                // The document already has a palette set, so only the one at DocNr is made visible
                // again. The loop merely walks the indexes to reach DocNr.
                q = 0;
                foreach (PaletteSet PaSet in PaletteSetList) {
                    if (q == DocNr) {
                        PaletteSetList[DocNr].Visible = true;
                        PaletteIsSet = true;
                    }
                    q++;
                }
            }

            #endregion
        }


        /* ################################################ */
        /* ### DT-BLOCKS-GET ### */
        /* ################################################ */

        [LispFunction("DT-Blocks-Get")]
        public static ResultBuffer
            DT_Blocks_Get(ResultBuffer args) {

            // Expects three arguments in order: an integer search type for GetBlock, a regex
            // pattern, and an integer that selects the output shape.
            TypedValue tv;
            var a = args.AsArray();

            tv = (TypedValue)a.GetValue(0);
            int TypeOfSearch = Convert.ToInt32(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string SearchPattern = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(2);
            int Subliste = Convert.ToInt32(tv.Value);

            ResultBuffer _out = new ResultBuffer();

            // GetBlock returns three parallel parts: [0][0] holds the block names, [1][0] holds
            // the block record handles, and [2][i] holds the handles of the entities inside block
            // i.
            string[][][] _BlockList = GetBlock(TypeOfSearch, SearchPattern, false);

            string[] _BlockNames = new string[_BlockList[0][0].Length];
            Array.Copy(_BlockList[0][0], _BlockNames, _BlockList[0][0].Length);

            string[] _BlockHandles = new string[_BlockList[1][0].Length];
            Array.Copy(_BlockList[1][0], _BlockHandles, _BlockList[1][0].Length);

            string[][] _BlockHandlesSub = new string[_BlockList[2].Length][];
            Array.Copy(_BlockList[2], _BlockHandlesSub, _BlockList[2].Length);


            // Output shapes by Subliste: 0 gives a list of names and 1 gives a list of handles. 2
            // gives (name . handle) pairs. Any other value gives one entry per block, ((name .
            // handle) h1 h2 ...), a dotted pair whose second part is the list of entity handles.
            _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));

            for (int i = 0; i < _BlockNames.Length; i++) {

                string _n = _BlockNames[i];
                string _h = _BlockHandles[i];
                string[] _hs = _BlockHandlesSub[i];

                switch (Subliste) {
                    case 0:
                        _out.Add(new TypedValue((int)LispDataType.Text, _n));
                        break;
                    case 1:
                        _out.Add(new TypedValue((int)LispDataType.Text, _h));
                        break;
                    case 2:
                        _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                        _out.Add(new TypedValue((int)LispDataType.Text, _n));
                        _out.Add(new TypedValue((int)LispDataType.Text, _h));
                        // The DottedPair marker closes the list opened above as a two-element
                        // dotted pair instead of a plain list.
                        _out.Add(new TypedValue((int)LispDataType.DottedPair, -1));
                        break;
                    default:
                        _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                        _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                        _out.Add(new TypedValue((int)LispDataType.Text, _n));
                        _out.Add(new TypedValue((int)LispDataType.Text, _h));
                        _out.Add(new TypedValue((int)LispDataType.DottedPair, -1));

                        _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                        for (int ii = 0; ii < _hs.Length; ii++) {
                            _out.Add(new TypedValue((int)LispDataType.Text, _hs[ii]));
                        }
                        _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));
                        // This marker closes the outer pair, with the handle list as its second
                        // part. LISP therefore reads the entry as the (name . handle) pair
                        // followed by the entity handles.
                        _out.Add(new TypedValue((int)LispDataType.DottedPair, -1));
                        break;
                }

            }

            _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));

            return _out;
        }

        /* ################################################ */
        /* ### DT-SYS-GetMacAdress ###*/
        /* ################################################ */

        [LispFunction("DT-SYS-GetMacAdress")]
        public static ResultBuffer
            DT_SYS_GetMacAdress(ResultBuffer args) {

            ResultBuffer _out = new ResultBuffer();

            // Returns the MAC address of the first IP-enabled adapter as one text value, or an
            // empty string when no adapter is IP-enabled.
            string result = GetMacAdress();

            _out.Add(new TypedValue((int)LispDataType.Text, result));

            return _out;
        }

        /* ################################################ */
        /* ### DT-SYS-GetProcessorID ###*/
        /* ################################################ */

        [LispFunction("DT-SYS-GetProcessorIDXXX")]
        public static string
            DT_Sys_GetProcessorID(ResultBuffer args) {

            // The returned value is the ProcessorId of the last processor instance that WMI
            // reports.
            string result = GetProcessorID();

            return result;
        }



        /* #### MD5 Hash #### */
        [LispFunction("DT-MD5")]
        public static string
            DT_MD5(ResultBuffer args) {

            // Takes two string arguments, which are joined before hashing.
            TypedValue tv;
            var a = args.AsArray();

            tv = (TypedValue)a.GetValue(0);
            string _F = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _K = Convert.ToString(tv.Value);

            // HashLic upper-cases its input first, so ("ab", "c") and ("A", "BC") both hash the
            // text "ABC" and give the same 32-character uppercase hex digest.
            _K = HashLic(_F + _K, true);

            return _K;
        }


        /* ################################################ */
        /* ### DT-INI-ReadSections ### */
        /* ################################################ */
        [LispFunction("DT-INI-ReadSections")]
        public static ResultBuffer
            DT_INI_ReadSections(ResultBuffer args) {

            // Takes one argument, the INI file path, and returns the section names in file order,
            // keeping duplicates.
            TypedValue tv;
            var a = args.AsArray();

            ResultBuffer _out = new ResultBuffer();

            tv = (TypedValue)a.GetValue(0);
            string _File = Convert.ToString(tv.Value);

            // INIGetSections returns an empty list when the file is missing or unreadable.
            List<string> data = INIGetSections(_File);
            var array = data.ToArray();

            _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));

            foreach (string str in data) {
                _out.Add(new TypedValue((int)LispDataType.Text, str));
            }

            _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));

            return _out;
        }



        /* ################################################ */
        /* ### DT-INI-ReadKeys ### */
        /* ################################################ */
        [LispFunction("DT-INI-ReadKeys")]
        public static ResultBuffer
            DT_INI_ReadKeys(ResultBuffer args) {

            // Takes the file path and a section name, and returns that section's key names as a
            // list of strings.
            TypedValue tv;
            var a = args.AsArray();

            ResultBuffer _out = new ResultBuffer();

            tv = (TypedValue)a.GetValue(0);
            string _File = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _Sec = Convert.ToString(tv.Value);

            List<string> data = INIGetKeys(_File, _Sec);
            var array = data.ToArray();

            _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));

            foreach (string str in data) {
                _out.Add(new TypedValue((int)LispDataType.Text, str));
            }

            _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));

            return _out;
        }



        /* ################################################ */
        /* ### DT-INI-ReadKey ### */
        /* ################################################ */
        [LispFunction("DT-INI-ReadKey")]
        public static string
            DT_INI_ReadKey(ResultBuffer args) {

            // Takes the file, section and key. The result is null when the file is missing or when
            // the section or key is empty, and in those cases a message box has already been
            // shown.
            TypedValue tv;
            var a = args.AsArray();

            tv = (TypedValue)a.GetValue(0);
            string _File = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _Sec = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(2);
            string _Key = Convert.ToString(tv.Value);

            var test = INIReadKey(_File, _Sec, _Key);

            return test;
        }


        /* ################################################ */
        /* ### DT-INI-WriteKey ### */
        /* ################################################ */
        [LispFunction("DT-INI-WriteKey")]
        public string
            DT_INI_WriteKey(ResultBuffer args) {

            // An instance method, unlike its neighbours. It returns the value argument whether or
            // not the write took place, because INIWriteKey only shows a message when the file is
            // missing or the section or key is empty.
            TypedValue tv;
            var a = args.AsArray();

            tv = (TypedValue)a.GetValue(0);
            string _File = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _Sec = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(2);
            string _Key = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(3);
            string _Val = Convert.ToString(tv.Value);

            INIWriteKey(_File, _Sec, _Key, _Val);

            return _Val;
        }

        /* ################################################ */
        /* ### DT-INI-ReadComplete ### */
        /* ################################################ */
        [LispFunction("DT-INI-ReadComplete")]
        public static ResultBuffer
            DT_INI_ReadComplete(ResultBuffer args) {

            // Builds (section (key . value) ...) for each section. For a file containing "[A]"
            // followed by "x=1", the result is (("A" ("x" . "1"))).
            TypedValue tv;
            var a = args.AsArray();

            ResultBuffer _out = new ResultBuffer();


            tv = (TypedValue)a.GetValue(0);
            string _File = Convert.ToString(tv.Value);

            string[,] aa;
            aa = new string[1, 2];
            aa[0, 0] = "Hallo";
            aa[0, 1] = "Rentarel";
            
            // The file is read once for the section list, once per section for its keys, and once
            // per key through GetPrivateProfileString.
            var dev = INIGetSections(_File).ToArray();

            _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));

            for (int x = 0; x < dev.Length; x++) {
                string iniSec = dev[x];
                _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                _out.Add(new TypedValue((int)LispDataType.Text, iniSec));
                _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                var dev1 = INIGetKeys(_File, dev[x]).ToArray();

                for (int y = 0; y < dev1.Length; y++) {
                    string iniKey = dev1[y];
                    // Each value goes through INIReadKey, so it is cut at the first ';' and
                    // limited by its 255-character buffer.
                    var iniVal = INIReadKey(_File, dev[x], dev1[y]);
                    _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));
                    _out.Add(new TypedValue((int)LispDataType.Text, iniKey));
                    _out.Add(new TypedValue((int)LispDataType.Text, iniVal));
                    _out.Add(new TypedValue((int)LispDataType.DottedPair, -1));
                
                }
                _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));
                // Closes the pair whose first part is the section name and whose second part is
                // the key/value list. LISP reads the entry as the name followed by the pairs.
                _out.Add(new TypedValue((int)LispDataType.DottedPair, -1));
            }

            _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));

            return _out;
        }



        /* ################################################ */
        /* ### DT-String-PadLeft ### */
        /* ################################################ */
        [LispFunction("DT-String-PadLeft")]
        public static string 
            DT_String_PadLeft(ResultBuffer args) {

            // Takes the text, the pad character given as a one-character string, and the total
            // width.
            TypedValue tv;
            var a = args.AsArray();


            tv = (TypedValue)a.GetValue(0);
            string _String = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _Letter = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(2);
            // Convert.ToInt16 throws OverflowException for widths outside the short range.
            int _Zeichen = Convert.ToInt16(tv.Value);


            // Convert.ToChar on a string needs exactly one character and throws FormatException
            // otherwise. For example, ("7", "0", 3) gives "007", while a width no larger than the
            // text length returns it unchanged.
            char d = Convert.ToChar(_Letter);
            _String = _String.PadLeft(_Zeichen, d);

            return _String;
        }

        /* ################################################ */
        /* ### DT-String-PadRight ### */
        /* ################################################ */
        [LispFunction("DT-String-PadRight")]
        public static string
            DT_String_PadRight(ResultBuffer args) {

            TypedValue tv;
            var a = args.AsArray();


            tv = (TypedValue)a.GetValue(0);
            string _String = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _Letter = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(2);
            int _Zeichen = Convert.ToInt16(tv.Value);

            // Same rules as PadLeft, but padding is added on the right; ("ab", "-", 4) gives
            // "ab--".
            char d = Convert.ToChar(_Letter);
            _String = _String.PadRight(_Zeichen, d);

            return _String;
        }

        /* ################################################ */
        /* ### DT-String-Split ### */
        /* ################################################ */
        [LispFunction("DT-String-Split")]
        public static ResultBuffer
            DT_String_Split(ResultBuffer args) {

            TypedValue tv;
            var a = args.AsArray();

            ResultBuffer _out = new ResultBuffer();

            tv = (TypedValue)a.GetValue(0);
            string _String = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _Letter = Convert.ToString(tv.Value);

            // The separator must be a single-character string, or Convert.ToChar throws.
            char _l = Convert.ToChar(_Letter);

            char[] _a = { _l };
            // Empty fields are kept: "a,b,,c" split on "," gives ("a" "b" "" "c"), and an empty
            // input gives a list with one empty string.
            var _res = _String.Split(_a);


            _out.Add(new TypedValue((int)LispDataType.ListBegin, -1));

            foreach (string str in _res) {
                _out.Add(new TypedValue((int)LispDataType.Text, str));
            }

            _out.Add(new TypedValue((int)LispDataType.ListEnd, -1));

            return _out;
        }


        /* ################################################ */
        /* ### DT-ClipBoard-Put ### */
        /* ################################################ */
        [LispFunction("DT-ClipBoard-Put")]
        public static void
            DT_ClipBoard_Put(ResultBuffer args) {

            TypedValue tv;
            var a = args.AsArray();

            ResultBuffer _out = new ResultBuffer();


            tv = (TypedValue)a.GetValue(0);
            string _String = Convert.ToString(tv.Value);
            // Clipboard.SetText throws ArgumentNullException for an empty string, so the LISP
            // caller must pass at least one character.
            Clipboard.SetText(_String);
        }


        /* ################################################ */
        /* ### DT-File-GetFolder ###*/
        /* ################################################ */

        [LispFunction("DT-File-GetFolder")]
        public static string
            DT_File_GetFolder(ResultBuffer args) {

            TypedValue tv;
            var a = args.AsArray();

            // Arguments in order: the dialog description, the folder selected at start, and
            // whether the New Folder button is shown.
            tv = (TypedValue)a.GetValue(0);
            string _STR = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(1);
            string _SF = Convert.ToString(tv.Value);

            tv = (TypedValue)a.GetValue(2);
            bool _NF = Convert.ToBoolean(tv.Value);

            string f = File_GetFolder(_STR, _SF, _NF);

            return f;

        }

        /* ################################################ */
        /* ### DT-Curve-IsPointInside ###*/
        /* ################################################ */

        [LispFunction("DT-Curve-IsPointInside")]
        public static bool
            DT_Curve_IsPointInside(ResultBuffer args) {

            // Expects a LISP list of 2D points as the polygon, followed by or mixed with a 3D test
            // point. Only X and Y of the test point are used.
            var a = args.AsArray();

            Point2d[] _ppp = new Point2d[0];

            Point3d _p3d = new Point3d();
            bool _isppp = false;
            int _nr = 0;


            
            foreach (Autodesk.AutoCAD.DatabaseServices.TypedValue tV in a)
            {
                // The end marker is checked before collecting and the begin marker after it, so
                // neither marker is stored as a vertex. Every value between them must be a
                // Point2d, or the cast throws.
                if (tV.TypeCode == Convert.ToInt32(LispDataType.ListEnd)) { _isppp = false; }

                if (_isppp) {
                    // The vertex array grows by one slot per point, and the earlier points are
                    // copied into the new array.
                    Point2d[] _pNew = new Point2d[((_nr)+1)];
                    if (_nr != 0) { Array.Copy(_ppp, _pNew, _nr); }
                    _ppp = _pNew;

                    _ppp[_nr] = (Point2d)tV.Value;
                    _nr++;
                }

                if (tV.TypeCode == Convert.ToInt32(LispDataType.ListBegin)) { _isppp = true; }

                // When several 3D points appear, the last one wins. With none, the origin is
                // tested.
                if (tV.TypeCode == Convert.ToInt32(LispDataType.Point3d)) { _p3d = (Point3d)tV.Value; }

            }

            // The vertices are split into separate X and Y arrays, the form isPointInsidePolygon
            // takes.
            double[] _pPx = new double[_ppp.Length];
            double[] _pPy = new double[_ppp.Length];
            _nr = 0;
            foreach (Point2d ppp in _ppp) {
                _pPx[_nr] = ppp.X;
                _pPy[_nr] = ppp.Y;
                _nr++;
            }



            bool _res = isPointInsidePolygon(_pPx, _pPy, _p3d.X, _p3d.Y);

            return _res;


        }

        /// <summary>
        /// Ray casting: each edge that crosses the horizontal line through the point, to the left
        /// of the point, toggles the result. An odd number of crossings means inside, and with no
        /// vertices the result is false.
        /// </summary>
        public static bool isPointInsidePolygon(double[] x, double[] y, double pointX, double pointY) {
            bool result = false;
            int nuOfVertices = x.Length;
            int j = 0;
            for (int i = 0; i < nuOfVertices; i++) {
                // j is the index of the next vertex and wraps to 0 after the last one, so the
                // closing edge back to vertex 0 is also tested.
                j++;
                if (j == nuOfVertices) {
                    j = 0;
                }

                // The half-open test (below versus at-or-above) counts a vertex lying on the line
                // for only one of its two edges. The division runs only when y[i] and y[j] differ.
                // For the square (0,0),(2,0),(2,2),(0,2), point (1,1) meets one crossing (x=0) and
                // is inside. Point (3,1) meets two crossings (x=2 and x=0) and is outside.
                if ((((y[i] < pointY) && (y[j] >= pointY)) || ((y[j] < pointY) && (y[i] >= pointY))) && (x[i] + (pointY - y[i]) / (y[j] - y[i]) * (x[j] - x[i]) < pointX))
                    result = !result;
            }
            return result;
        }




        /* ################################################ */
        /* ### File_GetFolder ###*/
        /* ################################################ */
        private static string File_GetFolder(string Description, string SetFolder, bool NewFolder) {

            System.Windows.Forms.FolderBrowserDialog oDialog = new System.Windows.Forms.FolderBrowserDialog();
            oDialog.Description = Description;
            oDialog.SelectedPath = SetFolder;
            oDialog.ShowNewFolderButton = NewFolder;
            // The dialog result is not checked. The returned path is whatever SelectedPath holds
            // after the dialog closes, and "" only when that is null or empty.
            oDialog.ShowDialog();

            string _folder = oDialog.SelectedPath;

            if (!string.IsNullOrEmpty(_folder)) { return _folder; }
            return "";
        }



        /* #### HashLic #### */
        private static string HashLic(string _val, bool GrossKlein) {

            // Upper-casing here makes the hash case-insensitive. ASCIIEncoding then turns any
            // non-ASCII character into '?' before hashing.
            _val = _val.ToUpper();

            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] B_val = new System.Text.ASCIIEncoding().GetBytes(_val);
            byte[] Btemp = md5.ComputeHash(B_val);

            _val = "";
            for (int i = 0; i < Btemp.Length; i++) {
                // Convert.ToString(byte, 16) gives lowercase hex without a leading zero, so
                // padding is needed: 10 becomes "a", then "0a", and after the upper-casing below,
                // "0A". The 16 digest bytes give 32 characters.
                _val += Convert.ToString(Btemp[i], 16).PadLeft(2, '0');
            }

            _val = _val.ToUpper();

            return _val;

        }


        #region INI-Funktionen

        /* ################################################ */
        /* ### INIGetAll ### */
        /* ################################################ */
        private static Array INIGetAll(string FileName) {
            // Returns a one-element array whose entry is { section names, per-section line arrays
            // }, where each line has been split at '='. On a missing or unreadable file it shows a
            // message and returns null.
            int ii = 0;
            char[] delimiterChar = { '=' };

            List<string> _sec = new List<string>();
            List<Array> intAr = new List<Array>();
            List<Array> outAr = new List<Array>();

            if (File.Exists(FileName)) {
                try {
                    using (StreamReader sr = new StreamReader(FileName)) {
                        string line;
                        while ((line = sr.ReadLine()) != null) {
                            // A header is a line starting with '[' and ending with ']', with no
                            // trimming. Every bracket is removed, so "[a[b]]" yields "ab".
                            if (line.StartsWith("[") && line.EndsWith("]")) {
                                _sec.Add(line.Replace("[", "").Replace("]", ""));
                                // The lines gathered so far are saved only once a section has
                                // already been seen. Lines before the first header are therefore
                                // discarded at the first header.
                                if (ii > 0) {
                                    outAr.Add(intAr.ToArray());
                                }
                                intAr.Clear();
                                ii++;
                            }
                            else {
                                // Blank lines and comment lines are kept too, each as a split
                                // array; a line without '=' becomes a one-element array.
                                intAr.Add(line.Split(delimiterChar));
                            }
                        }
                    }
                    // Saves the last section's lines. For "k=v,[A],a=1,[B],b=2" this gives two
                    // line groups that line up with the names A and B. A file without headers
                    // gives one group and no names.
                    outAr.Add(intAr.ToArray());

                    Array[] arrayAr = outAr.ToArray();
                    string[] _secA = _sec.ToArray();

                    var retAr = new[] { new Array[] { _secA, arrayAr } };


                    return retAr;
                }
                catch (System.Exception e) {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + e.Message, "D-Tools",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }

            }
            MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;

        }


        /* ################################################ */
        /* ### INIGetSections ### */
        /* ################################################ */
        private static List<string> INIGetSections(string FileName) {

            // Uses the same header rule as INIGetAll and returns the names in file order. A
            // missing or unreadable file shows a message box and returns an empty list, never
            // null.
            List<string> _sec = new List<string>();

            if (File.Exists(FileName)) {
                try {
                    using (StreamReader sr = new StreamReader(FileName)) {
                        string line;
                        while ((line = sr.ReadLine()) != null) {
                            if (line.StartsWith("[") && line.EndsWith("]")) {
                                _sec.Add(line.Replace("[", "").Replace("]", ""));
                            }
                        }
                        return _sec;
                    }
                }
                catch (System.Exception e) {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + e.Message, "D-Tools",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return new List<string>();
                }

            }
            MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return new List<string>();

        }


        /* ################################################ */
        /* ### INIGetKeys ### */
        /* ################################################ */
        private static List<string> INIGetKeys(string FileName, string Section) {

            // The _sec flag is reset at every header. If a section name occurs twice, the keys
            // from both blocks are collected.
            bool _sec = false;
            char[] delimiterChar = { '=' };
            List<string> _sec1 = new List<string>();

            if (File.Exists(FileName)) {
                try {
                    using (StreamReader sr = new StreamReader(FileName)) {
                        string line;
                        while ((line = sr.ReadLine()) != null) {
                            if (line.StartsWith("[") && line.EndsWith("]")) {
                                if (line.Replace("[", "").Replace("]", "") == Section) {
                                    _sec = true;
                                }
                                else { _sec = false; }
                            }
                            else {
                                // Only lines inside the requested section count. The section name
                                // comparison is exact and case-sensitive. Lines starting with ';'
                                // and blank lines are skipped.
                                if (_sec){
                                if (!line.StartsWith(";") && line.Trim() != "") { 
                                    // The key is the text before the first '='.
                                    _sec1.Add(line.Split(delimiterChar)[0]);
                                        }
                                }
                            }
                        }
                        return _sec1;
                    }
                }
                catch (System.Exception e) {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + e.Message, "D-Tools",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return new List<string>();
                }

            }
            MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return new List<string>();

        }


        /* ################################################ */
        /* ### INIReadKey ### */
        /* ################################################ */
        private static string INIReadKey(string FileName, string Section, string Key) {

            // Unlike the other INI readers, this one goes through GetPrivateProfileString, so the
            // lookup rules are those of the Windows profile API.
            char[] delimiterKom = { ';' };

            if (File.Exists(FileName)) {
                if (!Section.Equals("") && !Key.Equals("")) {

                    StringBuilder temp = new StringBuilder(255);
                    int i = GetPrivateProfileString(Section, Key, "", temp, 255, FileName);

                    // The 255-character buffer includes the terminating null, so at most 254
                    // characters come back. The value is then cut at the first ';'; a raw value of
                    // "10;note" yields "10".
                    return temp.ToString().Split(delimiterKom)[0];

                };
                MessageBox.Show("Parameter sind unvollständig!", "D-Tools",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;

            }
            MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return null;
        }




        /* ################################################ */
        /* ### INIWriteKey ### */
        /* ################################################ */
        private static void INIWriteKey(string FileName, string Section, string Key, string Val) {

            // Only writes to a file that already exists. Within that file,
            // WritePrivateProfileString adds the section or key when it is missing.
            if (!string.IsNullOrEmpty(FileName) && File.Exists(FileName)) {
                if (!Section.Equals("") && !Key.Equals("")) {

                    StringBuilder temp = new StringBuilder(255);

                    WritePrivateProfileString(Section, Key, Val, FileName);

                    return;
                };
                MessageBox.Show("Parameter sind unvollständig!", "D-Tools",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;

            }
            MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools",
            MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion




        /* #### Systeminformationen #### */
        #region Systeminformationen

        /* ### GetMacAdress ### */
        private static string GetMacAdress() {

            // Walks the WMI Win32_NetworkAdapterConfiguration instances and keeps the MacAddress
            // of the first one whose IPEnabled is true.
            ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection managementObjectCollection = managementClass.GetInstances();
            string result = string.Empty;
            foreach (ManagementObject managementObject in managementObjectCollection) {
                if (result == string.Empty &&
                    (bool)managementObject["IPEnabled"]) {
                    result = managementObject["MacAddress"].ToString();
                }
                // Each instance is disposed, including those after the first match, whose values
                // are ignored.
                managementObject.Dispose();
            }
            return result;
        }



        /* ### ProcessorIdGet ### */
        private static string ProcessorIdGet() {
            // Every Win32_Processor instance overwrites _erg, so the result is the last
            // processor's ProcessorId, or "" when there are none.
            var _erg = "";
            ManagementClass oManagClass = new ManagementClass("Win32_Processor");
            ManagementObjectCollection oCollection = oManagClass.GetInstances();

            foreach (ManagementObject oManagObject in oCollection) {
                _erg = oManagObject.GetPropertyValue("ProcessorId").ToString();
            }
            return _erg;
        }

        /* ### GetProcessorID ### */
        private static string GetProcessorID() {
            string hddCSerialNo = "";
            // Queries only the ProcessorId column with WQL. The cast leaves the result null if the
            // property has no value, and "" stays when no instance is returned.
            ManagementObjectSearcher Search = new ManagementObjectSearcher(
            "SELECT ProcessorId FROM Win32_Processor");

            ManagementObjectCollection Information = Search.Get();
            foreach (ManagementObject obj in Information) {
                hddCSerialNo = (string)obj["ProcessorId"];
            }

            return hddCSerialNo;
        }

        /* ### HDDinfo ### */
        [CommandMethod("HDDINFO")]
        public static void HDDinfo() {

            // The property names are taken once from the Win32_DiskDrive class definition. The
            // loop below then prints every one of them for each drive instance, both to the
            // command line and to the console.
            StringCollection sc = new StringCollection();
            ManagementClass mc = new ManagementClass("Win32_DiskDrive");

            PropertyDataCollection pc = mc.Properties;

            foreach (PropertyData pdc in pc) {
                sc.Add(pdc.Name);
            }

            Editor ed;
            int i = 0;

            ManagementObjectCollection Information = mc.GetInstances();
            foreach (ManagementObject obj in Information) {
                ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ed.WriteMessage("");
                Console.WriteLine(" ******** Drive({0}) Properties ************", (i + 1));
                // Drives are numbered from 1 in the header, by the count i + 1.
                ed.WriteMessage("******** Drive({0}) Properties ************", (i + 1));

                foreach (string s in sc) {
                    ed.WriteMessage("\n" + s + " -- " + obj[s]);
                    Console.WriteLine("Property: {0}, Value: {1}", s, obj[s]);
                }
                i++;
            }
        }

        #endregion


        /* ################################################ */
        /* ### GetBlock ### */
        /* ################################################ */

        public static string[][][] GetBlock(int _WasType, string _Pattern, bool _OnlyWithAttrib)
        {

            // Walks every record in the block table of the working database and keeps those that
            // match _WasType. For each match it collects the record's name, its handle and the
            // handles of all entities it contains. _result is reset for each record and decides
            // whether the record is added.
            LansaRio.ReDim _DT_ReDim = new LansaRio.ReDim();

            bool _result = false;

            var _db = HostApplicationServices.WorkingDatabase;
            var _ed = Application.DocumentManager.MdiActiveDocument.Editor;

            string[] _Bl = { };
            string[] _BlHa = { };
            string[][] _BlHaS = { };

            using (Transaction _T1 = _db.TransactionManager.StartTransaction())
            {
                BlockTable _BTa = (BlockTable)_T1.GetObject(_db.BlockTableId, OpenMode.ForRead);

                foreach (ObjectId _oo in _BTa) //alle Bloecke
                {
                    _result = false;

                    DBObject _DBoa = _T1.GetObject(_oo, OpenMode.ForRead);
                    BlockTableRecord _BTRa = _DBoa as BlockTableRecord;

                    if (_BTRa != null)
                    {
                        string _InName = "";


                        // For an anonymous record, the name of the real dynamic block behind it is
                        // looked up through its references. That name is then used for pattern
                        // matching and in the output name.
                        if (_BTRa.IsAnonymous)// Nested-Block
                        {

                            foreach (ObjectId _BRid in _BTRa.GetBlockReferenceIds(false, true))
                            {

                                // Once a name is found, later references are skipped. References
                                // whose dynamic definition is anonymous, or is the record itself,
                                // leave _InName empty so the next reference is tried.
                                if (_InName == "")
                                {
                                    BlockReference _BR2 = (BlockReference)_BRid.Open(OpenMode.ForRead);

                                    BlockTableRecord _BTR3 = (BlockTableRecord)_BR2.DynamicBlockTableRecord.Open(OpenMode.ForRead);

                                    // The name comparison is case-insensitive because both sides
                                    // are upper-cased.
                                    if (_BTR3.IsAnonymous != true && _BTRa.Name.ToUpper() != _BTR3.Name.ToUpper())
                                    {
                                        _InName = _BTR3.Name;
                                    }

                                    // These objects were opened with Open rather than through _T1,
                                    // so they are closed and disposed here explicitly.
                                    _BTR3.Close();

                                    _BTR3.Dispose();

                                    _BR2.Close();

                                    _BR2.Dispose();

                                }
                            }
                        }



                        // Search types: 0 keeps every record. 1 keeps local non-layout records
                        // whose name, or the dynamic block name behind them, matches the regex. 2
                        // keeps local non-layout records that are either named or anonymous with a
                        // resolved dynamic name. 3 keeps anonymous local records whose own name
                        // matches. 4 keeps named xref and overlay records. 5 keeps named local
                        // layouts. 6 keeps only *Model_Space. 7 keeps named local records with
                        // attribute definitions. Any other value keeps nothing.
                        switch (_WasType)
                        {
                            case 0:
                                _result = true;
                                break;
                            case 1:
                            {
                                //# alle Bloecke
                                if (_BTRa.IsLayout != true && _BTRa.IsFromExternalReference != true && _BTRa.IsFromOverlayReference != true)
                                {
                                        string _RefName = "";

                                    _result = true;
                                        // Each '?' is turned into a space before the text is
                                        // compiled as a regular expression. The replaced pattern
                                        // is kept for later records, and repeating the replacement
                                        // changes nothing.
                                        _Pattern = _Pattern.Replace("?", " ");
                                        Regex _SearchPatt = new Regex(_Pattern);

                                    _RefName = _BTRa.Name;
                                    if (_InName != "")
                                    {
                                        _RefName = _InName;
                                    }
                                    // An empty pattern means no name filter.
                                    if (_Pattern != "" && _SearchPatt.IsMatch(_RefName) != true)
                                    {
                                        _result = false;
                                    }
                                };
                                break;
                            }
                            case 2:
                                if (_BTRa.IsLayout != true)
                                {
                                    if (_InName != "" && _BTRa.IsFromExternalReference != true && _BTRa.IsFromOverlayReference != true)
                                    {
                                        _result = true;
                                    }
                                    else if (_BTRa.IsAnonymous != true && _BTRa.IsFromExternalReference != true && _BTRa.IsFromOverlayReference != true)
                                    {
                                        _result = true;
                                    }
                                }
                                break;
                            case 3:
                                // KomponentenBloecke
                                if (_BTRa.IsLayout != true && _BTRa.IsAnonymous && _BTRa.IsFromExternalReference != true && _BTRa.IsFromOverlayReference != true)
                                {
                                    _result = true;
                                    Regex _SearchPattKomp = new Regex(_Pattern);
                                    // Here the anonymous record's own name is matched, not the
                                    // dynamic block name behind it, and '?' is not replaced.
                                    if (_Pattern != "" && _SearchPattKomp.IsMatch(_BTRa.Name) != true)
                                    {
                                        _result = false;
                                    }
                                }
                                break;
                            case 4:
                                // XREF Bloecke
                                if (_BTRa.IsLayout != true && _BTRa.IsAnonymous != true && (_BTRa.IsFromExternalReference || _BTRa.IsFromOverlayReference))
                                {
                                    _result = true;
                                }
                                break;
                            case 5:
                                // Layout-Bloecke
                                if (_BTRa.IsLayout && _BTRa.IsAnonymous != true && _BTRa.IsFromExternalReference != true && _BTRa.IsFromOverlayReference != true)
                                {
                                    _result = true;
                                }
                                break;
                            case 6:
                                // ModelSpaceBlock
                                if (_BTRa.IsLayout && _BTRa.Name == "*Model_Space")
                                {
                                    _result = true;
                                }
                                break;
                            case 7:
                                //'## Bloecke mit Attributen
                                if (_BTRa.HasAttributeDefinitions && _BTRa.IsLayout != true && _BTRa.IsAnonymous != true && _BTRa.IsFromExternalReference != true && _BTRa.IsFromOverlayReference != true)
                                {
                                    _result = true;
                                }
                                break;
                            default:
                                break;
                        }

                        // An extra filter on top of any search type: a record without attribute
                        // definitions is dropped even if it matched.
                        if (_OnlyWithAttrib)
                        {
                            if (_result && _BTRa.HasAttributeDefinitions == false) { _result = false; }

                        }

                        if (_result)
                        {

                            string[] _BlH = { };

                            // Collects the handle of every entity in the record. After each
                            // ReDimToString call, the code writes the new handle into the last
                            // slot.
                            foreach (ObjectId _item in _BTRa)
                            {

                                _BlH = _DT_ReDim.ReDimToString(_BlH);

                                _BlH[_BlH.Length - 1] = Convert.ToString(_item.Handle);

                            }

                            _BlHaS = _DT_ReDim.ReDimJaggedString(_BlHaS);

                            // _BlHaS, _Bl and _BlHa each get exactly one entry per kept record, so
                            // index i refers to the same block in all three.
                            _BlHaS[_BlHaS.Length - 1] = _BlH;


                            _Bl = _DT_ReDim.ReDimToString(_Bl);

                            // A resolved dynamic name is prefixed with '|'. For example, dynamic
                            // block "Door" behind record "*U12" is reported as "Door|*U12".
                            if (_InName != "")
                            {
                                _Bl[_Bl.Length - 1] = _InName + "|" + _BTRa.Name;
                            }
                            else
                            {
                                _Bl[_Bl.Length - 1] = _BTRa.Name;
                            }

                            _BlHa = _DT_ReDim.ReDimToString(_BlHa);

                            // This is the handle of the block table record itself, not of any
                            // entity inside it.
                            _BlHa[_BlHa.Length - 1] = Convert.ToString(_DBoa.Handle);

                        }; // IF END

                    }//IF END
                    _DBoa.Close();

                }
                _BTa.Close();


                // All objects were opened for read, so committing only ends the transaction.
                _T1.Commit();
            }; //using

            // The result is packed into three parts: [0][0] names, [1][0] record handles, [2]
            // per-block entity handle arrays. DT_Blocks_Get reads them back by the same indexes.
            string[][][] _out = new string[3][][];


            _out[0] = new string[1][];
            _out[1] = new string[1][];
            _out[2] = new string[_BlHaS.Length][];

            _out[0][0] = new string[_Bl.Length];
            // Sized by _Bl.Length, which equals _BlHa.Length because both grow together for each
            // kept record.
            _out[1][0] = new string[_Bl.Length];


            Array.Copy(_Bl, _out[0][0], _Bl.Length);
            Array.Copy(_BlHa, _out[1][0], _BlHa.Length);


            for (int i = 0; i < _BlHaS.Length; i++)
            {
                _out[2][i] = new string[_BlHaS[i].Length];
                Array.Copy(_BlHaS[i], _out[2][i], _BlHaS[i].Length);
            }

            return _out;

        }






        private void mySet_Load(object sender, EventArgs e) {
            MessageBox.Show("Geladen");
        }

        /// <summary>
        /// Finds the activated document's index, shows the palette set at that index and hides all
        /// the others. A document that never ran DT-INSERT gives DocNr -1, so every palette set is
        /// hidden.
        /// </summary>
        private void dc_DocumentActivated(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e) {

            int DocNr = -1;
            int q = 0;
            // Uses the same reference comparison as DTINSERTfunction, so the index matches the
            // position used when the palette set was stored.
            foreach (Document _doc in DocumentsList) {
                if (_doc == e.Document) {
                    DocNr = q;
                }
                q++;
            }

            q = 0;
            foreach (PaletteSet PaSet in PaletteSetList) {
                if (q == DocNr) {
                    PaletteSetList[q].Visible = true;
                    PaletteIsSet = true;
                }
                else {
                    PaletteSetList[q].Visible = false;
                }
                q++;
            }
        }

        private void mySet_PaletteSetDestroy(object sender, EventArgs e) {
            // Clears the flag when the palette set is destroyed.
            PaletteIsSet = false;
        }

        private void mySet_StateChanged(object sender, PaletteSetStateEventArgs e) {
            // Hiding the palette clears the flag, and any other new state sets it.
            if (e.NewState == StateEventIndex.Hide) {
                PaletteIsSet = false;
            }
            else {
                PaletteIsSet = true;
            }
        }

}

}
