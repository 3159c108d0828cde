/*
 * Chooses the culture for the tool's resource strings from the AutoCAD product registry key under
 * HKEY_CURRENT_USER. Depending on which property the host application services object has, the key
 * path comes from RegistryProductRootKey or from MachineRegistryProductRootKey, found by
 * reflection. When the opened key's name ends in ":407", German resources and the German UI
 * culture for the thread are set. Otherwise the resources are set to English.
 */
using System;

using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;

using AcGeom = Autodesk.AutoCAD.Geometry;
using AcSys = Autodesk.AutoCAD.ApplicationServices.Application;

using System.Threading;
using System.Globalization;
using Microsoft.Win32;

using AcObjectExtensions;

namespace AcConvertToStaticBlock.ToolMain
{
    class LanguageHandling
    {
        #region [set current ressources]
        internal static void SetCurrentLanguageRessources()
        {
            // determine the AutoCAD language
            // get registry base (example str: HKEY_CURRENT_USER\Software\Autodesk\AutoCAD\R18.0\ACAD-5900:407)
            RegistryKey _cuKey = Registry.CurrentUser;
            // Filled by reflection because the property name differs between AutoCAD releases, as
            // the R18 note says.
            string _str = "";

            // R18 attention registry changed
            if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
                _str = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            else _str = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();

            // Opens the key relative to HKEY_CURRENT_USER with write access. If the key is
            // missing, OpenSubKey returns null and the Name access below throws.
            RegistryKey _key = _cuKey.OpenSubKey(_str, true);
            using (_key)
            {
                // Key names end like ...ACAD-5900:407 in the example above.
                if (_key.Name.EndsWith(":407"))
                {
                    Resources.Res.Culture = CultureInfo.CreateSpecificCulture("de");
                    Lizenz.CommonRes.Culture = CultureInfo.CreateSpecificCulture("de");
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");
                }
                else
                {
                    // In the English branch the thread's UI culture is left as it is.
                    Resources.Res.Culture = CultureInfo.CreateSpecificCulture("en");
                    Lizenz.CommonRes.Culture = CultureInfo.CreateSpecificCulture("en");
                }
            }
        }
        #endregion
    }
}
