using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    /// <summary>
    /// The class groups page's data: the class groups of the database, the selected group, the
    /// terminals its students are seated on (a working copy of the main unit's student terminals),
    /// the students loaded from a file and the visibility of the page's parts.
    /// </summary>
    public class ClassGroupEditSelectPageViewModel : INotifyPropertyChanged
    {
        private readonly ClassGroupDatabase _classGroupDatabase;
        private readonly GuiStudentTerminalCollection _temporaryStudentTerminals = new GuiStudentTerminalCollection();

        private ClassGroup _selectedClassGroup;
        private GuiStudentTerminalCollection _studentTerminals;
        private GuiStudentTerminal _selectedStudentTerminal;
        private StudentCollection _loadedClassGroupStudents;
        private Visibility _classGroupBorderVisibility = Visibility.Hidden;
        private Visibility _deleteClassGroupButtonVisibility = Visibility.Hidden;
        private Visibility _studentDataBorderVisibility = Visibility.Collapsed;
        private Visibility _exportStudentButtonVisibility = Visibility.Visible;
        private Visibility _importedStudentsGridVisibility = Visibility.Collapsed;

        public ClassGroupCollection ClassGroups
        {
            get { return _classGroupDatabase.ClassGroups; }
        }

        public ClassGroup SelectedClassGroup
        {
            get { return _selectedClassGroup; }
            set
            {
                if (_selectedClassGroup != value)
                {
                    _selectedClassGroup = value;
                    NotifyPropertyChanged("SelectedClassGroup");
                }
            }
        }

        public GuiStudentTerminalCollection StudentTerminals
        {
            get { return _studentTerminals; }
            set
            {
                _studentTerminals = value;
                NotifyPropertyChanged("StudentTerminals");
            }
        }

        public GuiStudentTerminalCollection TemporaryStudentTerminals
        {
            get { return _temporaryStudentTerminals; }
        }

        public GuiStudentTerminal SelectedStudentTerminal
        {
            get { return _selectedStudentTerminal; }
            set
            {
                if (_selectedStudentTerminal != value)
                {
                    _selectedStudentTerminal = value;
                    NotifyPropertyChanged("SelectedStudentTerminal");
                }
            }
        }

        public StudentCollection LoadedClassGroupStudents
        {
            get { return _loadedClassGroupStudents; }
            set
            {
                _loadedClassGroupStudents = value;
                NotifyPropertyChanged("LoadedClassGroupStudents");
            }
        }

        public Visibility ClassGroupBorderVisibility
        {
            get { return _classGroupBorderVisibility; }
            set
            {
                if (_classGroupBorderVisibility != value)
                {
                    _classGroupBorderVisibility = value;
                    NotifyPropertyChanged("ClassGroupBorderVisibility");
                }
            }
        }

        public Visibility DeleteClassGroupButtonVisibility
        {
            get { return _deleteClassGroupButtonVisibility; }
            set
            {
                if (_deleteClassGroupButtonVisibility != value)
                {
                    _deleteClassGroupButtonVisibility = value;
                    NotifyPropertyChanged("DeleteClassGroupButtonVisibility");
                }
            }
        }

        public Visibility StudentDataBorderVisibility
        {
            get { return _studentDataBorderVisibility; }
            set
            {
                if (_studentDataBorderVisibility != value)
                {
                    _studentDataBorderVisibility = value;
                    NotifyPropertyChanged("StudentDataBorderVisibility");
                }
            }
        }

        public Visibility ExportStudentButtonVisibility
        {
            get { return _exportStudentButtonVisibility; }
            set
            {
                if (_exportStudentButtonVisibility != value)
                {
                    _exportStudentButtonVisibility = value;
                    NotifyPropertyChanged("ExportStudentButtonVisibility");
                }
            }
        }

        public Visibility ImportedStudentsGridVisibility
        {
            get { return _importedStudentsGridVisibility; }
            set
            {
                if (_importedStudentsGridVisibility != value)
                {
                    _importedStudentsGridVisibility = value;
                    NotifyPropertyChanged("ImportedStudentsGridVisibility");
                }
            }
        }

        public ClassGroupEditSelectPageViewModel(ClassGroupDatabase classGroupDatabase)
        {
            _classGroupDatabase = classGroupDatabase;

            foreach (TerminalBase terminal in DeviceSingleton.Instance.StudentTerminals)
            {
                if (terminal is StudentTerminal)
                {
                    _temporaryStudentTerminals.Add(new GuiStudentTerminal(terminal, new Student()));
                }
            }
        }

        /// <summary>
        /// Selects the class group with the given ID, or none when no group has it.
        /// </summary>
        public void SelectClassGroupById(int id)
        {
            SelectedClassGroup = ClassGroups.FirstOrDefault(c => c.ID == id);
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
