using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using SF = System.Security.Cryptography;
using AcLockDrawing.PrisaLor;

namespace AcLockDrawing.ToolMain
{
    /// <summary>
    /// AutoCAD commands of this plugin. The lock and unlock commands run only when the license flag
    /// is set, and otherwise show the license error.
    /// </summary>
    public class Commands
    {
        #region
        /// <summary>
        /// Eintrag im ACAD-CommandStack entfernen
        /// </summary>
        [CommandMethod("Unregister-AcLockDrawing")]
        public void UNREGISTER()
        {
            // Removes the demand-loading registration for this plugin.
            RegistryUpdate.UnregisterForDemandLoading();
        }
        /// <summary>
        /// Aufruf der Lizenz-Info-Dialog
        /// </summary>
        [CommandMethod("LizenzInfo-AcLockDrawing")]
        public void LizenzInfo()
        {
            PrisaLor.License.showLicenseInfo("AcLockDrawing");
        }

        [CommandMethod("AcLockDrawing")]
        public void cmdCommand()
        {
            // The license flag is checked on every call, not once at load.
            if (mInitialize._IsLizensiert == true)
            {
                Tool.LockDrawing();
            }
            else
            {
                PrisaLor.License.showLicenseError("AcLockDrawing");
                return;
            }
        }
        
        [CommandMethod("AcLockDrawing-Batch")]
        public void cmdBatchCommand()
        {
            if (mInitialize._IsLizensiert == true)
            {
                // The batch variant hands off to BatchTool instead of the interactive Tool
                // methods.
                BatchTool.LockDrawingBatch(true);
            }
            else
            {
                PrisaLor.License.showLicenseError("AcLockDrawing");
                return;
            }
        }

        [CommandMethod("AcUnlockDrawing")]
        public void cmdunlockCommand()
        {
            if (mInitialize._IsLizensiert == true)
            {
                Tool.UnlockDrawing();
            }
            else
            {
                PrisaLor.License.showLicenseError("AcLockDrawing");
                return;
            }
        }
        
        [CommandMethod("AcUnlockDrawing-Batch")]
        public void cmdUnlockBatchCommand()
        {
            if (mInitialize._IsLizensiert == true)
            {
                BatchTool.UnlockDrawingBatch(true);
            }
            else
            {
                PrisaLor.License.showLicenseError("AcLockDrawing");
                return;
            }
        }
        
        #endregion

    }
    /// <summary>
    /// Describes one command for listing and for an optional ribbon button. The icon is kept as BMP
    /// bytes, not as a Bitmap.
    /// </summary>
    internal class CommandInfo
    {
        #region Class-Properties
        private string _Name;
        /// <summary>Name des Commandos (bspw. für Ribbon oder andere Aufrufe.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Command;
        /// <summary>Makro-Name des Commandos.
        /// </summary>
        public string Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        private string _Description;
        /// <summary>Beschreibung zum Commando für das Kommandfenster
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Meldung im Kommandfenster zum hinzugefügten Kommando
        /// </summary>
        public string LoadMessage
        {
            // For example, Description "Sperren" and Command "AcLockDrawing" give: -> Sperren:
            // "AcLockDrawing".
            get { return "-> " + _Description + ": \"" + _Command + "\""; }
        }

        private bool _CreateRibbonButton;
        /// <summary>True wenn entsprechender RibbonButton angelegt werden soll falls dieser noch nicht exisitert.
        /// </summary>
        public bool CreateRibbonButton
        {
            get { return _CreateRibbonButton; }
            set { _CreateRibbonButton = value; }
        }

        private byte[] _ImageData;
        /// <summary>Image/Icon das der RibbonButton haben soll.
        /// </summary>
        public byte[] ImageData
        {
            get { return _ImageData; }
            set { _ImageData = value; }
        }
        #endregion

        #region Standard-Konstruktoren
        /// <summary>Konstruktor mit dem eine CommandInfo-Class definiert wird.
        /// </summary>
        /// <param name="_cmd">[String] Makro-/Command-Name (in Autocad muss das dann |VBMakro:cmd_Command|<EingabeTaste> für den Aufruf sein)
        /// </param>
        /// <param name="_CreateButton">[Boolean] True, wenn ein Ribbon-Button angelegt werden soll.
        /// </param>
        public CommandInfo(string _cmd, bool _CreateButton)
        {
            // This is the only constructor that leaves ImageData null. Every other constructor
            // sets an image.
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
        }

