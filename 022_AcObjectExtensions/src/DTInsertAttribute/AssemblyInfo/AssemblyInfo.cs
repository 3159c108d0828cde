using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using Autodesk.AutoCAD.Runtime;

namespace DTInsertAttribute.AssemblyInfo
{
    class AssemblyInfo : acMain.acMain
    {
        public AssemblyInfo()
        {
            //Anwendungs-Name ...
            Assembly _Assembly = Assembly.GetExecutingAssembly();
            ToolMain.mInitialize.ApplicationName = _Assembly.GetName().Name;

            //Anwendungs-Verzeichnis ...
            string _DLLFilename = _Assembly.Location;
            FileInfo _DLLFileInfo = new FileInfo(_DLLFilename);
            ToolMain.mInitialize.ApplicationLocation = _DLLFileInfo.DirectoryName;

            //Filename ohne Extension ...
            if (!ToolMain.mInitialize.ApplicationLocation.EndsWith("\\"))
            {
                ToolMain.mInitialize.ApplicationLocation += "\\";
            }
            ToolMain.mInitialize.ApplicationFilenBaseName = _DLLFileInfo.Name.Substring(0, _DLLFileInfo.Name.Length - _DLLFileInfo.Extension.Length);

            //Liste der Befehle ...
            ToolMain.mInitialize.CommandsGlobal = new List<string>();
            ToolMain.mInitialize.CommandsLocal = new List<string>();
            ToolMain.mInitialize.CommandGroups = new List<string>();

            //Liste der Module in der DLL ...
            Module[] _Modules = _Assembly.GetModules(true);

            //Liste der Classen gefüllt mit Methoden ...
            foreach (Module _Module in _Modules)
            {
                Type[] _Types = _Module.GetTypes();

                foreach (Type _Type in _Types)
                {
                    //Sprachressource der Klasse ...
                    ResourceManager _LanguageResource = new ResourceManager(_Type.FullName, _Assembly);
                    _LanguageResource.IgnoreCase = true;

                    //Methoden der Klasse ...
                    MethodInfo[] _Methods = _Type.GetMethods();
                    foreach (MethodInfo _Method in _Methods)
                    {
                        object[] _Atts = _Method.GetCustomAttributes(typeof(CommandMethodAttribute), true);
                        foreach (object _Att in _Atts)
                        {
                            CommandMethodAttribute _CMA = _Att as CommandMethodAttribute;
                            if (_CMA != null)
                            {
                                string _CommandGlobal = _CMA.GlobalName;
                                string _CommandLocal = _CommandGlobal;

                                string _LocalizedNameId = _CMA.LocalizedNameId;
                                if (_LocalizedNameId != null)
                                {
                                    try
                                    {
                                        _CommandLocal = _LanguageResource.GetString(_LocalizedNameId);
                                    }
                                    catch
                                    {
                                    }
                                }
                                if (!ToolMain.mInitialize.CommandsGlobal.Contains(_CommandGlobal))
                                {
                                    ToolMain.mInitialize.CommandsGlobal.Add(_CommandGlobal);
                                }
                                if (!ToolMain.mInitialize.CommandsLocal.Contains(_CommandLocal))
                                {
                                    ToolMain.mInitialize.CommandsLocal.Add(_CommandLocal);
                                }
                                if (_CMA.GroupName != null && !ToolMain.mInitialize.CommandGroups.Contains(_CMA.GroupName))
                                {
                                    ToolMain.mInitialize.CommandGroups.Add(_CMA.GroupName);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
