// Stand-in for the AutoCAD .NET API: SystemObjects.DynamicLinker.ProductLcid, the product's language — the locale id
// at the end of the product registry key (…\ACAD-3001:409 is 0x409, English; :407 German).
using System;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    public static partial class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    public partial class DynamicLinker
    {
        public int ProductLcid
        {
            get
            {
                string key = HostApplicationServices.Current.RegistryProductRootKey;
                return Convert.ToInt32(key.Substring(key.LastIndexOf(':') + 1), 16);
            }
        }
    }
}
