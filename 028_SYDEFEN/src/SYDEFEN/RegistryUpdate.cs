using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Runtime;
using Microsoft.Win32;
using Autodesk.AutoCAD.DatabaseServices;

namespace SYDEFEN
{
    class RegistryUpdate : acMain.acMain
    {
        /// <summary>
        /// Always removes the per-user entry only; a shared entry under the local machine hive
        /// stays.
        /// </summary>
        public static void UnregisterForDemandLoading()
        {
            RemoveDemandLoadingEntries(true);
        }

        /// <param name="name">Display name in Add/Remove program dialog</param>
        /// <param name="path">Full path to the .dll</param>
        /// <param name="globCmds">List of command names listed in the .cs file, one command must have only unique name, for example CmdExecute1, CmdExecute, not CmdExecute, CmdExecute</param>
        /// <param name="locCmds">List of command to be pseudoname not to add extra menu to the autocad for example MyNamespace.CmdExecute1 - not mandatory, but must be the same list size as globCmds</param>
        /// <param name="flags">MANAGED, LOAD_ON_ASCDREGAPP, LOAD_ON_DEMAND, LOAD_ON_DWGOPEN, LOAD_ON_COMMANDINVOKE,LOAD_ON_FILEOPEN</param>
        /// <param name="groups">Valid command group name, one command can be assigned to several command groups</param>
        /// <param name="currentUser">If true add key to current user only, otherwise if false the key is shared.</param>
        public static void CreateDemandLoadingEntries(string name, string path, List<string> globCmds, List<string> locCmds, List<string> groups, int flags, bool currentUser)
        {
            // Per-user entries go under the current user hive; the shared entry needs write access
            // to the local machine hive.
            RegistryKey local = (currentUser) ? Registry.CurrentUser : Registry.LocalMachine;

            string productRootKey = "";
            // The host's services object exposes either RegistryProductRootKey or
            // MachineRegistryProductRootKey, so the property is looked up by reflection and the
            // machine variant is the fallback. If neither exists, GetValue is called on null and
            // this throws.
            if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
            {
                productRootKey = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            }
            else
            {
                productRootKey = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
            }

            // OpenSubKey returns null when the product root is missing or not writable, and the
            // next line then throws; nothing here catches it.
            using (RegistryKey pluginKey = local.OpenSubKey(productRootKey, true))
            {
                using (RegistryKey appsKey = pluginKey.CreateSubKey("Applications"))
                {
                    // The application name becomes the key under Applications. An existing key is
                    // opened and its values are overwritten, so calling this twice does not
                    // duplicate the entry.
                    using (RegistryKey internalAppKey = appsKey.CreateSubKey(name))
                    {
                        internalAppKey.SetValue("DESCRIPTION", name, RegistryValueKind.String);
                        // LOADCTRLS holds the combined load flags that decide when the host loads
                        // the assembly.
                        internalAppKey.SetValue("LOADCTRLS", flags, RegistryValueKind.DWord);
                        internalAppKey.SetValue("LOADER", path, RegistryValueKind.String);
                        internalAppKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);

                        // Commands are written only when both lists have the same length; a
                        // mismatch silently skips them, and groups are still written.
                        if (globCmds.Count == locCmds.Count)
                            if (globCmds.Count > 0)
                            {
                                using (RegistryKey commandKey = internalAppKey.CreateSubKey("Commands"))
                                {
                                    for (int i = 0; i < globCmds.Count; i++)
                                    {
                                        // The global command name is the value name and the local
                                        // name is its data, so duplicate global names overwrite
                                        // each other.
                                        commandKey.SetValue(globCmds[i], locCmds[i], RegistryValueKind.String);
                                    }
                                }
                            }

                        if (groups.Count > 0)
                        {
                            using (RegistryKey groupNameKey = internalAppKey.CreateSubKey("Groups"))
                            {
                                foreach (string group in groups)
                                {
                                    // Each group name is stored as both value name and data, so
                                    // duplicates collapse into one value.
                                    groupNameKey.SetValue(group, group, RegistryValueKind.String);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every failure is swallowed, including a missing product root or Applications key and a
        /// missing application key, so unregistering never throws.
        /// </summary>
        private static void RemoveDemandLoadingEntries(bool currentUser)
        {
            try
            {
                // Must use the same hive and product root resolution as
                // CreateDemandLoadingEntries, otherwise the lookup goes to a different key.
                RegistryKey local = (currentUser) ? Registry.CurrentUser : Registry.LocalMachine;

                string productRootKey = "";
                if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
                {
                    productRootKey = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
                }
                else
                {
                    productRootKey = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
                }

                using (RegistryKey pluginKey = local.OpenSubKey(productRootKey, true))
                {
                    using (RegistryKey appsKey = pluginKey.OpenSubKey("Applications", true))
                    {
                        //nur diesen Eintrag löschen
                        appsKey.DeleteSubKeyTree(ToolMain.mInitialize.ApplicationName);
                    }
                }
            }
            catch
            {
                //Der Eintrag kann nicht gelöscht werden, da die Registry auf ein anderes Autocad verweist. So wird der Eintrag nie gelöscht
            }
        }

    }
}
