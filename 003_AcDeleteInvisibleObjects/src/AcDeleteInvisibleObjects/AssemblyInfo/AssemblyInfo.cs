using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using acMain;
using System.Windows.Forms;
using System.Resources;

namespace AcDeleteInvisibleObjects.AssemblyInfo
{
    class AssemblyInfo : acMain.acMain
    {
        public AssemblyInfo()
        {
            Assembly ass = Assembly.GetExecutingAssembly();
            ToolMain.mInitialize.ApplicationName = ass.GetName().Name;
            string fileSpec = ass.Location;
            System.IO.FileInfo fi = new System.IO.FileInfo(fileSpec);
            ToolMain.mInitialize.ApplicationLocation = fi.DirectoryName;
            if (!ToolMain.mInitialize.ApplicationLocation.EndsWith("\\")) { ToolMain.mInitialize.ApplicationLocation += "\\"; }
            ToolMain.mInitialize.ApplicationFilenBaseName = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);

            ToolMain.mInitialize.CommandsGlobal = new List<string>();
            ToolMain.mInitialize.CommandsLocal = new List<string>();
            ToolMain.mInitialize.CommandGroups = new List<string>();

            Module[] mods = ass.GetModules(true);
            foreach (Module mod in mods)
            {
                Type[] types = mod.GetTypes();
                foreach (Type type in types)
                {
                    ResourceManager rm = new ResourceManager(type.FullName, ass);
                    rm.IgnoreCase = true;
                    MethodInfo[] minfs = type.GetMethods();
                    foreach (MethodInfo minf in minfs)
                    {
                        object[] attrs = minf.GetCustomAttributes(typeof(Autodesk.AutoCAD.Runtime.CommandMethodAttribute), true);
                        foreach (object attr in attrs)
                        {
                            Autodesk.AutoCAD.Runtime.CommandMethodAttribute cma = attr as Autodesk.AutoCAD.Runtime.CommandMethodAttribute;
                            if (cma != null)
                            {
                                string commandNameGlobal = cma.GlobalName;
                                string commandNameLocal = commandNameGlobal;
                                string commandNameId = cma.LocalizedNameId;
                                if (commandNameId != null)
                                {
                                    try
                                    {
                                        commandNameLocal = rm.GetString(commandNameId);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (!ToolMain.mInitialize.CommandsGlobal.Contains(commandNameGlobal))
                                {
                                    ToolMain.mInitialize.CommandsGlobal.Add(commandNameGlobal);
                                }
                                if (!ToolMain.mInitialize.CommandsLocal.Contains(commandNameLocal))
                                {
                                    ToolMain.mInitialize.CommandsLocal.Add(commandNameLocal);
                                }
                                if (cma.GroupName != null && !ToolMain.mInitialize.CommandGroups.Contains(cma.GroupName))
                                {
                                    ToolMain.mInitialize.CommandGroups.Add(cma.GroupName);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
