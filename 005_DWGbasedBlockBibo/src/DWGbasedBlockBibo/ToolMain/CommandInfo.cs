/*
 * Describes one command for registration or a ribbon button: its name, command string and
 * description, whether a button is wanted, and an icon kept as BMP-encoded bytes. The constructors
 * differ by which of these they receive. A missing name or description falls back to the command
 * string.
 */
namespace DWGbasedBlockBibo.ToolMain
{
    using DWGbasedBlockBibo.Properties;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    internal class CommandInfo
    {
        private string _Name;
        private string _Command;
        private string _Description;
        private bool _CreateRibbonButton;
        /// <summary>
        /// BMP bytes of the icon. The two-argument constructor sets none, so ImageData stays null
        /// there; the other constructors without a bitmap use the cmdIcon resource.
        /// </summary>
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
        /// Built on each read. A description of Blocklibrary and a command of _Blocklibrary give
        /// -&gt; Blocklibrary: "_Blocklibrary".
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
        
        public CommandInfo(string _cmd, bool _CreateButton)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;
            
        }
        /// <summary>
        /// The bitmap is encoded to BMP in memory and only the resulting bytes are kept.
        /// </summary>
        public CommandInfo(string _cmd, bool _CreateButton, Bitmap _img)
        {
            _Command = _cmd;
            _Description = _cmd;
            _Name = _cmd;
            _CreateRibbonButton = _CreateButton;

            MemoryStream ms = new MemoryStream();
            _img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = ms.ToArray();

        }

        /// <summary>
        /// _beschreibung becomes the description, while the name and the command both take _cmd.
        /// </summary>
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

            MemoryStream ms = new MemoryStream();
            _img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = ms.ToArray();
        }

        /// <summary>
        /// Only this constructor and the next one set a name that differs from the command.
        /// </summary>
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

            MemoryStream ms = new MemoryStream();
            _img.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = ms.ToArray();
            
        }

        /// <summary>
        /// Encodes the cmdIcon resource as BMP bytes and uses it as the default icon.
        /// </summary>
        private void SetEmptyImage()
        {

            Bitmap _emptyIMG = Resources.cmdIcon;

            MemoryStream ms = new MemoryStream();
            _emptyIMG.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = ms.ToArray();

        }
    }
}
