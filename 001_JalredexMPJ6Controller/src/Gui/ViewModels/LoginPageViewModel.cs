using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    /// <summary>
    /// The languages the login page offers and the one selected (its culture code).
    /// </summary>
    public class LoginPageViewModel : INotifyPropertyChanged
    {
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
