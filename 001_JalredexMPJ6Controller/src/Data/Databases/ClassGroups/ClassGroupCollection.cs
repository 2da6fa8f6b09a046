/*
 * An observable list of ClassGroup items that raises change notifications; the second constructor
 * starts it filled from an existing sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class ClassGroupCollection : ObservableCollection<ClassGroup>
    {
        public ClassGroupCollection() : base() { }
        public ClassGroupCollection(IEnumerable<ClassGroup> oc) : base(oc) { }
    }
}
