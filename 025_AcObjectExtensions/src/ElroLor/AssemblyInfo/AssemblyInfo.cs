using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using System.Reflection;
using System.Resources;
using System.IO;

namespace ElroLor.AssemblyInfo
{
    class AssemblyInfo : acMain.acMain
    {
        public AssemblyInfo()
        {
            Assembly curAssembly = Assembly.GetExecutingAssembly();
            ToolMain.mInitialize.ApplicationName = curAssembly.GetName().Name;
            string location = curAssembly.Location;
            FileInfo fi = new FileInfo(location);
            ToolMain.mInitialize.ApplicationLocation = fi.DirectoryName;
            if (!ToolMain.mInitialize.ApplicationLocation.EndsWith(@"\"))
            {
                ToolMain.mInitialize.ApplicationLocation += @"\";
            }
            ToolMain.mInitialize.ApplicationFilenBaseName = fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length);
            ToolMain.mInitialize.CommandsGlobal = new List<string>();
            ToolMain.mInitialize.CommandsLocal = new List<string>();
            ToolMain.mInitialize.CommandGroups = new List<string>();
            Module[] _Modules = curAssembly.GetModules(true);


            foreach (Module _Module in _Modules)
            {
                Type[] _Types = _Module.GetTypes();
                foreach (Type _Type in _Types)
                {
                    var resourceManager = new ResourceManager(_Type.FullName, curAssembly);
                    resourceManager.IgnoreCase = true;
                    MethodInfo[] _Methods = _Type.GetMethods();
                    foreach (MethodInfo _Method in _Methods)
                    {
                        object[] _Attribs = _Method.GetCustomAttributes(typeof(CommandMethodAttribute), true);
                        foreach (object _Attrib in _Attribs)
                        {
                            CommandMethodAttribute _CommandAttrib = _Attrib as CommandMethodAttribute;
                            if (_CommandAttrib != null)
                            {
                                var globalCommandName = _CommandAttrib.GlobalName;
                                var localCommandName = globalCommandName;
                                var localizedId = _CommandAttrib.LocalizedNameId;
                                if (localizedId != null)
                                {
                                    try
                                    {
                                        localCommandName = resourceManager.GetString(localizedId);
                                    }
                                    catch { }
                                }
                                    
                                    
                                if (!ToolMain.mInitialize.CommandsGlobal.Contains(globalCommandName))
                                    ToolMain.mInitialize.CommandsGlobal.Add(globalCommandName);
                                if (!ToolMain.mInitialize.CommandsLocal.Contains(localCommandName))
                                    ToolMain.mInitialize.CommandsLocal.Add(localCommandName);
                                var curGroupname = _CommandAttrib.GroupName;
                                if ((curGroupname != null) && (!ToolMain.mInitialize.CommandGroups.Contains(curGroupname)))
                                    ToolMain.mInitialize.CommandGroups.Add(curGroupname);

                            }
                        }
                    }
                }
            }
        }
    }
}
