/*
 * Describes one command for display: its name, command string, description, whether it gets a
 * ribbon button, and an icon stored as BMP bytes. Constructors that omit the name or description
 * copy the command string into them. An icon passed as a Bitmap is re-encoded to BMP. The
 * overloads without a Bitmap call SetEmptyImage to use the cmdIcon resource, except
 * CommandInfo(string, bool), which leaves ImageData null. LoadMessage combines description and
 * command into a one-line load text.
 */
using System.Linq;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace AcDeleteInvisibleObjects.ToolMain
{
    class CommandInfo
    {
        private string _Name;
        private string _Command;
        private string _Description;

        private bool _CreateRibbonButton;

        /// <summary>
        /// Holds BMP-encoded bytes whenever a constructor sets it, whatever format the source
        /// Bitmap had. It is null after CommandInfo(string, bool) unless assigned later.
        /// </summary>
        private byte[] _ImageData;

        #region Properties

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
        /// Built on each read. For example, Description "Delete hidden" and Command "DELHID" give
        /// -&gt; Delete hidden: "DELHID".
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
 
        #endregion

        #region Constructors

        /// <summary>
        /// Name and Description both take the command string, and no image is set.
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
            
            // Saving into a MemoryStream and taking ToArray yields a separate byte array. A null
            // _img throws NullReferenceException here.
            MemoryStream _stream = new MemoryStream();
            _img.Save(_stream, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _stream.ToArray();
        }

        /// <summary>
        /// Description is supplied, while Name still equals the command.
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

            MemoryStream _stream = new MemoryStream();
            _img.Save(_stream, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _stream.ToArray();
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

            MemoryStream _stream = new MemoryStream();
            _img.Save(_stream, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _stream.ToArray();
        }

        /// <summary>
        /// Supplies the default icon for the overloads that take a description but no Bitmap.
        /// </summary>
        private void SetEmptyImage()
        {
            Bitmap _bitm = AcDeleteInvisibleObjects.Properties.Resources.cmdIcon;

            MemoryStream _stream = new MemoryStream();
            _bitm.Save(_stream, System.Drawing.Imaging.ImageFormat.Bmp);
            _ImageData = _stream.ToArray();
        }

        #endregion      // end of Constructors

    }// end of class CommandInfo 
}
