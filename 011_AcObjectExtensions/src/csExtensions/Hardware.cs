/*
 * Reads machine and session details through WMI and Windows identity: a drive's volume serial, the
 * computer's domain and the current user's account name. Each method queries on its own, with no
 * shared state.
 */
using System;
using System.Management;
using System.Security.Principal;
using System.Windows.Forms;

namespace csExtensions
{
    static class Hardware
    {
        internal static
        string dtGetVolumeSerial(string drive)
        {
            // The caller passes a bare drive letter and the colon is appended here, so "C" queries
            // device "C:".
            ManagementObject disk = new ManagementObject(@"win32_logicaldisk.deviceid=""" + drive + @":""");
            disk.Get();

            string _string = disk["VolumeSerialNumber"].ToString();
            disk.Dispose();

            return _string;
        }
        internal static
        string dtgetDomainName()
        {
            string domainName = "";
            ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection moc = mc.GetInstances();
            foreach (ManagementObject mo in moc)
            {
                // Only the first instance's domain is taken before the loop breaks; with no
                // instances, the empty string is returned.
                if (domainName == "")
                {
                    domainName = mo.Properties["domain"].Value.ToString();
                    break;
                }
            }
            return domainName;
        }
        internal static
        string dtget_current_user()
        {
            // get the WindowsIdentity object that uses 
            // the impersonation API.
            try
            {
                WindowsIdentity wi = WindowsIdentity.GetCurrent();
                string userName = wi.Name;

                return userName;
            }
            catch (Exception)
            {
                // On failure an error message box is shown and the caller gets an empty string.
                MessageBox.Show("Fehler! Der aktuell angemeldete Benutzer konnte nicht ermittelt werden!");
                return "";
            }
            
        }
    }
}
