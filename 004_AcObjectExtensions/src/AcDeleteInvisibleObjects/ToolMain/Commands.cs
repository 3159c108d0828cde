/*
 * Registers the tool's AutoCAD commands and one LISP function. Three methods, cmdCommand,
 * cmdBatchCommand and cmdCreateStandardConfig, check mInitialize._IsLizensiert and show a license
 * error through PrisaLor.License when it is false. Once licensed, the interactive command hands
 * over to Tool.RunTool(false, false). The LISP function classifies its argument list purely by
 * length and by the type code of each item, walking an if/else-if chain where the first match
 * wins. From the matching shape it reads an entity name, a layer name, a color and up to two
 * flags, with colors given as text matched against English and German keywords.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

//Microsoft
using Microsoft.Win32;

//AutoCADApplication
using Autodesk.AutoCAD.ApplicationServices;
using autoApp = Autodesk.AutoCAD.ApplicationServices.Application;
//AutoCADDBObjects etc.
using Autodesk.AutoCAD.DatabaseServices;
//Bearbeitung von Standard-AutoCAD-Tabellen (LAYER, ... )
using Autodesk.AutoCAD.Colors;
using Tables = Autodesk.AutoCAD.DatabaseServices;

//AutocadMathe 
using Autodesk.AutoCAD.Geometry;
using Rectangle = Autodesk.AutoCAD.Geometry.Rectangle3d;
using Line = Autodesk.AutoCAD.Geometry.Line3d;


//Mengen(Teile)Auswahl etc. pp
using Autodesk.AutoCAD.EditorInput;
using Rectangle2D = Autodesk.AutoCAD.EditorInput.PromptPointResult;

//Autocad Sperrfunktionen für Dokumente
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Windows.Data;

using RegAsm = System.Runtime.InteropServices.RegistrationServices;

using System.Windows.Forms;


using mInitialize = AcDeleteInvisibleObjects.ToolMain.mInitialize;


namespace AcDeleteInvisibleObjects.ToolMain
{
    /// <summary>
    /// AutoCAD finds the CommandMethod-marked instance methods and the static LispFunction method
    /// here by their attributes.
    /// </summary>
    public class Commands
    {

        [CommandMethod("Unregister-AcDeleteInvisibleObjects")]
        public void UNREGISTER()
        {
            // Forwards to RegistryUpdate.UnregisterForDemandLoading without a license check.
            RegistryUpdate.UnregisterForDemandLoading();
        }


        [CommandMethod("LizenzInfo-AcDeleteInvisibleObjects")]
        public void LizenzInfo()
        {
            // Not license-gated either; it passes the tool name to showLicenseInfo.
            AcDeleteInvisibleObjects.PrisaLor.License.showLicenseInfo("AcDeleteInvisibleObjects");
        }

        [CommandMethod("AcDeleteInvisibleObjects")]
        public void cmdCommand()
        {
            // Without a license the tool never runs, and the error dialog is shown instead.
            if (mInitialize._IsLizensiert)
            {
                // This overload refreshes settings and init state before cleaning mInitialize._db;
                // see Tool.RunTool.
                Tool.RunTool(false, false);
            }
            else
            {
                AcDeleteInvisibleObjects.PrisaLor.License.showLicenseError("AcDeleteInvisibleObjects");
            }
        }

        /// <summary>
        /// Shows the license error when mInitialize._IsLizensiert is false; when licensed it
        /// returns without further action.
        /// </summary>
        public void cmdBatchCommand()
        {
            if (!mInitialize._IsLizensiert)
            {
                AcDeleteInvisibleObjects.PrisaLor.License.showLicenseError("AcDeleteInvisibleObjects");
            }
        }

        [CommandMethod("AcDeleteInvisibleObjects-CreateStandardConfig")]
        public void cmdCreateStandardConfig()
        {
            if (mInitialize._IsLizensiert)
            {
                // The instance is not stored, so any effect of this command comes from the
                // ConfigTemplate constructor.
                ConfigTemplate _ConfigTemplate = new ConfigTemplate(true);
            }
            else
            {
                AcDeleteInvisibleObjects.PrisaLor.License.showLicenseError("AcDeleteInvisibleObjects");
            }
        }


        /// <summary>
        /// Called from LISP with its arguments packed into a ResultBuffer; the string returned
        /// becomes the LISP result.
        /// </summary>
        [LispFunction("AcDeleteInvisibleObjects-LispFunktion")]

        public static string lspBlockElementsToLayer(ResultBuffer _arg)
        {
            //Erwartete Eingabeparameter
            //[0] Mindestens 1 String = EntityName das manipuliert werden soll
            //[1] Optional 1 String = der Layername,
            //[2] Optional 1 String = LayerFarbe
            //
            //Optional [2] String = Layername , Optional [3] Integer Farbe

            //Rückgabeparameter
            // Leerer String

            string _Retour = "";

            // LISP passes null when the function is called without arguments. Swapping in an empty
            // buffer gives a zero-length array below, which matches no branch.
            if (_arg == null)
            {
                _arg = new ResultBuffer();
            }

            // The type codes compared below are 5005, AutoCAD's LispDataType.Text (a string), and
            // 5003, 5019 and 5021, which are Int16, Nil and T_atom in LispDataTypeXRecord. A
            // single string is taken as the entity name alone. Shapes that fit no branch, such as
            // five arguments or a number first, fall through to the return.
            TypedValue[] _typedValues = _arg.AsArray();

            /*AUFRUFVARIANTEN
             * 
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName")
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername")
             * 
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" T_atom)
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" Bylayer)
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" Byblock)
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" Farbe)
             * 
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" T_atom T_atom)
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" T_atom)
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" Bylayer)
             * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" T_atom "Farbe")
             */

            if (   (_typedValues.Length == 1)
                && (_typedValues[0].TypeCode == 5005))
            {
                /*
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName") 
                 */

                string _EntityName = _typedValues[0].Value.ToString();

            }
            else if (   (_typedValues.Length == 2)
                && (_typedValues[0].TypeCode == 5005 )
                && (_typedValues[1].TypeCode == 5005))
            {
                /*
                 * Aufrufvariante 1
                 * 
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername") 
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                // Two strings give the entity and layer name; -1 is the color kept when none is
                // given.
                string _Layername = _typedValues[1].Value.ToString();
                short _Layerfarbe = -1;

            }
            else if ((_typedValues.Length == 3)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (   (_typedValues[2].TypeCode == 5019)
                    || (_typedValues[2].TypeCode == 5021)))
            {
                /*
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" T_atom)
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                short _Layerfarbe = -1;
                // The third argument is nil or T, and the flag is true only for T, so nil yields
                // false.
                bool _Option = (_typedValues[2].TypeCode == 5021);

            }
            else if ((_typedValues.Length == 3)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (_typedValues[2].TypeCode == 5005))
            {
                /*
                 * Aufrufvariante 2
                 * 
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" Bylayer)
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" Byblock)
                 */
                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                // Here the third argument is a string and is read as a color keyword.
                short _Layerfarbe = -1;

                // ToUpper makes the match case-insensitive, and VONLAYER and VONBLOCK are the
                // German forms. So "bylayer" gives ColorMethod.ByLayer, while text like "red"
                // matches neither and leaves -1.
                if ((_typedValues[2].Value.ToString().ToUpper() == "BYLAYER")
                    || (_typedValues[2].Value.ToString().ToUpper() == "VONLAYER"))
                {
                    _Layerfarbe = (short)ColorMethod.ByLayer;
                }
                // These are separate ifs rather than else-if, but one value can match only one
                // keyword, so at most one assignment happens here.
                if ((_typedValues[2].Value.ToString().ToUpper() == "BYBLOCK")
                    || (_typedValues[2].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                    _Layerfarbe = (short)ColorMethod.ByBlock;
                }
            }
            else if ((_typedValues.Length == 3)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (_typedValues[2].TypeCode == 5003))
            {
                /*
                 * Aufrufvariante 3
                 */
                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                // A numeric third argument is converted to short and used as the color as is,
                // without a range check, so 7 stays 7.
                short _Layerfarbe = Convert.ToInt16(_typedValues[2].Value);

            }
            else if ((_typedValues.Length == 4)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (   (_typedValues[2].TypeCode == 5019)
                    || (_typedValues[2].TypeCode == 5021))
                && (   (_typedValues[3].TypeCode == 5019)
                    || (_typedValues[3].TypeCode == 5021)))
            {
                /*
                 * Aufrufvariante 4
                 * 
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" T_atom T_atom)
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                short _Layerfarbe = -1;
                // Each flag is read from its own position, so T followed by nil gives true and
                // false.
                bool _Option = (_typedValues[2].TypeCode == 5021);
                bool _Option2 = (_typedValues[3].TypeCode == 5021);

            }
            else if ((_typedValues.Length == 4)
                    && (_typedValues[0].TypeCode == 5005)
                    && (_typedValues[1].TypeCode == 5005)
                    && (_typedValues[2].TypeCode == 5005)
                    && (   (_typedValues[3].TypeCode == 5019)
                        || (_typedValues[3].TypeCode == 5021)))
            {
                /*
                 * Aufrufvariante 5
                 * 
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" T_atom)  
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                // Uses the same color-keyword handling as the three-argument string case, with the
                // trailing flag read afterwards.
                short _Layerfarbe = -1;

                if ((_typedValues[2].Value.ToString().ToUpper() == "BYLAYER")
                    || (_typedValues[2].Value.ToString().ToUpper() == "VONLAYER"))
                {
                    _Layerfarbe = (short)ColorMethod.ByLayer;
                }
                if ((_typedValues[2].Value.ToString().ToUpper() == "BYBLOCK")
                    || (_typedValues[2].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                    _Layerfarbe = (short)ColorMethod.ByBlock;
                }

                bool _Option = (_typedValues[3].TypeCode == 5021);

            }
            else if (    (_typedValues.Length == 4)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (_typedValues[2].TypeCode == 5003)
                && (   (_typedValues[3].TypeCode == 5019)
                    || (_typedValues[3].TypeCode == 5021)))
            {

                /*
                 * Aufrufvariante 6
                 */
                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                // A numeric color is followed by a flag, so 3 and T give color 3 and true.
                short _Layerfarbe = Convert.ToInt16(_typedValues[2].Value);
                bool _Option = (_typedValues[3].TypeCode == 5021);
            }
            else if ((_typedValues.Length == 4)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (_typedValues[2].TypeCode == 5005)
                && (_typedValues[3].TypeCode == 5005))
            {
                /*
                 * Aufrufvariante 7
                 * 
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" BYLAYER)   
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" BYBLOCK)  
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" VONLAYER)   
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" "Farbe" VONBLOCK)  
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                // With four strings, both [2] and [3] are checked for keywords, [3] last, so [3]
                // wins when it matches. "BYLAYER" then "VONBLOCK" gives ByBlock; if [3] matches
                // nothing, the result from [2] stays.
                short _Layerfarbe = -1;

                if ((_typedValues[2].Value.ToString().ToUpper() == "BYLAYER")
                    || (_typedValues[2].Value.ToString().ToUpper() == "VONLAYER"))
                {
                    _Layerfarbe = (short)ColorMethod.ByLayer;
                }
                if ((_typedValues[2].Value.ToString().ToUpper() == "BYBLOCK")
                    || (_typedValues[2].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                    _Layerfarbe = (short)ColorMethod.ByBlock;
                }

                if ((_typedValues[3].Value.ToString().ToUpper() == "BYLAYER")
                    || (_typedValues[3].Value.ToString().ToUpper() == "VONLAYER"))
                {
                    _Layerfarbe = (short)ColorMethod.ByLayer;
                }
                if ((_typedValues[3].Value.ToString().ToUpper() == "BYBLOCK")
                    || (_typedValues[3].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                    _Layerfarbe = (short)ColorMethod.ByBlock;
                }
            }
            else if ((_typedValues.Length == 4)
                && (_typedValues[0].TypeCode == 5005)
                && (_typedValues[1].TypeCode == 5005)
                && (   (_typedValues[2].TypeCode == 5019)
                    || (_typedValues[2].TypeCode == 5021))
                && (_typedValues[3].TypeCode == 5005))
            {
                /*
                 * Aufrufvariante 8
                 * 
                 * (AcDeleteInvisibleObjects-LispFunktion "EntityName" "Layername" T_atom "Farbe" )   
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                short _Layerfarbe = -1;
                // Here the flag comes first and the color keyword sits in the last position.
                bool _Option = (_typedValues[2].TypeCode == 5021);

                if ((_typedValues[3].Value.ToString().ToUpper() == "BYLAYER")
                    || (_typedValues[3].Value.ToString().ToUpper() == "VONLAYER"))
                {
                    _Layerfarbe = (short)ColorMethod.ByLayer;
                }
                if ((_typedValues[3].Value.ToString().ToUpper() == "BYBLOCK")
                    || (_typedValues[3].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                    _Layerfarbe = (short)ColorMethod.ByBlock;
                }

            }
            else if ((_typedValues.Length == 4)
                    && (_typedValues[0].TypeCode == 5005)
                    && (_typedValues[1].TypeCode == 5005)
                    && (_typedValues[2].TypeCode == 5003)
                    && (_typedValues[3].TypeCode == 5005))
            {


                /*
                 * Aufrufvariante 9
                 */

                string _EntityName = _typedValues[0].Value.ToString();

                string _Layername = _typedValues[1].Value.ToString();
                // The numeric color is taken first, and a keyword in the last argument overrides
                // it. So 5 then "BYLAYER" gives ByLayer, while 5 then any other text keeps 5.
                short _Layerfarbe = Convert.ToInt16(_typedValues[2].Value);

                if ((_typedValues[3].Value.ToString().ToUpper() == "BYLAYER")
                    || (_typedValues[3].Value.ToString().ToUpper() == "VONLAYER"))
                {
                    _Layerfarbe = (short)ColorMethod.ByLayer;
                }
                if ((_typedValues[3].Value.ToString().ToUpper() == "BYBLOCK")
                    || (_typedValues[3].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                    _Layerfarbe = (short)ColorMethod.ByBlock;
                }

            }

            // _Retour is never reassigned, so every call, matched or not, returns the empty string
            // set at its declaration.
            return _Retour;

        }
    }
}
