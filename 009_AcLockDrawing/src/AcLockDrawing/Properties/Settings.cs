using System.Configuration;

namespace AcLockDrawing.Properties
{
    /// <summary>
    /// Benutzereinstellungen: die zuletzt gesperrte Zeichnung und ihre Schlüssel-Zeichenkette.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        internal static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastDrawing
        {
            get { return (string)this["LastDrawing"]; }
            set { this["LastDrawing"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string LastPasswort
        {
            get { return (string)this["LastPasswort"]; }
            set { this["LastPasswort"] = value; }
        }
    }
}
