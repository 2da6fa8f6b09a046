using System.Configuration;

namespace Jalredex.MPJ6Controller.Properties
{
    /// <summary>
    /// Settings of the settings pages.
    /// </summary>
    internal sealed class SettingsPage : ApplicationSettingsBase
    {
        private static readonly SettingsPage _defaultInstance = (SettingsPage)Synchronized(new SettingsPage());

        public static SettingsPage Default
        {
            get
            {
                return _defaultInstance;
            }
        }
    }
}
