/*
 * Turns a block attribute reference into a standalone DBText by copying properties with matching
 * names through reflection, and can erase the attribute afterwards. The returned text is a new
 * object that is not added to any database.
 */
using Autodesk.AutoCAD.DatabaseServices;
using System.Reflection;

namespace AcObjectExtensions
{
    static class _AttributReference
    {
        internal static DBText dtConvertToText(this AttributeReference _att)
        {
            DBText tmp = new DBText();
            object tmpI = _att;
            object tmpO = tmp;
            CopyObjectProperties(ref tmpI, ref tmpO);
            return (tmp);
        }

        internal static DBText dtConvertToText(this AttributeReference _att, Transaction _tr, bool _DeleteAttrib)
        {
            DBText tmp = new DBText();
            
            // If the owning block is erased, the blank DBText created above is returned.
            if (_att.OwnerId.IsErased == false)
            {
                tmp = _att.dtConvertToText();
                if (_DeleteAttrib == true)
                {
                     // The layer lock state is read before the write-open. When it is true,
                     // _Layer.dtLayerLockUnlock is called again after the erase.
                     bool ll = _Layer.dtLayerIsLocked(_att.LayerId, true, _tr);
                    _att.UpgradeOpen();
                        _att.Erase(true);
                    if (ll == true)
                    {
                        _Layer.dtLayerLockUnlock(_att.LayerId, true, _tr);
                    }
                }
            }
            return (tmp);
        }

        private static void CopyObjectProperties(ref object _entSource, ref object _entTarget)
        {
            // For each target property, the first readable source property whose name matches
            // case-insensitively is used. A read-only target ends that search, and any failing get
            // or set is ignored. Unmatched properties keep their DBText defaults.
            PropertyInfo[] _pi_Targets = _entTarget.GetType().GetProperties();

            PropertyInfo[] _pi = _entSource.GetType().GetProperties();

            foreach (PropertyInfo pi_Target in _pi_Targets)
            {
                foreach (PropertyInfo pi in _pi)
                {
                    if (pi.CanRead == true)
                    {
                        if (pi.Name.ToUpper() == pi_Target.Name.ToUpper())
                        {
                            if (pi_Target.CanWrite == false)
                            {
                                break;
                            }

                            try
                            {
                                pi_Target.SetValue(_entTarget, pi.GetValue(_entSource, null), null);
                            }
                            catch { }
                            break;
                        }
                    }
                }
            }
        }

    }
}
