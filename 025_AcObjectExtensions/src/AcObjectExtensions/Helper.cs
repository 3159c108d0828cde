/*
 * Builds in-memory Xrecords whose Data is a ResultBuffer. The buffer is filled from raw objects
 * converted through GetTypedValue, from ready TypedValues, or taken as an existing buffer.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace AcObjectExtensions
{
    static partial class Helper
    {
        static internal Xrecord MakeXRecord(object[] _datas)
        {
            Xrecord xr = new Xrecord();
            ResultBuffer xd = new ResultBuffer();
            foreach (object z in _datas)
            {
                // Null elements are skipped, and ints are stored under group code 90.
                if (z != null)
                {
                    xd.Add(GetTypedValue(z, false, 90));
                }
            }
            xr.Data = xd;
            return(xr);
        }

        static internal Xrecord MakeXRecord(ResultBuffer _rb)
        {
            return(new Xrecord { Data = _rb });
        }

        static internal Xrecord MakeXRecord(TypedValue[] _datas)
        {
            Xrecord xr = new Xrecord();
            ResultBuffer xd = new ResultBuffer();
            // TypedValues are added in the given order, with no filtering or code checks.
            foreach (TypedValue z in _datas)
            {
                xd.Add(z);
            }
            xr.Data = xd;
            return(xr);
        }

        static internal Xrecord MakeXRecord(object[] _datas, int _IntAsDxfCode)
        {
            Xrecord xr = new Xrecord();
            ResultBuffer xd = new ResultBuffer();
            // There is no null check here, so every element must be non-null or GetTypedValue
            // throws.
            foreach (object z in _datas)
            {
                xd.Add(GetTypedValue(z, false, _IntAsDxfCode));
            }
            xr.Data = xd;
            return xr;
        }
    }
}
