using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    /// <summary>
    /// The user accounts page's account list, the selected and edited account and the state of
    /// its controls. Selecting an account shows its data and the edit and delete buttons.
    /// </summary>
    public class AccountsEditPageViewModel : INotifyPropertyChanged
    {
        private readonly UserAccountDatabaseManager _userAccountDatabaseManager;

        private int _selectedUserAccountIndex = -1;
        private UserAccount _selectedUserAccount;
        private UserAccount _editedUserAccount;
        private bool _canChangeAccountType;
        private Visibility _editAndDeleteButtonVisibility = Visibility.Hidden;
        private bool _isUserDataBorderEnabled;
        private Visibility _userDataVisibility = Visibility.Hidden;
        private Visibility _passwordCancelAndSaveVisibility = Visibility.Hidden;
        private bool _isUserAccountsListViewEnabled = true;

        public UserAccountCollection UserAccounts
        {
            get { return _userAccountDatabaseManager.UserAccounts; }
        }

        public int SelectedUserAccountIndex
        {
            get { return _selectedUserAccountIndex; }
            set
            {
                if (_selectedUserAccountIndex != value)
                {
                    _selectedUserAccountIndex = value;
                    NotifyPropertyChanged("SelectedUserAccountIndex");
                }
            }
        }

        public UserAccount SelectedUserAccount
        {
            get { return _selectedUserAccount; }
            set
            {
                if (_selectedUserAccount != value)
                {
                    _selectedUserAccount = value;
                    NotifyPropertyChanged("SelectedUserAccount");
                    EditAndDeleteButtonVisibility = (value != null) ? Visibility.Visible : Visibility.Hidden;
                    UserDataVisibility = EditAndDeleteButtonVisibility;
                }
            }
        }

        public UserAccount EditedUserAccount
        {
            get { return _editedUserAccount; }
            set
            {
                _editedUserAccount = value;
                NotifyPropertyChanged("EditedUserAccount");
            }
        }

        public bool CanChangeAccountType
        {
            get { return _canChangeAccountType; }
            set
            {
                if (_canChangeAccountType != value)
                {
                    _canChangeAccountType = value;
                    NotifyPropertyChanged("CanChangeAccountType");
                }
            }
        }

        public Visibility EditAndDeleteButtonVisibility
        {
            get { return _editAndDeleteButtonVisibility; }
            set
            {
                if (_editAndDeleteButtonVisibility != value)
                {
                    _editAndDeleteButtonVisibility = value;
                    NotifyPropertyChanged("EditAndDeleteButtonVisibility");
                }
            }
        }

        public bool IsUserDataBorderEnabled
        {
            get { return _isUserDataBorderEnabled; }
            set
            {
                if (_isUserDataBorderEnabled != value)
                {
                    _isUserDataBorderEnabled = value;
                    NotifyPropertyChanged("IsUserDataBorderEnabled");
                }
            }
        }

        public Visibility UserDataVisibility
        {
            get { return _userDataVisibility; }
            set
            {
                if (_userDataVisibility != value)
                {
                    _userDataVisibility = value;
                    NotifyPropertyChanged("UserDataVisibility");
                }
            }
        }

        public Visibility PasswordCancelAndSaveVisibility
        {
            get { return _passwordCancelAndSaveVisibility; }
            set
            {
                if (_passwordCancelAndSaveVisibility != value)
                {
                    _passwordCancelAndSaveVisibility = value;
                    NotifyPropertyChanged("PasswordCancelAndSaveVisibility");
                }
            }
        }

        public bool IsUserAccountsListViewEnabled
        {
            get { return _isUserAccountsListViewEnabled; }
            set
            {
                if (_isUserAccountsListViewEnabled != value)
                {
                    _isUserAccountsListViewEnabled = value;
                    NotifyPropertyChanged("IsUserAccountsListViewEnabled");
                }
            }
        }

        public AccountsEditPageViewModel(UserAccountDatabaseManager userAccountDatabaseManager)
        {
            _userAccountDatabaseManager = userAccountDatabaseManager;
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
