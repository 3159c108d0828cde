/*
 * Wraps one AutoCAD document and prompts its user for integers. Each constructor keeps the
 * document, database and editor, and passes the document's Name to FileFunctions to fill the
 * drawing's file name, base name and folder once. Each GetInt overload builds PromptIntegerOptions
 * from its arguments and asks through the stored editor. A prompt that does not end with status OK
 * yields int.MinValue instead of a value.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace ElroLor.Tools.SUBs
{
    class Dwgfunctions
    {
        #region Member

        /// <summary>
        /// These three are set only in the constructors, from the FileFunctions split of the
        /// document's Name.
        /// </summary>
        string _ZeichnungName = "";
        string _ZeichnungBaseName = "";
        string _ZeichnungVerzeichnis = "";

        FileFunctions _FF;

        private Editor _ed;
        private Document _doc;
        private Database _db;

        private bool _MessagesShow = false;

        #endregion
        #region Property

        public string ZeichnungName { get { return _ZeichnungName; } }
        public string ZeichnungBaseName { get { return _ZeichnungBaseName; } }
        public string ZeichnungVerzeichnis { get { return _ZeichnungVerzeichnis; } }
        
        public bool MessagesShow { get { return _MessagesShow; } set { _MessagesShow = value; } }

        /// <summary>
        /// Setting DB or Doc later does not refresh the editor or the drawing name fields, so
        /// prompts still go to the editor from construction.
        /// </summary>
        public Database DB { set { _db = value; } get { return _db; } }
        public Document Doc { set { _doc = value; } get { return _doc; } }

        #endregion
        #region Construktor

        public Dwgfunctions(Document doc, Database db)
        {
            _doc = doc;
            _db = db;
            // The editor is captured once here, and every GetInt call prompts through it.
            _ed = _doc.Editor;

            // For a full path such as C:\Plans\a.dwg this yields name a.dwg, base name a and
            // folder C:\Plans\ with its trailing backslash.
            _FF = new FileFunctions(_doc.Name);
            _ZeichnungBaseName = _FF.DateiBaseName;
            _ZeichnungName = _FF.DateiName;
            _ZeichnungVerzeichnis = _FF.DateiPath;
        }
        public Dwgfunctions(Document doc, Database db, bool ShowStatusMessages)
        {
            _doc = doc;
            _db = db;
            _ed = _doc.Editor;

            _FF = new FileFunctions(_doc.Name);
            _ZeichnungBaseName = _FF.DateiBaseName;
            _ZeichnungName = _FF.DateiName;
            _ZeichnungVerzeichnis = _FF.DateiPath;

            _MessagesShow = ShowStatusMessages;
        }

        #endregion

        public int GetInt(string _Message, bool _NoneAllowed, bool _NullAllowed, bool _NegativAllowed)
        {
            // int.MinValue is what the caller gets when the user cancels or, with AllowNone set,
            // presses Enter on an empty reply.
            int EingabeZahl = int.MinValue;
            PromptIntegerOptions PrIntO = new PromptIntegerOptions(_Message);
            PrIntO.AllowNone = _NoneAllowed;
            PrIntO.AllowNegative = _NegativAllowed;
            // The _NullAllowed flag controls whether zero is accepted, while _NegativAllowed
            // controls values below zero.
            PrIntO.AllowZero = _NullAllowed;
            PromptIntegerResult PrIntR = _ed.GetInteger(PrIntO);

            if (PrIntR.Status == PromptStatus.OK)
            {
                EingabeZahl = PrIntR.Value;
            }

            return EingabeZahl;
        }
        public int GetInt(string _Message, int _DefaultValue, bool _NoneAllowed, bool _NullAllowed, bool _NegativAllowed)
        {
            int EingabeZahl = int.MinValue;
            PromptIntegerOptions PrIntO = new PromptIntegerOptions(_Message);
            // Because UseDefaultValue is set, pressing Enter accepts the default and the status is
            // OK, so _DefaultValue is returned rather than int.MinValue.
            PrIntO.DefaultValue = _DefaultValue;
            PrIntO.UseDefaultValue = true;
            PrIntO.AllowNone = _NoneAllowed;
            PrIntO.AllowNegative = _NegativAllowed;
            PrIntO.AllowZero = _NullAllowed;
            PromptIntegerResult PrIntR = _ed.GetInteger(PrIntO);

            if (PrIntR.Status == PromptStatus.OK)
            {
                EingabeZahl = PrIntR.Value;
            }

            return EingabeZahl;
        }
        public int GetInt(string _Message, int _MinValue, int _MaxValue, bool _NoneAllowed, bool _NullAllowed, bool _NegativAllowed)
        {
            int EingabeZahl = int.MinValue;
            PromptIntegerOptions PrIntO = new PromptIntegerOptions(_Message);
            // The editor enforces these limits itself: with limits 1 and 10, an entry of 12 is
            // rejected and the user is asked again.
            PrIntO.LowerLimit = _MinValue;
            PrIntO.UpperLimit = _MaxValue;
            PrIntO.AllowNone = _NoneAllowed;
            PrIntO.AllowNegative = _NegativAllowed;
            PrIntO.AllowZero = _NullAllowed;
            PromptIntegerResult PrIntR = _ed.GetInteger(PrIntO);

            if (PrIntR.Status == PromptStatus.OK)
            {
                EingabeZahl = PrIntR.Value;
            }

            return EingabeZahl;
        }
        public int GetInt(string _Message, int _MinValue, int _MaxValue, int _DefaultValue, bool _NoneAllowed, bool _NullAllowed, bool _NegativAllowed)
        {
            int EingabeZahl = int.MinValue;
            PromptIntegerOptions PrIntO = new PromptIntegerOptions(_Message);
            // This overload combines both: the default is offered and the range is enforced, so a
            // default outside the limits is up to the caller.
            PrIntO.DefaultValue = _DefaultValue;
            PrIntO.UseDefaultValue = true;
            PrIntO.LowerLimit = _MinValue;
            PrIntO.UpperLimit = _MaxValue;
            PrIntO.AllowNone = _NoneAllowed;
            PrIntO.AllowNegative = _NegativAllowed;
            PrIntO.AllowZero = _NullAllowed;
            PromptIntegerResult PrIntR = _ed.GetInteger(PrIntO);

            if (PrIntR.Status == PromptStatus.OK)
            {
                EingabeZahl = PrIntR.Value;
            }

            return EingabeZahl;
        }

    }

}
