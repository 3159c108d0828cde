using System;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace ElroLor.Tools.DXF2Layout
{
    /// <summary>
    /// Supplies one tab of the AutoCAD Options dialog and reports each dialog button press on the
    /// command line.
    /// </summary>
    public class OptionDialogLoader
    {
        private const string _Company = "Sample Vendor Ltd";

        private const string _AppName = "Dxf2Layout";

        private System.Collections.Generic.List<string> _Commands = new System.Collections.Generic.List<string>();
        /// <summary>
        /// One control instance is kept for the session, so values entered on the tab survive
        /// closing and reopening Options.
        /// </summary>
        private static DXF2LayoutOptionsDialog _uc;

        #region CallBacks

        // When the user clicks the Apply button in the AutoCAD Options tabbed dialog, the code executed in the callback 
        // executes at a high pending request priority and therefore it is possible that commands added to the command queue 
        // may either be flushed or executed before the modal dialog has completed running its message pumping loop.
        // Hence we are writing the results to the command line.
        private static void ButtonPressedMessage(string name)
        {
            // Writes nothing when no document is active, since there is then no Editor to write
            // to.
            Document doc =
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (doc == null)
                return;
            Editor ed = doc.Editor;
            ed.WriteMessage(name + " button pressed.\n");
        }

        private static void ShowSettings()
        {
            if (_uc != null)
            {
                 Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
                if (doc == null)
                    return;
                Editor ed = doc.Editor;
                // The placeholders are written literally because no arguments are passed to format
                // them.
                ed.WriteMessage("Settings were: checkbox contains {0}, combobox contains {1}\n");
            }
        }

        private static void OnOK()
        {
            // Settings are stored before the message so the command-line output follows the saved
            // state.
            OptionsDlg_SetSettings();
            ButtonPressedMessage("OK");
            ShowSettings();
        }

        private static void OnCancel()
        {
            OptionsDlg_SetSettings();
            ButtonPressedMessage("Cancel");
        }
        private static void OnHelp()
        {
        }

        private static void OnApply()
        {
            OptionsDlg_SetSettings();
            ButtonPressedMessage("Apply");
            ShowSettings();
        }
        #endregion
        // Methods for the Options dialog

        private static void OptionsDlg_SetSettings()
        {
        }

        // Called when the modal AutoCAD Options dialog is displaying
        public static void Application_DisplayingOptionDialog(System.Object sender, TabbedDialogEventArgs e)
        {
            // Created lazily on first display and reused afterwards, so the same control is handed
            // to every new tab extension.
            if (_uc == null)
            {
                _uc = new DXF2LayoutOptionsDialog();
            }

            TabbedDialogExtension tde =
                new TabbedDialogExtension(
                    (System.Windows.Forms.Control)_uc,
                    new TabbedDialogAction(OnOK),
                    new TabbedDialogAction(OnCancel),
                    new TabbedDialogAction(OnHelp),
                    new TabbedDialogAction(OnApply));

            // The tab caption is the application name.
            e.AddTab(_AppName, tde);
        }
    }
}
