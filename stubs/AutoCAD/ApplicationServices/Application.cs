// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.ApplicationServices(.Core).Application — documents, system variables, dialogs, Idle.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static partial class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static event EventHandler Idle;
        /// <summary>Raised by the host whenever the command line waits for input, and when it quits.</summary>
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
        public static Version Version => new Version(24, 0);

        private static readonly Dictionary<string, object> SysVars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "FILEDIA", (short)1 }, { "CMDECHO", (short)1 }, { "CMDDIA", (short)1 }, { "ATTREQ", (short)1 }, { "ATTDIA", (short)0 },
            { "EXPERT", (short)0 }, { "PROXYNOTICE", (short)1 }, { "SCREENSIZE", new Geometry.Point2d(1280, 1024) }, { "ACADVER", "24.0s (LMS Tech)" },
            { "LOCALE", "DEU" }, { "OSMODE", (short)0 }, { "PICKFIRST", (short)1 }, { "USERI1", (short)0 }, { "USERS1", "" }
        };

        /// <summary>The named system variable; drawing-related ones come from the active document.</summary>
        public static object GetSystemVariable(string name)
        {
            Document doc = DocumentManager.MdiActiveDocument;
            Database db = doc?.Database;
            switch (name.ToUpperInvariant())
            {
                case "CTAB": return db == null ? "Model" : db.CurrentLayoutName;
                case "CLAYER": return ((LayerTableRecord)db.Clayer.Target).Name;
                case "DWGNAME": return System.IO.Path.GetFileName(doc.Name);
                case "DWGPREFIX": return System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(doc.Name)) + System.IO.Path.DirectorySeparatorChar;
                case "TILEMODE": return (short)(db.TileMode ? 1 : 0);
                case "DBMOD": return (short)(db.Modified ? 1 : 0);
                case "VIEWSIZE": return db.GetHeader("ViewSize", 100.0);
            }
            if (SysVars.TryGetValue(name, out object v)) return v;
            throw new Runtime.Exception(ErrorStatus.InvalidInput, "Unknown system variable " + name);
        }
        public static void SetSystemVariable(string name, object value)
        {
            Database db = DocumentManager.MdiActiveDocument?.Database;
            switch (name.ToUpperInvariant())
            {
                case "CTAB": db.CurrentLayoutName = (string)value; return;
                case "CLAYER": db.Clayer = ((SymbolTable)db.LayerTableId.Target)[(string)value]; return;
                case "TILEMODE": db.TileMode = Convert.ToInt32(value) != 0; return;
                case "DWGNAME": case "DWGPREFIX": case "DBMOD": case "ACADVER": case "SCREENSIZE": throw new Runtime.Exception(ErrorStatus.InvalidInput, name + " is read-only");
            }
            if (!SysVars.TryGetValue(name, out object old)) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Unknown system variable " + name);
            SysVars[name] = old == null ? value : Convert.ChangeType(value, old.GetType(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>Prints the alert on the command line (no message box).</summary>
        public static void ShowAlertDialog(string message) => Console.WriteLine("** " + message);
        public static DialogResult ShowModalDialog(Form formToShow) => ShowModalDialog(null, formToShow, true);
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow) => ShowModalDialog(owner, formToShow, true);
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => formToShow.ShowDialog(owner);
        public static void ShowModelessDialog(Form formToShow) => ShowModelessDialog(null, formToShow, true);
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow) => ShowModelessDialog(owner, formToShow, true);
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) { formToShow.Show(owner); System.Windows.Forms.Application.DoEvents(); }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The same application object under its older name.</summary>
    public static partial class Application
    {
        public static DocumentCollection DocumentManager => Core.Application.DocumentManager;
        public static event EventHandler Idle { add => Core.Application.Idle += value; remove => Core.Application.Idle -= value; }
        public static Version Version => Core.Application.Version;
        public static object GetSystemVariable(string name) => Core.Application.GetSystemVariable(name);
        public static void SetSystemVariable(string name, object value) => Core.Application.SetSystemVariable(name, value);
        public static void ShowAlertDialog(string message) => Core.Application.ShowAlertDialog(message);
        public static DialogResult ShowModalDialog(Form formToShow) => Core.Application.ShowModalDialog(formToShow);
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow) => Core.Application.ShowModalDialog(owner, formToShow);
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => Core.Application.ShowModalDialog(owner, formToShow, persistSizeAndPosition);
        public static void ShowModelessDialog(Form formToShow) => Core.Application.ShowModelessDialog(formToShow);
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow) => Core.Application.ShowModelessDialog(owner, formToShow);
        public static void ShowModelessDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => Core.Application.ShowModelessDialog(owner, formToShow, persistSizeAndPosition);

        /// <summary>Context menu items registered by plug-ins: the default menu and the menus per object class.</summary>
        internal static List<Windows.ContextMenuExtension> DefaultContextMenus { get; } = new List<Windows.ContextMenuExtension>();
        internal static Dictionary<RXClass, List<Windows.ContextMenuExtension>> ObjectContextMenus { get; } = new Dictionary<RXClass, List<Windows.ContextMenuExtension>>();
        public static void AddDefaultContextMenuExtension(Windows.ContextMenuExtension extension) => DefaultContextMenus.Add(extension);
        public static void AddObjectContextMenuExtension(RXClass runtimeClass, Windows.ContextMenuExtension extension)
        {
            if (!ObjectContextMenus.TryGetValue(runtimeClass, out var l)) ObjectContextMenus[runtimeClass] = l = new List<Windows.ContextMenuExtension>();
            l.Add(extension);
        }
    }

    /// <summary>Named in the plug-ins' using lines only.</summary>
    public static partial class Workstation { }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Named in the plug-ins' using lines only.</summary>
    public static partial class Workstation { }
}
