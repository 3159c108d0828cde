using System.Collections.Generic;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace AcElreVexTools.ToolMain
{
    /// <summary>
    /// Entry point that the host calls on load and on shutdown; the static fields are shared with
    /// the classes deriving from acMain.
    /// </summary>
    public class mInitialize : IExtensionApplication
    {
        protected const string _Company = "Northwind Tools";
        protected const string _ApplicationNameDisplayed = "AcElreVexTools - Werkzeuge für Raumstempel, Koten, Blöcke, Plot und Layerfilter";
        public const string _ToolName = "AcElreVexTools";
        public const string _ToolVersion = "1";

        protected static string ApplicationName = "";
        protected static string ApplicationLocation = "";
        protected static string ApplicationFilenBaseName = "";
        protected static List<string> CommandsGlobal = new List<string>();
        protected static List<string> CommandsLocal = new List<string>();
        protected static List<string> CommandGroups = new List<string>();

        protected static int _ToolLizenzId = 1;
        public static string _AutoCADVersion = "";
        public static bool _IsLizensiert = false;

        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;

        public void Initialize()
        {
            if (_AutoCADVersion == "")
            {
                _AutoCADVersion = AutoCADversion.Version;
            }
            LanguageHandling.SetCurrentLanguageRessources();
            new AssemblyInfo.AssemblyInfo();
            RegistryUpdate.CreateDemandLoadingEntries(ApplicationName, ApplicationLocation + ApplicationFilenBaseName + ".dll", CommandsGlobal, CommandsLocal, CommandGroups, 2, true);

            acMain.acMain.DoLicenseHandling();
            acMain.acMain.ShowUpdateInfo();

            List<CommandInfo> _commands = new List<CommandInfo>();
            _commands.Add(new CommandInfo("RemoveNearNullObjects", "Objekte unter einer Mindestlänge/-diagonale wählen", false));
            _commands.Add(new CommandInfo("RBEZtoTür", "Raumbezeichnung in Türstempel übernehmen", false));
            _commands.Add(new CommandInfo("BLKUNLOCK", "Block entsperren", false));
            _commands.Add(new CommandInfo("PLOTSETTRANSPARANCY", "Transparenz plotten in allen Layouts", false));
            _commands.Add(new CommandInfo("PLOTSETLINEWEIGTH", "Linienstärken plotten in allen Layouts", false));
            _commands.Add(new CommandInfo("LFSetCurrent", "Layerfilter aktuell setzen", false));
            _commands.Add(new CommandInfo("LFdelete", "Layerfilter löschen", false));
            _commands.Add(new CommandInfo("LFLISTE", "Layerfilter auflisten", false));
            _commands.Add(new CommandInfo("ClearDuplexLinks", "Markierung mehrfach verknüpfter Raumstempel aufheben", false));
            _commands.Add(new CommandInfo("KOTENTEXTUPDATE", "Höhenkoten aktualisieren", false));
            _commands.Add(new CommandInfo("Unregister-ElreVexTools", "Automatisches Laden abschalten", false));

            Editor _edt = Application.DocumentManager.MdiActiveDocument.Editor;
            _edt.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
            _edt.WriteMessage("\n" + _Company);
            _edt.WriteMessage("\n" + _ApplicationNameDisplayed);
            foreach (CommandInfo c in _commands)
            {
                _edt.WriteMessage("\n" + c.LoadMessage);
            }
            _edt.WriteMessage("\n-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+-+");
        }

        public void Terminate()
        {
            AcElreVexTools.PrisaLor.License.terminateLicenseUsage(_ToolLizenzId, _ToolName, _AutoCADVersion);
        }
    }
}
