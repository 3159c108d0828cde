/*
 * Thin wrappers around StreamReader and StreamWriter for line-based text files. The caller keeps
 * the returned stream, passes it to ReadLine or WriteLine, and must close it with the matching
 * Close method.
 */
using System.IO;
using Microsoft.Win32;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;

namespace LansaRio
{
   public class  TextFile
   {
	  public StreamReader OpenFileForReading(string _file)
	  {
		 StreamReader _fsr = new StreamReader(_file);
		 return _fsr;
	  }

	  public StreamWriter OpenFileForWriting(string _file)
	  {
		 StreamWriter _fsw = new StreamWriter(_file);
		 return _fsw;
	  }

	  public void CloseReadingFile(StreamReader _file)
	  {
		 _file.Close();
	  }

	  public void CloseWritingFile(StreamWriter _file)
	  {
		 _file.Close();
	  }

	  public void WriteLine(string _text, StreamWriter _file)
	  {
		 _file.WriteLine(_text);
	  }

	  public string ReadLine(StreamReader _file)
	  {
		 // Returns null once the end of the file has been reached.
		 return (_file.ReadLine());
	  }
   }
}
