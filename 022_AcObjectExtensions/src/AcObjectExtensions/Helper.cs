/*
 * Turns .NET values into AutoCAD TypedValue entries and packs them into Xrecords, and also copies
 * the plot device, plot style sheet and media name lists of PlotSettingsValidator.Current into
 * List<string>. The object-array MakeXRecord overloads send each item through the three-argument
 * GetTypedValue, which picks a DXF group code from the item's runtime type. The other overloads
 * take values that are already typed. No state is shared between calls.
 */
using System;

using System.Collections.Generic;



using Autodesk.AutoCAD.Runtime;

using Autodesk.AutoCAD.ApplicationServices;

using Autodesk.AutoCAD.EditorInput;

using Autodesk.AutoCAD.DatabaseServices;

using Autodesk.AutoCAD.Geometry;

using AcMain;

using System.Collections.Specialized;





namespace AcObjectExtensions

{
    #region Helper

    public static class Helper
    {
        #region Database Creation
        /// <summary>
        /// Null items are skipped, and every other item goes through GetTypedValue with 90 as the
        /// integer code and not as xdata. For example, {"A", 5, null} becomes (1,"A") and (90,5).
        /// </summary>
        public static Xrecord MakeXRecord(object[] _datas)
        {
            Xrecord xrn = new Xrecord();
            ResultBuffer resultBuffer = new ResultBuffer();

            foreach (object _dataitem in _datas)
            {
                if (_dataitem != null)
                {
                    resultBuffer.Add(GetTypedValue(_dataitem, false, 90));
                }
            }
            xrn.Data = resultBuffer;
            return xrn;
        }
        /// <summary>
        /// Puts the given buffer as the record's Data without building a new one.
        /// </summary>
        public static Xrecord MakeXRecord(ResultBuffer _rb)
        {
            return new Xrecord()
            {
                Data = _rb
            };
        }
        /// <summary>
        /// Adds each TypedValue unchanged and in order, so the caller chooses every group code.
        /// </summary>
        public static Xrecord MakeXRecord(TypedValue[] _datas)
        {
            Xrecord xrn = new Xrecord();
            ResultBuffer resultBuffer = new ResultBuffer();

            foreach (TypedValue _dataitem in _datas)
            {
                resultBuffer.Add(_dataitem);
            }
            xrn.Data = resultBuffer;
            return xrn;
        }
        /// <summary>
        /// Same as the first overload, but the caller picks the code used for int items, and nulls
        /// are not filtered out before GetType is called.
        /// </summary>
        public static Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
        {
            Xrecord xrn = new Xrecord();
            ResultBuffer resultBuffer = new ResultBuffer();

            foreach (object _dataitem in _datas)
            {

                resultBuffer.Add(GetTypedValue(_dataitem, false, _IntAsDxfCode));
            }
            xrn.Data = resultBuffer;
            return xrn;
        }
        #endregion
        #region Helper
        /// <summary>
        /// Checks exact runtime types, so subclasses and boxed types that are not listed, such as
        /// short or bool, fall through to the default TypedValue. Only codes in the 1000 range are
        /// produced here, which are the DXF extended-data codes.
        /// </summary>
        public static TypedValue GetTypedValue(object _obj)
        {
            Type type = _obj.GetType();
            if (type == typeof(string))
            {
                return new TypedValue(1000, (string)_obj);
            }
            if (type == typeof(double))
            {
                return new TypedValue(1040, (double)_obj);
            }
            if (type == typeof(int))
            {
                return new TypedValue(1070, (int)_obj);
            }
            if (type == typeof(ObjectId))
            {
                return new TypedValue(1005, _ObjectId.dtToHandleString((ObjectId)_obj));
            }
            if (type == typeof(Point2d))
            {
                return new TypedValue(1010, (Point2d)_obj);
            }
            // Point3d also uses code 1010 here, while the three-argument overload gives Point3d
            // the code 1011.
            if (type == typeof(Point3d))
            {
                return new TypedValue(1010, (Point3d)_obj);
            }
            if (type == typeof(LayerTableRecord))
            {
                return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
            }

            return new TypedValue();
        }
        /// <summary>
        /// Unlike the one-argument overload, only int values take the xdata offset. Strings switch
        /// between 1 and 1000, and the other types use fixed codes whatever _asXData is set to.
        /// </summary>
        public static TypedValue GetTypedValue(object _obj, bool _asXData, int _IntegerAsDxfCode)
        {
            int XOffset = 0;

            // With _asXData set and _IntegerAsDxfCode 70, an int is stored under 1070. Without
            // _asXData it stays at 70.
            if (_asXData)
            {
                XOffset = 1000;
            }
            Type type = _obj.GetType();

            if (type == typeof(string))
            {

                if (_asXData)
                {
                    return new TypedValue(1000, (string)_obj);
                }
                else return new TypedValue(1, (string)_obj);

            }
            else if (type == typeof(double))
            {
                return new TypedValue(1040, (double)_obj);
            }
            else if (type == typeof(int))
            {
                return new TypedValue(_IntegerAsDxfCode + XOffset, (int)_obj);
            }
            else if (type == typeof(short))
            {
                return new TypedValue(5003, (short)_obj);
            }
            else if (type == typeof(ObjectId))
            {
                return new TypedValue(1005, _ObjectId.dtToHandleString((ObjectId)_obj));
            }
            else if (type == typeof(Point2d))
            {
                return new TypedValue(1010, (Point2d)_obj);
            }
            else if (type == typeof(Point3d))
            {
                return new TypedValue(1011, (Point3d)_obj);
            }
            else if (type == typeof(bool))
            {
                // True and false are told apart only by their type code. Both carry the value -1.
                if ((bool)_obj)
                {
                    return new TypedValue(5021, -1);
                }
                return new TypedValue(5019, -1);
            }
            else if (type == typeof(LayerTableRecord))
            {
                return new TypedValue(1003, ((LayerTableRecord)_obj).Name);
            }
            // An unmatched type gives a default TypedValue with code 0 and no value, and does not
            // throw.
            return new TypedValue();
        }
        #endregion
        #region Printers
        /// <summary>
        /// The three list methods copy the StringCollection that the validator returns, one element
        /// at a time and in order.
        /// </summary>
        public static List<string> GetPrinters()
        {
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            StringCollection devlist = psv.GetPlotDeviceList();
            List<string> devicelist = new List<string>();
            for (int i = 0; i < devlist.Count; i++)
            {
                devicelist.Add(devlist[i]);
            }
            return devicelist;
        }

        public static List<string> GetPlotStyleSheets()
        {
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            StringCollection devlist = psv.GetPlotStyleSheetList();
            List<string> devicelist = new List<string>();
            for (int i = 0; i < devlist.Count; i++)
            {
                devicelist.Add(devlist[i]);
            }
            return devicelist;
        }
        public static List<string> GetCaononicalMediaNames(PlotSettings _ps)
        {
            PlotSettingsValidator psv = PlotSettingsValidator.Current;
            StringCollection devlist = psv.GetCanonicalMediaNameList(_ps);
            List<string> devicelist = new List<string>();
            for (int i = 0; i < devlist.Count; i++)
            {
                devicelist.Add(devlist[i]);
            }
            return devicelist;
        }
        #endregion


    }
    #endregion
}
