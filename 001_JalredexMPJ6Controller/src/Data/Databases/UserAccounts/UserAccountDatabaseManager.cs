/*
 * Manages the user account database file and the current login. LoadDatabase reads the file named
 * in the constructor through MpjFileReader and reports read failures in a message box. It seeds an
 * administrator and a standard account when the file is missing or the database is empty, and
 * SaveDatabase writes the data back. VerifyUser checks the built-in manufacturer and service
 * credentials before stored accounts and sets LoggedUser on success. Until LoadDatabase runs,
 * lookups go to the empty database created by the field initializer.
 */
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.WPF;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using static Jalredex.MPJ6Controller.Localization.Globalization;


namespace Jalredex.MPJ6Controller.Data.Databases.UserAccounts
{
    public class UserAccountDatabaseManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Built-in credentials are kept Base64-encoded and decoded as UTF-8 each time they are
        /// used.
        /// </summary>
        private const string ManufacturerName = "";
        private const string ManufacturerPassword = "";
        private const string ServiceName = "";
        private const string ServicePassword = "";
        private const string AdminName = "";
        private const string AdminPassword = "";

        private const string DefaultUserName = "dXNlcg==";
        private const string DefaultUserPassword = "dXNlcg==";

        /// <summary>
        /// This cache is filled on the first GetAccountTypes call.
        /// </summary>
        private Dictionary<AccountType, string> _accountTypeDictionary;

        private readonly string _databaseFileName;

