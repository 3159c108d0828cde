// Stand-in for the AutoCAD .NET API: Utils.WcMatch, AutoCAD's wildcard match (the selection filter's matcher).
namespace Autodesk.AutoCAD.Internal
{
    public static partial class Utils
    {
        public static bool WcMatch(string str, string pattern) { return EditorInput.SelectionFilter.WildcardMatch(str, pattern); }
    }
}
