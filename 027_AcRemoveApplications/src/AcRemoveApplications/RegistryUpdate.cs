/*
 * Writes and removes AutoCAD demand-loading entries under the host product's registry root, below
 * an "Applications" key. CreateDemandLoadingEntries records loader path, load flags, command names
 * and group names for one application. UnregisterForDemandLoading deletes the current user's entry
 * named by mInitialize.ApplicationName, so that name must be set before the call. Both methods
 * find the product root through reflection on the host services object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Microsoft.Win32;
using Autodesk.AutoCAD.DatabaseServices;
using AcRemoveApplications.ToolMain;

using acMain;

namespace AcRemoveApplications
{
	class RegistryUpdate : acMain.acMain
	{
		public static void UnregisterForDemandLoading()
		{
			RemoveDemandLoadingEntries(true);
		}

		public static void CreateDemandLoadingEntries
		(
			string name, string path,
			List<string> globCmds, List<string> locCmds, List<string> groups,
			int flags, bool currentUser
		)
		{
			RegistryKey root =
				currentUser ?
				Registry.CurrentUser :
				Registry.LocalMachine;

			// The host object exposes either RegistryProductRootKey or
			// MachineRegistryProductRootKey, and the first one found is used. If neither exists,
			// the chained call throws.
			string regRoot = "";
			if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
			{
				regRoot = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
			}
			else
			{
				regRoot = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
			}
			// OpenSubKey returns null when the product root is missing, so the next line throws.
			// This method has no catch, so the exception reaches the caller.
			using (RegistryKey rkRoot = root.OpenSubKey(regRoot, true))
			using (RegistryKey rkApps = rkRoot.CreateSubKey("Applications"))
			using (RegistryKey rkApp = rkApps.CreateSubKey(name))
			{
				rkApp.SetValue("DESCRIPTION", name, RegistryValueKind.String);
				rkApp.SetValue("LOADCTRLS", flags, RegistryValueKind.DWord);
				rkApp.SetValue("LOADER", path, RegistryValueKind.String);
				rkApp.SetValue("MANAGED", 1, RegistryValueKind.DWord);

				// Commands are paired by index only when both lists have the same nonzero length.
				// For example, global ["A","B"] and local ["a","b"] store the values A=a and B=b.
				// If the counts differ, no Commands key is written.
				if (globCmds.Count == locCmds.Count && globCmds.Count > 0)
				{
					using (RegistryKey cmds = rkApp.CreateSubKey("Commands"))
					{
						for (int i = 0; i < globCmds.Count; i++)
						{
							cmds.SetValue(
								globCmds[i], locCmds[i],
								RegistryValueKind.String
							);
						}
					}
				}

				if (groups.Count > 0)
				{
					using (RegistryKey rkGroups = rkApp.CreateSubKey("Groups"))
					{
						foreach (string group in groups)
						{
							// Each group name serves as both the value name and its data.
							rkGroups.SetValue(group, group, RegistryValueKind.String);
						}
					}
				}
			}
		}

		private static void RemoveDemandLoadingEntries(bool currentUser)
		{
			// Every failure is swallowed, including a missing key, denied access or a null name,
			// so unregistering can silently do nothing.
			try
			{
				RegistryKey root =
				  currentUser ?
				Registry.CurrentUser :
				Registry.LocalMachine;
				string regRoot = "";
				if (HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey") != null)
				{
					regRoot = HostApplicationServices.Current.GetType().GetProperty("RegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
				}
				else
				{
					regRoot = HostApplicationServices.Current.GetType().GetProperty("MachineRegistryProductRootKey").GetValue(HostApplicationServices.Current, null).ToString();
				}
				using (RegistryKey rkRoot = root.OpenSubKey(regRoot, true))
				using (RegistryKey rkApps = rkRoot.OpenSubKey("Applications", true))
				{
					// Removes the application key together with its Commands and Groups subkeys.
					rkApps.DeleteSubKeyTree(mInitialize.ApplicationName);
				}
			}
			catch { }
		}
	}
}
