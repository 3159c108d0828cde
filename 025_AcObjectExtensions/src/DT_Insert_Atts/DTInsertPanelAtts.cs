/*
 * Exposes AutoCAD drawing data and small utilities to AutoLISP, and runs one command that shows a
 * palette set per drawing. The command and the DocumentActivated handler share two static lists,
 * one of documents and one of palette sets, whose entries pair up by index, so activating a
 * drawing shows its own set and hides the rest. LISP functions unpack their ResultBuffer arguments
 * by position and build list results by bracketing TypedValues with ListBegin and ListEnd, using
 * DottedPair to close a pair. GetBlock walks the block table in one transaction and returns three
 * index-aligned arrays that DT-Blocks-Get turns into LISP lists. INI section and key names come
 * from scanning file lines, values go through the kernel32 profile functions, and the remaining
 * helpers hash text with MD5 and read machine data through WMI.
 */
using System;
using System.IO;
using System.Collections.Generic;

//##----Diverse Namespaces
using System.Runtime.InteropServices;

//##----Windows-Forms
using System.Windows.Forms;

//###----AutoCAD-Namespaces
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

using System.Collections.Specialized;
using System.Management; // Needs a reference to System.Management.dll

namespace DT_Insert_Atts
{
    /// <summary>
    /// Holds both instance members (the command, the INI write function and the event handlers) and
    /// static LISP functions; the palette bookkeeping is static so that it is shared by every
    /// instance that runs the command.
    /// </summary>
    public class DTInsertPanelAtts
    {
        internal const string _Company = "Beispiel Software GmbH";
        internal const string _AppName = "DT-INSERT";
        internal Database       _db = null;
        internal Document       _doc;
        internal Editor         _ed = null;
        internal string         _AcadVersion = "2010";
        

        //##----Steuerelemente------------------
        static bool DCEventHandlerIsAdded = false;
        /// <summary>
        /// Receives the Palette returned by PaletteSet.Add each time a new set is built, so it only
        /// ever refers to the most recently created palette.
        /// </summary>
        static Palette MyPaletteSet;  // We start by declaring our PaletteSet object above our command - we can then reference it across commands and change various parameters
        /// <summary>
        /// Shared flag written by the command and by all three palette handlers; DTINSERTfunction
        /// reads it to choose between building a new set and showing an existing one.
        /// </summary>
        static bool PaletteIsSet = false;
        /// <summary>
        /// Documents in the order the command first ran in them; entry i belongs to
        /// PaletteSetList[i]. It stays null until the first run, which is also when the activation
        /// handler gets subscribed.
        /// </summary>
        static List<Document> DocumentsList;
        /// <summary>
        /// Palette sets paired by index with DocumentsList; the two lists must stay the same length
        /// once a set has been created, or the index lookups in both the command and the activation
        /// handler pick the wrong set.
        /// </summary>
        static List<PaletteSet> PaletteSetList;


        //##########################################################################################################

        private Database db = HostApplicationServices.WorkingDatabase;
        /// <summary>
        /// Captured once, when the instance is constructed, so it keeps pointing at the editor of
        /// whichever document was active at that moment.
        /// </summary>
        private Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
        private List<string> _Commands = new List<string>();




        //##########################################################################################################
        //###---Kommandos-----
        //##########################################################################################################


        //##########################################################################################################
        //###---Programm-Starten
        //##########################################################################################################
        #region Commands



        #region DT-INSERT


        [CommandMethod("PELVAVEL-INSERT")]
        public void DTINSERT()
        {
            // The command returns here without building or showing any palette unless the static
            // licence flag read from ElroLor.ToolMain.mInitialize is set; otherwise the licence
            // error is shown instead.
            if (!ElroLor.ToolMain.mInitialize._IsLizensiert) { ElroLor.PrisaLor.License.showLicenseError("PELVAVEL-TOOLS"); return; }

            // All palette and list bookkeeping lives in DTINSERTfunction so that the licence check
            // above always runs first.
            DTINSERTfunction();
        }



        /// <summary>
        /// Handler with the EventArgs shape that does nothing but show a message box.
        /// </summary>
        private void mySet_Load(object sender, EventArgs e)
        {
            MessageBox.Show("Geladen");
        }






        /// <summary>
        /// dc_DocumentActivated:
        /// 
        /// Event -> Wird aufgerufen wenn das DocumentActivated-Ereignis ausgelöst wird (z.B. bei einem Wechsel des Dokumentes)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dc_DocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            // Überprüft ob das letzte Dokument schon dabei war und blendet gegebenenfalls den Palettensatz ein

            int InList = -1;
            // The handler is subscribed in the same step that creates both lists, so DocumentsList
            // and PaletteSetList are never null when this runs.
            int count = 0;
            // Finds the index of the newly activated document; InList stays -1 when the command
            // has never run in it.
            foreach (Document doc in DocumentsList) // Schaue ob Dokument schon gespeichert wurde
            {
                // Documents are only added when they are absent, so at most one entry matches and
                // InList is its position.
                if (doc == e.Document)
                {
                    InList = count;
                }
                count++;
            }


            // The same counter is reused to walk the palette sets by position, matching the
            // document index found above.
            count = 0;
            // Every set is touched: the one at the document's index is shown and every other set
            // is hidden. Example: documents [A, B] with sets [sA, sB]; activating B gives InList
            // 1, so sA is hidden and sB shown. Activating a document that is not in the list
            // (InList -1) hides all of them.
            foreach (PaletteSet PalSet in PaletteSetList) // Schaue ob Palette vorhanden ist
            {
                if (count == InList)
                {
                    PaletteSetList[count].Visible = true;
                    // The flag is only raised when a matching set exists; when none matches, it
                    // keeps whatever value it had.
                    PaletteIsSet = true;
                }
                else
                {
                    PaletteSetList[count].Visible = false;
                }
                count++;
            }
        }

        /// <summary>
        /// A destroyed set clears the flag, so it no longer counts as shown.
        /// </summary>
        private void mySet_PaletteSetDestroy(object sender, EventArgs e)
        {
            PaletteIsSet = false;
        }

        /// <summary>
        /// Any state other than Hide counts as the set being shown.
        /// </summary>
        private void mySet_StateChanged(object sender, PaletteSetStateEventArgs e)
        {
            if (e.NewState == StateEventIndex.Hide)
            {
                PaletteIsSet = false;
            }
            else
            {
                PaletteIsSet = true;
            }
        }


        #endregion

