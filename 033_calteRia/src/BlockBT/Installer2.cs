using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Management;
using calteRia;
using System.IO;
using System.Collections;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Diagnostics;
using System.ComponentModel;

namespace BlockBT
{
    [RunInstaller(true)]
    public class Installer2 : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components;

        public Installer2()
        {
            InitializeComponent();
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            string assemblypath = new FileInfo(Context.Parameters["assemblypath"]).DirectoryName;
            try { SetDirectoryAccessRights(assemblypath); } catch (PlatformNotSupportedException) { } //Mono: keine Windows-ACL


            string PfadUnInstFile = Context.Parameters["assemblypath"];
            FileInfo fi = new FileInfo(PfadUnInstFile);
            string Path = fi.DirectoryName;
            Path += (Path.EndsWith(@"\")) ? "" : @"\";
            string pdfPath = Path + "Installation.pdf";
            if (File.Exists(pdfPath))
            {
                System.Diagnostics.Process.Start(pdfPath);
            }


            string _dtName = Context.Parameters["produkt"]; 
            string _relStr = Context.Parameters["version"];
            string _cryKls = Context.Parameters["crypt"];
            string _acadDll = Context.Parameters["AutoCADdllToRegister"];

            string[] _RegAcadDll = _acadDll.Split('|');

            
            string _appname = _dtName + _relStr;
            Path += (Path.EndsWith(@"\")) ? "" : @"\";
            string ProgrammpPath = Path + _relStr + @"\";
            string licFileApp = ProgrammpPath + "pipexpress.lic";
            try { SetAccessRigthsToFullControl(new DirectoryInfo(Path)); } catch (PlatformNotSupportedException) { }
            Register_DalmeRix.Register(_appname, Path, _cryKls);


            Register_DalmeRix.CreateLifetimeLicenseFile("pipexpress", licFileApp);
            foreach (string s in _RegAcadDll)
            {
                string _assPath = ProgrammpPath + s;
                AutoCAD_Releases acvrt = new AutoCAD_Releases(_relStr);
                acvrt.RegisterApplication(_assPath, s.Substring(0,s.Length-4));
            }
        }

        private void SetAccessRigthsToFullControl(DirectoryInfo _di)
        {
            DirectorySecurity sec = Directory.GetAccessControl(_di.FullName);
            AuthorizationRuleCollection rules = sec.GetAccessRules(true, true, typeof(NTAccount));
            foreach (FileSystemAccessRule rule in rules)
            {
                string who = rule.IdentityReference.Value;
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    try
                    {
                        DirectorySecurity fscNew = Directory.GetAccessControl(_di.FullName);
                        FileSystemAccessRule fsarExistingObjNew = new FileSystemAccessRule(who, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                        fscNew.AddAccessRule(fsarExistingObjNew);
                        fsarExistingObjNew = new FileSystemAccessRule(who, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
                        fscNew.AddAccessRule(fsarExistingObjNew);
                        fsarExistingObjNew = new FileSystemAccessRule(who, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow);
                        fscNew.AddAccessRule(fsarExistingObjNew);
                        // apply security settings to the folder
                        Directory.SetAccessControl(_di.FullName, fscNew);
                    }
                    catch { }
                }
            }
        }
        private static void SetDirectoryAccessRights(String file)
        {

            DirectorySecurity sec = Directory.GetAccessControl(file);
            AuthorizationRuleCollection rules = sec.GetAccessRules(true, true, typeof(NTAccount));
            foreach (FileSystemAccessRule rule in rules)
            {
                string who = rule.IdentityReference.Value;
                if (rule.FileSystemRights != FileSystemRights.FullControl)
                {
                    try
                    {
                        DirectorySecurity fscNew = Directory.GetAccessControl(file);
                        FileSystemAccessRule fsarExistingObjNew = new FileSystemAccessRule(who, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.InheritOnly, AccessControlType.Allow);
                        fscNew.AddAccessRule(fsarExistingObjNew);
                        fsarExistingObjNew = new FileSystemAccessRule(who, FileSystemRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
                        fscNew.AddAccessRule(fsarExistingObjNew);
                        fsarExistingObjNew = new FileSystemAccessRule(who, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow);
                        fscNew.AddAccessRule(fsarExistingObjNew);
                        // apply security settings to the folder
                        Directory.SetAccessControl(file, fscNew);
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }      
    }    
}
