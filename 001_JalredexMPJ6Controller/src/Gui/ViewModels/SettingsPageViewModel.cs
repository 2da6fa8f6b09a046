/*
 * Supplies the settings screen with read-only device details, build version details and editable
 * language, external application and background settings. Device details are read from the shared
 * device on every get, and version strings come from the executing assembly's metadata. The
 * constructor takes the external application collection and the language from the user's
 * preferences, and the language list from Globalization. The background fields are not initialized
 * here, so they hold their defaults until something binds or assigns them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    public class SettingsPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The field is readonly, so the constructor is the only place that assigns it, and its
        /// null initializer is always overwritten there.
        /// </summary>
        private readonly DeviceSingleton _device = null;

        #region Private fields

        private List<KeyValuePair<string, string>> _languages;
        private string _selectedLanguage;
        
        private Configuration.ExternalApplicationCollection _externalApplications;

        private BackgroundType _backgroundType;
        private System.Windows.Media.Brush _studentsListViewBackgroundSolidBrush;
        private System.Windows.Media.Color _studentsListViewBackgroundSolidColor;
        private BitmapImage _backgroundBitmapImage;

        #endregion

        #region Public properties

        /// <summary>
        /// SerialNumber, FirmwareVersion, TerminalsTypeText and TerminalFirmwareVersion have no
        /// backing fields and never notify. A view therefore sees new device values only when it
        /// reads them again.
        /// </summary>
        public string SerialNumber
        {
            get { return _device.SerialNumber; }
        }

        public string FirmwareVersion
        {
            get { return _device.Version; }
        }

        public string TerminalsTypeText
        {
            get { return _device.TerminalsTypeText; }
        }

        public string TerminalFirmwareVersion
        {
            get { return _device.TerminalFirmwareVersion; }
        }

        public string AssemblyVersion
        {
            // Takes the version from the assembly's identity as a four-part
            // Major.Minor.Build.Revision string. This can differ from the file and product
            // versions below.
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public string FileVersion
        {
            get 
            {
                // FileVersion and ProductVersion both read the version resource of the assembly
                // file at Location on every get. Nothing is cached, so each binding read goes back
                // to that file.
                FileVersionInfo v = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                return v.FileVersion;
            }
        }

        public string ProductVersion
        {
            get
            {
                FileVersionInfo v = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                return v.ProductVersion;
            }
        }

        public List<KeyValuePair<string, string>> Languages
        {
            get { return _languages; }
            set
            {
                // The guard compares references, so assigning a different list with the same
                // contents still notifies.
                if (_languages != value)
                {
                    _languages = value;
                    NotifyPropertyChanged("Languages");
                }
            }
        }

        public string SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                // The chosen language is only stored in this field; nothing in this class writes
                // it back to the preferences.
                if (_selectedLanguage != value)
                {
                    _selectedLanguage = value;
                    NotifyPropertyChanged("SelectedLanguage");
                }
            }
        }

        public Configuration.ExternalApplicationCollection ExternalApplications
        {
            get { return _externalApplications; }

            set
            {
                if (_externalApplications != value)
                {
                    _externalApplications = value;
                    NotifyPropertyChanged("ExternalApplications");
                }
            }
        }

        public BackgroundType BackgroundType
        {
            get { return _backgroundType; }
            set
            {
                // The guard prevents a notification when the same background type is assigned
                // again.
                if (_backgroundType != value)
                {
                    _backgroundType = value;
                    NotifyPropertyChanged("BackgroundType");
                }
            }
        }

        public System.Windows.Media.Brush StudentsListViewBackgroundSolidBrush
        {
            get { return _studentsListViewBackgroundSolidBrush; }
            set
            {
                // This setter and the color and bitmap setters below notify unconditionally. All
                // three start at their defaults: null for the brush and bitmap, and all-zero ARGB
                // for the color.
                _studentsListViewBackgroundSolidBrush = value;
                NotifyPropertyChanged("StudentsListViewBackgroundSolidBrush");
            }
        }

        public System.Windows.Media.Color StudentsListViewBackgroundSolidColor
        {
            get { return _studentsListViewBackgroundSolidColor; }
            set
            {
                _studentsListViewBackgroundSolidColor = value;
                NotifyPropertyChanged("StudentsListViewBackgroundSolidColor");
            }
        }
        public BitmapImage BackgroundBitmapImage
        {
            get { return _backgroundBitmapImage; }
            set
            {
                _backgroundBitmapImage = value;
                NotifyPropertyChanged("BackgroundBitmapImage");
            }
        }
        #endregion

        /// <summary>
        /// The preferences argument must be non-null, because it is dereferenced at once.
        /// </summary>
        public SettingsPageViewModel(DeviceSingleton device, UserPreferences preferences)
        {
            _device = device;

            // The field is assigned directly instead of through the property, so no notification
            // is raised for it.
            _externalApplications = preferences.ExternalApplications;

            // These go through the property setters, but no handler can be attached to
            // PropertyChanged yet, so the calls only store the values.
            Languages = Globalization.GetLanguages();
            SelectedLanguage = preferences.Language;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