        /// <summary>
        /// DTINSERTfunction:
        /// 
        /// Prüft ob ein Palettensatz schon vorhanden war und visualisiert ihn entweder bzw. erstellt einen neuen / Schaut das dies nur pro Dokument geschieht
        /// </summary>
        private void DTINSERTfunction()
        {
            // Stays -1 on the very first run and whenever the active document is not yet in the
            // list; the show branch below only acts on a non-negative index.
            int InList = -1;
            // Prüft ob das  DocumentActivatod-Ereignis schon abonniert ist
            if (!DCEventHandlerIsAdded)
            {
                // The static guard keeps the handler from being added once per class instance,
                // which would make every activation run the show/hide pass more than once.
                Application.DocumentManager.DocumentActivated += new DocumentCollectionEventHandler(dc_DocumentActivated);
                DCEventHandlerIsAdded = true;
                // The first run also creates both lists and records the active document, leaving
                // PaletteSetList one entry shorter so that the new set is appended at index 0
                // below.
                DocumentsList = new List<Document>(); // … und erstelle Liste von Dokumenten
                DocumentsList.Add(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument);
                PaletteSetList = new List<PaletteSet>();
                PaletteIsSet = false;
            }
            else // Wenn das DocumentActivatod-Ereignis schon abonniert ist überprüfe nach welchem Palettensatz geschaut werden soll
            {
                // Searches for the active document so that its paired palette set can be found by
                // the same index.
                int count = 0;
                foreach (Document doc in DocumentsList) // Schaue ob Dokument schon gespeichert wurde
                {
                    if (doc == Application.DocumentManager.MdiActiveDocument)
                    {
                        InList = count;
                    }
                    count++;
                }
                // A document seen for the first time is appended, and the cleared flag makes the
                // block below create its palette set at the matching index.
                if (InList == -1)
                {
                    DocumentsList.Add(Application.DocumentManager.MdiActiveDocument);
                    PaletteIsSet = false;
                }
                else
                {
                    // A known document already owns a set, so the flag routes control to the
                    // branch that only makes that set visible.
                    PaletteIsSet = true;
                }
            }
            // Erstellt Palettensatz falls noch nicht vorhanden und blendet ihn ein
            if (!PaletteIsSet)
            {
                // Every set built here gets the same fixed Guid and title, so the sets of
                // different documents share one identity.
                PaletteSet mySet = new PaletteSet("PELVAVEL-Insert", new Guid("abdb6c9e-050f-4598-ac1b-6f1192d40ca3"));
                mySet.Visible = true;
                // Create our first user control instance
                BlockListe UC1 = new BlockListe();
                // Add the System.Windows.Forms.UserControl to our set
                MyPaletteSet = mySet.Add("PELVAVEL-Insert", UC1);
                PaletteIsSet = true;
                // Normally the new set is appended; when the lists are already equal in length,
                // the set replaces the last document's one.
                if (PaletteSetList.Count < DocumentsList.Count)
                {
                    // Example: documents [A, B] with sets [sA]; 1 < 2, so the new set lands at
                    // index 1 and pairs with B.
                    PaletteSetList.Add(mySet);
                }
                else
                {
                    PaletteSetList[DocumentsList.Count - 1] = mySet;
                }
            }
            else // … und falls bereits vorhanden: blende ihn ein
            {
                // Only the set at the document's index is made visible; sets belonging to other
                // documents keep their current visibility.
                int count = 0;
                foreach (PaletteSet PALSET in PaletteSetList)
                {
                    if (count == InList)
                    {
                        PaletteSetList[count].Visible = true;
                        PaletteIsSet = true;
                    }
                    count++;
                }
            }
        }


        #endregion


        //##########################################################################################################
        //###---LISP-Kommandos-----
        //##########################################################################################################
        #region LISP

        //##########################################################################################################
        //###---Block-Liste holen
        //##########################################################################################################
        #region Blöcke-aus-der-Zeichnung-holen

        /// <summary>
        /// DT_Blocks_Get:
        /// 
        /// LISP:
        ///                  (DT-Blocks-Get 1 "" 1)
        ///                  (DT-Blocks-Get 1 "" 2)
        ///                  
        /// Bereitet eine Blockliste für die Verwendung in LISP auf
        /// 0: Block-Liste
        /// 1: Handle-Liste
        /// 2: Attribute-Liste
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        [LispFunction("DT-Blocks-Get")]
        public static ResultBuffer DT_Blocks_Get(ResultBuffer args)
        {
            // Positional arguments: 0 selects which block table records GetBlock keeps, 1 is the
            // regular expression pattern, and 2 chooses the shape of the returned list.
            Array Parameterize = (Array)args.AsArray();
            int _WasType = Convert.ToInt32(((TypedValue)(Parameterize.GetValue(0))).Value);                                                        // 0:Internal  1:Reference  2:internal  3:dynamic anonym  4:external reference  5:_LAYOUT  6:Model  7:Attributes
            string _Pattern = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value);
            int _Type = Convert.ToInt32(((TypedValue)(Parameterize.GetValue(2))).Value);

