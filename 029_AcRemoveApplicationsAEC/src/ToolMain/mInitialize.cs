using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace AcRemoveApplicationsAEC.ToolMain
{
    /// <summary>
    /// The tool's shared static state; acMain._myInit fills the drawing fields from the active
    /// document.
    /// </summary>
    public class mInitialize
    {
        protected const string _Company = "Northwind Tools";
        public const string _ToolName = "AcRemoveApplicationsAEC";
        public const string _ToolVersion = "1";

        protected static int _ToolLizenzId = 1;
        public static string _AutoCADVersion = "";
        public static bool _IsLizensiert = false;

        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;
    }
}
