using System.Configuration;

namespace SYDEFEN.Properties
{
    /// <summary>
    /// Anwendungseinstellungen des Tools; die Konfiguration selbst liegt in Constants.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }
    }
}
