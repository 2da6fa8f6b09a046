/*
 * Holds one student's name, terminal seat, sex and attendance flag as an object that can be
 * written to XML and JSON. Every property except ID raises PropertyChanged when its setter stores
 * a different value. IsPresent is left out of both formats, so a loaded student starts as present
 * because the parameterless constructor sets it to true. Reset and Copy clear a record or move
 * identity and names between records, and Copy can keep the destination's seat.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    [XmlRoot("Student")]
    public class Student: INotifyPropertyChanged
    {
        private string _firstName;
        private string _lastName;
        private int _terminalNumber;
        private Sex _sex;
        private bool _isPresent;

        [XmlAttribute("Id"), JsonProperty("Id")]
        public int ID { get; set; }
        [XmlAttribute("FirstName")]
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        [XmlAttribute("LastName")]
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        [XmlAttribute("TerminalNumber")]
        public int TerminalNumber
        {
            get { return _terminalNumber; }
            set { SetProperty(ref _terminalNumber, value); }
        }
        [XmlAttribute("Sex")]
        public Sex Sex
        {
            get { return _sex; }
            set { SetProperty(ref _sex, value); }
        }

        [XmlIgnore, JsonIgnore]
        public bool IsPresent
        {
            get { return _isPresent; }
            set { SetProperty(ref _isPresent, value); }
        }

        public Student()
        {
            _firstName = string.Empty;
            _lastName = string.Empty;
            _terminalNumber = 0;
            _sex = Sex.Unspecified;
            _isPresent = true;
        }

        /// <summary>
        /// Reads the source's properties straight into the fields, so no events fire. ID is not
        /// copied and stays 0. A null argument throws NullReferenceException.
        /// </summary>
        public Student(Student student)
        {
            _firstName = student.FirstName;
            _lastName = student.LastName;
            _terminalNumber = student.TerminalNumber;
            _sex = student.Sex;
            _isPresent = student.IsPresent;
        }

        public Student(int number, string firstname, string lastname)
        {
            _firstName = firstname;
            _lastName = lastname;
            _terminalNumber = number;
            _sex = Sex.Unspecified;
            _isPresent = true;
        }

        public int getId()
        {
            return -1;
        }

        /// <summary>
        /// Goes through the setters, so each value that actually changes raises PropertyChanged.
        /// Sex and IsPresent keep their current values.
        /// </summary>
        public void Reset()
        {
            ID = 0;
            TerminalNumber = 0;
            FirstName = string.Empty;
            LastName = string.Empty;
        }

        /// <summary>
        /// ID and both names are always copied. TerminalNumber is copied only when
        /// ignoreTerminalNumber is false, which lets a student's identity move into a record while
        /// that record keeps its seat. Sex and IsPresent are never copied.
        /// </summary>
        public static void Copy(Student dest, Student src, bool ignoreTerminalNumber)
        {
            dest.ID = src.ID;
           dest.FirstName = src.FirstName;
            dest.LastName = src.LastName;

            if (!ignoreTerminalNumber)
            {
                dest.TerminalNumber = src.TerminalNumber;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Uses object.Equals, so assigning an equal value raises nothing; for example, setting
        /// FirstName to a string with the same characters is silent. CallerMemberName fills in the
        /// calling property's name.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }   
        }
    }
}
