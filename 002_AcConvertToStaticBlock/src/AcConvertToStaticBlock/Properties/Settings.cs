using System.Configuration;

namespace AcConvertToStaticBlock.Properties
{
    /// <summary>
    /// Benutzereinstellungen: die zuletzt gewählte Konfigurationsdatei.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        internal static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastConfigFile
        {
            get { return (string)this["LastConfigFile"]; }
            set { this["LastConfigFile"] = value; }
        }
    }
}
