using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace AcXRefLayerFromMaster.ToolMain
{
    /// <summary>
    /// Gemeinsame Werte des Tools, die die abgeleiteten Klassen (acMain, StatusDialogByLisp) nutzen.
    /// </summary>
    public class mInitialize
    {
        protected const string _ApplicationNameDisplayed = "AcXRefLayerFromMaster";

        protected static Database _db = null;
        protected static Document _doc = null;
        protected static Editor _ed = null;
    }
}
