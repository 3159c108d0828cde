namespace csExtensions
{
    using System;
    using System.Collections.Generic;
    using System.Security.AccessControl;
    using Microsoft.Win32;
    using System.Security.Principal;

    public static class _Registry
    {
        /// <summary>
        /// Adds three FullControl Allow rules for every identity that already has a rule on the
        /// key; any failure, including missing rights, is swallowed silently.
        /// </summary>
        public static void SetRegistryKeyPermissions(this RegistryKey key)
        {
            try
            {
                RegistrySecurity rs = key.GetAccessControl();

                AuthorizationRuleCollection _AccessRuleCollection = rs.GetAccessRules(true, true, typeof(NTAccount));
                // Gruppen und Ihre Rechte auslesen
                foreach (RegistryAccessRule _ar in _AccessRuleCollection)
                {
                    var _user = _ar.IdentityReference.Value;
                    string _UserGroup = _user;

                    rs.AddAccessRule(new RegistryAccessRule(_UserGroup, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow));
                    rs.AddAccessRule(new RegistryAccessRule(_UserGroup, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow));
                    rs.AddAccessRule(new RegistryAccessRule(_UserGroup, RegistryRights.FullControl, InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow));

                    if (key != null)
                    {
                        // The security is written back after each identity, so a later failure
                        // leaves the earlier identities already granted.
                        key.SetAccessControl(rs);
                    }
                }
                // Vererbung der Rechte vom übergeordneten Schlüssel zulassen
                {
                    RegistrySecurity _regS = key.GetAccessControl(AccessControlSections.Access);
                    // false re-enables inheritance from the parent key, and true keeps the
                    // inherited rules as explicit ones.
                    _regS.SetAccessRuleProtection(false, true);
                    key.SetAccessControl(_regS);
                }
            }
            catch (Exception) { 
                // Nichts tun, wenn der Aktuelle Benutzer dafür keine Berechtigungen hat
            }
        }

        /// <summary>
        /// Gibt die Registry der HKLM Sektion. Ist identisch mit dem Objekt Microsoft.Win32.Registry.LocalMachine
        /// </summary>
        public static RegistryKey Get_HKLM()
        {
            // Virtuellen Registry Stamm aufrufen
            RegistryKey _HKLM = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, Environment.MachineName);
            return _HKLM;
        }

        /// <summary>
        /// Gibt die Registry der HKCU Sektion. Ist identisch mit dem Objekt Microsoft.Win32.Registry.CurrentUser
        /// </summary>
        public static RegistryKey Get_HKCU()
        {
            // Virtuellen Registry Stamm aufrufen
            RegistryKey _HKCU = RegistryKey.OpenRemoteBaseKey(RegistryHive.CurrentUser, Environment.MachineName);
            return _HKCU;
        }

        /// <summary>
        /// Prüft ob ein bestimmter SubKey im RegKey vorhanden ist
        /// </summary>
        public static bool dtSubKey_Exist(this RegistryKey _regKey, string _key)
        {
            // Comparison is case-insensitive, matching how the registry treats key names.
            List<string> _SubKeys = new List<string>();
            foreach (string _sub in _regKey.GetSubKeyNames())
            {
                _SubKeys.Add(_sub.ToUpper());
            }
            return _SubKeys.Contains(_key.ToUpper());
        }

        /// <summary>
        /// Liest den SubKey aus dem In RegKey angegeben wurde und öffnet denselben entweder Schreib- oder Nur-Lese-Berechtigung.
        /// </summary>
        public static RegistryKey dtGetSubKey(this RegistryKey _regKey, string _SubKeyName, bool _Writeable)
        {
            try
            {
                // Returns null both when the key is missing and when opening it throws, so callers
                // cannot tell the two apart.
                RegistryKey _sub = _regKey.OpenSubKey(_SubKeyName, _Writeable);
                if (_sub != null)
                {
                    return _sub;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Liestt oder Erstellt den Registy SubKey im RegKey<br />
        /// Hierbei kann der Pfad angeben werden, der zu erstellen ist
        /// </summary>
        /// <param name="_regKey">Die RegistryKwy die als Ankerpunkt dient (oberster Zweig vor Subkey)</param>
        /// <param name="_SubKeyName">Der Pfad des SubKeys</param>
        /// <param name="_Writeable">Ist der Registry SubKey beschreibbar zu öffnen, oder nur zu lesen</param>
        public static RegistryKey dtGetSubKey(this RegistryKey _regKey, string _SubKeyName, bool _Writeable, bool _AddIfDoesntExist)
        {
            // The key is only created when missing if _AddIfDoesntExist is set.
            return _AddIfDoesntExist ? _regKey.dtGetOrCreateSubKey(_SubKeyName, _Writeable) : _regKey.dtGetSubKey(_SubKeyName, _Writeable);
        }

        /// <summary>
        /// Liest oder Erstellt den Registy SubKey im RegKey<br />
        /// Hierbei kann der Pfad angeben werden, der zu erstellen ist
        /// </summary>
        /// <param name="_regKey">Die RegistryKwy die als Ankerpunkt dient (oberster Zweig vor Subkey)</param>
        /// <param name="_SubKeyName">Der Pfad des SubKeys</param>
        /// <param name="_Writeable">Ist der Registry SubKey beschreibbar zu öffnen, oder nur zu lesen</param>
        public static RegistryKey dtGetOrCreateSubKey(this RegistryKey _regKey, string _SubKeyName, bool _Writeable)
        {
            try
            {
                RegistryKey _retval = _regKey.OpenSubKey(_SubKeyName, _Writeable);
                if (_retval == null)
                {
                    // A new key gets the parent's rule set plus, for each identity already
                    // listed on the parent, the rights and type that identity already has.
                    RegistrySecurity rs = _regKey.GetAccessControl();

                    AuthorizationRuleCollection _AccessRuleCollection = rs.GetAccessRules(true, true, typeof(NTAccount));
                    // Gruppen und Ihre Rechte auslesen
                    foreach (RegistryAccessRule _ar in _AccessRuleCollection)
                    {
                        var _user = _ar.IdentityReference.Value;
                        string _UserGroup = _user;

                        rs.AddAccessRule(new RegistryAccessRule(_UserGroup, _ar.RegistryRights, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, _ar.AccessControlType));
                        rs.AddAccessRule(new RegistryAccessRule(_UserGroup, _ar.RegistryRights, InheritanceFlags.ContainerInherit, PropagationFlags.None, _ar.AccessControlType));
                        rs.AddAccessRule(new RegistryAccessRule(_UserGroup, _ar.RegistryRights, InheritanceFlags.ObjectInherit, PropagationFlags.None, _ar.AccessControlType));
                    }

                    // A created key is always opened ReadWriteSubTree, whatever _Writeable says;
                    // only keys that already exist honour it.
                    _retval = _regKey.CreateSubKey(_SubKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree, rs);
                }
                return Convert.ToBoolean(_Writeable) ? _retval : _retval;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Prüft ob ein bestimmter sValue im RegKeyexistiert
        /// </summary>
        public static bool dtValue_Exist(this RegistryKey _regKey, string _value)
        {
            List<string> _values = new List<string>();
            foreach (string _val in _regKey.GetValueNames())
            {
                _values.Add(_val.ToUpper());
            }
            return _values.Contains(_value.ToUpper());
        }

        public static object dtGetValue(this RegistryKey _regKey, string _ValueName)
        {
            // GetValue is called with the name as given; the existence check is case-insensitive,
            // like registry value names.
            if (_regKey.dtValue_Exist(_ValueName))
            {
                return _regKey.GetValue(_ValueName);
            }
            else
            {
                return null;
            }
        }

        public static bool dtSetValue(this RegistryKey _regKey, string _ValueName, object _Value, RegistryValueKind _valType)
        {
            try
            {
                // Any failure, such as a key opened read-only or a value that does not fit
                // _valType, returns false instead of throwing.
                _regKey.SetValue(_ValueName, _Value, _valType);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

}
