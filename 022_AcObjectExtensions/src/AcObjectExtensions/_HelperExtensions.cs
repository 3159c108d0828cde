/*
 * Two small conversions: copying an ObjectId dictionary with its keys uppercased, and turning an
 * ObjectIdCollection into a List.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
  public static class _HelperExtensions
  {
    public static Dictionary<string, ObjectId> dtKeyToUpper(
      this Dictionary<string, ObjectId> _InputDictionary)
    {
      Dictionary<string, ObjectId> rDict = new Dictionary<string, ObjectId>();
      foreach(KeyValuePair<string, ObjectId> Entry in _InputDictionary)
      {
        // Keys that differ only in case collide after ToUpper, and Add then throws an
        // ArgumentException.
        rDict.Add(Entry.Key.ToUpper(), Entry.Value);
      };
      return rDict;
    }

    public static List<ObjectId> dtToList(
      this ObjectIdCollection _oids)
    {
      List<ObjectId> rList = new List<ObjectId>();
      // The list keeps the collection's order.
      foreach(ObjectId Aoid in _oids)
      {
        rList.Add(Aoid);
      };
      return rList;
    }
  }
}
