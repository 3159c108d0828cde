/*
 * Reads an assembly's GuidAttribute and returns its value, or an empty string when none is
 * present.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace csExtensions
{
    static class _Assembly
    {
        internal static string dtGetGUID(this Assembly _assem)
        {
            string _strGUID = "";
            foreach (object attributes in _assem.GetCustomAttributes(true))
            {
                // If several match, the last one read wins.
                if (attributes is GuidAttribute)
                    _strGUID = ((GuidAttribute)attributes).Value;
            }
            return _strGUID;
        }
    }
}