            ResultBuffer rb = new ResultBuffer();
            // Attribute-only filtering is off here, so only the record type code and the pattern
            // restrict the result.
            string[][][] AllBlocks = GetBlock(_WasType, _Pattern, false);
            // The three parts are index-aligned: name, handle and the handle array of the same
            // block table record sit at the same x.
            string[] _AllBlocksName = new string[AllBlocks[0][0].Length];
            System.Array.Copy(AllBlocks[0][0], _AllBlocksName, AllBlocks[0][0].Length);
            string[] _AllBlocksHandle = new string[AllBlocks[1][0].Length];
            System.Array.Copy(AllBlocks[1][0], _AllBlocksHandle, AllBlocks[1][0].Length);
            // Each inner array holds the handles of the entities inside that block definition, as
            // GetBlock fills it, not attribute values.
            string[][] _AllBlocksAttribs = new string[AllBlocks[2].Length][];
            System.Array.Copy(AllBlocks[2],_AllBlocksAttribs, AllBlocks[2].Length);
            // Opens the outer list; when no record matches, only this marker and the closing one
            // are sent, which LISP receives as an empty list.
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
            for (int x = 0; x < _AllBlocksName.Length; x++)
            {
                
                string s1 = _AllBlocksName[x]; string s2 = _AllBlocksHandle[x]; string[] s3 = _AllBlocksAttribs[x];
                // Output shapes: 0 gives a flat list of names, 1 a flat list of handles, 2 a list
                // of (name . handle) pairs, and any other value a list of entries built as
                // described at the default case.
                switch (_Type)
                {
                    case 0:
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s1));
                        break;
                    case 1:
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s2));
                        break;
                    case 2:
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s2));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.DottedPair), -1));
                        break;
                    // The inner pair (name . handle) becomes the car and the entity handle list
                    // the cdr, which LISP shows as ((name . handle) h1 h2 ...). Example: a block
                    // named DOOR with handle 2A holding entities 2B and 2C yields (("DOOR" . "2A")
                    // "2B" "2C").
                    default:
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s2));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.DottedPair), -1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                        for (int i = 0; i < s3.Length; i++)
                        {
                            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), s3[i]));
                        }
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
                        rb.Add(new TypedValue(Convert.ToInt32(LispDataType.DottedPair), -1));
                        break;
                }
            }
            // Closes the outer list opened before the loop; every branch above adds balanced
            // markers, so this marker always closes the outermost list.
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
            return rb;
        }
        #endregion

        //##########################################################################################################
        //###---MAC-Adress: Holt die MAC-Adress
        //##########################################################################################################
        #region MAC-Adress: Holt die MAC-Adress

        [LispFunction("DT-SYS-GetMacAdress")]
        public static ResultBuffer DT_SYS_GetMacAdress(ResultBuffer args)
        {
            // Returns a one-element buffer holding the text from GetMacAdress, which is an empty
            // string when no IP-enabled adapter is found.
            ResultBuffer rb = new ResultBuffer();            
            string returnMac = GetMacAdress();
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), returnMac));
            return rb;
        }
        #endregion

        //##########################################################################################################
        //###---Prozessor-ID: Holt die Prozessor-ID
        //##########################################################################################################
        #region Prozessor-ID: Holt die Prozessor-ID

        [LispFunction("DT-SYS-GetProcessorIDXXX")]
        public static string DT_Sys_GetProcessorID(ResultBuffer args)
        {
            // Returns the plain string, so LISP receives the ID of the last processor that WMI
            // reports, or an empty string when it reports none.
            return GetProcessorID();
        }
        #endregion

        //##########################################################################################################
        //###---MD5: Berechnet einen MD5-Hash
        //##########################################################################################################
        #region MD5: Berechnet einen MD5-Hash

        [LispFunction("DT-MD5")]
        public static string DT_MD5(ResultBuffer args)
        {
            // Takes two text arguments and hashes their concatenation; HashLic upper-cases first,
            // so "ab" and "c" hash the same as "AB" and "C", both as "ABC".
            Array Parameterize = (Array)args.AsArray();
            string _Val1 = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value);
            string _Val2 = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value);
            _Val1 = HashLic(_Val1 + _Val2, true);
            return _Val1;
        }
        #endregion

        //##########################################################################################################
        //###---INI-Dateien mit LISP
        //##########################################################################################################
        #region INI-Dateien
        //##----End
        [LispFunction("DT-INI-ReadSections")]
        public static ResultBuffer DT_INI_ReadSections(ResultBuffer args)
        {
            // One argument, the INI file path. A missing or unreadable file shows a warning and
            // yields an empty list.
            Array Parameterize = (Array)args.AsArray();
            ResultBuffer rb = new ResultBuffer();
            string _FilePath = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value); // Path

            // Section names come from a line scan, in file order, with duplicates kept.
            List<string> _IniSections = INIGetSections(_FilePath);
            string[] IniSections = _IniSections.ToArray();

            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
            foreach (string Sections in IniSections)
            {
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), Sections));
            }
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
            return rb;
        }
        //##----End
        [LispFunction("DT-INI-ReadKeys")]
        public static ResultBuffer DT_INI_ReadKeys(ResultBuffer args)
        {
            // Arguments are the path and the section name; the name must match the header text
            // exactly, case included, because INIGetKeys compares with ==.
            Array Parameterize = (Array)args.AsArray();
            ResultBuffer rb = new ResultBuffer();
            string _FilePath = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value); // Path
            string _Section = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value); // Section
            List<string> _IniKeys = INIGetKeys(_FilePath, _Section);
            string[] IniKeys = _IniKeys.ToArray();

            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
            foreach (string Keys in IniKeys)
            {
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), Keys));
            }
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
            return rb;
        }
        //##----End
        [LispFunction("DT-INI-ReadKey")]
        public static string DT_INI_ReadKey(ResultBuffer args)
        {
            // Arguments are path, section and key. INIReadKey returns null when the file is
            // missing or the section or key is empty, and an empty string when the key is absent.
            Array Parameterize = (Array)args.AsArray();
            string _FilePath = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value); // Path
            string _Section = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value); // Section
            string _Key =  Convert.ToString(((TypedValue)(Parameterize.GetValue(2))).Value); // Key
    
            string _IniKey = INIReadKey(_FilePath, _Section, _Key);
            return _IniKey;
        }
        //##----End
        [LispFunction("DT-INI-WriteKey")]
        public string DT_INI_WriteKey(ResultBuffer args)
        {
            // Arguments are path, section, key and value, read by position.
            Array Parameterize = (Array)args.AsArray();
            string _FilePath = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value); // Path
            string _Section = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value); // Section
            string _Key = Convert.ToString(((TypedValue)(Parameterize.GetValue(2))).Value); // Key
            string _Val = Convert.ToString(((TypedValue)(Parameterize.GetValue(3))).Value); // Value

            // The value is passed back to LISP unchanged, whether or not the write actually took
            // place, because INIWriteKey reports failures only through a message box.
            INIWriteKey(_FilePath, _Section, _Key, _Val);
            return _Val;
        }

        

        //##----End
        #endregion

        //##########################################################################################################
        //###---INI-Datei komplett in Liste
        //##########################################################################################################
        #region INI-Datei komplett in Liste

        [LispFunction("DT-INI-ReadComplete")]
        public static ResultBuffer DT_INI_ReadComplete(ResultBuffer args)
        {
            // Builds the whole file as nested lists: for [Main] with a=1 and b=2 the result is
            // (("Main" ("a" . "1") ("b" . "2"))).
            Array Parameterize = (Array)args.AsArray();
            ResultBuffer rb = new ResultBuffer();
            string _FilePath = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value); // Path

            string[,] twodim = new string[1, 2] { { "Hallo", "Mustermann" } };

            // The file is scanned once for sections, once more per section for its keys, and then
            // read once per key through the profile API.
            List<string> _IniSections = INIGetSections(_FilePath);
            string[] IniSections = _IniSections.ToArray();
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
            for (int i = 0; i < IniSections.Length; i++)
            {
                string _Section = IniSections[i];
                // Each section entry is a dotted pair of its name and the list of key pairs, which
                // LISP shows as ("Main" ("a" . "1") ...).
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), _Section));
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                string[] _Array_KeysInSection = INIGetKeys(_FilePath, IniSections[i]).ToArray();
                for (int c = 0; c < _Array_KeysInSection.Length; c++)
                {
                    string _Key = _Array_KeysInSection[c];
                    // Values go through INIReadKey, so inline text after ';' is stripped while the
                    // keys themselves come from the line scan.
                    string _Val = INIReadKey(_FilePath, IniSections[i], _Array_KeysInSection[c]);
                    rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
                    rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), _Key));
                    rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), _Val));
                    rb.Add(new TypedValue(Convert.ToInt32(LispDataType.DottedPair), -1));
                }
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
                // Pairs the section name with the list closed just above it.
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.DottedPair), -1));
            }
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
            return rb;
        }
        #endregion

        //##########################################################################################################
        //###---Zeichenketten auffüllen
        //##########################################################################################################
        #region Zeichenketten-auffüllen

        [LispFunction("DT-String-PadLeft")]
        public static string DT_String_PadLeft(ResultBuffer args)
        {
            // Arguments: text, a one-character fill string and the target width. Convert.ToChar on
            // a string needs exactly one character and throws otherwise.
            Array Parameterize = (Array)args.AsArray();
            string Val = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value);
            string cStr = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value);
            // The width passes through Int16, so it must fit in that range.
            int Lenght = Convert.ToInt16(((TypedValue)(Parameterize.GetValue(2))).Value);
            char cChar = Convert.ToChar(cStr);
            // PadLeft never shortens text: "7" with "0" and 3 gives "007", while "1234" with width
            // 3 stays "1234".
            Val = Val.PadLeft(Lenght, cChar);
            return Val;
        }

        /// <summary>
        /// Same arguments as PadLeft with the fill on the right: "AB" with "-" and 4 gives "AB--".
        /// </summary>
        [LispFunction("DT-String-PadRight")]
        public static string DT_String_PadRight(ResultBuffer args)
        {
            Array Parameterize = (Array)args.AsArray();
            string Val = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value);
            string cStr = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value);
            int Lenght = Convert.ToInt16(((TypedValue)(Parameterize.GetValue(2))).Value);
            char cChar = Convert.ToChar(cStr);
            Val = Val.PadRight(Lenght, cChar);
            return Val;
        }


        /// <summary>
        /// Arguments are the text and a one-character separator string. The result is a LISP list
        /// of the pieces.
        /// </summary>
        [LispFunction("DT-String-Split")]
        public static ResultBuffer DT_String_Split(ResultBuffer args)
        {
            Array Parameterize = (Array)args.AsArray();
            ResultBuffer rb = new ResultBuffer();
            string Val = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value);
            string cStr = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value);
            char[] seperators = { Convert.ToChar(cStr) };
            // Split keeps empty fields: "a;;b" with ";" gives ("a" "" "b"), and text without the
            // separator gives a one-element list.
            Array result = Val.Split(seperators);
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListBegin), -1));
            foreach (string wert in result)
            {
                rb.Add(new TypedValue(Convert.ToInt32(LispDataType.Text), wert));
            }
            rb.Add(new TypedValue(Convert.ToInt32(LispDataType.ListEnd), -1));
            return rb;
        }
        #endregion

        //##########################################################################################################
        //###---Zwischenablagemanipulationen
        //##########################################################################################################
        #region Zwischenablage-Manipulationen

        // Funktionen der Zwischenablage
        #region ClipBoard-Put
        [LispFunction("DT-ClipBoard-Put")]
        public static void DT_ClipBoard_Put(ResultBuffer args)
        {
            // Only the first argument is used, and it becomes the clipboard text.
            Array Parameterize = (Array)args.AsArray();
            ResultBuffer rb = new ResultBuffer();
            string Colorcodes = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value);
            // Clipboard.SetText rejects a null or empty string by throwing an
            // ArgumentNullException.
            System.Windows.Forms.Clipboard.SetText(Colorcodes);
            return;
        }
        #endregion
        #endregion

        //##########################################################################################################
        //###---Dateimanipulationen
        //##########################################################################################################
        #region Dateimanipulationen

        // Ordnerauswahl
        #region Datei-in-Ordner-verschieben
        [LispFunction("DT-File-GetFolder")]
        public static string DT_File_GetFolder(ResultBuffer args)
        {
            // Arguments: dialog description, start folder, and whether the dialog offers a
            // new-folder button.
            Array Parameterize = (Array)args.AsArray();
            string _description = Convert.ToString(((TypedValue)(Parameterize.GetValue(0))).Value);
            string _folder = Convert.ToString(((TypedValue)(Parameterize.GetValue(1))).Value);
            bool _newfolder = Convert.ToBoolean(((TypedValue)(Parameterize.GetValue(2))).Value);
            // Returns the chosen path, or an empty string when the dialog leaves none selected.
            string path = File_GetFolder(_description, _folder, _newfolder);
            return path;
        }

        #endregion
        #endregion

        //##########################################################################################################
        //###---Punk in Kurve?
        //##########################################################################################################
        #region Punkt in Kurve

        [LispFunction("DT-Curve-IsPointInside")]
        public static bool DT_Curve_IsPointInside(ResultBuffer args)
        {
            // Starts empty and grows one slot per polygon vertex read from the argument list.
            Point2d[] _PointsArray = new Point2d[] { };
            // Stays at the origin when no 3D point is passed, so the test then checks (0, 0).
            Point3d _PointOnScreen = new Point3d();
            bool _PointWrite = false;
            int _IDX = 0;


            Array Parameterize = (Array)args.AsArray();
            // Expects a list of 2D vertices plus a 3D test point. Values between ListBegin and
            // ListEnd are collected as vertices; a Point3d anywhere outside the list becomes the
            // test point, and only its X and Y are used.
            foreach (TypedValue _Val in Parameterize)
            {
                // The end test comes before the collect step and the begin test after it, so
                // neither list marker is itself cast to Point2d.
                if (_Val.TypeCode == Convert.ToInt32(LispDataType.ListEnd)) { _PointWrite = false; }
                if (_PointWrite)
                {
                    // The array is rebuilt one element larger for each vertex, copying the
                    // existing points first.
                    Point2d[] _PointsList = new Point2d[_IDX + 1];
                    if (_IDX != 0) { System.Array.Copy(_PointsArray, _PointsList, _IDX); }
                    _PointsArray = _PointsList;
                    _PointsArray[_IDX] = (Point2d)_Val.Value;
                    _IDX++;
                }
                if (_Val.TypeCode == Convert.ToInt32(LispDataType.ListBegin)) { _PointWrite = true; }
                if (_Val.TypeCode == Convert.ToInt32(LispDataType.Point3d)) { _PointOnScreen = (Point3d)_Val.Value; }
            }
            // The vertices are split into parallel X and Y arrays, the form that
            // isPointInsidePolygon takes.
            Double[] PolyX = new Double[_PointsArray.Length];
            Double[] PolyY = new Double[_PointsArray.Length];
            _IDX = 0;
            foreach (Point2d _CurvePoints in _PointsArray) { PolyX[_IDX] = _CurvePoints.X; PolyY[_IDX] = _CurvePoints.Y; _IDX++; }
            bool _Test = isPointInsidePolygon(PolyX, PolyY, _PointOnScreen.X, _PointOnScreen.Y);
            return _Test;
        }

        /// <summary>
        /// Even-odd ray test: a horizontal ray from the point toward negative X is checked against
        /// every edge, and each crossing flips the result. Fewer than three vertices give no
        /// enclosed area, and empty arrays return false.
        /// </summary>
        public static bool isPointInsidePolygon(double[] x, double[] y, double pointX, double pointY)
        {
            bool ret = false;
            int edges = x.Length;
            int j = 0;
            for (int i = 0; i < edges; i++)
            {
                // j is the vertex after i and wraps to 0 on the last pass, so the closing edge
                // from the last vertex back to the first is tested too.
                j++;
                if (j == edges) { j = 0; }
                // An edge counts only when one end is strictly below pointY and the other at or
                // above it. This half-open rule counts a shared vertex once and skips horizontal
                // edges, so the division below never meets y[j] == y[i].
                if (((y[i] < pointY) && (y[j] >= pointY)) || ((y[j] < pointY) && (y[i] >= pointY)))
                {
                    // Computes where the edge crosses the line y = pointY and flips only when that
                    // crossing is left of the point. Example: square (0,0),(2,0),(2,2),(0,2) with
                    // point (1,1): the edge at x=2 is not left, the edge at x=0 is, so there is
                    // one flip and the result is true.
                    if (x[i] + (pointY - y[i]) / (y[j] - y[i]) * (x[j] - x[i]) < pointX)
                    { ret = !ret; }
                }
            }
            return ret;
        }
        #endregion



        #endregion






        //##########################################################################################################
        //###---Subroutinen
        //##########################################################################################################
        #region Subroutinen

        //##########################################################################################################
        //###---Ordner öffnen
        //##########################################################################################################
        #region Ordner öffnen

        private static string File_GetFolder(string Description, string SetFolder, bool NewFolder)
        {
            // Shows a modal folder dialog preset with the start folder and the new-folder option.
            string folderName;

            FolderBrowserDialog fdb = new FolderBrowserDialog();
            fdb.Description = Description;
            fdb.SelectedPath = SetFolder;
            fdb.ShowNewFolderButton = NewFolder;
            // The dialog result is not inspected; the method returns SelectedPath as it stands
            // once the dialog closes.
            fdb.ShowDialog();
            folderName = fdb.SelectedPath;
            // A null or empty selection is normalised to "", so callers always receive a string.
            if (!string.IsNullOrEmpty(folderName))
            {
                return folderName;
            }
            else
            {
                return "";
            }
        }
        #endregion

        //##########################################################################################################
        //###---Schlüssel-berechnen
        //##########################################################################################################
        #region Schlüssel-berechnen

        private static string HashLic(string _val, bool GrossKlein)
        {
            // Upper-casing before hashing makes the result independent of the letter case of the
            // input.
            _val = _val.ToUpper();
            System.Security.Cryptography.MD5CryptoServiceProvider MyMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // ASCIIEncoding turns every non-ASCII character into '?' before hashing, so such
            // characters all hash the same.
            byte[] encoded = new System.Text.ASCIIEncoding().GetBytes(_val);
            byte[] hash = MyMD5.ComputeHash(encoded);
            _val = "";
            for (int b = 0; b < hash.Length; b++)
            {
                // Each byte becomes two hex digits: 0x0A formats as "a" and is padded to "0a", so
                // the 16 MD5 bytes always give 32 characters.
                _val += Convert.ToString(hash[b], 16).PadLeft(2, '0');
            }
            // The final hex string is upper-cased, so "0a" becomes "0A".
            _val = _val.ToUpper();
            return _val;
        }
        #endregion

        //##########################################################################################################
        //###---INI-Datei-Lesen
        //##########################################################################################################
        #region INI-Datei-Lesen
        //##----Datei in Array-einlesen
        private static Array INIGetAll(string FileName)
        {
            // Counts headers seen so far; it decides whether the lines gathered before a header
            // belong to a previous section.
            int _SectionCount = 0;
            char[] _CharChar = { '=' };


            List<String> _SectionsNames = new List<String>();

            // Gathers the split lines of the section currently being read; it is cleared at each
            // header.
            List<Array> _Section_Key_Value = new List<Array>();
            // 0: Sections
            //    0: Name of Section

            // 1: Key Values
            List<Array> _SKV_Key_Values = new List<Array>();
            // 0: Sections
            // 1: Key Values
            //    0: Key
            //    1: Value

            if (File.Exists(FileName))
            {
                // A read failure shows a warning and returns null instead of an array.
                try
                {
                    using (StreamReader sr = new StreamReader(FileName))
                    {
                        String _Line;
                        while ((_Line = sr.ReadLine()) != null)
                        {
                            if (_Line.StartsWith("[") && _Line.EndsWith("]"))
                            {
                                // Removing every bracket means a header such as [a[b]] yields
                                // "ab".
                                _SectionsNames.Add(_Line.Replace("[", "").Replace("]", "")); // Verfahren, für den ersten durchlauf
                                // Lines gathered before the first header are dropped on the first
                                // header, because nothing is stored while the count is still zero.
                                if (_SectionCount > 0)
                                {
                                    _SKV_Key_Values.Add(_Section_Key_Value.ToArray());
                                }
                                _Section_Key_Value.Clear();
                                _SectionCount += 1;
                            }
                            else
                            {
                                // Every other line, blank and comment lines included, is split on
                                // each '=': "a=b=c" yields three parts.
                                _Section_Key_Value.Add(_Line.Split(_CharChar));
                            }
                        }
                    }
                    // Stores the last section's lines after the loop. A file with no headers ends
                    // up with one group of lines and no names.
                    _SKV_Key_Values.Add(_Section_Key_Value.ToArray());
                    Array _SectionKeyValues = _SKV_Key_Values.ToArray();
                    Array _INISectionsClass = _SectionsNames.ToArray();
                    // The result is a one-row jagged array: [0][0] holds the section names and
                    // [0][1] the matching groups of split lines.
                    Array[][] _INIArray = new Array[1][]
                    {
                        new Array[2]
                        {
                            _INISectionsClass,
                            _SectionKeyValues
                        }
                    };
                    return _INIArray;
                }
                catch (System.Exception Ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + Ex.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning); return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        //##----INI-Sektionen-einlesen
        private static List<String> INIGetSections(string FileName)
        {
            // Returns an empty list, after a warning, when the file is missing or cannot be read,
            // so callers can always iterate the result.
            List<String> _SectionsNames = new List<String>();
            if (File.Exists(FileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(FileName))
                    {
                        String _Line;
                        while ((_Line = sr.ReadLine()) != null)
                        {
                            // A header must start with '[' and end with ']' with nothing around
                            // it; leading spaces make the line count as an ordinary line.
                            if (_Line.StartsWith("[") && _Line.EndsWith("]"))
                            {
                                _SectionsNames.Add(_Line.Replace("[", "").Replace("]", "")); // Verfahren, für den ersten durchlauf
                            }
                        }
                        return _SectionsNames;
                    }
                }
                catch (System.Exception Ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + Ex.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning); return new List<String>();
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return new List<String>();
            }
        }
        //##----INI-Schlüssel-einlesen
        private static List<string> INIGetKeys(string FileName, string Section)
        {
            // Splits each key line at '=' to take the key name.
            char[] _CharChar = { '=' };
            // Turns on for lines under a header whose name equals Section and off at any other
            // header, so keys of repeated sections are all collected.
            bool _CanRead = false;
            List<String> _KeysNames = new List<String>();
            if (File.Exists(FileName))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(FileName))
                    {
                        String _Line;
                        while ((_Line = sr.ReadLine()) != null)
                        {
                            if (_Line.StartsWith("[") && _Line.EndsWith("]"))
                            {
                                // The comparison is exact and case-sensitive, after removing every
                                // bracket from the header line.
                                if (_Line.Replace("[", "").Replace("]", "") == Section)
                                {
                                    _CanRead = true;
                                }
                                else
                                {
                                    _CanRead = false;
                                }
                            }
                            else
                            {
                                // Lines starting with ';' are skipped as comments, and blank lines
                                // too.
                                if (_CanRead && !_Line.StartsWith(";") && _Line.Trim() != "")
                                {
                                    // The key is the text before the first '='; a line without '='
                                    // is taken whole, and surrounding spaces are kept.
                                    _KeysNames.Add(_Line.Split(_CharChar)[0]);
                                }
                            }
                        }
                        return _KeysNames;
                    }
                }
                catch (System.Exception Ex)
                {
                    MessageBox.Show("Datei konnte nicht gelesen werden!" + "\r" + "Fehler: " + Ex.Message, "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning); return new List<string>();
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return new List<string>();
            }
        }
        //##----Inhalt eines bestimmten Schlüssels einlesen
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);
        //##----
        private static string INIReadKey(string FileName, string Section, string Key)
        {
            // Splits the returned value at ';' to cut off an inline comment.
            char[] _CharChar = { ';' };
            if (File.Exists(FileName))
            {
                // Empty section or key names are rejected with a warning and a null result.
                if (!Section.Equals("") && !Key.Equals(""))
                {
                    // The value is read through a 255-character buffer, so longer values come back
                    // cut short.
                    System.Text.StringBuilder _InhaltString = new System.Text.StringBuilder(255);
                    // GetPrivateProfileString matches section and key names without regard to case
                    // and writes the "" default when the key is absent, so a missing key returns
                    // an empty string.
                    GetPrivateProfileString(Section, Key, "", _InhaltString, 255, FileName);
                    // Keeps the text before the first ';': "10 ; mm" yields "10 ", trailing space
                    // included.
                    return _InhaltString.ToString().Split(_CharChar)[0];
                }
                else
                {
                    MessageBox.Show("Parameter sind unvollständig!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }
        //##----
        #endregion

        //##########################################################################################################
        //###---INI-Datei-Schreiben
        //##########################################################################################################
        #region INI-Datei-Schreiben
        //##----
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        //##----
        private static void INIWriteKey(string FileName, string Section, string Key, string Val)
        {
            // Writes only into a file that already exists; a null, empty or missing path shows a
            // warning.
            if (!String.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {
                if (!Section.Equals("") && !Key.Equals(""))
                {
                    System.Text.StringBuilder _InhaltString = new System.Text.StringBuilder(255);
                    // WritePrivateProfileString adds the section or key when it is absent and
                    // otherwise replaces the value. Its return value is not checked.
                    WritePrivateProfileString(Section, Key, Val, FileName);
                }
                else
                {
                    MessageBox.Show("Parameter sind unvollständig!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else
            {
                MessageBox.Show("INI-Datei nicht gefunden!", "D-Tools", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion

        //##########################################################################################################
        //###---MAC-Addresse bekommen
        //##########################################################################################################
        #region MAC-Addresse-bekommen

        private static string GetMacAdress()
        {
            // Anforderungen System.Management + (EntityFrame)
            ManagementClass mgmt = new ManagementClass("Win32_NetworkAdapterConfiguration");
            // Win32_NetworkAdapterConfiguration has one instance per adapter configuration.
            ManagementObjectCollection coll = mgmt.GetInstances();
            string result = string.Empty;
            foreach (ManagementObject os in coll)
            {
                // Keeps the MacAddress of the first instance with IPEnabled true; the empty-string
                // test stops later adapters from overwriting it.
                if (result == string.Empty && ((bool)os["IPEnabled"]))
                {
                    result = os["MacAddress"].ToString();
                }
                // Each management object is disposed right after it is checked, whether or not it
                // was used.
                os.Dispose();
            }
            // Returns string.Empty when no adapter is IP-enabled.
            return result;
        }
        #endregion

        //##########################################################################################################
        //###---Prozessor-ID bekommen alte Version
        //##########################################################################################################
        #region Prozessor-ID bekommen alte Version

        //##----
        //##----Man benötigt die Referenz EntityFrame, um Eigenschaften zu entnehmen
        //##----
        #region Prozessor-ID-bekommen
        private static string ProcessorIdGet()
        {
            // Stays "" when WMI reports no processor.
            string cpuInfo = "";
            ManagementClass mc = new ManagementClass("Win32_Processor");
            ManagementObjectCollection moc = mc.GetInstances();

            // Each processor overwrites the previous one, so the ID of the last one listed is
            // returned.
            foreach (ManagementObject mo in moc)
            {
                // GetPropertyValue followed by ToString throws when ProcessorId is null, while
                // GetProcessorID casts and returns null in that case.
                cpuInfo = mo.GetPropertyValue("ProcessorId").ToString();
            }
            return cpuInfo;
        }
        #endregion
        #endregion

        //##########################################################################################################
        //###---Prozessor suchen
        //##########################################################################################################
        #region Prozessor-suchen

        private static string GetProcessorID()
        {
            // Returns "" when the query finds no processor.
            string cpuInfo = "";
            // The WQL query asks only for the ProcessorId property of each Win32_Processor
            // instance.
            string mySelectQuery = "SELECT ProcessorId FROM Win32_Processor";
            ManagementObjectSearcher myProcessorIdSearcher = new ManagementObjectSearcher(mySelectQuery);
            ManagementObjectCollection myProcessorIdSearcherObjectCollection = myProcessorIdSearcher.Get();

            foreach (ManagementObject obj in myProcessorIdSearcherObjectCollection)
            {
                // The cast keeps a null property as null; with several processors the last one
                // returned wins.
                cpuInfo = (string)obj["ProcessorId"];
            }
            return cpuInfo;
        }
        #endregion

        //##########################################################################################################
        //###---HD-Markenname bekommen
        //##########################################################################################################
        #region HD-Markenname-bekommen

        [CommandMethod("HDDINFO")]
        public static void HDDinfo()
        {
            // Property names are taken from the Win32_DiskDrive class definition so that each
            // drive instance can then be read by name.
            StringCollection _HDDProperties = new StringCollection();
            // create management class object
            ManagementClass oMClass = new ManagementClass("Win32_DiskDrive");
            //collection to store all management objects
            PropertyDataCollection  HDDCollection = oMClass.Properties;

            //Add the properties to StringCollection to get their values.
            // The properties names are also same as that of the HD drive physical 
            // drive's property names.
            foreach (PropertyData DriveInfoStr in HDDCollection)
            {
                // Collects the names only; values are read per drive in the loop below.
                _HDDProperties.Add(DriveInfoStr.Name);
            }
            // Drive counter, printed one-based.
            int HDDNum = 0;
            ManagementObjectCollection oCollection = oMClass.GetInstances();

            // Each drive instance prints a banner and then one line per property to both the
            // AutoCAD command line and the console.
            foreach (ManagementObject mo in oCollection)
            {    //iterate through each drive instance and get its property. 
                 // Write all values to console.
                Editor Ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
                Ed.WriteMessage("");

                Console.WriteLine(" ******** Drive({0}) Properties ************", HDDNum + 1);
                Ed.WriteMessage("******** Drive({0}) Properties ************", HDDNum + 1);
                foreach (string myStr in _HDDProperties)
                {
                    // Concatenating a null property value prints nothing after the separator.
                    Ed.WriteMessage("\n" + myStr + " -- " + mo[myStr]);
                    Console.WriteLine("Property: {0}, Value: {1}", myStr, mo[myStr]);
                }
                HDDNum++;
            }

        }
        #endregion




        /// <summary>
        /// Alle Blöcke aus der Zeichnung holen
        /// </summary>
        /// <param name="_WasType"></param>
        /// <returns></returns>
        public static string[][][] GetBlock(int _WasType, string _Pattern, bool _OnlyWithAttrib)
        {
            // Each ReDimToString or ReDimJaggedString result has its last slot filled right away,
            // so every accepted record adds one entry to each of the three arrays in step.
            LansaRio.ReDim _Redim = new LansaRio.ReDim();
            // Reset for each record; the type switch and the attribute restriction decide whether
            // the record is stored.
            bool _WriteValue = false;

            Database _AcDatabase = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.WorkingDatabase;
            Editor _Ed = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
            // Three parallel arrays filled in the same order: display name, record handle, and the
            // handles of the entities inside the record.
            String[] _AllBlocksName = new String[] { };
            String[] _AllBlocksHandle = new String[] { };
            String[][] _AllBlocksAttribs = new String[][] { };

            // 0: Felder insgesammt : 2 = BlockName, Handle, Attributes
            // Array[0]: Blockname
            // Array[1]: Handle
            // Array[2]: Attribute 

            using (Transaction AcadTrans = _AcDatabase.TransactionManager.StartTransaction())
            {

                // The block table is opened read-only inside a transaction, and the same
                // transaction opens every record in the loop below.
                BlockTable _Blocktable = (BlockTable)AcadTrans.GetObject(_AcDatabase.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId _BlockObjectId in _Blocktable)
                {
                    _WriteValue = false;
                    DBObject _AcDBBlock = AcadTrans.GetObject(_BlockObjectId, OpenMode.ForRead);
                    // The as cast gives null for anything that is not a BlockTableRecord, and such
                    // entries are skipped.
                    BlockTableRecord _AcBTR = _AcDBBlock as BlockTableRecord;
                    if (_AcBTR != null)
                    {
                        #region  internal

                        #region Blockbezeichnung exorzieren
                        //--- Dynamische Blöcke korrektur
                        string _DynamicBlockName = "";
                        // For anonymous records, looks through the block references to find the
                        // named dynamic definition they come from.
                        if (_AcBTR.IsAnonymous)
                        {
                            // This block is an anonymous block, it can also be dynamic
                            // Find a block reference which references this anonymous block
                            // A block reference can be dynamic, but can also just reference an anonymous block
                            foreach (ObjectId _RefrenecedBlockId in _AcBTR.GetBlockReferenceIds(false, true))
                            {
                                // Only find ONE block reference which references this block
                                // at this low level, we cannot distinguish between multiple dynamic blocks
                                if (_DynamicBlockName == "")
                                {
                                    // These objects are opened directly rather than through the
                                    // transaction, so each one is closed and disposed right after
                                    // use.
                                    BlockReference referenc = (BlockReference)_RefrenecedBlockId.Open(OpenMode.ForRead);
                                    BlockTableRecord btr = (BlockTableRecord)referenc.DynamicBlockTableRecord.Open(OpenMode.ForRead);

                                    // A named definition whose name differs from the anonymous
                                    // record's own name is taken as the dynamic block; an
                                    // anonymous or same-named definition leaves the name empty.
                                    if (!btr.IsAnonymous && _AcBTR.Name.ToUpper() != btr.Name.ToUpper())
                                    { //It is a dynamic block
                                        _DynamicBlockName = btr.Name; // Get the dynamic block's name
                                    }

                                    btr.Close();
                                    btr.Dispose();
                                    referenc.Close();
                                    referenc.Dispose();
                                }
                            }
                        }
                        #endregion
                        #region WasType

                        // Cases: 0 keeps every record, 1 ordinary blocks filtered by pattern, 2
                        // named or dynamic-derived blocks, 3 anonymous blocks filtered by pattern,
                        // 4 external references, 5 layouts, 6 model space, 7 blocks with attribute
                        // definitions. Any other value keeps nothing, which yields empty arrays.
                        switch (_WasType)
                        {
                            case 0:
                                _WriteValue = true;
                                break;
                            case 1:
                                // Excludes layouts and attached or overlaid references; anonymous
                                // records stay in.
                                if (!_AcBTR.IsLayout && !_AcBTR.IsFromExternalReference && !_AcBTR.IsFromOverlayReference)
                                {
                                    string _Name = "";
                                    _WriteValue = true;
                                    // Each '?' in the pattern becomes a space before use. The
                                    // Replace runs again for every record but changes nothing
                                    // after the first time.
                                    _Pattern = _Pattern.Replace("?", " ");
                                    // The pattern is an unanchored .NET regular expression, so
                                    // "DOOR" also matches "MY_DOOR_2". An invalid pattern throws
                                    // ArgumentException.
                                    System.Text.RegularExpressions.Regex _RegEx = new System.Text.RegularExpressions.Regex(_Pattern);
                                    _Name = _AcBTR.Name;
                                    // A record derived from a dynamic block is matched by the
                                    // dynamic block's name, so a pattern for the dynamic name also
                                    // selects its anonymous copies.
                                    if (_DynamicBlockName != "") { _Name = _DynamicBlockName; }
                                    // An empty pattern keeps every record that passed the type
                                    // test.
                                    if (_Pattern != "" && !_RegEx.IsMatch(_Name))
                                    {
                                        _WriteValue = false;
                                    }
                                }
                                break;
                            case 2:
                                // && binds tighter than ||, so a record passes when it is neither
                                // a layout nor a reference and is either dynamic-derived or not
                                // anonymous.
                                if (!_AcBTR.IsLayout && _DynamicBlockName != "" && !_AcBTR.IsFromExternalReference && !_AcBTR.IsFromOverlayReference ||
                                    !_AcBTR.IsLayout && !_AcBTR.IsAnonymous && !_AcBTR.IsFromExternalReference && !_AcBTR.IsFromOverlayReference)
                                {
                                    _WriteValue = true;
                                }
                                break;
                            case 3:
                                // Only anonymous, non-layout, non-reference records; the pattern
                                // here is tested against the raw record name.
                                if (!_AcBTR.IsLayout && _AcBTR.IsAnonymous && !_AcBTR.IsFromExternalReference && !_AcBTR.IsFromOverlayReference)
                                {
                                    _WriteValue = true;
                                    System.Text.RegularExpressions.Regex _RegEx = new System.Text.RegularExpressions.Regex(_Pattern);
                                    if (_Pattern != "" && !_RegEx.IsMatch(_AcBTR.Name))
                                    {
                                        _WriteValue = false;
                                    }
                                }
                                break;
                            case 4:
                                // Attached or overlaid external references.
                                if (!_AcBTR.IsLayout && !_AcBTR.IsAnonymous && (_AcBTR.IsFromExternalReference || _AcBTR.IsFromOverlayReference))
                                {
                                    _WriteValue = true;
                                }
                                break;
                            case 5:
                                // Every non-anonymous layout record passes, including
                                // *Model_Space, since model space is also a layout record.
                                if (_AcBTR.IsLayout && !_AcBTR.IsAnonymous && !_AcBTR.IsFromExternalReference && !_AcBTR.IsFromOverlayReference)
                                {
                                    _WriteValue = true;
                                }
                                break;
                            case 6:
                                // The name test is exact and case-sensitive.
                                if (_AcBTR.IsLayout && _AcBTR.Name == "*Model_Space")
                                {
                                    _WriteValue = true;
                                }
                                break;
                            case 7:
                                // Ordinary named blocks that contain attribute definitions.
                                if (_AcBTR.HasAttributeDefinitions && !_AcBTR.IsLayout && !_AcBTR.IsAnonymous && !_AcBTR.IsFromExternalReference && !_AcBTR.IsFromOverlayReference)
                                {
                                    _WriteValue = true;
                                }
                                break;
                        }
                        #endregion

                        // Restriktion überladen
                        if (_OnlyWithAttrib)
                        {
                            // With the attribute restriction on, any record without attribute
                            // definitions is dropped whatever its type case decided.
                            if (_WriteValue && !_AcBTR.HasAttributeDefinitions) { _WriteValue = false; }
                        }

                        if (_WriteValue)
                        {

                            String[] SubArray = new String[] { };
                            // Walks every entity of the record, of any type, and stores each
                            // entity's handle as text.
                            foreach (ObjectId _ObId in _AcBTR)
                            {
                                SubArray = _Redim.ReDimToString(SubArray);
                                SubArray[SubArray.Length - 1] = Convert.ToString(_ObId.Handle);
                            }
                            // The entity handle array is stored at the same index as the name and
                            // handle added just below.
                            _AllBlocksAttribs = _Redim.ReDimJaggedString(_AllBlocksAttribs);
                            _AllBlocksAttribs[_AllBlocksAttribs.Length - 1] = SubArray;
                            _AllBlocksName = _Redim.ReDimToString(_AllBlocksName);
                            if (_DynamicBlockName != "")
                            {
                                // Dynamic-derived names are stored as "DynamicName|*U12", giving
                                // both the dynamic definition and the anonymous record.
                                _AllBlocksName[_AllBlocksName.Length - 1] = _DynamicBlockName + "|" + _AcBTR.Name;
                            }
                            else
                            {
                                _AllBlocksName[_AllBlocksName.Length - 1] = _AcBTR.Name;
                            }
                            _AllBlocksHandle = _Redim.ReDimToString(_AllBlocksHandle);
                            // Stores the handle of the block table record itself, not of any
                            // reference to it.
                            _AllBlocksHandle[_AllBlocksHandle.Length - 1] = Convert.ToString(_AcDBBlock.Handle);
                        }
                        #endregion

                    }
                    _AcDBBlock.Close();
                }
                _Blocktable.Close();
                // The transaction only read data, and it is committed once the whole table has
                // been walked.
                AcadTrans.Commit();
            }
            // Packs the result as [0][0] names, [1][0] handles and [2][i] entity handles of record
            // i. Example: two matching records give [0][0] and [1][0] of length 2 and [2] of
            // length 2.
            string[][][] _ReturnArray = new string[3][][];
            _ReturnArray[0] = new string[1][];
            _ReturnArray[1] = new string[1][];
            _ReturnArray[2] = new string[_AllBlocksAttribs.Length][];
            _ReturnArray[0][0] = new String[_AllBlocksName.Length];
            _ReturnArray[1][0] = new String[_AllBlocksName.Length];
            System.Array.Copy(_AllBlocksName, _ReturnArray[0][0], _AllBlocksName.Length);
            System.Array.Copy(_AllBlocksHandle, _ReturnArray[1][0], _AllBlocksHandle.Length);
            // Each entity handle array is copied into a new array of its own length.
            for (int i = 0; i < _AllBlocksAttribs.Length; i++)
            {
                _ReturnArray[2][i] = new string[_AllBlocksAttribs[i].Length];
                System.Array.Copy(_AllBlocksAttribs[i], _ReturnArray[2][i], _AllBlocksAttribs[i].Length);
            }
            return _ReturnArray;

        }

        #endregion


    }
}
