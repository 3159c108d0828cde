/*
 * Lets the user pick a file path through a Windows Forms open dialog whose filter comes from a
 * small table of known extensions and their German labels. FileOpenDialog asks GetFileDescription
 * for the filter string, shows the dialog modally and returns either the chosen path or an empty
 * string.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace LansaRio
{
   public class FileHandling
   {
	  //**********************************************************************
	  //*
	  //*  Dateiauswahl über Dialog
	  //*
	  //***********************************************************************
	  public string FileOpenDialog(string _Extension, bool _OnlyExistFile)
	  {
		 string _FilePath;

		 OpenFileDialog _Dlg = new OpenFileDialog();
		 // With false the dialog also accepts a name that does not exist yet.
		 _Dlg.CheckFileExists = _OnlyExistFile;
		 _Dlg.Filter = GetFileDescription(_Extension);
		 _Dlg.DefaultExt = "*." + _Extension;
		 // The dialog result is not checked, so a cancel is only seen afterwards as an empty
		 // FileName.
		 _Dlg.ShowDialog();

		 _FilePath = _Dlg.FileName;

		 if (!string.IsNullOrEmpty(_FilePath))
		 {
			return _FilePath;
		 }
		 return (string.Empty); //Fehler: Irgendwas schlug fehl!
	  }

	  //**********************************************************************
	  //*
	  //*  Dateibeschreibung
	  //*
	  //***********************************************************************
	  private string GetFileDescription(string _extension)
	  {
		 // **********************
		 // Dateierweiterungen und Bezeichnungen, die unterstützt werden
		 // **********************
		 string[][] _arrFiles = new string[][] {
            new string[]{"xls","Exceldatei"},
            new string[]{"txt","Textdatei"},
            new string[]{"dxf","AutoCAD-Austauschformat"},
            new string[]{"dwg","AutoCAD-Zeichnung"}};

		 string _FileDescription = "Datei|*.";
		 for (int _FileCounter = 0; _FileCounter < _arrFiles.GetLength(0); _FileCounter++)
		 {
			if (_arrFiles[_FileCounter][0] == _extension)
			{
			   // Example: "dwg" gives "AutoCAD-Zeichnung|*.dwg". Matching is exact and
			   // case-sensitive, so "DWG" keeps the fallback text set above.
			   _FileDescription = _arrFiles[_FileCounter][1] + "|*." + _extension;
			}
		 }

		 return (_FileDescription);
	  }
   }

}
