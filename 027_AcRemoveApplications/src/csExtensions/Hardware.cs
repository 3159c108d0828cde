/*
 * Reads machine and session facts: a volume's serial number and the computer's domain through WMI,
 * and the name of the current Windows account. The methods share no state and can be called in any
 * order. Only the user lookup catches failures; it shows a message box and returns an empty
 * string.
 */
using System;
using System.Management;
using System.Security.Principal;
using System.Windows.Forms;


namespace csExtensions
{
    internal static class Hardware
    {
        internal static string dtGetVolumeSerial(string drive)
        {
            // drive is the bare letter, so "C" builds the WMI path
            // win32_logicaldisk.deviceid="C:".
            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + drive + ":\"");
            disk.Get();

            string volumeSerial = disk["VolumeSerialNumber"].ToString();
            disk.Dispose();

            return volumeSerial;
        }

        internal static string dtgetDomainName()
        {
            string domainName = "";

            ManagementClass domain        = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection os = domain.GetInstances();
            
            // Only the first instance is read. If WMI returns no instances, the empty string is
            // returned.
            foreach (ManagementObject moobject in os)
            {
                if (domainName == "")
                {
                    domainName = moobject.Properties["domain"].Value.ToString();
                    break;
                }
            }

            return domainName;
        }

        internal static string  dtget_current_user()
        {
            try
            {
                System.Security.Principal.WindowsIdentity winId = WindowsIdentity.GetCurrent();
                string userName = winId.Name;

                return userName;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Fehler! Der aktuell angemeldete Benutzer konnte nicht ermittelt werden!");
                return "";
            }
        }
 
    }
}
