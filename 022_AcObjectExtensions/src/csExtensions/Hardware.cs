/*
 * Reads facts about the local machine and session from Windows: a volume serial number and the
 * computer's domain through WMI queries, and the current account name through WindowsIdentity.
 * Each method is an independent static call with no shared state.
 */
namespace csExtensions
{
    using System.Management;

    public static class Hardware
    {
        public static string dtGetVolumeSerial(string drive)
        {
            // The drive is passed as a bare letter because the code adds the colon, so "C" becomes
            // win32_logicaldisk.deviceid="C:". Get() loads the instance before its property is
            // read.
            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"" + drive + ":\"");
            disk.Get();

            string volumeSerial = disk["VolumeSerialNumber"].ToString();
            disk.Dispose();

            return volumeSerial;
        }

        public static string dtgetDomainName()
        {
            // Windows Management calss
            string _Domain = "";
            ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
            ManagementObjectCollection instances = mc.GetInstances();
            // Only the first instance is read; the break ends the loop once the domain is set.
            foreach (ManagementObject i in instances)
            {
                if (_Domain == "")
                {
                    _Domain = i.Properties["domain"].Value.ToString();
                    break;
                }
            }
            return _Domain;
        }

        public static string dtget_current_user()
        {
            try
            {
                System.Security.Principal.WindowsIdentity _WI;
                _WI = System.Security.Principal.WindowsIdentity.GetCurrent();
                string _CurrUser = _WI.Name;
                return _CurrUser;
            }
            catch (System.Exception)
            {
                // A failure shows a message box and returns an empty string instead of throwing.
                System.Windows.Forms.MessageBox.Show("Fehler! Der aktuell angemeldete Benutzer konnte nicht ermittelt werden!");
                return "";
            }
        }
    }
}
