/*
 * Maps a .NET value to an AutoCAD TypedValue by testing its exact runtime type and pairing it with
 * a DXF group code. The one-argument overload uses only extended-data codes. The three-argument
 * overload lets the caller pick non-xdata codes for strings and integers, and it is the one
 * Helper.MakeXRecord uses. A type that neither list matches yields a default TypedValue. A null
 * argument throws at GetType.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    static partial class Helper
    {
        static internal TypedValue GetTypedValue(object _obj)
        {
            // The comparison is on the exact type, so for example a long or float matches nothing
            // and falls through to the empty TypedValue.
            System.Type t = _obj.GetType();
            if (t == typeof(string)) { return(new TypedValue((int)DxfCode.ExtendedDataAsciiString, _obj)); }
            if (t == typeof(double)) { return(new TypedValue((int)DxfCode.ExtendedDataReal, _obj)); }
            if (t == typeof(int)) { return(new TypedValue((int)DxfCode.ExtendedDataInteger16, _obj)); }
            // ObjectIds are stored as handle strings produced by _ObjectId.dtToHandleString, not
            // as the id itself.
            if (t == typeof(ObjectId)) { return(new TypedValue((int)DxfCode.ExtendedDataHandle, _ObjectId.dtToHandleString((ObjectId)_obj))); }
            if (t == typeof(Point2d)) { return(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, ((Point2d)_obj))); }
            if (t == typeof(Point3d)) { return(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, ((Point3d)_obj))); }
            if (t == typeof(LayerTableRecord)) { return(new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name)); }
            else { return(new TypedValue()); }
        }

        static internal TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
        {
            int intOffset = 0;
            // Example: with _IntegerAsDxfCode 90, an int is stored under code 90 for an xrecord,
            // or under 1090 when _asXData adds the 1000 offset.
            if (_asXData) { intOffset = 1000; }
            System.Type t = _obj.GetType();
            if (t == typeof(string))
            {
                if (_asXData) { return(new TypedValue((int)DxfCode.ExtendedDataAsciiString, _obj)); }
                else { return(new TypedValue((int)DxfCode.Text, _obj)); }
            }
            // Doubles always get the extended-data real code, whatever _asXData is; only strings
            // and ints switch codes.
            if (t == typeof(double)) { return(new TypedValue(((int)DxfCode.ExtendedDataReal), _obj)); }
            if (t == typeof(int))
            {
                return new TypedValue(_IntegerAsDxfCode + intOffset, _obj);
            }
            if (t == typeof(short)) { return(new TypedValue((int)LispDataType.Int16, _obj)); }
            if (t == typeof(ObjectId)) { return(new TypedValue((int)DxfCode.ExtendedDataHandle, _ObjectId.dtToHandleString((ObjectId)_obj))); }
            if (t == typeof(Point2d)) { return(new TypedValue((int)DxfCode.ExtendedDataXCoordinate, _obj)); }
            if (t == typeof(Point3d)) { return(new TypedValue((int)DxfCode.ExtendedDataWorldXCoordinate, _obj)); }
            if (t == typeof(bool))
            {
                // A bool becomes the LISP T or nil atom, and -1 is stored as the value for both.
                if ((bool)_obj) { return(new TypedValue((int)LispDataType.T_atom, -1)); }
                else { return(new TypedValue((int)LispDataType.Nil, -1)); }
            }
            if (t == typeof(LayerTableRecord)) { return(new TypedValue(((int)DxfCode.ExtendedDataLayerName), ((LayerTableRecord)_obj).Name)); }
            return default(TypedValue);
        }
    }
}
