/*
 * Picks the culture for two resource classes from the host's product locale id: German for any
 * locale whose name starts with DE, and US English otherwise. AutoCADversion holds a fixed version
 * string.
 */
using System;
using System.Globalization;

using Cad = Autodesk.AutoCAD.ApplicationServices.Application;
using RuntimeEx = Autodesk.AutoCAD.Runtime;

namespace LannoFen.ToolMain
{
    public static class AutoCADversion
    {
        public const string Version = "R19.000";
    }

    class LanguageHandling
    {
        internal static void SetCurrentLanguageRessources()
        {
            // PrimaryLanguage
            System.Globalization.CultureInfo _cInfo = new CultureInfo(RuntimeEx.SystemObjects.DynamicLinker.ProductLcid);

            // ToUpper makes the prefix check case-insensitive, so a name such as "de-DE" or
            // "de-AT" selects German.
            if (_cInfo.Name.ToUpper().StartsWith("DE"))
            {
                Resources.Res.Culture = CultureInfo.CreateSpecificCulture("de");
                PrisaLor.CommonRes.Culture = CultureInfo.CreateSpecificCulture("de");
            }
            else
            {
                Resources.Res.Culture = CultureInfo.CreateSpecificCulture("en-US");
                PrisaLor.CommonRes.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }

        }
    }


}
