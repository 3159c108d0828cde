/*
 * Holds one command's registration data: a display name, the command string, a description, a
 * ribbon-button flag and the button image as BMP-encoded bytes. The constructors differ only in
 * which of these values they take. A missing name or description falls back to the command string.
 * The image comes from a passed bitmap or from the cmdIcon resource, or is left null by the
 * two-argument constructor. LoadMessage builds a status line from the current description and
 * command.
 */
using System.Linq;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace AcRemoveApplications.ToolMain
{
    internal class CommandInfo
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
        public string LoadMessage
        {
            // Built on every read, e.g. description Remove apps and command _X give the text ->
            // Remove apps: "_X" with the command in double quotes.
            get { return "-> " + _Description + ": \"" + _Command + "\""; }
        }

        public bool CreateRibbonButton
        {
            get { return _CreateRibbonButton; }
            set { _CreateRibbonButton = value; }
        }

        /// <summary>
        /// Always BMP-encoded, whatever format the source bitmap had; null only after the
        /// two-argument constructor.
        /// </summary>
        public byte[] ImageData
        {
            get { return _ImageData; }
            set { _ImageData = value; }
        }

        /// <summary>
        /// Name and description both take the command string and no image is set, so ImageData
        /// stays null.
        /// </summary>
        public CommandInfo(string _cmd, bool _CreateButton)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
        }

        /// <summary>
        /// The bitmap is written into a memory stream as BMP and the stream's bytes become the
        /// image; a null bitmap throws at the Save call.
        /// </summary>
        public CommandInfo(string _cmd, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
            MemoryStream strmImg = new MemoryStream();
            _img.Save(strmImg, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = strmImg.ToArray();
        }

        /// <summary>
        /// Name follows the command string; the image is the default icon from SetEmptyImage.
        /// </summary>
        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            SetEmptyImage();
        }

        public CommandInfo(string _cmd, string _beschreibung, bool _CreateButton, System.Drawing.Bitmap _img)
        {
            _Name = _cmd;
            _Command = _cmd;
            _Description = _beschreibung;
            _CreateRibbonButton = _CreateButton;
            MemoryStream strmImg = new MemoryStream();
            _img.Save(strmImg, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = strmImg.ToArray();
        }

        /// <summary>
        /// This constructor and the next are the only ones that let the name differ from the
        /// command string.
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
            MemoryStream strmImg = new MemoryStream();
            _img.Save(strmImg, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = strmImg.ToArray();
        }
        /// <summary>
        /// Encodes the cmdIcon bitmap from the project resources as BMP bytes, the same encoding
        /// used for passed bitmaps, so ImageData has one format wherever it is set.
        /// </summary>
        private void SetEmptyImage()
        {
            System.Drawing.Bitmap newImage = global::AcRemoveApplications.Properties.Resources.cmdIcon;
            MemoryStream _strmMemory = new System.IO.MemoryStream();
            newImage.Save(_strmMemory, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _strmMemory.ToArray();
        }

    }
}
