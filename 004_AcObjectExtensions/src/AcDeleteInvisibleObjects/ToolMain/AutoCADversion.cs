/*
 * Holds one fixed AutoCAD version string as a compile-time constant.
 */
namespace AcDeleteInvisibleObjects.ToolMain
{
    public static class AutoCADversion
    {
        public const string Version = "R18.200";
    }
}
