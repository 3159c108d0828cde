/*
 * Picks the resource culture for both string resource classes from the language of the running
 * AutoCAD product. German products get German strings, and all others get US English. It runs once
 * and sets both classes together.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using System.Globalization;
using System.ServiceModel;
using System.Xml.Serialization;
using Autodesk.Windows;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.ToolPalette;
using System.Security.Cryptography;


namespace AcRemoveApplications.ToolMain
{
    class LanguageHandling
    {
        /// <summary>
        /// Loading of the localized Strings.
        /// </summary>
        internal static void SetCurrentLanguageRessources()
        {
            // The culture is built from the product's locale id, not from the Windows user
            // culture.
            CultureInfo printingCultureInfo = new CultureInfo(Autodesk.AutoCAD.Runtime.SystemObjects.DynamicLinker.ProductLcid);
            // Any culture name starting with "DE" counts as German, so de-AT or de-CH also select
            // "de". Every other language falls back to en-US.
            if (printingCultureInfo.Name.ToUpper().StartsWith("DE"))
            {
                Resources.Res.Culture = CultureInfo.CreateSpecificCulture("de");
                AcRemoveApplications.PrisaLor.CommonRes.Culture = CultureInfo.CreateSpecificCulture("de");
            }
            else
            {
                Resources.Res.Culture = CultureInfo.CreateSpecificCulture("en-US");
                AcRemoveApplications.PrisaLor.CommonRes.Culture = CultureInfo.CreateSpecificCulture("en-US");
            }
        }
    }
}
