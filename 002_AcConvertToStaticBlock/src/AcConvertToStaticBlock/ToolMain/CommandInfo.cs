/*
 * Describes one command for loading and the ribbon: its name, the command string, a description,
 * whether it gets a ribbon button, and an icon kept as BMP-encoded bytes. The constructors differ
 * only in which values they are given. Name and description default to the command string when
 * omitted. The icon comes either from a passed Bitmap or, in the constructors that take a
 * description but no Bitmap, from the cmdIcon resource. With the two-argument constructor
 * ImageData stays null.
 */
using System.Windows;
using System.Drawing;
using System.IO;

using Autodesk.Windows;

namespace AcConvertToStaticBlock.ToolMain
{
    class CommandInfo
    {
        private string _Name;
        private string _Command;
        private string _Description;
        private bool _CreateRibbonButton;
        private byte[] _ImageData;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Example: Description "Convert" and Command "CNV" give -&gt; Convert: "CNV" with the
        /// quotes.
        /// </summary>
        public string LoadMessage
        {
            get { return "-> " + _Description + ": \"" + _Command + "\""; }
        }

        public bool CreateRibbonButton
        {
            get { return _CreateRibbonButton; }
            set { _CreateRibbonButton = value; }
        }

        public byte[] ImageData
        {
            get { return _ImageData; }
            set { _ImageData = value; }
        }

        /// <summary>
        /// Name and description both take the command string, and ImageData stays null.
        /// </summary>
        public CommandInfo(string _cmd, bool _CreateButton)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;

            _CreateRibbonButton = _CreateButton;
        }

        public CommandInfo(string _cmd, bool _CreateButton, Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;

            _CreateRibbonButton = _CreateButton;

            // The bitmap is encoded as BMP into a byte array, so only the bytes are kept, not the
            // Bitmap object.
            MemoryStream _strm = new MemoryStream();
            _img.Save(_strm, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _strm.ToArray();
        }

        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            SetEmptyImage();
        }

        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton, Bitmap _img)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            MemoryStream _strm = new MemoryStream();
            _img.Save(_strm, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _strm.ToArray();
        }

        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            SetEmptyImage();
        }

        public CommandInfo(string _cmd, string _beschreibung, string _name, bool _CreateButton, Bitmap _img)
        {
            _Name = _name;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;

            MemoryStream _strm = new MemoryStream();
            _img.Save(_strm, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _strm.ToArray();
        }

        /// <summary>
        /// Fills ImageData with the cmdIcon resource, encoded as BMP the same way as a passed
        /// Bitmap.
        /// </summary>
        private void SetEmptyImage()
        {
            Bitmap _bmp = global::AcConvertToStaticBlock.Properties.Resources.cmdIcon;
            MemoryStream _strm = new MemoryStream();
            _bmp.Save(_strm, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _strm.ToArray();
        }
    }
}
