/*
 * Registers the AutoCAD commands of the add-in and one LISP function. The image, batch and
 * standard-config commands share one gate on ToolMain.mInitialize: an alert while licensing is in
 * progress, the work itself when licensed, and a license error otherwise. The palette, unregister
 * and license-info commands run without that gate. The LISP function sorts its arguments by count
 * and LISP type into fixed patterns of text, flag, color-index and by-layer or by-block values.
 */
using System;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;

using System.Security.Cryptography;


using AcObjectExtensions;



namespace DWGbasedBlockBibo.ToolMain
{
    public class Commands
    {

        // Wichtig!: die Unterstriche sind notwendig, damit die Lokalisierung funktioniert

        [CommandMethod("DWGbasedBlockBibo", "_Unregister-DWGbasedBlockBibo", "cmdDWGbasedBlockBiboUnregister", CommandFlags.Modal)]
        public void UNREGISTER()
        {

            // Removes the add-in's demand-loading registration. The third CommandMethod argument
            // names the resource entry that supplies the localized command name.
            RegistryUpdate.UnregisterForDemandLoading();
            return;
        }

        [CommandMethod("LizenzInfo-DWGbasedBlockBibo")]
        public void LizenzInfo()
        {
            // Shows license details for this tool name. The command has only a global name and no
            // group or localized name.
            DWGbasedBlockBibo.PrisaLor.License.showLicenseInfo("DWGbasedBlockBibo");
        }


        [CommandMethod("DWGbasedBlockBibo", "_Blocklibrary", "cmdDWGbasedBlockBibo", CommandFlags.Modal)]
        public void cmdCommand()
        {

            // Runs without the license gate used by the image, batch and standard-config commands.
            Tool.DT_BlockBasedBibo(false);



        }

        [CommandMethod("DWGbasedBlockBibo", "_BlocklibraryCreateImages", "cmdDWGbasedBlockBiboCreateImages", CommandFlags.Modal)]
        public void cmdDWGbasedBlockBiboCreateImages()
        {
            
            // _LizenzInProgress is tested before _IsLizensiert, so an ongoing license check shows
            // the alert even if the tool is already licensed.
            if (mInitialize._LizenzInProgress)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("DWGbasedBlockBibo" + "\n" + Resources.Res.LicenseInProgress);
            }
            else if (mInitialize._IsLizensiert)
            {
                // Both flags are false: RunTool prepares mInitialize and writes the images from
                // the chosen drawing into the current database.
                Tool.RunTool(false, false);
            }
            else
            {
                PrisaLor.License.showLicenseError("DWGbasedBlockBibo");
            }

        }


