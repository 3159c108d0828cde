/*
 * Describes one command for display: its command string, a display name, a description, whether a
 * ribbon button should be created, and an icon stored as BMP-encoded bytes. The constructors
 * differ only in which of these values they receive, and a missing name or description falls back
 * to the command string. A bitmap passed in is encoded to BMP bytes during construction. The
 * overloads that take a description but no bitmap use the cmdIcon resource, while the two-argument
 * overload leaves ImageData null.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;


namespace SYDEFEN.ToolMain
{
    class CommandInfo
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private string _Command;
        public string Command
        {
            get { return _Command; }
            set { _Command = value; }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        /// <summary>
        /// Builds a line such as -&gt; Palette anzeigen: "CP-Palette" for Description "Palette
        /// anzeigen" and Command "CP-Palette". A null field appears as empty text.
        /// </summary>
        public string LoadMessage
        {
            get 
            {
                return "-> " + _Description + ": \"" + _Command + "\"";
            }
        }

        private bool _CreateRibbonButton;
        public bool CreateRibbonButton
        {
            get { return _CreateRibbonButton; }
            set { _CreateRibbonButton = value; }
        }

        /// <summary>
        /// Holds the BMP-encoded icon bytes. It is null only when the (command, flag) constructor
        /// was used and the setter was never called.
        /// </summary>
        private byte[] _ImageData;
        public byte[] ImageData
        {
            get { return _ImageData; }
            set { _ImageData = value; }
        }

        //Konstruktoren-----------------------------------------------------
        public CommandInfo(string _cmd, bool _CreateButton)
        {
            // This overload sets no image, so ImageData stays null, unlike the overloads that take
            // a description.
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

            // The bitmap is written as BMP into a memory stream, and ToArray copies the whole
            // buffer regardless of the stream position. A null bitmap throws here.
            MemoryStream _mystream = new MemoryStream();
            _img.Save(_mystream, ImageFormat.Bmp);

            _ImageData = _mystream.ToArray();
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

            MemoryStream _mystream = new MemoryStream();
            _img.Save(_mystream, ImageFormat.Bmp);
            _ImageData = _mystream.ToArray();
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
            
            MemoryStream _mystream = new MemoryStream();
            _img.Save(_mystream, ImageFormat.Bmp);
            
            _ImageData = _mystream.ToArray();
        }

        //---------------------------------------------------------------------

        private void SetEmptyImage()
        {
            // Encodes the shared cmdIcon resource the same way as a passed bitmap, so every
            // overload that has a description but no bitmap still gets a default icon.
            Bitmap _img = SYDEFEN.Properties.Resources.cmdIcon;

            MemoryStream _mystream = new MemoryStream();
            _img.Save(_mystream, ImageFormat.Bmp);
            
            _ImageData = _mystream.ToArray();
        }
    }
}
