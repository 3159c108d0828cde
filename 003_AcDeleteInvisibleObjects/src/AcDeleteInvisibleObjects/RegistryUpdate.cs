/*
 * Registers and unregisters the add-in for AutoCAD demand loading by writing or deleting a key
 * under the Applications subkey of the product's registry root. Both paths find the root key name
 * the same way, through reflection on the current host application services object, after picking
 * HKCU or HKLM. Creation names the application key after its name argument, while removal deletes
 * the key named by ToolMain.mInitialize.ApplicationName, so the two only pair up when the caller
 * passes that same name.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace AcDeleteInvisibleObjects
{
    class RegistryUpdate : acMain.acMain
    {
        /// <summary>
        /// Always targets the current-user hive; entries written under HKLM are left in place by
        /// this call.
        /// </summary>
        public static void UnregisterForDemandLoading()
        {
            RemoveDemandLoadingEntries(true);
        }

        public static void CreateDemandLoadingEntries(string name, string path, List<string> globCmds, List<string> locCmds, List<string> groups, int flags, bool currentUser)
        {
            RegistryKey RKUser = currentUser ? Registry.CurrentUser : Registry.LocalMachine;
            string rootKeyName = "";
            // The property is looked up by name on the runtime type: RegistryProductRootKey when
            // that type has it, otherwise MachineRegistryProductRootKey.
            if (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                rootKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            else
            {
                rootKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
            }
            // Opened writable because subkeys are created beneath it; nothing in this method
            // catches exceptions, so any failure from here on reaches the caller.
            RegistryKey RK = RKUser.OpenSubKey(rootKeyName, true);
            using (RK)
            {
                using (RegistryKey Applications = RK.CreateSubKey("Applications"))
                {
                    using (RegistryKey Application = Applications.CreateSubKey(name))
                    {
                        Application.SetValue("DESCRIPTION", name, RegistryValueKind.String);
                        // LOADCTRLS gets the caller's flags unchanged as a DWORD, and MANAGED is
                        // always written as 1.
                        Application.SetValue("LOADCTRLS", flags, RegistryValueKind.DWord);
                        Application.SetValue("LOADER", path, RegistryValueKind.String);
                        Application.SetValue("MANAGED", 1, RegistryValueKind.DWord);

                        // Global Cmds Id Name
                        if (globCmds.Count == locCmds.Count && globCmds.Count > 0)
                        {
                            // Reached only when both command lists are non-empty and equally long;
                            // lists of different lengths produce no Commands key at all.
                            using (RegistryKey commands = Application.CreateSubKey("Commands"))
                            {
                                for (int i = 0; i < globCmds.Count; i++)
                                {
                                    // Pairs the lists by index: each global name becomes the value
                                    // name and the local name at the same index becomes its data.
                                    commands.SetValue(globCmds[i], locCmds[i], RegistryValueKind.String);
                                }
                            }
                        }
                        if (groups.Count > 0)
                        {
                            using (RegistryKey reggroups = Application.CreateSubKey("Groups"))
                            {
                                foreach (string s in groups)
                                {
                                    // Each group name is stored as both value name and data, so a
                                    // duplicate in the list just rewrites the same value.
                                    reggroups.SetValue(s, s, RegistryValueKind.String);
                                }
                            }
                        }
                    }
                }
            }
        }
        static void RemoveDemandLoadingEntries(bool currentUser)
        {
            // Any exception, such as a missing root or Applications key or an application key that
            // was never created, is swallowed, so unregistering twice does nothing the second
            // time.
            try
            {
                RegistryKey RKUser = currentUser ? Registry.CurrentUser : Registry.LocalMachine;
                string rootKeyName = "";
                if (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
                {
                    rootKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
                }
                else
                {
                    rootKeyName = Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current, null).ToString();
                }
                RegistryKey RK = RKUser.OpenSubKey(rootKeyName, true);
                using (RK)
                {
                    using (RegistryKey Applications = RK.OpenSubKey("Applications", true))
                    {
                        // Removes the whole application key, including its Commands and Groups
                        // subkeys.
                        Applications.DeleteSubKeyTree(ToolMain.mInitialize.ApplicationName);
                    }
                }
            }
            catch { }
        }
    }
}
