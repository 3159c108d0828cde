/*
 * Shared constants for AutoCAD code: an enum of 16-bit type codes and a set of table-name strings.
 * Every enum member has a distinct value, so converting a value back to its name is unambiguous.
 * Because the strings are const, their values are compiled into each caller, and changing one
 * means rebuilding those callers.
 */
using System;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
	/// <summary>
	/// The underlying type is short, so a member casts to a 16-bit type code without losing range.
	/// </summary>
	public enum LispDataTypeXRecord : short
	{
		String = 1,
		LayerName = 1003,
		Point3D = 1011,
		Point2D = 1010,
		ObjetcId = 1005,
		Int32 = 1070,
		Double = 1040,
		Text = 1000,
		Int16 = 5003,
		DottedPair = 5018,
		ListEnd = 5017,
		ListBegin = 5016,
		Nil = 5019,
		T_atom = 5021
	}
	public struct AcTableNames
	{
		public const string Layer = "LAYER";

		public const string Block = "BLOCK";

		public const string Style = "STYLE";

		public const string LTyp = "LTYP";

		public const string Appid = "APPID";

		public const string DimStyle = "DIMSTYLE";

		public const string ViewPort = "VIEWPORT";

		public const string View = "VIEW";

		public const string Ucs = "UCS";
	}
}
