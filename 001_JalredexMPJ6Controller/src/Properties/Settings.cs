using System.Configuration;

namespace Jalredex.MPJ6Controller.Properties
{
    /// <summary>
    /// The program's own settings (user interface culture).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings _defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return _defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("en")]
        public string AppUICulture
        {
            get
            {
                return (string)this["AppUICulture"];
            }
            set
            {
                this["AppUICulture"] = value;
            }
        }
    }
}
