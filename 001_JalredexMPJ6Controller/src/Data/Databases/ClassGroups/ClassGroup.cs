/*
 * Models one class group, written to XML as a Class element and to JSON, holding a name, an ID and
 * a StudentCollection. An IsModified flag is kept up to date in three ways: the Name and Students
 * setters set it, the collection's CollectionChanged handler sets it, and a handler that is
 * attached to each added Student and detached from each removed one sets it. Students are found by
 * terminal number with a linear scan that takes the first match.
 */
using Newtonsoft.Json;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    [XmlRoot("Class")]
    public class ClassGroup : INotifyPropertyChanged, IUniqueID
    {
        private string _name;
        [XmlAttribute("Name")]
        public string Name
        {
            get { return _name; }
            set
            {
                // IsModified is set even when the name is unchanged, because SetProperty guards
                // only the store and the notification.
                SetProperty(ref _name, value);
                IsModified = true;
            }
        }


        private StudentCollection _students;
        [XmlArray("Students")]
        [XmlArrayItem("Student")]
        public StudentCollection Students
        {
            get { return _students; }
            set
            {
                // The collection handler is moved from the old collection to the new one.
                if (_students != null)
                    _students.CollectionChanged -= _students_CollectionChanged;
                SetProperty(ref _students, value);
                _students.CollectionChanged += _students_CollectionChanged;
                IsModified = true;
            }
        }


        [XmlAttribute("Id")]
        [JsonProperty("Id")]
        public int ID { get; set; }


        private bool _isModified;
        [XmlIgnore]
        [JsonIgnore]
        public bool IsModified
        {
            get { return _isModified; }
            set
            {
                SetProperty(ref _isModified, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// XmlSerializer needs this parameterless constructor. The collection is assigned to the
        /// field directly, so a new or freshly read group starts with IsModified false.
        /// </summary>
        public ClassGroup()
        {
            _students = new StudentCollection();
            _students.CollectionChanged += _students_CollectionChanged;
        }

        public int getUID()
        {
            return -1;
        }
        /// <summary>
        /// Builds studentCount students numbered 1 to studentCount with empty strings, so 3 gives
        /// terminals 1, 2 and 3. Zero or a negative count leaves the collection empty. The Name
        /// setter, the Students setter and each Add all set IsModified, so a group built here
        /// starts modified.
        /// </summary>
        public ClassGroup(string name, int studentCount)
        {
            Name = name;
            Students = new StudentCollection();
            for (int i = 1; i <= studentCount; i++)
            {
                _students.Add(new Student(i, string.Empty, string.Empty));
            }
        }

        /// <summary>
        /// Hands the first student with the same terminal number and newStudent to Student.Copy
        /// instead of replacing the entry, so the collection raises no CollectionChanged. Returns
        /// false when no terminal matches, and only the first match is used when numbers repeat.
        /// </summary>
        public bool SetStudentByTerminalNumber(Student newStudent)
        {
            foreach (Student student in Students)
            {
                if (student.TerminalNumber == newStudent.TerminalNumber)
                {
                    Student.Copy(student, newStudent, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first student whose terminal number matches, or null when none does.
        /// </summary>
        public Student GetStudentByTerminalNumber(int terminalNumber)
        {
            foreach (Student student in Students)
            {
                if (student.TerminalNumber == terminalNumber)
                {
                    return student;
                }
            }
            return null;
        }


        /// <summary>
        /// The value is stored and PropertyChanged raised only when the value differs by Equals, so
        /// assigning true to IsModified twice notifies once.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;
                NotifyPropertyChanged(propertyName);
            }
        }


        /// <summary>
        /// OldItems and NewItems are checked separately because an add carries only new items, a
        /// removal only old ones and a replace both.
        /// </summary>
        private void _students_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Student t in e.OldItems)
                    t.PropertyChanged -= student_PropertyChanged;
            }

            if (e.NewItems != null)
            {
                foreach (Student t in e.NewItems)
                    t.PropertyChanged += student_PropertyChanged;
            }

            IsModified = true;
        }


        /// <summary>
        /// PropertyChanged is raised on every student edit, with this handler's own name as the
        /// property name. Listeners on the group, such as ClassGroupDatabase, therefore hear each
        /// change even when IsModified is already true.
        /// </summary>
        private void student_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
            NotifyPropertyChanged(nameof(student_PropertyChanged));
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
