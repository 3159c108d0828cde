using System.Reflection;
using System.IO;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Resources;
using acMain;


namespace SYDEFEN.AssemblyInfo
{
    class AssemblyInfo : acMain.acMain
    {
        #region Ctor
        public AssemblyInfo()
        {
            System.Reflection.Assembly _asm = System.Reflection.Assembly.GetExecutingAssembly();


            //ApplicationName
            ToolMain.mInitialize.ApplicationName = _asm.GetName().Name;


            //ApplicationLocation
            string _loc = _asm.Location;
            FileInfo _afi = new FileInfo(_loc);



            ToolMain.mInitialize.ApplicationLocation = _afi.DirectoryName;
            if (!ToolMain.mInitialize.ApplicationLocation.EndsWith("\\"))
            {
                ToolMain.mInitialize.ApplicationLocation = ToolMain.mInitialize.ApplicationLocation + "\\";
            }


            //ApplicationFilenBaseName
            ToolMain.mInitialize.ApplicationFilenBaseName = _afi.Name.Substring(0, _afi.Name.Length - _afi.Extension.Length);



            //CommandsGlobal
            CommandsGlobal = new List<string>();
            CommandsLocal = new List<string>();
            CommandGroups = new List<string>();

            foreach (Module _AssemblyModule in _asm.GetModules(true))
            {
                foreach (Type _AssemblyType in _AssemblyModule.GetTypes())
                {
                    ResourceManager _Resources = new ResourceManager(_AssemblyType.FullName, _asm);
                    _Resources.IgnoreCase = true;
                    foreach (MethodInfo _AssemblyMethod in _AssemblyType.GetMethods())
                    {
                        object[] attribs = _AssemblyMethod.GetCustomAttributes(typeof(CommandMethodAttribute), true);
                        foreach (object _CommandAttribute in attribs)
                        {
                            CommandMethodAttribute _CommandMethodAttribute = _CommandAttribute as CommandMethodAttribute;

                            if (_CommandMethodAttribute != null)
                            {
                                string _GlobalName = _CommandMethodAttribute.GlobalName;
                                string _LocalName = _GlobalName;
                                string _LocalizedNameId = _CommandMethodAttribute.LocalizedNameId;

                                if (_LocalizedNameId != null)
                                {
                                    try
                                    {
                                        _LocalName = _Resources.GetString(_LocalizedNameId);
                                    }
                                    catch
                                    {
                                        //nix
                                    }
                                }

                                if (!CommandsGlobal.Contains(_GlobalName))
                                {
                                    CommandsGlobal.Add(_GlobalName);
                                }
                                if (!CommandsLocal.Contains(_LocalName))
                                {
                                    CommandsLocal.Add(_LocalName);
                                }

                                if (_CommandMethodAttribute.GroupName != null)
                                {
                                    if (!CommandGroups.Contains(_CommandMethodAttribute.GroupName))
                                    {
                                        CommandGroups.Add(_CommandMethodAttribute.GroupName);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        #endregion


    }
}
