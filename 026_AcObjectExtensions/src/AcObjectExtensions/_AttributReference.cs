/*
 * Turns a block attribute into a stand-alone DBText by copying, through reflection, each readable
 * public property onto a writable DBText property of the same name, ignoring case. The transaction
 * overload converts only while the owning block reference is not erased and can then erase the
 * attribute, calling the _Layer helpers around the erase according to the layer's lock state.
 */
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace AcObjectExtensions
{
    public static class _AttributReference
    {
        public static DBText dtConvertToText(this AttributeReference _att)
        {
            DBText retText = new DBText();
            object _src = _att;
            object _dest = retText;
            CopyObjectProperties(ref _src, ref _dest);
            return retText;
        }

        public static DBText dtConvertToText(this AttributeReference _att, Transaction _tr, bool _DeleteAttrib)
        {
            DBText retText = new DBText();
            bool isLocked;
            if (!_att.OwnerId.IsErased)
            {
                // When the owner is erased this is skipped and the empty DBText created above is
                // returned.
                retText = _att.dtConvertToText();
                if (_DeleteAttrib)
                {
                    isLocked = _Layer.dtLayerIsLocked(_att.LayerId, true, _tr);
                    _att.UpgradeOpen();
                    _att.Erase(true);
                    if (isLocked) _Layer.dtLayerLockUnlock(_att.LayerId, true, _tr);
                }
            }
            return retText;
        }

        private static void CopyObjectProperties(ref object _entSource, ref object _entTarget)
        {
            PropertyInfo[] _destProps = _entTarget.GetType().GetProperties();
            PropertyInfo[] _srcProps = _entSource.GetType().GetProperties();

            foreach (PropertyInfo _destProp in _destProps)
            {
                foreach (PropertyInfo _srcProp in _srcProps)
                {
                    if (_srcProp.CanRead && _srcProp.Name.ToUpper() == _destProp.Name.ToUpper())
                    {
                        // The first case-insensitive name match decides: a read-only target
                        // property ends the search for it, and a setter that throws is ignored so
                        // the remaining properties still copy.
                        if (!_destProp.CanWrite) break;
                        try
                        {
                            _destProp.SetValue(_entTarget, _srcProp.GetValue(_entSource, null), null);
                        }
                        catch
                        {
                        }
                        break;
                    }
                }   // end foreach _srcProps
            }  // end foreach _destProps
        }
    }
}