        /// <summary>Konstruktor mit dem eine CommandInfo-Class definiert wird.
        /// </summary>
        /// <param name="_cmd">[String] Makro-/Command-Name (in Autocad muss das dann |VBMakro:cmd_Command|<EingabeTaste> für den Aufruf sein)
        /// </param>
        /// <param name="_CreateButton">[Boolean] True, wenn ein Ribbon-Button angelegt werden soll.
        /// </param>
        /// <param name="_img">[Bitmap] Bild/Icon für den Ribbon-Button
        /// </param>
        public CommandInfo(string _cmd, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
            // The bitmap is serialized to BMP bytes. The caller keeps ownership of _img.
            System.IO.MemoryStream str = new System.IO.MemoryStream();
            _img.Save(str, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = str.ToArray();
        }

        /// <summary>Konstruktor mit dem eine CommandInfo-Class definiert wird.
        /// </summary>
        /// <param name="_cmd">[String] Makro-/Command-Name (in Autocad muss das dann |VBMakro:cmd_Command|<EingabeTaste> für den Aufruf sein)
        /// </param>
        /// <param name="_beschreibung">[String] Beschreibung zum Kommando dass dann im AutoCAD-Komandozeilen-Fenster bzw. ComboBox auftaucht.
        /// </param>
        /// <param name="_CreateButton">[Boolean] True, wenn ein Ribbon-Button angelegt werden soll.
        /// </param>
        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton)
        {
            // Without a separate name, the command string also serves as Name.
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            // Falls back to the default command icon from the resources.
            SetEmptyImage();
        }

        /// <summary>Konstruktor mit dem eine CommandInfo-Class definiert wird.
        /// </summary>
        /// <param name="_cmd">[String] Makro-/Command-Name (in Autocad muss das dann |VBMakro:cmd_Command|<EingabeTaste> für den Aufruf sein)
        /// </param>
        /// <param name="_beschreibung">[String] Beschreibung zum Kommando dass dann im AutoCAD-Komandozeilen-Fenster bzw. ComboBox auftaucht.
        /// </param>
        /// <param name="_CreateButton">[Boolean] True, wenn ein Ribbon-Button angelegt werden soll.
        /// </param>
        /// <param name="_img">[Bitmap] Bild/Icon für den Ribbon-Button
        /// </param>
        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            System.IO.MemoryStream str = new System.IO.MemoryStream();
            _img.Save(str, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = str.ToArray();
        }

        /// <summary>Konstruktor mit dem eine CommandInfo-Class definiert wird.
        /// </summary>
        /// <param name="_cmd">[String] Makro-/Command-Name (in Autocad muss das dann |VBMakro:cmd_Command|<EingabeTaste> für den Aufruf sein)
        /// </param>
        /// <param name="_beschreibung">[String] Beschreibung zum Kommando dass dann im AutoCAD-Komandozeilen-Fenster bzw. ComboBox auftaucht.
        /// </param>
        /// <param name="_name">[String] Name des Ribbon-Buttons und des RibbonPanels falls diese noch nicht vorhanden sind.
        /// </param>
        /// <param name="_CreateButton">[Boolean] True, wenn ein Ribbon-Button angelegt werden soll.
        /// </param>
        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton)
        {
            // Name is set separately here and is used for the ribbon button and panel.
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            SetEmptyImage();
        }

        /// <summary>Konstruktor mit dem eine CommandInfo-Class definiert wird.
        /// </summary>
        /// <param name="_cmd">[String] Makro-/Command-Name (in Autocad muss das dann |VBMakro:cmd_Command|<EingabeTaste> für den Aufruf sein)
        /// </param>
        /// <param name="_beschreibung">[String] Beschreibung zum Kommando dass dann im AutoCAD-Komandozeilen-Fenster bzw. ComboBox auftaucht.
        /// </param>
        /// <param name="_name">[String] Name des Ribbon-Buttons und des RibbonPanels falls diese noch nicht vorhanden sind.
        /// </param>
        /// <param name="_CreateButton">[Boolean] True, wenn ein Ribbon-Button angelegt werden soll.
        /// </param>
        /// <param name="_img">[Bitmap] Bild/Icon für den Ribbon-Button
        /// </param>
        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            System.IO.MemoryStream str = new System.IO.MemoryStream();
            _img.Save(str, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = str.ToArray();
        }

        private void SetEmptyImage()
        {
            // Default icon shared by all constructors that take no bitmap and call this method.
            System.Drawing.Bitmap _img = AcLockDrawing.Properties.Resources.cmdIcon;
            System.IO.MemoryStream str = new System.IO.MemoryStream();
            _img.Save(str, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = str.ToArray();
        }
        #endregion
    }
}
