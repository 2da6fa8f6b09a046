/*
 * An observable list of Student items that raises change notifications; it can start filled from
 * an existing sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class StudentCollection : ObservableCollection<Student>
    {
        public StudentCollection() : base() { }
        public StudentCollection(IEnumerable<Student> oc) : base(oc) { }
    }
}
