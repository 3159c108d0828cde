/*
 * Builds Xrecord objects from plain .NET values by mapping each value's runtime type to a DXF
 * group code through GetTypedValue. It also copies the plot device, plot style sheet and media
 * name lists of PlotSettingsValidator.Current into List<string> results. The object-array
 * MakeXRecord overloads pass elements to the three-argument GetTypedValue with xdata mode off, so
 * a string becomes group code 1 rather than 1000 there. The other overloads wrap an existing
 * ResultBuffer or TypedValue array as given. All methods are static and keep no state between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.PlottingServices;
using Autodesk.AutoCAD.Runtime;

namespace AcObjectExtensions
{
    public static class Helper
    {
        /// <summary>
        /// Create XREcord Object from typed objects (Int => CodeValue 90, handles => 1005)
        /// </summary>
        /// <param name="_datas">Dataarray of objects</param>
        /// <returns></returns>
        public static Xrecord MakeXRecord(object[] _datas)
        {
            Xrecord rec = new Xrecord();
            ResultBuffer rb = new ResultBuffer();
            foreach (object o in _datas)
            {
                // Null elements are skipped, so the record can hold fewer entries than the array;
                // an int such as 5 becomes TypedValue(90, 5).
                if (o != null) rb.Add(GetTypedValue(o, false, 90));
            }
            rec.Data = rb;
            return rec;
        }

        public static Xrecord MakeXRecord(ResultBuffer _rb)
        {
            // The given buffer becomes the record's data as is, with no check of its entries.
            Xrecord rec = new Xrecord
            {
                Data = _rb
            };
            return rec;
        }

        /// <summary>
        /// Create XREcord Object from TypedValue objects
        /// </summary>
        /// <param name="_datas">Dataarray of objects</param>
        /// <returns></returns>
        public static Xrecord MakeXRecord(TypedValue[] _datas)
        {
            Xrecord rec = new Xrecord();
            ResultBuffer rb = new ResultBuffer();
            // Entries are added in array order and keep their own group codes.
            foreach (TypedValue o in _datas)
            {
                rb.Add(o);
            }
            rec.Data = rb;
            return rec;
        }

        /// <summary>
        /// Create XREcord Object from typed objects (Int => Parameter)
        /// </summary>
        /// <param name="_datas">Dataarray of objects</param>
        /// <returns></returns>
        public static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
        {
            Xrecord rec = new Xrecord();
            ResultBuffer rb = new ResultBuffer();
            foreach (object o in _datas)
            {
                // Every int element gets the caller's code, e.g. _IntAsDxfCode 70 turns 12 into
                // TypedValue(70, 12); other types follow the fixed mapping in GetTypedValue.
                rb.Add(GetTypedValue(o, false, _IntAsDxfCode));
            }
            rec.Data = rb;
            return rec;
        }

        /// <summary>
        /// Returns TypedValue for XREcord
        /// </summary>
        /// <param name="_obj"></param>
        /// <returns></returns>
        public static TypedValue GetTypedValue(Object _obj)
        {
            // _obj must not be null, since GetType is called on it; matching is by exact runtime
            // type, so a derived type or an unlisted type such as long or float falls through to
            // an empty default TypedValue.
            Type t = _obj.GetType();
            if (t == typeof(string))
            {
                return new TypedValue((int)DxfCode.ExtendedDataAsciiString, (string)_obj);
            }
            if (t == typeof(double))
            {
                return new TypedValue((int)DxfCode.ExtendedDataReal, (double)_obj);
            }

            if (t == typeof(int))
            {
                // The int always goes under the 16-bit xdata code, because this overload has no
                // code parameter, unlike the three-argument form.
                return new TypedValue((int)DxfCode.ExtendedDataInteger16, (int)_obj);
            }

            if (t == typeof(ObjectId))
            {
                // The id is stored as the text returned by dtToHandleString under the xdata handle
                // code, not as an ObjectId value.
                return new TypedValue((int)DxfCode.ExtendedDataHandle, ((ObjectId)_obj).dtToHandleString());
            }

            if (t == typeof(Point2d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point2d)_obj);
            }
            if (t == typeof(Point3d))
            {
                // Point3d shares the X-coordinate code with Point2d here, whereas the
                // three-argument overload uses the world-coordinate code.
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point3d)_obj);
            }

            if (t == typeof(LayerTableRecord))
            {
                return new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name);
            }
            return new TypedValue();
        }

        public static TypedValue GetTypedValue(Object _obj, bool _asXData, int _IntegerAsDxfCode)
        {
            int offset = 0;

            // The offset only affects int values: with _asXData true a code of 70 becomes 1070,
            // with false it stays 70.
            if (_asXData)
            {
                offset = 1000;
            }

            Type t = _obj.GetType();
            if (t == typeof(string))
            {
                // Strings go to the xdata string code in xdata mode and to the plain text code
                // otherwise, which is the branch MakeXRecord reaches.
                if (_asXData)
                {
                    return new TypedValue((int)DxfCode.ExtendedDataAsciiString, (string)_obj);
                }
                else return new TypedValue((int)DxfCode.Text, (string)_obj);
            }
            if (t == typeof(double))
            {
                // Doubles use the xdata real code whatever _asXData says.
                return new TypedValue((int)DxfCode.ExtendedDataReal, (double)_obj);
            }

            if (t == typeof(int))
            {
                return new TypedValue(_IntegerAsDxfCode + offset, (int)_obj);
            }

            if (t == typeof(short))
            {
                // A short is tagged with the LISP 16-bit type, not with _IntegerAsDxfCode, so only
                // int values take the caller's code.
                return new TypedValue((int)LispDataType.Int16, (short)_obj);
            }

            if (t == typeof(ObjectId))
            {
                return new TypedValue((int)DxfCode.ExtendedDataHandle, ((ObjectId)_obj).dtToHandleString());
            }

            if (t == typeof(Point2d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataXCoordinate, (Point2d)_obj);
            }
            if (t == typeof(Point3d))
            {
                return new TypedValue((int)DxfCode.ExtendedDataWorldXCoordinate, (Point3d)_obj);
            }

            if (t == typeof(Boolean))
            {
                if ((Boolean)_obj)
                {
                    // Booleans are carried by the type code alone, T for true and nil for false,
                    // with -1 as the value in both cases.
                    return new TypedValue((int)LispDataType.T_atom, -1);
                }
                else
                {
                    return new TypedValue((int)LispDataType.Nil, -1);
                }
            }

            if (t == typeof(LayerTableRecord))
            {
                return new TypedValue((int)DxfCode.ExtendedDataLayerName, ((LayerTableRecord)_obj).Name);
            }
            // Any type not matched above gives a default TypedValue instead of throwing.
            return new TypedValue();
        }

        /// <summary>
        /// Creates a list with all installed printers
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPrinters()
        {
            // Printer list
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            psv.GetPlotStyleSheetList();
            // Device names are copied into a new list in the order the validator reports them.
            var printerlist = psv.GetPlotDeviceList();
            List<string> retList = new List<string>();
            for (int i = 0; i < printerlist.Count; i++)
            {
                retList.Add(printerlist[i]);
            }
            return retList;
        }

        /// <summary>
        /// List of installed PlotStyleSheets
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPlotStyleSheets()
        {
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            // Same copy pattern as GetPrinters, here for the plot style sheet names.
            var pstylist = psv.GetPlotStyleSheetList();
            List<string> retList = new List<string>();
            for (int i = 0; i < pstylist.Count; i++)
            {
                retList.Add(pstylist[i]);
            }
            return retList;
        }
        /// <summary>
        /// List of installed Papersizes of a given PlotSettings
        /// </summary>
        /// <param name="_ps"></param>
        /// <returns></returns>
        public static List<string> GetCaononicalMediaNames(PlotSettings _ps)
        {
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            // Media names are listed for the plot settings object passed in, so the result depends
            // on _ps.
            var papers = psv.GetCanonicalMediaNameList(_ps);
            List<string> retList = new List<string>();
            for (int i = 0; i < papers.Count; i++)
            {
                retList.Add(papers[i]);
            }
            return retList;

        }
    }
}
