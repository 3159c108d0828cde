/*
 * Holds the data for one command: the command string, a display name and description, whether a
 * ribbon button is wanted, and the button image as BMP bytes. Constructors copy the command string
 * into the name and description when those are not given. A supplied Bitmap is converted to BMP
 * bytes through a MemoryStream. Overloads that take a description but no bitmap fall back to the
 * cmdIcon resource. LoadMessage builds the text line describing the command.
 */
using System;
using System.IO;

namespace AcElreVexTools.ToolMain
{
    class CommandInfo
    {
        #region member variables
        String _Name;
        String _Command;
        String _Description;
        bool _CreateRibbonButton;
        /// <summary>
        /// Image kept as BMP-encoded bytes produced by Bitmap.Save, not as a Bitmap object.
        /// </summary>
        byte[] _ImageData;
        #endregion

        #region properties

        public String Name
        {
            set { _Name = value; }
            get { return _Name; }
        }
        public String Command
        {
            set { _Command = value; }
            get { return _Command; }
        }
        public String Description
        {
            set { _Description = value; }
            get { return _Description; }
        }
        /// <summary>
        /// Example: description "Blöcke entsperren" and command "BLKUNLOCK" give -&gt; Blöcke
        /// entsperren: "BLKUNLOCK".
        /// </summary>
        public String LoadMessage
        {
            get { return "-> " + _Description + ": \"" + _Command + "\""; }
        }
        public bool CreateRibbonButton
        {
            set { _CreateRibbonButton = value; }
            get { return _CreateRibbonButton; }
        }
        public byte[] ImageData
        {
            set { _ImageData = value; }
            get { return _ImageData; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// No image is assigned here, so ImageData stays null unless it is set through the
        /// property.
        /// </summary>
        public CommandInfo(String _cmd, bool _CreateButton)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
        }
        /// <summary>
        /// Name and Description both take the command string. The bitmap is written as BMP into a
        /// memory stream, and the resulting bytes are kept.
        /// </summary>
        public CommandInfo(String _cmd, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
            
            System.IO.MemoryStream _ms = new System.IO.MemoryStream();
            _img.Save(_ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }

        public CommandInfo(String _cmd, String _beschreibung, bool _CreateButton)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            SetEmptyImage();
        }
        public CommandInfo(String _cmd, String _beschreibung, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            System.IO.MemoryStream _ms = new System.IO.MemoryStream();
            _img.Save(_ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }

        public CommandInfo(String _cmd, String _beschreibung, String _name, bool _CreateButton)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            SetEmptyImage();
        }
        public CommandInfo(String _cmd, String _beschreibung, String _name, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            System.IO.MemoryStream _ms = new System.IO.MemoryStream();
            _img.Save(_ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }
        #endregion

        /// <summary>
        /// Called by the overloads that take a description but no bitmap, so those always end up
        /// with the cmdIcon image bytes.
        /// </summary>
        private void SetEmptyImage()
        {
            System.Drawing.Bitmap _img = Properties.Resources.cmdIcon;
            System.IO.MemoryStream _ms = new System.IO.MemoryStream();
            _img.Save(_ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _ms.ToArray();
        }
    }
}
