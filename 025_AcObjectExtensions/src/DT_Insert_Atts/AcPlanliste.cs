/*
 * Plain data records for plan rows, counts and attribute lists. They are structs, so they copy on
 * assignment: changing a copy taken from a list leaves the stored element unchanged.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace DT_Insert_Atts
{
	internal struct VonNachCount
	{
		public string LayerName;

		public string Von;

		public string Nach;

		public int Count;
	}
	internal struct mTableRow
	{
		public string Name;

		public string NameDynamic;

		public string Layer;

		public string AttributValue;

		public string Description;

		public string Anzahl;

		public ObjectId BlockTableRecordObjectId;

		public string OrderName;
	}
	/// <summary>
	/// KeyValuePair cannot be changed in place, so a new key needs a new pair, though the list it
	/// holds can still be edited.
	/// </summary>
	internal struct mAttributes
	{
		public KeyValuePair<string, List<mAttributeValue>> AttributValue;
	}
}
