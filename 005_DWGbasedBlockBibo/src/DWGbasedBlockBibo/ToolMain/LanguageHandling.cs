/*
 * Picks German or English resources from the AutoCAD product language. A culture name starting
 * with DE, such as de-AT, sets both Resources.Res and Lizenz.CommonRes to de-DE; any other
 * language sets both to en-US.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace DWGbasedBlockBibo.ToolMain
{
    class LanguageHandling
    {

        internal static void SetCurrentLanguageRessources()
        {
            System.Globalization.CultureInfo _sysCulture = new System.Globalization.CultureInfo(SystemObjects.DynamicLinker.ProductLcid);

            // ToUpper makes the prefix check case-insensitive.
            if (_sysCulture.Name.ToUpper().StartsWith("DE"))
            {
                Resources.Res.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
                Lizenz.CommonRes.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
                
            }
            else
            {
                Resources.Res.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
                Lizenz.CommonRes.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            }
        }

    }
}
