/*
 * Chooses German or English for the Res and CommonRes resource classes from the AutoCAD product
 * registry key under the current user. The key path is read from HostApplicationServices.Current
 * via reflection and then opened, and the suffix of the key's name picks the culture.
 */
using System;
using System.Globalization;
using System.Threading;
using Microsoft.Win32;

using Autodesk.AutoCAD.DatabaseServices;

namespace AcDeleteInvisibleObjects.ToolMain
{
    class LanguageHandling
    {

        internal static void SetCurrentLanguageRessources()
        {

            //Ermittlung der CurrentLanguageId
            Microsoft.Win32.RegistryKey _HKCU =  Microsoft.Win32.Registry.CurrentUser;

            string _ASROOT = "";

            //bis Autocad 2012 RegistryProductRootKey, ab Autocad 2013 MachineRegistryProductRootKey
            if (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                _ASROOT = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            else
            {
                _ASROOT = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }


            // The key is opened writable. If it does not exist, OpenSubKey returns null and
            // reading Name below throws.
            Microsoft.Win32.RegistryKey _HKRoot = _HKCU.OpenSubKey(_ASROOT, true);

            using (_HKRoot)
            {
                // Any suffix other than ":407", such as ":409", falls to English.
                if (_HKRoot.Name.EndsWith(":407"))
                {
                    //Deutsch = 407
                    AcDeleteInvisibleObjects.Resources.Res.Culture = CultureInfo.CreateSpecificCulture("de");
                    AcDeleteInvisibleObjects.Lizenz.CommonRes.Culture = CultureInfo.CreateSpecificCulture("de");

                    // Only the German branch also changes the thread's UI culture; the English
                    // branch leaves it as it was.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("de");

                }
                else
                {
                    //Englisch = 409
                    AcDeleteInvisibleObjects.Resources.Res.Culture = CultureInfo.CreateSpecificCulture("en");
                    AcDeleteInvisibleObjects.Lizenz.CommonRes.Culture = CultureInfo.CreateSpecificCulture("en");

                }

            }   //using _HKRoot - Ende

        }
    }
}
