/*
 * Runs _myInit, then captures the current view of mInitialize._db to the target file, using _Size
 * for both width and height.
 */
using acMain;

namespace PrineBex.Tools.ScreenShot
{
    class Tool : acMain.acMain
    {
        public static bool RunTool(AcObjectExtensions._ScreenShot.BildFormat _format, string _targetFileName, int _Size, int _Quality)
        {
            _myInit();

            return AcObjectExtensions._ScreenShot.dtScreenShotByCurrentView(ElroLor.ToolMain.mInitialize._db, _targetFileName, _Size, _Size, _format, _Quality);
        }
    }
}
