using System;
using System.IO;
using Autodesk.AutoCAD.Runtime;
using AcRemoveApplications.ToolMain;
using System.Resources;
using Autodesk.AutoCAD.DatabaseServices;
using System.Reflection;
using System.Collections.Generic;

using acMain;

namespace AcRemoveApplications.AssemblyInfo
{
	internal class AssemblyInfo : acMain.acMain
	{
		public AssemblyInfo()
			: base()
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			mInitialize.ApplicationName = asm.GetName().Name;
			string sLocation = asm.Location;
			System.IO.FileInfo fi = new System.IO.FileInfo(sLocation);
			mInitialize.ApplicationLocation = fi.DirectoryName;
			if (!mInitialize.ApplicationLocation.EndsWith("\\"))
			{
				mInitialize.ApplicationLocation += "\\";
			}
			mInitialize.ApplicationFilenBaseName = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);

			mInitialize.CommandsGlobal = new List<string>();
			mInitialize.CommandsLocal = new List<string>();
			mInitialize.CommandGroups = new List<string>();
			Module[] modules = asm.GetModules(true);

			foreach (Module module in modules)
			{
				Type[] types = module.GetTypes();

				foreach (Type type in types)
				{
					ResourceManager resman =
						new ResourceManager(type.FullName, asm);
					resman.IgnoreCase = true;

					MethodInfo[] methods = type.GetMethods();

					foreach (MethodInfo method in methods)
					{
						object[] attbs =
							method.GetCustomAttributes(
								typeof(CommandMethodAttribute),
								true
							);

						foreach (object attb in attbs)
						{
							CommandMethodAttribute cmdAttb =
								attb as CommandMethodAttribute;
							if (cmdAttb != null)
							{
								string global = cmdAttb.GlobalName;
								string local = global;

								string cmdId =
									cmdAttb.LocalizedNameId;
								if (cmdId != null)
								{
									try
									{
										local = resman.GetString(cmdId);
									}
									catch { }
								}

								if (!mInitialize.CommandsGlobal.Contains(global))
									mInitialize.CommandsGlobal.Add(global);
								if (!mInitialize.CommandsLocal.Contains(local))
									mInitialize.CommandsLocal.Add(local);
								if (cmdAttb.GroupName != null && !mInitialize.CommandGroups.Contains(cmdAttb.GroupName))
									mInitialize.CommandGroups.Add(cmdAttb.GroupName);
							}
						}
					}
				}
			}
		}
	}

}
