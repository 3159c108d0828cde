using System;
using System.Linq;

using System.IO;
using System.Windows.Forms;

using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;
using System.Drawing;

namespace AcImageInsertAsOLE.ToolMain
{
    /// <summary>
    /// Basisklasse für Kommandos und LISP-Funktionen
    /// </summary>
    class CommandInfo
    {
        private string _Name;
        private string _Command;
        private string _Description;
        private bool _CreateRibbonButton;
        private Byte[] _ImageData;

        /// <summary>
        /// Name = UniqueName für AutoCAD - kann von Command differieren
        /// ist der Name der (Ribbon)Tab-Registerkarte
        /// </summary>
        public string Name { get { return _Name; } set { _Name = value; } }
        /// <summary>
        /// Programmaufruf der zu ladenden Kommandos 
        /// </summary>
        public string Command { get { return _Command; } set { _Command = value; } }
        /// <summary>
        /// Beschreibung des Kommandos ist der Ribbon.Title des Command-Buttons
        /// </summary>
        public string Description { get { return _Description; } set { _Description = value; } }
        /// <summary>
        /// Example: Description "Bild" and Command "Cmd" give -&gt; Bild: "Cmd".
        /// </summary>
        public string LoadMessage { get { return "-> " + _Description + ": \"" + _Command + "\""; } }
        /// <summary>
        /// Registerkarte wird im Ribbon erzeugt
        /// </summary>
        public bool CreateRibbonButton { get { return _CreateRibbonButton; } set { _CreateRibbonButton = value; } }
        /// <summary>
        /// Grafik für den Button im Ribbon
        /// </summary>
        public Byte[] ImageData { get { return _ImageData; } set { _ImageData = value; } }
        /// <summary>
        /// Konstruktor mit Deklarationen für Aufrufkommando, Namen, Beschreibung und Ribbon-Element
        /// </summary>
        public CommandInfo(string _cmd, bool _CreateButton)
        {
            // With the command as the only text, Name and Description repeat it.
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
        }
        /// <summary>
        /// Konstruktor mit Deklarations für Aufrufkommando, Namen, Beschreibung und Ribbon-Element
        /// </summary>
        public CommandInfo(string _cmd, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
            // The icon is kept as BMP-encoded bytes rather than as a Bitmap.
            System.IO.MemoryStream _myMemStr = new MemoryStream();
            _img.Save(_myMemStr, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _myMemStr.ToArray();
        }
        /// <summary>
        /// Konstruktor mit Deklarationen für Aufrufkommando, Namen, Beschreibung und Ribbon-Element
        /// </summary>
        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            // Without an explicit image, the resource icon cmdIcon is used.
            SetEmptyImage();
        }
        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            System.IO.MemoryStream _myMemStr = new MemoryStream();
            _img.Save(_myMemStr, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _myMemStr.ToArray();
        }
        /// <summary>
        /// Only this overload and the next one let Name differ from Command.
        /// </summary>
        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            SetEmptyImage();
        }
        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            System.IO.MemoryStream _myMemStr = new MemoryStream();
            _img.Save(_myMemStr, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _myMemStr.ToArray();
        }
        private void SetEmptyImage()
        {
            // Default button image; stored in the same BMP byte form as the explicit icons.
            System.Drawing.Bitmap _img = Properties.Resources.cmdIcon;
            System.IO.MemoryStream _myMemStr = new MemoryStream();
            _img.Save(_myMemStr, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _myMemStr.ToArray();
        }
    }
}
