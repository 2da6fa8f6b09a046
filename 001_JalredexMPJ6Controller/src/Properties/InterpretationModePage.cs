using System.Collections.Specialized;
using System.Configuration;

namespace Jalredex.MPJ6Controller.Properties
{
    /// <summary>
    /// Settings of the interpretation mode page: the names of the original language and the four interpreters' languages.
    /// </summary>
    internal sealed class InterpretationModePage : ApplicationSettingsBase
    {
        private static readonly InterpretationModePage _defaultInstance = (InterpretationModePage)Synchronized(new InterpretationModePage());

        public static InterpretationModePage Default
        {
            get
            {
                return _defaultInstance;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>Polish</string>\r\n  <string>English</string>\r\n  <string>German</string>\r\n  <string>French</string>\r\n  <string>Italian</string>\r\n</ArrayOfString>")]
        public StringCollection LanguageNames
        {
            get
            {
                return (StringCollection)this["LanguageNames"];
            }
            set
            {
                this["LanguageNames"] = value;
            }
        }
    }
}