        [CommandMethod("DWGbasedBlockBibo", "_DWGbasedBlockBibo-Batch", "cmdDWGbasedBlockBiboBatch", CommandFlags.Modal)]
        public void cmdBatchCommand()
        {

            if (mInitialize._LizenzInProgress)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("DWGbasedBlockBibo" + "\n" + Resources.Res.LicenseInProgress);
            }
            else if (mInitialize._IsLizensiert)
            {
                // false processes the drawings in side databases without writing them back.
                BatchTool.RunToolBatch(false);
            }
            else
            {
                PrisaLor.License.showLicenseError("DWGbasedBlockBibo");

            }
        }


        [CommandMethod("DWGbasedBlockBibo", "_DWGbasedBlockBibo-CreateStandardConfig", "cmdDWGbasedBlockBiboStandardConfig", CommandFlags.Modal)]
        public void cmdCreateStandardConfig()
        {

            if (mInitialize._LizenzInProgress)
            {
                Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog("DWGbasedBlockBibo" + "\n" + Resources.Res.LicenseInProgress);
            }
            else if (mInitialize._IsLizensiert)
            {
                // The ConfigTemplate object is used only for what its constructor does; no
                // reference to it is kept.
                new ConfigTemplate(true);
            }
            else
            {
                PrisaLor.License.showLicenseError("DWGbasedBlockBibo");
            }
        }

        // ###################################################################################
        // EXTENSIONS
        // ###################################################################################
        [LispFunction("DWGbasedBlockBibo-LispFunktion")]
        public static string lspBlockElementsToLayer(ResultBuffer _arg)
        {
            // _ret is not changed below, so every call returns the empty string to LISP.
            string _ret = "";

            // A call without arguments arrives as null. The empty buffer turns it into a
            // zero-length array, which matches no pattern below.
            if (_arg == null)
            {
                _arg = new ResultBuffer();
            }

            // AsArray gives the TypedValues in call order, so _args[0] is the first LISP argument.
            var _args = _arg.AsArray();

            // Patterns are tried in order by argument count and LISP type code, and the else-if
            // chain lets at most one match. Text arguments are read with ToString.
            if (_args.Length == 1 && _args[0].TypeCode == (int)LispDataType.Text)
            {
                string _myArg1 = _args[0].Value.ToString();

                
            }
            else if (_args.Length == 2 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text)
            {

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                
            }
            else if (_args.Length == 3 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && (_args[2].TypeCode == (int)LispDataType.T_atom || _args[2].TypeCode == (int)LispDataType.Nil))
            {
                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                // T_atom maps to true and Nil to false; any other type in this slot fails the
                // pattern.
                bool myArg3 = (_args[2].TypeCode == (int)LispDataType.T_atom);

            }
            else if (_args.Length == 3 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && _args[2].TypeCode == (int)LispDataType.Text)
            {
                // Bezeichnungen und Kombinationen wie vonLayer, vonBlock, bylayer, byBlock

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();

                // The ToUpper comparison is case-insensitive and accepts English and German
                // spellings, so "ByLayer" and "vonlayer" both hit the first branch. Any other text
                // matches neither branch.
                if ((_args[2].Value.ToString().ToUpper() == "BYLAYER") || (_args[2].Value.ToString().ToUpper() == "VONLAYER"))
                {
                }
                else if ((_args[2].Value.ToString().ToUpper() == "BYBLOCK") || (_args[2].Value.ToString().ToUpper() == "VONBLOCK"))
                {
                }
            }
            else if (_args.Length == 3 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && _args[2].TypeCode == (int)LispDataType.Int16)
            {
                // ColorIndex bzw die bekannten Ints übergeben werden

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                // A LISP integer arrives as Int16; Convert.ToInt16 reads it, and it widens to int.
                int _myArg3 = Convert.ToInt16(_args[2].Value);

            }
            else if (_args.Length == 4 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && (_args[2].TypeCode == (int)LispDataType.T_atom || _args[2].TypeCode == (int)LispDataType.Nil) && (_args[3].TypeCode == (int)LispDataType.T_atom || _args[3].TypeCode == (int)LispDataType.Nil))
            {
                // B, S + 2 Schalter Plot und Anzeige

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                bool _myArg3 = (_args[2].TypeCode == (int)LispDataType.T_atom);
                bool _myArg4 = (_args[3].TypeCode == (int)LispDataType.T_atom);

            }
            else if (_args.Length == 4 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && _args[2].TypeCode == (int)LispDataType.Text && _args[3].TypeCode == (int)LispDataType.Text)
            {
                // Farbe und Linientyp werden als Text übergeben = Layer, Block, bylayer, byblock

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();

                // The third and fourth arguments are checked independently. For example, "BYLAYER"
                // with "vonblock" takes the by-layer branch for the third and the by-block branch
                // for the fourth.
                if ((_args[2].Value.ToString().ToUpper() == "BYLAYER") || (_args[2].Value.ToString().ToUpper() == "VONLAYER"))
                {

                }
                else if ((_args[2].Value.ToString().ToUpper() == "BYBLOCK") || (_args[2].Value.ToString().ToUpper() == "VONBLOCK"))
                {

                }

                if ((_args[3].Value.ToString().ToUpper() == "BYLAYER") || (_args[3].Value.ToString().ToUpper() == "VONLAYER"))
                {

                }
                else if ((_args[3].Value.ToString().ToUpper() == "BYBLOCK") || (_args[3].Value.ToString().ToUpper() == "VONBLOCK"))
                {

                }

            }
            else if (_args.Length == 4 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && (_args[2].TypeCode == (int)LispDataType.T_atom || _args[2].TypeCode == (int)LispDataType.Nil) && _args[3].TypeCode == (int)LispDataType.Text)
            {


                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                // The flag sits in the third slot and the text in the fourth, the reverse of the
                // last four-argument pattern.
                bool _myArg3 = (_args[2].TypeCode == (int)LispDataType.T_atom);

                // Linientyp wird als Text übergeben = Layer, Block, bylayer, byblock
                if ((_args[3].Value.ToString().ToUpper() == "BYLAYER") || (_args[3].Value.ToString().ToUpper() == "VONLAYER"))
                {

                }
                else if ((_args[3].Value.ToString().ToUpper() == "BYBLOCK") || (_args[3].Value.ToString().ToUpper() == "VONBLOCK"))
                {

                }

            }
            else if (_args.Length == 4 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && _args[2].TypeCode == (int)LispDataType.Int16 && _args[3].TypeCode == (int)LispDataType.Text)
            {
                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                // The color index comes from an Int16 argument, as in the three-argument index
                // pattern.
                int _myArg3 = Convert.ToInt16(_args[2].Value);

                // Linientyp wird als Text übergeben = Layer, Block, bylayer, byblock
                if ((_args[3].Value.ToString().ToUpper() == "BYLAYER") || (_args[3].Value.ToString().ToUpper() == "VONLAYER"))
                {

                }
                else if ((_args[3].Value.ToString().ToUpper() == "BYBLOCK") || (_args[3].Value.ToString().ToUpper() == "VONBLOCK"))
                {

                }


            }
            else if (_args.Length == 4 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && _args[2].TypeCode == (int)LispDataType.Int16 && (_args[3].TypeCode == (int)LispDataType.T_atom || _args[3].TypeCode == (int)LispDataType.Nil))
            {

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                int _myArg3 = Convert.ToInt16(_args[2].Value);
                bool _myArg4 = (_args[3].TypeCode == (int)LispDataType.T_atom);


            }
            else if (_args.Length == 4 && _args[0].TypeCode == (int)LispDataType.Text && _args[1].TypeCode == (int)LispDataType.Text && _args[2].TypeCode == (int)LispDataType.Text && (_args[3].TypeCode == (int)LispDataType.T_atom || _args[3].TypeCode == (int)LispDataType.Nil))
            {

                string _myArg1 = _args[0].Value.ToString();
                string _myArg2 = _args[1].Value.ToString();
                if ((_args[2].Value.ToString().ToUpper() == "BYLAYER") || (_args[2].Value.ToString().ToUpper() == "VONLAYER"))
                {

                }
                else if ((_args[2].Value.ToString().ToUpper() == "BYBLOCK") || (_args[2].Value.ToString().ToUpper() == "VONBLOCK"))
                {

                }
                // Here the flag comes from the fourth argument but is stored in _myArg3, because
                // the third argument is only compared and not stored.
                bool _myArg3 = (_args[3].TypeCode == (int)LispDataType.T_atom);

            }

            return _ret;


        }

    }
}
