/*
 * Provides two copy helpers: one copies a dictionary with upper-cased keys, and the other copies
 * an ObjectIdCollection into a List in enumeration order.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;


namespace AcObjectExtensions
{
	static class _HelperExtensions
	{
		internal static Dictionary<string , ObjectId> dtKeyToUpper (this Dictionary<string , ObjectId> _InputDictionary) 
		{
			Dictionary<string, ObjectId> resultDict = new Dictionary<string, ObjectId>() ;

			foreach (KeyValuePair<string , ObjectId> _kV in _InputDictionary)
			{
				// Add throws ArgumentException when two keys differ only by case, such as "Layer"
				// and "LAYER". ToUpper uses the current culture.
				resultDict.Add(_kV.Key.ToUpper() , _kV.Value) ;
			}

			return resultDict;
		}

		internal static List<ObjectId> dtToList(this ObjectIdCollection _oids)
		{
			List<ObjectId> _resultList = new List<ObjectId>();
			foreach (ObjectId _id in _oids)
			{
				_resultList.Add(_id);
			}

			return _resultList;

		}

	}
}
