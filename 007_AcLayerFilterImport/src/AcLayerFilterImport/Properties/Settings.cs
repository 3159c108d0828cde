using System.Configuration;

namespace AcLayerFilterImport.Properties
{
    /// <summary>
    /// Benutzereinstellungen: die zuletzt gewählte Zeichnung ("--" = noch keine) und Konfigurationsdatei.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        internal static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("--")]
        public string LastFile
        {
            get { return (string)this["LastFile"]; }
            set { this["LastFile"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastConfigFile
        {
            get { return (string)this["LastConfigFile"]; }
            set { this["LastConfigFile"] = value; }
        }
    }
}
