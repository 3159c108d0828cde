/*
 * Chooses the language of the plug-in's resource strings from AutoCAD's product locale: any
 * culture whose name starts with de, such as de-AT, switches both resource classes to German,
 * every other locale to US English.
 */
using System;
using System.Globalization;
using Autodesk.AutoCAD.Runtime;

namespace AcRemoveApplications.ToolMain
{
    class LanguageHandling
    {
        internal static void SetCurrentLanguageRessources()
        {
            CultureInfo _ci = new CultureInfo(SystemObjects.DynamicLinker.ProductLcid);
            if (_ci.Name.ToUpper().StartsWith("DE"))
            {
                AcRemoveApplications.Resources.Res.Culture = CultureInfo.CreateSpecificCulture("de");
                AcRemoveApplications.PrisaLor.CommonRes.Culture = CultureInfo.CreateSpecificCulture("de");
            }
            else
            {
                AcRemoveApplications.Resources.Res.Culture = CultureInfo.CreateSpecificCulture("en-US");
                AcRemoveApplications.PrisaLor.CommonRes.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }
        }
    }
}
