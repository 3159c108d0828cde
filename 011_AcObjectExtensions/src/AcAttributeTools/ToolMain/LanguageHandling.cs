/*
 * Chooses at run time which culture the Res and CommonRes resource classes use for messages. It
 * reads the host application's registry product root key through reflection, takes the last
 * segment of that path, and sets both classes to de-DE when the segment starts with "DE" and to
 * en-US otherwise. Resource lookups made before this call keep whatever culture the two classes
 * had.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using Teigha.DatabaseServices;
using System.Globalization;
using AcAttributeTools.Resources;
using AcAttributeTools.Lizenz;

namespace AcAttributeTools.ToolMain
{
    class LanguageHandling
    {
        /// <summary>
        /// Sprachdatei des Ressoursen Managers setzen
        /// </summary>
        internal static void SetCurrentLanguageRessources()
        {
            // check at runtime which culture should be used for Messages, Messageboxes
            // rather than beeing chosen at the build of the product
            string BCRegPath = "";

            // The property is probed by reflection because the current host services type may not
            // expose RegistryProductRootKey; MachineRegistryProductRootKey is the fallback, and if
            // neither exists GetProperty returns null and the call throws.
            if (Teigha.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                BCRegPath = Teigha.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Teigha.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            else
            {
                BCRegPath = Teigha.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Teigha.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }


            // A path such as "A\B\DEU" splits into three segments and its last one, "DEU", selects
            // German; an empty path gives one empty segment and so English.
            string[] bcRegList = BCRegPath.Split('\\');

            CultureInfo currentLoca;
            currentLoca = new CultureInfo("de-DE");

            if (!bcRegList.Last().ToUpper().StartsWith("DE"))
            {
                currentLoca = new CultureInfo("en-US");
            }

            #region Set Current Language Resources

            // currentLoca can only be de-DE or en-US here, so the final else branch serves only as
            // a default.
            if (currentLoca.Name.ToUpper().StartsWith("DE"))
            {
                Res.Culture = CultureInfo.CreateSpecificCulture("de-DE");
                CommonRes.Culture = CultureInfo.CreateSpecificCulture("de-DE");
            }
            else if (currentLoca.Name.ToUpper().StartsWith("EN"))
            {
                Res.Culture = CultureInfo.CreateSpecificCulture("en-US");
                CommonRes.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }
            else
            {
                Res.Culture = CultureInfo.CreateSpecificCulture("en-US");
                CommonRes.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }

            #endregion
        }
    }
}
