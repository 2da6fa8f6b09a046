/*
 * An observable list of UserAccount items that raises change notifications; it can start filled
 * from an existing sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Data.Databases.UserAccounts
{
    public class UserAccountCollection : ObservableCollection<UserAccount>
    {
        public UserAccountCollection() : base() { }
        public UserAccountCollection(IEnumerable<UserAccount> oc) : base(oc) { }
    }
}
