/*
 * Holds the list of class groups, written to XML under the MPJ6_ClassGroupDatabase root, and keeps
 * a plain IsModified flag. The flag becomes true whenever the collection changes or any contained
 * group raises PropertyChanged. A handler is attached to each group when it enters the collection,
 * through the CollectionChanged handler or the ClassGroups setter, and detached when it leaves.
 * New groups come from CreateClassGroup, which assigns a free ID, and must then be passed to
 * AddClassGroup to become part of the database.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    [XmlRoot("MPJ6_ClassGroupDatabase")]
    public class ClassGroupDatabase : INotifyPropertyChanged
    {
        #region Properties

        private ClassGroupCollection _classGroups = new ClassGroupCollection();
        [XmlArray("Classes")]
        [XmlArrayItem("Class")]
        public ClassGroupCollection ClassGroups
        {
            get { return _classGroups; }
            set
            {
                // Only a different collection is swapped in. The collection handler and every
                // group's handler are detached from the old list before the swap and attached to
                // the new list after it, so the old groups stop marking this database as modified.
                if (_classGroups != value)
                {
                    _classGroups.CollectionChanged -= classGroups_CollectionChanged;
                    foreach (ClassGroup classGroup in _classGroups)
                        classGroup.PropertyChanged -= singleClassGroup_PropertyChanged;

                    SetProperty(ref _classGroups, value);
                    
                    _classGroups.CollectionChanged += classGroups_CollectionChanged;
                    foreach (ClassGroup classGroup in _classGroups)
                        classGroup.PropertyChanged += singleClassGroup_PropertyChanged;

                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Unlike ClassGroup.IsModified, this flag raises no PropertyChanged, so setting it
        /// notifies nobody.
        /// </summary>
        [XmlIgnore]
        public bool IsModified { get; set; }

        public int ClassGroupsCount
        {
            get { return _classGroups.Count; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Replaces the collection from the field initializer with one that has the
        /// CollectionChanged handler attached.
        /// </summary>
        public ClassGroupDatabase()
        {
            _classGroups = new ClassGroupCollection();
            _classGroups.CollectionChanged += classGroups_CollectionChanged;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The returned group is not yet in ClassGroups. Its ID comes from the current contents, so
        /// creating two groups before adding either gives both the same ID.
        /// </summary>
        public ClassGroup CreateClassGroup(string className, int numberOfTerminals)
        {
            return new ClassGroup(className, numberOfTerminals) { ID = CreateNewClassGroupId() };
        }

        /// <summary>
        /// Starts at Count + 1 and steps up past taken IDs. With IDs 1 and 3 the count is 2, so 3
        /// is tried, found to be taken, and 4 is returned.
        /// </summary>
        private int CreateNewClassGroupId()
        {
            int newClassGroupID = ClassGroups.Count + 1;
            while (ClassGroups.FirstOrDefault(c => c.ID == newClassGroupID) != null)
            {
                newClassGroupID++;
            }
            return newClassGroupID;
        }

        public void AddClassGroup(ClassGroup classGroup)
        {
            // Adding raises CollectionChanged, which attaches the group's handler and sets
            // IsModified before the explicit notification below.
            ClassGroups.Add(classGroup);

            IsModified = true;
            NotifyPropertyChanged(nameof(ClassGroups));
        }

        public void RemoveClassGroup(ClassGroup classGroup)
        {
            // Nothing is signalled when the group was not in the collection.
            if (ClassGroups.Remove(classGroup))
            {
                IsModified = true;
                NotifyPropertyChanged(nameof(ClassGroups));
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// New items get the group handler so their edits reach singleClassGroup_PropertyChanged,
        /// and removed items lose it.
        /// </summary>
        private void classGroups_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                    ((ClassGroup)newItem).PropertyChanged += singleClassGroup_PropertyChanged;
            }

            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                    ((ClassGroup)oldItem).PropertyChanged -= singleClassGroup_PropertyChanged;
            }

            IsModified = true;
        }

        private void singleClassGroup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
        }
    }
}
