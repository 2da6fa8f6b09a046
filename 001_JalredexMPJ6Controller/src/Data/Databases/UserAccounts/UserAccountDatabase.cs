/*
 * Holds the user accounts as XML-serializable data, with root MPJ6_UserAccountDatabase and each
 * account under Users/User. AddUser and DeleteUser change the list and set IsModified, which XML
 * skips along with the computed counts.
 */
using System.Xml.Serialization;

namespace Jalredex.MPJ6Controller.Data.Databases.UserAccounts
{
    [XmlRootAttribute("MPJ6_UserAccountDatabase")]
    public class UserAccountDatabase
    {
        [XmlArray("Users")]
        [XmlArrayItem("User")]
        public UserAccountCollection UserAccounts { get; set; }

        [XmlIgnore]
        public bool IsEmpty { get
            {
                return (null == UserAccounts) || (0 == UserAccounts.Count);
            }
        }
        [XmlIgnore]
        public int UserCount
        {
            get
            {
                return UserAccounts.Count;
            }
        }
        [XmlIgnore]
        public bool IsModified { get; set; }
        /// <summary>
        /// The list starts null, so AddUser, UserCount and FindAccountByUserName need UserAccounts
        /// assigned first; only IsEmpty copes with null.
        /// </summary>
        public UserAccountDatabase()
        {
            UserAccounts = null;
        }
        public void AddUser(UserAccount userAccount)
        {
            UserAccounts.Add(userAccount);
            IsModified = true;
        }
        public void DeleteUser(int index)
        {
            // Out-of-range indexes such as -1 or UserCount are ignored and leave IsModified
            // unchanged.
            if (( index >= 0) && ( index < UserCount))
            {
                UserAccounts.RemoveAt(index);
                IsModified = true;
            }            
        }
        public UserAccount FindAccountByUserName(string userName)
        {
            foreach (UserAccount userAccount in UserAccounts)
            {
                // The string comparison is ordinal and case-sensitive. The first matching account
                // wins, and null is returned when none match.
                if (userAccount.UserName.Equals(userName))
                {
                    return userAccount;
                }
            }
            return null;
        }
    }
}
