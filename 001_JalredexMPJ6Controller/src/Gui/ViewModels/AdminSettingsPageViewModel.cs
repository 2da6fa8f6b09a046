using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    /// <summary>
    /// The admin settings page's language list, the logged user's language and the main unit's
    /// audio inputs whose volumes the page sets.
    /// </summary>
    public class AdminSettingsPageViewModel : INotifyPropertyChanged
    {
        private readonly DeviceSingleton _device;
        private List<KeyValuePair<string, string>> _languages;
        private string _selectedLanguage;

        public List<KeyValuePair<string, string>> Languages
        {
            get { return _languages; }
            set
            {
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
                if (_selectedLanguage != value)
                {
                    _selectedLanguage = value;
                    NotifyPropertyChanged("SelectedLanguage");
                }
            }
        }

        public AudioInputCollection AudioInputs
        {
            get { return _device.EnabledAudioInputs; }
        }

        public AdminSettingsPageViewModel(DeviceSingleton device, Configuration.Settings settings, UserAccount loggedUser)
        {
            _device = device;
            Languages = Globalization.GetLanguages();
            SelectedLanguage = loggedUser.Preferences.Language;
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
