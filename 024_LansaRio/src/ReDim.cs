/*
 * Grows arrays of several element types by one slot, because .NET arrays have a fixed length. Each
 * method allocates a new array one element longer, copies the old elements to its front and
 * returns it. The input array is left unchanged, so callers must keep the returned array.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;

namespace LansaRio
{
   public class ReDim
   {
	  public string[] ReDimToString(string[] InputArray)
	  {
		 // Example: a three-element input gives a four-element result with indexes 0 to 2 copied
		 // and index 3 left null, ready for the caller to fill.
		 string[] arrTemp = new string[InputArray.Length + 1];
		 Array.Copy(InputArray, arrTemp, InputArray.Length);
		 return arrTemp;
	  }

	  public ObjectId[] ReDimToObjectId(ObjectId[] InputArray)
	  {
		 ObjectId[] arrTemp = new ObjectId[InputArray.Length + 1];
		 Array.Copy(InputArray, arrTemp, InputArray.Length);
		 return arrTemp;
	  }

	  public int[] ReDimToInt32(int[] InputArray)
	  {
		 int[] arrTemp = new int[InputArray.Length + 1];
		 Array.Copy(InputArray, arrTemp, InputArray.Length);
		 return arrTemp;
	  }

	  public string[][] ReDimJaggedString(string[][] InputArray)
	  {
		 // Only the references to the inner arrays are copied, so the result shares its rows with
		 // the input, and its new last row is null.
		 string[][] arrTemp = new string[InputArray.Length + 1][];
		 Array.Copy(InputArray, arrTemp, InputArray.Length);
		 return arrTemp;
	  }

	  public Document[] ReDimAcadDocument(Document[] InputArray)
	  {
		 Document[] arrTemp = new Document[InputArray.Length + 1];
		 Array.Copy(InputArray, arrTemp, InputArray.Length);
		 return arrTemp;
	  }

	  public PaletteSet[] ReDimPaletteSet(PaletteSet[] InputArray)
	  {
		 PaletteSet[] arrTemp = new PaletteSet[InputArray.Length + 1];
		 Array.Copy(InputArray, arrTemp, InputArray.Length);
		 return arrTemp;
	  }
   }
}