        /// <summary>
        /// Starts as the shared Empty account, meaning nobody is logged in; the setter notifies
        /// only when a different object is assigned.
        /// </summary>
        private UserAccount _loggedUser = UserAccount.Empty;
        public UserAccount LoggedUser
        {
            get
            {
                return _loggedUser;
            }
            set
            {
                if (_loggedUser != value)
                {
                    _loggedUser = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public UserAccountCollection UserAccounts
        {
            get
            {
                return _database.UserAccounts;
            }
        }

        private UserAccountDatabase _database = new UserAccountDatabase();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Uses the file name held by App.
        /// </summary>
        public UserAccountDatabaseManager() : this(App.UserAccountsDataBaseFileName)
        {
        }

        public UserAccountDatabaseManager(string databaseFileName)
        {
            _databaseFileName = databaseFileName;
            LoggedUser = UserAccount.Empty;
        }

        #region Methodes

        public void LoadDatabase()
        {
            if (File.Exists(_databaseFileName))
            {
                try
                {
                    // On any failure below, the previous _database object stays in place and only
                    // a localized message is shown. An InvalidOperationException gets a different
                    // message key from all other failures.
                    _database = (UserAccountDatabase)MpjFileReader.Read(_databaseFileName, typeof(UserAccountDatabase));
                }
                catch (System.InvalidOperationException)
                {
                    ShowError("MsgErrDatabaseReadingError");
                }
                catch (System.IO.FileNotFoundException)
                {
                    ShowError("MsgErrDatabaseReadingIgnoreError");
                }
                catch (Exception)
                {
                    ShowError("MsgErrDatabaseReadingIgnoreError");
                }
                // Default accounts are added in memory here but not saved, so the file changes
                // only at the next SaveDatabase.
                if (_database.IsEmpty) // In case of initial reading error
                {
                    CreateDefaultUserAccounts();
                }
            }
            else
            {
                // A missing file is seeded and written at once, so a later LoadDatabase finds it
                // if the write succeeded.
                CreateDefaultUserAccounts();
                SaveDatabase();
            }
        }

        /// <summary>
        /// Accounts are added only when the database reports IsEmpty, administrator first and
        /// standard default second.
        /// </summary>
        private void CreateDefaultUserAccounts()
        {
            if (_database.UserAccounts == null)
            {
                _database.UserAccounts = new UserAccountCollection();
            }

            if (_database.IsEmpty)
            {
                string adminName = Encoding.UTF8.GetString(Convert.FromBase64String(AdminName));
                string adminPassword = Encoding.UTF8.GetString(Convert.FromBase64String(AdminPassword));
                UserAccount administrator = new UserAccount(AccountType.Administrator, adminName, adminPassword);
                UserAccounts.Add(administrator);

                string userName = Encoding.UTF8.GetString(Convert.FromBase64String(DefaultUserName));
                string userPassword = Encoding.UTF8.GetString(Convert.FromBase64String(DefaultUserPassword));
                UserAccount defaultUser = new UserAccount(AccountType.Standard, userName, userPassword);
                UserAccounts.Add(defaultUser);
            }
        }

        public void SaveDatabase()
        {
            try
            {
                MpjFileWriter.Write(_databaseFileName, _database);
                // The flag is cleared only after a successful write; on failure it stays set and a
                // message is shown.
                _database.IsModified = false;
            }
            catch (Exception)
            {
                ShowError("MsgErrUserAccountsDatabaseWrite");
            }
        }

        private static void ShowError(string key)
        {
            // Shows the localized text for the key with an empty caption, an OK button and no
            // icon.
            MPJ6MessageBox.Show(GetString(key), "", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
        }

        public bool VerifyUser(string user, string password)
        {
            // A null or empty name fails without touching LoggedUser.
            if (string.IsNullOrEmpty(user))
            {
                return false;
            }

            string decodedManufacturerName = Encoding.UTF8.GetString(Convert.FromBase64String(ManufacturerName));
            string decodedManufacturerPassword = Encoding.UTF8.GetString(Convert.FromBase64String(ManufacturerPassword));

            string decodedServiceName = Encoding.UTF8.GetString(Convert.FromBase64String(ServiceName));
            string decodedServicePassword = Encoding.UTF8.GetString(Convert.FromBase64String(ServicePassword));

            // Built-in pairs are tested before stored accounts, so a stored account whose name and
            // password equal a built-in pair logs in as that built-in type.
            if (decodedManufacturerName.Equals(user) && decodedManufacturerPassword.Equals(password))
            {
                // A new account object, not added to UserAccounts, is created on each built-in
                // login. The manufacturer one gets a time-based ID, while the service one gets the
                // fixed ID that UserAccount gives Service accounts.
                LoggedUser = new UserAccount(AccountType.Manufacturer, "MANUFACTURER", string.Empty);
                return true;
            }
            else if (decodedServiceName.Equals(user) && decodedServicePassword.Equals(password))
            {
                LoggedUser = new UserAccount(AccountType.Service, "SERVICE", string.Empty);
                return true;
            }
            else
            {
                // The name is compared again with string.Equals, which is ordinal and
                // case-sensitive, and the password must match exactly. On failure LoggedUser keeps
                // its previous value.
                UserAccount u = FindAccountByUserName(user);
                if ((u != null) && (u.UserName.Equals(user)) && (u.Password.Equals(password)))
                {
                    LoggedUser = u;
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Only a missing preferences file leads to defaults; any other exception from the reader
        /// passes to the caller.
        /// </summary>
        public static void LoadUserPreferencesOrCreateDefaultIfNotFound(UserAccount user)
        {
            try
            {
                user.Preferences = UserPreferencesReader.Read(user.ID);
            }
            catch (FileNotFoundException)
            {
                CreateDefaultPreferences(user);
            }
        }

        private static void CreateDefaultPreferences(UserAccount user)
        {
            // The account ID is copied into the existing Preferences object before initializing
            // and writing it, so the preferences carry this account's ID.
            user.Preferences.UserID = user.ID;
            UserPreferencesInitializer.InitializeDefault(user.Preferences);
            UserPreferencesWriter.Write(user.Preferences);
        }



        /// <summary>
        /// The dictionary is built once and cached with three entries: Standard, Guest and
        /// Administrator. Manufacturer, Service and None are not offered, and the names are
        /// localized only at the first call.
        /// </summary>
        public Dictionary<AccountType, string> GetAccountTypes()
        {
            if (_accountTypeDictionary == null)
            {
                _accountTypeDictionary = new Dictionary<AccountType, string>();
                _accountTypeDictionary.Add(AccountType.Standard, GetString("StandardUser"));
                _accountTypeDictionary.Add(AccountType.Guest, GetString("Guest"));
                _accountTypeDictionary.Add(AccountType.Administrator, GetString("Administrator"));
            }
            return _accountTypeDictionary;
        }

        /// <summary>
        /// With an empty name the ID is only the timestamp part, and it stays fixed when a name is
        /// set later.
        /// </summary>
        public static UserAccount CreateUserAccount(AccountType accountType)
        {
            return new UserAccount(accountType, string.Empty, string.Empty);
        }

        /// <summary>
        /// Default preferences are initialized and written for each added account. The return value
        /// is UserCount minus one, so it is 2 once three accounts exist, the last position.
        /// </summary>
        public int AddUserAccount(UserAccount userAccount)
        {
            _database.AddUser(userAccount);

            UserPreferencesInitializer.InitializeDefault(userAccount.Preferences);
            UserPreferencesWriter.Write(userAccount.Preferences);

            return (_database.UserCount - 1);
        }

        /// <summary>
        /// Nothing in this method writes the file.
        /// </summary>
        public void DeleteUserAccountAt(int index)
        {
            _database.DeleteUser(index);
        }

        public UserAccount FindAccountByUserName(string userName)
        {
            return _database.FindAccountByUserName(userName);
        }

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
