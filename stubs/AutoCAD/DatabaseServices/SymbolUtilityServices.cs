// Stand-in for the AutoCAD .NET API: SymbolUtilityServices (symbol name checks).
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public static partial class SymbolUtilityServices
    {
        /// <summary>OK, or InvalidSymbolTableName for an empty name, one with &lt;&gt;/\":;?*=`, a comma, a | (unless allowed) or outer spaces.</summary>
        public static ErrorStatus ValidateCompatibleSymbolName(string name, bool isNewName, bool allowVerticalBar, bool compatibilityMode)
        {
            if (string.IsNullOrEmpty(name) || name.Trim() != name || name.Length > 255) return ErrorStatus.InvalidSymbolTableName;
            foreach (char c in name)
                if ("<>/\\\":;?*=`,".IndexOf(c) >= 0 || (c == '|' && !allowVerticalBar) || c < ' ') return ErrorStatus.InvalidSymbolTableName;
            return ErrorStatus.OK;
        }
    }
}
