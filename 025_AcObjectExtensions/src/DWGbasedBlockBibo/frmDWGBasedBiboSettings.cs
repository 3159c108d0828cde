using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;


using ElroLor.Tools.DwgBasedBibo;

namespace DWGbasedBlockBibo
{
	/// <summary>
	/// Form to define some parameters for the block selector
	/// </summary>
	public partial class frmDWGBasedBiboSettings : Form
	{
		BlockBibliothekConfig _BiboCfg;
		private string _cfgXmlFile;
		
		/// <summary>
		/// Indicate whether cancel was active
		/// </summary>
		public bool IsCancel
		{
			get
			{
				return _IsCancel;
			}
			set
			{
				_IsCancel = value;
			}
		}
		/// <summary>
		/// Starts true, so closing without a successful save reads as cancel.
		/// </summary>
		private bool _IsCancel = true;
		
		/// <summary>
		/// constructor
		/// </summary>
		public frmDWGBasedBiboSettings()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// on load 
		///  - read the configuration file
		///  - make the settings visable for the user
		/// </summary>
		void FrmDWGBasedBiboSettingsLoad(object sender, EventArgs e)
		{
			// get the xml file name from executing assembly path
			FileInfo FI = new FileInfo(Assembly.GetExecutingAssembly().Location);
			string X = FI.DirectoryName;
			// DirectoryName ends in a backslash only at a drive root such as "C:\", so one is
			// added otherwise: "C:\Tools" becomes "C:\Tools\DwgBasedBibo.xml".
			X += X.EndsWith(@"\")?"":@"\";
			_cfgXmlFile = X + "DwgBasedBibo.xml";
			
			// create the xml file if necessary
			if (!File.Exists(_cfgXmlFile))
			{
				// A default file is written first so the read below always finds one.
				BlockBibliothekConfig Data = new BlockBibliothekConfig(true);
				Interop.Serialize.ToXMLfile(Data, _cfgXmlFile);
			}
			
			// read the settings from the xml file
			_BiboCfg = (BlockBibliothekConfig)Interop.Deserialize.FromXMLfile(typeof(BlockBibliothekConfig), _cfgXmlFile);
			
			// apply the settings
			txt_path.Text = _BiboCfg.DwgPath;
			// Any other stored size leaves all three buttons unchecked, and saving then writes
			// "16".
			if (_BiboCfg.ImageSize == "16")
			{
			  rdb_16.Checked = true;
			}
			else if (_BiboCfg.ImageSize == "24")
			{
				rdb_24.Checked = true;
			}	
			else if (_BiboCfg.ImageSize == "32")
			{
				rdb_32.Checked = true;
			}
			
			// Any other stored value leaves both unchecked, and saving then writes "0".
			if (_BiboCfg.Scaling == "0")
			{
				rdb_ScaleNo.Checked = true;
			}
			else if (_BiboCfg.Scaling == "1")
			{
				rdb_ScaleYes.Checked = true;
			}
		}
		
		/// <summary>
		/// on ok click 
		///  - store the settings in configuration xml file
		/// </summary>
		void Cmd_okClick(object sender, EventArgs e)
		{
			try 
			{
				// set image size value
				string Scale = "16";
				if (rdb_16.Checked) { Scale = "16"; } 
				else if (rdb_24.Checked) { Scale = "24"; }
				else if (rdb_32.Checked) { Scale = "32"; }
				_BiboCfg.ImageSize = Scale;
				
				// set scaling value
				string ScaleYN = "0";
				if (rdb_ScaleNo.Checked) { ScaleYN = "0"; }
				if (rdb_ScaleYes.Checked) { ScaleYN = "1"; }
				_BiboCfg.Scaling = ScaleYN;
				
				// set path
				_BiboCfg.DwgPath = txt_path.Text;
				
				// store object
				Interop.Serialize.ToXMLfile(_BiboCfg, _cfgXmlFile);
				
				_IsCancel = false;
			} catch 
			{
				MessageBox.Show("Speichern nicht möglich!", "Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// A failed save reports cancel even after the user pressed OK.
				_IsCancel = true;
			}
			// Hidden rather than closed so the caller can still read IsCancel.
			Hide();
		}
		
		/// <summary>
		/// On cancel click
		/// </summary>
		void Cmd_cancelClick(object sender, EventArgs e)
		{
			Hide();
		}
		
		/// <summary>
		/// On select path
		/// </summary>
		void Cmd_SelectPathClick(object sender, EventArgs e)
		{
			// txt_path is disabled, so this dialog is the only way to change the path.
			sel_Folder.SelectedPath = txt_path.Text;
			sel_Folder.ShowNewFolderButton = false;
			DialogResult Res = sel_Folder.ShowDialog(this);
			if (Res != DialogResult.Cancel)
			{
				txt_path.Text = sel_Folder.SelectedPath;
			}
		}
	}
}
