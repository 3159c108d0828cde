/*
 * Extension methods over RegistryKey for opening the local hives through the remote-key API,
 * finding subkeys and values by case-insensitive name, and reading and writing values. Others add
 * FullControl entries to a key's ACL. Name lookups list all names, upper-case them and compare, so
 * dtGetSubKey and dtGetValue return null rather than throwing when a name is absent.
 * dtGetOrCreateSubKey copies the accounts from the parent's rules into a new ACL before it creates
 * the key. SetRegistryKeyPermissions, dtGetSubKey, dtGetOrCreateSubKey and dtSetValue catch
 * exceptions and report them as null, false or nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;

namespace csExtensions
{
    internal static class _Registry
    {
        /// <summary>
        /// For each rule on the key, adds three Allow FullControl entries for that rule's account
        /// and writes the ACL back, once per rule. The last step turns access-rule protection off
        /// so the key also takes rules from its parent. Any exception ends the method silently, and
        /// writes already made are kept.
        /// </summary>
        internal static void SetRegistryKeyPermissions(this RegistryKey key)
        {
            try
            {
                RegistrySecurity accessControl = key.GetAccessControl();
                AuthorizationRuleCollection accessRules = accessControl.GetAccessRules(true, true, typeof(NTAccount));
                string userName = "";

                foreach (RegistryAccessRule rule in accessRules)
                {
                    // http://www.codeproject.com/KB/cs/Changing_Permission.aspx

                    userName = rule.IdentityReference.Value;

                    accessControl.AddAccessRule(new RegistryAccessRule(userName,
                                                                       RegistryRights.FullControl,
                                                                       InheritanceFlags.ContainerInherit,
                                                                       PropagationFlags.InheritOnly,
                                                                       AccessControlType.Allow)); // sub folders only

                    accessControl.AddAccessRule(new RegistryAccessRule(userName,
                                                                       RegistryRights.FullControl,
                                                                       InheritanceFlags.ContainerInherit,
                                                                       PropagationFlags.None,
                                                                       AccessControlType.Allow)); // sub folders and files 

                    accessControl.AddAccessRule(new RegistryAccessRule(userName,
                                                                       RegistryRights.FullControl,
                                                                       InheritanceFlags.ObjectInherit,
                                                                       PropagationFlags.None,
                                                                       AccessControlType.Allow));// sub folders and files 
                    if (key != null)
                        key.SetAccessControl(accessControl);
                }

                RegistrySecurity rs = key.GetAccessControl(AccessControlSections.Access);
                rs.SetAccessRuleProtection(false, true);
                key.SetAccessControl(rs);
            }
            catch (Exception ex){}
        }


        /// <summary>
        /// Opens HKEY_LOCAL_MACHINE with OpenRemoteBaseKey and this computer's own name. The caller
        /// owns the returned key and should dispose it.
        /// </summary>
        internal static RegistryKey Get_HKLM()
        {
            return RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine,
                                                 Environment.MachineName);
        }

        /// <summary>
        /// Same approach as Get_HKLM, for HKEY_CURRENT_USER.
        /// </summary>
        internal static RegistryKey Get_HKCU()
        {
            return RegistryKey.OpenRemoteBaseKey(RegistryHive.CurrentUser,
                                                 Environment.MachineName);
        }

        /// <summary>
        /// Both sides are upper-cased, so "Software" matches "SOFTWARE". Only direct children are
        /// listed, so a nested path such as "A\B" is never found.
        /// </summary>
        internal static bool dtSubKey_Exist(this RegistryKey _regKey, string _key)
        {
            List<string> subKeyNames = new List<string>();
            
            foreach (string subKeyName in _regKey.GetSubKeyNames())
            {
                subKeyNames.Add(subKeyName.ToUpper());
            }

            return subKeyNames.Contains(_key.ToUpper()); 
        }


        /// <summary>
        /// Returns null both when the subkey is missing and when opening throws, for example for
        /// lack of rights, so callers cannot tell the two cases apart.
        /// </summary>
        internal static RegistryKey dtGetSubKey(this RegistryKey _regKey, string _SubKeyName, bool _Writeable)
        {
            try {
                   return _regKey.dtSubKey_Exist( _SubKeyName) ? _regKey.OpenSubKey( _SubKeyName,_Writeable) : null;
            }
            catch
            {
                   return null;
            }
        }

        /// <summary>
        /// Forwards to dtGetOrCreateSubKey, so a missing subkey is created with the widened ACL.
        /// </summary>
        internal static RegistryKey dtGetSubKey(this RegistryKey _regKey, string _SubKeyName, bool _Writeable, bool _AddIfDoesntExist)
        {
            return _regKey.dtGetOrCreateSubKey( _SubKeyName,_Writeable) ;
        }

        /// <summary>
        /// Opens the subkey if it exists. Otherwise it copies the parent's ACL and adds three
        /// FullControl entries for every account named in its rules. It then creates the key with
        /// that security and ReadWriteSubTree checking, so a created key is writable whatever
        /// _Writeable says. Any exception gives null.
        /// </summary>
        internal static RegistryKey dtGetOrCreateSubKey(this RegistryKey _regKey, string _SubKeyName, bool _Writeable)
        {
            try
            {
                if (_regKey.dtSubKey_Exist(_SubKeyName))
                    return _regKey.OpenSubKey(_SubKeyName, _Writeable);
                else
                {
                    RegistrySecurity acl = _regKey.GetAccessControl();
                    AuthorizationRuleCollection accessRules = acl.GetAccessRules(true, true, typeof(NTAccount));
                    string userName = "";

                    foreach (RegistryAccessRule rule in accessRules)
                    {
                        // http://www.codeproject.com/KB/cs/Changing_Permission.aspx

                        userName = rule.IdentityReference.Value;

                        acl.AddAccessRule(new RegistryAccessRule(userName,
                                                                           RegistryRights.FullControl,
                                                                           InheritanceFlags.ContainerInherit,
                                                                           PropagationFlags.InheritOnly,
                                                                           AccessControlType.Allow)); // sub folders only

                        acl.AddAccessRule(new RegistryAccessRule(userName,
                                                                           RegistryRights.FullControl,
                                                                           InheritanceFlags.ContainerInherit,
                                                                           PropagationFlags.None,
                                                                           AccessControlType.Allow)); // sub folders and files 

                        acl.AddAccessRule(new RegistryAccessRule(userName,
                                                                           RegistryRights.FullControl,
                                                                           InheritanceFlags.ObjectInherit,
                                                                           PropagationFlags.None,
                                                                           AccessControlType.Allow));// sub folders and files 
                    }

                    return _regKey.CreateSubKey(_SubKeyName,
                                                    RegistryKeyPermissionCheck.ReadWriteSubTree, acl);
                }
            }
            catch
            {
                return null;
            }
        }

        internal static bool dtValue_Exist(this RegistryKey _regKey, string _value)
        {
           List<string> valueNames = new List<string>();

            foreach (string valueName in _regKey.GetValueNames())
            {
                valueNames.Add(valueName.ToUpper());
            }

            return valueNames.Contains(_value.ToUpper()); 
        }

        /// <summary>
        /// Returns null for an absent name; a present value keeps its stored type, such as int for
        /// a REG_DWORD.
        /// </summary>
        internal static object dtGetValue(this RegistryKey _regKey, string _ValueName)
        {
            return  _regKey.dtValue_Exist( _ValueName) ? _regKey.GetValue( _ValueName) : null;
        }

        /// <summary>
        /// Returns false instead of throwing when the write fails, for instance on a key opened
        /// read-only or with a value that does not fit _valType.
        /// </summary>
        internal static bool dtSetValue(this RegistryKey _regKey, string _ValueName, object _Value, RegistryValueKind _valType)
        {
            try
            {
                _regKey.SetValue( _ValueName, _Value, _valType);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
