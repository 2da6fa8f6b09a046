/*
 * Represents one login account with an ID, an account type, a user name, a password and
 * preferences. It is written to XML except for the preferences and the derived role flags. Only
 * UserName raises PropertyChanged. The three-argument constructor derives the ID from the account
 * type, the current local time and the characters of the user name, then creates preferences tied
 * to that ID; the parameterless constructor sets ID to zero and the type to Standard.
 */
using Jalredex.MPJ6Controller.Configuration.User;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;


namespace Jalredex.MPJ6Controller.Data.Databases.UserAccounts
{
    [XmlRoot("UserAccount")]
    public class UserAccount : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Shared placeholder meaning no logged-in user. It is built once through the
        /// three-argument constructor, so it gets a time-based ID and its own UserPreferences.
        /// </summary>
        public static readonly UserAccount Empty = new UserAccount(AccountType.None, string.Empty, string.Empty);

        #region Properties

        public long ID { get; set; }

        public AccountType Type { get; set; }

        private string _userName;
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                if (_userName != value)
                {
                    _userName = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public string Password { get; set; }

        [XmlIgnore]
        public UserPreferences Preferences { get; set; }

        [XmlIgnore]
        public bool IsManufacturer
        {
            get
            {
                return Type == AccountType.Manufacturer;
            }
        }

        [XmlIgnore]
        public bool IsAdministrator
        {
            get
            {
                return (Type == AccountType.Administrator);
            }
        }

        [XmlIgnore]
        public bool IsService
        {
            get
            {
                return (Type == AccountType.Service);
            }
        }

        [XmlIgnore]
        public bool IsAdministratorOrService
        {
            get
            {
                return (Type == AccountType.Administrator || Type == AccountType.Service);
            }
        }

        /// <summary>
        /// Upper-cases the enum name, so Administrator becomes ADMINISTRATOR.
        /// </summary>
        [XmlIgnore]
        public string TypeName
        {
            get
            {
                return Type.ToString().ToUpper();
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// XmlSerializer needs this constructor. Preferences is XmlIgnore, so an account read from
        /// the file carries these default preferences until they are replaced.
        /// </summary>
        public UserAccount()
        {
            ID = 0;
            Type = AccountType.Standard;
            UserName = string.Empty;
            Password = string.Empty;
            Preferences = new UserPreferences();
        }

        public UserAccount(AccountType accountType, string userName, string password)
        {
            Type = accountType;
            UserName = userName;
            Password = password;
            // The ID is computed once from the values at this point; changing UserName later
            // leaves it unchanged.
            ID = CreateUserAccountId(Type, UserName);
            Preferences = new UserPreferences(ID);
        }

        #endregion

        #region Methodes

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private long CreateUserAccountId(AccountType accountType, string userName)
        {
            long id = 0;

            // During the creation of account type Service, ID is fixed. Otherwise current time is used when creating account.
            if (accountType == AccountType.Service)
            {
                id = 20230313619398656;
            }
            else
            {
                // Each time part is scaled into its own decimal digit field, giving year, month,
                // day, hour, minute, second and millisecond as 4, 2, 2, 2, 2, 2 and 3 digits. For
                // example, month 5 adds 500000000000 and second 15 adds 15000.
                DateTime timeStamp = DateTime.Now;
                id += (long)timeStamp.Year * 10000000000000;
                id += (long)timeStamp.Month * 100000000000;
                id += (long)timeStamp.Day * 1000000000;
                id += (timeStamp.Hour) * 10000000;
                id += (timeStamp.Minute) * 100000;
                id += (timeStamp.Second) * 1000;
                id += (timeStamp.Millisecond);
            }

            // The UTF-16 code of each character is added, so a name ab adds 97 plus 98, which is
            // 195, and an empty name adds nothing.
            foreach (char c in userName)
            {
                id += c;
            }

            return id;
        }

        #endregion
    }
}
